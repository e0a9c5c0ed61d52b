/*
 * An ImageView inside a PhotoActivity that the user drags with one finger and scales and rotates
 * with two. State carries across touch events in fields. Down records the start point, and
 * PointerDown records a baseline vertical gap and angle between the fingers. Move either shifts
 * the view through layout margins or, with two pointers, scales and rotates it. Up and PointerUp
 * clear the pointer flags. Touches also mark the photo unsaved and hide or show the activity's
 * bars. The view is its own ITimeInterpolator, so rotation animations land on their end value
 * immediately.
 */
using System;
using Android.Annotation;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SolnoNex.Core;
using static Android.Resource;

namespace SolnoNex.CustomView
{
    class MyCustomImageView : ImageView, ITimeInterpolator
    {
        PhotoActivity photoActivity;

        public MyCustomImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// OnTouchEvent dereferences photoActivity, so touch handling needs this constructor. Width
        /// is read before layout here.
        /// </summary>
        public MyCustomImageView(Context context, PhotoActivity photoActivity) : base(context)
        {
            this.photoActivity = photoActivity;
            size = Width;
            SetScaleType(ScaleType.Matrix);
        }

        /// <summary>
        /// Raw screen position of the previous event; each Move step is measured from it.
        /// </summary>
        int lastX;
        int lastY;
        public bool pointer2 = false;
        public bool pointer1 = false;

        public bool Pointer2 { get => pointer2; set => pointer2 = value; }
        public bool Pointer1 { get => pointer1; set => pointer1 = value; }

        int lastPointer2X;
        int lastPointer2Y;
        int lastPointer1X;
        int lastPointer1Y;

        int currentPointer1Y;
        int currentPointer2Y;
        int currentPointer1X;
        int currentPointer2X;

        public int CustomHeight { get; set; }
        public int Custom { get; set; }

        int size;

        /// <summary>
        /// Baseline vertical gap between the two fingers, taken at PointerDown. While it is 0,
        /// two-finger moves skip scaling.
        /// </summary>
        float distance;

        Android.Widget.FrameLayout.LayoutParams layoutParams;

        float currentScale = 1f;
        float lastScale;

        float rotation, lastRotation;

