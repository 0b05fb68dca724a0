using System.Drawing;
using System.Windows.Forms;

namespace TPO.UI
{
    /// <summary>
    /// The common test bar of a test window: question number, mode, clock, volume and the
    /// navigation buttons, plus the page indexes of the window's tab controls. The bar sits in the
    /// top 76 pixels of an 800x600 design; every control starts hidden and the section code shows
    /// what each step needs.
    /// </summary>
    public class TestBaseForm : Form
    {
        // Pages of tabf_test; page 0 is the cover.
        protected const int READING = 1;
        protected const int LISTENING = 2;
        protected const int SPEAKING = 3;
        protected const int WRITING = 4;
        protected const int USERANSWERS = 5;
        // Pages of tabf_Reading.
        protected const int RDIRECTION = 0;
        protected const int RNORMALQUESTION = 1;
        protected const int RSUMMARYQUESTION = 2;
        protected const int RREVIEW = 3;
        // Pages of tabf_Listening (the last page, ltab_Direction2, has no constant).
        protected const int LDIRECTION1 = 0;
        protected const int LMATERIALS = 1;
        protected const int LMATERIALS1 = 2;
        protected const int LQUESTIONS = 3;
        protected const int LTABLEQUESTION = 4;
        // Pages of tabf_speaking.
        protected const int SDIRECTION = 0;
        protected const int SQUESTION = 1;
        // Pages of tabf_writing (the last page, wReading, has no constant).
        protected const int WDIRECTION = 0;
        protected const int WSPEECH = 1;
        protected const int WINDEPENDENT = 2;

        /// <summary>
        /// The folder under users/ that holds this user's saved answers.
        /// </summary>
        public static string USERNAME = "user";
        /// <summary>
        /// Licence state. Nothing in the program turns it on; while it is false every test load
        /// ends the program.
        /// </summary>
        public static bool ISACTIVED = false;
        /// <summary>
        /// RTF shown by the explanation window for the current question.
        /// </summary>
        public static string EXPLANATION = "";
        /// <summary>
        /// RTF shown by the translation window for the current passage.
        /// </summary>
        public static string TRANSLATION = "";

        /// <summary>
        /// Remaining time as "mm:ss"; the timers parse and count it down.
        /// </summary>
        protected Label lbl_timeremain;
        protected Label lbl_questionNO;
        protected Label lbl_mode;
        protected Button btn_preQuestion;
        protected Button btn_nextQuestion;
        protected Button btn_continue;
        protected Button btn_review;
        protected Button btn_mainmenu;
        protected Button btn_quit;
        /// <summary>
        /// Hides or shows the remaining time.
        /// </summary>
        protected Button button1;
        /// <summary>
        /// Clicking it shows or hides the volume bar tb_sound.
        /// </summary>
        protected PictureBox Sound_icon;
        /// <summary>
        /// Volume 0 to 1000, applied when the next audio file starts.
        /// </summary>
        protected TrackBar tb_sound;

        /// <summary>
        /// Builds the bar. Button pictures are loaded from the test files at run time, so each
        /// button also carries a short text.
        /// </summary>
        public TestBaseForm()
        {
            SuspendLayout();
            lbl_mode = BarLabel("lbl_mode", "PRACTICE MODE", 8, 26, 180);
            lbl_questionNO = BarLabel("lbl_questionNO", "Question 0 of 0", 560, 52, 118);
            lbl_timeremain = BarLabel("lbl_timeremain", "00:00", 680, 52, 44);
            lbl_timeremain.Font = new Font(Font, FontStyle.Bold);
            btn_quit = BarButton("btn_quit", "Quit", 200, 4, 60, 40);
            btn_mainmenu = BarButton("btn_mainmenu", "Main Menu", 264, 4, 76, 40);
            btn_review = BarButton("btn_review", "Review", 530, 4, 62, 40);
            btn_preQuestion = BarButton("btn_preQuestion", "Back", 596, 4, 62, 40);
            btn_nextQuestion = BarButton("btn_nextQuestion", "Next", 662, 4, 62, 40);
            btn_continue = BarButton("btn_continue", "Continue", 728, 4, 66, 40);
            button1 = BarButton("button1", "Hide Time", 726, 48, 68, 24);
            Sound_icon = new PictureBox();
            Sound_icon.Name = "Sound_icon";
            Sound_icon.Bounds = new Rectangle(408, 4, 40, 40);
            Sound_icon.SizeMode = PictureBoxSizeMode.CenterImage;
            Sound_icon.Image = SpeakerImage();
            Sound_icon.Cursor = Cursors.Hand;
            Sound_icon.Visible = false;
            tb_sound = new TrackBar();
            tb_sound.Name = "tb_sound";
            tb_sound.Bounds = new Rectangle(360, 46, 150, 45);
            tb_sound.Maximum = 1000;
            tb_sound.TickFrequency = 100;
            tb_sound.LargeChange = 100;
            tb_sound.SmallChange = 10;
            tb_sound.Value = 500;
            tb_sound.Visible = false;
            // Added first, so the volume bar lies above the page it opens over.
            Controls.Add(tb_sound);
            Controls.Add(Sound_icon);
            ResumeLayout(false);
        }

        private Label BarLabel(string name, string text, int x, int y, int width)
        {
            Label label = new Label();
            label.Name = name;
            label.Text = text;
            label.Bounds = new Rectangle(x, y, width, 20);
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Visible = false;
            Controls.Add(label);
            return label;
        }

        private Button BarButton(string name, string text, int x, int y, int width, int height)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.Bounds = new Rectangle(x, y, width, height);
            button.BackgroundImageLayout = ImageLayout.Stretch;
            button.Visible = false;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Draws the loudspeaker picture of Sound_icon.
        /// </summary>
        private static Image SpeakerImage()
        {
            Bitmap bitmap = new Bitmap(28, 28);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.FillPolygon(Brushes.DimGray, new Point[] { new Point(3, 10), new Point(9, 10), new Point(16, 3), new Point(16, 25), new Point(9, 18), new Point(3, 18) });
                using (Pen pen = new Pen(Color.DimGray, 2))
                {
                    g.DrawArc(pen, 12, 8, 8, 12, -50, 100);
                    g.DrawArc(pen, 12, 4, 14, 20, -50, 100);
                }
            }
            return bitmap;
        }
    }
}
