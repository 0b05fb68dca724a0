/*
 * Declares the fields of a Windows Forms test window derived from TestBaseForm: many tab pages,
 * tab controls, text boxes, check boxes, buttons, timers and grids whose names mark reading,
 * listening, speaking, writing, set-selection and answer areas, followed by the state a test
 * session works with. The fields only declare the controls, so each stays null until something
 * creates and assigns it. Dispose releases the components container first and then hands off to
 * the base form. The trailing fields hold the current section, the passages, one question set, the
 * prompt and picture arrays, a recorder and a reference to the last selected text box, all
 * readable by any method of the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


using TPO.Media;
using TPO.Quiz;
using TPO.Utility;

namespace TPO.UI
{
	/// <summary>
	/// 测试总窗口界面
	/// </summary>
    public partial class MainForm : TestBaseForm
    {
        /// <summary>
        /// Typed as a standard OpenFileDialog; nothing in this class body sets its filter or shows
        /// it, so what it accepts depends on how it is configured where it is created.
        /// </summary>
        private OpenFileDialog openMp3File;
        /// <summary>
        /// With the System.Windows.Forms using directive in scope, Timer here and in the other
        /// timer fields is the Windows Forms timer, whose Tick runs on the UI thread, so tick
        /// handlers can touch these controls without marshalling.
        /// </summary>
        private Timer Timer_Listening;
        /// <summary>
        /// One of seven TabControl fields in this class; a TabControl shows one page at a time,
        /// chosen through SelectedTab or SelectedIndex, which lets a single form carry every
        /// section and switch between them.
        /// </summary>
        private TabControl tabf_test;
        private TabPage tab_Speaking;
        private TabPage tab_Writing;
        private TabPage tab_CoverForm;
        private TabControl tabf_tposelection;
        private TabPage tab_Reading;
        private Button btn_ShowText;
        private TabControl tabf_Reading;
        private TabPage rtab_NormalQuestion;
        private Label lbl_readingIndication;
        private RichTextBox rtb_Passage;
        private FlowLayoutPanel flowLayoutPanel1;
        private RichTextBox rtb_question;
        private TableLayoutPanel tlp_answers;
        /// <summary>
        /// Eight RichTextBox fields lettered A to H pair with the eight CheckBox fields lettered A
        /// to H; their declaration order is mixed, which has no runtime effect, so anything that
        /// walks the options in letter order has to name them explicitly.
        /// </summary>
        private RichTextBox rtb_answerE;
        private RichTextBox rtb_answerD;
        private RichTextBox rtb_answerC;
        private RichTextBox rtb_answerB;
        private CheckBox ckb_A;
        private CheckBox ckb_B;
        private CheckBox ckb_C;
        private CheckBox ckb_D;
        private CheckBox ckb_E;
        private RichTextBox rtb_answerA;
        private CheckBox ckb_F;
        private CheckBox ckb_G;
        private CheckBox ckb_H;
        private RichTextBox rtb_answerF;
        private RichTextBox rtb_answerG;
        private RichTextBox rtb_answerH;
        private TabPage rtab_SumQuestion;
        private FlowLayoutPanel flowLayoutPanel2;
        private RichTextBox rtb_sumPassage;
        private RichTextBox rtb_sumQuestion;
        private TableLayoutPanel tlp_sumAnswers;
        /// <summary>
        /// Five RichTextBox and five CheckBox fields numbered 1 to 5 form one group, and the
        /// rtb_sumAnswer and ckb_sumAnswer fields after it form a second group of ten pairs
        /// numbered 1 to 10, so the two groups differ in size, five against ten.
        /// </summary>
        private RichTextBox rtb_SumSelected5;
        private RichTextBox rtb_SumSelected1;
        private RichTextBox rtb_SumSelected2;
        private RichTextBox rtb_SumSelected3;
        private RichTextBox rtb_SumSelected4;
        private CheckBox ckb_SumSelected1;
        private CheckBox ckb_SumSelected2;
        private CheckBox ckb_SumSelected3;
        private CheckBox ckb_SumSelected4;
        private CheckBox ckb_SumSelected5;
        private TableLayoutPanel tlp_Summary;
        private RichTextBox rtb_sumAnswer5;
        private RichTextBox rtb_sumAnswer1;
        private RichTextBox rtb_sumAnswer2;
        private RichTextBox rtb_sumAnswer3;
        private RichTextBox rtb_sumAnswer4;
        private CheckBox ckb_sumAnswer1;
        private CheckBox ckb_sumAnswer2;
        private CheckBox ckb_sumAnswer3;
        private CheckBox ckb_sumAnswer4;
        private CheckBox ckb_sumAnswer5;
        private CheckBox ckb_sumAnswer6;
        private RichTextBox rtb_sumAnswer6;
        private CheckBox ckb_sumAnswer7;
        private CheckBox ckb_sumAnswer8;
        private RichTextBox rtb_sumAnswer7;
        private RichTextBox rtb_sumAnswer8;
        private CheckBox ckb_sumAnswer9;
        private CheckBox ckb_sumAnswer10;
        private RichTextBox rtb_sumAnswer9;
        private RichTextBox rtb_sumAnswer10;
        private TabPage rtab_Review;
        /// <summary>
        /// One of three DataGridView fields, the others being dgv_readinganswers and
        /// dgv_listeninganswers; each is a separate grid, so rows added to one do not appear in the
        /// others.
        /// </summary>
        private DataGridView dgv_readingReview;
        private TabPage rtab_Direction;
        private TabPage TPO10;
        /// <summary>
        /// Ten numbered sets, 01 to 10, each get a review button, an answer button, four load
        /// buttons and a label, giving 10 + 10 + 40 + 10 = 60 fields; the two-digit suffix is the
        /// only thing in these declarations that ties a control to its set, since declaration order
        /// runs from 10 down to 01.
        /// </summary>
        private Button btn_Review10;
        private Button btn_Review09;
        private Button btn_Review08;
        private Button btn_Review07;
        private Button btn_Review06;
        private Button btn_Review05;
        private Button btn_Review04;
        private Button btn_Review03;
        private Button btn_Review02;
        private Button btn_Review01;
        private Button btn_Answer10;
        private Button btn_Answer09;
        private Button btn_Answer08;
        private Button btn_Answer07;
        private Button btn_Answer06;
        private Button btn_Answer05;
        private Button btn_Answer04;
        private Button btn_Answer03;
        private Button btn_Answer02;
        private Button btn_Answer01;
        private Button btn_LoadSpeaking10;
        private Button btn_LoadWriting10;
        private Button btn_LoadListening10;
        private Button btn_LoadReading10;
        private Button btn_LoadSpeaking09;
        private Button btn_LoadWriting09;
        private Button btn_LoadListening09;
        private Button btn_LoadReading09;
        private Button btn_LoadSpeaking08;
        private Button btn_LoadWriting08;
        private Button btn_LoadListening08;
        private Button btn_LoadReading08;
        private Button btn_LoadSpeaking07;
        private Button btn_LoadWriting07;
        private Button btn_LoadListening07;
        private Button btn_LoadReading07;
        private Button btn_LoadSpeaking06;
        private Button btn_LoadWriting06;
        private Button btn_LoadListening06;
        private Button btn_LoadReading06;
        private Button btn_LoadSpeaking05;
        private Button btn_LoadWriting05;
        private Button btn_LoadListening05;
        private Button btn_LoadReading05;
        private Button btn_LoadSpeaking04;
        private Button btn_LoadWriting04;
        private Button btn_LoadListening04;
        private Button btn_LoadReading04;
        private Button btn_LoadSpeaking03;
        private Button btn_LoadWriting03;
        private Button btn_LoadListening03;
        private Button btn_LoadReading03;
        private Button btn_LoadSpeaking02;
        private Button btn_LoadWriting02;
        private Button btn_LoadListening02;
        private Button btn_LoadReading02;
        private Button btn_LoadSpeaking01;
        private Button btn_LoadWriting01;
        private Button btn_LoadListening01;
        private Button btn_LoadReading01;
        /// <summary>
        /// Ten labels numbered 1 to 10 in mixed order, matching the ten set numbers used by the
        /// review, answer and load buttons above.
        /// </summary>
        private Label lbl_top5;
        private Label lbl_top8;
        private Label lbl_top10;
        private Label lbl_top9;
        private Label lbl_top7;
        private Label lbl_top6;
        private Label lbl_top4;
        private Label lbl_top3;
        private Label lbl_top2;
        private Label lbl_top1;
        private TabPage tab_Listening;
        private TabControl tabf_Listening;
        private TabPage ltab_Direction1;
        private TabPage ltab_Materials;
        private SplitContainer l_splitContainer;
        private PictureBox pb_ListenScene;
        private TrackBar tb_currentpos;
        private Label PlayFileName;
        private FlowLayoutPanel flp_passage;
        private LinkLabel lnk_passage;
        private TabPage ltab_Question;
        private TabPage ltab_Direction2;
        private PictureBox pictureBox1;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Second group of eight lettered answer boxes and check boxes, A to H, kept apart from the
        /// first group by the l prefix, so the two groups can hold different text and checked
        /// states at the same time.
        /// </summary>
        private RichTextBox lrtb_answerE;
        private RichTextBox lrtb_answerD;
        private RichTextBox lrtb_answerC;
        private RichTextBox lrtb_answerB;
        private CheckBox lckb_A;
        private CheckBox lckb_B;
        private CheckBox lckb_C;
        private CheckBox lckb_D;
        private CheckBox lckb_E;
        private RichTextBox lrtb_answerA;
        private CheckBox lckb_F;
        private CheckBox lckb_G;
        private CheckBox lckb_H;
        private RichTextBox lrtb_answerF;
        private RichTextBox lrtb_answerG;
        private RichTextBox lrtb_answerH;
        private RichTextBox lrtb_question;
        private TabPage lTableQuestion;
        private TableLayoutPanel ltlp_table;
        /// <summary>
        /// Forty-five check boxes named by a row digit 1 to 9 and then a column digit 1 to 5 form a
        /// 9 by 5 grid that matches the nine row boxes and five column boxes declared after them;
        /// for example lckbTable73 is row 7, column 3.
        /// </summary>
        private CheckBox lckbTable11;
        private CheckBox lckbTable12;
        private CheckBox lckbTable13;
        private CheckBox lckbTable14;
        private CheckBox lckbTable15;
        private CheckBox lckbTable25;
        private CheckBox lckbTable24;
        private CheckBox lckbTable23;
        private CheckBox lckbTable22;
        private CheckBox lckbTable21;
        private CheckBox lckbTable32;
        private CheckBox lckbTable33;
        private CheckBox lckbTable34;
        private CheckBox lckbTable35;
        private CheckBox lckbTable43;
        private CheckBox lckbTable41;
        private CheckBox lckbTable31;
        private CheckBox lckbTable42;
        private CheckBox lckbTable44;
        private CheckBox lckbTable45;
        private CheckBox lckbTable55;
        private CheckBox lckbTable54;
        private CheckBox lckbTable53;
        private CheckBox lckbTable52;
        private CheckBox lckbTable51;
        private CheckBox lckbTable61;
        private CheckBox lckbTable62;
        private CheckBox lckbTable63;
        private CheckBox lckbTable64;
        private CheckBox lckbTable65;
        private CheckBox lckbTable71;
        private CheckBox lckbTable72;
        private CheckBox lckbTable73;
        private CheckBox lckbTable74;
        private CheckBox lckbTable75;
        private CheckBox lckbTable85;
        private CheckBox lckbTable84;
        private CheckBox lckbTable83;
        private CheckBox lckbTable82;
        private CheckBox lckbTable81;
        private CheckBox lckbTable91;
        private CheckBox lckbTable92;
        private CheckBox lckbTable93;
        private CheckBox lckbTable94;
        private CheckBox lckbTable95;
        /// <summary>
        /// Five column-heading boxes and nine row-heading boxes, one for each column and each row
        /// digit used in the check box names above.
        /// </summary>
        private RichTextBox lrtbTableCol1;
        private RichTextBox lrtbTableCol2;
        private RichTextBox lrtbTableCol3;
        private RichTextBox lrtbTableCol4;
        private RichTextBox lrtbTableCol5;
        private RichTextBox lrtbTableRow1;
        private RichTextBox lrtbTableRow2;
        private RichTextBox lrtbTableRow3;
        private RichTextBox lrtbTableRow4;
        private RichTextBox lrtbTableRow5;
        private RichTextBox lrtbTableRow6;
        private RichTextBox lrtbTableRow7;
        private RichTextBox lrtbTableRow8;
        private RichTextBox lrtbTableRow9;
        private RichTextBox lrtbTableQuestion;
        private PictureBox pictureBox2;
        /// <summary>
        /// Four Timer fields are declared in all, Timer_Listening, flash_timer, Timer_Speaking and
        /// Timer_reading; each has its own Interval and Enabled state, so starting or stopping one
        /// leaves the others running as they were.
        /// </summary>
        private Timer flash_timer;
        private TabControl tabf_speaking;
        private TabPage sDirection;
        private PictureBox pictureBox3;
        private TabPage sNormalQuestions;
        private RichTextBox srtb_introduction;
        private PictureBox pb_speakingScene;
        private Timer Timer_Speaking;
        private TabControl tabf_writing;
        private TabPage wDirection;
        private PictureBox pictureBox4;
        private TabPage wSpeakingPassage;
        private TabPage wWriting2;
        private TabPage wReading;
        private RichTextBox wrtb_reading;
        private RichTextBox wrtb_writing1;
        private RichTextBox wrtb_writing2;
        private RichTextBox wrtbQuestion2;
        private Panel wpanel;
        private Button wbtn_cut;
        private Button wbtn_undo;
        private Button wbtn_paste;
        private Button wbtn_redo;
        private Button wbtn_wordcount;
        private Label wlbl_wordcount;
        private Panel panel1;
        private TabPage lMaterials1;
        private PictureBox pb_ListenScene1;
        private TrackBar tb_currentpos1;
        private CheckBox ckb_viewSpeakingText;
        private Label lbl_testingSection;
        private TableLayoutPanel tableLayoutPanel3;
        private Button btn_LastPage;
        private Button btn_NexPage;
        private Label srtb_timer;
        private Label srtb_timeindicator;
        private PictureBox pb_writingScene;
        private Label lbl_writeDirection;
        private TrackBar wtb_speak;
        /// <summary>
        /// Three ProgressBar fields, pb_currentpos, pb_currentpos1 and wpb_speak, share name stems
        /// with the three TrackBar fields tb_currentpos, tb_currentpos1 and wtb_speak; a
        /// ProgressBar only displays a value, while a TrackBar also lets the user drag it.
        /// </summary>
        private ProgressBar pb_currentpos;
        private ProgressBar pb_currentpos1;
        private ProgressBar wpb_speak;
        /// <summary>
        /// Windows Forms lets only one RadioButton in the same parent container be checked at a
        /// time, so if these two share a parent, checking one clears the other without extra code.
        /// </summary>
        private RadioButton rb_PracticeMode;
        private RadioButton rb_TestMode;
        private PictureBox pictureBox5;
        private Label label1;
        private Label lbl_rightAnswered;
        private PictureBox pb_rightAnswered;
        private Label lbl_wrongAnswered;
        private PictureBox pb_wrongAnswered;
        private Label lbl_scoreReport;
        private CheckBox ckb_ShowAnswer;
        private Label llbl_rightAnswer;
        private Button btn_pause;
        private ProgressBar spb;
        private Button btn_QUITapp;
        private ImageList bgimagelist;
        private TabPage tabPage1;
        private TabControl tabf_answer;
        private TabPage tab_readinganswer;
        private TabPage tab_listeninganswers;
        private Label lbl_readingscorereport;
        private Label label3;
        private PictureBox pictureBox6;
        private Label label4;
        private PictureBox pictureBox7;
        private Label label5;
        private PictureBox pictureBox8;
        private DataGridView dgv_readinganswers;
        private Label lbl_listeningScorereport;
        private Label label7;
        private PictureBox pictureBox9;
        private Label label8;
        private PictureBox pictureBox10;
        private Label label9;
        private PictureBox pictureBox11;
        private TabPage tab_speakinganswers;
        private TabPage tab_writinganswers;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        /// <summary>
        /// Six Button fields and the six Label fields label10 to label15 before them are numbered
        /// alike, one per speaking answer.
        /// </summary>
        private Button btn_speakinganswer1;
        private Button btn_speakinganswer2;
        private Button btn_speakinganswer3;
        private Button btn_speakinganswer4;
        private Button btn_speakinganswer5;
        private Button btn_speakinganswer6;
        private RadioButton rtb_writing2;
        private RadioButton rtb_writing1;
        private RichTextBox rtb_writinganswers;
        private DataGridView dgv_listeninganswers;
        private Label label2;
        private Label label16;
        private Label lbl_tableAnswer;
        private Button btn_showexplanation;
        private Button btn_showtranslation;
        private Button bn_readText;
        private TrackBar tb_reading;
        private Button btn_stopReading;
        private Timer Timer_reading;

        /// <summary>
        /// Owning container for non-control components such as timers and image lists. The Dispose
        /// override below relies on it being either null or fully populated.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Runs with disposing true when called through Dispose(), and with disposing false from
        /// the finalizer; only the true path may touch other managed objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On the finalizer path the container may already have been finalized, so it is left
            // alone; the null check covers a form created without any container components, where
            // calling Dispose would throw a NullReferenceException.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Called on both paths so the base form still releases its window handle and child
            // controls; leaving it out would keep those alive after the form is closed.
            base.Dispose(disposing);
        }

        private MP3Record MP3Recorder;           //录音用
        /// <summary>
        /// As a DateTime it holds a point in time, not a length of time, so any remaining time has
        /// to be worked out by comparing it against the current clock.
        /// </summary>
        private DateTime TimeLimitation;              //发言时间
        private TestingSection TestSection;         //测试的块
        //阅读
        private TPOPassage RMaterial;          //阅读材料
        /// <summary>
        /// The only question-set field in the class; no separate one is declared for the listening
        /// material, so reading and listening code that uses this field works with the same object.
        /// </summary>
        private TPOQuestions TestQuestions;        //测试题目
        //听力
        private TPOPassage LMaterial;          //听力材料
        //口语
        private string[] SpeakingQuestions;         //口语问题 
        /// <summary>
        /// Like the other string arrays here, it has no initializer and is null until assigned, so
        /// reading Length or indexing before assignment throws.
        /// </summary>
        private string[] SReadingMaterials;	  //阅读材料
        private string[] WritingQuestions;    //两道写作问题
        private string[] SPicturePaths;        //图片路径
        private string[] SPictureTimeLines;    //图片的时间线
        /// <summary>
        /// Holds a reference to a RichTextBox, not a copy, and starts as null, so code that reads
        /// it must handle the case where nothing has been selected yet.
        /// </summary>
        private RichTextBox RtbPreviousSelected;  //前一个被选中的文本框，用于摘要题的处理上
    }
}
