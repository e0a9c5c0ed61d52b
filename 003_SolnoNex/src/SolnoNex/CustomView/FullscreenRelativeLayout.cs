/*
 * A RelativeLayout that passes window insets on to its children with the left, top and right
 * system insets set to zero. Only the bottom inset is kept, so content can extend under the top
 * system bar while still keeping clear of whatever occupies the bottom. The constructors only
 * forward to the base class.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace SolnoNex.CustomView
{
    public class FullscreenRelativeLayout : RelativeLayout
    {
        public FullscreenRelativeLayout(Context context) : base(context)
        {
        }

        public FullscreenRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FullscreenRelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FullscreenRelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FullscreenRelativeLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Example: insets of (0, 63, 0, 126) reach the children as (0, 0, 0, 126).
        /// </summary>
        public override WindowInsets OnApplyWindowInsets(WindowInsets insets)
        {
            return base.OnApplyWindowInsets(insets.ReplaceSystemWindowInsets(0, 0, 0, insets.SystemWindowInsetBottom));
        }
    }
}
