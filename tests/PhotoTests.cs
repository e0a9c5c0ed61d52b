/*
 * Runs the photo screen inside App and checks capture, the camera switch, flash modes, gallery
 * import with EXIF orientation, stickers, the crop, turn and mirror editor, and save and share.
 * Each test clicks views through Driver, then reads the resulting bitmaps and files. Pixels are
 * compared with Near, a summed RGB tolerance. A file is decoded only once Whole finds the JPEG end
 * marker at its very end, because the app rewrites a photo in place. Without that wait, a new
 * picture could be read half written or with an older, longer one's tail. The last test drives
 * PhotoEditManager alone with a listener that logs its callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Pellavex.Ucrop.View;
using LandeTro.photo;
using SolnoNex.Core;
using Stubs;
using Xunit;

namespace SolnoNex.Tests
{
    // The photo editor (jobs 15-19) as the Host drives it, and the rules the jobs rest on.
    public class PhotoTests
    {
        /// <summary>
        /// The colours CameraFrames gives the back and front cameras; the tests tell which camera a
        /// frame came from by them.
        /// </summary>
        static readonly Color Back = CameraFrames.Colours[0];
        static readonly Color Front = CameraFrames.Colours[1];
        static readonly Color Red = new Color(255, 0, 0);
        static readonly Color Blue = new Color(0, 0, 255);

        // The photo screen, its back camera streaming.
        static PhotoActivity Open()
        {
            App.Cmd("openCameraGallery");
            App.Until(() => Phone.Foreground is PhotoActivity);
            Streaming(Back);
            return (PhotoActivity)Phone.Foreground;
        }

        /// <summary>
        /// Waits until the preview shows the camera's colour at (540, 1800), the same point the
        /// capture checks read.
        /// </summary>
        static void Streaming(Color camera) => App.Until(() => ((TextureView)Driver.FindView("photoTextureView")).Bitmap is Bitmap b && Near(b.GetPixel(540, 1800), camera));

        // The camera's colour (its stripes and JPEG's error allowed), not another's.
        static bool Near(int pixel, Color colour) => Math.Abs((pixel >> 16 & 255) - colour.R) + Math.Abs((pixel >> 8 & 255) - colour.G) + Math.Abs((pixel & 255) - colour.B) < 90;

        /// <summary>
        /// Padding the id with spaces keeps it from matching a longer view name.
        /// </summary>
        static bool Shown(string id) => Driver.Screen().Contains(" " + id + " ");

        /// <summary>
        /// Assumes the image view holds a BitmapDrawable.
        /// </summary>
        static Bitmap Photo() => ((BitmapDrawable)((ImageView)Driver.FindView("photoImageView")).Drawable).Bitmap;

        static (int, int) Size(Bitmap bitmap) => (bitmap.Width, bitmap.Height);

        // The pictures in Pictures/<app_name>, once there are so many.
        static string[] Pictures(App app, int count = 1)
        {
            string folder = System.IO.Path.Combine(app.Data, "external", "Pictures", "SolnoNex");
            // Waits for exactly count files. With count 0 the folder must exist and be empty,
            // which is how a discarded photo is checked.
            App.Until(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length == count);
            return Directory.GetFiles(folder);
        }

        // A JPEG that ends where its picture ends: nothing of an older, longer one after it.
        static bool Whole(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            // Looks for the first FF D9 end marker from index 2 on; the file is whole only when
            // that first marker is its last two bytes. With no marker FirstOrDefault gives 0,
            // which never equals Length - 2 since Length > 4.
            return b.Length > 4 && Enumerable.Range(2, b.Length - 3).FirstOrDefault(i => b[i] == 0xFF && b[i + 1] == 0xD9) == b.Length - 2;
        }

        static Bitmap Written(string file)
        {
            App.Until(() => Whole(file));
            return BitmapFactory.DecodeFile(file);
        }

        // A photo taken: its file, once written.
        static string Capture(App app)
        {
            Driver.Click("captureButton");
            string file = Pictures(app).Single();
            // Waiting for the whole file keeps a half-written JPEG from being decoded.
            Written(file);
            return file;
        }

        /// <summary>
        /// Clicks run in the order given, which the undo and redo sequences rely on.
        /// </summary>
        static void Clicks(params string[] ids) => Array.ForEach(ids, id => Driver.Click(id));

        // A gallery picture, red on its left half and blue on its right, with an EXIF orientation.
        static string Picture(App app, int width, int height, int orientation)
        {
            Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            new Canvas(bitmap).DrawRect(new RectF(0, 0, width, height), new Paint { Color = Blue });
            new Canvas(bitmap).DrawRect(new RectF(0, 0, width / 2, height), new Paint { Color = Red });
            MemoryStream jpeg = new MemoryStream();
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, 95, jpeg);
            // A big-endian TIFF header with one IFD entry: tag 0x0112 (Orientation), type 3
            // (SHORT), count 1 and the value in its low byte. It ends with a zero link to a next
            // IFD and is 26 bytes long.
            byte[] tiff = { (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8, 0, 1, 0x01, 0x12, 0, 3, 0, 0, 0, 1, 0, (byte)orientation, 0, 0, 0, 0, 0, 0 };
            // The APP1 length counts its own two bytes, the six of "Exif\0\0" and the TIFF: 2 + 6
            // + 26 = 34, which fits the low byte.
            byte[] exif = new byte[] { 0xFF, 0xE1, 0, (byte)(8 + tiff.Length) }.Concat(Encoding.ASCII.GetBytes("Exif\0\0")).Concat(tiff).ToArray();
            // One file per orientation, so the loop's pictures do not overwrite each other.
            string file = System.IO.Path.Combine(app.Data, "gallery" + orientation + ".jpg");
            // The segment goes right after the two SOI bytes, where readers look for APP1.
            File.WriteAllBytes(file, jpeg.ToArray().Take(2).Concat(exif).Concat(jpeg.ToArray().Skip(2)).ToArray());
            return file;
        }

        static Bitmap FromGallery(string file)
        {
            // Sets the picture the gallery picker will return; the click then opens the picker.
            Driver.Gallery(file);
            Driver.Click("openGalleryImageButton");
            App.Until(() => Shown("photoImageView"));
            return Photo();
        }

        // The editor open on the photo: its rotate tab shown once the photo is written for it.
        static void Edit()
        {
            Func<int> opened = () => Phone.Events().Count(e => e.Text == "editor_mode {description=rotate_mode_open}");
            // The count is taken before the click, so the wait needs a new open event rather than
            // one left from an earlier edit.
            int before = opened();
            Driver.Click("editPhotoButton");
            App.Until(() => opened() > before);
        }

        static void Accept()
        {
            Driver.Click("acceptButton");
            // Returns only once the editor layout is gone; the file itself is awaited separately
            // with Written.
            App.Until(() => !Shown("editRelativeLayout"));
        }

        [Fact]
        public void CameraWritesItsFrameAndShowsItBackAsksBeforeDiscardingAndTheSwitchTakesTheOtherCamera()
        {
            using (App app = new App())
            {
                Open();
                string file = Capture(app);
                Assert.Matches(@"/external/Pictures/SolnoNex/\d{14}_SOLNONEX\.jpg$", file);
                Bitmap frame = BitmapFactory.DecodeFile(file);
                Assert.Equal((1080, 1920), Size(frame));
                Assert.True(Near(frame.GetPixel(540, 1800), Back));
                Assert.True(Near(Photo().GetPixel(540, 1800), Back));

                Driver.Back();
                // Back asks before discarding; answering yes deletes the file and returns to the
                // capture screen.
                Assert.NotNull(App.Wait("dialog", t => t == "Attention: Discard the photo? [Yes|No]"));
                Assert.True(Driver.Dialog(true));
                App.Until(() => Shown("captureButton"));
                Assert.Empty(Pictures(app, 0));

                Driver.Click("frontOrBackCameraImageButton");
                Streaming(Front);
                Assert.True(Near(BitmapFactory.DecodeFile(Capture(app)).GetPixel(540, 1800), Front));
            }
        }

        [Fact]
        public void FlashButtonCyclesAutoOnOffAndAFlashPictureIsTheStillCaptureTurnedUpright()
        {
            using (App app = new App())
            {
                PhotoActivity photo = Open();
                Assert.Equal(PhotoActivity.FLASH_OFF, photo.FlashState);
                // Click's result picks the state, so a failed click puts 0 in the list and fails
                // the compare. The four clicks go AUTO, ON, OFF and back to AUTO.
                int[] modes = Enumerable.Range(0, 4).Select(i => Driver.Click("flashImageButton") ? photo.FlashState : 0).ToArray();
                Assert.Equal(new[] { PhotoActivity.FLASH_AUTO, PhotoActivity.FLASH_ON, PhotoActivity.FLASH_OFF, PhotoActivity.FLASH_AUTO }, modes);
                // The still taken with flash on auto is the same upright 1080 x 1920 frame.
                Bitmap still = BitmapFactory.DecodeFile(Capture(app));
                Assert.Equal((1080, 1920), Size(still));
                Assert.True(Near(still.GetPixel(540, 1800), Back));
            }
        }

        [Fact]
        public void GalleryPictureIsShownTurnedByItsExifOrientation()
        {
            using (App app = new App())
            {
                Open();
                Bitmap shown = FromGallery(Picture(app, 400, 200, 6));
                // The picker is opened through a chooser asking for image/jpeg.
                Assert.NotNull(App.Wait("intent", t => t == "android.intent.action.CHOOSER android.intent.extra.INTENT={android.intent.action.GET_CONTENT image/jpeg } android.intent.extra.TITLE=Select Image"));
                // 1080 x 540 on the screen's width, then turned right: its left half on top.
                Assert.Equal((540, 1080), Size(shown));
                Assert.True(Near(shown.GetPixel(270, 100), Red));
                Assert.True(Near(shown.GetPixel(270, 980), Blue));
            }
        }

        [Fact]
        public void ExifOrientationTurnsOnlyByItsThreeRotations()
        {
            using (App app = new App())
            {
                Open();
                // EXIF 3 turns 180 degrees, bringing blue to the top left at full width. 8 turns
                // 270 degrees clockwise, so the 1080 x 540 picture stands 540 wide with its right
                // half (blue) on top. 2 is a mirror, which is not applied, so red stays top left.
                foreach (var (orientation, width, topLeft) in new[] { (3, 1080, Blue), (8, 540, Blue), (2, 1080, Red) })
                {
                    Bitmap shown = FromGallery(Picture(app, 400, 200, orientation));
                    Assert.Equal(width, shown.Width);
                    Assert.True(Near(shown.GetPixel(10, 10), topLeft), "orientation " + orientation);
                    Driver.Back();
                    // Back to the capture screen before the next picture is picked.
                    App.Until(() => Shown("captureButton"));
                }
            }
        }

        [Fact]
        public void StickerOfTheChosenCategoryIsAddedAndGoesOnlyWhenDroppedOnTheTrash()
        {
            using (App app = new App())
            {
                Open();
                Capture(app);
                Driver.Click("stickersButton");
                Assert.True(Shown("emojiGridView"));
                // Item 2 of the categories fills the grid with its four stickers; item 1 of the
                // grid is then added to the photo.
                Assert.True(Driver.Item("recyclerViewCategory", 2));
                GridView grid = (GridView)Driver.FindView("emojiGridView");
                App.Until(() => grid.Adapter.Count == 4);
                Assert.True(Driver.Item("emojiGridView", 1));
                View sticker = Driver.FindView("item0");
                // Picking a sticker closes the sticker panel.
                Assert.False(Shown("stickersRelativeLayout"));
                // One frame runs on the UI thread so the sticker is laid out before its place is
                // read.
                Phone.OnUi(Phone.Frame);
                // 150 dp wide, as high as its square picture, in the middle of the photo.
                Assert.Equal((315, 735, 450, 450), (sticker.Left, sticker.Top, sticker.Width, sticker.Height));

                Driver.Drag("item0", "saveImageButton");
                // Dropped anywhere but the trash, the sticker stays on the photo at a new place.
                Assert.Equal(ViewStates.Visible, sticker.Visibility);
                Assert.Equal((-153, -153), (sticker.Left, sticker.Top));
                Driver.Drag("item0", "deleteEditImageView");
                // Dropped on the trash, it is hidden and leaves the view tree.
                Assert.Equal(ViewStates.Gone, sticker.Visibility);
                Assert.DoesNotContain("item0", Driver.Screen());
            }
        }

        [Fact]
        public void EditorShowsThePhotoCancelAsksAndRestoresRatiosCropAndTheTiltTurns()
        {
            using (App app = new App())
            {
                Open();
                string file = Capture(app);
                Edit();
                GestureCropImageView crop = ((UCropView)Driver.FindView("cropView")).GetmGestureCropImageView();
                // The crop frame starts at the photo's own ratio, 1080 / 1920.
                Assert.Equal(1080f / 1920, crop.TargetAspectRatio, 3);

                Clicks("rotateRightButton", "cancelButton");
                // Answering no to the cancel question keeps the editor open with the turn.
                Assert.True(Driver.Dialog(false));
                Assert.True(Shown("editRelativeLayout"));
                Driver.Click("cancelButton");
                Assert.True(Driver.Dialog(true));
                App.Until(() => !Shown("editRelativeLayout"));
                // Cancelling with yes discards the turn: the file and the shown photo keep 1080 x
                // 1920.
                Assert.Equal((1080, 1920), Size(BitmapFactory.DecodeFile(file)));
                Assert.Equal((1080, 1920), Size(Photo()));

                Edit();
                Driver.Click("cropButton");
                // Seven ratio choices; item 4 sets 4:3 and item 2 sets 1:1.
                Assert.Equal(7, ((ViewGroup)Driver.FindView("cropRecyclerView")).ChildCount);
                crop = ((UCropView)Driver.FindView("cropView")).GetmGestureCropImageView();
                Assert.True(Driver.Item("cropRecyclerView", 4));
                // Waited on with a tolerance, as the ratio is a float set after the click.
                App.Until(() => Math.Abs(crop.TargetAspectRatio - 4f / 3) < 0.001);
                Assert.True(Driver.Item("cropRecyclerView", 2));
                App.Until(() => crop.TargetAspectRatio == 1);
                Accept();
                // A square crop of the 1080-wide photo writes 1080 x 1080.
                Assert.Equal((1080, 1080), Size(Written(file)));
                Assert.Equal((1080, 1080), Size(Photo()));

                // Back from the crop tab the tilt bar is there; after a turn undone the first tilt counts.
                Edit();
                Clicks("cropButton", "rotateButton", "rotateRightButton", "undoButton");
                Driver.Seek("rotateSeekBar", 60);
                // The seek bar sets the tilt: 9 degrees at 60.
                Assert.Equal(9f, TransformImageView.CurrentAngle, 3);
                Accept();
                // The whole picture, tilted by 9 degrees: 1080 * (cos 9 + sin 9) square.
                Assert.InRange(Written(file).Width, 1230, 1242);

                // A new edit tilts from level, and step by step the tilt keeps to the bar.
                Edit();
                // A new edit starts level, so 60 gives 9 again rather than adding to the earlier
                // tilt.
                Driver.Seek("rotateSeekBar", 60);
                Assert.Equal(9f, TransformImageView.CurrentAngle, 3);
                Driver.Seek("rotateSeekBar", 61);
                Driver.Seek("rotateSeekBar", 62);
                // Two more steps, from 60 to 62, add 1.8 degrees, giving 10.8.
                Assert.Equal(10.8f, TransformImageView.CurrentAngle, 3);
            }
        }

        [Fact]
        public void EditorTurnsAndMirrorsWithUndoAndRedoAndAcceptWritesThePhoto()
        {
            using (App app = new App())
            {
                Open();
                string file = Capture(app);
                Edit();
                Driver.Click("rotateRightButton");
                Assert.Equal(90f, TransformImageView.CurrentAngle);
                Driver.Click("undoButton");
                // Undo takes the turn back to 0; pressed again it redoes the turn to 90.
                Assert.Equal(0f, TransformImageView.CurrentAngle);
                Driver.Click("undoButton");
                Assert.Equal(90f, TransformImageView.CurrentAngle);
                // Mirror left to right, undo it, then undo again to redo it, so the photo ends
                // mirrored and turned.
                Clicks("reflectionButton", "reflectionRightButton", "undoButton", "undoButton");
                Accept();
                // Mirrored, then turned right: the frame's white mark (top left) lies bottom right.
                Bitmap turned = Written(file);
                // The file is 1920 x 1080; shown at the screen's width it becomes 1080 x (1080 *
                // 1080 / 1920 = 607.5), cut to 607.
                Assert.Equal((1920, 1080), Size(turned));
                Assert.True(Near(turned.GetPixel(1900, 1060), Color.White));
                Assert.True(Near(turned.GetPixel(1900, 20), Back));
                Assert.Equal((1080, 607), Size(Photo()));

                // The editor starts from the photo as shown, written over the longer file.
                Edit();
                Assert.True(Whole(file));
                // Mirror, undo, redo, undo leaves no change, so the file keeps 1080 x 607 with the
                // white mark where it was.
                Clicks("reflectionButton", "reflectionRightButton", "undoButton", "undoButton", "undoButton");
                Accept();
                Bitmap same = Written(file);
                Assert.Equal((1080, 607), Size(same));
                Assert.True(Near(same.GetPixel(1070, 600), Color.White));
                Assert.True(Near(same.GetPixel(10, 600), Back));

                // Mirrored upside down (the left button), undone and redone, then left to right,
                // undone to the first.
                Edit();
                Clicks("reflectionButton", "reflectionLeftButton", "undoButton", "undoButton", "reflectionRightButton", "undoButton");
                Accept();
                Bitmap mirrored = Written(file);
                Assert.True(Near(mirrored.GetPixel(1070, 10), Color.White));
                Assert.True(Near(mirrored.GetPixel(1070, 600), Back));
            }
        }

        [Fact]
        public void SaveWritesThePhotoWithItsStickerScansItAndToastsAndShareOffersItsContentUri()
        {
            using (App app = new App())
            {
                Open();
                string file = Capture(app);
                Driver.Click("stickersButton");
                Driver.Item("emojiGridView", 0);
                Driver.Click("saveImageButton");
                Assert.NotNull(App.Wait("toast", t => t == "Photo saved"));
                // The saved file is handed to the media scanner under its own path.
                Assert.NotNull(App.Wait("mediascan", t => t == file));
                // The plain sticker over the frame's detail makes a shorter JPEG: nothing of the
                // frame's is left after it.
                Assert.True(Whole(file));
                Bitmap saved = BitmapFactory.DecodeFile(file);
                Assert.Equal((1080, 1920), Size(saved));
                // The sticker covers the middle of the photo, while the bottom keeps the camera's
                // colour.
                Assert.True(Near(saved.GetPixel(540, 960), Color.White));
                Assert.True(Near(saved.GetPixel(540, 1800), Back));
                Driver.Click("shareImageButton");
                // Share sends the picture through a chooser with a content Uri built from the file
                // name, not a file path.
                Assert.NotNull(App.Wait("intent", t => t == "android.intent.action.CHOOSER android.intent.extra.INTENT={android.intent.action.SEND image/jpg android.intent.extra.STREAM=content://com.lantevex.SolnoNex.provider/pictures/SolnoNex/" + System.IO.Path.GetFileName(file) + " } android.intent.extra.TITLE=Share photo"));
            }
        }

        [Fact]
        public void SavedPictureKeepsThePhotosRatio()
        {
            using (App app = new App())
            {
                Open();
                // 400 x 300 shown at 1080 wide is 1080 x 810; saving keeps that size, with red on
                // the left and blue on the right.
                Assert.Equal((1080, 810), Size(FromGallery(Picture(app, 400, 300, 1))));
                Driver.Click("saveImageButton");
                Bitmap saved = Written(Pictures(app).Single());
                Assert.Equal((1080, 810), Size(saved));
                Assert.True(Near(saved.GetPixel(10, 400), Red));
                Assert.True(Near(saved.GetPixel(1070, 400), Blue));
            }
        }

        // Undo steps back over the last move to the one before it; pressed again it redoes; a crop
        // last is undone whole; with nothing to undo it goes back to the photo.
        [Fact]
        public void UndoStepsBackToTheMoveBeforeAndPressedAgainRedoes()
        {
            Moves heard = new Moves();
            // The second argument is an empty handler; only the listener's calls are checked.
            PhotoEditManager manager = new PhotoEditManager(heard, (s, e) => { });
            // With no moves, undo goes back to the photo preview.
            manager.CalculateBackMove();
            manager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageRotate, 0, 50));
            manager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageRotate, 90, 60));
            // Undo after two turns goes back by -90 to the earlier move's progress, 50; pressed
            // again it redoes +90 to 60.
            manager.CalculateBackMove();
            manager.CalculateBackMove();
            manager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageSlide, 0, PhotoEditMove.Flip.None, 0));
            manager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageSlide, 0, PhotoEditMove.Flip.Horizontally, 0));
            // Flips work the same way: undo restores the earlier move's flip None, and pressed
            // again it redoes Horizontally.
            manager.CalculateBackMove();
            manager.CalculateBackMove();
            manager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageCrop, 0, 0));
            // A crop as the last move is undone whole in one call.
            manager.CalculateBackMove();
            Assert.Equal(new[] { "preview", "undo rotate -90 to 50", "redo rotate 90 to 60", "undo flip None", "redo flip Horizontally", "undo crop" }, heard);
        }

        /// <summary>
        /// Logs each callback as text so the test can compare their order; OnChangeButtonIcon is
        /// not logged.
        /// </summary>
        class Moves : List<string>, PhotoEditManager.IPhotoEditManager
        {
            public void OnBackToPhotoPreview() => Add("preview");
            public void OnUndoRotateAction(bool isPreviousZero, int degrees, int progress) => Add("undo rotate " + degrees + " to " + progress);
            public void OnUndoFlipAction(PhotoEditMove.Flip flip) => Add("undo flip " + flip);
            public void OnChangeButtonIcon(bool isUndo) { }
            public void OnRedoRotateAction(int degrees, int progress) => Add("redo rotate " + degrees + " to " + progress);
            public void OnRedoFlipAction(PhotoEditMove.Flip flip) => Add("redo flip " + flip);
            public void OnUndoCropAction() => Add("undo crop");
        }
    }
}
