namespace PizzaAppUpdate
{
    static class ApplicationConfiguration
    {
        /// <summary>
        ///  Initializes the application configuration for a Windows Forms application.
        /// </summary>
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
#if NETCOREAPP
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
        }
    }
}
