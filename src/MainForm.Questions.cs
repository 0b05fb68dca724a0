/*
 * Moves test questions between the shared question list and the form's controls for the reading
 * and listening sections, and writes answers to per-user text files. The two load methods take the
 * 1-based QuestionNO and pick a tab page by question type. They then clear the reused control
 * arrays, tick the saved UserAnswers again and, when ckb_ShowAnswer is ticked, mark the right
 * answers. SaveUserAnswers reads those same controls back into the current question and rewrites
 * the whole section's answer table, so it has to run while the controls still show that question,
 * before QuestionNO or the page changes. The next-question handler changes step counters and
 * button state for listening, speaking and writing, and hands reading to RBtn_nextQuestion.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TPO.UI
{
	public partial class MainForm : TPO.UI.TestBaseForm
	{
		/// <summary>
		/// For Listening Category
		/// </summary>
		public void LoadListeningQA()
		{
			// LoadUserAnswer runs first when LOADLASTQUESTION is true, before the current question
			// and its UserAnswers are read below.
			if(LOADLASTQUESTION==true)
			{
				LoadUserAnswer();
			}
			// QuestionNO is 1-based: question 1 sits at index 0, so QuestionNO must lie between 1
			// and the list's count.
			TPO.Common.Question CurrentQuestion=(TPO.Common.Question)TestQuestions.Questions[QuestionNO-1];
			// The total in this label is fixed at 34, while the reading loader uses QuestionCount.
			lbl_questionNO.Text="Question "+QuestionNO+" of 34";
			llbl_rightAnswer.Visible=ckb_ShowAnswer.Checked;
			IsPassageMP3=false;
			switch(CurrentQuestion.QuestionType)
			{
				case	TPO.Utility.QuestionType.SORT:
					if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.SORT)
					{
						// A SORT question is shown on the reading section's summary page and uses
						// its controls.
						tabf_test.SelectedIndex=READING;
						tabf_Reading.SelectedIndex=RSUMMARYQUESTION;
						rtb_sumQuestion.Rtf=CurrentQuestion.QuestionTitle;
						rtb_sumQuestion.Visible=true;
						// Every selected-slot box is reset to checked, blank and hidden, and every
						// choice box to unchecked and hidden, so nothing from the previous
						// question stays on screen.
						for(int i=0; i<CkbSummarySelected.Length; i++)
						{
							CkbSummarySelected[i].Checked=true;
							CkbSummarySelected[i].Text="";
							CkbSummarySelected[i].Visible=false;
							RtbSumSelected[i].Text="";
							RtbSumSelected[i].Visible=false;
						}
						for(int i=0; i<CkbSummary.Length; i++)
						{
							RtbSumAnswersToBeSelected[i].Text="";
							RtbSumAnswersToBeSelected[i].Visible=false;
							CkbSummary[i].Checked=false;
							CkbSummary[i].Visible=false;
						}
						for(int i=0; i<CurrentQuestion.UserAnswers.Count; i++)
						{
							// Each saved value is a 1-based choice number and zero marks an empty
							// slot. For saved {3,0,5}, choices 3 and 5 are ticked, with
							// SummarySelectedAnswerIndex set to 1 and then to 3 before each tick.
							int choice=Convert.ToInt16(CurrentQuestion.UserAnswers[i]);
							if(choice>0)
							{
								SummarySelectedAnswerIndex=i+1;
								CkbSummary[choice-1].Checked=true;
							}
						}
					}
					llbl_rightAnswer.Text=CurrentQuestion.RightAnswersStr;
					break;
				case	TPO.Utility.QuestionType.TABEL:
					tabf_test.SelectedIndex=LISTENING;
					tabf_Listening.SelectedIndex=LTABLEQUESTION;
					lrtbTableQuestion.Rtf=CurrentQuestion.QuestionTitle;
					// The layout gets one more row and column than the data. For example, 3
					// columns by 4 rows gives a 5-row, 4-column layout.
					int ccount=CurrentQuestion.ColStrs.Count;	//要填的内容总列数(数组行数)
					int rcount=CurrentQuestion.RowStrs.Count;	//总行数(数组列数)
					ltlp_table.RowCount=rcount+1;
					ltlp_table.ColumnCount=ccount+1;
					// Clearing runs over the full control arrays, not the new table's size, so a
					// larger earlier table leaves no cells behind. LCkbTable is indexed
					// [row][column].
					for(int i=0; i<LRtbTableCol.Length; i++)
					{
						LRtbTableCol[i].Rtf="";
						LRtbTableCol[i].Visible=false;
						for(int j=0; j<LRtbTableRow.Length; j++)
						{
							LRtbTableRow[j].Rtf="";
							LRtbTableRow[j].Visible=false;
							LCkbTable[j][i].Visible=false;
							LCkbTable[j][i].Checked=false;
						}
					}

					// Only the first ccount columns and rcount rows are shown, so ccount must not
					// exceed LRtbTableCol.Length and rcount must not exceed LRtbTableRow.Length.
					for(int i=0; i<ccount; i++)
					{
						LRtbTableCol[i].Rtf=(string)CurrentQuestion.ColStrs[i];
						LRtbTableCol[i].Visible=true;
						for(int j=0; j<rcount; j++)
						{
							LCkbTable[j][i].Visible=true;
							LCkbTable[j][i].Checked=false;
						}
					}
					for(int j=0; j<rcount; j++)
					{
						LRtbTableRow[j].Rtf=(string)CurrentQuestion.RowStrs[j];
						LRtbTableRow[j].Visible=true;
					}
					// The right-answer text is shown only while show-answer is ticked at load
					// time.
					if(ckb_ShowAnswer.Checked==true)
					{
						lbl_tableAnswer.Visible=true;
						lbl_tableAnswer.Text=CurrentQuestion.RightAnswersStr;
					}
					else
						lbl_tableAnswer.Visible=false;
					break;
				default:
					tabf_test.SelectedIndex=LISTENING;
					tabf_Listening.SelectedIndex=LQUESTIONS;
					// Every choice control is hidden, unticked, re-enabled and given the plain
					// background before this question's data is applied.
					for(int i=0; i<LCkbAnswers.Length; i++)
					{
						LCkbAnswers[i].Visible=false;
						LRtbAnswers[i].Visible=false;
						LCkbAnswers[i].Checked=false;
						LCkbAnswers[i].Enabled=true;
						LRtbAnswers[i].BackColor=SystemColors.ControlLight;
					}
					lrtb_question.Rtf=CurrentQuestion.QuestionTitle;
					// UserAnswers holds 1-based choice numbers, so a saved 2 ticks LCkbAnswers[1].
					for(int i=0; i<CurrentQuestion.UserAnswers.Count; i++)
					{
						LCkbAnswers[(int)CurrentQuestion.UserAnswers[i]-1].Checked=true;
					}

					// Right answers get LightPink when show-answer is ticked and the plain colour
					// otherwise, so the mark follows the checkbox each time the question loads.
					for(int i=0; i<CurrentQuestion.RightAnswers.Length; i++)
					{
						if(ckb_ShowAnswer.Checked==true)
							LRtbAnswers[CurrentQuestion.RightAnswers[i]-1].BackColor=Color.LightPink;
						else
							LRtbAnswers[CurrentQuestion.RightAnswers[i]-1].BackColor=SystemColors.ControlLight;
					}
					break;
			}

			try
			{
				// A new MP3MCI player is made for every question. Its Duration becomes the maximum
				// of both progress bars and both track bars. The path
				// Tests/<TPONO>/Listening/<MP3Path> is relative to the working directory.
				MP3Player=new TPO.Media.MP3MCI();
				string FileName="Tests/"+TPONO+"/Listening/"+CurrentQuestion.MP3Path;
				MP3Player.FileName=FileName;
				PlayFileName.Text=FileName;

				pb_currentpos.Maximum=MP3Player.Duration;
				pb_currentpos1.Maximum=MP3Player.Duration;
				tb_currentpos.Maximum=MP3Player.Duration;
				tb_currentpos1.Maximum=MP3Player.Duration;
				MP3Player.play();
				MP3Player.SetVolume(tb_sound.Value.ToString());
				Timer_Listening.Start();
				this.BottonsStatus();
			}
			catch
			{
				// Any failure in opening or playing the file ends here with a message box. A
				// failure before the timer start leaves Timer_Listening stopped.
				MessageBox.Show("open出错!");
			}
		}

		/// <summary>
		/// Always reloads the passage. Only when QuestionNO is above zero does it also load the
		/// question, its choices and the saved answers.
		/// </summary>
		public void LoadReadingMaterialAndQA()
		{
			//Load reading passage
			if(CurrentReadingPassage!=ReadingPassageNo)
			{
				// Leaving the passage that was being read calls the stop handler directly, with a
				// dummy sender and empty event args.
				btn_stopReading_Click(new Object(),new System.EventArgs());
			}
			BottonsStatus();
			//initialize the selected summary answer
			SummarySelectedAnswers=new int[5];
			lbl_questionNO.Text="Question "+QuestionNO.ToString()+" of "+QuestionCount.ToString();
			for(int i=0; i<CkbReading.Length; i++)
			{
				CkbReading[i].Visible=false;
				RtbReadingAnswers[i].Visible=false;
				CkbReading[i].Checked=false;
				CkbReading[i].Enabled=true;
			}

			//initialize the selected choices and selecte items for an summary question
			for(int i=0; i<CkbSummarySelected.Length; i++)
			{
				CkbSummarySelected[i].Checked=true;
				CkbSummarySelected[i].Text="";
				CkbSummarySelected[i].Visible=false;
				RtbSumSelected[i].Text="";
				RtbSumSelected[i].Visible=false;
			}

			for(int i=0; i<CkbSummary.Length; i++)
			{
				RtbSumAnswersToBeSelected[i].Text="";
				RtbSumAnswersToBeSelected[i].Visible=false;
				CkbSummary[i].Checked=false;
				CkbSummary[i].Visible=false;
			}


			rtb_Passage.Rtf=RMaterial.ReadingPassageONQuestion(QuestionNO, RSpiltQuestionNO);
			TRANSLATION=RMaterial.Translation;
			// The passage box is scrolled so that the first ◆ marker, if present, is in view.
			if(rtb_Passage.Text.IndexOf("◆")>=0)
			{
				rtb_Passage.SelectionStart=rtb_Passage.Text.IndexOf("◆");
				this.rtb_Passage.ScrollToCaret();
			}

			//Load reading question
			if(QuestionNO>0)
			{
				// The show-answer checkbox appears only in practice mode. The explanation and
				// translation buttons also need TPOEXPLANATION set for this test number.
				if(rb_PracticeMode.Checked==true)
				{
					ckb_ShowAnswer.Visible=true;
					if(TPO.Utility.ConstantValues.TPOEXPLANATION[TPONO]==true)
					{
						btn_showexplanation.Visible=ckb_ShowAnswer.Visible;
						btn_showtranslation.Visible=ckb_ShowAnswer.Visible;
					}
				}
				TPO.Common.Question CurrentQuestion=(TPO.Common.Question)TestQuestions.Questions[QuestionNO-1];
				EXPLANATION=CurrentQuestion.QuestionExplanation;
				//Deal with summary question
				if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.SUMMARY)
				{
					tabf_test.SelectedIndex=READING;
					tabf_Reading.SelectedIndex=RSUMMARYQUESTION;
					// With ShowPassage false, the summary question and choices are shown and the
					// passage box is hidden. Both boxes are still filled below.
					ShowPassage=false;
					for(int i=0; i<CkbSummarySelected.Length; i++)
					{
						CkbSummarySelected[i].Checked=true;
					}
					// Every choice is unticked and given the plain background before the right
					// answers, if shown, get LightPink.
					for(int i=0; i<CkbSummary.Length; i++)
					{
						RtbSumAnswersToBeSelected[i].BackColor=SystemColors.ControlLightLight;
						CkbSummary[i].Checked=false;
					}
					if(ckb_ShowAnswer.Checked==true)
					{
						for(int i=0; i<CurrentQuestion.RightAnswers.Length; i++)
						{
							RtbSumAnswersToBeSelected[CurrentQuestion.RightAnswers[i]-1].BackColor=Color.LightPink;
						}
					}
					rtb_sumPassage.Height=500;
					rtb_sumQuestion.Visible=!ShowPassage;
					rtb_sumPassage.Visible=ShowPassage;
					tlp_answers.Visible=!ShowPassage;
					tlp_Summary.Visible=!ShowPassage;
					rtb_sumQuestion.Rtf=CurrentQuestion.QuestionTitle;
					rtb_sumPassage.Rtf=RMaterial.ReadingPassageONQuestion(QuestionNO, RSpiltQuestionNO);
					TRANSLATION=RMaterial.Translation;
					// Choices beyond the size of the control array are not shown.
					for(int i=0; i<CurrentQuestion.Answers.Length && i<CkbSummary.Length; i++)
					{
						RtbSumAnswersToBeSelected[i].Visible=true;
						CkbSummary[i].Visible=true;
						RtbSumAnswersToBeSelected[i].Rtf=CurrentQuestion.Answers[i];
					}
					// One selected-answer slot is shown per right answer, so RightAnswers.Length
					// must not exceed RtbSumSelected.Length.
					for(int i=0; i<CurrentQuestion.RightAnswers.Length; i++)
					{
						RtbSumSelected[i].Visible=true;
					}
					// Saved choices are ticked again, with SummarySelectedAnswerIndex set to their
					// 1-based slot just before each tick. Zero entries are empty slots and are
					// skipped.
					for(int i=0; i<CurrentQuestion.UserAnswers.Count; i++)
					{
						int choice=Convert.ToInt16(CurrentQuestion.UserAnswers[i]);
						if(choice>0)
						{
							SummarySelectedAnswerIndex=i+1;
							CkbSummary[choice-1].Checked=true;
						}
					}
					
				}
				else
				{
					// A table question in the reading section is drawn on the listening table
					// page, and the summary passage box is refilled as well.
					if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.TABEL)
					{
						tabf_test.SelectedIndex=LISTENING;
						tabf_Listening.SelectedIndex=LTABLEQUESTION;
						rtb_sumPassage.Height=500;
						rtb_sumQuestion.Visible=!ShowPassage;
						rtb_sumPassage.Visible=ShowPassage;
						tlp_answers.Visible=!ShowPassage;
						tlp_Summary.Visible=!ShowPassage;
						rtb_sumPassage.Rtf=RMaterial.ReadingPassageONQuestion(QuestionNO, RSpiltQuestionNO);
						TRANSLATION=RMaterial.Translation;
						lrtbTableQuestion.Rtf=CurrentQuestion.QuestionTitle;
						int ccount=CurrentQuestion.ColStrs.Count;	//要填的内容总列数(数组行数)
						int rcount=CurrentQuestion.RowStrs.Count;	//总行数(数组列数)
						ltlp_table.RowCount=rcount+1;
						ltlp_table.ColumnCount=ccount+1;
						// The whole control grid is cleared first so cells and ticks of an earlier
						// table do not stay on screen or get saved as this question's answers.
						for(int i=0; i<LRtbTableCol.Length; i++)
						{
							LRtbTableCol[i].Rtf="";
							LRtbTableCol[i].Visible=false;
							for(int j=0; j<LRtbTableRow.Length; j++)
							{
								LRtbTableRow[j].Rtf="";
								LRtbTableRow[j].Visible=false;
								LCkbTable[j][i].Visible=false;
								LCkbTable[j][i].Checked=false;
							}
						}
						for(int i=0; i<ccount; i++)
						{
							LRtbTableCol[i].Rtf=(string)CurrentQuestion.ColStrs[i];
							LRtbTableCol[i].Visible=true;
							for(int j=0; j<rcount; j++)
							{
								LCkbTable[j][i].Visible=true;
							}
						}
						for(int j=0; j<rcount; j++)
						{
							LRtbTableRow[j].Rtf=(string)CurrentQuestion.RowStrs[j];
							LRtbTableRow[j].Visible=true;
						}
						// The saved picks are ticked again; a row saved as ccount+1 has none. Each
						// tick saves the answers anew from the grid, so the loop reads a copy.
						ArrayList savedTable=new ArrayList(CurrentQuestion.UserAnswers);
						for(int j=0; j<savedTable.Count; j++)
						{
							if((int)savedTable[j]<=ccount)
								LCkbTable[j][(int)savedTable[j]-1].Checked=true;
						}
						if(ckb_ShowAnswer.Checked==true)
						{
							lbl_tableAnswer.Visible=true;
							lbl_tableAnswer.Text=CurrentQuestion.RightAnswersStr;
						}
						else
						{
							lbl_tableAnswer.Visible=false;
						}
					}
					else
					{
						// Every other question type uses the normal reading page, with one answer
						// box per choice up to the size of the control arrays.
						rtb_question.Rtf=CurrentQuestion.QuestionTitle;
						tabf_test.SelectedIndex=READING;
						tabf_Reading.SelectedIndex=RNORMALQUESTION;
						for(int i=0; i<CurrentQuestion.Answers.Length && i<CkbReading.Length; i++)
						{
							RtbReadingAnswers[i].Visible=true;
							// Insert questions show the answer texts without tick boxes.
							if(CurrentQuestion.QuestionType!=TPO.Utility.QuestionType.INSERT)
								CkbReading[i].Visible=true;
							RtbReadingAnswers[i].Rtf=CurrentQuestion.Answers[i];
							RtbReadingAnswers[i].BackColor=SystemColors.ControlLight;
						}
						if(ckb_ShowAnswer.Checked==true)
						{
							for(int i=0; i<CurrentQuestion.RightAnswers.Length; i++)
							{
								RtbReadingAnswers[CurrentQuestion.RightAnswers[i]-1].BackColor=Color.LightPink;
							}
						}
						if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.INSERT)
						{
							// The <i> and </i> tags become newlines, and the text between them is
							// kept as RTF in InsertSetenceRtf. Replacing the 3-character <i> with
							// one character moves later text back by 2, hence
							// outPos-intag.Length+1. Example: with <i> at 10 and </i> at 30, </i>
							// moves to 28, and the sentence starts at 11 with length 30-10-3=17.
							string intag="<i>";
							string outtag="</i>";
							int inPos=rtb_question.Text.IndexOf(intag);
							int outPos=rtb_question.Text.IndexOf(outtag);
							if(inPos>=0)
							{
								rtb_question.SelectionStart=inPos;
								rtb_question.SelectionLength=intag.Length;
								rtb_question.SelectedText="\n";
							}
							if(outPos>=0)
							{
								rtb_question.SelectionStart=outPos-intag.Length+1;
								rtb_question.SelectionLength=outtag.Length;
								rtb_question.SelectedText="\n";
							}
							rtb_question.SelectionStart=inPos+1;
							rtb_question.SelectionLength=outPos-inPos-intag.Length;
							InsertSetenceRtf=rtb_question.SelectedRtf;
						}
						// Each check saves the answers anew from the boxes, so the loop reads a copy.
						ArrayList savedAnswers=new ArrayList(CurrentQuestion.UserAnswers);
						for(int i=0; i<savedAnswers.Count; i++)
						{
							CkbReading[(int)savedAnswers[i]-1].Checked=true;
							if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.INSERT)
							{
								// When PreInsertPosition is not -1, the one passage character at
								// that position is replaced by the stored sentence.
								if(PreInsertPosition!=-1)
								{
									rtb_Passage.SelectionStart=PreInsertPosition;
									rtb_Passage.SelectionLength=1;
									rtb_Passage.SelectedRtf=InsertSetenceRtf;
								}
							}
						}
						// EXP and TRANSUI are refreshed after EXPLANATION and TRANSLATION were set
						// above.
						EXP.Refresh();
						TRANSUI.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Writes answer to users/&lt;USERNAME&gt;/&lt;TPONO&gt;/&lt;fileName&gt; under the startup
		/// folder. FileMode.Create empties an existing file. The folder must already exist, or the
		/// open fails and the stack trace is shown.
		/// </summary>
		private void WriteWritingAnswers(string fileName, string answer)
		{
			FileStream file=null;
			StreamWriter sw=null;
			try
			{
				file=new FileStream(Application.StartupPath+"/users/"+USERNAME+"/"+TPONO+"/"+fileName, FileMode.Create, FileAccess.Write);
				sw=new StreamWriter(file);
				// answer is passed as an argument, not as the format string, so any braces in it
				// are written unchanged.
				sw.Write("{0}",answer);
			}
			catch(Exception ee)
			{
				MessageBox.Show(ee.StackTrace);
			}
			finally
			{
				// The writer is closed first, which flushes its buffer. The stream is then closed
				// as well, which covers the case where the writer was never created.
				if(sw!=null)
					sw.Close();
				if(file!=null)
					file.Close();
			}
		}

		/// <summary>
		/// Rewrites the whole section's table: a header line plus one line per question, in five
		/// columns each padded to 15 characters. Longer values are not cut and push the later
		/// columns right.
		/// </summary>
		private void WriteAnswersToFile(string fileName)
		{
			FileStream file=null;
			StreamWriter sw=null;
			try
			{
				file=new FileStream(Application.StartupPath+"/users/"+USERNAME+"/"+TPONO+"/"+fileName, FileMode.Create, FileAccess.Write);
				sw=new StreamWriter(file);
				sw.Write("{0}{1}{2}{3}{4}\r\n", "QuestionNo".PadRight(15), "QuestionType".PadRight(15), "YourAnswers".PadRight(15), "StandardAnswers".PadRight(15), "Score".PadRight(15));
				for(int i=0; i<TestQuestions.QuestionCount; i++)
				{
					TPO.Common.Question quest=(TPO.Common.Question)TestQuestions.Questions[i];
					sw.Write("{0}{1}{2}{3}{4}\r\n", quest.ID.ToString().PadRight(15), quest.QuestionType.ToString().PadRight(15), quest.UserAnswersStr.PadRight(15), quest.RightAnswersStr.PadRight(15), quest.Score.ToString().PadRight(15));
				}
			}
			catch(Exception ee)
			{
				MessageBox.Show(ee.StackTrace);
			}
			finally
			{
				if(sw!=null)
					sw.Close();
				if(file!=null)
					file.Close();
			}
		}

		//Used to print out the tpo answers
		private void SaveUserAnswers()
		{
			// Only reading and listening store answers; other sections do nothing here. The
			// current question's UserAnswers list is replaced, not merged, with what the controls
			// show.
			switch(this.TestSection)
			{
				case	TPO.Utility.TestingSection.READING:
					if(QuestionNO>0)
					{
						TPO.Common.Question CurrentQuestion=(TPO.Common.Question)TestQuestions.Questions[QuestionNO-1];
						CurrentQuestion.UserAnswers=new ArrayList();

						//Deal with summary question
						if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.SUMMARY)
						{
							// The first RightAnswers.Length slots of SummarySelectedAnswers are
							// copied, zeros included, so that length must be at most five.
							for(int i=0; i<CurrentQuestion.RightAnswers.Length; i++)
							{
								CurrentQuestion.UserAnswers.Add(this.SummarySelectedAnswers[i]);
							}
						}
						else
						{
							if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.TABEL)
							{
								// Each row yields one number: the 1-based first ticked column, or
								// ccount+1 when none is ticked. With 3 columns, a tick in column 2
								// gives 2 and no tick gives 4. Further ticks in a row are ignored.
								int ccount=CurrentQuestion.ColStrs.Count;	//要填的内容总列数(数组行数)
								bool rowTicked=false;
								for(int i=0; i<CurrentQuestion.RowStrs.Count; i++)
								{
									rowTicked=false;
									for(int j=0; j<CurrentQuestion.ColStrs.Count; j++)
									{
										if(LCkbTable[i][j].Checked==true)
										{
											rowTicked=true;
											CurrentQuestion.UserAnswers.Add(j+1);
											break;
										}
									}
									if(rowTicked==false)
										CurrentQuestion.UserAnswers.Add(ccount+1);
								}
							}
							else
							{
								// Every ticked box adds its 1-based position, in ascending order.
								for(int i=0; i<CkbReading.Length; i++)
								{
									if(CkbReading[i].Checked==true)
										CurrentQuestion.UserAnswers.Add(i+1);
								}
							}
						}
					}
					
					// The file is written even when QuestionNO is zero and nothing was gathered.
					// Its name carries PartNO, so each reading part has its own file.
					this.WriteAnswersToFile("Reading"+PartNO.ToString()+".txt");
					break;
				case	TPO.Utility.TestingSection.LISTENING:
					if(QuestionNO>0)
					{
						TPO.Common.Question CurrentQuestion=(TPO.Common.Question)TestQuestions.Questions[QuestionNO-1];
						CurrentQuestion.UserAnswers=new ArrayList();
						//Deal with summary question
						if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.SORT)
						{
							// SORT answers come from the same five summary slots, copied the same
							// way as for a reading summary question.
							for(int i=0; i<CurrentQuestion.RightAnswers.Length; i++)
							{
								CurrentQuestion.UserAnswers.Add(this.SummarySelectedAnswers[i]);
							}
						}
						else
						{
							if(CurrentQuestion.QuestionType==TPO.Utility.QuestionType.TABEL)
							{
								// Table rows are encoded as in the reading branch, with ccount+1
								// for a row without a tick.
								int ccount=CurrentQuestion.ColStrs.Count;	//要填的内容总列数(数组行数)
								bool rowTicked=false;
								for(int i=0; i<CurrentQuestion.RowStrs.Count; i++)
								{
									rowTicked=false;
									for(int j=0; j<CurrentQuestion.ColStrs.Count; j++)
									{
										if(LCkbTable[i][j].Checked==true)
										{
											rowTicked=true;
											CurrentQuestion.UserAnswers.Add(j+1);
											break;
										}
									}
									if(rowTicked==false)
										CurrentQuestion.UserAnswers.Add(ccount+1);
								}
							}
							else
							{
								// Every ticked listening choice adds its 1-based position.
								for(int i=0; i<LCkbAnswers.Length; i++)
								{
									if(LCkbAnswers[i].Checked==true)
										CurrentQuestion.UserAnswers.Add(i+1);
								}
							}
						}
					}
					// Listening answers from every part go to a single file, which is overwritten
					// each time.
					this.WriteAnswersToFile("Listening.txt");
					break;
			}
		}

		private void btn_nextQuestion_Click(object sender, System.EventArgs e)
		{
			switch (TestSection)
			{
				// Reading navigation is handled entirely by RBtn_nextQuestion, which gets the same
				// event args.
				case TPO.Utility.TestingSection.READING :
					RBtn_nextQuestion(e);
				    break;
				case TPO.Utility.TestingSection.LISTENING :
					// Listening leaves QuestionNO unchanged here. It swaps the button images and
					// states and sets HasClickedNext. Image.FromFile throws if an image file is
					// missing from the working directory.
					btn_preQuestion.Enabled=true;
					btn_preQuestion.BackgroundImage=Image.FromFile("Tests/Direction/ok1.jpg");
					btn_nextQuestion.Enabled=false;
					btn_nextQuestion.BackgroundImage=Image.FromFile("Tests/Direction/next.jpg");
					this.HasClickedNext=true;
				    break;
				case TPO.Utility.TestingSection.SPEAKING :
					btn_preQuestion.Enabled=true;
					btn_preQuestion.BackgroundImage=Image.FromFile("Tests/Direction/back1.jpg");

					// Speaking moves forward until question 6. From 6 on, the next button is
					// disabled instead. HasLoadMP3 and CurrentSpeakingStep are reset for the new
					// question.
					if(QuestionNO<6)
					{
						QuestionNO+=1;
						HasLoadMP3=false;
						CurrentSpeakingStep=1;
					}
					else
					{
						btn_nextQuestion.Enabled=false;
						btn_nextQuestion.BackgroundImage=Image.FromFile("Tests/Direction/next.jpg");
					}
				    break;
				case TPO.Utility.TestingSection.WRITING :
					// In practice mode the writing step advances by one. Otherwise it jumps
					// straight to 6. In both cases the next button is disabled and HasLoadMP3 is
					// cleared.
					if(rb_PracticeMode.Checked==true)
					{
						this.CurrentWritingStep+=1;
						btn_nextQuestion.Enabled=false;
						btn_nextQuestion.BackgroundImage=Image.FromFile("Tests/Direction/next.jpg");
						HasLoadMP3=false;
					}
					else
					{
						CurrentWritingStep=6;
						btn_nextQuestion.Enabled=false;
						btn_nextQuestion.BackgroundImage=Image.FromFile("Tests/Direction/next.jpg");
						HasLoadMP3=false;
					}
				    break;
			}
		}
	}
}
