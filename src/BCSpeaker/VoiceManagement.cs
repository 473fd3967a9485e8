/*
 * Speaks text through one shared SpeechSynthesizer.
 */
using System.Speech.Synthesis;

namespace BCSpeaker
{
    /// <summary>
    /// 语音提示
    /// </summary>
    public class VoiceManagement
    {
        public static VoiceManagement Instance { get; } = new VoiceManagement();

        private readonly SpeechSynthesizer synthesizer = new SpeechSynthesizer();

        private VoiceManagement() { }

        /// <summary>
        /// 朗读文字，isAsync 为真时不等待读完
        /// </summary>
        public void play(string text, bool isAsync)
        {
            // SpeakAsync returns at once and queues behind earlier prompts, while Speak blocks the
            // calling thread until the text has been read.
            if (isAsync)
            {
                synthesizer.SpeakAsync(text);
            }
            else
            {
                synthesizer.Speak(text);
            }
        }
    }
}
