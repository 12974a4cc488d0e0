using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValvaNia.PublicForm
{
    /// <summary>
    /// The progress window the long jobs show: one window with a title, a line of text and a
    /// bar. SetProgress opens it (or updates it) and Close takes it away. A background worker can
    /// drive a second window of its own through its ProgressChanged reports.
    /// </summary>
    public static class ProgressManager
    {
        private static ProgressForm progressForm;
        private static ProgressForm workerForm;

        /// <summary>
        /// Shows the progress: value of max (a max of 0 or less shows a running bar without a
        /// count). The window is opened on the first call and kept until Close.
        /// </summary>
        public static void SetProgress(string title, string info, int max = 0, int value = 0)
        {
            if (progressForm == null || progressForm.IsDisposed)
            {
                progressForm = new ProgressForm();
                progressForm.Show();
            }
            progressForm.SetProgress(title, info, max, value);
            // The jobs run on the UI thread, so the window is repainted here.
            Application.DoEvents();
        }

        /// <summary>Closes the progress window, if one is open.</summary>
        public static void Close()
        {
            if (progressForm != null && !progressForm.IsDisposed)
            {
                progressForm.Close();
            }
            progressForm = null;
        }

        /// <summary>Closes the progress window and the background worker's window.</summary>
        public static void CloseAll()
        {
            Close();
            CloseBackgroundWorkerForm();
        }

        /// <summary>
        /// Opens a window that follows the worker: each ReportProgress sets the bar to its
        /// percentage and the text to its user state, when that is a string.
        /// </summary>
        public static void SetBackgroundWorker(BackgroundWorker worker, string title)
        {
            CloseBackgroundWorkerForm();
            var form = new ProgressForm();
            form.SetProgress(title, string.Empty, 100, 0);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += (sender, e) =>
            {
                if (form.IsDisposed) return;
                form.SetProgress(title, e.UserState as string ?? string.Empty, 100, e.ProgressPercentage);
            };
            workerForm = form;
            form.Show();
        }

        /// <summary>Closes the background worker's window, if one is open.</summary>
        public static void CloseBackgroundWorkerForm()
        {
            if (workerForm != null && !workerForm.IsDisposed)
            {
                workerForm.Close();
            }
            workerForm = null;
        }

        private class ProgressForm : Form
        {
            private readonly Label label;
            private readonly ProgressBar bar;

            public ProgressForm()
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                StartPosition = FormStartPosition.CenterScreen;
                ShowInTaskbar = false;
                TopMost = true;
                ClientSize = new Size(420, 70);
                label = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleLeft };
                bar = new ProgressBar { Dock = DockStyle.Bottom, Height = 24 };
                Controls.Add(label);
                Controls.Add(bar);
            }

            public void SetProgress(string title, string info, int max, int value)
            {
                Text = title ?? string.Empty;
                if (max > 0)
                {
                    bar.Style = ProgressBarStyle.Continuous;
                    bar.Maximum = max;
                    bar.Value = Math.Max(0, Math.Min(value, max));
                    label.Text = string.Format("{0}  ({1}/{2})", info, Math.Max(0, Math.Min(value, max)), max);
                }
                else
                {
                    bar.Style = ProgressBarStyle.Marquee;
                    label.Text = info ?? string.Empty;
                }
            }
        }
    }
}
