
/*
 * Records one edit step with its type, rotation, flip direction and seek bar position, which
 * PhotoEditManager reads when undoing or redoing.
 */
namespace LandeTro.photo
{
    public class PhotoEditMove
    {
        public enum Flip { None, Horizontally, Vertically };
        /// <summary>
        /// PhotoEditManager treats ImageSlide as a flip step.
        /// </summary>
        public enum PhotoEditType { ImageCrop, ImageRotate, ImageSlide };
        public PhotoEditType EditType { get; set; }
        public int Rotation { get; set; }
        public Flip FlipDirection { get; set; }
        public int SeekBarPosition { get; set; }

        public PhotoEditMove(PhotoEditType editType, int rotation, Flip flipDirection, int seekBarPosition)
        {
            EditType = editType;
            Rotation = rotation;
            FlipDirection = flipDirection;
            SeekBarPosition = seekBarPosition;
        }

        /// <summary>
        /// Without a flip argument, FlipDirection keeps its default, Flip.None.
        /// </summary>
        public PhotoEditMove(PhotoEditType editType, int rotation, int seekBarPosition)
        {
            EditType = editType;
            Rotation = rotation;
            SeekBarPosition = seekBarPosition;
        }
    }
}
