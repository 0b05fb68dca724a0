/*
 * Tests that TPOQuestions parses <Q> blocks in RTF text into typed questions, that TPOPassage
 * picks the passage half and the marks for one question, and that a question's saved answer string
 * turns into picks and a score by kind. Inputs are built inline; the listening test also writes an
 * XML file of MP3 names and deletes it in finally.
 */
using System.IO;
using System.Linq;
using TPO.Common;
using TPO.Quiz;
using TPO.Utility;
using Xunit;

namespace TPO.Tests
{
    /// <summary>
    /// Parsing of the &lt;Q&gt; markup into questions.
    /// </summary>
    public class QuestionParsingTests
    {
        /// <summary>
        /// The text around the blocks, such as intro and \par, belongs to no question.
        /// </summary>
        private const string Reading =
            @"intro\par <Q TYPE=""NORMAL"" ANSWER=""AC""><T>Pick two</T>\par <A>one</A><A>two</A><A>three</A></Q>\par " +
            @"<Q TYPE=""INSERT"" ANSWER=""C""><T>Add <i>Thus it ends.</i> here</T><A>1</A><A>2</A><A>3</A><A>4</A></Q>" +
            @"<Q TYPE=""SUMMARY"" ANSWER=""BDF""><T>Sum</T><A>a</A><A>b</A><A>c</A><A>d</A><A>e</A><A>f</A></Q>}";

        [Fact]
        public void ReadingBlocksGiveKindTitleChoicesAnswersAndExplanations()
        {
            // The third argument holds one explanation per question in order, each ended by </Q>.
            // The third question gets none, so its explanation reads as empty.
            var qs = new TPOQuestions(Reading, "", @"why one\par </Q> why two</Q>}");
            var q = qs.Questions.Cast<Question>().ToArray();

            Assert.Equal(3, qs.QuestionCount);
            Assert.Equal(new[] { QuestionType.NORMAL, QuestionType.INSERT, QuestionType.SUMMARY }, q.Select(x => x.QuestionType).ToArray());
            Assert.Equal(new[] { 1, 2, 3 }, q.Select(x => x.ID));
            Assert.StartsWith(@"{\rtf1", q[0].QuestionTitle);
            Assert.EndsWith(" Pick two}", q[0].QuestionTitle);
            Assert.Contains("<i>Thus it ends.</i>", q[1].QuestionTitle);
            Assert.Equal(3, q[0].Answers.Length);
            Assert.EndsWith(" two}", q[0].Answers[1]);
            // Answer letters map to 1-based choice numbers: AC gives 1 and 3, and BDF gives 2, 4
            // and 6.
            Assert.Equal(new[] { 1, 3 }, q[0].RightAnswers);
            Assert.Equal(new[] { 2, 4, 6 }, q[2].RightAnswers);
            Assert.Equal("BDF", q[2].RightAnswersStr);
            Assert.EndsWith(@" why one\par}", q[0].QuestionExplanation);
            Assert.EndsWith(" why two}", q[1].QuestionExplanation);
            Assert.Equal("", q[2].QuestionExplanation);
        }

        [Fact]
        public void ListeningTableAndSortTakeRowsColumnsAndMp3FromXml()
        {
            string xml = Path.GetTempFileName();
            // Question 1 sits inside a part, while question 2 sits directly under the root. The
            // test still expects both MP3 names, in question order.
            File.WriteAllText(xml, @"<parts><part NO=""1""><question NO=""1"" MP3=""q1.mp3""/></part><question NO=""2"" MP3=""q2.mp3""/></parts>");
            string rtf = @"{\rtf1\ansi <Q TYPE=""TABEL"" ANSWER=""ABA""><T>Grid</T><ROW>r1</ROW><ROW>r2</ROW><ROW>r3</ROW><COL>yes</COL><COL>no</COL></Q>" +
                @"<Q TYPE=""SORT"" ANSWER=""CAB""><T>Order</T><A>x</A><A>y</A><A>z</A></Q>}";
            try
            {
                var q = new TPOQuestions(rtf, xml, "").Questions.Cast<Question>().ToArray();

                Assert.Equal(QuestionType.TABEL, q[0].QuestionType);
                Assert.Equal(3, q[0].RowStrs.Count);
                Assert.Equal(2, q[0].ColStrs.Count);
                Assert.EndsWith(" no}", (string)q[0].ColStrs[1]);
                // For TABEL, each letter picks a column for one row. In ABA, rows 1 and 3 pick
                // column 1 and row 2 picks column 2.
                Assert.Equal(new[] { 1, 2, 1 }, q[0].RightAnswers);
                Assert.Equal(QuestionType.SORT, q[1].QuestionType);
                Assert.Equal(new[] { 3, 1, 2 }, q[1].RightAnswers);
                Assert.Equal(new[] { "q1.mp3", "q2.mp3" }, q.Select(x => x.MP3Path));
                Assert.Equal("", q[0].QuestionExplanation);
            }
            finally
            {
                File.Delete(xml);
            }
        }
    }