        public override bool OnTouchEvent(MotionEvent e)
        {
            // A new LayoutParams at the current size is built on every event, but it is applied
            // only in the one-finger drag branch.
            layoutParams = new Android.Widget.FrameLayout.LayoutParams(this.Width, this.Height);

            var action = e.Action;

            int new_x = 0;
            int new_y = 0;

            rotation = 0;

            switch (e.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    photoActivity.SavedChanges = false;
                    lastX = (int)e.RawX;
                    lastY = (int)e.RawY;
                    Pointer1 = true;
                    lastPointer1X = (int)e.GetX(0);
                    lastPointer1Y = (int)e.GetY(0);
                    break;
                case MotionEventActions.Up:
                    photoActivity.ShowTopAndBottomBar();
                    Pointer1 = false;
                    break;
                case MotionEventActions.Move:
                    photoActivity.HideTopAndBottomBar();
                    // Example: with lastX 100, RawX 112 and Left 40, dx is 12 and new_x is 52.
                    int dx = (int)e.RawX - lastX;
                    int dy = (int)e.RawY - lastY;

                    new_x = this.Left + dx;
                    var right = this.Right;
                    var new_y_down = this.Top + dy;
                    var bottom = this.Bottom;

                    // Storing the raw position makes the next Move step relative to this one.
                    lastX = (int)e.RawX;
                    lastY = (int)e.RawY;

                    // One finger down and no second pointer: the view is moved by setting its left
                    // and top margins.
                    if (!Pointer2 && Pointer1)
                    {
                        layoutParams.LeftMargin = (new_x);
                        layoutParams.TopMargin = (new_y_down);
                        layoutParams.BottomMargin = 0;
                        layoutParams.RightMargin = 0;
                        photoActivity.DeleteItem(this);
                        this.LayoutParameters = (layoutParams);
                    }
                    else if (e.PointerCount > 1)
                    {

                        // Maps both pointers into the parent's coordinates, allowing for the
                        // view's current rotation and position.
                        currentPointer1X = (int)CalcRawCoords(e, 0)[0];
                        currentPointer1Y = (int)CalcRawCoords(e, 0)[1];

                        currentPointer2X = (int)CalcRawCoords(e, 1)[0];
                        currentPointer2Y = (int)CalcRawCoords(e, 1)[1];

                        if (distance != 0)
                        {
                            currentScale = CalculateScale();

                            if(currentScale != lastScale)
                            {
                                this.ScaleX = currentScale;
                                this.ScaleY = currentScale;
                                lastScale = currentScale;
                            }
                        }


                        // Rotates by the difference from the angle recorded at PointerDown. With
                        // duration 0 and an interpolator that returns 1, the change applies at
                        // once.
                        float currentRotation = Rotation(e);

                        rotation = currentRotation - lastRotation;

                        this.Animate().RotationBy(rotation).SetDuration(0).SetInterpolator(this).Start();
                    }
                    break;
                case MotionEventActions.PointerDown:
                    Pointer2 = true;

                    lastPointer2X = (int)e.GetY(1);
                    lastPointer2Y = (int)e.GetY(1);

                    // The baseline uses the first finger's Y from Down and the second finger's Y
                    // from this event, both in view coordinates.
                    distance = CalculateDistanceBetweenPoints(lastPointer1Y, lastPointer2Y);

                    lastRotation = Rotation(e);

                    break;
                // Both flags are cleared, so the remaining finger does not drag until a new Down.
                case MotionEventActions.PointerUp:
                    Pointer2 = false;
                    Pointer1 = false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns the angle in degrees of the line from pointer 1 to pointer 0, in the range of
        /// Atan2 (-180 to 180). Example: a delta of (0, 10) gives 90.
        /// </summary>
        float Rotation(MotionEvent motionEvent)
        {
            float delta_x = motionEvent.GetX(0) - motionEvent.GetX(1);
            float delta_y = motionEvent.GetY(0) - motionEvent.GetY(1);
            double radians = Java.Lang.Math.Atan2(delta_y, delta_x);
            return (float)RadianToDegree(radians);
        }

        double RadianToDegree(double angle)
        {
            return angle * (180.0 / Java.Lang.Math.Pi);
        }

        /// <summary>
        /// Returns the vertical gap rounded to one decimal place. Example: 300 and 420 give 120.
        /// The else branch uses lastPointer2Y, which is the value passed as point2 at the only call
        /// site.
        /// </summary>
        float CalculateDistanceBetweenPoints(float point1, float point2)
        {
            float distance = 0;

            if (point2 > point1)
            {
                distance = point2 - point1;
            }
            else
            {
                distance = point1 - lastPointer2Y;
            }
            var returnValue = (float)Math.Round(distance, 1);
            return returnValue;
        }

        /// <summary>
        /// Rotates the point about the view's centre by the view's rotation, then offsets it by
        /// Left and Top, giving coordinates in the parent's space.
        /// </summary>
        float[] CalcRawCoords(MotionEvent e, int pointer)
        {
            Matrix m = new Matrix();

            m.PostRotate(base.Rotation, Width / 2, Height / 2);
            m.PostTranslate(this.Left, this.Top);

            float[] arr = { e.GetX(pointer), e.GetY(pointer) };

            m.MapPoints(arr);

            return arr;
        }

        /// <summary>
        /// Divides the current vertical gap by the baseline, rounds to one decimal place,
        /// multiplies by the current ScaleX and clamps the result to 0.5–2.5. Example: a gap of 180
        /// over a baseline of 120 gives 1.5. At ScaleX 1.5 the same gap gives 2.25.
        /// </summary>
        float CalculateScale()
        {
            float between = 0;

            if (currentPointer2Y > currentPointer1Y)
            {
                between = currentPointer2Y - currentPointer1Y;
            }
            else
            {
                between = currentPointer1Y - currentPointer2Y;
            }
            var s = (float)Math.Round(between / distance, 1);

            s = (float)(s * this.ScaleX);

            if (s < 0.5f)
            {
                s = 0.5f;
            }
            if (s > 2.5f)
            {
                s = 2.5f;
            }

            return s;
        }

        /// <summary>
        /// Returns the first pointer's offset from the view's centre, with its sign set by
        /// quadrant. A pointer exactly on either centre line matches no branch and gives (0, 0).
        /// </summary>
        int[] CalculatePointerPositionInView(MotionEvent e)
        {
            var returnValue = new int[2];

            var halfWidth = this.Width / 2;
            var halfHeight = this.Height / 2;

            if (e.GetX(0) < halfWidth && e.GetY(0) < halfHeight)
            {
                returnValue[0] = -(halfWidth - (int)e.GetX(0));
                returnValue[1] = -(halfHeight - (int)e.GetY(0));
            }
            else if (e.GetX(0) < halfWidth && e.GetY(0) > halfHeight)
            {
                returnValue[0] = -(halfWidth - (int)e.GetX(0));
                returnValue[1] = ((int)e.GetY(0) - halfHeight);
            }
            else if (e.GetX(0) > halfWidth && e.GetY(0) < halfHeight)
            {
                returnValue[0] = ((int)e.GetX(0) - halfWidth);
                returnValue[1] = -(halfHeight - (int)e.GetY(0));
            }
            else if (e.GetX(0) > halfWidth && e.GetY(0) > halfHeight)
            {
                returnValue[0] = ((int)e.GetX(0) - halfWidth);
                returnValue[1] = ((int)e.GetY(0) - halfHeight);
            }

            return returnValue;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }

        /// <summary>
        /// Returns 1 for any input, so every animation using this interpolator sits at its end
        /// value from the start.
        /// </summary>
        public float GetInterpolation(float input)
        {
            return 1;
        }
    }
}
