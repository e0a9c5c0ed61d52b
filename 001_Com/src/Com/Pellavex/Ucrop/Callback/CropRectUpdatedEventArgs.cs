/*
 * Holds the rectangle and flag from a crop-rectangle-updated notification and exposes them
 * read-only as P0 and P1 for a managed event handler.
 */
using System;

namespace Com.Pellavex.Ucrop.Callback
{
    public class CropRectUpdatedEventArgs : global::System.EventArgs
    {
        global::Android.Graphics.RectF p0;
        bool p1;

        public CropRectUpdatedEventArgs(global::Android.Graphics.RectF p0, bool p1)
        {
            this.p0 = p0;
            this.p1 = p1;
        }

        public global::Android.Graphics.RectF P0 { get { return p0; } }
        public bool P1 { get { return p1; } }
    }
}
