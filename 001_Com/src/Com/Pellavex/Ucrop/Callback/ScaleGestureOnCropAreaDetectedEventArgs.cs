/*
 * Holds the MotionEvent from a scale-gesture-on-crop-area notification and exposes it read-only as
 * P0 for a managed event handler.
 */
using System;

namespace Com.Pellavex.Ucrop.Callback
{
    public class ScaleGestureOnCropAreaDetectedEventArgs : global::System.EventArgs
    {
        global::Android.Views.MotionEvent p0;

        public ScaleGestureOnCropAreaDetectedEventArgs(global::Android.Views.MotionEvent p0)
        {
            this.p0 = p0;
        }

        public global::Android.Views.MotionEvent P0 { get { return p0; } }
    }
}
