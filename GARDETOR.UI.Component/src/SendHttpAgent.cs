/*
 * Counts and submits the change logs kept in the fund log folder under the configured data folder.
 * Submit calls GetLogFileCount first and tells the user when there is nothing to send. Otherwise
 * it runs the SendHttp dialog and shows either a success note or the error text the dialog
 * returned.
 */
using System;
using System.IO;
using System.Windows.Forms;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// The ticker details change logs waiting in the fund log folder, and their submit through
    /// the SendHttp dialog.
    /// </summary>
    public static class SendHttpAgent
    {
        private static string logFolder_(LocalConfig config)
        {
            // The path is DataFolder, a directory separator, then Fund_LogFolder.
            return StringEx.Add(config.folder.DataFolder, Path.DirectorySeparatorChar,
                GARDETOR.Data.Financial.AppInfo.Fund_LogFolder);
        }

        public static int GetLogFileCount(LocalConfig config)
        {
            string filepath = logFolder_(config);
            // A missing folder counts as no changes.
            if (!Directory.Exists(filepath))
            {
                return 0;
            }
            // Counts files directly in the folder; subfolders are not searched.
            return Directory.GetFiles(filepath).Length;
        }

        public static void Submit(LocalConfig config)
        {
            if (GetLogFileCount(config) == 0)
            {
                MessageBox.Show("There are no changes to submit.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string error = string.Empty;
            // The dialog is disposed when the block ends.
            using (SendHttp dialog = new SendHttp())
            {
                // When Execute returns false with an empty error, no message is shown.
                if (dialog.Execute(ref error))
                {
                    MessageBox.Show("Changes submitted, thank you.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (!string.IsNullOrEmpty(error))
                {
                    MessageBox.Show("Error submitting changes.\nState: " + error, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
