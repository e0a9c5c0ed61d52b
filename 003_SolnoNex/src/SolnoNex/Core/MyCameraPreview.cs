/*
 * A SurfaceView that shows the Camera preview and configures the camera as its surface appears,
 * changes and goes away. It registers itself as the holder's callback: SurfaceCreated attaches the
 * camera and sets the display orientation. SurfaceChanged stops the preview, reapplies focus,
 * scene, white balance, JPEG and size settings, and restarts it. SurfaceDestroyed releases the
 * camera. Failures in these callbacks are written to the console rather than thrown, and
 * StopCamera is the explicit shutdown that clears MyCamera.
 */
using Android.Content;
using Android.Views;
using Android.Graphics;
using System;
using Android.App;
using Android.Util;
using Android.Hardware;
using System.Collections.Generic;
using System.Linq;
using Camera = Android.Hardware.Camera;

namespace SolnoNex.Core
{
    class MyCameraPreview : SurfaceView, ISurfaceHolderCallback
    {
        /// <summary>
        /// Each pair is matched with the HEIGHT value against a size's width and the WIDTH value
        /// against its height, i.e. the landscape sizes 1920x1080 and 1280x720.
        /// </summary>
        public readonly static int PICTURE_HEIGHT = 1920;
        public readonly static int PICTURE_WIDTH = 1080;

        public readonly static int PICTURE_LOW_HEIGHT = 1280;
        public readonly static int PICTURE_LOW_WIDTH = 720;
        public ISurfaceHolder SurfaceHolder
        {
            get;
            set;
        }

        public Context MyContext
        {
            get;
            set;
        }

        public Activity MyActivity
        {
            get;
            set;
        }
        public Camera MyCamera
        {
            get;
            set;
        }

        /// <summary>
        /// Display orientation in degrees, as last applied to the camera by SurfaceCreated.
        /// </summary>
        public int Rotation
        {
            get;
            set;
        }

        public MyCameraPreview(Context context, Camera camera, Activity activity) : base(context)
        {
            MyContext = context;
            MyCamera = camera;
            SurfaceHolder = Holder;
            Holder.AddCallback(this);
            MyActivity = activity;
            // Set for the legacy Camera preview, which pushes its own buffers to the surface.
            SurfaceHolder.SetType(SurfaceType.PushBuffers);
        }

        /// <summary>
        /// Runs after creation and after each resize; it returns early while the surface does not
        /// exist yet.
        /// </summary>
        public void SurfaceChanged(ISurfaceHolder holder, [Android.Runtime.GeneratedEnum] Android.Graphics.Format format, int width, int height)
        {
            if (MyCamera != null)
            {
                if (SurfaceHolder.Surface == null)
                {
                    return;
                }

                // The preview must be stopped before its parameters and size change; a failure
                // here, such as no preview running, is only logged.
                try
                {
                    MyCamera.StopPreview();
                }
                catch (Exception e)
                {
                    PrintException(e.StackTrace);
                }

                try
                {
                    Camera.Size optimalSize = null;
                    Camera.Parameters parameters = MyCamera.GetParameters();

                    // Auto focus is checked second, so it wins when the camera supports both
                    // modes; continuous focus is kept only when auto is absent.
                    if (parameters.SupportedFocusModes.Contains(Camera.Parameters.FocusModeContinuousPicture))
                    {
                        parameters.FocusMode = Camera.Parameters.FocusModeContinuousPicture;
                    }
                    if (parameters.SupportedFocusModes.Contains(Camera.Parameters.FocusModeAuto))
                    {
                        parameters.FocusMode = Camera.Parameters.FocusModeAuto;
                    }
                    // A camera without scene modes gives no list at all.
                    if (parameters.SupportedSceneModes != null && parameters.SupportedSceneModes.Contains(Camera.Parameters.SceneModeAuto))
                    {
                        parameters.SceneMode = Camera.Parameters.SceneModeAuto;
                    }

                    if (parameters.SupportedWhiteBalance.Contains(Camera.Parameters.WhiteBalanceAuto))
                    {
                        parameters.WhiteBalance = Camera.Parameters.WhiteBalanceAuto;
                    }

                    parameters.PictureFormat = Android.Graphics.ImageFormatType.Jpeg;
                    parameters.JpegQuality = 100;

                    var sizes = parameters.SupportedPictureSizes;
                    // The result never depends on the screen ratio checks: 1920x1080 is used when
                    // the camera lists it, else 1280x720, else the camera's first size.
                    optimalSize = ChooseOptimalSize(sizes, (MyActivity as PhotoActivity).Height, (MyActivity as PhotoActivity).Width);

                    parameters.SetPictureSize(optimalSize.Width, optimalSize.Height);
                    // Preview and picture share one size so the preview frames the picture
                    // exactly, where the camera offers that size for its preview; else the
                    // preview keeps its own size.
                    if (parameters.SupportedPreviewSizes.Any(s => s.Width == optimalSize.Width && s.Height == optimalSize.Height))
                        parameters.SetPreviewSize(optimalSize.Width, optimalSize.Height);

                    // Parameters take effect only once passed back, and the preview then restarts
                    // on this surface. A failure anywhere in this block is logged and leaves the
                    // preview stopped.
                    MyCamera.SetParameters(parameters);

                    MyCamera.SetPreviewDisplay(SurfaceHolder);
                    MyCamera.StartPreview();
                }
                catch (Exception e)
                {
                    PrintException(e.StackTrace);
                }
            }

        }

