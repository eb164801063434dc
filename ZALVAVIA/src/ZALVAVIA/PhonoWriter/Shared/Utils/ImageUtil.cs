using System;
using System.IO;
using SkiaSharp;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Utils
{
    public static class ImageUtil
    {
        /// <summary>
        /// The longest side of a stored picture, in pixels.
        /// </summary>
        private const int SIZE = 256;

        /// <summary>
        /// Stores the picture as "number.png" in the folder, scaled down to fit SIZE, and returns
        /// its path.
        /// </summary>
        public static string Upload(string folder, string sourcePath, Image image)
        {
            using (SKBitmap source = SKBitmap.Decode(sourcePath))
            {
                if (source == null)
                {
                    throw new IOException("Not a picture: " + sourcePath);
                }

                float scale = Math.Min(1.0f, (float)SIZE / Math.Max(source.Width, source.Height));
                SKImageInfo info = new SKImageInfo(Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale)));
                string path = Path.Combine(folder, image.Number + ".png");

                Directory.CreateDirectory(folder);
                using (SKBitmap resized = source.Resize(info, new SKSamplingOptions(SKFilterMode.Linear)))
                using (SKData data = resized.Encode(SKEncodedImageFormat.Png, 100))
                using (FileStream stream = File.Create(path))
                {
                    data.SaveTo(stream);
                }

                return path;
            }
        }
    }
}
