using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using TPO.Common;
using TPO.Media;
using TPO.TPOFile;
using TPO.Utility;

namespace TPO.UI
{
    /// <summary>
    /// Scores, saved answers, file checks and the handlers of the cover, answers page and reading
    /// extras.
    /// </summary>
    public partial class MainForm : TestBaseForm
    {
        /// <summary>
        /// Points that the finished parts could have given; the scaled score is taken against it.
        /// </summary>
        int TotalPoints = 0;

        #region 分数
        /// <summary>
        /// Counts right, wrong and unanswered questions and the points of TestQuestions. Mode 2 adds
        /// the finished part to the running totals, mode 1 reports the current part and mode 3 the
        /// current part plus the totals. A question counts as right only with its full points.
        /// </summary>
        private string scoreReport(int mode)
        {
            int right = 0, wrong = 0, notAnswered = 0, score = 0, points = 0;
            foreach (Question q in TestQuestions.Questions)
            {
                int full = q.QuestionType == QuestionType.SUMMARY ? 2 : 1;
                points += full;
                score += q.Score;
                if (!q.IsAnswered) notAnswered++;
                else if (q.Score == full) right++;
                else wrong++;
            }
            if (mode == 2)
            {
                RightAnsweredQuestions += right;
                WrongAnsweredQuestions += wrong;
                NotAnsweredQuestions += notAnswered;
                TotalScore += score;
                TotalPoints += points;
                TotalQuestions += TestQuestions.QuestionCount;
            }
            else if (mode == 3)
            {
                right += RightAnsweredQuestions;
                wrong += WrongAnsweredQuestions;
                notAnswered += NotAnsweredQuestions;
                score += TotalScore;
                points += TotalPoints;
            }
            IBTScore = Scaled(score, points);
            return "Right: " + right + "   Wrong: " + wrong + "   Not answered: " + notAnswered + "   " + ScoreLine(score, points);
        }

        /// <summary>
        /// The score on the scale of 0 to 30.
        /// </summary>
        private static int Scaled(int score, int points)
        {
            return points == 0 ? 0 : score * 30 / points;
        }

        private string ScoreLine(int score, int points)
        {
            return "Score: " + score + " of " + points + "   Scaled: " + Scaled(score, points) + " of 30";
        }

        /// <summary>
        /// The folder where WriteAnswersToFile and WriteWritingAnswers save test TPONO.
        /// </summary>
        private string UserFolder()
        {
            return Application.StartupPath + "/users/" + USERNAME + "/" + TPONO + "/";
        }

        /// <summary>
        /// Fills the answers page of test TPONO from the files that WriteAnswersToFile saved. A
        /// missing file leaves its grid empty.
        /// </summary>
        private void ReportingScores()
        {
            string dir = UserFolder();
            dgv_readinganswers.DataSource = ReadAnswerFiles(dir, "Reading", lbl_readingscorereport);
            dgv_listeninganswers.DataSource = ReadAnswerFiles(dir, "Listening", lbl_listeningScorereport);
            rtb_writing_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads every saved file of a section (Reading1.txt, Reading2.txt or Listening.txt) into
        /// one table, the part taken from the file name, and writes the section's score line.
        /// </summary>
        private DataTable ReadAnswerFiles(string dir, string section, Label scoreLine)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Part");
            foreach (string column in new string[] { "QuestionNo", "QuestionType", "YourAnswers", "StandardAnswers", "Score" })
                table.Columns.Add(column);
            int score = 0, points = 0;
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, section + "*.txt") : new string[0];
            Array.Sort(files);
            foreach (string file in files)
            {
                string[] lines = File.ReadAllLines(file);
                // The first line holds the column titles; each column is 15 characters wide.
                for (int i = 1; i < lines.Length; i++)
                {
                    DataRow row = table.NewRow();
                    row[0] = Path.GetFileNameWithoutExtension(file).Substring(section.Length);
                    for (int c = 0; c < 5; c++)
                        row[c + 1] = lines[i].PadRight(75).Substring(c * 15, 15).Trim();
                    score += int.Parse((string)row["Score"]);
                    points += (string)row["QuestionType"] == QuestionType.SUMMARY.ToString() ? 2 : 1;
                    table.Rows.Add(row);
                }
            }
            scoreLine.Text = ScoreLine(score, points);
            return table;
        }
        #endregion

