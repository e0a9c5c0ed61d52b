/*
 * Declares checks for stickers and screen fill, plus requests for the original or stickered image.
 */
namespace LandeTro.interfaces
{
    public interface PhotoComparerInterface
    {
        bool CheckImageContainsSticker();
        bool CheckImageFillsScreen();
        void GetOriginalImage(bool fillsScreen, bool share);
        void GetImageWithStickers(bool fillsScreen, bool share);
    }
}
