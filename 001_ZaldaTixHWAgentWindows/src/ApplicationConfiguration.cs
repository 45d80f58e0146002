namespace ZaldaTix.HWAgent.Windows;

internal static partial class ApplicationConfiguration
{
    /// <summary>
    ///  Initializes the application configuration.
    /// </summary>
    public static void Initialize()
    {
        // To customize application configuration such as set high DPI settings or default font,
        // see https://aka.ms/applicationconfiguration.
        Application.EnableVisualStyles();
        // Must run before any window is created; false selects GDI TextRenderer drawing over GDI+
        // for controls.
        Application.SetCompatibleTextRenderingDefault(false);
        // .NET Framework reads the high DPI mode (SystemAware) from App.config's ApplicationConfigurationSection.
    }
}
