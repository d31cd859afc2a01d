/*
 * Wraps the standard open-file, save-file and folder-browse dialogs so that callers get back a
 * chosen path as a string. Each method builds a dialog, shows it modally and returns its path.
 */
using System.Windows.Forms;

namespace AutoWinRarZip
{
    class Preferences
    {
        private Form parentForm;

        /// <summary>
        ///  return open filename
        /// </summary>
        public string openFilename(string caption, string filter)
        {
            var dlg1 = new OpenFileDialog();
            dlg1.Title = caption;
            dlg1.Filter = filter;
            dlg1.RestoreDirectory = true;
            // Returns null when the dialog is closed without OK.
            if (dlg1.ShowDialog() == DialogResult.OK)
            {
                dlg1.Dispose();
                return dlg1.FileName;
            }
            else
            {
                dlg1.Dispose();
                return null;
            }
        }
        public string saveFilename(string caption, string filter)
        {
            var dlg1 = new SaveFileDialog();
            dlg1.Title = caption;
            // Shows a Help button on the save dialog.
            dlg1.ShowHelp = true;
            dlg1.Filter = filter;
            dlg1.RestoreDirectory = true;
            if (dlg1.ShowDialog() == DialogResult.OK)
            {
                dlg1.Dispose();
                return dlg1.FileName;
            }
            else
            {
                dlg1.Dispose();
                return null;
            }
        }
        public string path(string caption)
        {
            var dlg2 = new FolderBrowserDialog();
            dlg2.ShowNewFolderButton = true;
            dlg2.Description = caption;
            // The result of ShowDialog is not checked, so SelectedPath is returned however the
            // dialog closed.
            dlg2.ShowDialog(parentForm);
            return dlg2.SelectedPath;
        }
    }
}
