/*
 * Runs the Windows Forms message loop with a ClientModForm as the main window.
 */
using System;
using System.Windows.Forms;

namespace ClientModX
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new ClientModForm());
        }
    }
}
