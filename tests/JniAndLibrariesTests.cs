/*
 * Calls two bound Java libraries from C#. BubbleShader paints a bitmap into a bubble with an arrow
 * on one side. UCropView flips, turns, crops and saves a photo and reports through callbacks. The
 * helpers build a picture in four known colours, write it as a JPEG into a fresh temporary folder
 * and read pixels back, allowing for JPEG's loss where the picture went through a file. Crop
 * results arrive on a CropListener, whose event lets a test wait up to five seconds for either
 * success or failure.
 */
using System;
using System.IO;
using System.Threading;
using Android.Graphics;
using Android.Views;
using Com.Github.Siyamed.Shapeimageview.Shader;
using Com.Pellavex.Ucrop.Callback;
using Com.Pellavex.Ucrop.Model;
using Com.Pellavex.Ucrop.View;
using Xunit;

namespace SolnoNex.Tests
{
    // The bindings (001, 002) through the JNI stand-in to their Java side in stubs/JavaLibs.
    public class JniAndLibrariesTests
    {
        /// <summary>
        /// Packed ARGB values as GetPixel returns them; unchecked because 0xFF000000 and above do
        /// not fit a positive int, so these constants are negative.
        /// </summary>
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
            // The photo is scaled to cover the whole 120 x 80 bubble and centred. For the 40 x 40
            // photo the scale is max(3, 2) = 3, giving 120 x 120 drawn at (0, -20). Bubble row 15
            // then shows photo row 35 / 3 ≈ 11.7 (top half), and row 42 shows about 20.7 (bottom
            // half).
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
            // width / 2 is integer division, so with an odd width the right half gets the extra
            // column.
            canvas.DrawRect(new RectF(0, 0, width / 2, height / 2), new Paint { Color = new Color(Red) });
            canvas.DrawRect(new RectF(width / 2, 0, width, height / 2), new Paint { Color = new Color(Green) });
            canvas.DrawRect(new RectF(0, height / 2, width / 2, height), new Paint { Color = new Color(Blue) });
            canvas.DrawRect(new RectF(width / 2, height / 2, width, height), new Paint { Color = new Color(White) });
            return bitmap;
        }

        static Android.Net.Uri Photo(string folder)
        {
            string file = System.IO.Path.Combine(folder, "photo.jpg");
            // The using closes the stream, so the JPEG is complete on disk before the Uri is
            // returned.
            using (FileStream stream = File.Create(file))
            {
                Quadrants(60, 40).Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
            }
            return Android.Net.Uri.Parse("file://" + file);
        }

