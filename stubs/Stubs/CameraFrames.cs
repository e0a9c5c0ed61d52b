// Stand-in for the phone's camera sensors: the frame a camera gives (a JPEG for the old API, a
// YUV_420_888 image for Camera2, the preview a TextureView shows), generated at the size asked
// for: the camera's own colour (back "0" blue, front "1" orange) with fine stripes, as a picture
// has detail, and a white mark in its top-left corner that shows how it is turned.
using System;
using System.IO;
using Android.Graphics;
using SkiaSharp;

namespace Stubs
{
    public static class CameraFrames
    {
        public static readonly Color[] Colours = { new Color(40, 90, 200), new Color(220, 130, 40) };

        // No camera (none has streamed yet): black.
        public static Bitmap Picture(int width, int height, int camera)
        {
            SKColor colour = camera >= 0 && camera < Colours.Length ? Colours[camera].ToSK() : SKColors.Black;
            SKBitmap sk = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
            using (SKCanvas canvas = new SKCanvas(sk))
            using (SKPaint stripe = new SKPaint { Color = new SKColor((byte)(colour.Red + 24), (byte)(colour.Green + 24), (byte)(colour.Blue + 24)) })
            {
                canvas.Clear(colour);
                for (int x = -height; x < width; x += 3)
                {
                    canvas.DrawLine(x, 0, x + height, height, stripe);
                }
                canvas.DrawRect(0, 0, width / 4, height / 4, new SKPaint { Color = SKColors.White });
            }
            return new Bitmap(sk);
        }

        public static byte[] Jpeg(int width, int height, int camera)
        {
            MemoryStream stream = new MemoryStream();
            Picture(width, height, camera).Compress(Bitmap.CompressFormat.Jpeg, 95, stream);
            return stream.ToArray();
        }

        // The planes as a phone's camera gives them: Y, then U and V with a pixel stride of 2,
        // both views of one interleaved VU block (V starts it, U one byte later).
        public static Android.Media.Image Yuv(int width, int height, int camera)
        {
            SKColor[] picture = Picture(width, height, camera).Sk.Pixels;
            byte[] y = new byte[width * height];
            byte[] vu = new byte[width * height / 2];
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    SKColor c = picture[row * width + col];
                    y[row * width + col] = Clamp(0.299 * c.Red + 0.587 * c.Green + 0.114 * c.Blue);
                    if (row % 2 == 0 && col % 2 == 0)
                    {
                        int at = row / 2 * width + col;
                        vu[at] = Clamp(0.5 * c.Red - 0.419 * c.Green - 0.081 * c.Blue + 128);
                        vu[at + 1] = Clamp(-0.169 * c.Red - 0.331 * c.Green + 0.5 * c.Blue + 128);
                    }
                }
            }
            byte[] u = new byte[vu.Length - 1];
            byte[] v = new byte[vu.Length - 1];
            Array.Copy(vu, 1, u, 0, u.Length);
            Array.Copy(vu, 0, v, 0, v.Length);
            return new Android.Media.Image(width, height, ImageFormatType.Yuv420888, y, u, v);
        }

        static byte Clamp(double value) => (byte)Math.Max(0, Math.Min(255, (int)Math.Round(value)));
    }
}
