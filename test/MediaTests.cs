/*
 * Tests that LyricsReader turns an LRC file into timed lines and that MP3MCI reports duration and
 * position in whole seconds as it plays, pauses and seeks. Each test writes its input into a fresh
 * temporary folder and deletes that folder in a finally block, so a failed assertion still removes
 * it.
 */
using System;
using System.IO;
using System.Threading;
using TPO.Media;
using Xunit;

namespace TPO.Tests
{
    /// <summary>
    /// LRC parsing, and the MCI player driven through the winmm stand-in.
    /// </summary>
    public class MediaTests
    {
        private static string NewTempFolder()
        {
            // The GUID in N format gives each call a distinct folder name.
            string dir = Path.Combine(Path.GetTempPath(), "tpo-media-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void LrcLinesKeepFileOrderTimesAndBreaks()
        {
            string dir = NewTempFolder();
            try
            {
                string path = Path.Combine(dir, "talk.lrc");
                // The title tag and the unstamped line yield no entries. The rest keep file order
                // rather than time order, since 00:03.00 comes after 01:02.05, and keep their
                // trailing space and <BR> as written.
                File.WriteAllText(path, "[ti:Sample]\n[00:01.50]First line. \nno stamp here\n[01:02.05]Second line.<BR>\n[00:03.00]\n");
                LyricsReader reader = new LyricsReader();
                reader.ReadLRCFile(path);

                Assert.Equal(3, reader.LrcList.Count);
                LyricsReader.Lrc first = (LyricsReader.Lrc)reader.LrcList[0];
                LyricsReader.Lrc second = (LyricsReader.Lrc)reader.LrcList[1];
                LyricsReader.Lrc third = (LyricsReader.Lrc)reader.LrcList[2];
                Assert.Equal(1500, first.iTime);
                Assert.Equal("First line. ", first.sText);
                // 01:02.05 is 62 seconds plus 5 hundredths, so 62000 + 50 = 62050 ms.
                Assert.Equal(62050, second.iTime);
                Assert.Equal("Second line.<BR>", second.sText);
                Assert.Equal(3000, third.iTime);
                Assert.Equal("", third.sText);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PlayerPositionFollowsPlayPauseAndSeek()
        {
            string dir = NewTempFolder();
            MP3MCI player = new MP3MCI();
            try
            {
                // 2 s of MPEG1 layer III frames, 128 kbit/s, 44.1 kHz: a header, then zeros (417 bytes a frame).
                int frames = (int)Math.Ceiling(2.0 * 44100 / 1152);
                // For 2 s this is ceil(88200 / 1152) = ceil(76.56) = 77 frames, or 32109 bytes,
                // with only the first four bytes of each frame set.
                byte[] mp3 = new byte[frames * 417];
                for (int i = 0; i < frames; i++)
                {
                    mp3[i * 417] = 0xFF;
                    mp3[i * 417 + 1] = 0xFB;
                    mp3[i * 417 + 2] = 0x90;
                    mp3[i * 417 + 3] = 0x64;
                }
                string path = Path.Combine(dir, "two.mp3");
                File.WriteAllBytes(path, mp3);

                player.FileName = path;
                // Duration and CurrentPosition are compared as whole seconds, so this file reads
                // as 2.
                Assert.Equal(2, player.Duration);
                Assert.Equal(0, player.CurrentPosition);

                player.play();
                player.SetVolume("500");
                // Sleeping a little over a second lets the position pass the 1 s mark without
                // reaching 2.
                Thread.Sleep(1100);
                Assert.Equal(1, player.CurrentPosition);
                Assert.Equal("00:01", player.CurrentPosStr);

                // After Puase, the position must stay at 1 through another second.
                player.Puase();
                Thread.Sleep(1000);
                Assert.Equal(1, player.CurrentPosition);

                player.SetPlayTime(0);
                Assert.Equal(0, player.CurrentPosition);

                // SetPlayTime takes milliseconds. Since 1500 ms plus 800 ms of play would pass 2
                // s, the test expects the position to stop at Duration.
                player.SetPlayTime(1500);
                Thread.Sleep(800);
                Assert.Equal(player.Duration, player.CurrentPosition);
            }
            finally
            {
                player.StopT();
                Directory.Delete(dir, true);
            }
        }
    }
}
