using System;
using Android.Graphics;
using Com.Github.Siyamed.Shapeimageview.Shader;
using Xunit;

namespace SolnoNex.Tests
{
    // The bindings through the JNI stand-in to their Java side in stubs/JavaLibs.
    public class JniAndLibrariesTests
    {
        const int Red = unchecked((int)0xFFFF0000);
        const int Green = unchecked((int)0xFF00FF00);
        const int Blue = unchecked((int)0xFF0000FF);
        const int White = unchecked((int)0xFFFFFFFF);

        // The README's example.
        static Bitmap DrawBubble(Bitmap photo, BubbleShader.ArrowPosition side)
        {
            Bitmap bubble = Bitmap.CreateBitmap(120, 80, Bitmap.Config.Argb8888);
            Paint imagePaint = new Paint();
            imagePaint.SetShader(new BitmapShader(photo, Shader.TileMode.Clamp, Shader.TileMode.Clamp));
            BubbleShader shader = new BubbleShader { TriangleHeightPx = 20 };
            shader.SetArrowPosition(side);
            float scale = Math.Max(120f / photo.Width, 80f / photo.Height);
            shader.Calculate(photo.Width, photo.Height, 120, 80, scale, (120 - photo.Width * scale) / 2, (80 - photo.Height * scale) / 2);
            shader.Draw(new Canvas(bubble), imagePaint, null);
            return bubble;
        }

        // A picture in four colours: red, green above; blue, white below.
        static Bitmap Quadrants(int width, int height)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            canvas.DrawRect(new RectF(0, 0, width / 2, height / 2), new Paint { Color = new Color(Red) });
            canvas.DrawRect(new RectF(width / 2, 0, width, height / 2), new Paint { Color = new Color(Green) });
            canvas.DrawRect(new RectF(0, height / 2, width / 2, height), new Paint { Color = new Color(Blue) });
            canvas.DrawRect(new RectF(width / 2, height / 2, width, height), new Paint { Color = new Color(White) });
            return bitmap;
        }

        [Fact]
        public void BubbleShaderDrawsThePhotoInABubbleWithTheArrowOnItsSide()
        {
            Bitmap photo = Quadrants(40, 40);

            Bitmap left = DrawBubble(photo, BubbleShader.ArrowPosition.Left);
            Assert.Equal(Blue, left.GetPixel(5, 42));
            Assert.Equal(0, left.GetPixel(5, 15));
            Assert.Equal(Green, left.GetPixel(110, 30));
            Assert.Equal(White, left.GetPixel(110, 50));

            Bitmap right = DrawBubble(photo, BubbleShader.ArrowPosition.Right);
            Assert.Equal(White, right.GetPixel(114, 42));
            Assert.Equal(0, right.GetPixel(114, 15));
            Assert.Equal(Red, right.GetPixel(5, 15));
        }

        [Fact]
        public void ArrowPositionsAreTheJavaConstants()
        {
            Assert.Equal(new[] { BubbleShader.ArrowPosition.Left, BubbleShader.ArrowPosition.Right }, BubbleShader.ArrowPosition.Values());
            Assert.Same(BubbleShader.ArrowPosition.Right, BubbleShader.ArrowPosition.ValueOf("RIGHT"));
            Assert.Throws<Java.Lang.IllegalArgumentException>(() => BubbleShader.ArrowPosition.ValueOf("UP"));
        }
    }
}