        /// <summary>
        /// A random folder per call keeps the photo files of different tests apart.
        /// </summary>
        static string NewFolder() => Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName())).FullName;

        static void AssertColour(int expected, Bitmap bitmap, int x, int y)
        {
            int actual = bitmap.GetPixel(x, y);
            // Shifts 0, 8 and 16 take blue, green and red; alpha is not compared. Each channel may
            // differ by up to 39, since JPEG at quality 100 still shifts colours slightly.
            for (int shift = 0; shift < 24; shift += 8)
            {
                Assert.True(Math.Abs((expected >> shift & 255) - (actual >> shift & 255)) < 40, "pixel " + x + "," + y + " is " + actual.ToString("X8"));
            }
        }

        /// <summary>
        /// Sets Done on success and on failure alike, so one Wait serves both outcomes and Result
        /// tells which one happened.
        /// </summary>
        class CropListener : Java.Lang.Object, IBitmapCropCallback, UCropView.IOverlayChangedInterface
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public string Result;
            public int Changes;

            public void OnBitmapCropped(Android.Net.Uri p0, int p1, int p2, int p3, int p4)
            {
                // Result reads "<path> x,y widthxheight", for example "<path> 0,10 40x40".
                Result = p0.Path + " " + p1 + "," + p2 + " " + p3 + "x" + p4;
                Done.Set();
            }

            public void OnCropFailure(Java.Lang.Throwable p0)
            {
                Result = "failure " + p0.Message;
                Done.Set();
            }

            public void OnAutoChange() { }
            /// <summary>
            /// Counted so the test can check that the overlay reported at least one change.
            /// </summary>
            public void OnChange() => Changes++;
        }

        [Fact]
        public void BubbleShaderDrawsThePhotoInABubbleWithTheArrowOnItsSide()
        {
            Bitmap photo = Quadrants(40, 40);

            Bitmap left = DrawBubble(photo, BubbleShader.ArrowPosition.Left);
            // x = 5 lies in the 20 px triangle band on the left. At row 42 the arrow covers it and
            // shows blue from the bottom-left quarter; at row 15 it lies outside the bubble and
            // reads transparent 0.
            Assert.Equal(Blue, left.GetPixel(5, 42));
            Assert.Equal(0, left.GetPixel(5, 15));
            Assert.Equal(Green, left.GetPixel(110, 30));
            Assert.Equal(White, left.GetPixel(110, 50));

            Bitmap right = DrawBubble(photo, BubbleShader.ArrowPosition.Right);
            // With the arrow on the right the band starts at x = 100, so (114, 42) shows white
            // from the bottom right and (114, 15) is empty. The left edge at (5, 15) is now body
            // and red.
            Assert.Equal(White, right.GetPixel(114, 42));
            Assert.Equal(0, right.GetPixel(114, 15));
            Assert.Equal(Red, right.GetPixel(5, 15));
        }

        [Fact]
        public void ArrowPositionsAreTheJavaConstants()
        {
            // The enum keeps Java's order and instances: Values lists Left then Right, ValueOf
            // returns the same object, and an unknown name throws as Java's valueOf does.
            Assert.Equal(new[] { BubbleShader.ArrowPosition.Left, BubbleShader.ArrowPosition.Right }, BubbleShader.ArrowPosition.Values());
            Assert.Same(BubbleShader.ArrowPosition.Right, BubbleShader.ArrowPosition.ValueOf("RIGHT"));
            Assert.Throws<Java.Lang.IllegalArgumentException>(() => BubbleShader.ArrowPosition.ValueOf("UP"));
        }

        [Fact]
        public void CropViewSavesThePhotoFlippedTurnedAndCutToTheRatio()
        {
            Android.Net.Uri photo = Photo(NewFolder());
            CropListener listener = new CropListener();
            UCropView cropView = new UCropView(null, null);
            cropView.SetListenersToViews();
            cropView.OverlayChangedInterface = listener;

            cropView.CropImageView.SetImageFlip(Flip.Horizonally);
            // The same Uri is input and output, so the crop is written over photo.jpg, which is
            // decoded below.
            cropView.CropImageView.SetImageUri(photo, photo);
            // The 60 x 40 photo gives 1.5; after a 90 degree turn the target becomes 40 / 60.
            Assert.Equal(60f / 40f, cropView.GetmGestureCropImageView().TargetAspectRatio, 3);
            cropView.LoadImageWithRotation(90);
            Assert.Equal(40f / 60f, cropView.GetmGestureCropImageView().TargetAspectRatio, 3);
            // CurrentAngle is read from the type, not from this view.
            Assert.Equal(90f, TransformImageView.CurrentAngle);
            // A ratio of 1 on the turned 40 x 60 picture gives a 40 x 40 square centred vertically
            // at offset (60 - 40) / 2 = 10, hence "0,10 40x40". Each quarter of the turned picture
            // is 20 x 30, so result row 10 is source row 20 (top half) and row 30 is source row 40
            // (bottom half).
            cropView.CropImageView.TargetAspectRatio = 1f;
            cropView.CropImageView.CropAndSaveImage(Bitmap.CompressFormat.Jpeg, 100, listener, 0, true, cropView.OverlayView.Visibility == ViewStates.Visible);

            Assert.True(listener.Done.Wait(5000));
            Assert.True(listener.Changes > 0);
            Assert.Equal(photo.Path + " 0,10 40x40", listener.Result);
            // Mirrored left to right, then turned clockwise: white, green above; blue, red below.
            Bitmap result = BitmapFactory.DecodeFile(photo.Path);
            AssertColour(White, result, 10, 10);
            AssertColour(Green, result, 30, 10);
            AssertColour(Blue, result, 10, 30);
            AssertColour(Red, result, 30, 30);

            // With the frame unchanged, the whole turned photo.
            listener.Done.Reset();
            cropView.CropImageView.CropAndSaveImage(Bitmap.CompressFormat.Jpeg, 100, listener, 0, false, true);
            Assert.True(listener.Done.Wait(5000));
            Assert.Equal(photo.Path + " 0,0 40x60", listener.Result);
        }

        [Fact]
        public void CropToAPlaceThatCannotBeWrittenReachesOnCropFailure()
        {
            string folder = NewFolder();
            CropListener listener = new CropListener();
            UCropView cropView = new UCropView(null, null);
            // The output Uri points into a folder that was never created, so writing fails and
            // OnCropFailure is called instead of OnBitmapCropped.
            cropView.CropImageView.SetImageUri(Photo(folder), Android.Net.Uri.Parse("file://" + folder + "/missing/out.jpg"));
            cropView.CropImageView.CropAndSaveImage(Bitmap.CompressFormat.Jpeg, 100, listener, 0, false, true);

            Assert.True(listener.Done.Wait(5000));
            Assert.StartsWith("failure", listener.Result);
        }
    }
}
