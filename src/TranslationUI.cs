using System.Drawing;
using System.Windows.Forms;

namespace TPO.UI
{
    /// <summary>
    /// Window with the translation of the current reading passage (TestBaseForm.TRANSLATION).
    /// Closing it only hides it, so the reading code can close it at the end of a passage and show
    /// it again later.
    /// </summary>
    public class TranslationUI : Form
    {
        private RichTextBox rtb_text;

        public TranslationUI()
        {
            Text = "Translation";
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(560, 120);
            ShowInTaskbar = false;
            rtb_text = TextWindow.Box(this);
            TextWindow.HideOnClose(this);
            // Close() on a window without a handle would dispose it, and a later Show() would fail.
            CreateHandle();
        }

        /// <summary>
        /// Shows the current translation; an empty one leaves the text as it is.
        /// </summary>
        public override void Refresh()
        {
            TextWindow.Show(rtb_text, TestBaseForm.TRANSLATION);
            base.Refresh();
        }
    }
}
