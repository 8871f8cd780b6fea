namespace PizzaAppUpdate
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before any form is created.
            ApplicationConfiguration.Initialize();
            Application.Run(new PizzaApplication.Forms.frmUpdate());
        }
    }
}
