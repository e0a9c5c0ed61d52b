// Stand-in for the Java side of the crop-view library com.pellavex.ucrop (bound by 001), written from
// what the app reaches through the binding: UCropView with its OverlayView and GestureCropImageView,
// and the model's Flip and AspectRatio. There is no screen: a view's space is the loaded image's own
// pixels, nothing is drawn, and the crop is rendered and encoded for real (Android.Graphics on Skia).
// The UI thread hears the callbacks; the managed peers of UCropView's children sit in its managed
// peer (a FrameLayout), so the app's RemoveView and Visibility act on them.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Java.Interop;
using SkiaSharp;

namespace JavaLibs.Ucrop
{
    [JavaClass("com/pellavex/ucrop/model/Flip")]
    sealed class Flip
    {
        public static readonly Flip NONE = new Flip();
        public static readonly Flip HORIZONALLY = new Flip();
        public static readonly Flip VERTICALLY = new Flip();
    }

    [JavaClass("com/pellavex/ucrop/model/AspectRatio")]
    sealed class AspectRatio
    {
        readonly float aspectRatioX;
        readonly float aspectRatioY;

        public AspectRatio(string aspectRatioTitle, float aspectRatioX, float aspectRatioY)
        {
            this.aspectRatioX = aspectRatioX;
            this.aspectRatioY = aspectRatioY;
        }

        public float getAspectRatioX() => aspectRatioX;
        public float getAspectRatioY() => aspectRatioY;
    }

    // The library's handler on the main thread: posts to the phone's UI looper, or runs at once when
    // no app runs (the library used on its own).
    static class MainHandler
    {
        internal static void Post(Action action)
        {
            Android.OS.Looper looper = Stubs.Phone.MainLooper;
            if (looper == null || Stubs.Phone.Killed)
            {
                action();
            }
            else
            {
                looper.Post(action);
            }
        }
    }

    [JavaClass("com/pellavex/ucrop/view/UCropView")]
    class UCropView
    {
        readonly Context context;
        readonly OverlayView overlay = new OverlayView();
        readonly HashSet<string> pending = new HashSet<string>();
        GestureCropImageView gesture;
        GestureCropImageView attached;
        object overlayChangedInterface;
        bool listening;

        public UCropView(Context context, IAttributeSet attrs)
        {
            this.context = context;
            gesture = new GestureCropImageView(context) { Owner = this };
        }

        public OverlayView getOverlayView()
        {
            Attach();
            return overlay;
        }

        public GestureCropImageView getCropImageView()
        {
            Attach();
            return gesture;
        }

        public GestureCropImageView getmGestureCropImageView() => getCropImageView();

        // The overlay's changes reach the OverlayChangedInterface from now on.
        public void setListenersToViews() => listening = true;

        public object getOverlayChangedInterface() => overlayChangedInterface;
        public void setOverlayChangedInterface(object overlayChangedInterface) => this.overlayChangedInterface = overlayChangedInterface;
        public void hideCorners(bool hide) => overlay.DrawCorners = !hide;

        public void loadImageWithRotation(int rotationToAdd)
        {
            gesture.Rotation += rotationToAdd;
            gesture.Load();
        }

        // A new gesture view under the overlay, the image loaded again; setRotationToZero starts
        // afresh (no rotation, no flip), else both carry over.
        public void resetCropImageView(bool setRotationToZero)
        {
            GestureCropImageView old = gesture;
            gesture = new GestureCropImageView(context) { Owner = this };
            if (!setRotationToZero)
            {
                gesture.Rotation = old.Rotation;
                gesture.ImageFlip = old.ImageFlip;
            }
            Attach();
            gesture.Load();
        }

        // onChange or onAutoChange to the listener on the UI thread, once for all the changes made
        // before it runs (a load that settles, an edit).
        internal void Report(string callback)
        {
            if (!listening || !pending.Add(callback))
            {
                return;
            }
            MainHandler.Post(() =>
            {
                pending.Remove(callback);
                object listener = overlayChangedInterface;
                if (listener != null)
                {
                    JniHandles.CallManaged(listener, callback);
                }
            });
        }

        // The children's managed peers in this view's managed peer: each gesture view once, at the
        // bottom (under the overlay), so one the app removed stays out; the overlay on top.
        void Attach()
        {
            ViewGroup self = JniHandles.PeerOf<ViewGroup>(this);
            if (self == null)
            {
                return;
            }
            if (attached != gesture)
            {
                self.AddView(JniHandles.PeerOf<View>(gesture), 0);
                attached = gesture;
            }
            View frame = JniHandles.PeerOf<View>(overlay);
            if (frame.Parent == null)
            {
                self.AddView(frame);
            }
        }
    }

