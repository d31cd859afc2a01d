/*
 * Runs the main form unless another process with the same name is already running.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace AutoWinRarZip
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {

            string pName = Process.GetCurrentProcess().ProcessName;
            Process[] running_processes = Process.GetProcessesByName(pName);
            // The count includes this process, so more than one means another copy; this copy
            // creates show.flg beside the executable and exits without a window.
            if (running_processes.Length > 1)
            {
                File.CreateText(Path.GetDirectoryName(Application.ExecutablePath)+"\\show.flg");
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
