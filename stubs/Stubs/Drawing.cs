// Stand-in for Android's view drawing, as far as a view's drawing cache needs it: the visible
// image views in the view and its children, each drawn at its place by its scale type (FIT_XY
// fills the view, CENTER keeps the picture's size, the others fit it in the middle). Nothing else
// is drawn.
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Stubs
{
    public static class Drawing
    {
        public static Bitmap DrawView(View view)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(Math.Max(1, view.Width), Math.Max(1, view.Height), Bitmap.Config.Argb8888);
            Draw(new Canvas(bitmap), view);
            return bitmap;
        }

        static void Draw(Canvas canvas, View view)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            if (view is ImageView image && image.Drawable is BitmapDrawable drawable && drawable.Bitmap != null)
            {
                canvas.DrawBitmap(drawable.Bitmap, null, Place(image, drawable.Bitmap), null);
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View child = group.GetChildAt(i);
                    canvas.Save();
                    canvas.Translate(child.GetX(), child.GetY());
                    Draw(canvas, child);
                    canvas.Restore();
                }
            }
        }

        // Where the picture lies in the image view.
        static RectF Place(ImageView image, Bitmap picture)
        {
            if (image.CurrentScaleType == ImageView.ScaleType.FitXy)
            {
                return new RectF(0, 0, image.Width, image.Height);
            }
            float scale = image.CurrentScaleType == ImageView.ScaleType.Center ? 1 : Math.Min((float)image.Width / picture.Width, (float)image.Height / picture.Height);
            float width = picture.Width * scale;
            float height = picture.Height * scale;
            return new RectF((image.Width - width) / 2, (image.Height - height) / 2, (image.Width + width) / 2, (image.Height + height) / 2);
        }
    }
}