    // The crop frame's look and switches (nothing draws it here).
    [JavaClass("com/pellavex/ucrop/view/OverlayView")]
    class OverlayView
    {
        bool showCropFrame = true;
        bool showCropGrid = true;
        bool freestyleCropEnabled;
        int dimmedColor;
        internal bool DrawCorners = true;

        public void setShowCropFrame(bool show) => showCropFrame = show;
        public void setShowCropGrid(bool show) => showCropGrid = show;
        public bool isFreestyleCropEnabled() => freestyleCropEnabled;
        public void setFreestyleCropEnabled(bool freestyleCropEnabled) => this.freestyleCropEnabled = freestyleCropEnabled;
        public void setDimmedColor(int dimmedColor) => this.dimmedColor = dimmedColor;
    }

    // The image: decoded from the input Uri, flipped and turned, then placed by the matrix. The Uris
    // and the angle are static (the binding reads them so).
    [JavaClass("com/pellavex/ucrop/view/TransformImageView")]
    class TransformImageView
    {
        protected static float currentAngle;
        protected static Android.Net.Uri imageInputUri;
        protected static Android.Net.Uri imageOutputUri;
        protected Bitmap bitmap;
        protected readonly Matrix matrix = new Matrix();
        bool cropRectChanged;
        internal Flip ImageFlip = Flip.NONE;
        internal int Rotation;
        internal UCropView Owner;

        public TransformImageView(Context context) { }

        public static float getCurrentAngle() => currentAngle;
        public bool isCropRectChanged() => cropRectChanged;
        public void setCropRectChanged(bool cropRectChanged) => this.cropRectChanged = cropRectChanged;

        // Kept for this and the next loads: the flip of the image as decoded, not a further flip.
        public void setImageFlip(Flip imageFlip) => ImageFlip = imageFlip;

        public void setImageUri(Android.Net.Uri imageUri, Android.Net.Uri outputUri)
        {
            imageInputUri = imageUri;
            imageOutputUri = outputUri;
            Load();
        }

        internal void Load()
        {
            Bitmap source = imageInputUri == null ? null : BitmapFactory.DecodeFile(imageInputUri.Path);
            if (source == null)
            {
                bitmap = null;
                return;
            }
            Matrix turn = new Matrix();
            turn.PostScale(ImageFlip == Flip.HORIZONALLY ? -1 : 1, ImageFlip == Flip.VERTICALLY ? -1 : 1);
            turn.PostRotate(Rotation);
            bitmap = Bitmap.CreateBitmap(source, 0, 0, source.Width, source.Height, turn, true);
            Loaded();
            Owner?.Report("onChange");
        }

        protected virtual void Loaded()
        {
            matrix.Reset();
            currentAngle = Rotation;
        }

        // The image's bounds in the view.
        protected RectF ImageBounds()
        {
            RectF bounds = new RectF(0, 0, bitmap.Width, bitmap.Height);
            matrix.MapRect(bounds);
            return bounds;
        }

        protected float Scale()
        {
            float[] values = new float[9];
            matrix.GetValues(values);
            return (float)Math.Sqrt(values[0] * values[0] + values[3] * values[3]);
        }
    }

    // The crop frame (of the target ratio, in the middle of the image) and what the app does with it.
    [JavaClass("com/pellavex/ucrop/view/GestureCropImageView")]
    class GestureCropImageView : TransformImageView
    {
        readonly RectF cropRect = new RectF();
        float targetAspectRatio;
        bool touchEnabled = true;
        bool scaleEnabled = true;
        bool rotateEnabled = true;

        public GestureCropImageView(Context context) : base(context) { }

        public bool isTouchEnabled() => touchEnabled;
        public void setTouchEnabled(bool touchEnabled) => this.touchEnabled = touchEnabled;
        public bool isScaleEnabled() => scaleEnabled;
        public void setScaleEnabled(bool scaleEnabled) => this.scaleEnabled = scaleEnabled;
        public bool isRotateEnabled() => rotateEnabled;
        public void setRotateEnabled(bool rotateEnabled) => this.rotateEnabled = rotateEnabled;

        public float getTargetAspectRatio() => targetAspectRatio;

        // <= 0 or NaN: the image's own ratio. The frame takes the ratio, the image covers it.
        public void setTargetAspectRatio(float targetAspectRatio)
        {
            this.targetAspectRatio = targetAspectRatio;
            if (bitmap == null)
            {
                return;
            }
            if (!(targetAspectRatio > 0))
            {
                this.targetAspectRatio = (float)bitmap.Width / bitmap.Height;
            }
            SetCropFrame();
            setImageToWrapCropBounds();
            Owner?.Report("onChange");
        }

