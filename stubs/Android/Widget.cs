// Stand-in for Android.Widget of Xamarin.Android: the widgets the app's layouts and code use,
// with text, images, progress, adapters and toasts (printed and recorded by Stubs.Phone).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        /// <summary>
        /// defStyleRes is dropped in this stub; Android uses it as the fallback style.
        /// </summary>
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            // The layout's true rules, e.g. "alignParentBottom", "centerHorizontal".
            internal readonly HashSet<string> Rules = new HashSet<string>();
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string Text { get; set; } = "";
        /// <summary>
        /// It stays the default Color until SetTextColor is called; on Android it starts as the
        /// theme's text color.
        /// </summary>
        public Color CurrentTextColor { get; private set; }
        public void SetText(int resid) => Text = Resources.GetString(resid);
        public void SetText(string text, BufferType type) => Text = text;
        public void SetTextColor(Color color) => CurrentTextColor = color;

        public enum BufferType
        {
            Normal = 0,
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Drawable Drawable { get; private set; }
        public ScaleType CurrentScaleType { get; private set; } = ScaleType.FitCenter;
        public ColorFilter ColorFilter { get; private set; }

        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public virtual void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(Resources, bm);
        public virtual void SetImageResource(int resId) => Drawable = Resources.GetDrawable(resId);
        public virtual void SetImageURI(Android.Net.Uri uri) => Drawable = uri == null ? null : new BitmapDrawable(Resources, BitmapFactory.DecodeFile(uri.Path));
        public void SetScaleType(ScaleType scaleType) => CurrentScaleType = scaleType;
        public void SetAdjustViewBounds(bool adjustViewBounds) { }
        public void SetColorFilter(Color color) => ColorFilter = new ColorFilter(color);
        public void SetColorFilter(ColorFilter filter) => ColorFilter = filter;

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string name;
            ScaleType(string name) { this.name = name; }
            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");
            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public override string ToString() => name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public class SeekBar : ProgressBar
    {
        IOnSeekBarChangeListener listener;
        int progress;

        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override int Progress
        {
            get => progress;
            set
            {
                int clamped = Math.Max(0, Math.Min(Max, value));
                bool changed = clamped != progress;
                progress = clamped;
                if (changed)
                {
                    listener?.OnProgressChanged(this, progress, false);
                }
            }
        }

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => listener = l;

        // Plays a user's drag of the thumb to the given place.
        public void Drag(int value)
        {
            listener?.OnStartTrackingTouch(this);
            progress = Math.Max(0, Math.Min(Max, value));
            listener?.OnProgressChanged(this, progress, true);
            listener?.OnStopTrackingTouch(this);
        }

        public interface IOnSeekBarChangeListener : IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IAdapter
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        /// <summary>
        /// This does nothing here, so a GridView never rebinds its items; Android's BaseAdapter
        /// tells its registered observers, which makes the attached views refresh.
        /// </summary>
        public void NotifyDataSetChanged() { }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public IAdapter Adapter { get; set; }
        public void DeferNotifyDataSetChanged() { }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly Context context;
        string text;

        public Toast(Context context) { this.context = context; }

        public View View { get; set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            Toast toast = new Toast(context) { Duration = duration, text = text };
            TextView message = new TextView(context) { Id = Android.Resource.Id.Message, Text = text };
            LinearLayout layout = new LinearLayout(context);
            layout.AddView(message);
            toast.View = layout;
            return toast;
        }


        public void Show() => Stubs.Phone.Record("toast", Stubs.Layouts.VisibleText(View) ?? text);
        /// <summary>
        /// Cancel does nothing in this stub; on Android it hides a toast that is showing or drops
        /// one still queued.
        /// </summary>
        public void Cancel() { }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Center = 17,
        Top = 48,
        Bottom = 80,
        CenterHorizontal = 1,
        CenterVertical = 16,
    }
}
