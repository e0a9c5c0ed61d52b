/*
 * Holds the rectangle from a crop-move notification so that a managed event handler can read it as
 * P0.
 */
using System;

namespace Com.Pellavex.Ucrop.Callback
{
    public class CropMoveEventArgs : global::System.EventArgs
    {
        global::Android.Graphics.RectF p0;

        public CropMoveEventArgs(global::Android.Graphics.RectF p0)
        {
            this.p0 = p0;
        }

        public global::Android.Graphics.RectF P0 { get { return p0; } }
    }
}
