#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/SystemInformation/Index.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_SystemInformation_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::System.Object>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            ViewBag.Title = "System";
            Layout = "~/Pages/_Layout.cshtml";

            WriteLiteral("<script type=\"text/javascript\">\n    function copyToClipboard(inputId, btn) {\n        navigator.clipboard.writeText(document.getElementById(inputId).value).then(function () {\n            var original = btn.innerHTML;\n            btn.innerHTML = '<i class=\"fa fa-clipboard-check\"></i>';\n            btn.classList.replace('btn-outline-secondary', 'btn-outline-success');\n            btn.disabled = true;\n            setTimeout(function () {\n                btn.innerHTML = original;\n                btn.classList.replace('btn-outline-success', 'btn-outline-secondary');\n                btn.disabled = false;\n            }, 3000);\n        });\n    }\n\n    function validateIpAddress(ip) {\n        var reg = /((^|\\.)((25[0-5]_*)|(2[0-4]\\d_*)|(1\\d\\d_*)|([1-9]?\\d_*))){4}_*$/;\n        if (reg.test(ip)) {\n            return true;\n        }\n        else {\n            return false;\n        }\n    }\n</script>\n<div class=\"section__content section__content--p30\">\n    <div class=\"container-fluid\">\n        <div class=\"col-lg-12\">\n\n   ");
            WriteLiteral("         <div class=\"card mb-4\">\n");
            if (ViewBag.Message != null)
            {
                WriteLiteral("                    <p style=\"color:red\">");
                Write(ViewBag.Message);
                WriteLiteral(".</p>\n");
            }
            WriteLiteral("                <div class=\"card-header bg-dark\">\n                    <strong class=\"card-title text-light\">Command</strong>\n                </div>\n                <div class=\"card-body card-block\">\n                    <div class=\"row form-group\">\n                        <div class=\"col col-md-2\">\n");
            using (Html.BeginForm("Restart", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
            {
                WriteLiteral("                                <input type=\"submit\" class=\"btn btn-primary\" value=\"Restart\" />\n");
            }
            WriteLiteral("                        </div>\n                        <div class=\"col col-md-2\">\n");
            using (Html.BeginForm("Shutdown", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
            {
                WriteLiteral("                                <input type=\"submit\" class=\"btn btn-danger\" value=\"ShutDown\" />\n");
            }
            WriteLiteral("                        </div>\n                    </div>\n                </div>\n            </div>\n\n            <div class=\"card mb-4\">\n                <div class=\"card-header bg-dark\">\n                    <strong class=\"card-title text-light\">System Health</strong>\n                </div>\n                <div class=\"card-body card-block\">\n                    <div class=\"row form-group align-items-center\">\n                        <div class=\"col col-md-2\">\n                            Health Status :\n                        </div>\n                        <div class=\"col col-md-2\">\n                            <span class=\"badge badge-success\">");
            Write(ViewBag.HealthStatus);
            WriteLiteral("</span>\n                        </div>\n                    </div>\n                    <hr>\n");
            if (ViewBag.Printers != null)
            {
                foreach (var device in ViewBag.Printers.Keys)
                {
                    string type = "Unknown";
                    WriteLiteral("                            <div class=\"row form-group\">\n                                <div class=\"col col-md-2\">\n                                    Printer Information :\n                                </div>\n                                <div class=\"col col-md-4\">\n");
                    if (device.StartsWith("usb_"))
                    {
                        type = "USB";

                        var dev = device.Substring(4).Split(":");
                        WriteLiteral("                                        <span>\n                                            Product ID : ");
                        Write(string.Format("0x{0:X4} ({0})", global::System.Convert.ToInt32(dev[0])));
                        WriteLiteral(" /\n                                            Vendor ID : ");
                        Write(string.Format("0x{0:X4} ({0})", global::System.Convert.ToInt32(dev[1])));
                        WriteLiteral("\n                                        </span>\n");
                    }
                    else if (device.Contains(":"))
                    {
                        if (device.Split(":")[0].Contains("."))
                        {
                            type = "Network";

                            Write(string.Format("IP Address : {0} / Port : {1}", (object)device.Split(":")[0], (object)device.Split(":")[1]));
                        }
                        else
                        {
                            type = "Serial Port";

                            Write(string.Format("COM Port : {0} / BaudRate : {1}", (object)device.Split(":")[0], (object)device.Split(":")[1]));
                        }
                    }
                    else
                    {
                        type = "Serial Port";

                        Write(string.Format("COM Port : {0}", (object)device));
                    }
                    WriteLiteral("                                </div>\n                            </div>\n                            <div class=\"row form-group\">\n                                <div class=\"col col-md-2\">\n                                    Connection Type :\n                                </div>\n                                <div class=\"col col-md-4\">\n                                    ");
                    Write(type);
                    WriteLiteral("\n                                </div>\n                            </div>\n                            <div class=\"row form-group\">\n                                <div class=\"col col-md-2\">\n                                    Last Printer Connection :\n                                </div>\n                                <div class=\"col col-md-4\">\n                                    ");
                    Write(ViewBag.Printers[device]);
                    WriteLiteral("\n                                </div>\n                            </div>\n                            <hr>\n");
                }
            }
            WriteLiteral("                </div>\n            </div>\n\n            <div class=\"card mb-4\">\n                <div class=\"card-header bg-dark\">\n                    <strong class=\"card-title text-light\">Caller ID</strong>\n                </div>\n                <div class=\"card-body\" style=\"padding:28px;\">\n");

            bool _hasToken = ViewBag.CallerIdCallbackToken != null;
            string _callbackToken = ViewBag.CallerIdCallbackToken as string;
            string _displayToken = _hasToken
                ? (_callbackToken.Length > 12 ? _callbackToken.Substring(0, 12) + "..." : _callbackToken)
                : "YOUR_TOKEN";

            WriteLiteral("                    <div class=\"api-section d-flex align-items-center justify-content-between\">\n                        <div>\n                            <div style=\"font-weight:600;\">Callback Token</div>\n                            <div class=\"text-muted\" style=\"font-size:0.875rem;\">\n                                Authenticates incoming webhook calls from the Caller ID relay service.\n                            </div>\n                        </div>\n                        <div class=\"d-flex align-items-center\" style=\"gap:12px;\">\n");
            if (_hasToken)
            {
                WriteLiteral("                                <input type=\"text\" class=\"form-control\" id=\"callbackTokenInput\"");
                BeginWriteAttribute("value", "\n                                       value=\"", 7398, "\"", 7475, 1);
                WriteAttributeValue("", 7445, ViewBag.CallerIdCallbackToken, 7445, 30, false);
                EndWriteAttribute();
                WriteLiteral(" readonly\n                                       style=\"font-family:monospace; width:auto;\" />\n                                <button type=\"button\" class=\"btn btn-outline-secondary\"\n                                        onclick=\"copyToClipboard('callbackTokenInput', this)\"\n                                        title=\"Copy to clipboard\">\n                                    <i class=\"fa fa-copy\"></i>\n                                </button>\n");
            }
            using (Html.BeginForm("ResetCallbackToken", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
            {
                var onclick = _hasToken ? "onclick=\"return confirm('Regenerating the callback token will require updating the Caller ID relay service webhook URL. Continue?')\"" : "";
                WriteLiteral("                                <button type=\"submit\"");
                BeginWriteAttribute("class", " class=\"", 8430, "\"", 8485, 2);
                WriteAttributeValue("", 8438, "btn", 8438, 3, true);
                WriteAttributeValue(" ", 8441, _hasToken ? "btn-warning" : "btn-success", 8442, 43, false);
                EndWriteAttribute();
                WriteLiteral(" ");
                Write(Html.Raw(onclick));
                WriteLiteral(">\n");
                if (_hasToken)
                {
                    WriteLiteral(" <i class=\"fa fa-refresh\"></i> ");
                }
                WriteLiteral(" ");
                Write(_hasToken ? "Regenerate Token" : "Generate Token");
                WriteLiteral("\n                                </button>\n");
            }
            WriteLiteral("                        </div>\n                    </div>\n                    <div style=\"background:#e8f4fd; border:1px solid #b8d9f0; border-radius:8px; padding:12px 16px; color:#1a6ca8; font-size:0.875rem;\">\n                        <i class=\"fa fa-info-circle\"></i>\n                        ");
            Write(_hasToken ? "After regenerating, update the token in the Caller ID relay service webhook URL." : "After generating, add the token to the Caller ID relay service webhook URL.");
            WriteLiteral("\n                        <br />\n                        E.g. \n                        <code style=\"color:#1a6ca8;\">http://localhost:5801/callerid/callback?token=");
            Write(_displayToken);
            WriteLiteral("&...</code>\n                    </div>\n                </div>\n            </div>\n\n            <div class=\"card mb-4\">\n                <div class=\"card-header bg-dark\">\n                    <strong class=\"card-title text-light\">Secure Mode</strong>\n                </div>\n                <div class=\"card-body\" style=\"padding:28px;\">\n                    <style>\n                                            .api-section {\n                                                border: 1px solid #e0e0e0;\n                                                border-radius: 8px;\n                                                padding: 20px 24px;\n                                                margin-bottom: 16px;\n                                            }\n\n                                            .toggle-switch {\n                                                position: relative;\n                                                display: inline-flex;\n                                                align-items: center;\n          ");
            WriteLiteral("                                      cursor: pointer;\n                                            }\n\n                                            .toggle-switch input {\n                                                display: none;\n                                            }\n\n                                            .toggle-track {\n                                                width: 46px;\n                                                height: 24px;\n                                                background: #ccc;\n                                                border-radius: 12px;\n                                                transition: background .2s;\n                                                flex-shrink: 0;\n                                            }\n\n                                            .toggle-track::after {\n                                                content: '';\n                                                position: absolute;\n                                            ");
            WriteLiteral("    width: 20px;\n                                                height: 20px;\n                                                background: #fff;\n                                                border-radius: 50%;\n                                                top: 2px;\n                                                left: 2px;\n                                                transition: left .2s;\n                                                box-shadow: 0 1px 3px rgba(0, 0, 0, .3);\n                                            }\n\n                                            .toggle-switch input:checked~.toggle-track {\n                                                background: #28a745;\n                                            }\n\n                                            .toggle-switch input:checked~.toggle-track::after {\n                                                left: 24px;\n                                            }\n                    </style>\n\n                    <h5 style=\"font-weight:700; mar");
            WriteLiteral("gin-bottom:4px;\"></h5>\n                    <p class=\"text-muted\" style=\"margin-bottom:20px;\">\n                        Use the API key to securely authenticate and communicate with this Hardware Agent.\n                    </p>\n\n                    <div class=\"api-section d-flex align-items-center justify-content-between\">\n                        <div>\n                            <div style=\"font-weight:600;\">Secure Mode</div>\n                            <div class=\"text-muted\" style=\"font-size:0.875rem;\">\n                                Enabling this mode would block anonymous request.\n                            </div>\n                        </div>\n                        <div class=\"d-flex align-items-center\" style=\"gap:16px;\">\n");
            if (ViewBag.UseSecureConnect)
            {
                WriteLiteral("                                <span style=\"color:#28a745; font-size:0.875rem;\">\n                                    <i class=\"fa fa-shield\"></i> API Key features require Secure Mode to be enabled.\n                                </span>\n");
            }
            using (Html.BeginForm("SetSecureConnect", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
            {
                WriteLiteral("                                <input type=\"hidden\" name=\"enabled\"");
                BeginWriteAttribute("value", "\n                                       value=\"", 13800, "\"", 13894, 1);
                WriteAttributeValue("", 13847, !ViewBag.UseSecureConnect ? "true" : "false", 13847, 47, false);
                EndWriteAttribute();
                WriteLiteral(" />\n                                <label class=\"toggle-switch\" onclick=\"this.closest('form').submit()\">\n                                    <input type=\"checkbox\" ");
                Write(ViewBag.UseSecureConnect ? "checked" : "");
                WriteLiteral(" readonly />\n                                    <span class=\"toggle-track\"></span>\n                                </label>\n");
            }
            WriteLiteral("                        </div>\n                    </div>\n\n");
            if (ViewBag.CurrentApiKey != null)
            {
                var apiKey = ViewBag.CurrentApiKey;
                string createdAt = global::System.DateTime.Parse((string)apiKey.CreatedAt).ToLocalTime().ToString("MMM dd, yyyy hh:mm tt");
                string lastUsedAt = apiKey.LastUsedAt != null
                    ? global::System.DateTime.Parse((string)apiKey.LastUsedAt).ToLocalTime().ToString("MMM dd, yyyy hh:mm tt")
                    : null;

                WriteLiteral("                        <div class=\"api-section\">\n                            <h6 style=\"font-weight:700; margin-bottom:16px;\">Current API Key</h6>\n                            <label class=\"text-muted\" style=\"font-size:0.875rem;\">API Key</label>\n                            <div class=\"d-flex align-items-center mt-1\" style=\"gap:10px;\">\n                                <input type=\"text\" class=\"form-control\" id=\"apiKeyInput\"");
                BeginWriteAttribute("value", " value=\"", 15241, "\"", 15261, 1);
                WriteAttributeValue("", 15249, apiKey.Code, 15249, 12, false);
                EndWriteAttribute();
                WriteLiteral(" readonly\n                                       style=\"font-family:monospace;\" />\n                                <button type=\"button\" class=\"btn btn-outline-secondary\"\n                                        onclick=\"copyToClipboard('apiKeyInput', this)\"\n                                        title=\"Copy to clipboard\">\n                                    <i class=\"fa fa-copy\"></i>\n                                </button>\n");
                using (Html.BeginForm("RevokeApiKey", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
                {
                    WriteLiteral("                                    <button type=\"submit\" class=\"btn btn-outline-danger\"\n                                            onclick=\"return confirm('Revoke this API key?')\" style=\"white-space:nowrap;\">\n                                        <i class=\"fa fa-trash\"></i> Revoke API Key\n                                    </button>\n");
                }
                WriteLiteral("                            </div>\n                            <div class=\"d-flex mt-3\" style=\"gap:48px;\">\n                                <div>\n                                    <div class=\"text-muted\" style=\"font-size:0.875rem;\">Status</div>\n                                    <span class=\"badge badge-success\"\n                                          style=\"font-size:0.8rem; padding:4px 10px;\">Active</span>\n                                </div>\n                                <div>\n                                    <div class=\"text-muted\" style=\"font-size:0.875rem;\">Created At</div>\n                                    <div style=\"font-weight:600;\">");
                Write(createdAt);
                WriteLiteral("</div>\n                                </div>\n");
                if (lastUsedAt != null)
                {
                    WriteLiteral("                                    <div>\n                                        <div class=\"text-muted\" style=\"font-size:0.875rem;\">Last Used</div>\n                                        <div style=\"font-weight:600;\">");
                    Write(lastUsedAt);
                    WriteLiteral("</div>\n                                    </div>\n");
                }
                WriteLiteral("                            </div>\n                        </div>\n");
                WriteLiteral("                        <div\n                            style=\"background:#e8f4fd; border:1px solid #b8d9f0; border-radius:8px; padding:12px 16px; margin-bottom:16px; color:#1a6ca8; font-size:0.875rem;\">\n                            <i class=\"fa fa-info-circle\"></i> Revoke the current API key if you suspect it has been\n                            compromised or is no longer needed. You can generate a new key at any time.\n                        </div>\n");
            }
            WriteLiteral("\n");

            string marginBottom = ViewBag.CurrentApiKey != null ? "12px" : "0";

            WriteLiteral("                    <div class=\"api-section\" style=\"margin-bottom:0;\">\n                        <div class=\"d-flex align-items-center justify-content-between\"");
            BeginWriteAttribute("style", "\n                             style=\"", 18177, "\"", 18246, 3);
            WriteAttributeValue("", 18214, "margin-bottom:", 18214, 14, true);
            WriteAttributeValue("", 18228, marginBottom, 18228, 17, false);
            WriteAttributeValue("", 18245, ";", 18245, 1, true);
            EndWriteAttribute();
            WriteLiteral(">\n                            <div>\n                                <h6 style=\"font-weight:700; margin-bottom:4px;\">Generate New API Key</h6>\n                                <div class=\"text-muted\" style=\"font-size:0.875rem;\">\n                                    Generate a new API key to replace the current one.\n                                </div>\n                            </div>\n");
            using (Html.BeginForm("GenerateApiKey", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
            {
                string onclick = ViewBag.CurrentApiKey != null ? "onclick=\"return confirm('Generating a new API key will immediately invalidate the current key. Continue?')\"" : "";
                WriteLiteral("                                <button type=\"submit\" class=\"btn btn-success\" ");
                Write(Html.Raw(onclick));
                WriteLiteral(">\n                                    <i class=\"fa fa-refresh\"></i> Generate New API Key\n                                </button>\n");
            }
            WriteLiteral("                        </div>\n");
            if (ViewBag.CurrentApiKey != null)
            {
                WriteLiteral("                            <div\n                                style=\"background:#fff8e1; border:1px solid #ffe082; border-radius:6px; padding:10px 14px; font-size:0.875rem; color:#8a6d00;\">\n                                <i class=\"fa fa-warning\"></i> Generating a new API key will immediately invalidate the\n                                current key.\n                            </div>\n");
            }
            WriteLiteral("                    </div>\n                </div>\n            </div>\n\n            <div class=\"card mb-4\">\n                <div class=\"card-header bg-dark\">\n                    <strong class=\"card-title text-light\">Download CA</strong>\n                </div>\n                <div class=\"card-body card-block\">\n                    <div class=\"row form-group\">\n                        <div class=\"col col-md-2\">\n");
            using (Html.BeginForm("DownloadCA", "SystemInformation", global::Microsoft.AspNetCore.Mvc.Rendering.FormMethod.Post))
            {
                WriteLiteral("                                <button type=\"submit\" class=\"btn btn-link\">\n                                    <i class=\"fa fa-link\"></i>&nbsp; Download CA\n                                </button>\n");
            }
            WriteLiteral("                        </div>\n                    </div>\n                </div>\n            </div>\n\n        </div>\n    </div>\n</div>\n");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
