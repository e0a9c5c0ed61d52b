// Parts of the phone that later work fills in: the camera frames and view drawing.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;

namespace Stubs
{
    public static class CameraFrames
    {
        public static byte[] Jpeg(int width, int height, int camera) => new byte[0];
        public static Android.Media.Image Yuv(int width, int height, int camera) => null;
    }

    public static class Drawing
    {
        public static Bitmap DrawView(View view) => Bitmap.CreateBitmap(Math.Max(1, view.Width), Math.Max(1, view.Height), Bitmap.Config.Argb8888);
    }
}
