// Stand-in for Android.Hardware (the old Camera API) and Android.Hardware.Camera2 of
// Xamarin.Android: two cameras (back "0", front "1") that give a generated test frame of the size
// asked for (Stubs.CameraFrames).
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Hardware
{
    public enum CameraFacing
    {
        Back = 0,
        Front = 1,
    }

    public class Camera : Java.Lang.Object
    {
        readonly int cameraId;
        Parameters parameters = new Parameters();

        Camera(int cameraId) { this.cameraId = cameraId; }

        /// <summary>
        /// Always 2 in this stub, unlike Android, which reports how many cameras the device has.
        /// </summary>
        public static int NumberOfCameras => 2;
        public static Camera Open() => new Camera(0);
        public static Camera Open(int cameraId) => new Camera(cameraId);
        public static void GetCameraInfo(int cameraId, CameraInfo cameraInfo) => cameraInfo.Facing = cameraId == 1 ? CameraFacing.Front : CameraFacing.Back;

        /// <summary>
        /// The same Parameters object is returned each time, so changes take effect without
        /// SetParameters; on Android each call gives a new copy, which applies only after
        /// SetParameters.
        /// </summary>
        public Parameters GetParameters() => parameters;
        public void SetParameters(Parameters parameters) => this.parameters = parameters;
        /// <summary>
        /// These do nothing in this stub; on Android they set up and run the live preview on the
        /// given surface.
        /// </summary>
        public void SetPreviewDisplay(ISurfaceHolder holder) { }
        public void SetDisplayOrientation(int degrees) { }
        public void StartPreview() { }
        public void StopPreview() { }
        public void Lock() { }
        public void Release() { }

        /// <summary>
        /// Only the jpeg callback is ever called here, posted to the main looper; Android calls
        /// shutter, then raw, then jpeg, for each one given.
        /// </summary>
        public void TakePicture(IShutterCallback shutter, IPictureCallback raw, IPictureCallback jpeg)
        {
            byte[] frame = Stubs.CameraFrames.Jpeg(parameters.PictureWidth, parameters.PictureHeight, cameraId);
            Stubs.Phone.MainLooper.Post(() => jpeg?.OnPictureTaken(frame, this));
        }

        public interface IShutterCallback : IJavaObject
        {
            void OnShutter();
        }

        public interface IPictureCallback : IJavaObject
        {
            void OnPictureTaken(byte[] data, Camera camera);
        }

        public class CameraInfo : Java.Lang.Object
        {
            public CameraFacing Facing { get; set; }
            public int Orientation { get; set; } = 90;
        }

        public class Size : Java.Lang.Object
        {
            public Size(Camera camera, int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class Parameters : Java.Lang.Object
        {
            public const string FocusModeContinuousPicture = "continuous-picture";
            public const string FocusModeAuto = "auto";
            public const string SceneModeAuto = "auto";
            public const string WhiteBalanceAuto = "auto";

            internal int PictureWidth = 1920;
            internal int PictureHeight = 1080;

            public IList<string> SupportedFocusModes => new List<string> { FocusModeAuto, FocusModeContinuousPicture };
            public IList<string> SupportedSceneModes => new List<string> { SceneModeAuto };
            public IList<string> SupportedWhiteBalance => new List<string> { WhiteBalanceAuto };
            public IList<Size> SupportedPictureSizes => new List<Size> { new Size(null, 1920, 1080), new Size(null, 1280, 720) };
            public IList<Size> SupportedPreviewSizes => SupportedPictureSizes;
            public string FocusMode { get; set; }
            public string SceneMode { get; set; }
            public string WhiteBalance { get; set; }
            public string FlashMode { get; set; } = "off";
            public ImageFormatType PictureFormat { get; set; }
            public int JpegQuality { get; set; }
            public void SetPictureSize(int width, int height) { PictureWidth = width; PictureHeight = height; }
            /// <summary>
            /// The preview size is dropped here, unlike Android, which stores it in the parameters.
            /// </summary>
            public void SetPreviewSize(int width, int height) { }
        }
    }
}

namespace Android.Hardware.Camera2
{
    public enum CameraError
    {
        CameraInUse = 1,
        MaxCamerasInUse = 2,
        CameraDisabled = 3,
        CameraDevice = 4,
        CameraService = 5,
    }

    public enum CameraTemplate
    {
        Preview = 1,
        StillCapture = 2,
    }

    public class CameraManager : Java.Lang.Object
    {
        internal CameraManager() { }
        public string[] GetCameraIdList() => new[] { "0", "1" };
        /// <summary>
        /// Any id, even an unknown one, gives the same characteristics here; Android throws
        /// IllegalArgumentException for an id that matches no camera.
        /// </summary>
        public CameraCharacteristics GetCameraCharacteristics(string cameraId) => new CameraCharacteristics();

        public void OpenCamera(string cameraId, CameraDevice.StateCallback callback, Handler handler)
        {
            CameraDevice device = new CameraDevice(cameraId);
            (handler ?? new Handler()).Post(() => callback.OnOpened(device));
        }
    }

    public class CameraCharacteristics : Java.Lang.Object
    {
        public static readonly Key ScalerStreamConfigurationMap = new Key("android.scaler.streamConfigurationMap");

        internal CameraCharacteristics() { }

        public Java.Lang.Object Get(Key key) => key == ScalerStreamConfigurationMap ? new Params.StreamConfigurationMap() : null;

        public class Key : Java.Lang.Object
        {
            internal Key(string name) { Name = name; }
            internal string Name { get; }
        }
    }

    public class CameraDevice : Java.Lang.Object
    {
        internal CameraDevice(string id) { Id = id; }

        public string Id { get; }

        public CaptureRequest.Builder CreateCaptureRequest(CameraTemplate templateType) => new CaptureRequest.Builder(templateType);

        public void CreateCaptureSession(IList<Surface> outputs, CameraCaptureSession.StateCallback callback, Handler handler)
        {
            CameraCaptureSession session = new CameraCaptureSession(this);
            (handler ?? new Handler()).Post(() => callback.OnConfigured(session));
        }

        public void Close() { }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnOpened(CameraDevice camera);
            public abstract void OnDisconnected(CameraDevice camera);
            public abstract void OnError(CameraDevice camera, [GeneratedEnum] CameraError error);
        }
    }

    public class CameraCaptureSession : Java.Lang.Object
    {
        internal CameraCaptureSession(CameraDevice device) { Device = device; }

        public CameraDevice Device { get; }

        // The preview: each SurfaceTexture among the request's targets shows this camera's frames.
        public int SetRepeatingRequest(CaptureRequest request, CaptureCallback listener, Handler handler)
        {
            foreach (Surface target in request.Targets)
            {
                if (target.Owner is SurfaceTexture texture)
                {
                    texture.Camera = int.Parse(Device.Id);
                }
            }
            // Always 0 here, and the listener is never called; Android returns a new sequence id
            // for each request and reports each repeated frame.
            return 0;
        }

        // A still capture puts a generated frame into each ImageReader among the request's targets.
        public int Capture(CaptureRequest request, CaptureCallback listener, Handler handler)
        {
            foreach (Surface target in request.Targets)
            {
                if (target.Owner is Android.Media.ImageReader reader)
                {
                    reader.Deliver(Stubs.CameraFrames.Yuv(reader.Width, reader.Height, Device.Id == "1" ? 1 : 0));
                }
            }
            (handler ?? new Handler()).Post(() => listener?.OnCaptureCompleted(this, request, new TotalCaptureResult()));
            return 0;
        }

        public void Close() { }

        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnConfigured(CameraCaptureSession session);
            public abstract void OnConfigureFailed(CameraCaptureSession session);
        }

        public abstract class CaptureCallback : Java.Lang.Object
        {
            public virtual void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result) { }
        }
    }

    public class CaptureRequest : Java.Lang.Object
    {
        public static readonly Key ControlMode = new Key("android.control.mode");
        public static readonly Key ControlAeMode = new Key("android.control.aeMode");
        public static readonly Key ControlAfMode = new Key("android.control.afMode");
        public static readonly Key ControlAfTrigger = new Key("android.control.afTrigger");
        public static readonly Key FlashMode = new Key("android.flash.mode");
        public static readonly Key JpegOrientation = new Key("android.jpeg.orientation");

        readonly Dictionary<Key, Java.Lang.Object> values;

        CaptureRequest(List<Surface> targets, Dictionary<Key, Java.Lang.Object> values)
        {
            Targets = targets;
            this.values = values;
        }

        internal List<Surface> Targets { get; }

        public class Key : Java.Lang.Object
        {
            internal Key(string name) { Name = name; }
            internal string Name { get; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly List<Surface> targets = new List<Surface>();
            readonly Dictionary<Key, Java.Lang.Object> values = new Dictionary<Key, Java.Lang.Object>();

            /// <summary>
            /// The template is ignored, so a request starts with no values; on Android each
            /// template fills in its own defaults.
            /// </summary>
            internal Builder(CameraTemplate template) { }

            public void AddTarget(Surface outputTarget) => targets.Add(outputTarget);
            public void Set(Key key, Java.Lang.Object value) => values[key] = value;
            public CaptureRequest Build() => new CaptureRequest(new List<Surface>(targets), new Dictionary<Key, Java.Lang.Object>(values));
        }
    }

    public class TotalCaptureResult : Java.Lang.Object
    {
    }
}

namespace Android.Hardware.Camera2.Params
{
    public class StreamConfigurationMap : Java.Lang.Object
    {
        static readonly Size[] sizes = { new Size(1920, 1080), new Size(1280, 720), new Size(640, 480) };

        /// <summary>
        /// Every format gets the same three sizes here; Android gives the sizes the camera supports
        /// for that format.
        /// </summary>
        public Size[] GetOutputSizes(int format) => (Size[])sizes.Clone();
        public Size[] GetOutputSizes(Java.Lang.Class klass) => (Size[])sizes.Clone();
    }
}