    /// <summary>
    /// Choosing the passage around the split and showing one question's marks.
    /// </summary>
    public class PassageTests
    {
        [Theory]
        [InlineData(4, 4, "first", "one")]
        [InlineData(5, 4, "second", "two")]
        [InlineData(5, 0, "first", "one")]
        public void QuestionGetsPassageAndTranslationOfItsSide(int q, int split, string passage, string translation)
        {
            // Both texts are split at </P>. A question number above the split takes the second
            // part and any other takes the first, so a split of 0 keeps question 5 on the first
            // part.
            var p = new TPOPassage(@"the first</P>the second</P>" + "\r\n}", @"one</P>two</P>}");

            Assert.EndsWith(" the " + passage + "}", p.ReadingPassageONQuestion(q, split));
            // Translation is read after the call and matches the side that call chose.
            Assert.EndsWith(" " + translation + "}", p.Translation);
        }

        [Fact]
        public void OnlyTheQuestionsMarksAreShown()
        {
            var p = new TPOPassage("<M1>a<M2>b<I2>c<I12>d<I2>}", "");

            // Only marks numbered 2 become escapes. <M1> and <I12> vanish, so <I2> is not matched
            // inside <I12>.
            Assert.EndsWith(@"\fs24 a\u9670?b\u9608?cd\u9608?}", p.ReadingPassageONQuestion(2, 0));
            Assert.Equal("", p.Translation);
        }
    }

    /// <summary>
    /// The saved answer string and the scoring rules.
    /// </summary>
    public class AnswerTests
    {
        private static Question Make(string type, string answer)
        {
            // TABEL needs columns rather than choices. Six choices make letters up to F valid,
            // while two columns make C out of range.
            string items = type == "TABEL" ? "<COL>y</COL><COL>n</COL>" : "<A>a</A><A>b</A><A>c</A><A>d</A><A>e</A><A>f</A>";
            string rtf = "<Q TYPE=\"" + type + "\" ANSWER=\"" + answer + "\"><T>t</T>" + items + "</Q>";
            return (Question)new TPOQuestions(rtf, "", "").Questions[0];
        }

        /// <summary>
        /// A dash keeps a slot unanswered as 0. All dashes, or a TABEL pick beyond its two columns
        /// as in CC, reads as not answered and shows as an empty string.
        /// </summary>
        [Theory]
        [InlineData("NORMAL", "AC", new[] { 1, 3 }, "AC")]
        [InlineData("SUMMARY", "B-D", new[] { 2, 0, 4 }, "B-D")]
        [InlineData("SUMMARY", "---", new[] { 0, 0, 0 }, "")]
        [InlineData("TABEL", "ACB", new[] { 1, 3, 2 }, "ACB")]
        [InlineData("TABEL", "CC", new[] { 3, 3 }, "")]
        public void AnswerStringRoundTrips(string type, string saved, int[] picks, string shown)
        {
            // The right answer A plays no part here; only the saved string is checked.
            var q = Make(type, "A");
            q.UserAnswersStr = saved;

            Assert.Equal(picks, q.UserAnswers.Cast<int>());
            Assert.Equal(shown != "", q.IsAnswered);
            Assert.Equal(shown, q.UserAnswersStr);
        }

        /// <summary>
        /// NORMAL needs the exact set in any order. SUMMARY scores 2 for three right, 1 for two and
        /// 0 for one. SORT and TABEL need every position to match.
        /// </summary>
        [Theory]
        [InlineData("NORMAL", "B", "C", 0)]
        [InlineData("NORMAL", "AC", "CA", 1)]
        [InlineData("NORMAL", "AC", "ACD", 0)]
        [InlineData("SUMMARY", "BDF", "FBD", 2)]
        [InlineData("SUMMARY", "BDF", "B-F", 1)]
        [InlineData("SUMMARY", "BDF", "BAC", 0)]
        [InlineData("SORT", "CAB", "CAB", 1)]
        [InlineData("SORT", "CAB", "CBA", 0)]
        [InlineData("TABEL", "ABA", "ABA", 1)]
        [InlineData("TABEL", "ABA", "ABC", 0)]
        public void ScoreFollowsTheRuleOfEachKind(string type, string right, string picks, int score)
        {
            var q = Make(type, right);
            q.UserAnswersStr = picks;

            Assert.Equal(score, q.Score);
        }
    }
}
