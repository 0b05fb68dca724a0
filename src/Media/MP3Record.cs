using System.IO;

namespace TPO.Media
{
    /// <summary>
    /// Records from the microphone through the MCI waveaudio device and saves a WAV file.
    /// </summary>
    public class MP3Record
    {
        private const string Alias = "TPORecord";
        private string filePath = "";

        /// <summary>
        /// The WAV file that Stop() writes; its folder must exist.
        /// </summary>
        public void SetFilePath(string path)
        {
            filePath = path;
        }

        /// <summary>
        /// Opens a new waveaudio device and starts recording.
        /// </summary>
        public void Start()
        {
            MP3MCI.Send("close " + Alias);
            MP3MCI.Send("open new type waveaudio alias " + Alias);
            MP3MCI.Send("record " + Alias);
        }

        /// <summary>
        /// Stops recording, saves the WAV file and closes the device.
        /// </summary>
        public void Stop()
        {
            MP3MCI.Send("stop " + Alias);
            MP3MCI.Send("save " + Alias + " \"" + Path.GetFullPath(filePath) + "\"");
            MP3MCI.Send("close " + Alias);
        }
    }
}
