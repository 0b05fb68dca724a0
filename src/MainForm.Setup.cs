/*
 * Holds the main test form's running state and sets it up, and it drives audio playback for
 * passages. The constructor copies the designer's numbered controls into arrays so that handlers
 * elsewhere can loop over answer boxes, summary boxes, table cells and test-loading buttons by
 * index. InitialParas returns the form to a neutral state between tests: it stops audio and
 * timers, replaces the player and recorder, hides test controls and resets the step and count
 * fields. loadLRC turns a timed lyric file into clickable passage text whose links hold playback
 * times. linkLabel_Click and the play, stop and pause buttons all act on the shared MP3Player,
 * which InitialParas swaps out, together with Timer_Listening and Timer_Speaking.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Timers;
using System.Data.OleDb;
using TPO.TPOFile;
using TPO.Media;
using System.Data.SqlClient;

namespace TPO.UI
{
    public partial class MainForm : TestBaseForm
    {
        bool IsPassageMP3 = false;

        private int CurrentReadingStep = 0;//0:reading question;1: reading passage;2: third mins readingPassage;3:reading split questions
        /// <summary>
        /// The starting size is overwritten in the constructor with the designer size captured
        /// before the form is maximized.
        /// </summary>
        private int PreFormHeight = 616;
        private int PreFormWidth = 794;
        private int CurrentTPOPage = 1;
        private int TPONO = 0;
        private int PassageNO = 0;
        private int PartNO = 0;
        private int QuestionNO = 0;
        private int RSpiltQuestionNO = 0;
        /// <summary>
        /// -1 means no question is selected for review, and InitialParas restores it to -1.
        /// </summary>
        private int ReviewSelectedQuestionNO = -1;

        private int TestMode = 0;
        private int PartCount = 0;
        private int PassageCount = 0;
        private int QuestionCount = 0;
        private int PassageLastQuestionIndex = 0;
        private int PartLastPassageIndex = 0;

        private string InsertSetenceRtf = "";
        /// <summary>
        /// -1 means no earlier insert position, and InitialParas resets it to -1.
        /// </summary>
        private int PreInsertPosition = -1;

        /// <summary>
        /// InitialParas stops this player and replaces it, so handlers always act on whichever
        /// instance is current at the time they run.
        /// </summary>
        MP3MCI MP3Player = new MP3MCI();
        private bool IsRepeated = false;
        private bool IsQuestionAfter = false;
        private bool HasLoadMP3 = false;

        private int CurrentSpeakingStep = 0;
        private int CurrentWritingStep = 0;
        /// <summary>
        /// Slot 0 is never assigned in the constructor, so only indices 1 to 60 hold buttons.
        /// </summary>
        private Button[] BtnLoadTest=new Button[61];
        CheckBox[] CkbReading = new CheckBox[8];
        RichTextBox[] RtbReadingAnswers = new RichTextBox[8];
        CheckBox[] CkbSummary= new CheckBox[10];
        CheckBox[] CkbSummarySelected = new CheckBox[5];
        RichTextBox[] RtbSumAnswersToBeSelected = new RichTextBox[10];
        RichTextBox[] RtbSumSelected = new RichTextBox[5];
        /// <summary>
        /// -1 means no summary answer slot is active, and InitialParas restores it to -1.
        /// </summary>
        private int SummarySelectedAnswerIndex = -1;
        private bool ShowPassage = false;
        int[] SummarySelectedAnswers = new int[5];

        CheckBox[] LCkbAnswers = new CheckBox[8];
        RichTextBox[] LRtbAnswers = new RichTextBox[8];
        RichTextBox[] LRtbTableRow = new RichTextBox[9];
        RichTextBox[] LRtbTableCol = new RichTextBox[5];
        /// <summary>
        /// Jagged table of 9 rows by 5 columns, matching LRtbTableRow and LRtbTableCol; the
        /// constructor allocates each row and fills every cell.
        /// </summary>
        CheckBox[][] LCkbTable = new CheckBox[9][];


        /// <summary>
        /// Toggled by btn_pause_Click and cleared by InitialParas so that a new test starts
        /// unpaused.
        /// </summary>
        public bool IsPause = false;
        public bool LOADLASTQUESTION = false;
        public bool HasClickedNext = false;
        private int ReadingPassageNo = 1;
        bool CONTINUECLICKED = false;
        //score value
        int TotalScore = 0;
        int RightAnsweredQuestions = 0;
        int WrongAnsweredQuestions = 0;
        int NotAnsweredQuestions = 0;
        int TotalQuestions = 0;
        int IBTScore = 0;
        ExplanationUI EXP = new ExplanationUI();
        TranslationUI TRANSUI = new TranslationUI();
        private int CurrentReadingPassage = 1;
        /// <summary>
        /// Resets the form between tests; fields such as TPONO, PassageNO, PartNO, QuestionNO,
        /// CurrentTPOPage, ReadingPassageNo and the score counters are left unchanged by this
        /// method.
        /// </summary>
        public void InitialParas()
        {
            // Application.Exit returns normally, so the rest of this method still runs after the
            // call.
            if (!ISACTIVED) System.Windows.Forms.Application.Exit();
            CONTINUECLICKED = false;
            // The old player is stopped before it is replaced, because the new instance has no
            // handle on audio the old one started.
            MP3Player.StopT();
            MP3Player = new MP3MCI();
            MP3Recorder = new MP3Record();
            Timer_reading.Stop();
            tb_reading.Visible = false;
            bn_readText.Visible = false;
            btn_stopReading.Visible = false;
            Timer_Listening.Stop();
            flash_timer.Stop();
            Timer_Speaking.Stop();
            IsPause = false;
            // The relative path is resolved against the process working directory, and
            // Image.FromFile throws if the file is absent.
            btn_pause.BackgroundImage = System.Drawing.Image.FromFile("Tests" + '/' + "Direction" + '/' + "pause.jpg");
            btn_pause.Visible = false;
            llbl_rightAnswer.Visible = false;
            btn_mainmenu.Visible = false;
            btn_quit.Visible = false;
            lbl_testingSection.Visible = false;
            btn_ShowText.Visible = false;
            lbl_mode.Visible = false;
            lbl_questionNO.Visible = false;
            Sound_icon.Visible = false;
            tb_sound.Visible = false;
            btn_review.Visible = false;
            btn_preQuestion.Visible = false;
            btn_nextQuestion.Visible = false;
            ckb_viewSpeakingText.Visible = false;
            ckb_viewSpeakingText.Checked = false;
            ckb_ShowAnswer.Visible = false;
            ckb_ShowAnswer.Checked = false;
            lbl_timeremain.Visible = false;
            // Everything from here down puts the step, count and selection fields back to their
            // field-initializer values, except TestMode and the counters, which are set to zero.
            CurrentReadingStep = 0;
            RSpiltQuestionNO = 0;
            ReviewSelectedQuestionNO = -1;
            TestMode = 0;
            PartCount = 0;
            PassageCount = 0;
            QuestionCount = 0;
            PassageLastQuestionIndex = 0;
            PartLastPassageIndex = 0;
            InsertSetenceRtf = "";
            PreInsertPosition = -1;
            IsRepeated = false;
            IsQuestionAfter = false;
            HasLoadMP3 = false;
            CurrentSpeakingStep = 0;
            CurrentWritingStep = 0;
            SummarySelectedAnswerIndex = -1;
            ShowPassage = false;
        }
        /// <summary>
        /// The constructor wires the designer controls into the index arrays declared above and
        /// subscribes the shared handlers.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // The size must be read before WindowState is set to Maximized on the next lines;
            // otherwise the stored values would be the maximized size.
            PreFormHeight = this.Height;
            PreFormWidth = this.Width;
            WindowState = FormWindowState.Maximized;
            CkbReading[0] = ckb_A;
            CkbReading[1] = ckb_B;
            CkbReading[2] = ckb_C;
            CkbReading[3] = ckb_D;
            CkbReading[4] = ckb_E;
            CkbReading[5] = ckb_F;
            CkbReading[6] = ckb_G;
            CkbReading[7] = ckb_H;
            LCkbAnswers[0] = lckb_A;
            LCkbAnswers[1] = lckb_B;
            LCkbAnswers[2] = lckb_C;
            LCkbAnswers[3] = lckb_D;
            LCkbAnswers[4] = lckb_E;
            LCkbAnswers[5] = lckb_F;
            LCkbAnswers[6] = lckb_G;
            LCkbAnswers[7] = lckb_H;
            RtbReadingAnswers[0] = rtb_answerA;
            RtbReadingAnswers[1] = rtb_answerB;
            RtbReadingAnswers[2] = rtb_answerC;
            RtbReadingAnswers[3] = rtb_answerD;
            RtbReadingAnswers[4] = rtb_answerE;
            RtbReadingAnswers[5] = rtb_answerF;
            RtbReadingAnswers[6] = rtb_answerG;
            RtbReadingAnswers[7] = rtb_answerH;
            LRtbAnswers[0] = lrtb_answerA;
            LRtbAnswers[1] = lrtb_answerB;
            LRtbAnswers[2] = lrtb_answerC;
            LRtbAnswers[3] = lrtb_answerD;
            LRtbAnswers[4] = lrtb_answerE;
            LRtbAnswers[5] = lrtb_answerF;
            LRtbAnswers[6] = lrtb_answerG;
            LRtbAnswers[7] = lrtb_answerH;
            // Each row of the jagged table needs its own array of five before the designer
            // checkboxes can be stored in it below.
            for (int i = 0; i < 9; i++)
            {
                LCkbTable[i] = new CheckBox[5];
                for (int j=0;j<5;j++)
                    LCkbTable[i][j]=new CheckBox();
            }
            // Cell [r][c] holds lckbTable(r+1)(c+1); for example, LCkbTable[2][4] is lckbTable35.
            LCkbTable[0][0] = lckbTable11;
            LCkbTable[0][1] = lckbTable12;
            LCkbTable[0][2] = lckbTable13;
            LCkbTable[0][3] = lckbTable14;
            LCkbTable[0][4] = lckbTable15;
            LCkbTable[1][0] = lckbTable21;
            LCkbTable[1][1] = lckbTable22;
            LCkbTable[1][2] = lckbTable23;
            LCkbTable[1][3] = lckbTable24;
            LCkbTable[1][4] = lckbTable25;
            LCkbTable[2][0] = lckbTable31;
            LCkbTable[2][1] = lckbTable32;
            LCkbTable[2][2] = lckbTable33;
            LCkbTable[2][3] = lckbTable34;
            LCkbTable[2][4] = lckbTable35;
            LCkbTable[3][0] = lckbTable41;
            LCkbTable[3][1] = lckbTable42;
            LCkbTable[3][2] = lckbTable43;
            LCkbTable[3][3] = lckbTable44;
            LCkbTable[3][4] = lckbTable45;
            LCkbTable[4][0] = lckbTable51;
            LCkbTable[4][1] = lckbTable52;
            LCkbTable[4][2] = lckbTable53;
            LCkbTable[4][3] = lckbTable54;
            LCkbTable[4][4] = lckbTable55;
            LCkbTable[5][0] = lckbTable61;
            LCkbTable[5][1] = lckbTable62;
            LCkbTable[5][2] = lckbTable63;
            LCkbTable[5][3] = lckbTable64;
            LCkbTable[5][4] = lckbTable65;
            LCkbTable[6][0] = lckbTable71;
            LCkbTable[6][1] = lckbTable72;
            LCkbTable[6][2] = lckbTable73;
            LCkbTable[6][3] = lckbTable74;
            LCkbTable[6][4] = lckbTable75;
            LCkbTable[7][0] = lckbTable81;
            LCkbTable[7][1] = lckbTable82;
            LCkbTable[7][2] = lckbTable83;
            LCkbTable[7][3] = lckbTable84;
            LCkbTable[7][4] = lckbTable85;
            LCkbTable[8][0] = lckbTable91;
            LCkbTable[8][1] = lckbTable92;
            LCkbTable[8][2] = lckbTable93;
            LCkbTable[8][3] = lckbTable94;
            LCkbTable[8][4] = lckbTable95;
            LRtbTableRow[0] = lrtbTableRow1;
            LRtbTableRow[1] = lrtbTableRow2;
            LRtbTableRow[2] = lrtbTableRow3;
            LRtbTableRow[3] = lrtbTableRow4;
            LRtbTableRow[4] = lrtbTableRow5;
            LRtbTableRow[5] = lrtbTableRow6;
            LRtbTableRow[6] = lrtbTableRow7;
            LRtbTableRow[7] = lrtbTableRow8;
            LRtbTableRow[8] = lrtbTableRow9;
            LRtbTableCol[0] = lrtbTableCol1;
            LRtbTableCol[1] = lrtbTableCol2;
            LRtbTableCol[2] = lrtbTableCol3;
            LRtbTableCol[3] = lrtbTableCol4;
            LRtbTableCol[4] = lrtbTableCol5;
            // The reading answer text boxes get the shared TextChanged handler, and the reading
            // and listening answer checkboxes share one CheckedChanged handler. The listening
            // answer text boxes are not subscribed here.
            for (int i = 0; i < 8; i++)
            {
                RtbReadingAnswers[i].TextChanged+=new EventHandler(RtbAnswers_TextChanged);
                CkbReading[i].CheckedChanged+=new EventHandler(Ckb_CheckedChanged);
                LCkbAnswers[i].CheckedChanged+=new EventHandler(Ckb_CheckedChanged);
            }
            CkbSummary[0] = ckb_sumAnswer1;
            CkbSummary[1] = ckb_sumAnswer2;
            CkbSummary[2] = ckb_sumAnswer3;
            CkbSummary[3] = ckb_sumAnswer4;
            CkbSummary[4] = ckb_sumAnswer5;
            CkbSummary[5] = ckb_sumAnswer6;
            CkbSummary[6] = ckb_sumAnswer7;
            CkbSummary[7] = ckb_sumAnswer8;
            CkbSummary[8] = ckb_sumAnswer9;
            CkbSummary[9] = ckb_sumAnswer10;
            RtbSumAnswersToBeSelected[0] = rtb_sumAnswer1;
            RtbSumAnswersToBeSelected[1] = rtb_sumAnswer2;
            RtbSumAnswersToBeSelected[2] = rtb_sumAnswer3;
            RtbSumAnswersToBeSelected[3] = rtb_sumAnswer4;
            RtbSumAnswersToBeSelected[4] = rtb_sumAnswer5;
            RtbSumAnswersToBeSelected[5] = rtb_sumAnswer6;
            RtbSumAnswersToBeSelected[6] = rtb_sumAnswer7;
            RtbSumAnswersToBeSelected[7] = rtb_sumAnswer8;
            RtbSumAnswersToBeSelected[8] = rtb_sumAnswer9;
            RtbSumAnswersToBeSelected[9] = rtb_sumAnswer10;
            // All ten summary choices share one TextChanged handler and one CheckedChanged
            // handler, in the same way as the reading answers.
            for (int i = 0; i < 10; i++)
            {
                RtbSumAnswersToBeSelected[i].TextChanged += new EventHandler(RtbAnswers_TextChanged);
                CkbSummary[i].CheckedChanged += new EventHandler(CkbSummary_CheckedChanged);
            }
            
            CkbSummarySelected[0] = ckb_SumSelected1;
            CkbSummarySelected[1] = ckb_SumSelected2;
            CkbSummarySelected[2] = ckb_SumSelected3;
            CkbSummarySelected[3] = ckb_SumSelected4;
            CkbSummarySelected[4] = ckb_SumSelected5;
            RtbSumSelected[0] = rtb_SumSelected1;
            RtbSumSelected[1] = rtb_SumSelected2;
            RtbSumSelected[2] = rtb_SumSelected3;
            RtbSumSelected[3] = rtb_SumSelected4;
            RtbSumSelected[4] = rtb_SumSelected5;
            // The five selected-summary slots also respond to Click, which is how a filled slot is
            // picked.
            for(int i=0;i<5;i++)
            {
                RtbSumSelected[i].Click+=new EventHandler(RtbSumSelected_Click);
                RtbSumSelected[i].TextChanged+=new EventHandler(RtbAnswers_TextChanged);
                CkbSummarySelected[i].CheckedChanged+=new EventHandler(CkbSummarySelected_CheckedChanged);
            }
            // The question boxes share the same TextChanged handler as the answer boxes.
            rtb_question.TextChanged+=new EventHandler(RtbAnswers_TextChanged);
            rtb_sumQuestion.TextChanged+=new EventHandler(RtbAnswers_TextChanged);
            // The index is the group number times ten plus the test number: reading 1 to 10,
            // listening 11 to 20, speaking 21 to 30, writing 31 to 40, review 41 to 50 and answer
            // 51 to 60. For example, btn_LoadSpeaking03 is at 20 + 3 = 23.
            BtnLoadTest[1] = btn_LoadReading01;
            BtnLoadTest[2] = btn_LoadReading02;
            BtnLoadTest[3] = btn_LoadReading03;
            BtnLoadTest[4] = btn_LoadReading04;
            BtnLoadTest[5] = btn_LoadReading05;
            BtnLoadTest[6] = btn_LoadReading06;
            BtnLoadTest[7] = btn_LoadReading07;
            BtnLoadTest[8] = btn_LoadReading08;
            BtnLoadTest[9] = btn_LoadReading09;
            BtnLoadTest[10] = btn_LoadReading10;
            BtnLoadTest[11] = btn_LoadListening01;
            BtnLoadTest[12] = btn_LoadListening02;
            BtnLoadTest[13] = btn_LoadListening03;
            BtnLoadTest[14] = btn_LoadListening04;
            BtnLoadTest[15] = btn_LoadListening05;
            BtnLoadTest[16] = btn_LoadListening06;
            BtnLoadTest[17] = btn_LoadListening07;
            BtnLoadTest[18] = btn_LoadListening08;
            BtnLoadTest[19] = btn_LoadListening09;
            BtnLoadTest[20] = btn_LoadListening10;
            BtnLoadTest[21] = btn_LoadSpeaking01;
            BtnLoadTest[22] = btn_LoadSpeaking02;
            BtnLoadTest[23] = btn_LoadSpeaking03;
            BtnLoadTest[24] = btn_LoadSpeaking04;
            BtnLoadTest[25] = btn_LoadSpeaking05;
            BtnLoadTest[26] = btn_LoadSpeaking06;
            BtnLoadTest[27] = btn_LoadSpeaking07;
            BtnLoadTest[28] = btn_LoadSpeaking08;
            BtnLoadTest[29] = btn_LoadSpeaking09;
            BtnLoadTest[30] = btn_LoadSpeaking10;
            BtnLoadTest[31] = btn_LoadWriting01;
            BtnLoadTest[32] = btn_LoadWriting02;
            BtnLoadTest[33] = btn_LoadWriting03;
            BtnLoadTest[34] = btn_LoadWriting04;
            BtnLoadTest[35] = btn_LoadWriting05;
            BtnLoadTest[36] = btn_LoadWriting06;
            BtnLoadTest[37] = btn_LoadWriting07;
            BtnLoadTest[38] = btn_LoadWriting08;
            BtnLoadTest[39] = btn_LoadWriting09;
            BtnLoadTest[40] = btn_LoadWriting10;
            BtnLoadTest[41] = btn_Review01;
            BtnLoadTest[42] = btn_Review02;
            BtnLoadTest[43] = btn_Review03;
            BtnLoadTest[44] = btn_Review04;
            BtnLoadTest[45] = btn_Review05;
            BtnLoadTest[46] = btn_Review06;
            BtnLoadTest[47] = btn_Review07;
            BtnLoadTest[48] = btn_Review08;
            BtnLoadTest[49] = btn_Review09;
            BtnLoadTest[50] = btn_Review10;
            BtnLoadTest[51] = btn_Answer01;
            BtnLoadTest[52] = btn_Answer02;
            BtnLoadTest[53] = btn_Answer03;
            BtnLoadTest[54] = btn_Answer04;
            BtnLoadTest[55] = btn_Answer05;
            BtnLoadTest[56] = btn_Answer06;
            BtnLoadTest[57] = btn_Answer07;
            BtnLoadTest[58] = btn_Answer08;
            BtnLoadTest[59] = btn_Answer09;
            BtnLoadTest[60] = btn_Answer10;
        }

        /// <summary>
        /// Builds the passage text from the lyric file. Consecutive lines are joined into one
        /// LinkLabel, and each line becomes its own link region carrying that line's time as a
        /// string. The method clears flp_passage first, so only the labels added here remain.
        /// </summary>
        private void loadLRC(string lrcPath)
        {
            LyricsReader lyrics = new LyricsReader();
            lyrics.ReadLRCFile(lrcPath);
            int pos = 0;
            // At most 32 labels are made; if lines are still left after the 32nd label, the loop
            // ends and those lines are not shown.
            LinkLabel[] lnk_lrc = new LinkLabel[32];            
            int i = 0;
            int m = 0;
            flp_passage.Controls.Clear();
            while(i<32)
            {
                lnk_lrc[i] = new LinkLabel();
                lnk_lrc[i].AutoSize = true;
                // Font and LinkBehavior are copied from lnk_passage so that the generated labels
                // look like the designer's passage label.
                lnk_lrc[i].Font = lnk_passage.Font;
                lnk_lrc[i].LinkBehavior = lnk_passage.LinkBehavior;             
                // Every generated label shares linkLabel_Click, which reads the time stored in the
                // clicked link.
                lnk_lrc[i].LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_Click);
                int j = 0;
                // Link ranges are offsets into this label's own Text, so pos starts again at 0 for
                // each new label.
                pos = 0;               
                while(m<lyrics.LrcList.Count)
                {
                    j++;
                    LyricsReader.Lrc line = (LyricsReader.Lrc)lyrics.LrcList[m];
                    string strSentence = line.sText;
                    int len = 0;
                    // A line ending in the break marker has the marker removed and two CRLF pairs
                    // appended, and its link length includes those 4 characters. For example,
                    // "Hello<BR>" becomes "Hello" of length 5, the label gains "Hello\r\n\r\n" and
                    // len is 9. Trailing spaces after the marker stay in the text and are counted,
                    // so the link still matches the appended text.
                    if (strSentence.TrimEnd().EndsWith("<BR>"))
                    {
                        
                        strSentence = strSentence.Replace("<BR>", "");
                        len = strSentence.Length + 4;
                        lnk_lrc[i].Text = lnk_lrc[i].Text + strSentence + "\r\n\r\n";
                    }
                    else
                    {
                        len = strSentence.Length;
                        lnk_lrc[i].Text = lnk_lrc[i].Text + strSentence;
                    }
                    // The link covers [pos, pos+len) in the label text and carries the line time
                    // as its LinkData string.
                    lnk_lrc[i].Links.Add(pos, len, line.iTime.ToString());
                    pos += len;
                    // After the last line the label is added and m moves past the end, which makes
                    // the check after the inner loop return.
                    if (m == lyrics.LrcList.Count - 1)//last sentence
                    {
                        flp_passage.Controls.Add(lnk_lrc[i]);
                        m++;
                        break;
                    }
                    else if (j == 31 || line.sText.Trim().Equals(""))
                    {
                        flp_passage.Controls.Add(lnk_lrc[i]);
                        m++;
                        break;
                    }
                    else
                    {
                        m++;
                    }
                }
                // Stops once the last line has been added. Without this check the outer loop
                // would keep creating empty labels until all 32 slots were used.
                if (m >= lyrics.LrcList.Count)
                    return;
                i++;
            }
        }
        /// <summary>
        /// Seeks the player to the time stored in the clicked link by loadLRC, then starts
        /// Timer_Listening. Convert.ToInt32 parses the string, and it returns 0 when LinkData is
        /// not a string.
        /// </summary>
        private void linkLabel_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel lnk = (LinkLabel)sender;
            // Marking the link as visited makes the label draw that sentence in its visited-link
            // colour.
            lnk.Links[lnk.Links.IndexOf(e.Link)].Visited = true;  
            string str = e.Link.LinkData as string;
            MP3Player.SetPlayTime(Convert.ToInt32(str));
            Timer_Listening.Start();
        }
        
        /// <summary>
        /// Stops playback only; the timers keep running, and any exception from the player is shown
        /// in a message box instead of being thrown.
        /// </summary>
        private void btn_stop_Click(object sender, EventArgs e)
        {
            try
            {
                MP3Player.StopT();
            }
            catch { MessageBox.Show("stop出错错误!"); }
        }
        /// <summary>
        /// Starts playback, applies the volume slider's value as a string after play, and starts
        /// Timer_Listening. A failure in any of these steps skips the remaining ones and shows a
        /// message box.
        /// </summary>
        private void btn_play_Click(object sender, EventArgs e)
        {
            try
            {
                MP3Player.play();
                MP3Player.SetVolume(tb_sound.Value.ToString());
                Timer_Listening.Start();
            }
            catch { MessageBox.Show("play出错错误!"); }
        }
        
        /// <summary>
        /// Toggles between paused and running, flipping IsPause on each click. Pausing stops both
        /// the listening and speaking timers, and resuming calls play again, reapplies the slider
        /// volume and restarts both timers. The button image is swapped each time so it shows the
        /// action the next click will take.
        /// </summary>
        private void btn_pause_Click(object sender, EventArgs e)
        {
            if (!IsPause)
            {
                IsPause = true;
                MP3Player.Puase();
                Timer_Listening.Stop();
                Timer_Speaking.Stop();
                btn_pause.BackgroundImage = System.Drawing.Image.FromFile("Tests" + '/' + "Direction" + '/' + "resume.jpg");
            }
            else
            {
                IsPause = false;           
                MP3Player.play();
                MP3Player.SetVolume(tb_sound.Value.ToString());
                Timer_Listening.Start();
                Timer_Speaking.Start();
                btn_pause.BackgroundImage = System.Drawing.Image.FromFile("Tests" + '/' + "Direction" + '/' + "pause.jpg");
            }
        }
    }
}
