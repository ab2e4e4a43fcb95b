using System;
using System.Windows.Forms;

namespace TalneLor
{
    internal static class Program
    {
        /// <summary>
        /// Starts the program on the main window and a new controller.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(new Controller()));
        }
    }
}