        #region 文件
        /// <summary>
        /// Checks that the files the chosen section of test TPONO reads are there, and says which
        /// one is missing.
        /// </summary>
        private bool CheckFileConsistence()
        {
            string test = "Tests/" + TPONO + "/";
            string[] files = new string[0];
            switch (TestSection)
            {
                case TestingSection.READING:
                case TestingSection.REVIEW:
                    string config = test + "Reading/config.xml";
                    int count = File.Exists(config) ? int.Parse(new XMLFileReader(config).GetAttr("//@passageCount")) : 0;
                    files = new string[1 + 4 * count];
                    files[0] = config;
                    for (int p = 1; p <= count; p++)
                    {
                        files[4 * p - 3] = test + "Reading/" + p + ".txt";
                        files[4 * p - 2] = test + "Reading/questions" + p + ".txt";
                        files[4 * p - 1] = "Explanations/" + TPONO + "/Reading/P" + p + ".txt";
                        files[4 * p] = "Explanations/" + TPONO + "/Reading/Q" + p + ".txt";
                    }
                    break;
                case TestingSection.LISTENING:
                    files = new string[] { test + "Listening/questions.xml", test + "Listening/questions.rtf" };
                    break;
                case TestingSection.SPEAKING:
                    files = new string[] { test + "Speaking/questions.xml", test + "Speaking/questions.rtf", test + "Speaking/reading.rtf" };
                    break;
                case TestingSection.WRITING:
                    files = new string[] { test + "Writing/questions.rtf", test + "Writing/Speech.mp3" };
                    break;
            }
            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    MessageBox.Show("The file " + file + " of TPO" + TPONO + " is missing.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the section's saved file back into the questions' UserAnswers and shows the
        /// current reading question with them. LoadListeningQA shows the listening question itself.
        /// </summary>
        private void LoadUserAnswer()
        {
            string file = UserFolder()
                + (TestSection == TestingSection.READING ? "Reading" + PartNO : "Listening") + ".txt";
            if (!File.Exists(file))
                return;
            string[] lines = File.ReadAllLines(file);
            for (int i = 1; i < lines.Length && i <= TestQuestions.QuestionCount; i++)
            {
                ((Question)TestQuestions.Questions[i - 1]).UserAnswersStr = lines[i].PadRight(75).Substring(30, 15).Trim();
            }
            if (TestSection == TestingSection.READING)
                LoadReadingMaterialAndQA();
        }

        /// <summary>
        /// True when the current listening question has a pick.
        /// </summary>
        private bool HasAnswered()
        {
            SaveUserAnswers();
            return ((Question)TestQuestions.Questions[QuestionNO - 1]).IsAnswered;
        }
        #endregion

        #region 按钮
        private void btn_mainmenu_Click(object sender, EventArgs e)
        {
            InitialParas();
            EXP.Close();
            TRANSUI.Close();
            TPONO = 0;
            PartNO = 0;
            PassageNO = 0;
            QuestionNO = 0;
            TotalScore = RightAnsweredQuestions = WrongAnsweredQuestions = NotAnsweredQuestions = TotalQuestions = TotalPoints = 0;
            btn_continue.Visible = false;
            button1.Visible = false;
            lbl_scoreReport.Visible = false;
            rb_PracticeMode.Visible = true;
            rb_TestMode.Visible = true;
            btn_NexPage.Visible = true;
            btn_LastPage.Visible = true;
            btn_QUITapp.Visible = true;
            tabf_test.SelectedTab = tab_CoverForm;
        }

        private void btn_quit_Click(object sender, EventArgs e)
        {
            MP3Player.StopT();
            Application.Exit();
        }

        private void btn_QUITapp_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            lbl_timeremain.Visible = !lbl_timeremain.Visible;
            button1.Text = lbl_timeremain.Visible ? "Hide Time" : "Show Time";
        }

        private void btn_NexPage_Click(object sender, EventArgs e)
        {
            if (CurrentTPOPage < 3)
                CurrentTPOPage++;
            ShowTPOPage();
        }

        private void btn_LastPage_Click(object sender, EventArgs e)
        {
            if (CurrentTPOPage > 1)
                CurrentTPOPage--;
            ShowTPOPage();
        }

        /// <summary>
        /// Labels the ten rows of the cover with the tests of CurrentTPOPage; rows past test 27
        /// are hidden with their buttons.
        /// </summary>
        private void ShowTPOPage()
        {
            Label[] tops = { lbl_top1, lbl_top2, lbl_top3, lbl_top4, lbl_top5, lbl_top6, lbl_top7, lbl_top8, lbl_top9, lbl_top10 };
            for (int i = 1; i <= 10; i++)
            {
                int n = (CurrentTPOPage - 1) * 10 + i;
                tops[i - 1].Text = "TPO " + n;
                tops[i - 1].Visible = n <= 27;
                for (int k = 0; k < 60; k += 10)
                    BtnLoadTest[k + i].Visible = n <= 27;
            }
        }
        #endregion

        #region 阅读朗读和解释
        private void bn_readText_Click(object sender, EventArgs e)
        {
            MP3Player = new MP3MCI();
            MP3Player.FileName = "Explanations/" + TPONO + "/Reading/" + ReadingPassageNo + ".mp3";
            CurrentReadingPassage = ReadingPassageNo;
            tb_reading.Maximum = MP3Player.Duration;
            tb_reading.Value = 0;
            tb_reading.Visible = true;
            btn_stopReading.Visible = true;
            MP3Player.play();
            MP3Player.SetVolume(tb_sound.Value.ToString());
            Timer_reading.Start();
        }

        private void Timer_reading_Tick(object sender, EventArgs e)
        {
            tb_reading.Value = Math.Min(MP3Player.CurrentPosition, tb_reading.Maximum);
            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                btn_stopReading_Click(sender, e);
        }

        private void tb_reading_Scroll(object sender, EventArgs e)
        {
            MP3Player.SetPlayTime(tb_reading.Value * 1000);
        }

        private void btn_stopReading_Click(object sender, EventArgs e)
        {
            Timer_reading.Stop();
            MP3Player.StopT();
            tb_reading.Visible = false;
            btn_stopReading.Visible = false;
        }

        private void btn_showexplanation_Click(object sender, EventArgs e)
        {
            EXP.Show();
            EXP.Refresh();
        }

        private void btn_showtranslation_Click(object sender, EventArgs e)
        {
            TRANSUI.Show();
            TRANSUI.Refresh();
        }
        #endregion

        #region 写作和答案页
        private void wbtn_wordcount_Click(object sender, EventArgs e)
        {
            wlbl_wordcount.Text = "Words: " + wrtb_writing2.Text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Plays the recorded answer whose number ends the button's name, when there is one.
        /// </summary>
        private void btn_speakinganswer_Click(object sender, EventArgs e)
        {
            string name = ((Button)sender).Name;
            string file = "users/" + USERNAME + "/" + TPONO + "/SpeakingAnswer" + name.Substring(name.Length - 1) + ".wav";
            if (!File.Exists(file))
                return;
            MP3Player = new MP3MCI();
            MP3Player.FileName = file;
            MP3Player.play();
            MP3Player.SetVolume(tb_sound.Value.ToString());
        }

        private void rtb_writing_CheckedChanged(object sender, EventArgs e)
        {
            string file = UserFolder() + (rtb_writing2.Checked ? "write2.txt" : "write1.txt");
            rtb_writinganswers.Text = File.Exists(file) ? File.ReadAllText(file) : "";
        }
        #endregion
    }
}
