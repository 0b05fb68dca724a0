/*
 * Partial MainForm event handlers drive navigation and answering for a TOEFL-style practice test.
 * The handlers cover moving between reading questions, passages and parts, and stepping through
 * writing, speaking and listening. They also handle placing an insert-sentence in the passage,
 * filling summary slots, making single-answer options exclusive, and the reading review grid. All
 * handlers share the form's counters (QuestionNO, PassageNO, PartNO, RSpiltQuestionNO) and UI
 * state such as PreInsertPosition and SummarySelectedAnswerIndex. Handlers that change question
 * generally call SaveUserAnswers before changing QuestionNO and LoadReadingMaterialAndQA after it,
 * so answers are stored against the question being left.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using TPO.Common;
using TPO.Quiz;
using TPO.TPOFile;
using TPO.Utility;

namespace TPO.UI
{
	/// <summary>
	/// 根据3级目录启动相应程序
	/// </summary>
	public partial class MainForm : TestBaseForm
	{
        #region 按钮点击函数
        /// <summary>
        /// Advances the reading section by one step. If the current question is the last one before
        /// the passage split, it first moves to the second half of the passage. After saving
        /// answers, it either loads the next passage, leaves the reading section, or simply shows
        /// the next question.
        /// </summary>
        private void RBtn_nextQuestion(EventArgs e)
        {
            TPO.TPOFile.XMLFileReader configreader;
            int i;

            //the end of current passage, go to next passage
            if (QuestionNO == RSpiltQuestionNO)
            {
                // PreInsertPosition of -1 means no insert-sentence is placed; clearing it stops a
                // later click from restoring a sentence at a character index taken from the text
                // shown before.
                PreInsertPosition = -1;
                if (RSpiltQuestionNO > 0)
                {
                    // The timer is paused while the dialog is open and is only restarted inside
                    // the OK branch.
                    Timer_Listening.Stop();
                    if (MessageBox.Show("You have finished all the questions in this passage, and you will go to the NEXT PASSAGE of this READING section.\nBut you CAN return to this passage again",
                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        btn_stopReading_Click(new object(), e);

                        // ReadingPassageNo is 3 for the second half of a passage and 2 for the
                        // first half (set when a new passage loads); the value also selects the
                        // mp3 file checked for the read-text button.
                        ReadingPassageNo = 3;
                        //close translation and explanation form when pass the current passage
                        try
                        {
                            // Any exception from closing the two helper forms is swallowed so
                            // navigation continues; if TRANSUI.Close throws, EXP.Close is not
                            // reached.
                            TRANSUI.Close();
                            EXP.Close();
                        }
                        catch(Exception)
                        {
                        }
                        // The continue button is hidden here but shown again whenever a passage or
                        // section is finished.
                        btn_continue.Visible = false;

                        Timer_Listening.Start();
                    }
                }
            }

            // Answers are saved before QuestionNO or TestQuestions can change, so they are
            // recorded for the question being left.
            SaveUserAnswers();

            //end of this section, go to the next section
            if (HasReachedEndOfSection())
            {
                // More passages remain, so the next one is loaded in place after confirmation.
                // Otherwise the whole reading section ends.
                if (PassageNO < PassageCount)
                {
                    if (MessageBox.Show("You have seen all the questions in this part of the reading section.\nYou may go back and review your answers. As long as there is time remaining, you can check your work\n\nClick on Cancel to continue working.\nClick on OK to go on.\nOnce you leave this part of the reading section, you WILL NOT be able to return to it", "Finish Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                    {
                        // Called with a fresh object as sender, since only the stop action of that
                        // handler is needed here.
                        btn_stopReading_Click(new object(), e);

                        //the index of passage in reading section
                        ReadingPassageNo = 2;

                        //close translation and explanation form when pass the current passage
                        try
                        {
                            TRANSUI.Close();
                            EXP.Close();
                        }
                        catch (Exception)
                        {
                        }
                        btn_continue.Visible = true;
                        // The report string returned by scoreReport is not used here.
                        scoreReport(2);
                        Timer_Listening.Stop();
                        //初始化
                        PreInsertPosition = -1;

                        // PassageNO and PartNO advance together, so in reading each passage is its
                        // own part.
                        PassageNO++;PartNO++;
                        //加载下一Part
                        configreader = new TPO.TPOFile.XMLFileReader("Tests/" + TPONO + "/Reading/config.xml");
                        // Split question number and time limit come from the Passage element whose
                        // NO attribute matches; int.Parse throws if the attribute is missing or
                        // not numeric.
                        RSpiltQuestionNO = int.Parse(configreader.GetAttr("//Passage[@NO=" + PassageNO + "]/@spiltQuestionNO"));
                        lbl_timeremain.Text= configreader.GetAttr("//Passage[@NO=" + PassageNO + "]/@time");
                        tabf_test.SelectedIndex = READING;
                        tabf_Reading.SelectedIndex = RDIRECTION;

                        // QuestionNO 0 is the direction page; questions are 1-based, as
                        // Questions[QuestionNO - 1] elsewhere shows.
                        QuestionNO = 0;
                        // Both RTF strings have their first 181 characters dropped before
                        // TPOPassage receives them, the same offset used for the question files
                        // below.
                        RMaterial = new TPOPassage(RtfReader.getRTF("Tests/" + TPONO + "/Reading/" + PassageNO + ".txt").Substring(181)
                                                                , RtfReader.getRTF("Explanations/" + TPONO + "/Reading/P" + PassageNO + ".txt").Substring(181));
                        //读上一句功能
                        if (System.IO.File.Exists("Explanations/" + TPONO + "/Reading/" + ReadingPassageNo + ".mp3") && ConstantValues.TPOEXPLANATION[TPONO])
                        {
                            // The read-text button appears only when the mp3 for ReadingPassageNo
                            // exists and explanations are enabled for this TPONO; otherwise it is
                            // hidden.
                            bn_readText.Visible = true;
                            bn_readText.Enabled = true;
                        }
                        else
                            bn_readText.Visible = false;
 
                        TestQuestions = new TPOQuestions(RtfReader.getRTF("Tests/" + TPONO + "/Reading/questions" + PassageNO + ".txt").Substring(181),

                                                         "",RtfReader.getRTF("Explanations/" + TPONO + "/Reading/Q" + PassageNO + ".txt").Substring(181));
                        // QuestionCount is refreshed from the new question set before loading, so
                        // the end-of-section check uses the new passage.
                        QuestionCount = TestQuestions.QuestionCount;
                        LoadReadingMaterialAndQA();
                        // Only practice mode offers to restore previously saved answers for the
                        // new passage.
                        if (rb_PracticeMode.Checked)
                        {
                            if (MessageBox.Show("Do you want to load the answers you saved last time?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                            {
                                LoadUserAnswer();
                            }
                        }
                    }
                }
                else
                {
                    if (MessageBox.Show("You have seen all the questions in the reading section.\nYou may go back and review your answers. As long as there is time remaining, you can check your work\n\nClick on Cancel to continue working.\nClick on OK to go on.\nOnce you leave the reading section, you WILL NOT be able to return to it", "Finish Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                    {
                        btn_stopReading_Click(new object(), e);
                        //close translation and explanation form when pass the current passage
                        try
                        {
                            TRANSUI.Close();
                            EXP.Close();
                        }
                        catch (Exception)
                        {
                        }
                        btn_continue.Visible = true;
                        // Maps TPONO onto 1..10: TPONO 23 gives i = 3 and button index 13; TPONO
                        // 20 gives 0, which becomes 10 and index 20.
                        i = TPONO % 10; if (i == 0) { i = 10; }
                        btn_LoadTest_Click(BtnLoadTest[10 + i], e);
                        // Counters are reset after the load call, back to the first part, first
                        // passage and direction page.
                        PartNO=1;PassageNO = 1;QuestionNO = 0;
                    }
                }
            }
            else
            {
                // Still inside the section: just the next question of the current passage.
                QuestionNO++;
                LoadReadingMaterialAndQA();
            }

        }
        /// <summary>
        /// Behaviour depends on TestSection. Writing and reading step back one step or question.
        /// Speaking steps back but not below question 1. The LISTENING branch requires an answer in
        /// test mode, then increments the counters through questions, passages and parts.
        /// </summary>
        private void btn_preQuestion_Click(object sender, EventArgs e)
        {
            switch (TestSection)
            {
                case TestingSection.WRITING:
                    // One writing step back; the button is then disabled with the back.jpg image.
                    CurrentWritingStep--;
                    btn_preQuestion.Enabled = false;
                    btn_preQuestion.BackgroundImage = System.Drawing.Image.FromFile("Tests/Direction/back.jpg");
                    HasLoadMP3 = false;
                    break;
                case TestingSection.READING:
                    // Moving from the first question after the split (for example 7 when the split
                    // is 6) back into the first half clears the insert position, as the passage
                    // half changes.
                    if (QuestionNO == RSpiltQuestionNO+1) PreInsertPosition = -1;
                    SaveUserAnswers();
                    QuestionNO--;
                    LoadReadingMaterialAndQA();
                    break;
                case TestingSection.SPEAKING:
                    // Going back in speaking always re-enables Next.
                    btn_nextQuestion.Enabled = true;
                    btn_nextQuestion.BackgroundImage = System.Drawing.Image.FromFile("Tests/Direction/next1.jpg");
                    // QuestionNO never drops below 1 here; at 1 or less the back button is
                    // disabled.
                    if (QuestionNO > 1)
                    {
                        QuestionNO--;
                        CurrentSpeakingStep=1;
                        HasLoadMP3 = false;
                    }
                    if (QuestionNO <= 1)
                    {
                        btn_preQuestion.Enabled = false;
                        btn_preQuestion.BackgroundImage = System.Drawing.Image.FromFile("Tests/Direction/back.jpg");
                    }
                    break;
                case TestingSection.LISTENING:
                    // In test mode an unanswered listening question blocks the step with a
                    // warning.
                    if (rb_TestMode.Checked && !HasAnswered())
                    {
                        MessageBox.Show("You must answer the question!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    SaveUserAnswers();

                    // The click flag is cleared and the listening timer restarted before the
                    // position is decided.
                    HasClickedNext = false;
                    Timer_Listening.Start();
                    // Nested checks: last question of the passage, then last passage of the part,
                    // then last part of the section.
                    if (QuestionNO >= PassageLastQuestionIndex)//the last question of the current part 
                    {
                        if (PassageNO >= PartLastPassageIndex)//the last passage of the current part
                        {
                            if (PartNO >= PartCount)
                            {
                                if (MessageBox.Show("You have seen all the questions in this listening section.\nClick on Cancel to continue working.\nClick on OK to go on.\nOnce you leave the listening section, you WILL NOT be able to return to it","Finish Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                                {
                                    // Counters are zeroed and the section set to SPEAKING before
                                    // btn_LoadTest_Click runs, so that call sees the new section
                                    // and counters.
                                    PartNO = 0;PassageNO = 0;QuestionNO = 0;
                                    TestSection = TestingSection.SPEAKING;
                                    btn_LoadTest_Click(sender, e);
                                }
                            }
                            else
                            {
                                if (MessageBox.Show("You have seen all the questions in this part of listening section.\nClick on Cancel to continue working.\nClick on OK to go on.\nOnce you leave the part, you WILL NOT be able to return to it", "Finish Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                                {
                                    // scoreReport(2) runs before the part counters advance; its
                                    // result is discarded.
                                    scoreReport(2);
                                    PartNO++;PassageNO++;
                                    btn_LoadTest_Click(sender, e);
                                }
                            }
                        }
                        else
                        {
                            // Next passage in the same part: QuestionNO is advanced now and
                            // IsQuestionAfter marks that this has already happened.
                            PassageNO++;
                            IsQuestionAfter = true;
                            QuestionNO++;
                            LoadListeningMaterial();
                        }
                    }
                    else
                    {
                        QuestionNO++;
                        // After a passage change, the next press increments and then undoes it.
                        // For example, with QuestionNO at 6 after the change, it goes to 7 and
                        // back to 6, so question 6 is shown after its material.
                        if (IsQuestionAfter)
                        {
                            QuestionNO--;
                            IsQuestionAfter = false;
                        }
                        LoadListeningQA();
                        // Next is disabled with the next.jpg image after a question loads.
                        btn_nextQuestion.Enabled = false;
                        btn_nextQuestion.BackgroundImage = System.Drawing.Image.FromFile("Tests/Direction/next.jpg");
                    }
                    break;

            }
        }
		#endregion	

		#region 鼠标事件
        /// <summary>
        /// Handles a click on an insertion square (U+2588) for INSERT questions. Any sentence
        /// already placed is first turned back into a single square. The sentence RTF then replaces
        /// the clicked square, and the matching reading checkbox is checked.
        /// </summary>
        private void rtb_Passage_MouseClick(object sender, MouseEventArgs e)
        {
            int clickPosition = rtb_Passage.GetCharIndexFromPosition(e.Location);
            Question q;
            int length;
            RichTextBox sentenceBox;

            // QuestionNO 0 is the direction page, where there is no question to check.
            if (QuestionNO > 0)
            {
                q = (Question)TestQuestions.Questions[QuestionNO - 1];
                if (q.QuestionType == TPO.Utility.QuestionType.INSERT && rtb_Passage.Text[clickPosition].Equals('█'))
                {
                    // The default length of 1 makes the shift at the clickPosition adjustment zero
                    // when no sentence was placed.
                    length = 1;
                    if (PreInsertPosition != -1)
                    {
                        // A temporary RichTextBox converts the sentence RTF to plain text to
                        // measure how many characters it occupies in the passage.
                        sentenceBox = new RichTextBox();
                        sentenceBox.Rtf = InsertSetenceRtf;
                        length = sentenceBox.TextLength;

                        sentenceBox.Dispose();
                        rtb_Passage.SelectionStart = PreInsertPosition;
                        rtb_Passage.SelectionLength = length;
                        rtb_Passage.SelectedText = "\u2588";
                        rtb_Passage.DeselectAll();
                    }
                    // A restored sentence before the click shifts the square left by length - 1.
                    // For example, a 40-character sentence at 100 and a click at 300 place the new
                    // sentence at 261. A sentence after the click leaves the index unchanged.
                    if (PreInsertPosition > clickPosition)
                    {
                        rtb_Passage.SelectionStart = clickPosition;
                        rtb_Passage.SelectionLength = 1;
                        rtb_Passage.SelectedRtf = InsertSetenceRtf;

                        PreInsertPosition = clickPosition;
                    }
                    else if (PreInsertPosition < clickPosition)
                    {
                        clickPosition = clickPosition - length + 1;
                        rtb_Passage.SelectionStart = clickPosition;
                        rtb_Passage.SelectionLength = 1;
                        rtb_Passage.SelectedRtf = InsertSetenceRtf;

                        PreInsertPosition = clickPosition;
                    }
                    else
                    {
                        // Equal positions leave the square restored and no sentence placed.
                        PreInsertPosition = -1;
                    }
                    string passageText = rtb_Passage.Text;
                    // Counts the squares before the click; the count is the 0-based index of the
                    // clicked square. Clicking the third square gives 2.
                    int insertSlot = passageText.Substring(0, clickPosition).Split(new char[] { '\u2588' }).Length - 1;
                    // Checking the box raises Ckb_CheckedChanged, which saves the answer for this
                    // question.
                    CkbReading[insertSlot].Checked = true;

                    rtb_Passage.DeselectAll();
                }
            }

        }
        /// <summary>
        /// Shows a hand cursor over insertion squares on INSERT questions. Cursor.Current is only
        /// set here, never reset.
        /// </summary>
        private void rtb_Passage_MouseMove(object sender, MouseEventArgs e)
        {
            int clickPosition = rtb_Passage.GetCharIndexFromPosition(e.Location);
            Question q;
            if (QuestionNO > 0)
            {
                q = (Question)TestQuestions.Questions[QuestionNO - 1];
                if (q.QuestionType == TPO.Utility.QuestionType.INSERT)
                {
                    if (rtb_Passage.Text[clickPosition].Equals('█'))
                        Cursor.Current = Cursors.Hand;
                }
            }

        }
        #endregion

        #region 动态调节窗口大小（无用）
        /// <summary>
        /// The scale factors are new size divided by previous size. A height change from 600 to 720
        /// gives scale1 = 1.2.
        /// </summary>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            Double scale1 = 1 + (Convert.ToDouble(this.Height) - Convert.ToDouble(PreFormHeight)) / Convert.ToDouble(PreFormHeight);
            Double scale2 = 1 + (Convert.ToDouble(this.Width) - Convert.ToDouble(PreFormWidth)) / Convert.ToDouble(PreFormWidth);
            // The previous size is updated before rescaling, so the next resize is relative to
            // this one.
            PreFormHeight = this.Height;
            PreFormWidth = this.Width;
            ChangeControlSize(this, scale1, scale2);
        }
        /// <summary>
        /// Recursively scales the position of every descendant. Width and height are scaled only
        /// for controls without a background image, so image buttons keep their size.
        /// Convert.ToInt16 rounds to the nearest integer and throws OverflowException above 32767.
        /// </summary>
        private void ChangeControlSize(Control control, Double scale1, Double scale2)
        {
            foreach (Control con in control.Controls)
            {
                con.Top = Convert.ToInt16(Convert.ToDouble(con.Top) * scale1);
                con.Left = Convert.ToInt16(Convert.ToDouble(con.Left) * scale2);
                if (con.BackgroundImage == null)
                {
                    con.Height = Convert.ToInt16(Convert.ToDouble(con.Height) * scale1);
                    con.Width = Convert.ToInt16(Convert.ToDouble(con.Width) * scale2);
                }
                ChangeControlSize(con, scale1, scale2);
            }
        }
        #endregion	

        #region reading答案自适应高度

        /// <summary>
        /// Shared by the reading answer boxes; the sender is the box whose text changed.
        /// </summary>
        private void RtbAnswers_TextChanged(object sender, EventArgs e)
        {
            RichTextBox rb = (RichTextBox)sender;
            // The height is the pixel distance between the first and last characters, plus 20 for
            // the last line and padding. Empty text is measured at index 0, since Mono throws on -1.
            int h = rb.GetPositionFromCharIndex(Math.Max(rb.TextLength - 1, 0)).Y - rb.GetPositionFromCharIndex(0).Y;
            rb.Height = h + 20;
        }
		#endregion

        #region summary部分
        /// <summary>
        /// Toggles between the passage and the summary question view. Switching back to the
        /// question shows the listening table page when the current question is a TABEL question;
        /// this needs QuestionNO to be at least 1.
        /// </summary>
        private void btn_ShowText_Click(object sender, EventArgs e)
        {
            ShowPassage = !ShowPassage;
            rtb_sumQuestion.Visible = !ShowPassage;
            rtb_sumPassage.Visible = ShowPassage;
            tlp_sumAnswers.Visible = !ShowPassage;
            tlp_Summary.Visible = !ShowPassage;
            if (ShowPassage)
            {
                tabf_test.SelectedIndex = READING;
                tabf_Reading.SelectedIndex = RSUMMARYQUESTION;
                btn_ShowText.BackgroundImage = System.Drawing.Image.FromFile("Tests/Direction/viewquestion.jpg");
            }
            else
            {
                btn_ShowText.BackgroundImage = System.Drawing.Image.FromFile("Tests/Direction/viewtext.jpg");
                Question q = (Question)TestQuestions.Questions[QuestionNO - 1];
                if (q.QuestionType == QuestionType.TABEL)
                {
                    tabf_test.SelectedIndex = LISTENING;
                    tabf_Listening.SelectedIndex = LTABLEQUESTION;
                }
            }
        }
        /// <summary>
        /// Selects an empty summary slot as the target for the next choice. The slot number is the
        /// digit that ends the control's Name.
        /// </summary>
        private void RtbSumSelected_Click(object sender, EventArgs e)
        {
            RichTextBox rb = (RichTextBox)sender;
            String rbName = rb.Name;
            int slot = Convert.ToInt16(rbName.Substring(rbName.Length - 1));
            // Clicking the slot already selected keeps it selected. A slot whose text is 4 or more
            // characters long counts as filled and is not selected.
            if (SummarySelectedAnswerIndex != slot)
            {
                if (rb.TextLength < 4)
                {
                    SummarySelectedAnswerIndex = slot;
                    rb.BackColor = Color.Tan;
                    if (RtbPreviousSelected != null) RtbPreviousSelected.BackColor = Color.LightGray;
                    RtbPreviousSelected = rb;
                }
            }
            // The ten choice checkboxes are enabled only while a slot is selected, which
            // guarantees SummarySelectedAnswerIndex is at least 1 when CkbSummary_CheckedChanged
            // uses it.
            if (SummarySelectedAnswerIndex != -1)
            {
                for (int i = 0; i < 10; i++)
                {
                    CkbSummary[i].Enabled = true;
                }
            }
            else
            {
                for (int i = 0; i < 10; i++)
                {
                    CkbSummary[i].Enabled = false;
                }
            }
        }
        /// <summary>
        /// Moves a checked choice into the selected slot. SummarySelectedAnswers stores the 1-based
        /// choice number per 1-based slot.
        /// </summary>
        private void CkbSummary_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ckb = (CheckBox)sender;
            if (ckb.Checked)
            {
                String ckbName = ckb.Name;
                int choice = Convert.ToInt16(ckbName.Substring(ckbName.Length - 1));

                SummarySelectedAnswers[SummarySelectedAnswerIndex - 1] = choice;

                CkbSummarySelected[SummarySelectedAnswerIndex - 1].Visible = true;
                CkbSummarySelected[SummarySelectedAnswerIndex - 1].Text = ckb.Text;

                RtbSumSelected[SummarySelectedAnswerIndex - 1].Visible = true;
                RtbSumSelected[SummarySelectedAnswerIndex - 1].Rtf = RtbSumAnswersToBeSelected[choice - 1].Rtf;

                //答案悬空、局部背景处理
                if (!ckb_ShowAnswer.Checked)
                    RtbSumAnswersToBeSelected[choice - 1].Visible = false;

                // Unchecking raises this handler again with Checked false, which does nothing; the
                // box stays hidden until the slot is cleared.
                ckb.Visible = false;
                ckb.Checked = false;
                // The selection is cleared and all choices disabled, so each slot needs its own
                // click before another choice can be placed.
                SummarySelectedAnswerIndex = -1;
                if (RtbPreviousSelected != null) RtbPreviousSelected.BackColor = Color.LightGray;
                RtbPreviousSelected = null;
                for (int i = 0; i < 10; i++)
                {
                    CkbSummary[i].Enabled = false;
                }
            }
        }
        /// <summary>
        /// Unchecking a filled slot's checkbox returns its choice to the list. The slot's array
        /// entry is reset to 0 and its text cleared.
        /// </summary>
        private void CkbSummarySelected_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ckb = (CheckBox)sender;
            if (!ckb.Checked)
            {
                String ckbName = ckb.Name;
                int slot = Convert.ToInt16(ckbName.Substring(ckbName.Length - 1));

                // The slot must hold a choice, since 0 would index -1 below; the checkbox is only
                // visible while its slot is filled.
                int choice = SummarySelectedAnswers[slot - 1];

                SummarySelectedAnswers[slot - 1] = 0;

                ckb.Visible = false;
                ckb.Text = "";
                RtbSumSelected[slot - 1].Text = "";

                RtbSumAnswersToBeSelected[choice - 1].Visible = true;
                CkbSummary[choice - 1].Visible = true;

                // Re-checking raises the handler again with Checked true, which is ignored, and
                // leaves the box ready for the next uncheck.
                ckb.Checked = true;

                SummarySelectedAnswerIndex = -1;
                if (RtbPreviousSelected != null) RtbPreviousSelected.BackColor = Color.LightGray;
                RtbPreviousSelected = null;
                for (int i = 0; i < 10; i++)
                {
                    CkbSummary[i].Enabled = false;
                }
            }
        }
        #endregion	

        #region listening和reading选项的单选事件
        /// <summary>
        /// Shared handler for the reading and listening option boxes. For questions with exactly
        /// one right answer, it makes the boxes act like radio buttons. The checked box is disabled
        /// so it can't be clicked off, and every other box is unchecked and re-enabled.
        /// </summary>
        public void Ckb_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            Question q;
            switch (TestSection)
            {
                case TPO.Utility.TestingSection.READING:
                    if (box.Checked)
                    {
                        q = (Question)TestQuestions.Questions[QuestionNO - 1];
                        // In reading, answers are saved as soon as a box is checked; the listening
                        // branch does not save here.
                        SaveUserAnswers();
                        if (q.RightAnswers.Length == 1)
                        {
                            box.Enabled = false;
                            for (int i = 0; i < CkbReading.Length; i++)
                            {
                                //激活当前组件
                                if (box != CkbReading[i])
                                {
                                    // Unchecking here raises this handler with Checked false,
                                    // which does nothing.
                                    CkbReading[i].Checked = false;
                                    CkbReading[i].Enabled = true;
                                }
                            }
                        }
                        // The checked box is passed to OnlyOneCheck together with each of the nine
                        // LCkbTable boxes.
                        for (int i = 0; i < 9; i++)
                        {
                            OnlyOneCheck(LCkbTable[i], box);
                        }
                    }
                    break;
                case TPO.Utility.TestingSection.LISTENING:
                    if (box.Checked)
                    {
                        q = (Question)TestQuestions.Questions[QuestionNO - 1];
                        for (int i = 0; i < 9; i++)
                        {
                            OnlyOneCheck(LCkbTable[i], box);
                        }
                        if (q.RightAnswers.Length == 1)
                        {
                            box.Enabled = false;
                            for (int i = 0; i < LCkbAnswers.Length; i++)
                            {
                                //激活当前组件
                                if (box != LCkbAnswers[i])
                                {
                                    LCkbAnswers[i].Checked = false;
                                    LCkbAnswers[i].Enabled = true;
                                }
                            }
                        }
                    }
                    break;
            }
        }	
		#endregion	

        #region reading的review部分
        /// <summary>
        /// Saves answers and shows the reading review tab with a score report; the report type is 1
        /// for part 1 and 3 otherwise. The grid gets one row per question: ID, plain-text excerpt,
        /// answered status and user answer. The standard answer column and the right/wrong legend
        /// appear only in practice mode.
        /// </summary>
        private void btn_review_Click(object sender, EventArgs e)
        {
            SaveUserAnswers();

            if (PartNO == 1) lbl_scoreReport.Text = scoreReport(1);
            else lbl_scoreReport.Text = scoreReport(3);
                    

            tabf_test.SelectedIndex = READING;
            tabf_Reading.SelectedIndex = RREVIEW;

            if (rb_PracticeMode.Checked)
            {
                lbl_wrongAnswered.Visible = true;
                pb_wrongAnswered.Visible = true;
                lbl_rightAnswered.Visible = true;
                pb_rightAnswered.Visible = true;
            }
            else
            {
                lbl_wrongAnswered.Visible = false;
                pb_wrongAnswered.Visible = false;
                lbl_rightAnswered.Visible = false;
                pb_rightAnswered.Visible = false;
            }
            if (TestSection == TestingSection.READING)
            {
                DataTable MyTable = new DataTable();
                DataColumn MyColumn = new DataColumn("QuestionID", typeof(System.Int32));
                MyTable.Columns.Add(MyColumn);
                MyColumn = new DataColumn("QuestionExcerpt", typeof(System.String));
                MyTable.Columns.Add(MyColumn);
                MyColumn = new DataColumn("QuestionStatus", typeof(System.String));
                MyTable.Columns.Add(MyColumn);
                MyColumn = new DataColumn("MyAnswer", typeof(System.String));
                MyTable.Columns.Add(MyColumn);
                if (rb_PracticeMode.Checked)
                {
                    MyColumn = new DataColumn("StandardAnswer", typeof(System.String));
                    MyTable.Columns.Add(MyColumn);
                }

                RichTextBox rb = new RichTextBox();
                DataRow MyRow;
                Question question;
                String excerpt;
                for (int i = 0; i < TestQuestions.QuestionCount; i++)
                {
                    MyRow = MyTable.NewRow();
                    question = (Question)TestQuestions.Questions[i];
                    MyRow["QuestionID"] = question.ID;
                    // A temporary RichTextBox turns the RTF title into plain text; titles over 100
                    // characters are cut to 100 plus "...", so 130 characters become 103.
                    rb.Rtf = question.QuestionTitle;
                    excerpt = rb.Text;
                    if (excerpt.Length > 100) MyRow["QuestionExcerpt"] = excerpt.Substring(0, 100) + "...";
                    else MyRow["QuestionExcerpt"] = excerpt;
                    if (question.IsAnswered) MyRow["QuestionStatus"] = "Answered";
                    else MyRow["QuestionStatus"] = "Not Answered";
                    MyRow["MyAnswer"] = question.UserAnswersStr;
                    if (rb_PracticeMode.Checked)
                    {
                        MyRow["StandardAnswer"] = question.RightAnswersStr;
                    }
                    MyTable.Rows.Add(MyRow);
                }
                rb.Dispose();
                dgv_readingReview.DataSource = MyTable;
            }
        }
        /// <summary>
        /// Rows alternate white and light gray. A row with an empty answer is red; in practice
        /// mode, a matching answer string is green and any other is yellow. StandardAnswer is read
        /// only in practice mode, the only mode in which that column exists.
        /// </summary>
        private void dgv_readingReview_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            for (int i = 0; i < dgv_readingReview.Rows.Count; i++)
            {
                DataGridViewRow dgvr = dgv_readingReview.Rows[i];

                if (i % 2 == 0) dgvr.DefaultCellStyle.BackColor = Color.White;
                else dgvr.DefaultCellStyle.BackColor = Color.LightGray;

                if (dgvr.Cells["MyAnswer"].Value.ToString() == "") dgvr.DefaultCellStyle.BackColor = Color.Red;
                else
                {
                    if (rb_PracticeMode.Checked)
                    {
                        if (dgvr.Cells["MyAnswer"].Value.ToString().Equals(dgvr.Cells["StandardAnswer"].Value.ToString())) dgvr.DefaultCellStyle.BackColor = Color.Green;
                        else dgvr.DefaultCellStyle.BackColor = Color.Yellow;
                    }
                }
            }
        }
        private void dgv_readingReview_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicking a header clears the selection and marks no question as chosen.
            dgv_readingReview.ClearSelection();
            ReviewSelectedQuestionNO = -1;
        }
        /// <summary>
        /// Jumps to the question of the selected review row, using its QuestionID directly as
        /// QuestionNO.
        /// </summary>
        private void dgv_readingReview_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((dgv_readingReview.SelectedRows != null) && (dgv_readingReview.SelectedRows.Count > 0))
            {
                ReviewSelectedQuestionNO = Convert.ToInt16(dgv_readingReview.SelectedRows[0].Cells["QuestionID"].Value);

                if (ReviewSelectedQuestionNO != -1)
                {
                    // Crossing the passage split switches the passage half. With a split of 6,
                    // jumping from 3 to 8 sets ReadingPassageNo to 3, and from 8 to 3 sets it to
                    // 2; either way the insert position is cleared.
                    if (QuestionNO <= RSpiltQuestionNO && ReviewSelectedQuestionNO > RSpiltQuestionNO)
                    {
                        ReadingPassageNo = 3;
                        PreInsertPosition = -1;
                    }
                    if (QuestionNO > RSpiltQuestionNO && ReviewSelectedQuestionNO <= RSpiltQuestionNO)
                    {
                        ReadingPassageNo = 2;
                        PreInsertPosition = -1;
                    }

                    QuestionNO = ReviewSelectedQuestionNO;

                    // Every reading checkbox and answer box is hidden before the reload, so none
                    // from the previous question stays visible unless the load shows it again.
                    for (int i = 0; i < CkbReading.Length; i++)
                    {
                        CkbReading[i].Visible = false;
                    }
                    for (int i = 0; i < RtbReadingAnswers.Length; i++)
                    {
                        RtbReadingAnswers[i].Visible = false;
                    }

                    LoadReadingMaterialAndQA();
                }
            }
        }
		#endregion	
	}
}