        private Camera.Size ChooseOptimalSize(IList<Camera.Size> sizes, int height, int width)
        {
            List<Camera.Size> correctSizes = new List<Camera.Size>();
            List<Camera.Size> correctLowSizes = new List<Camera.Size>();
            bool has1920 = false;
            bool has1280 = false;

            // The ratio uses the view's own Height and Width, rounded to two places, and is
            // compared with each size's width/height; for example, 1920/1080 rounds to 1.78.
            var targetRatio = System.Math.Round(((double)Height / Width), 2);
            foreach (Camera.Size s in sizes)
            {
                if (System.Math.Round(((double)s.Width / s.Height), 2) == targetRatio)
                {
                    if (s.Width >= width && s.Height >= height)
                    {
                        correctSizes.Add(s);
                    }

                    if (s.Width < width && s.Height < height)
                    {
                        correctLowSizes.Add(s);
                    }
                }

                // Records whether either preferred size is listed, whatever its ratio.
                if (s.Width == PICTURE_HEIGHT && s.Height == PICTURE_WIDTH)
                {
                    has1920 = true;
                }
                if (s.Width == PICTURE_LOW_HEIGHT && s.Height == PICTURE_LOW_WIDTH)
                {
                    has1280 = true;
                }
            }

            if (has1920)
            {
                // A new Size is built from the constants rather than returning the listed entry;
                // its width and height are the same.
                return new Camera.Size(MyCamera, PICTURE_HEIGHT, PICTURE_WIDTH);
            }

            if (has1280)
            {
                return new Camera.Size(MyCamera, PICTURE_LOW_HEIGHT, PICTURE_LOW_WIDTH);
            }

            // Fallback is whatever size the camera lists first.
            return sizes[0];
        }

        /// <summary>
        /// Attaches the surface and starts the preview, then sets the display orientation from the
        /// screen rotation.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                if (MyCamera != null)
                {
                    MyCamera.SetPreviewDisplay(holder);
                    MyCamera.StartPreview();
                    Rotation = SetRotation();
                    MyCamera.SetDisplayOrientation(Rotation);
                }
            }
            catch (Exception e)
            {
                PrintException(e.StackTrace);
            }
        }

        /// <summary>
        /// Maps screen rotation to display orientation degrees: natural 0 gives 90, 90 gives 0, 180
        /// gives 270 and 270 gives 180. It only computes the value; SurfaceCreated stores and
        /// applies it.
        /// </summary>
        public int SetRotation()
        {

            var rotation = MyActivity.WindowManager.DefaultDisplay.Rotation;

            switch (rotation)
            {
                case SurfaceOrientation.Rotation90:
                    return 0;
                case SurfaceOrientation.Rotation180:
                    return 270;
                case SurfaceOrientation.Rotation270:
                    return 180;
                default:
                    return 90;
            }
        }

        /// <summary>
        /// Releases the camera but, unlike StopCamera, keeps the reference in MyCamera.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            if (MyCamera != null)
            {
                MyCamera.Release();
            }
        }

        public void PrintException(string message)
        {
            Console.WriteLine("Camera exception: " + message);
        }

        /// <summary>
        /// Stops the preview before locking and releasing the camera, then clears MyCamera. The
        /// surface callbacks skip the camera afterwards, and a second call does nothing.
        /// </summary>
        public void StopCamera()
        {
            if (MyCamera != null)
            {
                MyCamera.StopPreview();
                MyCamera.Lock();
                MyCamera.Release();
                MyCamera = null;
            }
        }
    }
}
