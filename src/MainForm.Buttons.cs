/*
 * Sets which navigation buttons and labels MainForm shows, enables and draws for each test
 * section. It also handles the Continue button, blinks the remaining-time label and cuts the
 * speaking and writing RTF files into per-item RTF strings. BottonsStatus reads TestSection,
 * QuestionNO, the practice-mode radio button and btn_continue's visibility, and sets controls only
 * from that current state, so changes show only when it is called again. btn_continue_Click moves
 * that state forward: it changes QuestionNO, the section step counters and the selected tabs, then
 * hides Continue. While Continue is visible, BottonsStatus keeps the question navigation hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TPO.Quiz;
using TPO.Common;
using TPO.Utility;

namespace TPO.UI
{
	public partial class MainForm : TestBaseForm
	{
		/// <summary>
		/// Sets every control in a fixed order, so later checks override earlier ones. The Continue
		/// check and the explanation check near the end run after the section switch and can undo
		/// what a case set.
		/// </summary>
		private void BottonsStatus()
		{
			switch(TestSection)
			{
				case TestingSection.READING:
				{
					// The score report label shows only in practice mode.
					if(rb_PracticeMode.Checked == true)
						lbl_scoreReport.Visible = true;
					else
						lbl_scoreReport.Visible = false;
					btn_LastPage.Visible = false;
					btn_NexPage.Visible = false;
					btn_QUITapp.Visible = false;
					lbl_mode.Visible = true;
					// QuestionNO 0 means the directions page and 1 is the first question, so the
					// start button and timer label are only shown here. From question 2 on their
					// visibility is left as it was.
					if(this.QuestionNO <= 1)
						button1.Visible = true;
					btn_nextQuestion.Visible = true;
					btn_preQuestion.Visible = true;
					if(this.QuestionNO <= 1)
						this.lbl_timeremain.Visible = true;
					this.btn_review.Visible = true;
					btn_mainmenu.Visible = true;
					btn_quit.Visible = true;
					lbl_questionNO.Visible = true;
					Sound_icon.Visible = true;
					tb_sound.Visible = false;

					if(this.QuestionNO < 1)
						btn_review.Enabled = false;
					else
						btn_review.Enabled = true;
					// Questions are stored from index 0, so question n is read at n - 1. For
					// example, QuestionNO 3 reads Questions[2].
					if(this.QuestionNO > 0)
					{
						TPO.Common.Question question = (TPO.Common.Question)TestQuestions.Questions[this.QuestionNO - 1];
						if(question.QuestionType == QuestionType.SUMMARY || question.QuestionType == QuestionType.TABEL)
							btn_ShowText.Visible = true;
						else
							btn_ShowText.Visible = false;
					}
					else
						btn_ShowText.Visible = false;
					// The button images pair with enabled state: back.jpg and next.jpg are used
					// while the buttons are disabled, and back1.jpg and next1.jpg while they are
					// enabled. On the directions page both buttons are disabled.
					if(this.QuestionNO < 1)
					{
						this.btn_preQuestion.Enabled = false;
						btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg"); 
						this.btn_nextQuestion.Enabled = false;
						btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next.jpg"); 
					}
					else
					{
						btn_nextQuestion.Enabled = true;
						btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg"); 
						// On the first question there is nothing earlier to go back to, so
						// Previous is disabled. Next stays enabled for every question from 1 on.
						if(this.QuestionNO == 1)
						{
							btn_preQuestion.Enabled = false;
							btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg"); 
						}
						else
						{
							this.btn_preQuestion.Enabled = true;
							btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back1.jpg"); 
						}
					}
					break;
				}
				case TestingSection.LISTENING:
				{
					// In listening the Previous button slot shows the OK image, while Next keeps
					// next1.jpg.
					btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/OK.jpg");
					btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
					btn_LastPage.Visible = false;
					btn_QUITapp.Visible = false;
					btn_NexPage.Visible = false;
					btn_mainmenu.Visible = true;
					btn_quit.Visible = true;
					lbl_testingSection.Visible = true;
					btn_ShowText.Visible = false;
					lbl_mode.Visible = true;
					lbl_questionNO.Visible = true;
					Sound_icon.Visible = true;
					tb_sound.Visible = false;
					btn_review.Visible = false;
					btn_preQuestion.Visible = true;
					btn_nextQuestion.Visible = true;
					if(this.QuestionNO <= 1)
					{
						button1.Visible = true;
						this.lbl_timeremain.Visible = true;
					}
					break;
				}
				case TestingSection.SPEAKING:
				{
					btn_LastPage.Visible = false;
					btn_QUITapp.Visible = false;
					btn_NexPage.Visible = false;
					btn_mainmenu.Visible = true;
					btn_quit.Visible = true;
					lbl_testingSection.Visible = true;
					btn_ShowText.Visible = false;
					lbl_mode.Visible = true;
					lbl_questionNO.Visible = true;
					Sound_icon.Visible = true;
					tb_sound.Visible = false;
					btn_review.Visible = false;
					// Speaking hides Previous, Next, the start button and the timer label
					// outright.
					btn_preQuestion.Visible = false;
					btn_nextQuestion.Visible = false;
					button1.Visible = false;
					this.lbl_timeremain.Visible = false;
					break;
				}
				case TestingSection.WRITING:
				{
					// Both branches set Previous the same way: visible but disabled, showing
					// back.jpg.
					if(rb_PracticeMode.Checked == true)
					{
						btn_preQuestion.Enabled = false;
						btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg"); 
						btn_preQuestion.Visible = true;
					}
					else
					{
						btn_preQuestion.Enabled = false;
						btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg"); 
						btn_preQuestion.Visible = true;
					}
					btn_LastPage.Visible = false;
					btn_NexPage.Visible = false;
					btn_QUITapp.Visible = false;
					btn_mainmenu.Visible = true;
					btn_quit.Visible = true;
					lbl_testingSection.Visible = true;
					btn_ShowText.Visible = false;
					lbl_mode.Visible = true;
					lbl_questionNO.Visible = true;
					Sound_icon.Visible = true;
					tb_sound.Visible = false;
					btn_review.Visible = false;
					btn_nextQuestion.Visible = true;
					button1.Visible = true;
					this.lbl_timeremain.Visible = true;
					break;
				}
			}
			// Outside practice mode tb_currentpos1 is hidden as well. In practice mode its
			// visibility is left unchanged.
			if(rb_PracticeMode.Checked == true)
				this.wtb_speak.Visible = true;
			else
			{
				this.tb_currentpos1.Visible = false;
				this.wtb_speak.Visible = false;
			}
			// While Continue is visible, the section is still on a directions screen, so review
			// and question navigation are hidden whatever the switch set.
			if(btn_continue.Visible == true)
			{
				btn_review.Visible = false;
				btn_nextQuestion.Visible = false;
				btn_preQuestion.Visible = false;
			}
			if(TestSection != TestingSection.READING)
			{
				btn_showexplanation.Visible = false;
				btn_showtranslation.Visible = false;
			}
			else
			{
				// Only READING shows the explanation and translation buttons, and only when this
				// TPO number is flagged. They then appear exactly when the show-answer checkbox is
				// visible. If the number is not flagged, their visibility is left unchanged.
				if(Utility.ConstantValues.TPOEXPLANATION[this.TPONO])
				{
					btn_showexplanation.Visible = ckb_ShowAnswer.Visible;
					btn_showtranslation.Visible = ckb_ShowAnswer.Visible;
				}
			}
		}

		/// <summary>
		/// Returns true only on exact equality. For example, QuestionNO 10 with QuestionCount 10
		/// gives true, and 11 gives false.
		/// </summary>
		private bool HasReachedEndOfSection()
		{
			return QuestionNO == QuestionCount;
		}

		private void btn_continue_Click(object sender, System.EventArgs e)
		{
			// The flag is set on every click, including clicks that cause no other change.
			this.CONTINUECLICKED = true;
			switch(TestSection)
			{
				case TestingSection.READING:
				{
					// Reading takes two Continue clicks. The first moves step 0 to 1 and shows the
					// question tab. The second, while QuestionNO is still 0, opens question 1,
					// loads its material and starts Timer_Listening. Any later click changes
					// nothing but the flag.
					if(CurrentReadingStep == 0)
					{
						tabf_test.SelectedIndex = READING;
						tabf_Reading.SelectedIndex = RNORMALQUESTION;
						CurrentReadingStep++;
					}
					else if(CurrentReadingStep == 1 && QuestionNO < 1)
					{
						tabf_test.SelectedIndex = READING;
						tabf_Reading.SelectedIndex = RNORMALQUESTION;
						QuestionNO = 1;
						btn_continue.Visible = false;
						btn_nextQuestion.Visible = true;
						btn_preQuestion.Visible = true;
						btn_pause.Visible = rb_PracticeMode.Checked;
						LoadReadingMaterialAndQA();
						Timer_Listening.Start();
					}
					break;
				}
				case TestingSection.LISTENING:
				{
					// Each click in listening advances one question, enables Previous with the ok1
					// image, and loads the new question's material.
					QuestionNO++;
					IsQuestionAfter = true;
					btn_preQuestion.Enabled = true;
					btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/ok1.jpg"); 
					btn_pause.Visible = rb_PracticeMode.Checked;
					btn_continue.Visible = false;
					btn_nextQuestion.Visible = true;
					btn_preQuestion.Visible = true;
					button1.Visible = true;
					LoadListeningMaterial();
					break;
				}
				case TestingSection.SPEAKING:
				{
					tabf_test.SelectedIndex = LISTENING;
					tabf_speaking.SelectedIndex = SQUESTION;
					CurrentSpeakingStep = 1;
					// Playback is stopped and HasLoadMP3 is cleared before the section moves to
					// speaking step 1.
					MP3Player.StopT();
					HasLoadMP3 = false;
					btn_continue.Visible = false;
					btn_nextQuestion.Visible = true;
					btn_preQuestion.Visible = true;
					button1.Visible = true;
					// Practice mode then sets Previous disabled with back.jpg and Next enabled
					// with next1.jpg. Each image is assigned twice, and the second assignment uses
					// the same file.
					if(rb_PracticeMode.Checked == true)
					{
						btn_preQuestion.Visible = true;
						btn_preQuestion.Enabled = false;
						btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg"); 
						btn_nextQuestion.Visible = true;
						btn_nextQuestion.Enabled = true;
						btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg"); 
						btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg");
						btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg"); 
					}
					break;
				}
				case TestingSection.WRITING:
				{
					// Each Continue click in writing moves one step forward and clears HasLoadMP3.
					CurrentWritingStep++;
					HasLoadMP3 = false;
					btn_continue.Visible = false;
					btn_nextQuestion.Visible = true;
					btn_preQuestion.Visible = true;
					button1.Visible = true;
					break;
				}
			}
		}

		/// <summary>
		/// Blinks the label with uneven timing. After hiding, the next tick comes in 250 ms. After
		/// showing, it comes in 750 ms, so the label is visible three quarters of the time.
		/// </summary>
		private void flash_timer_Tick(object sender, System.EventArgs e)
		{
			if(this.lbl_timeremain.Visible == true)
			{
				this.lbl_timeremain.Visible = false;
				flash_timer.Interval = 250;
			}
			else
			{
				this.lbl_timeremain.Visible = true;
				flash_timer.Interval = 750;
			}
		}

		/// <summary>
		/// Parses the RTF into a RichTextBox to get plain text and splits it on the closing tag.
		/// Each piece is then selected by its plain-text offset, so SelectedRtf keeps that piece's
		/// formatting.
		/// </summary>
		private void LoadSpeakingQuestion()
		{
			string rtfcontent = TPOFile.RtfReader.getRTF("Tests/" + this.TPONO.ToString() + "/Speaking/questions.rtf");
			RichTextBox richTextBox = new RichTextBox();
			richTextBox.Rtf = rtfcontent;

			string text = richTextBox.Text;
			string[] pieces;
			pieces = text.Split(new string[] {"</Q>"}, StringSplitOptions.RemoveEmptyEntries);

			int startpos = 0;
			int length = 0;
			// There is room for six questions, so the file must split into at most six non-empty
			// pieces.
			SpeakingQuestions = new string[6];
			for(int i=0;i<pieces.Length;i++)
			{
				// Each step skips the piece plus the four-character tag. For "AB</Q>CDE</Q>", the
				// first selection is start 0 with length 2, then startpos becomes 6, and the
				// second selection is start 6 with length 3.
				length = pieces[i].Length + "</Q>".Length;
				richTextBox.SelectionStart = startpos;
				richTextBox.SelectionLength = length - "</Q>".Length;
				this.SpeakingQuestions[i] = richTextBox.SelectedRtf;
				startpos = startpos + length ;
			}

			rtfcontent = TPOFile.RtfReader.getRTF("Tests/" + this.TPONO.ToString() + "/Speaking/reading.rtf");
			richTextBox.Rtf = rtfcontent;

			text = richTextBox.Text;
			pieces = text.Split(new string[] {"</R>"}, StringSplitOptions.RemoveEmptyEntries);

			startpos = 0;
			length = 0;
			// The speaking reading file is cut on the reading tag the same way, into at most two
			// pieces, reusing the same RichTextBox.
			SReadingMaterials = new string[2];
			for(int i=0;i<pieces.Length;i++)
			{
				length = pieces[i].Length + "</R>".Length;
				richTextBox.SelectionStart = startpos;
				richTextBox.SelectionLength = length - "</R>".Length;
				this.SReadingMaterials[i] = richTextBox.SelectedRtf;
				startpos = startpos + length ;
			}
			richTextBox.Dispose();
		}

		/// <summary>
		/// Uses the same tag-offset split as LoadSpeakingQuestion. It fills a two-slot
		/// WritingQuestions array, so the file must hold at most two non-empty pieces.
		/// </summary>
		private void LoadWritingQuestion()
		{
			string rtfcontent = TPOFile.RtfReader.getRTF("Tests/" + this.TPONO.ToString() + "/Writing/questions.rtf");
			RichTextBox richTextBox = new RichTextBox();
			richTextBox.Rtf = rtfcontent;

			string text = richTextBox.Text;
			string[] pieces;
			pieces = text.Split(new string[] {"</Q>"}, StringSplitOptions.RemoveEmptyEntries);

			int startpos = 0;
			int length = 0;
			WritingQuestions = new string[2];
			for(int i=0;i<pieces.Length;i++)
			{
				length = pieces[i].Length + "</Q>".Length;
				richTextBox.SelectionStart = startpos;
				richTextBox.SelectionLength = length - "</Q>".Length;
				this.WritingQuestions[i] = richTextBox.SelectedRtf;
				startpos = startpos + length ;
			}
			richTextBox.Dispose();

		}
	}
}
