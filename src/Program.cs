using System;
using System.Windows.Forms;

namespace TPO.UI
{
    static class Program
    {
        /// <summary>
        /// The program's entry point: it opens the main window on the cover page.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
