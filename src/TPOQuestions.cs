using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using TPO.Common;
using TPO.TPOFile;
using TPO.Utility;

namespace TPO.Quiz
{
    /// <summary>
    /// The questions of one reading part or of the listening section, parsed from the
    /// &lt;Q TYPE="..." ANSWER="..."&gt;...&lt;/Q&gt; blocks of an RTF text.
    /// </summary>
    public class TPOQuestions
    {
        private const RegexOptions Options = RegexOptions.Singleline;

        /// <summary>
        /// The questions (<see cref="Question"/>) in file order.
        /// </summary>
        public ArrayList Questions = new ArrayList();

        /// <summary>
        /// Number of questions.
        /// </summary>
        public int QuestionCount
        {
            get { return Questions.Count; }
        }

        /// <summary>
        /// Parses <paramref name="questionsRtf"/>; <paramref name="xmlPath"/> ("" for reading)
        /// names each listening question's MP3; <paramref name="explanationsRtf"/> holds one piece
        /// per question, each ended by &lt;/Q&gt; ("" when there are none).
        /// </summary>
        public TPOQuestions(string questionsRtf, string xmlPath, string explanationsRtf)
        {
            XMLFileReader xml = string.IsNullOrEmpty(xmlPath) ? new XMLFileReader() : new XMLFileReader(xmlPath);
            string[] explanations = (explanationsRtf ?? "").Split(new[] { "</Q>" }, StringSplitOptions.None);
            foreach (Match block in Regex.Matches(questionsRtf ?? "", "<Q\\b([^>]*)>(.*?)</Q>", Options))
            {
                string head = block.Groups[1].Value;
                string body = block.Groups[2].Value;
                Question q = new Question();
                q.ID = Questions.Count + 1;
                q.QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType), Attr(head, "TYPE"), true);
                q.RightAnswersStr = Attr(head, "ANSWER");
                q.RightAnswers = q.RightAnswersStr.ToUpperInvariant().Select(c => c - 'A' + 1).ToArray();
                q.QuestionTitle = Tags(body, "T").FirstOrDefault() ?? "";
                q.Answers = Tags(body, "A");
                q.RowStrs = new ArrayList(Tags(body, "ROW"));
                q.ColStrs = new ArrayList(Tags(body, "COL"));
                q.MP3Path = xml.GetAttr("//question[@NO=" + q.ID + "]/@MP3");
                if (q.ID < explanations.Length)
                {
                    q.QuestionExplanation = RtfReader.Wrap(explanations[q.ID - 1].Trim());
                }
                Questions.Add(q);
            }
        }

        private static string Attr(string head, string name)
        {
            return Regex.Match(head, name + "\\s*=\\s*\"([^\"]*)\"").Groups[1].Value.Trim();
        }

        /// <summary>
        /// The wrapped contents of every &lt;tag&gt;...&lt;/tag&gt; in <paramref name="body"/>.
        /// </summary>
        private static string[] Tags(string body, string tag)
        {
            return Regex.Matches(body, "<" + tag + ">(.*?)</" + tag + ">", Options).Cast<Match>()
                .Select(m => RtfReader.Wrap(m.Groups[1].Value.Trim())).ToArray();
        }
    }
}
