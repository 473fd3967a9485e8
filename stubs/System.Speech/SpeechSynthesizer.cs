// Stand-in for System.Speech's speech synthesizer (not in Mono): writes what it would say to standard output.
using System;

namespace System.Speech.Synthesis
{
    public sealed class SpeechSynthesizer : IDisposable
    {
        public void Speak(string textToSpeak)
        {
            Console.WriteLine("[speech] " + textToSpeak);
        }

        public void SpeakAsync(string textToSpeak)
        {
            Speak(textToSpeak);
        }

        public void Dispose()
        {
        }
    }
}
