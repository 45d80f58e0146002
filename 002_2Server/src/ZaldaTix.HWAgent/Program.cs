/*
 * Hosts the agent on localhost port 5801 only, with MVC controllers and views, health checks, and
 * single shared instances of the printer service, settings store and certificate authority.
 */
using ZaldaTix.HWAgent.Services;

[assembly: Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItem(typeof(AspNetCoreGeneratedDocument.Views_SystemInformation_Index), "mvc.1.0.view", "/Views/SystemInformation/Index.cshtml")]

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://localhost:5801");

builder.Services.AddControllersWithViews();
builder.Services.AddHealthChecks();
builder.Services.AddSingleton<PrinterService>();
builder.Services.AddSingleton<AgentSettingsStore>();
builder.Services.AddSingleton<CertificateAuthority>();

var app = builder.Build();

app.MapDefaultControllerRoute();

app.Run();

public partial class Program
{
}
