/*
 * Incoming-call ring dialog. On load it starts a one-second countdown from answerCallWatingTime
 * and loops bell.wav from the audio folder through the Win32 PlaySound API. Answering sets
 * Answered and closes the dialog; rejecting, or the countdown running out, closes it with Answered
 * false. Closing stops the sound and disposes the timer.
 */
using AlandCommon;
using EASkins.Controls;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Elremex.Browser.Common.JsEvent.UI
{
    public partial class AnswerCall : ZForm
    {
        string fileName;
        [Flags]
        public enum PlaySoundFlags : int
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004,
        }

        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);
        public AnswerCall(string title)
        {
            InitializeComponent();
            this.Text = title;
            fileName = Path.Combine(ApplicationFilePath.audioFilePath,"bell.wav");
            lbInfo.Text = $"剩余接听时间{tick}秒";
        }
        private void Play(string filename)
        {
            // SND_ASYNC returns at once, and SND_LOOP repeats the sound until it is stopped.
            // SND_NODEFAULT plays nothing if the file cannot be found.
            PlaySound(filename, System.IntPtr.Zero, PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_NODEFAULT | PlaySoundFlags.SND_LOOP | PlaySoundFlags.SND_FILENAME);
        }
        private void Stop()
        {
            // Passing a null sound name stops whatever sound is currently playing.
            PlaySound(null, System.IntPtr.Zero, PlaySoundFlags.SND_SYNC);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the label set there already shows
        /// the configured seconds.
        /// </summary>
        int tick = BrowserConfig.Instance.answerCallWatingTime;

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The post-decrement compares the old value. With 30, the ticks show 29 down to 0, and
            // the close comes on the 31st tick, about 31 seconds in.
            if (tick-- <= 0)
            {
                Close();
                return;
            }
            lbInfo.Text = $"剩余接听时间{tick}秒";

        }
        public bool Answered { get; private set; }


        private void AnswerCall_Load(object sender, EventArgs e)
        {
            timer1.Enabled = true;
            Play(fileName);
        }

        private void AnswerCall_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            Stop();
            timer1.Enabled = false;
            timer1.Dispose();
        }

        private void btReject_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btAnswer_Click(object sender, EventArgs e)
        {
            // Answered is set before Close so that the caller reading it after ShowDialog sees
            // true.
            Answered = true ;
            Close();
        }

      
    }
}