        // A load starts with the image's own ratio, no tilt and no zoom.
        protected override void Loaded()
        {
            targetAspectRatio = (float)bitmap.Width / bitmap.Height;
            reset();
        }

        public void reset()
        {
            matrix.Reset();
            currentAngle = Rotation;
            if (bitmap != null)
            {
                SetCropFrame();
            }
        }

        // The zoom back to 1 about the frame's centre; the tilt stays.
        public void resetScale()
        {
            float scale = 1 / Scale();
            matrix.PostScale(scale, scale, cropRect.CenterX(), cropRect.CenterY());
        }

        public void postRotate(float deltaAngle)
        {
            matrix.PostRotate(deltaAngle, cropRect.CenterX(), cropRect.CenterY());
            currentAngle += deltaAngle;
        }

        // Zooms the image about the frame's centre until it covers the whole frame.
        public void setImageToWrapCropBounds()
        {
            if (bitmap == null || !matrix.Value.TryInvert(out SKMatrix inverse))
            {
                return;
            }
            float cx = cropRect.CenterX();
            float cy = cropRect.CenterY();
            SKPoint centre = inverse.MapPoint(cx, cy);
            float zoom = 1;
            foreach (SKPoint corner in new[] { new SKPoint(cropRect.Left, cropRect.Top), new SKPoint(cropRect.Right, cropRect.Top), new SKPoint(cropRect.Left, cropRect.Bottom), new SKPoint(cropRect.Right, cropRect.Bottom) })
            {
                SKPoint d = inverse.MapVector(corner.X - cx, corner.Y - cy);
                zoom = Math.Max(zoom, Math.Max(Needed(d.X, centre.X, bitmap.Width), Needed(d.Y, centre.Y, bitmap.Height)));
            }
            if (zoom > 1.0001f)
            {
                matrix.PostScale(zoom, zoom, cx, cy);
                Owner?.Report("onAutoChange");
            }
        }

        // The zoom that brings a corner d away from the centre c (image pixels) within 0..size.
        static float Needed(float d, float c, float size) => d > 0 ? d / (size - c) : d < 0 ? -d / c : 1;

        // The frame, or the whole turned image when the frame was not changed or is hidden, at the
        // image's own resolution, written to the output Uri; the callback hears on the UI thread.
        // (The fourth argument, 0 from the app, is not used here.)
        public void cropAndSaveImage(Bitmap.CompressFormat format, int quality, object callback, int unused, bool cropRectChanged, bool overlayVisible)
        {
            Java.Lang.Throwable failure = null;
            Android.Net.Uri uri = imageOutputUri;
            int x = 0, y = 0, width = 0, height = 0;
            try
            {
                if (bitmap == null)
                {
                    throw new Java.Lang.IllegalStateException("No image loaded");
                }
                RectF image = ImageBounds();
                RectF area = cropRectChanged && overlayVisible ? cropRect : image;
                float scale = Scale();
                width = (int)Math.Round(area.Width() / scale);
                height = (int)Math.Round(area.Height() / scale);
                x = (int)Math.Round((area.Left - image.Left) / scale);
                y = (int)Math.Round((area.Top - image.Top) / scale);
                Bitmap result = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(result);
                canvas.Scale(1 / scale, 1 / scale);
                canvas.Translate(-area.Left, -area.Top);
                canvas.DrawBitmap(bitmap, matrix, null);
                using (FileStream stream = File.Create(uri.Path))
                {
                    result.Compress(format, quality, stream);
                }
            }
            catch (Exception e)
            {
                failure = e as Java.Lang.Throwable ?? new Java.Lang.Throwable(e.Message);
            }
            if (failure != null)
            {
                MainHandler.Post(() => JniHandles.CallManaged(callback, "onCropFailure", failure));
            }
            else
            {
                MainHandler.Post(() => JniHandles.CallManaged(callback, "onBitmapCropped", uri, x, y, width, height));
            }
        }

        // The largest frame of the target ratio in the middle of the image's bounds.
        void SetCropFrame()
        {
            RectF bounds = ImageBounds();
            float width = bounds.Width();
            float height = bounds.Height();
            if (width / height > targetAspectRatio)
            {
                width = height * targetAspectRatio;
            }
            else
            {
                height = width / targetAspectRatio;
            }
            cropRect.Set(bounds.CenterX() - width / 2, bounds.CenterY() - height / 2, bounds.CenterX() + width / 2, bounds.CenterY() + height / 2);
        }
    }
}
