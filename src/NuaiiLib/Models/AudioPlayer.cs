/*
 * Plays a short test clip on each speaker channel in turn, from WAV files in a Media folder under
 * the current working directory. OpenFileAsync runs on a thread-pool task and opens each channel's
 * clip into one MediaPlayer. Only while TestAudioSpeaker is true does it play the clip and wait
 * 2.5 seconds before the next. The flag is cleared when the run ends, so a caller must set it
 * again before every test.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;

namespace NuaiiLib.Models
{
    public class AudioPlayer
    {

        /// <summary>
        /// Read on every channel step, so clearing it during a run lets the remaining clips open
        /// without playing.
        /// </summary>
        private bool _testAudioSpeaker;
        private bool _isPlaying = false;
        public bool TestAudioSpeaker
        {
            get { return _testAudioSpeaker; }
            set { _testAudioSpeaker = value; }
        }
        public AudioPlayer()
        {

        }

        public async Task OpenFileAsync(string filename, int iTimer, int iChannel, string szDeviceID)
        {
            await Task.Run(() =>
            {
                MediaPlayer mp = new MediaPlayer();
                // The clip order depends on the channel count. Above four channels it runs L, R,
                // C, Sub, RL, RR, SL, SR, so 6 channels play L, R, C, Sub, RL and RR. With four or
                // fewer it runs L, R, RL, RR, so 2 channels play L then R.
                for (int i = 0; i < iChannel; i++)
                {
                    if (iChannel > 4)
                    {
                        switch (i)
                        {
                            case 0:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\L.WAV"));
                                break;

                            case 1:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\R.WAV"));
                                break;

                            case 2:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\C.WAV"));
                                break;

                            case 3:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\Sub.WAV"));
                                break;

                            case 4:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\RL.WAV"));
                                break;

                            case 5:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\RR.WAV"));
                                break;

                            case 6:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\SL.WAV"));
                                break;

                            case 7:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\SR.WAV"));
                                break;

                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (i)

                        {
                            case 0:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\L.WAV"));
                                break;

                            case 1:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\R.WAV"));
                                break;

                            case 2:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\RL.WAV"));
                                break;

                            case 3:
                                mp.Open(new Uri(Directory.GetCurrentDirectory() + "\\Media\\RR.WAV"));
                                break;
                        }
                    }
                    if (TestAudioSpeaker == true)
                    {
                        mp.Play();
                        // Blocks the task thread so each clip gets 2.5 seconds before the next is
                        // opened; 6 channels take about 15 seconds.
                        System.Threading.Thread.Sleep(2500);
                    }
                }
                mp.Close();
                // Resets the flag, so the next call opens clips without playing them until a
                // caller sets it to true again.
                this.TestAudioSpeaker = false;
            });
        }

        public void Stop()
        {
            if (_isPlaying)
            {
                _isPlaying = false;
            }
        }
    }
}
