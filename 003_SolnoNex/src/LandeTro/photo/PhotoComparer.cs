/*
 * Picks which image callback runs: it asks the interface whether the image fills the screen and
 * whether it holds stickers, then calls the sticker or original-image method. The fill result and
 * the share flag are passed through unchanged.
 */
using LandeTro.interfaces;

namespace LandeTro.photo
{
    public class PhotoComparer
    {
        private PhotoComparerInterface photoComparerInterface;
       
        public PhotoComparer(PhotoComparerInterface photoComparerInterface)
        {
            this.photoComparerInterface = photoComparerInterface;
        }

        public void GetImage(bool share)
        {
            // With no interface set, GetImage does nothing.
            if (photoComparerInterface != null)
            {
                if (photoComparerInterface.CheckImageFillsScreen())
                {
                    CheckImageContainsStickers(true, share);
                }
                else
                {
                    CheckImageContainsStickers(false, share);
                }
            }
        }

        private void CheckImageContainsStickers(bool fillsScreen, bool share)
        {
            if (photoComparerInterface.CheckImageContainsSticker())
            {
                photoComparerInterface.GetImageWithStickers(fillsScreen, share);
            }
            else
            {
                photoComparerInterface.GetOriginalImage(fillsScreen, share);
            }
        }

    }
}
