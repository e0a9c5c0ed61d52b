/*
 * Holds the three float values from a zoom-in-after-move notification, in the order received, and
 * exposes them read-only as P0, P1 and P2.
 */
using System;

namespace Com.Pellavex.Ucrop.Callback
{
    public class ZoomInAfterMoveEventArgs : global::System.EventArgs
    {
        float p0;
        float p1;
        float p2;

        public ZoomInAfterMoveEventArgs(float p0, float p1, float p2)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.p2 = p2;
        }

        public float P0 { get { return p0; } }
        public float P1 { get { return p1; } }
        public float P2 { get { return p2; } }
    }
}
