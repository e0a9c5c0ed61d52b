/*
 * Defines the string keys logged as analytics events for the camera, for taking, sharing and
 * saving pictures, for picking emoji, and for opening the editor and its crop, flip and rotate
 * modes.
 */
namespace LandeTro
{
    public class PhotoFirebaseEvents
    {
        //Firebase inner class constants
        public const string CameraMode = "camera_mode";
        public const string CameraOpened = "camera_open";
        public const string PictureTaken = "picture_taken";
        public const string PictureShared = "picture_shared";
        public const string PictureSaved = "picture_saved";
        /// <summary>
        /// Its value differs from its constant name, so callers must use the constant itself.
        /// </summary>
        public const string EmoticonPicked = "emoji";
        public const string EditorMode = "editor_mode";
        public const string EditorModeOpen = "editor_mode_open";
        public const string CropModeOpen = "crop_mode_open";
        public const string FlipModeOpen = "flip_mode_open";
        public const string RotateModeOpen = "rotate_mode_open";
    }
}
