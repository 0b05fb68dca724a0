/*
 * A fixed-size dialog with one text box, one button and a result label. Clicking the button, or
 * pressing Enter, trims the typed code, hands a non-empty code to LicenceService.Register and
 * writes the outcome into the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TPO.Licence;

namespace TPO.UI
{
    /// <summary>
    /// Where a bought registration code is entered. The code goes to the licence service, and the
    /// window says whether the service took it.
    /// </summary>
    public class RegisterForm : Form
    {
        private TextBox tb_code;
        private Button btn_register;
        private Label lbl_result;

        public RegisterForm()
        {
            Text = "Register";
            ClientSize = new Size(360, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Label prompt = new Label();
            prompt.Text = "Registration code:";
            prompt.Bounds = new Rectangle(12, 14, 336, 20);
            tb_code = new TextBox();
            tb_code.Name = "tb_code";
            tb_code.Bounds = new Rectangle(12, 36, 336, 22);
            btn_register = new Button();
            btn_register.Name = "btn_register";
            btn_register.Text = "Register";
            btn_register.Bounds = new Rectangle(258, 66, 90, 28);
            btn_register.Click += btn_register_Click;
            lbl_result = new Label();
            lbl_result.Name = "lbl_result";
            lbl_result.Bounds = new Rectangle(12, 100, 336, 20);
            Controls.AddRange(new Control[] { prompt, tb_code, btn_register, lbl_result });
            // Enter pressed in the text box clicks btn_register, so a code can be sent without the
            // mouse.
            AcceptButton = btn_register;
        }

        private void btn_register_Click(object sender, EventArgs e)
        {
            // Trimming first means a code of only spaces counts as empty and never reaches the
            // service; Register as written returns false for every code, so any non-empty code
            // ends in the refused text.
            string code = tb_code.Text.Trim();
            if (code.Length == 0)
                lbl_result.Text = "Enter the code first.";
            else if (LicenceService.Register(code))
                lbl_result.Text = "The code was accepted.";
            else
                lbl_result.Text = "The code was refused.";
        }
    }
}
