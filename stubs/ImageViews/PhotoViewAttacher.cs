// Stand-in for the PhotoView library (ImageViews.Photo); the app only keeps a field of this type.
namespace ImageViews.Photo
{
    public class PhotoViewAttacher : Java.Lang.Object
    {
    }
}
