// Stand-in for the maker's update server: answers the calls the tray app (001) makes, from a
// releases folder that holds the installers, named <version>.exe, and lastCompatibleVersion.txt.
// Start: dotnet run --project stubs/UpdateServer -- --releases <folder> --urls http://localhost:5900
var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var releases = Path.GetFullPath(app.Configuration["releases"] ?? throw new ArgumentException("Start it with --releases <folder>."));

// The tray app's IsServerAvailable.
app.MapGet("/", () => Results.Ok());

app.MapGet("/version/HardwareAgentVersion", () =>
{
    var latestVersion = Directory.GetFiles(releases, "*.exe")
        .Select(file => Version.TryParse(Path.GetFileNameWithoutExtension(file), out var version) ? version : null)
        .Max();
    var lastCompatibleVersion = File.ReadAllText(Path.Combine(releases, "lastCompatibleVersion.txt")).Trim();
    return Results.Json(new { latestVersion = latestVersion?.ToString(), lastCompatibleVersion });
});

// The installer of a version given as Major.Minor.Build, with its Content-Length.
app.MapGet("/download/{version}", (string version) =>
{
    var installer = Path.Combine(releases, $"{Version.Parse(version)}.exe");
    return File.Exists(installer) ? Results.File(installer, "application/octet-stream") : Results.NotFound();
});

app.Run();
