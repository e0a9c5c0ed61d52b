// Stand-in for Android.Media of Xamarin.Android: players and ringtones print what they would
// sound (Stubs.Phone records it); ExifInterface reads the orientation tag of a JPEG; the media
// scanner answers at once; ImageReader/Image hold a camera frame.
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Media
{
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8,
    }

    public class MediaPlayer : Java.Lang.Object
    {
        string source;

        public event EventHandler Prepared;

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Offset and length are ignored here, so the whole named file is used; Android plays only
        /// that range of the descriptor.
        /// </summary>
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => source = fd.Path;
        public void SetVolume(float leftVolume, float rightVolume) { }

        // As on a phone, Prepared is raised after Prepare returns.
        public void Prepare()
        {
            if (source == null || !File.Exists(source))
            {
                throw new Java.Lang.IllegalStateException("no data source");
            }
            Stubs.Phone.MainLooper.Post(() => Prepared?.Invoke(this, EventArgs.Empty));
        }

        public void Start()
        {
            IsPlaying = true;
            Stubs.Phone.Record("sound", "play " + System.IO.Path.GetFileName(source));
        }

        public void Stop()
        {
            IsPlaying = false;
            Stubs.Phone.Record("sound", "stop " + System.IO.Path.GetFileName(source));
        }

        public void Release() => IsPlaying = false;
    }

    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant());
        public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri) => new Ringtone(ringtoneUri);
    }

    public class Ringtone : Java.Lang.Object
    {
        readonly Android.Net.Uri uri;
        internal Ringtone(Android.Net.Uri uri) { this.uri = uri; }
        public bool IsPlaying { get; private set; }
        public void Play() { IsPlaying = true; Stubs.Phone.Record("sound", "play " + uri); }
        public void Stop() { IsPlaying = false; Stubs.Phone.Record("sound", "stop " + uri); }
    }

    public class AudioAttributes : Java.Lang.Object
    {
    }

    // Reads the orientation tag (0x0112) of a JPEG's EXIF block.
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationRotate90 = 6;
        public const int OrientationRotate180 = 3;
        public const int OrientationRotate270 = 8;

        readonly int orientation;

        public ExifInterface(string filename)
        {
            using (FileStream stream = File.OpenRead(filename))
            {
                orientation = ReadOrientation(stream);
            }
        }

        public ExifInterface(Stream inputStream) { orientation = ReadOrientation(inputStream); }

        /// <summary>
        /// Only the orientation tag is read here, and an orientation of 0 counts as absent. Every
        /// other tag gives defaultValue, unlike Android, which reads all EXIF tags.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation > 0 ? orientation : defaultValue;

        static int ReadOrientation(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            if (reader.ReadByte() != 0xFF || reader.ReadByte() != 0xD8)
            {
                return 0;
            }
            while (stream.Position < stream.Length)
            {
                if (reader.ReadByte() != 0xFF)
                {
                    return 0;
                }
                int marker = reader.ReadByte();
                int length = reader.ReadByte() << 8 | reader.ReadByte();
                byte[] segment = reader.ReadBytes(length - 2);
                if (marker == 0xE1 && segment.Length > 14 && segment[0] == 'E' && segment[1] == 'x' && segment[2] == 'i' && segment[3] == 'f')
                {
                    return FindOrientation(segment, 6);
                }
                if (marker == 0xDA)
                {
                    return 0;
                }
            }
            return 0;
        }

        static int FindOrientation(byte[] b, int tiff)
        {
            bool little = b[tiff] == 'I';
            int U16(int at) => little ? b[at] | b[at + 1] << 8 : b[at] << 8 | b[at + 1];
            int U32(int at) => little ? U16(at) | U16(at + 2) << 16 : U16(at) << 16 | U16(at + 2);
            int ifd = tiff + U32(tiff + 4);
            int count = U16(ifd);
            for (int i = 0; i < count; i++)
            {
                int entry = ifd + 2 + i * 12;
                if (U16(entry) == 0x0112)
                {
                    return U16(entry + 8);
                }
            }
            return 0;
        }
    }

    public static class MediaScannerConnection
    {
        public interface IOnScanCompletedListener : IJavaObject
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }

        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (string path in paths)
            {
                Stubs.Phone.Record("mediascan", path);
                callback?.OnScanCompleted(path, Android.Net.Uri.FromFile(new Java.IO.File(path)));
            }
        }
    }

    public class ImageReader : Java.Lang.Object
    {
        IOnImageAvailableListener listener;
        Handler handler;
        Image latest;

        ImageReader(int width, int height, ImageFormatType format)
        {
            Width = width;
            Height = height;
            Format = format;
            Surface = new Surface(this);
        }

        public int Width { get; }
        public int Height { get; }
        public ImageFormatType Format { get; }
        public Surface Surface { get; }

        /// <summary>
        /// maxImages is ignored here; Android limits how many images can be held at once.
        /// </summary>
        public static ImageReader NewInstance(int width, int height, [GeneratedEnum] ImageFormatType format, int maxImages) => new ImageReader(width, height, format);

        public void SetOnImageAvailableListener(IOnImageAvailableListener listener, Handler handler)
        {
            this.listener = listener;
            this.handler = handler;
        }

        /// <summary>
        /// This returns the last frame again on every call, even after it was already acquired;
        /// Android returns null when no new image has arrived.
        /// </summary>
        public Image AcquireLatestImage() => latest;

        // A closed reader takes no more frames.
        public void Close() => listener = null;

        // The camera puts a frame here.
        internal void Deliver(Image image)
        {
            latest = image;
            if (listener != null)
            {
                (handler ?? new Handler()).Post(() => listener.OnImageAvailable(this));
            }
        }

        public interface IOnImageAvailableListener : IJavaObject
        {
            void OnImageAvailable(ImageReader reader);
        }
    }

    public class Image : Java.Lang.Object
    {
        readonly Plane[] planes;

        internal Image(int width, int height, ImageFormatType format, params byte[][] planes)
        {
            Width = width;
            Height = height;
            Format = format;
            this.planes = Array.ConvertAll(planes, p => new Plane(p));
        }

        public int Width { get; }
        public int Height { get; }
        public ImageFormatType Format { get; }
        public Plane[] GetPlanes() => planes;
        public void Close() { }

        public class Plane : Java.Lang.Object
        {
            readonly byte[] data;
            internal Plane(byte[] data) { this.data = data; }
            public Java.Nio.ByteBuffer Buffer => Java.Nio.ByteBuffer.Wrap(data);
        }
    }
}
