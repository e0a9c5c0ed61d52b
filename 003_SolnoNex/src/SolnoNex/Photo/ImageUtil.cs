/*
 * Turns Android Image frames into JPEG bytes and then into upright Bitmaps. JPEG frames are copied
 * out unchanged. YUV_420_888 frames are packed into one NV21-style array and compressed through
 * YuvImage. CreateBitmapFromArray decodes those bytes on a worker task, rotates the result, and
 * for camera 1 also mirrors it.
 */
using System.IO;

using Android.Graphics;
using Android.Media;
using Android.OS;

using Java.Nio;

using SolnoNex.Core;

namespace SolnoNex.Photo
{
    public class ImageUtil
    {
        /// <summary>
        /// Returns null for any format other than JPEG and YUV_420_888.
        /// </summary>
        public static byte[] imageToByteArray(Image image)
        {
            byte[] data = null;
            if ((int)image.Format == (int)ImageFormatType.Jpeg)
            {
                ByteBuffer buffer = image.GetPlanes()[0].Buffer;
                // A JPEG frame sits whole in the first plane, and the array is sized by that
                // buffer's capacity.
                data = new byte[buffer.Capacity()];
                buffer.Get(data);
                return data;
            }

            if ((int)image.Format == (int)ImageFormatType.Yuv420888)
            {
                data = NV21toJPEG(YUV_420_888toNV21(image), image.Width, image.Height);
            }
            return data;
        }

        public static async System.Threading.Tasks.Task<Bitmap> CreateBitmapFromArray(Image image, int rotation, int cameraNumber)
        {
            return await System.Threading.Tasks.Task.Run(() =>
            {
                byte[] photoArray = imageToByteArray(image);
                Bitmap bitmap = BitmapFactory.DecodeByteArray(photoArray, 0, photoArray.Length);
                Matrix matrix = new Matrix();
                if (bitmap != null)
                {
                    if (cameraNumber == 1)
                    {
                        // For camera 1 the rotation is combined with a horizontal mirror; PreScale
                        // applies the flip before the rotation.
                        matrix.PostRotate(PhotoActivity.ORIENTATIONS.Get(rotation));
                        if (cameraNumber == 1)
                        {
                            matrix.PreScale(-1, 1);
                        }
                    }
                    else
                    {
                        // One device model, matched exactly by Build.Model, gets the negated angle
                        // instead.
                        if (Build.Model.Equals("Nexus 5X"))
                        {
                            matrix.PostRotate(-PhotoActivity.ORIENTATIONS.Get(rotation));
                        }
                        else
                        {
                            matrix.PostRotate(PhotoActivity.ORIENTATIONS.Get(rotation));
                        }
                    }
                }
                Bitmap rotated = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                // The decoded frame is freed once turned; an unturned one is the result itself.
                if (rotated != bitmap)
                {
                    bitmap.Recycle();
                }
                return rotated;
            });
        }

        /// <summary>
        /// Writes the Y plane, then the V plane, then the U plane into one array sized by their
        /// remaining bytes.
        /// </summary>
        private static byte[] YUV_420_888toNV21(Image image)
        {
            byte[] nv21;
            ByteBuffer yBuffer = image.GetPlanes()[0].Buffer;
            ByteBuffer uBuffer = image.GetPlanes()[1].Buffer;
            ByteBuffer vBuffer = image.GetPlanes()[2].Buffer;

            int ySize = yBuffer.Remaining();
            int uSize = uBuffer.Remaining();
            int vSize = vBuffer.Remaining();

            nv21 = new byte[ySize + uSize + vSize];

            yBuffer.Get(nv21, 0, ySize);
            vBuffer.Get(nv21, ySize, vSize);
            uBuffer.Get(nv21, ySize + vSize, uSize);

            return nv21;
        }

        /// <summary>
        /// Compresses the full width-by-height rectangle at quality 100 into an in-memory stream.
        /// </summary>
        private static byte[] NV21toJPEG(byte[] nv21, int width, int height)
        {
            MemoryStream stream = new MemoryStream();
            YuvImage yuvImage = new YuvImage(nv21, ImageFormatType.Nv21, width, height, null);
            yuvImage.CompressToJpeg(new Rect(0, 0, width, height), 100, stream);
            return stream.ToArray();
        }
    }
}
