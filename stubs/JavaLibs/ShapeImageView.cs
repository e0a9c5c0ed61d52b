// Stand-in for the Java side of the shape-image-view library's shaders
// (com.github.siyamed.shapeimageview.shader, bound by 002), from the binding's members: BubbleShader
// draws a bitmap as a speech bubble, a rounded body with a triangle arrow on the left or right. The
// bitmap comes with the image paint: the caller sets a BitmapShader on it. The path is Skia's.
using System;
using Android.Graphics;
using Java.Interop;
using SkiaSharp;

namespace JavaLibs.ShapeImageView
{
    [JavaClass("com/github/siyamed/shapeimageview/shader/ShaderHelper")]
    abstract class ShaderHelper
    {
        public abstract void calculate(int bitmapWidth, int bitmapHeight, float width, float height, float scale, float translateX, float translateY);
        public abstract void draw(Canvas canvas, Paint imagePaint, Paint borderPaint);
        public abstract void reset();
    }

    [JavaClass("com/github/siyamed/shapeimageview/shader/BubbleShader")]
    class BubbleShader : ShaderHelper
    {
        readonly SKPath path = new SKPath();
        readonly Matrix matrix = new Matrix();
        int triangleHeightPx;
        ArrowPosition arrowPosition = ArrowPosition.LEFT;

        public int getTriangleHeightPx() => triangleHeightPx;
        public void setTriangleHeightPx(int triangleHeightPx) => this.triangleHeightPx = triangleHeightPx;
        public ArrowPosition getArrowPosition() => arrowPosition;
        public void setArrowPosition(ArrowPosition arrowPosition) => this.arrowPosition = arrowPosition;

        // The bubble over the whole view (width x height): the body, rounded by the arrow's height,
        // beside an arrow whose tip is in the middle of the view's side; the bitmap scaled, then moved.
        public override void calculate(int bitmapWidth, int bitmapHeight, float width, float height, float scale, float translateX, float translateY)
        {
            bool left = arrowPosition == ArrowPosition.LEFT;
            float body = left ? triangleHeightPx : width - triangleHeightPx;
            path.Reset();
            path.AddRoundRect(left ? new SKRect(body, 0, width, height) : new SKRect(0, 0, body, height), triangleHeightPx, triangleHeightPx);
            path.MoveTo(left ? 0 : width, height / 2);
            path.LineTo(body, height / 2 - triangleHeightPx);
            path.LineTo(body, height / 2 + triangleHeightPx);
            path.Close();
            matrix.Reset();
            matrix.PostScale(scale, scale);
            matrix.PostTranslate(translateX, translateY);
        }

        public override void draw(Canvas canvas, Paint imagePaint, Paint borderPaint)
        {
            imagePaint.Shader?.SetLocalMatrix(matrix);
            Draw(canvas, imagePaint);
            if (borderPaint != null)
            {
                Draw(canvas, borderPaint);
            }
        }

        public override void reset() => path.Reset();

        void Draw(Canvas canvas, Paint paint)
        {
            using (SKPaint sk = paint.ToSK())
            {
                canvas.Sk.DrawPath(path, sk);
            }
            canvas.Sk.Flush();
        }

        [JavaClass("com/github/siyamed/shapeimageview/shader/BubbleShader$ArrowPosition")]
        internal sealed class ArrowPosition
        {
            public static readonly ArrowPosition LEFT = new ArrowPosition("LEFT");
            public static readonly ArrowPosition RIGHT = new ArrowPosition("RIGHT");

            readonly string name;

            ArrowPosition(string name) { this.name = name; }

            public static ArrowPosition[] values() => new[] { LEFT, RIGHT };

            public static ArrowPosition valueOf(string name)
            {
                return Array.Find(values(), p => p.name == name) ?? throw new Java.Lang.IllegalArgumentException("No enum constant BubbleShader.ArrowPosition." + name);
            }
        }
    }
}
