using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace TPO.Media
{
    /// <summary>
    /// Reads an LRC transcript: each line "[mm:ss.xx]text" becomes one Lrc entry.
    /// </summary>
    public class LyricsReader
    {
        /// <summary>
        /// One transcript line: its text and its start time in milliseconds.
        /// </summary>
        public struct Lrc
        {
            public string sText;
            public int iTime;
        }

        /// <summary>
        /// The Lrc entries in file order.
        /// </summary>
        public ArrayList LrcList = new ArrayList();

        private static readonly Regex Stamp = new Regex(@"^\s*\[(\d+):(\d+)(?:[.:](\d+))?\]");

        /// <summary>
        /// Fills LrcList from the file; lines without a leading time stamp (tags such as [ti:...])
        /// are skipped, and the text after the stamp is kept as it is ("&lt;BR&gt;" included).
        /// A missing file gives an empty list.
        /// </summary>
        public void ReadLRCFile(string path)
        {
            LrcList.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                Match m = Stamp.Match(line);
                if (!m.Success)
                {
                    continue;
                }
                string frac = (m.Groups[3].Value + "000").Substring(0, 3);
                Lrc lrc;
                lrc.iTime = (int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value)) * 1000 + int.Parse(frac);
                lrc.sText = line.Substring(m.Length);
                LrcList.Add(lrc);
            }
        }
    }
}
