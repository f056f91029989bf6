/*
 * Enables visual styles, then runs the stash manager's main window on a single-threaded apartment
 * thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace SquirrelConfigure {
    /// <summary>
    /// Starts the stash manager.
    /// </summary>
    public static class Program {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
