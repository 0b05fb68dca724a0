/*
 * Runs the speaking and writing sections of a test as a step machine driven by timer ticks, plus
 * small handlers for the essay box's edit buttons, the listening-text checkbox and the volume
 * slider. On each tick, Timer_Speaking_Tick checks TestSection, then CurrentSpeakingStep or
 * CurrentWritingStep, and does one step's work. Every step uses HasLoadMP3 as an "already set up"
 * flag: while it is false the step's setup block runs, later ticks only poll playback or count
 * down, and each transition clears it so the next step sets itself up on the following tick. A
 * step advances when the current clip's CurrentPosition reaches its Duration, or when the
 * lbl_timeremain countdown reaches 00:00. The last speaking step hands over to the writing
 * section.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TPO.Utility;
using TPO.TPOFile;
using TPO.Media;

namespace TPO.UI
{
    /// <summary>
    /// 托福考试的主界面
    /// </summary>
    public partial class MainForm : TestBaseForm
    {
        /// <summary>
        /// Advances the speaking or writing flow by one tick. Countdowns subtract one second per
        /// tick rather than measuring elapsed time. Audio steps assign a fresh MP3MCI to MP3Player
        /// in their setup block, and the end check after that block reads this player on every
        /// tick.
        /// </summary>
        private void Timer_Speaking_Tick(object sender, EventArgs e)
        {
            // Shared by the countdown steps: oneSecond and currenttime are parsed from mm:ss text,
            // and remaining is their difference.
            DateTime oneSecond;
            DateTime currenttime;
            TimeSpan remaining;
            // Set inside each setup block before the player is opened, so an error message can
            // name the file that failed; it stays empty in steps that play nothing.
            string mp3File = "";

            // Only one branch runs per tick. Both sections share MP3Player, the clock label
            // lbl_timeremain and the HasLoadMP3 flag.
            if (TestSection == TestingSection.SPEAKING)
            {
                #region 口语
                //创建xml文档对象
                XMLFileReader xml = new XMLFileReader(@"Tests/" + TPONO + @"/Speaking/questions.xml");
                // Each XPath picks the question element whose NO attribute equals QuestionNO; for
                // example, QuestionNO 3 gives //question[@NO=3]/@SpeakingIntro. The values are
                // file names that are appended to Tests/TPONO/Speaking/.
                string SpeakingIntro = xml.GetAttr("//question[@NO=" + QuestionNO + "]/@SpeakingIntro");
                string SpeakingMP3 = xml.GetAttr("//question[@NO=" + QuestionNO + "]/@SpeakingMP3");
                string ReadingMP3 = xml.GetAttr("//question[@NO=" + QuestionNO + "]/@ReadingMP3");
                string SpeakingQuestion = xml.GetAttr("//question[@NO=" + QuestionNO + "]/@SpeakingQuestion");
                string BeepPrepare = xml.GetAttr("//question[@NO=" + QuestionNO + "]/@BeepPrepare");
                string BeepSpeak = xml.GetAttr("//question[@NO=" + QuestionNO + "]/@BeepSpeak");
                    // Speaking steps: 0 section intro; 1 question intro; 2 reading audio and 3
                    // reading countdown (questions 3 and 4 only); 4 main audio; 5 spoken question
                    // and preparation clock (questions 3 to 6); 6 preparation beep; 7 preparation
                    // countdown; 8 response beep; 9 recording with response countdown; 10 next
                    // question or hand-over to writing.
                    switch (CurrentSpeakingStep)
                    {
                        // Step 10 sends later questions back to step 1, so this section intro
                        // plays only when the flow starts at step 0.
                        case 0:
                            if (!HasLoadMP3)
                            {
                                try
                                {                                        
                                    tabf_test.SelectedIndex = SPEAKING;
                                    tabf_speaking.SelectedIndex = SDIRECTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/Direction/Speaking_Introduction.mp3";
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    // Volume is applied right after play starts, from the slider's
                                    // current Value as a string.
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    HasLoadMP3 = true;
                                    // SpeakingQuestions is zero-based, so question 1 shows entry
                                    // 0.
                                    srtb_introduction.Rtf = SpeakingQuestions[QuestionNO - 1];
                                    srtb_introduction.Visible = true;
                                    // The clock and progress widgets stay hidden until a counting
                                    // step shows them.
                                    srtb_timeindicator.Visible = false;
                                    srtb_timer.Visible = false;
                                    spb.Visible = false;
                                }
                                catch
                                {
                                    // If opening or playing fails, the message names the file and
                                    // HasLoadMP3 stays false, so the setup is tried again on the
                                    // next tick.
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }

                            // The step ends once the player's position reaches the clip duration.
                            // Clearing HasLoadMP3 lets step 1 build its own player on the next
                            // tick.
                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentSpeakingStep = 1;
                                HasLoadMP3 = false;
                            }
                            break;
                        case 1://指导语
                            // Nothing happens in this step until CONTINUECLICKED is set, so the
                            // flow waits here before each question. This handler never resets the
                            // flag.
                            if (CONTINUECLICKED)
                            {
                                if (!HasLoadMP3)
                                {
                                    try
                                    {
                                        // The picture path is built from the application's startup
                                        // folder, while the audio paths are relative strings.
                                        pb_speakingScene.Load(System.Windows.Forms.Application.StartupPath + @"/Tests/images/WaitPerson.jpg");
                                        // The question count is fixed at six, matching the
                                        // QuestionNO < 6 check in step 10.
                                        lbl_questionNO.Text = "Question " + QuestionNO + " of 6";
                                        tabf_test.SelectedIndex = SPEAKING;
                                        tabf_speaking.SelectedIndex = SQUESTION;
                                        pb_speakingScene.Visible = true;
                                        srtb_introduction.Visible = false;                               
                                        MP3Player = new MP3MCI();
                                        mp3File = "Tests/" + TPONO + @"/Speaking/" + SpeakingIntro;
                                        MP3Player.FileName = mp3File;
                                        MP3Player.play();
                                        MP3Player.SetVolume(tb_sound.Value.ToString());
                                        srtb_timeindicator.Visible = false;
                                        srtb_timer.Visible = false;
                                        spb.Visible = false;
                                        HasLoadMP3 = true;
                                    }
                                    catch
                                    {
                                        MessageBox.Show("open" + mp3File + "出错!");
                                    }
                                }

                                if (MP3Player.CurrentPosition >= MP3Player.Duration)
                                {
                                    // Questions 1, 2, 5 and 6 skip the reading steps and go
                                    // straight to the main audio; questions 3 and 4 play the
                                    // reading audio first. Any other QuestionNO leaves the step at
                                    // 1 with HasLoadMP3 cleared, which replays the question intro.
                                    if (QuestionNO == 1 || QuestionNO == 2 || QuestionNO==5 || QuestionNO==6)
                                    {
                                        CurrentSpeakingStep = 4;
                                    }
                                    else if (QuestionNO == 3 || QuestionNO == 4)
                                    { CurrentSpeakingStep = 2; }
                                    HasLoadMP3 = false;
                                }
                            }
                            break;
                        // This step is only reached for questions 3 and 4, so
                        // SReadingMaterials[QuestionNO - 3] reads index 0 or 1.
                        case 2:
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    tabf_test.SelectedIndex = SPEAKING;
                                    tabf_speaking.SelectedIndex = SQUESTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/" + TPONO + @"/Speaking/" + ReadingMP3;
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    pb_speakingScene.Visible = false;
                                    // The reading clock is preset to 00:45 and shown as 00:00:45
                                    // in srtb_timer. It does not count while the reading audio
                                    // plays.
                                    lbl_timeremain.Text = "00:45";
                                    srtb_timeindicator.Text = "READING TIME";
                                    srtb_introduction.Rtf = SReadingMaterials[QuestionNO - 3];
                                    srtb_timer.Text = "00:" + lbl_timeremain.Text;
                                    srtb_introduction.Visible = true;
                                    srtb_timeindicator.Visible = true;
                                    srtb_timer.Visible = true;
                                    spb.Visible = false;
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }

                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentSpeakingStep = 3;
                                HasLoadMP3 = false;
                            }
                            break;
                        // Reading countdown. The setup block repeats the display from step 2 and
                        // resets the clock to 00:45.
                        case 3:
                            if (!HasLoadMP3)
                            {
                                tabf_test.SelectedIndex = SPEAKING;
                                tabf_speaking.SelectedIndex = SQUESTION;                                
                                srtb_introduction.Rtf = SReadingMaterials[QuestionNO - 3];
                                srtb_introduction.Visible = true;
                                pb_speakingScene.Visible = false;
                                lbl_timeremain.Text = "00:45";
                                srtb_timeindicator.Text = "READING TIME";
                                srtb_timer.Text = "00:" + lbl_timeremain.Text;
                                srtb_timeindicator.Visible = true;
                                srtb_timer.Visible = true;
                                spb.Visible = false;
                                HasLoadMP3 = true;
                            }
                            //进行倒计时
                            oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                            currenttime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            remaining = currenttime - oneSecond;

                            lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                            srtb_timeindicator.Text = "READING TIME";
                            srtb_timer.Text = "00:" + lbl_timeremain.Text;

                            // The new text is parsed back and compared with 00:00, so the tick
                            // that prints 00:00 moves the flow to step 4. Because setup and the
                            // first decrement share a tick, that is the 45th tick of this step.
                            DateTime readingLeft = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            if (readingLeft <= DateTime.ParseExact("00:00", "mm:ss", null))
                            {
                                CurrentSpeakingStep = 4;
                                HasLoadMP3 = false;
                            }
                            break;
                        // Main audio. For questions 1 and 2, the question text stays on screen and
                        // spb stays hidden. For questions 3 to 6, the picture speak followed by
                        // the question number and .jpg replaces the text, and spb tracks playback.
                        case 4:
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    tabf_test.SelectedIndex = SPEAKING;
                                    tabf_speaking.SelectedIndex = SQUESTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/" + TPONO + @"/Speaking/" + SpeakingMP3;
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    // spb.Maximum comes from the new clip's Duration before any
                                    // tick writes CurrentPosition into spb.Value.
                                    spb.Maximum = MP3Player.Duration;
                                    if (QuestionNO <= 2) { spb.Visible = false; }
                                    else spb.Visible = true;
                                    srtb_introduction.Rtf = SpeakingQuestions[QuestionNO - 1];
                                    
                                    if (QuestionNO == 1 || QuestionNO == 2)
                                    {
                                        srtb_introduction.Visible = true;
                                        pb_speakingScene.Visible = false;
                                    }
                                    else
                                    {
                                        srtb_introduction.Visible = false;
                                        pb_speakingScene.Load(Application.StartupPath+"/Tests/images/speak"+QuestionNO+".jpg");
                                        srtb_timeindicator.Visible = false;
                                        srtb_timer.Visible = false;
                                        pb_speakingScene.Visible = true;
                                    }
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                               
                            }
                            //播放进度条变化
                            spb.Value = MP3Player.CurrentPosition;

                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                // Questions 1 and 2 skip step 5, which sets preparation time for
                                // the other questions, so their 15-second preparation clock is set
                                // here before the beep in step 6.
                                if (QuestionNO == 1 || QuestionNO == 2)
                                {
                                    CurrentSpeakingStep = 6;
                                    spb.Visible = false;
                                    lbl_timeremain.Text = "00:15";
                                    srtb_timeindicator.Text = "PREPARATION TIME";
                                    srtb_timeindicator.Visible = true;
                                    srtb_timer.Text = "00:" + lbl_timeremain.Text;
                                    srtb_timer.Visible = true;
                                }
                                else
                                    CurrentSpeakingStep = 5;
                                HasLoadMP3 = false;
                            }
                   
                            break;
                        // Plays the spoken question, then sets the preparation clock: 30 seconds
                        // for questions 3 and 4, 20 seconds for the others. The clock is only
                        // shown here; step 7 counts it down.
                        case 5:
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    tabf_test.SelectedIndex = SPEAKING;
                                    tabf_speaking.SelectedIndex = SQUESTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/" + TPONO + @"/Speaking/" + SpeakingQuestion;
                                    spb.Visible = false;
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());                                   
                                    srtb_introduction.Rtf = SpeakingQuestions[QuestionNO - 1];
                                    srtb_introduction.Visible = true;
                                    pb_speakingScene.Visible = false;
                                    if (QuestionNO == 3 || QuestionNO == 4) { lbl_timeremain.Text = "00:30"; }
                                    else lbl_timeremain.Text = "00:20";
                                    srtb_timeindicator.Text = "PREPARATION TIME";
                                    srtb_timeindicator.Visible = true;
                                    srtb_timer.Text = "00:" + lbl_timeremain.Text;
                                    srtb_timer.Visible = true;
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }

                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentSpeakingStep = 6;
                                HasLoadMP3 = false;
                            }
                            break;
                        case 6:
                            #region 长语音
                            // Preparation beep. It changes no clock, so step 7 counts down
                            // whatever value step 4 or step 5 left in lbl_timeremain.
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    tabf_test.SelectedIndex = SPEAKING;
                                    tabf_speaking.SelectedIndex = SQUESTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/" + TPONO + @"/Speaking/" + BeepPrepare;
                                    spb.Visible = false;
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    srtb_introduction.Visible = true;
                                    pb_speakingScene.Visible = false;
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }

                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentSpeakingStep = 7;
                                HasLoadMP3 = false;
                            }
                            break;
                       
                        case 7:
                            // Preparation countdown. The setup block only resets the view, so
                            // counting starts from the value set earlier for this question.
                            if (!HasLoadMP3)
                            {                             
                                tabf_test.SelectedIndex = SPEAKING;
                                tabf_speaking.SelectedIndex = SQUESTION;
                                srtb_introduction.Visible = true;
                                pb_speakingScene.Visible = false;                              
                                HasLoadMP3 = true;
                            }
                            //进行倒计时
                            oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                            currenttime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            remaining = currenttime - oneSecond;   
                            lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                            srtb_timer.Text = "00:" + lbl_timeremain.Text;
                            DateTime preparationLeft = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            if (preparationLeft <= DateTime.ParseExact("00:00", "mm:ss", null))
                            {
                                // When preparation ends, the response clock is set: 45 seconds for
                                // questions 1 and 2, one minute for the others, with 01:00 shown
                                // as 00:01:00. Step 9 counts it down after the response beep.
                                if (QuestionNO == 1 || QuestionNO == 2)
                                    lbl_timeremain.Text = "00:45";
                                else lbl_timeremain.Text = "01:00";
                                srtb_timeindicator.Visible =true;
                                srtb_timer.Visible =true;
                                srtb_timeindicator.Text = "RESPONSE TIME";
                                srtb_timer.Text = "00:" + lbl_timeremain.Text;
                                CurrentSpeakingStep = 8;
                                HasLoadMP3 = false;                                
                            }
                            break;
                        case 8:
                            // Response beep, after which step 9 starts recording.
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    tabf_test.SelectedIndex = SPEAKING;
                                    tabf_speaking.SelectedIndex = SQUESTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/" + TPONO + @"/Speaking/" + BeepSpeak;
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    srtb_introduction.Visible = true;
                                    pb_speakingScene.Visible = false;
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }
                            #endregion
                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentSpeakingStep = 9;
                                HasLoadMP3 = false;
                            }
                            break;
                        case 9:
                            if (!HasLoadMP3)
                            {
                                tabf_test.SelectedIndex = SPEAKING;
                                tabf_speaking.SelectedIndex = SQUESTION;                                    
                                // A new recorder is created for each question, and its file is
                                // named SpeakingAnswer plus the question number plus .wav under
                                // users/USERNAME/TPONO/. Recording starts on the setup tick and
                                // runs while the response clock counts down.
                                MP3Recorder = new MP3Record();
                                MP3Recorder.SetFilePath("users/" + USERNAME + "/" + TPONO + "/SpeakingAnswer" + QuestionNO + ".wav");
                                MP3Recorder.Start();
                                srtb_introduction.Visible = true;
                                pb_speakingScene.Visible = false;  
                                HasLoadMP3 = true;
                            }
                            //进行倒计时
                            oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                            currenttime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            remaining = currenttime - oneSecond;
                            lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                            srtb_timeindicator.Visible = true;
                            srtb_timer.Visible = true;
                            srtb_timer.Text = "00:" + lbl_timeremain.Text;
                            DateTime responseLeft = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            // The recorder is stopped on the tick the clock reaches 00:00; for
                            // questions 3 to 6 that is the 60th tick, because step 9 counts from
                            // the 01:00 set in step 7.
                            if (responseLeft <= DateTime.ParseExact("00:00", "mm:ss", null))
                            {
                                CurrentSpeakingStep = 10;
                                MP3Recorder.Stop();
                                HasLoadMP3 = false;
                            }
                            break;
                        case 10:
                            if (!HasLoadMP3)
                            {
                                // Runs once and leaves HasLoadMP3 false. For questions 1 to 5 it
                                // moves to the next question at step 1, which then waits for
                                // CONTINUECLICKED. After question 6 it switches TestSection to
                                // WRITING.
                                if (QuestionNO < 6)
                                {
                                    QuestionNO = QuestionNO + 1;
                                    CurrentSpeakingStep = 1;
                                    srtb_introduction.Visible = false;
                                    pb_speakingScene.Visible = true;
                                    srtb_timeindicator.Visible =false;
                                    srtb_timer.Visible = false;
                                }
                                else
                                {
                                    TestSection = TestingSection.WRITING;
                                    // A new Button is passed as the sender, together with this
                                    // tick's EventArgs.
                                    btn_LoadTest_Click(new Button(), e);//调用btn_LoadTest_Click(sender, et)，结束speaking部分
                                }
                                
                            }
                            break;
                    }
                #endregion
            }
            else if (TestSection == TestingSection.WRITING)
            {
                #region 写作
                    // Writing steps: 0 and 1 direction audio; 2 three-minute reading with the
                    // answer box locked; 3 lecture audio; 4 direction audio with the box unlocked;
                    // 5 twenty-minute first essay; 6 thirty-minute second essay.
                    switch (CurrentWritingStep)
                    {
                        case 0:
                            #region 指导语
                            // Errors in this step and in step 1 are swallowed without a message,
                            // and HasLoadMP3 stays false so setup is retried on the next tick.
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    tabf_test.SelectedIndex = WRITING;
                                    tabf_writing.SelectedIndex = WDIRECTION;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/Direction/writeA1.mp3";
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    HasLoadMP3 = true;
                                }
                                catch { }
                            }
                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentWritingStep = 1;
                                HasLoadMP3 = false;
                            }
                            break;
                            #endregion
                        case 1:
                            #region 
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    // Each writing step's setup re-enables the next button and
                                    // reloads its active image; the image paths are relative to
                                    // the working directory.
                                    btn_nextQuestion.Enabled = true;
                                    btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
                                    tabf_test.SelectedIndex = WRITING;
                                    tabf_writing.SelectedIndex = WSPEECH;
                                    MP3Player = new MP3MCI();
                                    mp3File = "Tests/Direction/writeA2.mp3";
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());
                                    pb_writingScene.Load(System.Windows.Forms.Application.StartupPath + @"/Tests/images/WaitPerson.jpg");
                                    // Both the progress bar and the track bar are scaled to this
                                    // clip's Duration, and the lines below copy CurrentPosition
                                    // into each on every tick.
                                    wpb_speak.Maximum = MP3Player.Duration;
                                    wtb_speak.Maximum = MP3Player.Duration;
                                    HasLoadMP3 = true;
                                }
                                catch { }
                            }
                            wpb_speak.Value = MP3Player.CurrentPosition;
                            wtb_speak.Value = MP3Player.CurrentPosition;
                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentWritingStep = 2;
                                HasLoadMP3 = false;
                            }
                            break;
                            #endregion
                        case 2:
                            #region  
                            if (!HasLoadMP3)
                            {
                                btn_nextQuestion.Enabled = true;
                                btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
                                btn_preQuestion.Enabled = false;
                                btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back.jpg");
                                // Stops the clip left from step 1 before the reading period
                                // starts. This step opens no new player.
                                MP3Player.StopT();
                                tabf_test.SelectedIndex = WRITING;
                                tabf_writing.SelectedIndex = WINDEPENDENT;
                                // The answer box is read-only during the three-minute reading
                                // period; step 4 unlocks it again.
                                wrtb_writing2.ReadOnly = true;
                                wrtbQuestion2.Rtf = WritingQuestions[0];
                                // Three minutes: because setup and the first decrement share a
                                // tick, the 180th tick reaches 00:00 and the flow moves to the
                                // lecture.
                                lbl_timeremain.Text = "03:00";
                                // Each timed step's setup resets the clock colour to the normal
                                // text colour.
                                lbl_timeremain.ForeColor = System.Drawing.SystemColors.ControlText;
                                HasLoadMP3 = true;
                            }
                            //进行倒计时
                            oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                            currenttime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            remaining = currenttime - oneSecond;
                            lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                            DateTime readingLeft = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            if (readingLeft <= DateTime.ParseExact("00:00", "mm:ss", null))
                            {
                                CurrentWritingStep = 3;
                                HasLoadMP3 = false;
                            }
                            break;
                            #endregion
                        case 3:
                            #region 朗读
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    // In practice mode, the previous-question button is turned
                                    // back on here; otherwise it stays disabled as step 2 left it.
                                    if (rb_PracticeMode.Checked == true)
                                    {
                                        btn_preQuestion.Enabled = true;
                                        btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back1.jpg");
                                    }
                                    btn_nextQuestion.Enabled = true;
                                    btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
                                    tabf_test.SelectedIndex = WRITING;
                                    tabf_writing.SelectedIndex = WSPEECH;
                                    MP3Player = new MP3MCI();
                                    // The label is set to 20:00 but is not counted down during the
                                    // lecture; step 5 sets it again before counting.
                                    lbl_timeremain.Text = "20:00";
                                    lbl_timeremain.ForeColor = System.Drawing.SystemColors.ControlText;
                                    mp3File = "Tests/" + TPONO + "/Writing/Speech.mp3";
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());                                  
                                    wpb_speak.Maximum = MP3Player.Duration;
                                    wtb_speak.Maximum = MP3Player.Duration;
                                    // The scene picture is chosen by test number, write followed
                                    // by TPONO and .jpg, under the startup folder.
                                    pb_writingScene.Load(System.Windows.Forms.Application.StartupPath + @"/Tests/images/write"+TPONO+".jpg");
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }
                            wpb_speak.Value = MP3Player.CurrentPosition;
                            wtb_speak.Value = MP3Player.CurrentPosition;
                            if (MP3Player.CurrentPosition >= MP3Player.Duration)
                            {
                                CurrentWritingStep = 4;
                                HasLoadMP3 = false;
                            }
                            break;
                            #endregion
                        case 4:
                            #region
                            if (!HasLoadMP3)
                            {
                                try
                                {
                                    if (rb_PracticeMode.Checked == true)
                                    {
                                        btn_preQuestion.Enabled = true;
                                        btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back1.jpg");
                                    }
                                    btn_nextQuestion.Enabled = true;
                                    btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
                                    tabf_test.SelectedIndex = WRITING;
                                    tabf_writing.SelectedIndex = WINDEPENDENT;
                                    MP3Player = new MP3MCI();
                                    // Plays the next direction clip, and the setup unlocks the
                                    // answer box so typing is possible while the clip plays.
                                    mp3File = "Tests/Direction/writeA3.mp3";
                                    MP3Player.FileName = mp3File;
                                    MP3Player.play();
                                    MP3Player.SetVolume(tb_sound.Value.ToString());                                   
                                    wrtb_writing2.ReadOnly = false;                                    
                                    HasLoadMP3 = true;
                                }
                                catch
                                {
                                    MessageBox.Show("open" + mp3File + "出错!");
                                }
                            }
                               wpb_speak.Value = MP3Player.CurrentPosition;
                               wtb_speak.Value = MP3Player.CurrentPosition;
                           if (MP3Player.CurrentPosition >= MP3Player.Duration)
                           {
                               CurrentWritingStep = 5;
                               HasLoadMP3 = false;
                           }
                           break;
                            #endregion
                        case 5:
                            #region 第一题独立题
                            if (!HasLoadMP3)
                            {
                                if (rb_PracticeMode.Checked == true)
                                {
                                    btn_preQuestion.Enabled = true;
                                    btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back1.jpg");
                                }
                                btn_nextQuestion.Enabled = true;
                                btn_nextQuestion.BackgroundImage = Image.FromFile("Tests/Direction/next1.jpg");
                                // Stops the direction clip from step 4 before the essay time
                                // starts.
                                MP3Player.StopT();
                                tabf_test.SelectedIndex = WRITING;
                                tabf_writing.SelectedIndex = WINDEPENDENT;
                                lbl_questionNO.Text = "Question 1 of 2";
                                wrtbQuestion2.Rtf = WritingQuestions[0];
                                wrtb_writing2.ReadOnly = false;
                                // Direction text for the first essay; step 6 replaces it with the
                                // second essay's directions.
                                lbl_writeDirection.Text =
                                "Directions: You have 20 minutes to plan and write your response. Your response will be judged on the basis of the quality of your writing and on how well your response presents in the lecture and their relationship to the reading passage. Typically, an effective response will be 150 to 225 words."+
                                "\n" + " Question: Summarize the points made in the lecture, being sure to explain how they cast doubt on specific points made in the reading passage."; 
                                // Twenty minutes, so 1200 ticks run from 20:00 to 00:00.
                                lbl_timeremain.Text = "20:00";
                                lbl_timeremain.ForeColor = System.Drawing.SystemColors.ControlText;
                                HasLoadMP3 = true;
                            }
                            //进行倒计时
                            oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                            currenttime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            remaining = currenttime - oneSecond;
                            lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                            DateTime essay1Left = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            // The box text is handed to WriteWritingAnswers under write1.txt on
                            // every tick, after the countdown, including the tick that reaches
                            // 00:00.
                            WriteWritingAnswers("write1.txt", wrtb_writing2.Text);
                            if (essay1Left <= DateTime.ParseExact("00:00", "mm:ss", null))
                            {
                                // The timer is stopped while the modal Time over box is shown, so
                                // no further ticks run the flow meanwhile. It restarts after OK,
                                // and the move to step 6 happens after the box closes.
                                Timer_Speaking.Stop();
                                if (MessageBox.Show("Time over", "Warning", MessageBoxButtons.OK) == DialogResult.OK)
                                {
                                    Timer_Speaking.Start();
                                }
                                CurrentWritingStep = 6;
                                HasLoadMP3 = false;
                            }
                            break;
                        #endregion
                        #region 第二个独立题
                        case 6:
                            if (!HasLoadMP3)
                            {
                                // Calls StopT on the player from step 4 again as the second essay
                                // begins.
                                MP3Player.StopT();
                                if (rb_PracticeMode.Checked == true)
                                {
                                    btn_preQuestion.Enabled = true;
                                    btn_preQuestion.BackgroundImage = Image.FromFile("Tests/Direction/back1.jpg");
                                }
                                // The box still holds the first essay here, so write1.txt receives
                                // it once more before the box is cleared below.
                                WriteWritingAnswers("write1.txt", wrtb_writing2.Text);
                                tabf_test.SelectedIndex = WRITING;
                                tabf_writing.SelectedIndex = WINDEPENDENT;
                                lbl_writeDirection.Text =
                                "Directions: Read the question below. You have 30 minutes to plan, write, and revise your essay. Typically, an effective response will contain a minimum of 300 words.";
                                // Clearing the box starts the second essay empty; from this point
                                // on, the text goes to write2.txt.
                                wrtb_writing2.Text = "";
                                wrtb_writing2.ReadOnly = false;
                                wrtbQuestion2.Rtf = WritingQuestions[1];
                                lbl_questionNO.Text = "Question 2 of 2";
                                // Thirty minutes, so 1800 ticks.
                                lbl_timeremain.Text = "30:00";
                                lbl_timeremain.ForeColor = System.Drawing.SystemColors.ControlText;                                
                                HasLoadMP3 = true;
                            }
                            // Unlike step 5, this step saves before the countdown, and on the
                            // final tick the save below repeats it.
                            WriteWritingAnswers("write2.txt", wrtb_writing2.Text);
                            //进行倒计时
                            oneSecond = DateTime.ParseExact("00:01", "mm:ss", null);
                            currenttime = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            remaining = currenttime - oneSecond;
                            lbl_timeremain.Text = remaining.Minutes.ToString().PadLeft(2, '0') + ":" + remaining.Seconds.ToString().PadLeft(2, '0');
                            DateTime essay2Left = DateTime.ParseExact(lbl_timeremain.Text, "mm:ss", null);
                            if (essay2Left <= DateTime.ParseExact("00:00", "mm:ss", null))
                            {
                                WriteWritingAnswers("write2.txt", wrtb_writing2.Text);
                                // At 00:00 the timer is stopped, and after OK on the Time over
                                // box, btn_mainmenu_Click is called with this tick's sender and
                                // arguments. The timer is not restarted here.
                                Timer_Speaking.Stop();
                                if (MessageBox.Show("Time over", "Warning", MessageBoxButtons.OK) == DialogResult.OK)
                                {
                                    btn_mainmenu_Click(sender, e);
                                }
                                // The step stays at 6 with HasLoadMP3 cleared, so if ticks resume
                                // afterwards, step 6 runs its setup again.
                                CurrentWritingStep = 6;
                                HasLoadMP3 = false;
                            }
                            break;
                            #endregion
                    }
                #endregion
            }//if TestSection==TestingSection.WRITING
        }
        #region 文本框剪切上一步下一步
        /// <summary>
        /// Cut places the selection's RTF, formatting included, on the clipboard as Rtf data, then
        /// removes the selection by replacing it with an empty string.
        /// </summary>
        private void wbtn_cut_Click(object sender, EventArgs e)
        {
            Clipboard.SetData(DataFormats.Rtf, wrtb_writing2.SelectedRtf);
            wrtb_writing2.SelectedRtf = "";
        }
        /// <summary>
        /// Pastes the clipboard contents at the caret of the essay box through RichTextBox.Paste.
        /// </summary>
        private void wbtn_paste_Click(object sender, EventArgs e)
        {
            wrtb_writing2.Paste();
            wrtb_writing2.Focus();//光标转移到文本框输入,后面自动输入时万一出现问题方便调试
        }
        /// <summary>
        /// Undo and redo use the RichTextBox's built-in history for the essay box.
        /// </summary>
        private void wbtn_undo_Click(object sender, EventArgs e)
        {
            wrtb_writing2.Undo();
        }

        private void wbtn_redo_Click(object sender, EventArgs e)
        {
            wrtb_writing2.Redo();
        }
        #endregion

        /// <summary>
        /// Switches the listening tab between two pages: LMATERIALS when the box is checked,
        /// LMATERIALS1 when it is not.
        /// </summary>
        private void ckb_viewSpeakingText_CheckedChanged(object sender, EventArgs e)
        {
            if (ckb_viewSpeakingText.Checked)
            {
                tabf_Listening.SelectedIndex = LMATERIALS;
            }
            else
            {
                tabf_Listening.SelectedIndex = LMATERIALS1;
            }

        }

        /// <summary>
        /// Shows or hides the volume slider. The tick handler reads its Value only when a clip
        /// starts, as the argument to SetVolume.
        /// </summary>
        private void Sound_icon_MouseClick(object sender, MouseEventArgs e)
        {
            tb_sound.Visible = !tb_sound.Visible;
        }
    }
}
