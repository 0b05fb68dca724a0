/*
 * Loads and runs the timed sections of a practice test on the main form, with the clock kept as
 * "mm:ss" text in lbl_timeremain and parsed again on every tick. btn_LoadTest_Click works out the
 * section from the clicked button's name and the test number from the name's last two digits. It
 * then reads that test's files under Tests/ and Explanations/ and starts the matching timer.
 * Timer_Listening_Tick runs every second to sync the audio progress controls, swap scene pictures,
 * count down and, on time-out, move to the next passage or part by calling btn_LoadTest_Click
 * again. TPONO, PartNO, PassageNO, QuestionNO and TestSection are shared by all of these, so the
 * order in which they are set matters. LoadListeningMaterial starts one listening passage, and
 * OnlyOneCheck makes a group of check boxes behave like radio buttons.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.IO;

using TPO.Utility;
using TPO.Common;
using TPO.Quiz;
using TPO.Media;
using TPO.TPOFile;


namespace TPO.UI
{
    public partial class MainForm : TestBaseForm
    {
        #region Methods
        /// <summary>
        /// Drives the Reading, Writing and Listening clock once per tick. It also handles time-out
        /// and, while listening, keeps the audio controls, pictures and answer controls in step
        /// with playback.
        /// </summary>
        private void Timer_Listening_Tick(object sender, EventArgs e)
        {
            // Resetting the interval on every tick means one tick is one second of the countdown,
            // whatever interval the timer was started with.
            Timer_Listening.Interval = 1000;
            // Outside the listening section pos stays 0, so every progress control is pushed back
            // to the start.
            int pos = 0;

            if (TestSection == TestingSection.LISTENING)
            {
                pos = MP3Player.CurrentPosition;
            }
            
            // Both pairs of progress controls get the same position; their Maximum was set to
            // MP3Player.Duration when the audio was opened.
            tb_currentpos.Value = pos;
            pb_currentpos.Value = pos;
            
            tb_currentpos1.Value = pos;
            pb_currentpos1.Value = pos;

            // judge time if time out 
            DateTime leftTime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
            // ParseExact puts both values on the same day, so the comparison is true only when the
            // label reads "00:00".
            if (leftTime < DateTime.ParseExact("00:01", "mm:ss", null))
            {
                // The timer is stopped and answers are saved before any section change, so the
                // reload below starts from a saved state.
                Timer_Listening.Stop();
                SaveUserAnswers();
                if (TestSection == TestingSection.LISTENING)       // listen section
                {
                    MessageBox.Show("Time over!", "Warning", MessageBoxButtons.OK);
                    // For example, with PartCount 2, a time-out in part 2 makes PartNO 3 and
                    // switches to speaking.
                    PartNO++;   //part add 1
                    if (PartNO > PartCount)
                    {
                        // Counters go to 0 so that btn_LoadTest_Click turns them back into 1. The
                        // new Button has an empty name, so no keyword changes the TestSection set
                        // here. TPONO is already above 0, so the empty name is never parsed for
                        // digits.
                        PartNO = 0;
                        PassageNO = 0;
                        QuestionNO = 0;
                        TestSection = TestingSection.SPEAKING;
                        btn_LoadTest_Click(new Button(), e);
                        return;
                    }
                    else
                    {
                        // After scoreReport(2), PassageNO and QuestionNO are set to fixed values
                        // and the listening section is reloaded for the next PartNO.
                        scoreReport(2);

                        PassageNO = 4;
                        QuestionNO = 17;
                        btn_LoadTest_Click(new Button(), e);
                        return;
                    }
                }
                else if (TestSection == TestingSection.READING)     // reading section
                {
                    MessageBox.Show("Time over!", "Warning", MessageBoxButtons.OK);
                    // For example, with PassageCount 3, a time-out on passage 2 loads passage 3
                    // here, while a time-out on passage 3 makes PassageNO 4 and falls through to
                    // the listening section.
                    PassageNO++;
                    if (PassageNO <= PassageCount)
                    {
                        scoreReport(2);
                        // This repeats the reading setup in btn_LoadTest_Click for the new
                        // passage, without calling it. The spilt question number and the time
                        // limit come from that passage's entry in config.xml.
                        PreInsertPosition = -1;

                        XMLFileReader rfile = new XMLFileReader("Tests/" + TPONO + "/Reading/config.xml");
                        RSpiltQuestionNO = int.Parse(rfile.GetAttr("//Passage[@NO=" + PassageNO + "]/@spiltQuestionNO"));
                        lbl_timeremain.Text = rfile.GetAttr("//Passage[@NO=" + PassageNO + "]/@time");
                        tabf_test.SelectedIndex = READING;
                        tabf_Reading.SelectedIndex = RDIRECTION;

                        QuestionNO = 0;
                        // The passage and its explanation are read as RTF, and the same leading
                        // characters are cut off as in btn_LoadTest_Click.
                        RMaterial = new TPOPassage(RtfReader.getRTF("Tests/" + TPONO + "/Reading/" + PassageNO + ".txt").Substring(181), RtfReader.getRTF("Explanations/" + TPONO + "/Reading/P" + PassageNO + ".txt").Substring(181));
                        // The read-text button is shown only when an explanation MP3 file exists
                        // and explanations are switched on for this test number.
                        if (File.Exists("Explanations/" + TPONO + "/Reading/" + ReadingPassageNo + ".mp3") && ConstantValues.TPOEXPLANATION[TPONO])
                        {
                            bn_readText.Visible = true;
                            bn_readText.Enabled = true;
                        }
                        else
                        {
                            bn_readText.Visible = false;
                        }
                        // Questions and their explanations are rebuilt for the new passage, and
                        // QuestionCount follows them before the material is laid out.
                        TestQuestions = new TPOQuestions(RtfReader.getRTF("Tests/" + TPONO + "/Reading/questions" + PassageNO + ".txt").Substring(181), "", RtfReader.getRTF("Explanations/" + TPONO + "/Reading/Q" + PassageNO + ".txt").Substring(181));
                        QuestionCount = TestQuestions.QuestionCount;
                        LoadReadingMaterialAndQA();
                    }
                    else    // turn to listening section
                    {
                        // Turns the test number into a button slot on its page, e.g. TPONO 27
                        // gives 7 and TPONO 20 gives 10.
                        int TPOInOnePage = TPONO % 10;
                        if (TPOInOnePage == 0)
                        {
                            TPOInOnePage = 10;
                        }

                        // The section comes from the name of that button. PartNO, PassageNO and
                        // QuestionNO are assigned only after the call returns.
                        btn_LoadTest_Click(this.BtnLoadTest[10+TPOInOnePage], e);
                        PartNO = 1;
                        PassageNO = 1; // current passage
                        QuestionNO = 0;
                    }
                }
            }
            // Below 05:00 the remaining time is shown and flash_timer is started.
            if (leftTime < DateTime.ParseExact("05:00", "mm:ss", null))
            {
                button1.Visible = false;
                lbl_timeremain.Visible = true;
                flash_timer.Start();
            }
            // Below 04:45 both checks hold on every tick, so the flashing stops at once and the
            // label stays red.
            if (leftTime < DateTime.ParseExact("04:45", "mm:ss", null))
            {
                flash_timer.Stop();
                lbl_timeremain.ForeColor = Color.Red;
            }
            if (TestSection == TestingSection.LISTENING)
            {
                // Set by LoadListeningMaterial: a passage recording is playing rather than a
                // direction recording.
                if (IsPassageMP3)
                {
                    if (rb_PracticeMode.Checked)
                    {
                        ckb_viewSpeakingText.Visible = true;
                    }
                    // SPictureTimeLines holds each picture's start time as "mm:ss". A single
                    // picture is always shown.
                    int PictureCount = SPictureTimeLines.Length;
                    DateTime currentTime = DateTime.ParseExact(MP3Player.CurrentPosStr, "mm:ss", null);
                    if (PictureCount == 1)
                    {
                        pb_ListenScene.Load(Application.StartupPath + "/Tests/images/" + SPicturePaths[0]);
                        pb_ListenScene1.Load(Application.StartupPath + "/Tests/images/" + SPicturePaths[0]);
                    }
                    else
                    {
                        // Picture i-1 is shown while the playback time lies between its start and
                        // the next start. For example, with starts 00:00, 00:30 and 01:10, at
                        // 00:45 the second picture is loaded.
                        for (int i = 1; i < PictureCount; i++)
                        {
                            DateTime startTime = DateTime.ParseExact(SPictureTimeLines[i - 1], "mm:ss", null);
                            DateTime endTime = DateTime.ParseExact(SPictureTimeLines[i], "mm:ss", null);
                            if (startTime <= currentTime && currentTime <= endTime)
                            {
                                this.pb_ListenScene.Load(Application.StartupPath + "/Tests/images/" + SPicturePaths[i - 1]);
                                this.pb_ListenScene1.Load(Application.StartupPath + "/Tests/images/" + SPicturePaths[i - 1]);
                            }
                        }

                        // After the last start time there is no next start to compare with, so the
                        // last picture is loaded separately.
                        DateTime LastStartTime = DateTime.ParseExact(SPictureTimeLines[PictureCount - 1], "mm:ss", null);
                        if (currentTime > LastStartTime)
                        {
                            pb_ListenScene.Load(Application.StartupPath + "/Tests/images/" + SPicturePaths[PictureCount - 1]);
                            pb_ListenScene1.Load(Application.StartupPath + "/Tests/images/" + SPicturePaths[PictureCount - 1]);
                        }
                    }
                }
                else
                {
                    ckb_viewSpeakingText.Visible = false;
                }

                // In test mode, one position step before the end of the audio, the previous button
                // is disabled and shows the ok image.
                if (rb_TestMode.Checked && (MP3Player.CurrentPosition + 1) == MP3Player.Duration)
                {
                    btn_preQuestion.Enabled = false;
                    btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/ok.jpg");
                }

                // Once playback reaches its end, the next button is enabled unless it has already
                // been used.
                if (MP3Player.CurrentPosition >= MP3Player.Duration)
                {
                    //if the content playback over, you could click the buttons
                    if (!HasClickedNext)
                    {
                        btn_nextQuestion.Enabled = true;
                        btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
                    }

                    if (rb_PracticeMode.Checked)
                    {
                        ckb_ShowAnswer.Visible = true;
                    }

                    //set one seconds
                    if (QuestionNO > 0)
                    {
                        DateTime oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                        DateTime current = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                        TimeSpan remaining = current - oneSecond;
                        lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                    }

                    // QuestionNO counts from 1, so the question is read at index QuestionNO - 1.
                    if (QuestionNO >= 1)
                    {
                        Question question = (Question)TestQuestions.Questions[QuestionNO - 1];
                        switch (question.QuestionType)
                        {
                            // For a table question the correct answers are shown only while the
                            // show-answer box is ticked.
                            case QuestionType.TABEL:
                                if (ckb_ShowAnswer.Checked)
                                {
                                    this.lbl_tableAnswer.Visible = true;
                                    this.lbl_tableAnswer.Text = question.RightAnswersStr;
                                }
                                else
                                {
                                    this.lbl_tableAnswer.Visible = false;
                                }
                                break;
                            // The sort layout fills as many item boxes as both the answers and the
                            // summary check boxes allow, and opens one slot per right answer.
                            // Timer_Listening stops here, which also halts this countdown.
                            case QuestionType.SORT:
                                // A sort question shows its items and the slots to put them in.
                                if (question.QuestionType == QuestionType.SORT)
                                {
                                    rtb_sumQuestion.Rtf = question.QuestionTitle;
                                    rtb_sumQuestion.Visible = true;
                                    
                                    for (int i = 0; i < question.Answers.Length && i < CkbSummary.Length; i++)
                                    {
                                        this.RtbSumAnswersToBeSelected[i].Visible = true;
                                        this.CkbSummary[i].Visible = true;

                                        this.RtbSumAnswersToBeSelected[i].Rtf = question.Answers[i];
                                    }

                                    for (int i = 0; i < question.RightAnswers.Length; i++)
                                    {
                                        RtbSumSelected[i].Visible = true;
                                    }
                                    Timer_Listening.Stop();

                                }
                                break;
                            default:
                                // Other question types get one answer box and one check box for
                                // each answer, up to the length of CkbReading.
                                for (int i = 0; i < question.Answers.Length && i < CkbReading.Length; i++)
                                {
                                    LRtbAnswers[i].Visible = true;
                                    LCkbAnswers[i].Visible = true;
                                    LRtbAnswers[i].Rtf = question.Answers[i];
                                }
                                break;
                        }

                        // When the questions come after the recording, the question tab is opened
                        // once and the flag is cleared so the next tick does not load it again.
                        if (IsQuestionAfter)
                        {
                            tabf_Listening.SelectedIndex = LQUESTIONS;
                            LoadListeningQA();
                            IsQuestionAfter = false;
                        }

                    }
                }
                else
                {
                    ckb_ShowAnswer.Visible = false;
                }
            }
            // Reading time counts down only from CurrentReadingStep 1 on, so the direction page
            // uses no time.
            if (TestSection == TestingSection.READING)
            {
                if (CurrentReadingStep >= 1)
                {
                    DateTime oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                    DateTime current = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                    TimeSpan remaining = current - oneSecond;
                    lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                }
            }
        }

        /// <summary>
        /// Dragging a track bar seeks the player; the bar value is multiplied by 1000 before being
        /// passed, e.g. 75 becomes 75000.
        /// </summary>
        private void tb_currentpos_Scroll(object sender, EventArgs e)
        {
            MP3Player.SetPlayTime(tb_currentpos.Value * 1000);
        }

        private void tb_currentpos1_Scroll(object sender, EventArgs e)
        {
            MP3Player.SetPlayTime(tb_currentpos1.Value * 1000);
        }

        /// <summary>
        /// Starts a section from a button. The sender must be a Button, because its Name chooses
        /// the section and, for a new test, the test number. Any exception in the body is caught
        /// and its stack trace is shown in a message box.
        /// </summary>
        private void btn_LoadTest_Click(object sender, EventArgs e)
        {
            rtb_writinganswers.Text = "";
            try
            {
                //创建用户设定的保存文件的安放目录，供用户保存解题过程输入的保存文件
                for (int i = 1; i < 28; ++i)
                {
                    string UserAnswerSaved_Dir = "users/" + USERNAME + "/" + i;
                    if (!Directory.Exists(UserAnswerSaved_Dir)) 
                    {
                        Directory.CreateDirectory(UserAnswerSaved_Dir);
                    }                
                }

                // InitialParas runs before the button name is read, and flash_timer is stopped so
                // a leftover countdown flash does not carry over.
                InitialParas();
                flash_timer.Stop();

                Button button = (Button)sender;
                String name = button.Name;
                // The checks do not exclude each other, so the last keyword found in the name
                // wins. A name with none of them keeps the current TestSection.
                if (name.Contains("Reading"))
                {
                    TestSection = TestingSection.READING;
                }
                if (name.Contains("Listening"))
                {
                    TestSection = TestingSection.LISTENING;
                }
                if (name.Contains("Speaking"))
                {
                    TestSection = TestingSection.SPEAKING;
                }
                if (name.Contains("Writing"))
                {
                    TestSection = TestingSection.WRITING;
                }
                if (name.Contains("Review"))
                {
                    TestSection = TestingSection.REVIEW;
                }
                if (name.Contains("Answer"))
                {
                    TestSection = TestingSection.VIEWANSWERS;
                }

                // Only a new test reads its number from the name, e.g. a name ending in "07" on
                // page 3 gives 7 + 20 = 27.
                if (TPONO <= 0)
                {
                    TPONO = Convert.ToInt16(name.Substring(name.Length - 2)) + (CurrentTPOPage - 1) * 10;
                }
                // A zero or negative part or passage means the start of the section.
                if (PartNO <= 0)
                {
                    PartNO = 1;
                }
                if (PassageNO <= 0)
                {
                    PassageNO = 1;
                }

                // For a test that is not activated, the user may open the store page and the
                // registration form. A failure to open the page is swallowed. All counters go back
                // to 0, so the next click reads the test number from its button again.
                if (!TPO.Utility.ConstantValues.TPOACTIVED[TPONO])
                {
                   if (MessageBox.Show("The TPO" + TPONO + " is not actived yet, Do you want to buy the product?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                   {
                       try
                       {
                           System.Diagnostics.Process.Start("http://store.example/item.htm?id=100000");
                       }
                       catch (System.ComponentModel.Win32Exception)
                       {
                           // A desktop that cannot open a web address still lets the code be entered.
                       }
                       RegisterForm regForm = new RegisterForm();
                       regForm.Show();
                   }
                   TPONO = 0;
                   PartNO = 0;
                   PassageNO = 0;
                   QuestionNO = 0;
                }
                else
                {
                    // If the test files fail the check, the method returns with TestSection
                    // already changed and nothing loaded.
                    if (!CheckFileConsistence())
                    {
                        return;
                    }
                    btn_continue.Enabled = true;
                    btn_continue.Visible = true;
                    BottonsStatus();

                    // The mode radio buttons are hidden once a test starts; the chosen mode is
                    // shown as text instead.
                    rb_PracticeMode.Visible = false;
                    rb_TestMode.Visible = false;
                    if (rb_PracticeMode.Checked)
                    {
                        lbl_mode.Text = "PRACTICE MODE";
                    }
                    else
                    {
                        lbl_mode.Text = "TEST MODE";
                    }

                    XMLFileReader rfile = new XMLFileReader();
                    switch (TestSection)
                    {
                        case TestingSection.READING:
                            #region reading
                            // The "20:00" set here is overwritten by the time limit read from the
                            // passage's entry in config.xml.
                            Timer_Listening.Start();
                            lbl_testingSection.Visible = true;
                            lbl_testingSection.Text = "Reading Section";
                            lbl_timeremain.ForeColor = SystemColors.ControlText;
                            lbl_timeremain.Text = "20:00";
                            ReadingPassageNo = 1;
                            QuestionNO = 0;
                            tabf_test.SelectedIndex = READING;
                            tabf_Reading.SelectedIndex = RDIRECTION;

                            rfile = new XMLFileReader("Tests/" + TPONO + "/Reading/config.xml");
                            RSpiltQuestionNO = int.Parse(rfile.GetAttr("//Passage[@NO=" + PassageNO + "]/@spiltQuestionNO"));
                            // PassageCount is read here and later decides, in the tick handler,
                            // when reading hands over to listening.
                            PassageCount = int.Parse(rfile.GetAttr("//@passageCount"));
                            lbl_timeremain.Text = rfile.GetAttr("//Passage[@NO=" + PassageNO + "]/@time");

                            RMaterial = new TPOPassage(RtfReader.getRTF("Tests/"+TPONO + "/Reading/" + PassageNO + ".txt").Substring(181), RtfReader.getRTF("Explanations/" + TPONO + "/Reading/P" + PassageNO + ".txt").Substring(181));
                            if (File.Exists("Explanations/" + TPONO + "/Reading/" + ReadingPassageNo + ".mp3") && ConstantValues.TPOEXPLANATION[TPONO])
                            {
                                bn_readText.Visible = true;
                                bn_readText.Enabled = true;
                            }
                            else
                            {
                                bn_readText.Visible = false;
                            }

                            TestQuestions = new TPOQuestions(RtfReader.getRTF("Tests/"+TPONO + "/Reading/questions" + PassageNO + ".txt").Substring(181), "", RtfReader.getRTF("Explanations/" + TPONO + "/Reading/Q" + PassageNO + ".txt").Substring(181));
                            QuestionCount = TestQuestions.QuestionCount;
                            LoadReadingMaterialAndQA();

                            // Saved answers are offered only in practice mode. The default button
                            // is Cancel, so pressing Enter starts fresh.
                            if (rb_PracticeMode.Checked)
                            {
                                if (MessageBox.Show("Do you want to load the answers you saved last time?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                                    LoadUserAnswer();
                            }
                            break;
                        #endregion
                        case TestingSection.LISTENING:
                            #region listening
                            // The next and previous buttons stay disabled until the tick handler
                            // sees the end of the audio.
                            lbl_testingSection.Visible = true;
                            btn_nextQuestion.Enabled = false;
                            btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next.jpg");

                            btn_preQuestion.Enabled = false;
                            btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/ok.jpg");

                            lbl_timeremain.ForeColor = SystemColors.ControlText;
                            lbl_timeremain.Text = "10:00";

                            lbl_testingSection.Text = "Listening Section";

                            rfile = new XMLFileReader("Tests/" + TPONO + "/Listening/questions.xml");
                            // PartCount, the part's time limit and its question count all come
                            // from questions.xml. The time limit is stored both as label text and
                            // as TimeLimitation.
                            PartCount = int.Parse(rfile.GetAttr("//parts/@partCount"));

                            lbl_timeremain.Text = rfile.GetAttr("//part[@NO=" + PartNO + "]/@timeLimitation");
                            TimeLimitation = DateTime.ParseExact(rfile.GetAttr("//part[@NO=" + PartNO + "]/@timeLimitation"), "mm:ss", null);
                            QuestionCount = int.Parse(rfile.GetAttr("//part[@NO=" + PartNO + "]/@questionCount"));

                            tabf_test.SelectedIndex = LISTENING;
                            tabf_Listening.SelectedIndex = LDIRECTION1;
                            // Questions are built only for the first passage, so later parts reuse
                            // the same TestQuestions.
                            if (PassageNO <= 1)
                            {
                                TestQuestions = new TPOQuestions(RtfReader.getRTF("Tests/"+TPONO + "/Listening/questions.rtf"), "Tests/" + TPONO + "/Listening/questions.xml", "");
                            }

                            // The audio played first is the part's direction recording, not a
                            // passage.
                            string playMusicFile = rfile.GetAttr("//part[@NO=" + PartNO + "]/@partDirection");
                            try
                            {
                                // If opening or playing fails, a message is shown and
                                // Timer_Listening is not started.
                                MP3Player = new MP3MCI();
                                string file = "Tests/" + TPONO + "/Listening/" + playMusicFile;
                                MP3Player.FileName = file;
                                PlayFileName.Text = file;

                                // max player duration to progress
                                pb_currentpos.Maximum = MP3Player.Duration;
                                pb_currentpos1.Maximum = MP3Player.Duration;
                                tb_currentpos.Maximum = MP3Player.Duration;
                                tb_currentpos1.Maximum = MP3Player.Duration;
                                MP3Player.play();
                                MP3Player.SetVolume(tb_sound.Value.ToString());
                                Timer_Listening.Start();
                            }
                            catch
                            {
                                MessageBox.Show("open出错!");
                            }
                            break;
                        #endregion
                        // The speaking section is run by Timer_Speaking, starting at question 1
                        // and step 0.
                        case TestingSection.SPEAKING:
                            #region speaking
                            lbl_testingSection.Visible = true;
                            lbl_testingSection.Text = "Speaking Section";
                            btn_nextQuestion.Visible = false;
                            btn_preQuestion.Visible = false;

                            LoadSpeakingQuestion();

                            tabf_test.SelectedIndex = SPEAKING;
                            tabf_speaking.SelectedIndex = SDIRECTION;
                            QuestionNO = 1;
                            CurrentSpeakingStep = 0;
                            Timer_Speaking.Start();
                            break;
                        #endregion
                        case TestingSection.WRITING:
                            #region writing
                            // Writing starts Timer_Listening for the "03:00" clock and
                            // Timer_Speaking for the writing steps from step 0.
                            Timer_Listening.Start();
                            lbl_testingSection.Visible = true;
                            btn_nextQuestion.Enabled = false;
                            btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next.jpg");
                            lbl_timeremain.ForeColor = SystemColors.ControlText;
                            lbl_timeremain.Text = "03:00";

                            lbl_testingSection.Text = "Writing Section";
                            lbl_questionNO.Text = "Question 1 of 2";

                            LoadWritingQuestion();

                            tabf_test.SelectedIndex = WRITING;
                            tabf_writing.SelectedIndex = WDIRECTION;

                            CurrentWritingStep = 0;
                            Timer_Speaking.Start();
                            break;
                        #endregion
                        case TestingSection.REVIEW:
                            // Review forces test mode and reloads the test through its first
                            // button on the current page, e.g. TPONO 10 uses BtnLoadTest[10].
                            rb_TestMode.Checked = true;
                                int TPOInOnePage = TPONO % 10;
                                if (TPOInOnePage == 0)
                                {
                                    TPOInOnePage = 10; 
                                }
                                btn_LoadTest_Click(this.BtnLoadTest[TPOInOnePage], e);
                            break;
                        case TestingSection.VIEWANSWERS:
                            // Shows the score report on the user-answers tab, hides page
                            // navigation and offers the main menu instead.
                            btn_continue.Visible = false;
                            ReportingScores();
                            tabf_test.SelectedIndex = USERANSWERS;
                            btn_NexPage.Visible = false;
                            btn_LastPage.Visible = false;
                            btn_mainmenu.Visible = true;
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts one listening passage of the current part: it reads the passage's audio file,
        /// picture timeline and transcript from questions.xml. It marks the passage as playing so
        /// the tick handler swaps pictures and enables the text option.
        /// </summary>
        public void LoadListeningMaterial()
        {
            IsPassageMP3 = true;
            tabf_test.SelectedIndex = LISTENING;

            // The ticked view-text box chooses the tab that shows the transcript; otherwise the
            // tab without it is used.
            if (ckb_viewSpeakingText.Checked)
                tabf_Listening.SelectedIndex = LMATERIALS;
            else
                tabf_Listening.SelectedIndex = LMATERIALS1;
            // Old pictures are cleared so the previous passage's scene is not shown before the
            // first tick loads a new one.
            this.pb_ListenScene.Image = null;
            this.pb_ListenScene1.Image = null;

            if (PassageNO <= 1)
            {
                TestQuestions = new TPOQuestions(RtfReader.getRTF("Tests/" + TPONO + "/Listening/questions.rtf"), "Tests/" + TPONO + "/Listening/questions.xml", "");
            }

            lbl_questionNO.Text = "Question " + QuestionNO + " of 34";
            XMLFileReader rfile = new XMLFileReader("Tests/"+TPONO + "/Listening/questions.xml");
            
            string playMusicFile = rfile.GetAttr("//part[@NO=" + PartNO + "]/passage[@NO=" + PassageNO + "]/@Content");

            //------读取passage的最后一个Question的index.
            this.PassageLastQuestionIndex = int.Parse(rfile.GetAttr("//part[@NO=" + PartNO + "]/passage[@NO=" + PassageNO + "]/@lastQuestionIndex"));
            PartLastPassageIndex = int.Parse(rfile.GetAttr("//part[@NO=" + PartNO + "]/@lastPassageIndex"));
            // The picture arrays are rebuilt for every passage. XML pictures numbered from 1 fill
            // array slots from 0, e.g. pictureCount 3 fills slots 0 to 2.
            int pictureCount = int.Parse(rfile.GetAttr("//passage[@NO=" + PassageNO + "]/pictures/@pictureCount"));
            this.SPicturePaths = new string[pictureCount];
            this.SPictureTimeLines = new string[pictureCount];
            for (int i = 1; i < (pictureCount + 1); i++)
            {
                this.SPicturePaths[i - 1] = rfile.GetAttr("//passage[@NO=" + PassageNO + "]/pictures/picture[@NO=" + i + "]/@pictureName");
                this.SPictureTimeLines[i - 1] = rfile.GetAttr("//passage[@NO=" + PassageNO + "]/pictures/picture[@NO=" + i + "]/@Start");
            }

            // loadLRC gets the passage's transcript file named in the passageName attribute.
            loadLRC("Tests/" + TPONO + "/Listening/" + rfile.GetAttr("//part[@NO=" + PartNO + "]/passage[@NO=" + PassageNO + "]/@passageName"));

            try
            {
                MP3Player = new MP3MCI();
                string file = "Tests/" +TPONO + "/Listening/" + playMusicFile;
                MP3Player.FileName = file;
                PlayFileName.Text = file;

                // max player duration to progress
                pb_currentpos.Maximum = MP3Player.Duration;
                pb_currentpos1.Maximum = MP3Player.Duration;
                tb_currentpos.Maximum = MP3Player.Duration;
                tb_currentpos1.Maximum = MP3Player.Duration;
                MP3Player.play();
                MP3Player.SetVolume(tb_sound.Value.ToString());
                Timer_Listening.Start();
                // If opening the audio fails, a message is shown and Timer_Listening is not
                // started here.
                IsPassageMP3 = true;
            }
            catch
            {
                MessageBox.Show("open出错!");
            }
        }
        #endregion

        // 实现checkbox单选功能
        public void OnlyOneCheck(CheckBox[] ckbList, CheckBox ckb)
        {
            // ckb is compared with each member by Equals, so it must be one of the boxes in
            // ckbList.
            int length = ckbList.Length;
			bool inList = false;
			for(int i=0;i < length;i++){
				if (ckb.Equals(ckbList[i])) {
					inList = true;
				}
			}
			// Only ticking a listed box clears the others and re-enables them. Unticking, or a box
			// outside the list, changes nothing.
			if (ckb.Checked && inList) {
				for(int i=0;i<length;i++){
					if(!ckb.Equals(ckbList[i])){
						ckbList[i].Checked = false;
						ckbList[i].Enabled = true;
					}
				}
			}
            
        }
    }
}
