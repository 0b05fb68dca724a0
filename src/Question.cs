using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TPO.Utility;

namespace TPO.Common
{
    /// <summary>
    /// One reading or listening question with its choices, right answers and the user's answer.
    /// Choice numbers are 1-based; letters map A = 1.
    /// </summary>
    public class Question
    {
        /// <summary>
        /// Question number within its file, from 1.
        /// </summary>
        public int ID;
        public QuestionType QuestionType;
        /// <summary>
        /// Question text (whole RTF document).
        /// </summary>
        public string QuestionTitle = "";
        /// <summary>
        /// Choices (whole RTF documents).
        /// </summary>
        public string[] Answers = new string[0];
        /// <summary>
        /// Right choice numbers; for TABEL one column per row, for SORT in order.
        /// </summary>
        public int[] RightAnswers = new int[0];
        /// <summary>
        /// Right answers as letters, e.g. "AC".
        /// </summary>
        public string RightAnswersStr = "";
        /// <summary>
        /// The user's answer as boxed ints: the picked choices; for SUMMARY and SORT one per slot
        /// (0 when empty); for TABEL one column per row (columns + 1 when none).
        /// </summary>
        public ArrayList UserAnswers = new ArrayList();
        /// <summary>
        /// TABEL columns and rows (whole RTF documents).
        /// </summary>
        public ArrayList ColStrs = new ArrayList();
        public ArrayList RowStrs = new ArrayList();
        /// <summary>
        /// Explanation (whole RTF document), or "" when the test has none.
        /// </summary>
        public string QuestionExplanation = "";
        /// <summary>
        /// Listening audio file name, relative to the test's Listening folder.
        /// </summary>
        public string MP3Path = "";

        /// <summary>
        /// The user's answer as letters with '-' for an empty slot, or "" when not answered.
        /// Setting it parses that form back into <see cref="UserAnswers"/>.
        /// </summary>
        public string UserAnswersStr
        {
            get
            {
                if (!IsAnswered)
                {
                    return "";
                }
                StringBuilder text = new StringBuilder();
                foreach (object answer in UserAnswers)
                {
                    int v = Convert.ToInt32(answer);
                    text.Append(v <= 0 ? '-' : (char)('A' + v - 1));
                }
                return text.ToString();
            }
            set
            {
                UserAnswers = new ArrayList();
                foreach (char c in (value ?? "").ToUpperInvariant())
                {
                    if (c == '-')
                    {
                        UserAnswers.Add(0);
                    }
                    else if (c >= 'A' && c <= 'Z')
                    {
                        UserAnswers.Add(c - 'A' + 1);
                    }
                }
            }
        }

        /// <summary>
        /// True when some entry is a real choice (or column for TABEL).
        /// </summary>
        public bool IsAnswered
        {
            get
            {
                int max = QuestionType == QuestionType.TABEL ? ColStrs.Count : Answers.Length;
                return Picks().Any(v => v >= 1 && v <= max);
            }
        }

        /// <summary>
        /// Points earned: SUMMARY is worth 2 (1 with one right answer missing or wrong), all
        /// others 1 when fully right.
        /// </summary>
        public int Score
        {
            get
            {
                int[] picks = Picks();
                switch (QuestionType)
                {
                    case QuestionType.SUMMARY:
                        int right = picks.Distinct().Count(v => RightAnswers.Contains(v));
                        if (right == RightAnswers.Length)
                        {
                            return 2;
                        }
                        return right > 0 && right == RightAnswers.Length - 1 ? 1 : 0;
                    case QuestionType.SORT:
                    case QuestionType.TABEL:
                        return picks.SequenceEqual(RightAnswers) ? 1 : 0;
                    default:
                        bool same = picks.Length > 0 && new HashSet<int>(picks).SetEquals(RightAnswers);
                        return same ? 1 : 0;
                }
            }
        }

        private int[] Picks()
        {
            return UserAnswers.Cast<object>().Select(a => Convert.ToInt32(a)).ToArray();
        }
    }
}
