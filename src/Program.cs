using System;
using System.Windows.Forms;

namespace renvedex
{
    static class Program
    {
        /// <summary>
        /// No argument starts the wizard, a conversion settings file as the argument converts from the console.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            new WizardState().RunApplication();
        }
    }
}
