using System;
using System.Linq;
using System.Text.RegularExpressions;
using TPO.TPOFile;

namespace TPO.Quiz
{
    /// <summary>
    /// A reading part's passage (one, or two each ended by &lt;/P&gt;) and its translation.
    /// &lt;Mk&gt; marks question k's paragraph and &lt;Ik&gt; its insert squares.
    /// </summary>
    public class TPOPassage
    {
        private readonly string[] passages;
        private readonly string[] translations;

        /// <summary>
        /// Translation (whole RTF document) of the passage last returned by
        /// <see cref="ReadingPassageONQuestion"/>, or "" when there is none.
        /// </summary>
        public string Translation = "";

        /// <summary>
        /// Takes the passage and translation bodies (the files without their header).
        /// </summary>
        public TPOPassage(string passageRtf, string translationRtf)
        {
            passages = Pieces(passageRtf);
            translations = Pieces(translationRtf);
        }

        /// <summary>
        /// The passage that question <paramref name="questionNO"/> belongs to (the second one
        /// after <paramref name="splitQuestionNO"/>, when that is above 0), with that question's
        /// marks shown as ◆ and █ and all other marks removed. Also sets <see cref="Translation"/>.
        /// </summary>
        public string ReadingPassageONQuestion(int questionNO, int splitQuestionNO)
        {
            int index = (splitQuestionNO > 0 && questionNO > splitQuestionNO) ? 1 : 0;
            Translation = index < translations.Length ? RtfReader.Wrap(translations[index]) : "";
            string text = passages.Length == 0 ? "" : passages[Math.Min(index, passages.Length - 1)];
            text = text.Replace("<M" + questionNO + ">", "\\u9670?").Replace("<I" + questionNO + ">", "\\u9608?");
            return RtfReader.Wrap(Regex.Replace(text, "<[MI]\\d+>", ""));
        }

        /// <summary>
        /// Splits a body on &lt;/P&gt;, dropping empty pieces and the document's closing brace.
        /// </summary>
        private static string[] Pieces(string body)
        {
            body = (body ?? "").TrimEnd();
            int open = Regex.Matches(body, "(?<!\\\\)\\{").Count;
            int close = Regex.Matches(body, "(?<!\\\\)\\}").Count;
            if (close > open && body.EndsWith("}"))
            {
                body = body.Substring(0, body.Length - 1);
            }
            return body.Split(new[] { "</P>" }, StringSplitOptions.None)
                .Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
        }
    }
}
