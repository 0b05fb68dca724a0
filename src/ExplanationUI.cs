using System;
using System.Drawing;
using System.Windows.Forms;

namespace TPO.UI
{
    /// <summary>
    /// Window with the explanation of the current reading question (TestBaseForm.EXPLANATION).
    /// Closing it only hides it, so the reading code can close it at the end of a passage and show
    /// it again later.
    /// </summary>
    public class ExplanationUI : Form
    {
        private RichTextBox rtb_text;

        public ExplanationUI()
        {
            Text = "Explanation";
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(60, 120);
            ShowInTaskbar = false;
            rtb_text = TextWindow.Box(this);
            TextWindow.HideOnClose(this);
            // Close() on a window without a handle would dispose it, and a later Show() would fail.
            CreateHandle();
        }

        /// <summary>
        /// Shows the current explanation; an empty one leaves the text as it is.
        /// </summary>
        public override void Refresh()
        {
            TextWindow.Show(rtb_text, TestBaseForm.EXPLANATION);
            base.Refresh();
        }
    }

    /// <summary>
    /// What the explanation and translation windows share.
    /// </summary>
    internal static class TextWindow
    {
        /// <summary>
        /// Adds the read-only text box that fills the window.
        /// </summary>
        internal static RichTextBox Box(Form form)
        {
            RichTextBox box = new RichTextBox();
            box.Name = "rtb_text";
            box.Dock = DockStyle.Fill;
            box.ReadOnly = true;
            box.BackColor = SystemColors.Window;
            form.Controls.Add(box);
            return box;
        }

        internal static void Show(RichTextBox box, string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return;
            try
            {
                box.Rtf = rtf;
            }
            catch (ArgumentException)
            {
                box.Text = rtf;
            }
        }

        /// <summary>
        /// Makes a close by the user or by the code hide the window; the end of the program still
        /// closes it.
        /// </summary>
        internal static void HideOnClose(Form form)
        {
            form.FormClosing += (sender, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
                {
                    e.Cancel = true;
                    form.Hide();
                }
            };
            // The window, made before the main window, would otherwise open behind it on a
            // desktop without a window manager.
            form.VisibleChanged += (sender, e) =>
            {
                if (form.Visible)
                    form.BeginInvoke((Action)form.BringToFront);
            };
        }
    }
}
