// Stand-in for the USB fingerprint reader and its driver. The finger on the sensor is the content
// of the file that fingerFile names (FINGER_READER_FILE by default): getFingerData returns it while
// the file exists and null otherwise. Templates are the finger's bytes; compare scores two templates
// 0..100 by the share of equal bytes; comboFingerData merges the captures of one finger.
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace FingerReader
{
    public class UsbFingerReader
    {
        public static string fingerFile = Environment.GetEnvironmentVariable("FINGER_READER_FILE");

        private string lastError = "";
        private bool opened;

        public bool open()
        {
            opened = fingerFile != null;
            lastError = opened ? "" : "no reader connected";
            return opened;
        }

        public byte[] getFingerData()
        {
            return opened && File.Exists(fingerFile) ? File.ReadAllBytes(fingerFile) : null;
        }

        /// <summary>A grey picture of the template: one pixel a byte, 16 pixels a row.</summary>
        public Image bytesToImage(byte[] data)
        {
            Bitmap image = new Bitmap(16, Math.Max(1, (data.Length + 15) / 16));
            for (int i = 0; i < data.Length; i++)
            {
                image.SetPixel(i % 16, i / 16, Color.FromArgb(data[i], data[i], data[i]));
            }
            return image;
        }

        public int compare(byte[] template1, byte[] template2)
        {
            if (template1 == null || template2 == null || template1.Length == 0 || template1.Length != template2.Length)
            {
                return 0;
            }
            return template1.Zip(template2, (a, b) => a == b ? 1 : 0).Sum() * 100 / template1.Length;
        }

        /// <summary>The template of three captures of one finger, or null when they are not the same finger.</summary>
        public byte[] comboFingerData(byte[][] captures)
        {
            if (captures.Any(c => c == null) || captures.Skip(1).Any(c => compare(captures[0], c) < 80))
            {
                lastError = "captures of different fingers";
                return null;
            }
            return captures[0];
        }

        public string getLastError()
        {
            return lastError;
        }
    }
}
