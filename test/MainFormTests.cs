/*
 * Drives one real MainForm per test on sample test 1, reaching its private fields and handlers
 * through reflection and acting on them by raising Click events and calling timer handlers
 * directly. The constructor sets the working folder, switches on the static activation flags,
 * names the user and deletes all saved answers; Dispose resets the form and turns the flags off
 * again. Modal message boxes are answered by a polling timer while the blocking action runs.
 * Parallel runs are disabled because every test shares those statics, the current directory and
 * the users folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TPO.Common;
using TPO.Quiz;
using TPO.UI;
using TPO.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TPO.Tests
{
    /// <summary>
    /// Each task of the program, driven through the real MainForm and its own handlers on sample
    /// test 1. The activation statics are set here, as only a test may set them.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Instance members of any visibility; static members are not found with these flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly MainForm form;
        /// <summary>
        /// Folder of test 1's saved answers for the user named in the constructor; the tests read
        /// Reading1.txt, Listening.txt and write1.txt from it.
        /// </summary>
        readonly string user;

        public MainFormTests()
        {
            // Relative paths such as "users" below then resolve against the folder of the test
            // assembly.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // Both flags must be on for test 1 to load; they are static, so Dispose switches them
            // off for the next test.
            TestBaseForm.ISACTIVED = true;
            ConstantValues.TPOACTIVED[1] = true;
            TestBaseForm.USERNAME = "tester";
            user = Path.Combine(Application.StartupPath, "users", "tester", "1");
            // Deleting the whole users tree starts each test with no saved answers from earlier
            // tests.
            if (Directory.Exists("users"))
                Directory.Delete("users", true);
            form = new MainForm();
            // Showing the form and pumping messages creates its handles; without a shown parent,
            // Control.Visible reads false and the visibility asserts would fail.
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Runs MainForm's InitialParas while the form is still alive, before it is disposed.
            Invoke("InitialParas");
            form.Dispose();
            ConstantValues.TPOACTIVED[1] = false;
            TestBaseForm.ISACTIVED = false;
        }

        T Get<T>(string name)
        {
            // Walks from MainForm up its base types, as GetField with these flags does not return
            // private fields declared on a base type; the first type that declares the name wins.
            for (Type t = typeof(MainForm); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                    return (T)f.GetValue(form);
            }
            // A misspelt name fails the test here instead of yielding null.
            throw new MissingFieldException(name);
        }

        object Invoke(string method, params object[] args)
        {
            // Searches only MainForm's own methods; GetMethod returns null for an unknown name, so
            // the call then fails with NullReferenceException.
            return typeof(MainForm).GetMethod(method, Any).Invoke(form, args);
        }

        void Tick(string timer)
        {
            // Timer handlers take (sender, EventArgs); calling one directly runs a single tick
            // without waiting for the interval.
            Invoke(timer, null, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the control's Click as a user's click does, through the handlers wired to it.
        /// </summary>
        void Click(string control)
        {
            // OnClick is protected, hence reflection; unlike PerformClick it works for labels,
            // rich text boxes and picture boxes. DoEvents lets the messages the handlers post
            // settle.
            typeof(Control).GetMethod("OnClick", Any).Invoke(Get<Control>(control), new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Runs an action that opens a modal message box and presses the box's button named.
        /// </summary>
        static void Answering(string button, Action action)
        {
            // The message box blocks inside action, but this WinForms timer ticks on the same
            // thread's message loop while the box runs, so every 100 ms it can find the box and
            // press its button.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToArray copies the open-form list first, because pressing a button closes a box
                // and changes Application.OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    Button b = All(box).OfType<Button>().FirstOrDefault(x => x.Text == button);
                    if (b != null)
                        b.PerformClick();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); }
        }

        static Control[] All(Control c)
        {
            // Flattens the control tree depth-first, each parent before its children.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))).ToArray();
        }

        /// <summary>
        /// Cuts a running countdown down to two seconds.
        /// </summary>
        void Shorten()
        {
            Label clock = Get<Label>("lbl_timeremain");
            // Ordinal order fits the fixed "mm:ss" form: "01:30" is greater than "00:02" and is
            // cut, while "00:01" is left alone.
            if (string.CompareOrdinal(clock.Text, "00:02") > 0)
                clock.Text = "00:02";
        }

        TabPage Page(string tabs)
        {
            return Get<TabControl>(tabs).SelectedTab;
        }

        /// <summary>
        /// Loads reading in test mode and answers B to question 1.
        /// </summary>
        void AnswerFirstReadingQuestion()
        {
            Get<RadioButton>("rb_TestMode").Checked = true;
            // The two Continue clicks step through to question 1, where ckb_B is choice B.
            Click("btn_LoadReading01");
            Click("btn_continue");
            Click("btn_continue");
            Get<CheckBox>("ckb_B").Checked = true;
        }

        [Fact]
        public void StartsOnTheCoverPageWithTenTests()
        {
            Assert.Same(Get<TabPage>("tab_CoverForm"), Page("tabf_test"));
            Assert.Equal("TPO 10", Get<Label>("lbl_top10").Text);
            Assert.True(Get<Button>("btn_LoadReading10").Visible);
            Assert.True(Get<RadioButton>("rb_PracticeMode").Checked);
        }

        [Fact]
        public void PageButtonsRelabelTheCoverWithinTests1To27()
        {
            // Each Next Page moves the cover by ten tests: 1–10, then 11–20, then 21–27. The third
            // click leaves it on 21–27, where slot 8 has no test and is hidden; Last Page then
            // returns to 11–20.
            Click("btn_NexPage");
            Assert.Equal("TPO 11", Get<Label>("lbl_top1").Text);
            Click("btn_NexPage");
            Click("btn_NexPage");
            Assert.Equal("TPO 27", Get<Label>("lbl_top7").Text);
            Assert.False(Get<Button>("btn_LoadReading08").Visible);
            Click("btn_LastPage");
            Assert.Equal("TPO 20", Get<Label>("lbl_top10").Text);
            Assert.True(Get<Button>("btn_Answer10").Visible);
        }

        [Fact]
        public void AnInactiveTestIsRefusedAndRegistrationRefusesACode()
        {
            // With test 1 inactive, loading shows a box (answered OK) and stays on the cover with
            // no test number set; a RegisterForm is left open.
            ConstantValues.TPOACTIVED[1] = false;
            Answering("OK", () => Click("btn_LoadReading01"));
            Assert.Same(Get<TabPage>("tab_CoverForm"), Page("tabf_test"));
            Assert.Equal(0, Get<int>("TPONO"));

            RegisterForm register = Application.OpenForms.OfType<RegisterForm>().Single();
            All(register).OfType<TextBox>().First().Text = "1234-5678";
            All(register).OfType<Button>().First().PerformClick();
            Assert.Contains("refused", string.Join(" ", All(register).OfType<Label>().Select(l => l.Text)));
            // A refused code leaves the test inactive.
            Assert.False(ConstantValues.TPOACTIVED[1]);
            register.Dispose();

            // With the program flag off, loading ends the program, which the test sees as the form
            // no longer being visible.
            TestBaseForm.ISACTIVED = false;
            ConstantValues.TPOACTIVED[1] = true;
            Click("btn_LoadReading01");
            Assert.False(form.Visible);
        }

        [Fact]
        public void ReadingRunsFromItsButtonToASavedAnswer()
        {
            AnswerFirstReadingQuestion();
            Assert.Same(Get<TabPage>("rtab_NormalQuestion"), Page("tabf_Reading"));
            Assert.Contains("◆", Get<RichTextBox>("rtb_Passage").Text);
            // Saved answer files hold one line per question at the index of its number, the answer
            // in characters 30 to 44.
            string saved = File.ReadAllLines(Path.Combine(user, "Reading1.txt"))[1];
            Assert.Equal("B", saved.Substring(30, 15).Trim());

            Click("btn_nextQuestion");
            Assert.Equal("Question 2 of 8", Get<Label>("lbl_questionNO").Text);
            Click("btn_review");
            Assert.Same(Get<TabPage>("rtab_Review"), Page("tabf_Reading"));
            // One review row per reading question; the grid's empty new row is not counted.
            Assert.Equal(8, Get<DataGridView>("dgv_readingReview").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
        }

        [Fact]
        public void ClickingASquarePutsTheWholeInsertSentenceThere()
        {
            AnswerFirstReadingQuestion();
            Click("btn_nextQuestion");
            Click("btn_nextQuestion");
            RichTextBox passage = Get<RichTextBox>("rtb_Passage");
            // Finds the second █; clicking 2 pixels inside its top-left corner lands on that
            // character.
            int second = passage.Text.IndexOf('█', passage.Text.IndexOf('█') + 1);
            System.Drawing.Point at = passage.GetPositionFromCharIndex(second);
            Invoke("rtb_Passage_MouseClick", passage, new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0));

            Assert.True(Get<CheckBox>("ckb_B").Checked);
            Assert.Contains("look like a bird's foot.", passage.Text);
            Assert.Equal(3, passage.Text.Count(c => c == '█'));
        }

        [Fact]
        public void AReadingTableShowsOnlyTheTicksSavedForIt()
        {
            AnswerFirstReadingQuestion();
            // Seven Next clicks reach question 8, the table, and raise a box on the way that is
            // answered OK.
            Answering("OK", () => { for (int i = 1; i < 8; i++) Click("btn_nextQuestion"); });
            CheckBox[][] grid = Get<CheckBox[][]>("LCkbTable");
            grid[0][1].Checked = true;
            // Going back and forth within the same load keeps the tick on the grid.
            Click("btn_preQuestion");
            Click("btn_nextQuestion");
            Assert.True(grid[0][1].Checked);

            Click("btn_mainmenu");
            // The reload reuses the same grid object, so the earlier unsaved tick must have been
            // cleared.
            AnswerFirstReadingQuestion();
            Answering("OK", () => { for (int i = 1; i < 8; i++) Click("btn_nextQuestion"); });
            Assert.Equal("Question 8 of 8", Get<Label>("lbl_questionNO").Text);
            Assert.False(grid[0][1].Checked);
        }

        [Fact]
        public void ASummaryChoiceGoesIntoThePickedSlotAndComesBack()
        {
            AnswerFirstReadingQuestion();
            // Three Next clicks go from question 1 to question 4, the summary.
            for (int i = 0; i < 3; i++)
                Click("btn_nextQuestion");
            Assert.Same(Get<TabPage>("rtab_SumQuestion"), Page("tabf_Reading"));
            Click("rtb_SumSelected1");
            Get<CheckBox>("ckb_sumAnswer2").Checked = true;
            Assert.Equal(Get<RichTextBox>("rtb_sumAnswer2").Text.Trim(), Get<RichTextBox>("rtb_SumSelected1").Text.Trim());

            Answering("OK", () => Click("btn_nextQuestion"));
            // Choice 2 in slot 1 with slots 2 and 3 empty is saved as "B--", '-' marking each
            // empty slot.
            Assert.Equal("B--", File.ReadAllLines(Path.Combine(user, "Reading1.txt"))[4].Substring(30, 15).Trim());
            Click("btn_preQuestion");
            Assert.Equal(Get<RichTextBox>("rtb_sumAnswer2").Text.Trim(), Get<RichTextBox>("rtb_SumSelected1").Text.Trim());
            // A choice already placed in a slot has its check box hidden.
            Assert.False(Get<CheckBox>("ckb_sumAnswer2").Visible);
        }

        [Fact]
        public void SavedReadingAnswersLoadBackIncludingMultipleChoices()
        {
            AnswerFirstReadingQuestion();
            Click("btn_nextQuestion");
            Get<CheckBox>("ckb_A").Checked = true;
            Get<CheckBox>("ckb_C").Checked = true;
            Click("btn_nextQuestion");
            Click("btn_mainmenu");
            Assert.Same(Get<TabPage>("tab_CoverForm"), Page("tabf_test"));

            Get<RadioButton>("rb_PracticeMode").Checked = true;
            // Practice mode with saved answers raises a box, answered OK, and then shows those
            // answers.
            Answering("OK", () => Click("btn_LoadReading01"));
            Click("btn_continue");
            Click("btn_continue");
            Assert.True(Get<CheckBox>("ckb_B").Checked);
            Click("btn_nextQuestion");
            Assert.True(Get<CheckBox>("ckb_A").Checked && Get<CheckBox>("ckb_C").Checked);
        }

        [Fact]
        public void ScoreReportCountsThePartAndTheRunningTotals()
        {
            AnswerFirstReadingQuestion();
            var questions = Get<TPOQuestions>("TestQuestions").Questions.Cast<Question>().ToArray();
            questions[1].UserAnswersStr = "A";
            questions[3].UserAnswersStr = "BCE";

            // Eight questions with the summary worth 2 give 9 possible points.
            Assert.Equal("Right: 1   Wrong: 2   Not answered: 5   Score: 2 of 9   Scaled: 6 of 30", Invoke("scoreReport", 1));
            Invoke("scoreReport", 2);
            // Part 3 reports the sums of parts 1 and 2, here twice part 1's counts: 1+1 right, 2+2
            // wrong, 5+5 unanswered, 2+2 of 9+9 points; the scaled value stays 6 of 30 since the
            // ratio is unchanged.
            Assert.Equal("Right: 2   Wrong: 4   Not answered: 10   Score: 4 of 18   Scaled: 6 of 30", Invoke("scoreReport", 3));
        }

        [Fact]
        public void ListeningPlaysThePassageWithItsTranscriptAndTestModeWantsAnAnswer()
        {
            Get<RadioButton>("rb_TestMode").Checked = true;
            Click("btn_LoadListening01");
            Assert.Same(Get<TabPage>("ltab_Direction1"), Page("tabf_Listening"));
            Click("btn_continue");
            Assert.Contains("passage1", Get<Label>("PlayFileName").Text);
            LinkLabel transcript = Get<FlowLayoutPanel>("flp_passage").Controls.OfType<LinkLabel>().First();
            LinkLabel.Link last = transcript.Links.Cast<LinkLabel.Link>().Last();
            Invoke("linkLabel_Click", transcript, new LinkLabelLinkClickedEventArgs(last));
            Tick("Timer_Listening_Tick");
            // LinkData holds the line's time in milliseconds and the bar counts seconds, so 5000
            // would show as 5.
            Assert.Equal(Convert.ToInt32(last.LinkData) / 1000, Get<TrackBar>("tb_currentpos").Value);
            Assert.NotEqual(0, Get<TrackBar>("tb_currentpos").Value);

            // Seeking to the last transcript line leaves little audio; after 2.2 seconds the next
            // tick has moved on to the question page.
            Thread.Sleep(2200);
            Tick("Timer_Listening_Tick");
            Assert.Same(Get<TabPage>("ltab_Question"), Page("tabf_Listening"));
            SeekToTheEndAndTick();
            // In test mode Back raises a box and stays on question 1.
            Answering("OK", () => Click("btn_preQuestion"));
            Assert.Equal(1, Get<int>("QuestionNO"));

            Get<CheckBox>("lckb_B").Checked = true;
            Click("btn_nextQuestion");
            Tick("Timer_Listening_Tick");
            Assert.True(Get<Button>("btn_preQuestion").Enabled);
            Click("btn_preQuestion");
            Assert.Equal(2, Get<int>("QuestionNO"));
            Assert.Equal("B", File.ReadAllLines(Path.Combine(user, "Listening.txt"))[1].Substring(30, 15).Trim());
        }

        [Fact]
        public void ATranscriptShowsEveryLineOnceAcrossABlankLine()
        {
            string lrc = Path.GetTempFileName();
            File.WriteAllLines(lrc, new[] { "[00:00.00]One", "[00:01.00]", "[00:02.00]Two" });
            // A blank timed line adds no label, and each text line appears once, so the labels
            // join to "OneTwo".
            Invoke("loadLRC", lrc);
            File.Delete(lrc);
            Assert.Equal("OneTwo", string.Concat(Get<FlowLayoutPanel>("flp_passage").Controls.OfType<LinkLabel>().Select(l => l.Text)));
        }

        /// <summary>
        /// Drags the listening position bar to the end of the audio, then lets a second pass.
        /// </summary>
        void SeekToTheEndAndTick()
        {
            TrackBar position = Get<TrackBar>("tb_currentpos");
            // Moving the bar to its maximum and running the scroll handler seeks the audio to its
            // end before the tick.
            position.Value = position.Maximum;
            Invoke("tb_currentpos_Scroll", position, EventArgs.Empty);
            Tick("Timer_Listening_Tick");
        }

        [Fact]
        public void AListeningSortQuestionShowsItsItemsAndSavesTheirOrder()
        {
            Click("btn_LoadListening01");
            Click("btn_continue");
            SeekToTheEndAndTick();
            // Question 32 is loaded directly; a sort question uses the reading summary page with
            // four items and four slots.
            typeof(MainForm).GetField("QuestionNO", Any).SetValue(form, 32);
            form.LoadListeningQA();
            SeekToTheEndAndTick();
            Assert.Same(Get<TabPage>("rtab_SumQuestion"), Page("tabf_Reading"));
            Assert.True(Get<RichTextBox>("rtb_sumAnswer4").Visible && Get<RichTextBox>("rtb_SumSelected4").Visible);

            foreach (char item in "BDCA")
            {
                // Slot k receives "BDCA"[k-1]: slot 1 gets choice 2 (B), slot 2 choice 4 (D), slot
                // 3 choice 3, slot 4 choice 1.
                Click("rtb_SumSelected" + ("BDCA".IndexOf(item) + 1));
                Get<CheckBox>("ckb_sumAnswer" + (item - 'A' + 1)).Checked = true;
            }
            Click("btn_nextQuestion");
            Click("btn_preQuestion");
            string saved = File.ReadAllLines(Path.Combine(user, "Listening.txt"))[32];
            // After the first two fields the line reads the user's order BDCA, then BDCA again and
            // 1, which fits a sort earning its point for the same order.
            Assert.Equal("BDCA BDCA 1", string.Join(" ", saved.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(2)));
        }

        [Fact]
        public void PauseVolumeAndClockButtonsWorkDuringASection()
        {
            Click("btn_LoadListening01");
            Click("btn_continue");
            Click("btn_pause");
            Assert.True(form.IsPause);
            Assert.False(Get<System.Windows.Forms.Timer>("Timer_Listening").Enabled);
            Click("btn_pause");
            Assert.False(form.IsPause);
            Assert.True(Get<System.Windows.Forms.Timer>("Timer_Listening").Enabled);

            // Sound_icon reacts to MouseClick rather than Click, so OnMouseClick is raised.
            typeof(Control).GetMethod("OnMouseClick", Any).Invoke(Get<Control>("Sound_icon"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            Assert.True(Get<TrackBar>("tb_sound").Visible);
            Click("button1");
            Assert.False(Get<Label>("lbl_timeremain").Visible);
            Click("button1");
            Assert.True(Get<Label>("lbl_timeremain").Visible);
        }

        [Fact]
        public void SpeakingRecordsTheFirstAnswer()
        {
            Click("btn_LoadSpeaking01");
            Assert.Same(Get<TabPage>("sDirection"), Page("tabf_speaking"));
            string wav = Path.Combine("users", "tester", "1", "SpeakingAnswer1.wav");
            // Up to 100 rounds of 150 ms; Continue is clicked once at step 1, and after each tick
            // Shorten cuts any countdown to two seconds.
            for (int i = 0; i < 100 && !File.Exists(wav); i++)
            {
                if (Get<int>("CurrentSpeakingStep") == 1 && !Get<bool>("CONTINUECLICKED"))
                    Click("btn_continue");
                Tick("Timer_Speaking_Tick");
                Shorten();
                Thread.Sleep(150);
            }
            // A WAV file starts with the four bytes "RIFF".
            Assert.Equal("RIFF", new string(File.ReadAllText(wav).Take(4).ToArray()));
        }

        [Fact]
        public void WritingSavesTheFirstEssayAndCountsItsWords()
        {
            Click("btn_LoadWriting01");
            Assert.Same(Get<TabPage>("wDirection"), Page("tabf_writing"));
            string essay = Path.Combine(user, "write1.txt");
            RichTextBox box = Get<RichTextBox>("wrtb_writing2");
            // Ticks the shared timer, shortens step 2's countdown and types the essay whenever the
            // box is editable, until write1.txt exists.
            for (int i = 0; i < 100 && !File.Exists(essay); i++)
            {
                Tick("Timer_Speaking_Tick");
                if (Get<int>("CurrentWritingStep") == 2)
                    Shorten();
                if (!box.ReadOnly)
                    box.Text = "Rivers carry sand to sea";
                Thread.Sleep(150);
            }
            Assert.Equal("Rivers carry sand to sea", File.ReadAllText(essay));
            Click("wbtn_wordcount");
            // "Rivers carry sand to sea" has five words.
            Assert.Equal("Words: 5", Get<Label>("wlbl_wordcount").Text);
        }

        [Fact]
        public void ReviewStartsTheTestFromReadingInTestMode()
        {
            Click("btn_Review01");
            Assert.True(Get<RadioButton>("rb_TestMode").Checked);
            Assert.Equal(TestingSection.READING, Get<TestingSection>("TestSection"));
            Assert.Same(Get<TabPage>("rtab_Direction"), Page("tabf_Reading"));
            Assert.Same(Get<TabPage>("tab_Reading"), Page("tabf_test"));
        }

        [Fact]
        public void AnswerShowsTheSavedAnswersScoresAndEssays()
        {
            AnswerFirstReadingQuestion();
            Click("btn_mainmenu");
            // Writes the essay file directly, so the answers page has writing to show.
            File.WriteAllText(Path.Combine(user, "write1.txt"), "First essay");

            Click("btn_Answer01");
            Assert.Same(Get<TabPage>("tabPage1"), Page("tabf_test"));
            var rows = Get<DataGridView>("dgv_readinganswers").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToArray();
            Assert.Equal(8, rows.Length);
            Assert.Equal("B", rows[0].Cells["YourAnswers"].Value);
            // Question 1 answered B is worth 1 of the part's 9 points.
            Assert.StartsWith("Score: 1 of 9", Get<Label>("lbl_readingscorereport").Text);
            Assert.Empty(Get<DataGridView>("dgv_listeninganswers").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow));
            Assert.Equal("First essay", Get<RichTextBox>("rtb_writinganswers").Text);
        }
    }
}
