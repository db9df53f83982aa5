/*
 * Quits at once when another instance is running; otherwise shows the main form and, once it
 * closes, starts the program again if restart arguments were set.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace CryptBox
{
    static class Program
    {
        // Set by Run as admin / Run as user: the program starts again with these arguments.
        public static string g_sRestartArgs = null;

        [STAThread]
        unsafe static void Main(string[] args)
        {
            if (Module1.LSIsOtherInstance())
                return;
            Application.EnableVisualStyles();
            TfrmCryptBox frm = new TfrmCryptBox();
            // The flag is set before Application.Run, so the form sees it when it loads.
            frm.m_pCryptBox->bAdminCall = (Array.IndexOf(args, "/admin") >= 0);
            Application.Run(frm);
            // Only runs after Run returns, so the new process starts once this window has closed.
            if (g_sRestartArgs != null)
                Process.Start(new ProcessStartInfo(Assembly.GetEntryAssembly().Location, g_sRestartArgs) { UseShellExecute = false });
        }
    }
}
