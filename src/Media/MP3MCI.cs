using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TPO.Media
{
    /// <summary>
    /// Plays an audio file (MP3 or WAV) through the Windows MCI. Every player uses the same
    /// alias, so opening a file in a new player replaces whatever the previous one played.
    /// </summary>
    public class MP3MCI
    {
        private const string Alias = "TPOSound";
        private string fileName = "";

        [DllImport("winmm.dll", EntryPoint = "mciSendString")]
        private static extern int mciSendString(string command, StringBuilder ret, int retLen, IntPtr hwnd);

        /// <summary>
        /// Sends one MCI command string and returns the MCI error code (0 on success).
        /// </summary>
        internal static int Send(string command)
        {
            return mciSendString(command, null, 0, IntPtr.Zero);
        }

        /// <summary>
        /// Sends an MCI query and returns its answer as a number (0 when it fails).
        /// </summary>
        private static int Query(string command)
        {
            StringBuilder ret = new StringBuilder(128);
            int value;
            if (mciSendString(command, ret, ret.Capacity, IntPtr.Zero) != 0 || !int.TryParse(ret.ToString(), out value))
            {
                return 0;
            }
            return value;
        }

        /// <summary>
        /// The file played. Setting it closes the alias and opens the file under it, with time in
        /// milliseconds; throws when the file cannot be opened.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value ?? "";
                Send("close " + Alias);
                int err = Send("open \"" + fileName + "\" type mpegvideo alias " + Alias);
                if (err != 0)
                {
                    throw new InvalidOperationException("MCI error " + err + " opening " + fileName);
                }
                Send("set " + Alias + " time format milliseconds");
            }
        }

        /// <summary>
        /// Length of the file in whole seconds (0 when no file is open).
        /// </summary>
        public int Duration
        {
            get { return fileName.Length == 0 ? 0 : Query("status " + Alias + " length") / 1000; }
        }

        /// <summary>
        /// Playing position in whole seconds; it equals Duration once the file has played through.
        /// </summary>
        public int CurrentPosition
        {
            get { return fileName.Length == 0 ? 0 : Query("status " + Alias + " position") / 1000; }
        }

        /// <summary>
        /// The playing position as "mm:ss".
        /// </summary>
        public string CurrentPosStr
        {
            get
            {
                int s = CurrentPosition;
                return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
            }
        }

        /// <summary>
        /// Plays from the current position (also resumes after Puase).
        /// </summary>
        public void play()
        {
            Send("play " + Alias);
        }

        /// <summary>
        /// Pauses playing; play() resumes.
        /// </summary>
        public void Puase()
        {
            Send("pause " + Alias);
        }

        /// <summary>
        /// Stops playing and closes the file; harmless when nothing is open.
        /// </summary>
        public void StopT()
        {
            Send("stop " + Alias);
            Send("close " + Alias);
        }

        /// <summary>
        /// Sets the volume (0 to 1000) from the sound track bar's value.
        /// </summary>
        public void SetVolume(string volume)
        {
            Send("setaudio " + Alias + " volume to " + volume);
        }

        /// <summary>
        /// Moves to the given time in milliseconds and plays on from there.
        /// </summary>
        public void SetPlayTime(int ms)
        {
            Send("play " + Alias + " from " + ms);
        }
    }
}
