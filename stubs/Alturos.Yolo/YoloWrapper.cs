// Stand-in for the YOLO detector that V3DFace's liveness check uses (a custom-trained model
// with the class "NIRface"). This plain detector finds the region that stands out from the
// picture's border brightness; on a grey (near-infrared) picture it reports it as "NIRface",
// on a colour picture as "face". Confidence grows with the region's contrast.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Alturos.Yolo.Model;

namespace Alturos.Yolo
{
    public class YoloConfiguration
    {
        public string ConfigFile { get; set; }
        public string WeightsFile { get; set; }
        public string NamesFile { get; set; }
    }

    public class ConfigurationDetector
    {
        /// <summary>
        /// Returns the three fixed file names under path without looking in the folder or checking
        /// that the files exist, unlike Alturos, which searches the folder for the model files.
        /// </summary>
        public YoloConfiguration Detect(string path = ".")
        {
            return new YoloConfiguration
            {
                ConfigFile = Path.Combine(path, "yolo.cfg"),
                WeightsFile = Path.Combine(path, "yolo.weights"),
                NamesFile = Path.Combine(path, "yolo.names")
            };
        }
    }

    public class YoloWrapper : IDisposable
    {
        /// <summary>
        /// Ignores the configuration and the GPU flag and loads no network, unlike Alturos, which
        /// loads the model from the configured files here.
        /// </summary>
        public YoloWrapper(YoloConfiguration configuration, bool ignoreGpu = false)
        {
        }

        public IEnumerable<YoloItem> Detect2(byte[] imageData, uint size)
        {
            List<YoloItem> items = new List<YoloItem>();
            using (Bitmap picture = new Bitmap(new MemoryStream(imageData, 0, (int)size)))
            {
                double border = 0, region = 0;
                int borderCount = 0, regionCount = 0, colourful = 0;
                int left = picture.Width, top = picture.Height, right = -1, bottom = -1;
                for (int x = 0; x < picture.Width; x++)
                {
                    border += brightness(picture.GetPixel(x, 0)) + brightness(picture.GetPixel(x, picture.Height - 1));
                    borderCount += 2;
                }
                border /= borderCount;
                for (int y = 0; y < picture.Height; y += 2)
                {
                    for (int x = 0; x < picture.Width; x += 2)
                    {
                        Color c = picture.GetPixel(x, y);
                        colourful += Math.Max(Math.Abs(c.R - c.G), Math.Abs(c.G - c.B)) > 24 ? 1 : 0;
                        double b = brightness(c);
                        if (Math.Abs(b - border) > 40)
                        {
                            region += b;
                            regionCount++;
                            left = Math.Min(left, x);
                            right = Math.Max(right, x);
                            top = Math.Min(top, y);
                            bottom = Math.Max(bottom, y);
                        }
                    }
                }
                if (regionCount > 0)
                {
                    items.Add(new YoloItem
                    {
                        Type = colourful * 50 > picture.Width * picture.Height / 4 ? "face" : "NIRface",
                        Confidence = Math.Min(1.0, Math.Abs(region / regionCount - border) / 100.0),
                        X = left,
                        Y = top,
                        Width = right - left + 1,
                        Height = bottom - top + 1
                    });
                }
            }
            return items;
        }

        private static double brightness(Color c)
        {
            return 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;
        }

        /// <summary>
        /// Releases nothing because nothing native is created, whereas the Alturos wrapper frees
        /// its detector here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace Alturos.Yolo.Model
{
    public class YoloItem
    {
        public string Type { get; set; }
        public double Confidence { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
