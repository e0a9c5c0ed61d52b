using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Pellavex.Ucrop.Callback;
using Com.Pellavex.Ucrop.Model;
using Com.Pellavex.Ucrop.View;
using AndroidX.RecyclerView.Widget;
using ImageViews.Photo;
using Java.Lang;
using Java.IO;
using SolnoNex.Adapter;
using SolnoNex.Adapter.Model;
using SolnoNex.CustomView;
using SolnoNex.CustomToast;
using SolnoNex.Photo;
using LandeTro.interfaces;
using LandeTro.data.emoji;
using LandeTro.photo;
using System;
using Math = System.Math;
using System.Threading.Tasks;
using System.Collections.Specialized;
using Exception = System.Exception;
using Console = System.Console;
using System.Collections.Generic;

namespace SolnoNex.Core
{
    /// <summary>
    /// Because Orientation and ScreenSize are listed as handled changes, Android does not recreate
    /// the activity when they change, so the capture and edit state held in fields survives.
    /// SingleInstance keeps one instance of this screen in its own task.
    /// </summary>
    [Activity(Label = "@string/AppTittleLabel", Theme = "@style/Theme.AppCompat.Light.NoActionBar", LaunchMode = LaunchMode.SingleInstance, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PhotoActivity : Activity, 
        TextureView.ISurfaceTextureListener, 
        Android.Hardware.Camera.IPictureCallback, 
        ImageReader.IOnImageAvailableListener, 
        PhotoActivityInterface, 
        HorizontalRecyclerAdapter.HorizontalRecyclerAdapterInteractionInterface, 
        PhotoEditManager.IPhotoEditManager, 
        IBitmapCropCallback, 
        SeekBar.IOnSeekBarChangeListener, 
        UCropView.IOverlayChangedInterface, 
        PhotoComparerInterface, 
        ViewTreeObserver.IOnGlobalLayoutListener
    {
        //globals
        public static readonly string ACTION_PHOTO = "ACTION_PHOTO";
        public static readonly string EXTRA_PHOTO_BUNDLE = "EXTRA_PHOTO_BUNDLE";

        public static readonly string ACTION_PHOTO_FROM_GALLERY = "ACTION_PHOTO_FROM_GALLERY";

        /// <summary>
        /// Camera plus external storage read and write permissions; nothing in this class reads the
        /// array.
        /// </summary>
        public static readonly string[] PermissionsToGrant = { Manifest.Permission.Camera, Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage };

        //widgets
        private ImageView photoImageView;
        private ImageView deleteEditImageView;
        private ImageButton backButton;
        private ImageButton saveImageButton;
        private ImageButton shareImageButton;
        private ImageButton openGalleryImageButton;
        private ImageButton frontOrBackCameraImageButton;
        private ImageButton flashImageButton;
        private ImageButton captureButton;
        private ImageButton editPhotoButton;
        private ImageButton stickersButton;
        private ImageButton cancelButton;
        private ImageButton undoButton;
        private ImageButton acceptButton;
        private ImageButton cropButton;
        private ImageButton rotateButton;
        private ImageButton reflectionButton;
        private LinearLayout rotateRightButton;
        private LinearLayout rotateLeftButton;
        private LinearLayout reflectionLeftButton;
        private LinearLayout reflectionRightButton;
        private ProgressBar progressBar;
        private SeekBar rotateSeekBar;
        private View photoSectionView;
        private RecyclerView cropRecyclerView;
        private RecyclerView recyclerViewCategory;
        private HorizontalRecyclerAdapter stickersHorizontalRecyclerAdapter;
        private HorizontalRecyclerAdapter categorystickersHorizontalRecyclerAdapter;
        private LinearLayout rotateLinarLayout;
        private LinearLayout reflectionLinearLayout;
        private RelativeLayout progressBarRelativeLayout;
        private RelativeLayout bottomEditRelativeLayout;
        private RelativeLayout stickersRelativeLayout;
        private RelativeLayout editRelativeLayout;
        private RelativeLayout topImageViewBar;
        private RelativeLayout bottomImageViewBar;
        private RelativeLayout seekBarRelativeLayout;
        private FrameLayout cameraPreviewFrameLayout;
        private GridView emojiGridView;
        private TextureView photoTextureView;
        private UCropView cropView;
        private OverlayView mOverlayView;
        private GestureCropImageView mGestureCropImageView;

        //flags
        private bool shouldInitializeCrop;
        /// <summary>
        /// Starts true and is set true again before every image reload made in code. OnChange
        /// clears it on the first overlay change after a reload instead of recording a crop, and
        /// OnAutoChange ignores changes while it is set.
        /// </summary>
        private bool initialEvent = true;
        /// <summary>
        /// Set only when the shown picture came from the gallery picker. OnBackPressed uses it to
        /// return straight to the camera without a prompt, and the discard dialog uses it to keep
        /// the gallery file.
        /// </summary>
        private bool isPictureFromGallery;

        //states
        public const int STATE_IMAGE_CAPTURE = 1;
        /// <summary>
        /// State holds either STATE_IMAGE_CAPTURE (camera live) or this value (a picture is shown).
        /// ChangeState writes it and swaps the widgets to match.
        /// </summary>
        public const int STATE_IMAGE_CAPTURED = 2;

        /// <summary>
        /// Values 3 to 7 belong to EditState, not State. ChangeEditState dispatches on them; the
        /// text and paint states lead to empty handlers.
        /// </summary>
        public const int STATE_TEXT_EDIT = 3;
        public const int STATE_EMOTICON_EDIT = 4;
        public const int STATE_EMOTICON_CATEGORY_LIST = 5;
        public const int STATE_EMOTICON_EDIT_AFTER_CHOOSE = 6;
        public const int STATE_PAINT_EDIT = 7;

        public const int EMOTICON_CATEGORY_ONE = 1;
        public const int EMOTICON_CATEGORY_TWO = 2;
        public const int EMOTICON_CATEGORY_THREE = 3;
        /// <summary>
        /// Drawable ids for the sticker category strip, in display order. A tap at list position p
        /// is passed on as category p + 1, so the first icon loads category 1.
        /// </summary>
        private List<int> CategoryList = new List<int> { Resource.Drawable.svg_cat1, Resource.Drawable.svg_cat4, Resource.Drawable.svg_cat3, Resource.Drawable.svg_cat0, Resource.Drawable.svg_cat_1, Resource.Drawable.svg_cat2 };

        public int State { get; set; }
        public int EditState { get; set; }

        public int EmojiCategory { get; set; }

        /// <summary>
        /// Values held by CameraNumber. OnPictureTaken mirrors the legacy JPEG when CameraNumber is
        /// 1, which is FRONT_CAMERA.
        /// </summary>
        public const int FRONT_CAMERA = 1;
        public const int BACK_CAMERA = 3;
        /// <summary>
        /// SetFlashOption cycles these as AUTO to ON, ON to OFF, and OFF to AUTO. Initialize starts
        /// at FLASH_OFF, so the first press selects auto.
        /// </summary>
        public const int FLASH_AUTO = 1;
        public const int FLASH_ON = 2;
        public const int FLASH_OFF = 3;

        private int lastX, lastY;

        /// <summary>
        /// Legacy preview view used below SDK 23. It is null when no legacy camera is open, and
        /// PrepareAppForImageCapture builds a new one only when it is null.
        /// </summary>
        private MyCameraPreview cameraPreview;

        public int FlashState { get; set; }
        /// <summary>
        /// Legacy camera handle. In this class it is set by GetCameraInstance on the pre-23
        /// branches. The capture click calls TakePicture only when it is non-null.
        /// </summary>
        public Android.Hardware.Camera MyCamera { get; set; }
        private bool imageAlreadyCaptured;
        private bool addPhotoView;
        /// <summary>
        /// Adapter for the emoji grid of the current category. The grid's item click reads the
        /// emoji file name from it by position.
        /// </summary>
        private MyEmojiAdapter myEmojiAdapter;
        private PhotoViewAttacher photoViewAttacher;
        private bool isMoving;
        /// <summary>
        /// Sticker views added on top of the photo in cameraPreviewFrameLayout. Each is tagged
        /// "item" plus the list count at the moment it is added, so with two stickers present the
        /// next one is tagged "item2".
        /// </summary>
        private List<View> itemsList;
        /// <summary>
        /// Bitmap shown after a capture or gallery pick. It is also the source that
        /// SaveBitmapForEdit writes, and OnBitmapCropped recycles it and sets it to null once a
        /// crop replaces the picture.
        /// </summary>
        private Bitmap currentScaledBitmap;
        private int currentId;
        /// <summary>
        /// Legacy camera index found by CheckFrontCameraAvailable. When several cameras face front,
        /// the highest index wins.
        /// </summary>
        private int frontCameraId;
        /// <summary>
        /// Camera2 id: the first entry of the system id list for the back camera, the second for
        /// the front.
        /// </summary>
        private string cameraId;
        /// <summary>
        /// Asset folder name for the current sticker category, returned by EmoticonPicker and used
        /// to load each emoji drawable.
        /// </summary>
        private string emoticonCategory;
        private bool twoCameras;
        /// <summary>
        /// Uri of the image the editor loads. Capture paths set it after SaveBitmapForEdit
        /// finishes, the gallery path sets it to the picked uri, and SaveBitmapFromView replaces it
        /// when the editor opens.
        /// </summary>
        private Android.Net.Uri currentImageUri;
        /// <summary>
        /// True when the front camera is selected. It is passed to OpenCamera2 and
        /// GetCameraInstance and hides the flash button.
        /// </summary>
        private bool isFaceCamera;
        /// <summary>
        /// Angle read back from TransformImageView.CurrentAngle after a rotation.
        /// OnStopTrackingTouch copies it into degree when a seek-bar drag ends.
        /// </summary>
        private int currentRotate;
        /// <summary>
        /// Raised by the undo and redo rotate handlers just before they move the seek bar in code;
        /// OnProgressChanged reads it and clears it.
        /// </summary>
        private bool autoSeekBarProgresChange;
        /// <summary>
        /// Owns the undo list PhotoEditMoves. A new instance is created each time the editor opens
        /// and when an edit is cancelled, and changes to its list drive the undo and accept buttons
        /// through MovesCollectionChanged.
        /// </summary>
        private PhotoEditManager photoEditManager;
        /// <summary>
        /// When false on a back press in the captured state, the user is asked before the picture
        /// is discarded. Saving, sharing and gallery picks set it; adding a sticker clears it.
        /// </summary>
        public bool SavedChanges { get; set; }
        private PhotoComparer photoComparer;
        private Button cropTextView;
        private Button rotateTextView;
        private Button reflectionTextView;


        /// <summary>
        /// Running total of the ±90 degree button presses; for example left, left, right gives -90.
        /// Nothing in this class reads it.
        /// </summary>
        private float leftAndRightSummary;

        /// <summary>
        /// Seek-bar angle from the previous progress callback. Each new progress rotates the image
        /// by the difference from this value, not by the absolute angle.
        /// </summary>
        private float lastRotate;
        /// <summary>
        /// Display size in pixels, used by CalculateResizeAfterCrop to scale the cropped bitmap to
        /// the screen.
        /// </summary>
        private int screenHeight;
        private int screenWidth;

        /// <summary>
        /// Last snapshot of the photo frame made by SaveBitmapFromView, then saved, shared or
        /// handed to the editor.
        /// </summary>
        private Bitmap bitmapToSave;

        /// <summary>
        /// Crop ratio choices shown in cropRecyclerView. Entry 0 is "original"; rotate, flip and
        /// undo handlers replace it with the crop view's current target ratio so that it follows
        /// the turned image.
        /// </summary>
        private List<ImageAndText> ratioList;
        /// <summary>
        /// Most recently configured camera2 session, which is either the preview session or the
        /// one-shot still session.
        /// </summary>
        private CameraCaptureSession cameraCaptureSession;
        /// <summary>
        /// Preview request builder, filled by CreateCameraPreview and sent repeatedly by
        /// UpdatePreview. The still request lives in captureRequestBuild.
        /// </summary>
        private CaptureRequest.Builder captureRequestBuilder;
        private Size imageDimension;
        /// <summary>
        /// Size from ChooseOptimalSize. It sets the texture buffer size for the preview and the
        /// size of the still-capture ImageReader.
        /// </summary>
        private Size previewSize;
        private ImageReader imageReader;
        /// <summary>
        /// Handler on mBackgroundThread's looper. Still-capture session and image callbacks run on
        /// it, and it is null between OnPause and the next OnResume.
        /// </summary>
        private Handler mBackgroundHandler;
        private HandlerThread mBackgroundThread;
        private bool captureCall;
        /// <summary>
        /// ImageReader of the current still capture. It is replaced on each capture, and its
        /// listener is this activity's OnImageAvailable.
        /// </summary>
        private ImageReader reader;
        /// <summary>
        /// Still-capture request builder, filled in TakePictureCamera2 and SetCamera2FlashOption
        /// and sent once when the capture session is configured.
        /// </summary>
        private CaptureRequest.Builder captureRequestBuild;
        /// <summary>
        /// Display rotation index from 0 to 3, read in CreateCameraPreview and passed to
        /// ImageUtil.CreateBitmapFromArray when a still image arrives.
        /// </summary>
        public int rotation;
        private int DSI_width;
        private int DSI_height;
        /// <summary>
        /// Display height over width as read in Initialize, for example 1920 / 1080 ≈ 1.78.
        /// </summary>
        private double screenRatio;
        /// <summary>
        /// Static map from display rotation index to JPEG orientation in degrees, filled in
        /// Initialize; for example rotation 0 maps to 90 and rotation 1 maps to 0.
        /// </summary>
        public static readonly SparseIntArray ORIENTATIONS = new SparseIntArray();
        /// <summary>
        /// Display pixel size read once in Initialize and passed to OpenCamera2 whenever the camera
        /// is reopened.
        /// </summary>
        public int Height { get; private set; }
        public int Width { get; private set; }
        /// <summary>
        /// Result of the last save (bitmap and uri). SaveBitmapFromView puts the new snapshot into
        /// it before calling SaveBitmapToFile, and the capture paths replace it after each
        /// SaveBitmapForEdit.
        /// </summary>
        private FileManager.SaveImageResult currentSaveImageResult = new FileManager.SaveImageResult();
        /// <summary>
        /// Rotation last recorded in the undo list. It is written as the "before" value of the next
        /// rotate move and updated to the "after" value.
        /// </summary>
        private int degree;
        /// <summary>
        /// False from the moment the editor opens until InitializeCropView has loaded the image.
        /// While it is false, seek-bar changes and drags rotate nothing and record nothing.
        /// </summary>
        private bool cropViewInitalized;
        /// <summary>
        /// Flip currently applied in the editor. FlipImage records it as the "before" move of the
        /// next flip.
        /// </summary>
        private PhotoEditMove.Flip currentFlip;
        /// <summary>
        /// Set by OnAutoChange when the crop view moves the image outside a reload made in code.
        /// InitializeCropView then reloads the image at rotation 0 and clears the flag.
        /// </summary>
        private bool imageBoundsChanged;

        /// <summary>
        /// The layout must be set before Initialize looks up its views, and FileManager.PathName is
        /// set before any save can run. The main activity's version label is hidden here and shown
        /// again when back leaves the capture screen.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            FirebaseAnalyticsHelper.LogPhotoEvent("camera_mode", "camera_open");
            MainViewActivity.Current.HideVersion(true);
            SetContentView(Resource.Layout.photo_activity);
            FileManager.PathName = Resources.GetString(Resource.String.app_name);
            Initialize();
        }

        /// <summary>
        /// The background thread is started before the camera is reopened, so camera2 still
        /// captures have a handler. The camera is reopened only in the capture state, so a picture
        /// already on screen stays.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            StartBackgroundThread();
            if (State == STATE_IMAGE_CAPTURE)
                PrepareAppForImageCapture();
        }

        /// <summary>
        /// The camera is released before the background thread stops, which keeps its callbacks
        /// from running on a handler that has gone away.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            CloseCameras();
            StopBackgroundThread();
        }

        /// <summary>
        /// Finds the views and wires their handlers. It ends by switching to the capture state,
        /// which opens the camera, and then building the adapters; those last calls need every view
        /// above to be found first, and CreateAdapters creates ratioList, which the rotate and flip
        /// handlers index.
        /// </summary>
        private void Initialize()
        {
            photoComparer = new PhotoComparer(this);
            DisplayMetrics displayMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            DSI_height = displayMetrics.HeightPixels;
            DSI_width = displayMetrics.WidthPixels;
            Height = displayMetrics.HeightPixels;
            Width = displayMetrics.WidthPixels;
            screenRatio = (double)DSI_height / (double)DSI_width;
            FileManager.GetEmojiList(this, null);
            itemsList = new List<View>();
            photoImageView = FindViewById<ImageView>(Resource.Id.photoImageView);
            photoImageView.ViewTreeObserver.PreDraw += (sender, e) =>
            {
                int measuredHeight = photoImageView.MeasuredHeight;
                int measuredWidth = photoImageView.MeasuredWidth;
            };
            topImageViewBar = FindViewById<RelativeLayout>(Resource.Id.topImageViewBar);
            bottomImageViewBar = FindViewById<RelativeLayout>(Resource.Id.bottomImageViewBar);
            // OnGlobalLayout keeps the edit bar hidden on each layout pass while the capture
            // button is showing.
            bottomImageViewBar.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            emojiGridView = FindViewById<GridView>(Resource.Id.emojiGridView);
            photoTextureView = FindViewById<TextureView>(Resource.Id.photoTextureView);
            photoTextureView.SurfaceTextureListener = this;
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            progressBarRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.progressBarRelativeLayout);
            bottomEditRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.bottomEditRelativeLayout);
            editPhotoButton = FindViewById<ImageButton>(Resource.Id.editPhotoButton);
            stickersButton = FindViewById<ImageButton>(Resource.Id.stickersButton);
            stickersRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.stickersRelativeLayout);
            photoSectionView = FindViewById<View>(Resource.Id.photoSectionView);
            // Tapping the photo area closes the sticker panel. The edit bar comes back only when
            // the capture button is not visible, so the edit bar is never shown over the live
            // camera.
            photoSectionView.Click += (sender, e) =>
            {
                stickersRelativeLayout.Visibility = ViewStates.Gone;
                if (captureButton.Visibility != ViewStates.Visible)
                    bottomEditRelativeLayout.Visibility = ViewStates.Visible;
            };
            cropRecyclerView = FindViewById<RecyclerView>(Resource.Id.cropRecyclerView);
            editRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.editRelativeLayout);
            recyclerViewCategory = FindViewById<RecyclerView>(Resource.Id.recyclerViewCategory);
            cropButton = FindViewById<ImageButton>(Resource.Id.cropButton);
            cropButton.Click += OnCropButtonClicked;
            cropTextView = FindViewById<Button>(Resource.Id.cropTextView);
            cropTextView.Click += OnCropButtonClicked;
            rotateButton = FindViewById<ImageButton>(Resource.Id.rotateButton);
            rotateButton.Click += OnRotateButtonClicked;
            rotateTextView = FindViewById<Button>(Resource.Id.rotateTextView);
            rotateTextView.Click += OnRotateButtonClicked;
            reflectionButton = FindViewById<ImageButton>(Resource.Id.reflectionButton);
            reflectionButton.Click += OnReflectionButtonClicked;
            reflectionTextView = FindViewById<Button>(Resource.Id.reflectionTextView);
            reflectionTextView.Click += OnReflectionButtonClicked;
            rotateLinarLayout = FindViewById<LinearLayout>(Resource.Id.rotateLinarLayout);
            reflectionLinearLayout = FindViewById<LinearLayout>(Resource.Id.reflectionLinearLayout);
            screenHeight = Resources.DisplayMetrics.HeightPixels;
            seekBarRelativeLayout = FindViewById<RelativeLayout>(Resource.Id.seekBarRelativeLayout);
            screenWidth = Resources.DisplayMetrics.WidthPixels;
            cropView = FindViewById<UCropView>(Resource.Id.cropView);
            mOverlayView = cropView.OverlayView;
            mGestureCropImageView = cropView.CropImageView;
            cropView.SetListenersToViews();
            cancelButton = FindViewById<ImageButton>(Resource.Id.cancelButton);
            // Asks for confirmation before throwing away the edits made in the editor.
            cancelButton.Click += (sender, e) =>
            {
                CreateEditCancelAlertDialog().Show();
            };
            acceptButton = FindViewById<ImageButton>(Resource.Id.acceptButton);
            // Stickers are removed first, because the cropped file replaces the displayed picture.
            // CropAndSaveImage writes JPEG at quality 100 and reports to this activity's
            // OnBitmapCropped. The last argument tells it whether the crop frame was showing.
            // Clearing OverlayChangedInterface stops OnChange and OnAutoChange during the crop;
            // SaveBitmapFromView sets it back.
            acceptButton.Click += (sender, e) =>
            {
                DeleteAllItems();
                if (cropView != null)
                {
                    cropView.CropImageView.CropAndSaveImage(Bitmap.CompressFormat.Jpeg, 100, this, 0, mGestureCropImageView.CropRectChanged, cropView.OverlayView.Visibility == ViewStates.Visible);
                    cropView.OverlayChangedInterface = null;
                }
            };
            undoButton = FindViewById<ImageButton>(Resource.Id.undoButton);
            // Hands the choice of move to PhotoEditManager, which was built with this activity as
            // its callback target. The image changes arrive through the OnUndo and OnRedo handlers
            // below.
            undoButton.Click += (sender, e) =>
            {
                photoEditManager.CalculateBackMove();
            };
            reflectionLeftButton = FindViewById<LinearLayout>(Resource.Id.reflectionLeftButton);
            reflectionLeftButton.Click += (sender, e) =>
            {
                FlipImage(Flip.Vertically);
            };
            reflectionRightButton = FindViewById<LinearLayout>(Resource.Id.reflectionRightButton);
            reflectionRightButton.Click += (sender, e) =>
            {
                FlipImage(Flip.Horizonally);
            };
            rotateSeekBar = FindViewById<SeekBar>(Resource.Id.rotateSeekBar);
            rotateSeekBar.SetOnSeekBarChangeListener(this);
            rotateRightButton = FindViewById<LinearLayout>(Resource.Id.rotateRightButton);
            rotateLeftButton = FindViewById<LinearLayout>(Resource.Id.rotateLeftButton);
            // Records the rotation, reads back the resulting angle, rebuilds the ratio list and
            // sets entry 0 to the rotated image's target ratio, then turns off touch so the image
            // cannot be dragged in rotate mode.
            rotateLeftButton.Click += (sender, e) =>
            {
                AddRotationToList(-90);
                currentRotate = (int)TransformImageView.CurrentAngle;
                leftAndRightSummary += -90f;
                CreateRatioAdapters();
                ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
                ResetRatioList();
                cropView.GetmGestureCropImageView().TouchEnabled = false;
            };
            rotateRightButton.Click += (sender, e) =>
            {
                AddRotationToList(90);
                currentRotate = (int)TransformImageView.CurrentAngle;
                leftAndRightSummary += 90f;
                CreateRatioAdapters();
                ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
                ResetRatioList();
                cropView.GetmGestureCropImageView().TouchEnabled = false;
            };
            // Builds a sticker 150dp wide with the drawable's height-to-width ratio, centred in
            // the photo frame. The analytics name strips dashes and ".png", so "cat-face.png" is
            // logged as "emoji_cat_face". The view is then added to the frame and to itemsList,
            // and the edit bar comes back.
            emojiGridView.ItemClick += (sender, e) =>
            {
                MyCustomImageView stickerImageView = new MyCustomImageView(this, this);
                string emojiName = (string)myEmojiAdapter.GetItem(e.Position);
                Drawable drawable = FileManager.LoadDrawableFromAsset(this, emoticonCategory, emojiName);
                FirebaseAnalyticsHelper.LogPhotoEvent("emoji_" + emojiName.Replace("-", "_").Replace(".png", ""), "emoji");
                stickerImageView.LayoutParameters = CalculateRatioAndGetDimensionsInDp(drawable);
                stickerImageView.Tag = "item" + itemsList.Count.ToString();
                stickerImageView.SetImageDrawable(drawable);
                stickerImageView.SetScaleType(ImageView.ScaleType.FitXy);
                cameraPreviewFrameLayout.AddView(stickerImageView);
                itemsList.Add(stickerImageView);
                ChangeEditState(STATE_EMOTICON_EDIT_AFTER_CHOOSE);
            };
            deleteEditImageView = FindViewById<ImageView>(Resource.Id.deleteEditImageView);
            FlashState = FLASH_OFF;
            cameraPreviewFrameLayout = FindViewById<FrameLayout>(Resource.Id.photoActivityCameraPreviewFrameLayout);
            backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            shareImageButton = FindViewById<ImageButton>(Resource.Id.shareImageButton);
            // PhotoComparer, built with this activity, picks which image to produce.
            // GetOriginalImage and GetImageWithStickers here both lead to
            // CheckImageFillsScreenAndSave with share set to true.
            shareImageButton.Click += (sender, e) =>
            {
                FirebaseAnalyticsHelper.LogPhotoEvent("picture_shared", "picture_shared");
                photoComparer.GetImage(true);
                if (!SavedChanges)
                    SavedChanges = true;
            };
            saveImageButton = FindViewById<ImageButton>(Resource.Id.saveImageButton);
            saveImageButton.Click += (sender, e) =>
            {
                FirebaseAnalyticsHelper.LogPhotoEvent("picture_saved", "picture_saved");
                SavedChanges = true;
                photoComparer.GetImage(false);
            };
            captureButton = FindViewById<ImageButton>(Resource.Id.captureButton);
            // Below SDK 21 a progress bar in the layout is shown, otherwise a wait dialog;
            // PrepareAppForImageEdit hides whichever one matches. The legacy camera reports JPEG
            // bytes to OnPictureTaken, and the camera2 path goes through TakePictureCamera2.
            captureButton.Click += (sender, e) =>
            {
                FirebaseAnalyticsHelper.LogPhotoEvent("picture_taken", "picture_taken");
                bottomImageViewBar.Visibility = ViewStates.Gone;
                if ((int)Build.VERSION.SdkInt < 21)
                    progressBarRelativeLayout.Visibility = ViewStates.Visible;
                else
                    ShowProgressBar();
                if (MyCamera != null)
                    MyCamera.TakePicture(null, null, this);
                if (MyCameraDevice != null)
                    TakePictureCamera2();
            };
            stickersButton.Click += OnStickersButtonClicked;
            editPhotoButton.Click += OnEditPhotoButtonClicked;
            backButton.Click += (sender, e) =>
            {
                OnBackPressed();
            };
            openGalleryImageButton = FindViewById<ImageButton>(Resource.Id.openGalleryImageButton);
            // The camera is closed before the picker opens. The picked image comes back in
            // OnActivityResult under PhotoManager.OPEN_GALLERY_REQUEST_CODE.
            openGalleryImageButton.Click += (sender, e) =>
            {
                CloseCameras();
                FileManager.currentFile = null;
                PhotoManager.GoToGallery(this);
            };
            flashImageButton = FindViewById<ImageButton>(Resource.Id.flashImageButton);
            flashImageButton.Click += (sender, e) =>
            {
                SetFlashOption();
            };
            frontOrBackCameraImageButton = FindViewById<ImageButton>(Resource.Id.frontOrBackCameraImageButton);
            frontOrBackCameraImageButton.Click += (sender, e) =>
            {
                FrontOrBackCamera();
            };
            // Filled before ChangeState below opens the camera, because CreateCameraPreview reads
            // the map when the device opens.
            ORIENTATIONS.Append(0, 90);
            ORIENTATIONS.Append(1, 0);
            ORIENTATIONS.Append(2, 270);
            ORIENTATIONS.Append(3, 180);
            // ChangeState opens the camera before CameraNumber is set to back. The first
            // switch-camera press then moves to the front camera, since isFaceCamera is still
            // false.
            ChangeState(STATE_IMAGE_CAPTURE);
            isPictureFromGallery = false;
            CameraNumber = BACK_CAMERA;
            CreateAdapters();
        }

        /// <summary>
        /// Two moves are recorded: the previous flip, then the new one, so undo can return to the
        /// earlier flip. For example, a vertical flip and then a horizontal one add (None),
        /// (Vertically), (Vertically), (Horizontally). The image is reloaded from currentImageUri
        /// with the flip applied, and initialEvent makes the reload's overlay change count as a
        /// reload rather than a crop.
        /// </summary>
        private void FlipImage(Flip flip)
        {
            PhotoEditMove.Flip editFlip = PhotoEditMove.Flip.None;
            photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageSlide, 0, currentFlip, 0));
            if (flip == Flip.Vertically)
                editFlip = PhotoEditMove.Flip.Vertically;
            else if (flip == Flip.Horizonally)
                editFlip = PhotoEditMove.Flip.Horizontally;
            photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageSlide, 0, editFlip, 0));
            cropView.CropImageView.SetImageFlip(flip);
            initialEvent = true;
            cropView.CropImageView.SetImageUri(currentImageUri, currentImageUri);
            currentFlip = editFlip;
        }

        /// <summary>
        /// Records a before/after pair, each with the current seek-bar progress. From degree 0, a
        /// right press adds (0, p) and (90, p) and leaves degree at 90. The crop view is then
        /// reloaded at the new rotation with initialEvent set.
        /// </summary>
        private void AddRotationToList(int newDegree)
        {
            photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageRotate, degree, rotateSeekBar.Progress));
            degree = newDegree;
            photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageRotate, newDegree, rotateSeekBar.Progress));
            initialEvent = true;
            cropView.LoadImageWithRotation(newDegree);
        }

        #region camera2_methods
        /// <summary>
        /// A new HandlerThread is made on every resume, and the handler is bound to that thread's
        /// looper.
        /// </summary>
        protected void StartBackgroundThread()
        {
            mBackgroundThread = new HandlerThread("Camera Background");
            mBackgroundThread.Start();
            mBackgroundHandler = new Handler(mBackgroundThread.Looper);
        }
        /// <summary>
        /// QuitSafely lets messages already queued finish. Join then waits for the thread to end,
        /// and the fields are cleared only when the join is not interrupted.
        /// </summary>
        protected void StopBackgroundThread()
        {
            mBackgroundThread.QuitSafely();
            try
            {
                mBackgroundThread.Join();
                mBackgroundThread = null;
                mBackgroundHandler = null;
            }
            catch (InterruptedException e)
            {
                e.PrintStackTrace();
            }
        }
        /// <summary>
        /// Open camera2 device. It is set in OnOpened, cleared by CloseCamera2 and OnError, and
        /// checked for null before a still capture or a preview update.
        /// </summary>
        private CameraDevice MyCameraDevice { get; set; }
        private CameraManager MyCameraManager { get; set; }
        /// <summary>
        /// Receives camera2 device events. OpenCamera2 passes a null handler, so these run on the
        /// looper of the thread that opened the camera.
        /// </summary>
        private class MyCameraStateCallback : CameraDevice.StateCallback
        {
            private PhotoActivity photoActivity;

            public MyCameraStateCallback(PhotoActivity photoActivity)
            {
                this.photoActivity = photoActivity;
            }
            // The camera passed in is closed: it may fail before OnOpened has set MyCameraDevice.
            public override void OnDisconnected(CameraDevice camera)
            {
                camera.Close();
            }

            /// <summary>
            /// The device is closed and the field cleared, so the capture click no longer takes the
            /// camera2 path.
            /// </summary>
            public override void OnError(CameraDevice camera, [GeneratedEnum] CameraError error)
            {
                camera.Close();
                photoActivity.MyCameraDevice = null;
            }

            /// <summary>
            /// Storing the device before building the preview matters, because CreateCameraPreview
            /// reads MyCameraDevice.
            /// </summary>
            public override void OnOpened(CameraDevice camera)
            {
                photoActivity.MyCameraDevice = camera;
                photoActivity.CreateCameraPreview();
            }
        }
        /// <summary>
        /// Callback for the preview session. Once configured, the session is stored and
        /// UpdatePreview starts the repeating preview request.
        /// </summary>
        private class MyCameraCaptureSessionCallback : CameraCaptureSession.StateCallback
        {
            private PhotoActivity photoActivity;
            public MyCameraCaptureSessionCallback(PhotoActivity photoActivity)
            {
                this.photoActivity = photoActivity;
            }
            public override void OnConfigured(CameraCaptureSession session)
            {
                photoActivity.cameraCaptureSession = session;
                photoActivity.UpdatePreview();
            }

            public override void OnConfigureFailed(CameraCaptureSession session)
            {
            }
        }

        /// <summary>
        /// Callback for the one-shot still session. It stores the session and sends the still
        /// request once on the background handler; the image then reaches the ImageReader and
        /// OnImageAvailable. Exceptions are only logged.
        /// </summary>
        private class MyCameraCaptureSessionCallbackCaptureImage : CameraCaptureSession.StateCallback
        {
            private PhotoActivity photoActivity;
            public MyCameraCaptureSessionCallbackCaptureImage(PhotoActivity photoActivity)
            {
                this.photoActivity = photoActivity;
            }
            public override void OnConfigured(CameraCaptureSession session)
            {
                try
                {
                    photoActivity.cameraCaptureSession = session;
                    photoActivity.cameraCaptureSession.Capture(photoActivity.captureRequestBuild.Build(), new MyCaptureSessionCallback(photoActivity), photoActivity.mBackgroundHandler);
                }
                catch (Exception e)
                {
                    Console.WriteLine("MyCameraCaptureSessionCallbackCaptureImage exception: " + e.StackTrace + "MESSAGE: " + e.Message);
                }
            }

            public override void OnConfigureFailed(CameraCaptureSession session)
            {
            }
        }
        /// <summary>
        /// Defers to the base callback; the captured image is delivered through the ImageReader,
        /// not here.
        /// </summary>
        private class MyCaptureSessionCallback : CameraCaptureSession.CaptureCallback
        {
            private PhotoActivity photoActivity;
            public MyCaptureSessionCallback(PhotoActivity photoActivity)
            {
                this.photoActivity = photoActivity;
            }
            public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
            {
                base.OnCaptureCompleted(session, request, result);
            }
        }

        /// <summary>
        /// Each override defers to the base listener, so scaling behaves as the base class does.
        /// </summary>
        private class MyScaleGestureDetector : ScaleGestureDetector.SimpleOnScaleGestureListener
        {
            private ImageView ImageView;

            public MyScaleGestureDetector(ImageView imageView)
            {
                ImageView = imageView;
            }

            public override bool OnScale(ScaleGestureDetector detector)
            {
                return base.OnScale(detector);
            }

            public override bool OnScaleBegin(ScaleGestureDetector detector)
            {
                return base.OnScaleBegin(detector);
            }

            public override void OnScaleEnd(ScaleGestureDetector detector)
            {
                base.OnScaleEnd(detector);
            }
        }

        /// <summary>
        /// Does nothing without an open camera2 device. With the back camera and flash not off, it
        /// builds a still-capture session whose request targets only the reader. Otherwise, meaning
        /// the front camera or flash off, it takes the current preview frame from the TextureView
        /// instead of capturing.
        /// </summary>
        private void TakePictureCamera2()
        {
            if (MyCameraDevice == null)
                return;
            if (CameraNumber != FRONT_CAMERA && FlashState != FLASH_OFF)
            {
                MyCameraManager = (CameraManager)GetSystemService(Android.Content.Context.CameraService);
                try
                {
                    CameraCharacteristics characteristics = MyCameraManager.GetCameraCharacteristics(MyCameraDevice.Id);
                    if (characteristics != null)
                        ((StreamConfigurationMap)characteristics.Get(CameraCharacteristics.ScalerStreamConfigurationMap)).GetOutputSizes((int)ImageFormatType.Jpeg);
                    // The reader holds at most one image. OnImageAvailable takes the latest one.
                    // The reader of an earlier capture is closed first.
                    reader?.Close();
                    reader = ImageReader.NewInstance(previewSize.Width, previewSize.Height, ImageFormatType.Yuv420888, 1);
                    List<Android.Views.Surface> outputSurfaces = new List<Android.Views.Surface>(2);
                    outputSurfaces.Add(reader.Surface);
                    // The preview surface is also an output of the new session, although the still
                    // request targets only the reader surface.
                    outputSurfaces.Add(new Android.Views.Surface(photoTextureView.SurfaceTexture));
                    captureRequestBuild = MyCameraDevice.CreateCaptureRequest(CameraTemplate.StillCapture);
                    captureRequestBuild.AddTarget(reader.Surface);
                    captureRequestBuild.Set(CaptureRequest.ControlMode, 1);
                    captureRequestBuild.Set(CaptureRequest.ControlAfMode, 4);
                    captureRequestBuild.Set(CaptureRequest.ControlAfTrigger, 1);
                    // Must run after captureRequestBuild is created, because it writes the flash
                    // settings into that builder.
                    SetCamera2FlashOption();
                    reader.SetOnImageAvailableListener(this, mBackgroundHandler);
                    MyCameraDevice.CreateCaptureSession(outputSurfaces, new MyCameraCaptureSessionCallbackCaptureImage(this), mBackgroundHandler);
                }
                catch (Exception e)
                {
                    Console.WriteLine("take picture exception: " + e.StackTrace);
                    // No picture comes: the wait dialog goes and the capture bar is back.
                    HideProgressBar();
                    bottomImageViewBar.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                // The UI swap runs on the main thread. The bitmap is saved on a worker afterwards,
                // so currentImageUri is set only once that save finishes.
                currentScaledBitmap = photoTextureView.Bitmap;
                RunOnUiThread(async () =>
                {
                    photoTextureView.Visibility = ViewStates.Gone;
                    photoImageView.Visibility = ViewStates.Visible;
                    photoImageView.SetImageBitmap(currentScaledBitmap);
                    if (photoImageView.Parent == null)
                        cameraPreviewFrameLayout.AddView(photoImageView);
                    ChangeState(STATE_IMAGE_CAPTURED);
                    EditState = STATE_EMOTICON_EDIT;
                    imageAlreadyCaptured = true;
                    await Task.Run(async () =>
                    {
                        currentSaveImageResult = await FileManager.SaveBitmapForEdit(currentScaledBitmap);
                        currentImageUri = currentSaveImageResult.Uri;
                    });
                });
            }
        }

        /// <summary>
        /// Opens the camera2 api .
        /// </summary>
        /// <param name="front">If set to <c>true</c> front.</param>
        /// <param name="width">Width of texture.</param>
        /// <param name="height">Height of texture.</param>
        private void OpenCamera2(bool front, int width, int height)
        {
            //when initializing again!!!
            imageDimension = null;
            // Both sizes are cleared so a reopen does not reuse the previous camera's sizes; if
            // the camera reports no stream map they stay null.
            previewSize = null;

            MyCameraManager = (CameraManager)GetSystemService(Android.Content.Context.CameraService);
            try
            {
                // The front camera uses the second id and the back camera the first. If the device
                // reports a single id and the front is asked for, the index fails and the catch
                // below only logs it.
                string[] cameras = MyCameraManager.GetCameraIdList();
                if (front)
                    cameraId = cameras[1];
                else
                    cameraId = cameras[0];
                
                // The setter shows the switch-camera button. Nothing here sets it back to false.
                if (cameras.Length > 1)
                    TwoCameras = true;
                if (isFaceCamera)
                    flashImageButton.Visibility = ViewStates.Gone;
                else
                    flashImageButton.Visibility = ViewStates.Visible;
                StreamConfigurationMap streamConfigMap = (StreamConfigurationMap)MyCameraManager.GetCameraCharacteristics(cameraId).Get(CameraCharacteristics.ScalerStreamConfigurationMap);

                if (streamConfigMap != null)
                {
                    Size[] sizes = streamConfigMap.GetOutputSizes((int)ImageFormatType.Jpeg);
                    
                    // First JPEG size the camera reports. Nothing in this class reads
                    // imageDimension.
                    imageDimension = sizes[0];
                    previewSize = ChooseOptimalSize(streamConfigMap.GetOutputSizes(Java.Lang.Class.FromType(typeof(SurfaceTexture))), Width, Height);
                }
                // A null handler makes the state callbacks run on the current thread's looper.
                MyCameraManager.OpenCamera(cameraId, new MyCameraStateCallback(this), null);
            }
            catch (Exception e)
            {
                Console.WriteLine("open camera 2 exception" + e.StackTrace);
            }
        }
        /// <summary>
        /// The returned size depends only on whether 1920×1080 is among the offered sizes: if it
        /// is, 1920×1080 is returned, otherwise 1280×720. The ratio lists are filled, but the
        /// return does not read them.
        /// </summary>
        Size ChooseOptimalSize(Size[] sizes, int height, int width)
        {
            List<Size> biggerOnes = new List<Size>();
            List<Size> smallerOnes = new List<Size>();
            bool haveSize = false;
            double ratio = System.Math.Round(Convert.ToDouble(Height) / Convert.ToDouble(Width), 2);

            foreach (Size option in sizes)
            {
                if (System.Math.Round(Convert.ToDouble(option.Width) / Convert.ToDouble(option.Height), 2) == ratio)
                {
                    if (option.Width >= width && option.Height >= height)
                        biggerOnes.Add(option);
                    if (option.Width < width && option.Height < height)
                        smallerOnes.Add(option);
                }
                if (option.Width == 1920 && option.Height == 1080)
                    haveSize = true;
            }
            if (haveSize)
                return new Size(1920, 1080);
            return new Size(1280, 720);
        }
        #endregion
        /// <summary>
        /// Legacy JPEG callback. On a worker it saves the bytes and gets a bitmap, mirrors it left
        /// to right for the front camera, rotates it by the preview's rotation, and scales it to
        /// the display size, for example 1080×1920. It saves that copy for editing and recycles the
        /// intermediates. The view swap then happens on the UI thread.
        /// </summary>
        public async void OnPictureTaken(byte[] data, Android.Hardware.Camera camera)
        {
            await Task.Run(async () =>
            {
                currentSaveImageResult = await PhotoManager.SaveFileInBytesFromCameraAndGetBitmap(this, data);
                Bitmap originalBitmap = currentSaveImageResult.Bitmap;
                Matrix matrix = new Matrix();
                if (CameraNumber == 1)
                {

                    // PreScale puts the mirror before the PostRotate below, so the image is
                    // flipped in its own axes and then turned.
                    matrix.PreScale(-1.0f, 1.0f);
                }
                matrix.PostRotate(cameraPreview.Rotation);
                Bitmap rotatedBitmap = Bitmap.CreateBitmap(originalBitmap, 0, 0, originalBitmap.Width, originalBitmap.Height, matrix, true);
                originalBitmap.Recycle();
                originalBitmap = null;
                currentScaledBitmap = Bitmap.CreateScaledBitmap(rotatedBitmap, Window.WindowManager.DefaultDisplay.Width, Window.WindowManager.DefaultDisplay.Height, true);
                FileManager.SaveImageResult saveImageResult = await FileManager.SaveBitmapForEdit(currentScaledBitmap);
                currentSaveImageResult = saveImageResult;
                rotatedBitmap.Recycle();
                rotatedBitmap = null;

                if (currentScaledBitmap != null)
                {
                    RunOnUiThread(() =>
                    {
                        photoImageView.SetImageBitmap(currentScaledBitmap);
                        currentImageUri = currentSaveImageResult.Uri;
                        photoImageView.Visibility = ViewStates.Visible;
                        photoTextureView.Visibility = ViewStates.Gone;
                        cameraPreviewFrameLayout.RemoveView(photoTextureView);
                        if (photoImageView.Parent == null)
                            cameraPreviewFrameLayout.AddView(photoImageView);
                        ChangeState(STATE_IMAGE_CAPTURED);
                        EditState = STATE_EMOTICON_EDIT;
                        imageAlreadyCaptured = true;
                    });
                }
            });
        }

        /// <summary>
        /// Closes and disposes the device, then clears the field; a second call does nothing
        /// because of the null check.
        /// </summary>
        public void CloseCamera2()
        {
            if (MyCameraDevice != null)
            {
                MyCameraDevice.Close();
                MyCameraDevice.Dispose();
                MyCameraDevice = null;
            }
        }

        /// <summary>
        /// When the texture becomes ready, the camera for the current side is opened;
        /// PrepareAppForImageCapture relies on this when the texture was not yet available.
        /// </summary>
        public void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
            OpenCamera2(isFaceCamera, width, height);
        }

        /// <summary>
        /// Returning true tells the TextureView to release the SurfaceTexture itself once the
        /// camera is closed.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface)
        {
            CloseCamera2();
            return true;
        }

        public void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
        }

        public void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface)
        {
        }

        /// <summary>
        /// Runs on the background handler. It converts the latest image using the display rotation
        /// and camera number, swaps the texture for the image view on the UI thread, and saves the
        /// bitmap for editing on a worker. currentImageUri is updated when that save completes.
        /// </summary>
        public async void OnImageAvailable(ImageReader reader)
        {
            await Task.Run(async () =>
            {
                currentScaledBitmap = await ImageUtil.CreateBitmapFromArray(reader.AcquireLatestImage(), rotation, CameraNumber);

                RunOnUiThread(async () =>
                {
                    photoTextureView.Visibility = ViewStates.Gone;
                    photoImageView.Visibility = ViewStates.Visible;
                    photoImageView.SetImageBitmap(currentScaledBitmap);
                    cameraPreviewFrameLayout.RemoveView(photoTextureView);
                    if (photoImageView.Parent == null)
                        cameraPreviewFrameLayout.AddView(photoImageView);
                    ChangeState(STATE_IMAGE_CAPTURED);
                    EditState = STATE_EMOTICON_EDIT;
                    imageAlreadyCaptured = true;
                    await Task.Run(async () =>
                    {
                        FileManager.SaveImageResult saveImageResult = await FileManager.SaveBitmapForEdit(currentScaledBitmap);
                        currentSaveImageResult = saveImageResult;
                        currentImageUri = currentSaveImageResult.Uri;
                    });
                });
            });
        }

        /// <summary>
        /// Called from OnOpened. It needs previewSize from OpenCamera2 and an available texture.
        /// The buffer is sized to previewSize so frames come in that size, and the JPEG orientation
        /// is looked up from the current display rotation, so rotation 0 gives 90. Any failure,
        /// including a null previewSize, is only logged.
        /// </summary>
        private void CreateCameraPreview()
        {
            try
            {
                SurfaceTexture texture = photoTextureView.SurfaceTexture;
                if (texture != null)
                {
                    texture.SetDefaultBufferSize(previewSize.Width, previewSize.Height);
                    Android.Views.Surface surface = new Android.Views.Surface(texture);
                    captureRequestBuilder = MyCameraDevice.CreateCaptureRequest(CameraTemplate.Preview);
                    captureRequestBuilder.AddTarget(surface);
                    rotation = (int)WindowManager.DefaultDisplay.Rotation;
                    captureRequestBuilder.Set(CaptureRequest.JpegOrientation, ORIENTATIONS.Get(rotation));
                    List<Android.Views.Surface> surfaces = new List<Android.Views.Surface>();
                    surfaces.Add(surface);

                    MyCameraDevice.CreateCaptureSession(surfaces, new MyCameraCaptureSessionCallback(this), null);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("create camera preveiew exception: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Writes flash settings into the still request for the back camera only; with the front
        /// camera the request keeps its template defaults.
        /// </summary>
        private void SetCamera2FlashOption()
        {
            if (CameraNumber != FRONT_CAMERA)
            {
                switch (FlashState)
                {
                    case FLASH_AUTO:
                        {
                            captureRequestBuild.Set(CaptureRequest.ControlAeMode, 2);
                            captureRequestBuild.Set(CaptureRequest.FlashMode, 2);
                            break;
                        }
                    case FLASH_ON:
                        {
                            captureRequestBuild.Set(CaptureRequest.FlashMode, 2);
                            break;
                        }
                    case FLASH_OFF:
                        {
                            captureRequestBuild.Set(CaptureRequest.FlashMode, 0);
                            break;
                        }
                }
            }
        }

        public int CameraNumber { get; set; }

        /// <summary>
        /// The setter also shows or hides the switch-camera button. CheckFrontCameraAvailable
        /// writes the backing field directly, which leaves the button untouched.
        /// </summary>
        public bool TwoCameras
        {
            get
            {
                return twoCameras;
            }
            set
            {
                twoCameras = value;
                if (value)
                    frontOrBackCameraImageButton.Visibility = ViewStates.Visible;
                else
                    frontOrBackCameraImageButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The width is fixed at 150dp converted to pixels, and the height keeps the drawable's
        /// proportion. At density 3 the width is 450px, so a 100×200 drawable gives ratio 2 and a
        /// height of 900px.
        /// </summary>
        private Android.Widget.FrameLayout.LayoutParams CalculateRatioAndGetDimensionsInDp(Drawable drawable)
        {
            int widthInDipAs150Dp = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 150, Resources.DisplayMetrics);

            float endHeight = drawable.IntrinsicHeight;
            float endWidth = drawable.IntrinsicWidth;
            float endRatio = endHeight / endWidth;

            return new Android.Widget.FrameLayout.LayoutParams(widthInDipAs150Dp, (int)Math.Round(widthInDipAs150Dp * endRatio), GravityFlags.Center);
        }

        /// <summary>
        /// The texture is never made shorter than the frame: if the frame is 1600px tall and 1200
        /// is asked for, 1600 is used.
        /// </summary>
        private void UpdateTextureViewSize(int vwidth, int vheight)
        {
            if (cameraPreviewFrameLayout.Height > vheight)
                vheight = cameraPreviewFrameLayout.Height;
            photoTextureView.LayoutParameters = new FrameLayout.LayoutParams(vwidth, vheight, GravityFlags.Center);
            photoTextureView.Invalidate();
        }

        /// <summary>
        /// Sends the preview request repeatedly on the background handler. Without an open device
        /// it does nothing.
        /// </summary>
        private void UpdatePreview()
        {
            if (MyCameraDevice != null)
            {
                try
                {
                    cameraCaptureSession.SetRepeatingRequest(captureRequestBuilder.Build(), null, mBackgroundHandler);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Update view exception: " + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Ratio choice from the crop strip. For a fixed entry the target becomes X/Y, so the (3,
        /// 4) entry gives 0.75. Free crop leaves the target as it is and turns on freestyle
        /// cropping. The adapter is given the list again and refreshed so the active marks redraw.
        /// </summary>
        public void OnItemSelected(int pos, ImageAndText imageAndText)
        {
            if (imageAndText != null)
            {
                if (!imageAndText.IsFreeCrop)
                    cropView.CropImageView.TargetAspectRatio = imageAndText.AspectRatio.AspectRatioX / imageAndText.AspectRatio.AspectRatioY;
                cropView.OverlayView.FreestyleCropEnabled = imageAndText.IsFreeCrop;
                HorizontalRecyclerAdapter horizontalRecyclerAdapter = cropRecyclerView.GetAdapter() as HorizontalRecyclerAdapter;
                horizontalRecyclerAdapter.List = ratioList;
                cropRecyclerView.SetAdapter(horizontalRecyclerAdapter);
                cropRecyclerView.GetAdapter().NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Sticker category tap: position 0 selects category 1, which matches the order of
        /// CategoryList.
        /// </summary>
        public void OnItemSelected(int pos)
        {
            recyclerViewCategory.GetAdapter().NotifyDataSetChanged();
            CategoryChoose(pos + 1);
        }

        public void OnCropFailed(Throwable p0)
        {
        }
        /// <summary>
        /// Decodes the cropped file and scales it by the smaller of the screen-to-image ratios. On
        /// a 1080×1920 screen, a 540×600 crop gives 2.0 and 3.2, so it is upscaled to 1080×1200,
        /// and a 2160×1000 crop gives 0.5, so it becomes 1080×500. An image that fits the width but
        /// not the height gets no scaled copy, so the caller receives null, and FitCenter is set on
        /// the image view.
        /// </summary>
        public async Task<Bitmap> CalculateResizeAfterCrop(Android.Net.Uri uri)
        {
            return await Task.Run(async () =>
            {
                Bitmap scaledBitmap = null;
                var original = new Java.IO.File(uri.Path);
                Bitmap originalBitmap = await BitmapFactory.DecodeFileAsync(uri.Path);
                float dps = TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, Resources.DisplayMetrics);
                float widthRatio = (float)screenWidth / (float)originalBitmap.Width;
                float heightRatio = (float)screenHeight / (float)originalBitmap.Height;
                float ratio = Math.Min(widthRatio, heightRatio);
                if (ratio > 1f && originalBitmap.Width <= screenWidth && originalBitmap.Height <= screenHeight)
                {
                    scaledBitmap = Bitmap.CreateScaledBitmap(originalBitmap, (int)(originalBitmap.Width * ratio), (int)(originalBitmap.Height * ratio), true);
                }
                else
                {
                    if (originalBitmap.Width > screenWidth)
                        scaledBitmap = Bitmap.CreateScaledBitmap(originalBitmap, (int)(originalBitmap.Width * ratio), (int)(originalBitmap.Height * ratio), true);
                }
                if (scaledBitmap == null)
                {
                    if (originalBitmap.Height <= screenHeight || originalBitmap.Width <= screenWidth)
                    {
                        RunOnUiThread(() => photoImageView.SetScaleType(ImageView.ScaleType.FitCenter));
                    }
                }
                originalBitmap.Recycle();
                originalBitmap = null;
                return scaledBitmap;
            });
        }

        /// <summary>
        /// Returns the widgets to the sticker-editing layout.
        /// </summary>
        public void OnBackToPhotoPreview()
        {
            PrepareAppForEmoticonEdit();
        }

        /// <summary>
        /// Reloads the image at the undone rotation, refreshes ratio entry 0, and keeps touch off
        /// unless the crop frame is showing. It then syncs degree and currentRotate and moves the
        /// seek bar with autoSeekBarProgresChange set, so that bar change does not rotate the image
        /// again.
        /// </summary>
        public void OnUndoRotateAction(bool isPreviousZero, int degrees, int seekBarProgress)
        {
            float currRotateDegree = TransformImageView.CurrentAngle;

            initialEvent = true;
            cropView.LoadImageWithRotation(degrees);
            ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
            ResetRatioList();
            if (cropView.OverlayView.Visibility != ViewStates.Visible)
            {
                cropView.GetmGestureCropImageView().TouchEnabled = false;
            }
            float aktualnyKat = TransformImageView.CurrentAngle;
            degree = degrees;
            currentRotate = degrees;
            autoSeekBarProgresChange = rotateSeekBar.Progress != seekBarProgress;
            rotateSeekBar.Progress = seekBarProgress;
        }

        /// <summary>
        /// Maps the edit-move flip to the crop view's flip, reloads the image with it, and then
        /// sets the view's flip back to None, leaving no flip setting behind for a later reload.
        /// </summary>
        public void OnUndoFlipAction(PhotoEditMove.Flip flip)
        {
            Flip flp = Flip.None;
            switch (flip)
            {
                case PhotoEditMove.Flip.Horizontally:
                    {
                        flp = Flip.Horizonally;
                        break;
                    }
                case PhotoEditMove.Flip.Vertically:
                    {
                        flp = Flip.Vertically;
                        break;
                    }
            }
            currentFlip = flip;
            cropView.CropImageView.SetImageFlip(flp);
            initialEvent = true;
            cropView.CropImageView.SetImageUri(currentImageUri, currentImageUri);
            if (flp != Flip.None)
                cropView.CropImageView.SetImageFlip(Flip.None);
        }
        /// <summary>
        /// Crop-complete callback from CropAndSaveImage. It shows the resized bitmap, or loads the
        /// file directly when no resize was made; the old bitmap is recycled. It then rebuilds the
        /// adapters, resets the crop view, closes the editor and brings back share, save and back.
        /// </summary>
        public async void OnBitmapCropped(Android.Net.Uri p0, int p1, int p2, int p3, int p4)
        {
            photoImageView.SetBackgroundColor(Color.Black);
            photoImageView.SetImageURI(null);
            bool vec = mGestureCropImageView.CropRectChanged;
            Bitmap scaled = await CalculateResizeAfterCrop(p0);

            if (currentScaledBitmap != null)
            {
                currentScaledBitmap.Recycle();
                currentScaledBitmap = null;
            }
            if (scaled != null)
            {
                photoImageView.SetImageBitmap(scaled);
                // Center shows the bitmap at its own pixel size, which CalculateResizeAfterCrop
                // has already fitted to the screen.
                photoImageView.SetScaleType(ImageView.ScaleType.Center);
            }
            else
            {
                photoImageView.SetImageURI(p0);
                photoImageView.SetScaleType(ImageView.ScaleType.Center);
            }

            CreateAdapters();
            cropView.CropImageView.Reset();
            editRelativeLayout.Visibility = ViewStates.Gone;
            cropView.RemoveView(cropView.GetmGestureCropImageView());
            cropView.ResetCropImageView(true);
            shareImageButton.Visibility = ViewStates.Visible;
            saveImageButton.Visibility = ViewStates.Visible;
            backButton.Visibility = ViewStates.Visible;
            DeleteAllItems();
        }
        /// <summary>
        /// Rebuilds the sticker category strip with its first item marked active. The
        /// CategoryChoose(1) call also loads category 1's grid and, through ChangeEditState, sets
        /// EditState to the category-list state and shows share and save. The ratio list is rebuilt
        /// as well.
        /// </summary>
        private void CreateAdapters()
        {
            stickersHorizontalRecyclerAdapter = new HorizontalRecyclerAdapter(this, CreateImageAndTextList(CategoryList, null), this)
            {
                IsStickersAdapter = true
            };
            stickersHorizontalRecyclerAdapter.List[0].IsActive = true;
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
            recyclerViewCategory.SetLayoutManager(linearLayoutManager);
            recyclerViewCategory.SetAdapter(stickersHorizontalRecyclerAdapter);
            CategoryChoose(1);
            CreateRatioAdapters();
        }

        /// <summary>
        /// Replaces ratioList and its adapter with seven fresh entries, dropping any earlier
        /// selection. Entry 0 ("original") starts active with a 0:0 ratio and the second entry is
        /// free crop.
        /// </summary>
        public void CreateRatioAdapters()
        {
            ratioList = new List<ImageAndText>();
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 0f, 0f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original, IsActive = true });
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 1f, 1f), ImageText = Resources.GetString(Resource.String.RatioFreeCrop), ImageResource = Resource.Mipmap.ratio_crop, IsFreeCrop = true });
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 2, 2), ImageResource = Resource.Mipmap.ratio_1_1 });
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 3, 4), ImageResource = Resource.Mipmap.ratio_4_3 });
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 4, 3), ImageResource = Resource.Mipmap.ratio_3_4 });
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 9, 16), ImageResource = Resource.Mipmap.ratio_16_9 });
            ratioList.Add(new ImageAndText { AspectRatio = new AspectRatio(null, 16, 9), ImageResource = Resource.Mipmap.ratio_9_16 });

            HorizontalRecyclerAdapter horizontalRecyclerAdapter = new HorizontalRecyclerAdapter(this, ratioList, this);
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
            cropRecyclerView.SetLayoutManager(linearLayoutManager);
            cropRecyclerView.SetAdapter(horizontalRecyclerAdapter);
        }

        /// <summary>
        /// Pairs icons and texts by index, so stringList must be at least as long as intList. A
        /// null intList gives an empty list, and a null stringList leaves every text unset.
        /// </summary>
        private List<ImageAndText> CreateImageAndTextList(List<int> intList, List<string> stringList)
        {
            List<ImageAndText> imageAndTextList = new List<ImageAndText>();
            if (intList != null)
            {
                int a = 0;
                foreach (int b in intList)
                {
                    ImageAndText model = new ImageAndText { ImageResource = b };
                    if (stringList != null)
                        model.ImageText = stringList[a];
                    imageAndTextList.Add(model);
                    a++;
                }
            }
            return imageAndTextList;
        }
        /// <summary>
        /// The panel is closed again by back, by tapping the photo, or by picking a sticker.
        /// </summary>
        private void OnStickersButtonClicked(object sender, EventArgs e)
        {
            bottomEditRelativeLayout.Visibility = ViewStates.Invisible;
            shareImageButton.Visibility = ViewStates.Invisible;
            saveImageButton.Visibility = ViewStates.Invisible;
            stickersRelativeLayout.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// The crop view is not loaded here. GetImage(false) goes through PhotoComparer to
        /// SaveBitmapFromView, which sees shouldInitializeCrop, saves the on-screen image to file,
        /// updates currentImageUri, and then clicks rotate; InitializeCropView loads that file.
        /// </summary>
        private void OnEditPhotoButtonClicked(object sender, EventArgs e)
        {
            FirebaseAnalyticsHelper.LogPhotoEvent("editor_mode", "editor_mode_open");
            cropViewInitalized = false;
            shouldInitializeCrop = true;
            acceptButton.Visibility = ViewStates.Invisible;
            undoButton.Visibility = ViewStates.Invisible;
            photoEditManager = new PhotoEditManager(this, MovesCollectionChanged);
            currentFlip = PhotoEditMove.Flip.None;
            backButton.Visibility = ViewStates.Gone;
            editRelativeLayout.Visibility = ViewStates.Visible;
            shareImageButton.Visibility = ViewStates.Invisible;
            saveImageButton.Visibility = ViewStates.Invisible;
            photoComparer.GetImage(false);
            isPictureFromGallery = false;
        }
        /// <summary>
        /// A Reset action, such as clearing the move list, hides undo and accept. Any other change
        /// shows them and clears IsBackClicked.
        /// </summary>
        public void MovesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                undoButton.Visibility = ViewStates.Invisible;
                acceptButton.Visibility = ViewStates.Invisible;
            }
            else
            {
                photoEditManager.IsBackClicked = false;
                undoButton.Visibility = ViewStates.Visible;
                acceptButton.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Shows the crop frame and grid and the ratio strip, hides the rotate and flip controls,
        /// and allows dragging and pinching but not rotate gestures. ResetRatioList marks
        /// "original" active again.
        /// </summary>
        private void OnCropButtonClicked(object sender, EventArgs e)
        {
            FirebaseAnalyticsHelper.LogPhotoEvent("editor_mode", "crop_mode_open");
            ResetRatioList();
            cropView.OverlayView.Visibility = ViewStates.Visible;
            cropView.SetBackgroundColor(Resources.GetColor(Resource.Color.ValtevoHuesAndGreyGreen));
            cropTextView.SetTextColor(Color.White);
            rotateTextView.SetTextColor(Resources.GetColor(Resource.Color.MyBlack));
            reflectionTextView.SetTextColor(Resources.GetColor(Resource.Color.MyBlack));
            cropView.OverlayView.SetShowCropFrame(true);
            cropView.OverlayView.SetShowCropGrid(true);
            cropRecyclerView.Visibility = ViewStates.Visible;
            rotateLinarLayout.Visibility = ViewStates.Invisible;
            reflectionLinearLayout.Visibility = ViewStates.Invisible;
            seekBarRelativeLayout.Visibility = ViewStates.Gone;
            cropView.GetmGestureCropImageView().TouchEnabled = true;
            cropView.GetmGestureCropImageView().ScaleEnabled = true;
            cropView.GetmGestureCropImageView().RotateEnabled = false;
            cropView.HideCorners(false);
        }
        /// <summary>
        /// Ratio entry 0 is refreshed before InitializeCropView runs, so on the first call it holds
        /// the target ratio of the image that was loaded before. The rotate buttons and seek bar
        /// are then shown and the crop frame hidden.
        /// </summary>
        private void OnRotateButtonClicked(object sender, EventArgs e)
        {
            FirebaseAnalyticsHelper.LogPhotoEvent("editor_mode", "rotate_mode_open");
            ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
            cropView.GetmGestureCropImageView().TouchEnabled = false;
            InitializeCropView();

            cropView.OverlayView.Visibility = ViewStates.Invisible;
            cropTextView.SetTextColor(Resources.GetColor(Resource.Color.MyBlack));
            cropView.SetBackgroundColor(Resources.GetColor(Resource.Color.ValtevoHuesAndGreyGreen));

            rotateTextView.SetTextColor(Color.White);
            reflectionTextView.SetTextColor(Resources.GetColor(Resource.Color.MyBlack));
            cropRecyclerView.Visibility = ViewStates.Invisible;
            rotateLinarLayout.Visibility = ViewStates.Visible;
            seekBarRelativeLayout.Visibility = ViewStates.Visible;
            reflectionLinearLayout.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// On the first call after the editor opens, it replaces the crop image view and loads
        /// currentImageUri with the frame, grid and freestyle cropping off. Setting the seek bar to
        /// 50 gives 0 degrees; because cropViewInitalized is still false at that moment, the
        /// progress callback only stores lastRotate. Later calls refresh ratio entry 0 and reload
        /// at rotation 0 only if the bounds changed since the last call.
        /// </summary>
        private void InitializeCropView()
        {
            if (!cropViewInitalized)
            {
                cropView.SetBackgroundColor(Resources.GetColor(Resource.Color.ValtevoHuesAndGreyGreen));

                cropView.RemoveView(cropView.GetmGestureCropImageView());
                cropView.ResetCropImageView(true);
                cropView.CropImageView.Reset();
                rotateSeekBar.Progress = 50;
                cropView.CropImageView.SetImageUri(currentImageUri, currentImageUri);
                cropView.OverlayView.SetDimmedColor((int)Resources.GetColor(Resource.Color.ValtevoHuesAndBlackGreyLevel3));
                cropView.OverlayView.SetShowCropFrame(false);
                cropView.OverlayView.SetShowCropGrid(false);
                cropView.OverlayView.FreestyleCropEnabled = false;
                cropViewInitalized = true;
                initialEvent = true;
                cropView.GetmGestureCropImageView().TouchEnabled = false;
            }
            else
            {
                initialEvent = true;
                ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
                if(imageBoundsChanged)
                    cropView.LoadImageWithRotation(0);
                imageBoundsChanged = false;
                cropView.GetmGestureCropImageView().TouchEnabled = false;
            }
        }
        /// <summary>
        /// Reinitialises or refreshes the crop view as the rotate button does, then shows the flip
        /// buttons and hides the crop and rotate controls.
        /// </summary>
        private void OnReflectionButtonClicked(object sender, EventArgs e)
        {
            FirebaseAnalyticsHelper.LogPhotoEvent("editor_mode", "flip_mode_open");
            initialEvent = true;
            InitializeCropView();

            ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
            cropView.GetmGestureCropImageView().TouchEnabled = false;

            cropView.OverlayView.Visibility = ViewStates.Invisible;
            cropView.SetBackgroundColor(Resources.GetColor(Resource.Color.ValtevoHuesAndGreyGreen));
            cropTextView.SetTextColor(Resources.GetColor(Resource.Color.MyBlack));
            rotateTextView.SetTextColor(Resources.GetColor(Resource.Color.MyBlack));
            reflectionTextView.SetTextColor(Color.White);
            cropRecyclerView.Visibility = ViewStates.Invisible;
            rotateLinarLayout.Visibility = ViewStates.Invisible;
            reflectionLinearLayout.Visibility = ViewStates.Visible;
            seekBarRelativeLayout.Visibility = ViewStates.Gone;

        }
        /// <summary>
        /// Stores the wait dialog so HideProgressBar can dismiss it; HideProgressBar dismisses it
        /// at most once and clears the field.
        /// </summary>
        private void ShowProgressBar()
        {
            MyAlertDialog = ToastMaker.MakeCustomWaitToast(this);
            MyAlertDialog.Show();
        }

        private void HideProgressBar()
        {
            if (MyAlertDialog != null)
            {
                MyAlertDialog.Dismiss();
                MyAlertDialog = null;
            }
        }

        private AlertDialog MyAlertDialog { get; set; }

        /// <summary>
        /// A cancelled pick returns to the camera. Otherwise the bitmap is decoded and its EXIF
        /// orientation read, from a stream above API M and from the uri path below that. The
        /// picture is rotated upright and shown, SavedChanges is set so back needs no prompt, and
        /// any failure is only logged, leaving the state as it was.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (requestCode == PhotoManager.OPEN_GALLERY_REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        try
                        {
                            Android.Net.Uri uri = Android.Net.Uri.Parse(data.Data.ToString());
                            currentImageUri = uri;
                            Bitmap rotateBitmap = MediaStore.Images.Media.GetBitmap(this.ContentResolver, uri);
                            ExifInterface ei = null;
                            if(Build.VERSION.SdkInt > BuildVersionCodes.M)
                            {
                                var inputStream = ContentResolver.OpenInputStream(uri);
                                ei = new ExifInterface(inputStream);
                                inputStream.Close();
                            }
                            else
                            {
                                ei = new ExifInterface(uri.Path);
                            }
                            int orientation = CheckRotation(ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal));
                            Matrix matrix = new Matrix();
                            matrix.PostRotate(orientation);
                            photoTextureView.Visibility = ViewStates.Gone;
                            photoImageView.Visibility = ViewStates.Visible;
                            Bitmap bitmap = null;
                            // Landscape sources are scaled to the display width with their
                            // proportion kept: 4000×3000 on a 1080px-wide display becomes
                            // 1080×810. Portrait sources are used at full size.
                            if (rotateBitmap.Width > rotateBitmap.Height)
                            {
                                float ratioh = (float)rotateBitmap.Height / (float)rotateBitmap.Width;
                                float screenRatio = (float)Window.WindowManager.DefaultDisplay.Height / (float)Window.WindowManager.DefaultDisplay.Width;
                                bitmap = Bitmap.CreateScaledBitmap(rotateBitmap, Window.WindowManager.DefaultDisplay.Width, (int)(Window.WindowManager.DefaultDisplay.Width * ratioh), true);
                                if (orientation == 90 || orientation == 270)
                                    photoImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                                else
                                    photoImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                                photoImageView.SetBackgroundColor(Color.Black);
                            }
                            else
                            {
                                float ratiow = (float)rotateBitmap.Height / (float)rotateBitmap.Width;
                                bitmap = rotateBitmap;
                                photoImageView.SetScaleType(ImageView.ScaleType.FitCenter);
                                photoImageView.SetBackgroundColor(Color.Black);
                            }
                            // The rotation is applied last, to the already scaled copy.
                            currentScaledBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                            photoImageView.SetImageBitmap(currentScaledBitmap);
                            ChangeState(STATE_IMAGE_CAPTURED);
                            isPictureFromGallery = true;
                            SavedChanges = true;
                            EditState = STATE_EMOTICON_EDIT;
                        }
                        catch (Exception e)
                        {
                            System.Console.WriteLine(e.Message);
                        }
                    }
                }
                else
                {
                    ChangeState(STATE_IMAGE_CAPTURE);
                }
            }
        }

        /// <summary>
        /// Maps the three EXIF rotate tags to degrees. Every other value, including normal and the
        /// mirrored or transposed tags, gives 0.
        /// </summary>
        private static int CheckRotation(int exifOrientation)
        {
            if (exifOrientation == ExifInterface.OrientationRotate90)
                return 90;
            if (exifOrientation == ExifInterface.OrientationRotate180)
                return 180;
            if (exifOrientation == ExifInterface.OrientationRotate270)
                return 270;
            return 0;
        }

        /// <summary>
        /// Switches between front and back. SDK 23 and up reopens camera2 for the new side; below
        /// that, the legacy preview is rebuilt and put back into the frame. The flash button is
        /// shown only for the back camera.
        /// </summary>
        public void FrontOrBackCamera()
        {
            if (CameraNumber == FRONT_CAMERA)
            {
                CameraNumber = BACK_CAMERA;
                isFaceCamera = false;
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    CloseCamera2();
                    OpenCamera2(isFaceCamera, Width, Height);
                }
                else
                {
                    if (cameraPreview != null)
                        CloseCameras();
                    cameraPreview = new MyCameraPreview(this, GetCameraInstance(isFaceCamera), this);
                    CheckFrontCameraAvailable();
                    cameraPreviewFrameLayout.RemoveAllViews();
                    cameraPreviewFrameLayout.AddView(cameraPreview);
                }
                flashImageButton.Visibility = ViewStates.Visible;
            }
            else
            {
                isFaceCamera = true;
                CameraNumber = FRONT_CAMERA;
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    CloseCamera2();
                    OpenCamera2(isFaceCamera, Width, Height);
                }
                else
                {
                    if (cameraPreview != null)
                        CloseCameras();
                    cameraPreview = new MyCameraPreview(this, GetCameraInstance(isFaceCamera), this);
                    CheckFrontCameraAvailable();
                    cameraPreviewFrameLayout.RemoveAllViews();
                    cameraPreviewFrameLayout.AddView(cameraPreview);
                }
                flashImageButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Stores the edit state and then lays out the widgets for it; the text and paint states
        /// have empty handlers.
        /// </summary>
        public void ChangeEditState(int editState)
        {
            EditState = editState;
            switch (editState)
            {
                case STATE_EMOTICON_EDIT:
                    {

                        PrepareAppForEmoticonEdit();
                        break;
                    }
                case STATE_PAINT_EDIT:
                    {
                        PrepareAppForPaintEdit();
                        break;
                    }
                case STATE_TEXT_EDIT:
                    {
                        PrepareAppForTextEdit();
                        break;
                    }
                case STATE_EMOTICON_CATEGORY_LIST:
                    {
                        PrepareAppForEmoticonPick();
                        break;
                    }
                case STATE_EMOTICON_EDIT_AFTER_CHOOSE:
                    {
                        PrepareAppForEmoticonEditAfterChoose();
                        break;
                    }
            }
        }

        /// <summary>
        /// A new sticker is an unsaved change, so SavedChanges is cleared and a back press will ask
        /// first.
        /// </summary>
        public void PrepareAppForEmoticonEditAfterChoose()
        {
            SavedChanges = false;
            stickersRelativeLayout.Visibility = ViewStates.Gone;
            shareImageButton.Visibility = ViewStates.Visible;
            saveImageButton.Visibility = ViewStates.Visible;
            bottomEditRelativeLayout.Visibility = ViewStates.Visible;
        }

        public void PrepareAppForEmoticonPick()
        {
            shareImageButton.Visibility = ViewStates.Visible;
            saveImageButton.Visibility = ViewStates.Visible;
        }

        public void PrepareAppForTextEdit()
        {
        }

        public void PrepareAppForPaintEdit()
        {
        }

        public void PrepareAppForEmoticonEdit()
        {
            shareImageButton.Visibility = ViewStates.Visible;
            saveImageButton.Visibility = ViewStates.Visible;
            captureButton.Visibility = ViewStates.Gone;
            backButton.Visibility = ViewStates.Visible;
            editRelativeLayout.Visibility = ViewStates.Gone;
            bottomEditRelativeLayout.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Loads the emoji grid for the given category number and switches EditState to the
        /// category-list state.
        /// </summary>
        public void CategoryChoose(int category)
        {
            emoticonCategory = EmoticonPicker.GetCategoryFolderFromInt(category, false, "");
            myEmojiAdapter = new MyEmojiAdapter(this, emoticonCategory);
            emojiGridView.Adapter = myEmojiAdapter;
            emojiGridView.DeferNotifyDataSetChanged();
            ChangeEditState(STATE_EMOTICON_CATEGORY_LIST);
        }

        public void StartPickingEmoji()
        {
        }

        /// <summary>
        /// Advances FlashState one step and updates the icon. GetDrawable(int) on the activity is
        /// used from SDK 21 and the Resources overload below it. Only the legacy camera gets its
        /// parameters changed here; camera2 reads FlashState when a picture is taken.
        /// </summary>
        public void SetFlashOption()
        {
            Android.Hardware.Camera.Parameters parameters = null;
            if (MyCamera != null)
                parameters = MyCamera.GetParameters();

            if (FlashState == FLASH_AUTO)
            {
                FlashState = FLASH_ON;
                if ((int)Build.VERSION.SdkInt >= 21)
                    flashImageButton.SetImageDrawable(GetDrawable(Resource.Mipmap.flash_on_z));
                else
                    flashImageButton.SetImageDrawable(Resources.GetDrawable(Resource.Mipmap.flash_on_z));
                if (MyCamera != null)
                {
                    parameters.FlashMode = "on";
                    MyCamera.SetParameters(parameters);
                }
                return;
            }
            if (FlashState == FLASH_ON)
            {
                FlashState = FLASH_OFF;
                if ((int)Build.VERSION.SdkInt >= 21)
                    flashImageButton.SetImageDrawable(GetDrawable(Resource.Mipmap.flash_off_z));
                else
                    flashImageButton.SetImageDrawable(Resources.GetDrawable(Resource.Mipmap.flash_off_z));
                if (MyCamera != null)
                {
                    parameters.FlashMode = "off";
                    MyCamera.SetParameters(parameters);
                }
                return;
            }
            if (FlashState == FLASH_OFF)
            {
                if ((int)Build.VERSION.SdkInt >= 21)
                    flashImageButton.SetImageDrawable(GetDrawable(Resource.Mipmap.flash_auto_z));
                else 
                    flashImageButton.SetImageDrawable(Resources.GetDrawable(Resource.Mipmap.flash_auto_z));
                FlashState = FLASH_AUTO;
                if (MyCamera != null)
                {
                    parameters.FlashMode = "auto";
                    MyCamera.SetParameters(parameters);
                }
            }
        }

        public void StartEditByPainting()
        {
        }

        /// <summary>
        /// Entering the capture state clears FileManager.currentFile before the camera opens.
        /// </summary>
        public void ChangeState(int appState)
        {
            State = appState;
            switch (appState)
            {
                case STATE_IMAGE_CAPTURE:
                    {
                        FileManager.currentFile = null;
                        PrepareAppForImageCapture();
                        break;
                    }
                case STATE_IMAGE_CAPTURED:
                    {
                        PrepareAppForImageEdit();
                        break;
                    }
            }
        }

        /// <summary>
        /// Clears the unsaved flag and opens the camera. On SDK 23 and up it opens now if the
        /// texture is ready, otherwise it waits for OnSurfaceTextureAvailable; below that it builds
        /// a legacy preview only when none exists. Stickers are removed, the camera controls are
        /// shown, and the share, save and edit widgets are hidden.
        /// </summary>
        public void PrepareAppForImageCapture()
        {
            SavedChanges = false;
            imageAlreadyCaptured = false;
            photoImageView.SetScaleType(ImageView.ScaleType.FitXy);
            if (CheckCameraHardware())
            {
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    photoTextureView.Visibility = ViewStates.Visible;
                    frontOrBackCameraImageButton.Visibility = ViewStates.Visible;
                    if (photoTextureView.IsAvailable)
                        OpenCamera2(isFaceCamera, Width, Height);
                    else
                        photoTextureView.SurfaceTextureListener = this;
                }
                else
                {
                    if (cameraPreview == null)
                    {
                        cameraPreview = new MyCameraPreview(this, GetCameraInstance(isFaceCamera), this);
                        CheckFrontCameraAvailable();
                        frontOrBackCameraImageButton.Visibility = twoCameras ? ViewStates.Visible : ViewStates.Gone;
                        cameraPreviewFrameLayout.RemoveAllViews();
                        cameraPreviewFrameLayout.AddView(cameraPreview);
                    }
                }
            }
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                cameraPreviewFrameLayout.RemoveView(photoImageView);
                if (photoTextureView.Parent == null)
                    cameraPreviewFrameLayout.AddView(photoTextureView);
            }
            DeleteAllItems();
            bottomImageViewBar.Visibility = ViewStates.Visible;
            shareImageButton.Visibility = ViewStates.Gone;
            saveImageButton.Visibility = ViewStates.Gone;
            photoImageView.Visibility = ViewStates.Gone;
            flashImageButton.Visibility = ViewStates.Visible;
            openGalleryImageButton.Visibility = ViewStates.Visible;
            captureButton.Visibility = ViewStates.Visible;
            bottomEditRelativeLayout.Visibility = ViewStates.Gone;
            bottomImageViewBar.SetBackgroundColor(Color.Transparent);
        }

        /// <summary>
        /// Scans every legacy camera and keeps the last front-facing index. It sets the twoCameras
        /// field directly, so the switch button is shown by the caller.
        /// </summary>
        private void CheckFrontCameraAvailable()
        {
            Android.Hardware.Camera.CameraInfo camInfo = new Android.Hardware.Camera.CameraInfo();
            for (int i = 0; i < Android.Hardware.Camera.NumberOfCameras; i++)
            {
                Android.Hardware.Camera.GetCameraInfo(i, camInfo);
                if (camInfo.Facing == Android.Hardware.CameraFacing.Front)
                {
                    frontCameraId = i;
                    twoCameras = true;
                }
            }
        }

        /// <summary>
        /// Closes whichever camera API the SDK level uses. On the legacy path the preview is
        /// stopped and cleared.
        /// </summary>
        public void CloseCameras()
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                CloseCamera2();
            }
            else
            {
                if (cameraPreview != null)
                {
                    cameraPreview.StopCamera();
                    cameraPreview = null;
                }
            }
        }

        /// <summary>
        /// Releases the camera and hides whichever wait indicator the capture click showed. It then
        /// replaces the camera view in the frame with photoImageView, adding it only if it has no
        /// parent, and starts in the sticker edit state.
        /// </summary>
        public void PrepareAppForImageEdit()
        {
            CloseCameras();
            if ((int)Build.VERSION.SdkInt < 21)
                progressBarRelativeLayout.Visibility = ViewStates.Gone;
            else
                HideProgressBar();
            bottomEditRelativeLayout.Visibility = ViewStates.Visible;
            shareImageButton.Visibility = ViewStates.Visible;
            saveImageButton.Visibility = ViewStates.Visible;
            captureButton.Visibility = ViewStates.Gone;
            flashImageButton.Visibility = ViewStates.Gone;
            openGalleryImageButton.Visibility = ViewStates.Gone;
            frontOrBackCameraImageButton.Visibility = ViewStates.Gone;
            if ((int)Build.VERSION.SdkInt < 23)
                cameraPreviewFrameLayout.RemoveView(cameraPreview);
            else
                cameraPreviewFrameLayout.RemoveView(photoTextureView);
            if (photoImageView.Parent == null)
                cameraPreviewFrameLayout.AddView(photoImageView);
            EditState = STATE_EMOTICON_EDIT;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// The no-argument Open picks the first back-facing camera. When opening fails, the failure
        /// is only logged and MyCamera becomes null.
        /// </summary>
        public Android.Hardware.Camera GetCameraInstance(bool front)
        {
            Android.Hardware.Camera c = null;

            try
            {
                if (front)
                    c = Android.Hardware.Camera.Open(frontCameraId);
                else
                    c = Android.Hardware.Camera.Open();
            }
            catch (Exception e)
            {
                Console.WriteLine("camera problem: " + e.StackTrace);
            }
            MyCamera = c;
            return c;
        }

        /// <summary>
        /// Reports whether the device declares the camera feature; without it no preview is set up.
        /// </summary>
        public bool CheckCameraHardware()
        {
            return PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCamera);
        }

        /// <summary>
        /// Logs each sticker's tag and position.
        /// </summary>
        private void WriteItemsList()
        {
            foreach (View view in itemsList)
            {
                Console.WriteLine("item tag: " + view.Tag?.ToString() + "item y: " + view.GetY().ToString() + "item x : " + view.GetX().ToString());
                Console.WriteLine("**");
            }
        }

        /// <summary>
        /// An open sticker panel is closed first. In the capture state back leaves the screen and
        /// shows the main version label again. For a captured camera photo, the three sticker
        /// states go through CheckChangesAndDoAction. For a gallery picture in the plain edit
        /// state, it goes straight back to the camera and clears the gallery flag. Any other
        /// EditState does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            if(stickersRelativeLayout.Visibility == ViewStates.Visible)
            {
                stickersRelativeLayout.Visibility = ViewStates.Gone;
                PrepareAppForEmoticonEdit();
            }
            else
            {
                switch (State)
                {
                    case STATE_IMAGE_CAPTURE:
                        {
                            base.OnBackPressed();
                            MainViewActivity.Current.HideVersion(false);
                            break;
                        }
                    case STATE_IMAGE_CAPTURED:
                        {
                            if (!isPictureFromGallery)
                            {
                                switch (EditState)
                                {
                                    case STATE_EMOTICON_EDIT:
                                        {
                                            CheckChangesAndDoAction();
                                            break;
                                        }
                                    case STATE_EMOTICON_CATEGORY_LIST:
                                        {
                                            CheckChangesAndDoAction();
                                            break;
                                        }
                                    case STATE_EMOTICON_EDIT_AFTER_CHOOSE:
                                        {
                                            CheckChangesAndDoAction();
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                switch (EditState)
                                {
                                    case STATE_EMOTICON_EDIT:
                                        {
                                            ChangeStateAndStartDisplay();
                                            isPictureFromGallery = false;
                                            break;
                                        }
                                    case STATE_EMOTICON_CATEGORY_LIST:
                                        {
                                            CheckChangesAndDoAction();
                                            break;
                                        }
                                    case STATE_EMOTICON_EDIT_AFTER_CHOOSE:
                                        {
                                            CheckChangesAndDoAction();
                                            break;
                                        }
                                    default:
                                        {
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Restores the top bar and the share, save and back buttons and returns to the plain
        /// sticker edit state.
        /// </summary>
        private void ChangeToDefaultEditState()
        {
            BackPrepareAppForImageEdit();
            EditState = STATE_EMOTICON_EDIT;
        }

        public void BackPrepareAppForImageEdit()
        {
            saveImageButton.Visibility = ViewStates.Visible;
            shareImageButton.Visibility = ViewStates.Visible;
            topImageViewBar.Visibility = ViewStates.Visible;
            backButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Unsaved changes prompt first: the edit-cancel dialog while the editor is open, or the
        /// discard dialog otherwise. When everything is saved, it returns straight to the camera.
        /// </summary>
        private void CheckChangesAndDoAction()
        {
            if (!SavedChanges)
            {
                if (editRelativeLayout.Visibility == ViewStates.Visible)
                {
                    CreateEditCancelAlertDialog().Show();
                }
                else
                {
                    AlertDialog alertDialog = CreateAlertDialog();
                    alertDialog.Show();
                }
            }
            else
            {

                ChangeStateAndStartDisplay();
            }
        }

        /// <summary>
        /// Yes either just clears SavedChanges or, for an unsaved camera photo, deletes
        /// FileManager's current file; a gallery picture's file is kept. It then returns to the
        /// camera. No closes the dialog and changes nothing.
        /// </summary>
        private AlertDialog CreateAlertDialog()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(Resource.String.Alert);
            builder.SetMessage(Resource.String.AlertBackPictureMessage);
            builder.SetPositiveButton(Resource.String.Yes, delegate (object dialog, DialogClickEventArgs id)
            {
                if (SavedChanges)
                {
                    SavedChanges = false;
                }
                else
                {
                    if (!isPictureFromGallery)
                        FileManager.RemoveCurrentFile();
                }
                ChangeStateAndStartDisplay();
            });
            builder.SetNegativeButton(Resource.String.No, delegate (object dialog, DialogClickEventArgs id)
            {
            });

            return builder.Create();
        }
        /// <summary>
        /// Yes returns to the sticker layout, starts a fresh PhotoEditManager, resets the crop view
        /// and adapters, and hides undo and accept. The final PerformClick runs
        /// OnRotateButtonClicked, which reinitialises or refreshes the crop view depending on
        /// cropViewInitalized and leaves rotate mode selected.
        /// </summary>
        private AlertDialog CreateEditCancelAlertDialog()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetTitle(Resource.String.Alert);
            builder.SetMessage(Resource.String.AlertBackPictureMessage);
            builder.SetPositiveButton(Resource.String.Yes, delegate (object dialog, DialogClickEventArgs id)
            {
                ChangeEditState(STATE_EMOTICON_EDIT);
                if (SavedChanges)
                {
                    SavedChanges = false;
                    cropViewInitalized = false;
                    undoButton.Visibility = ViewStates.Invisible;
                }
                undoButton.Visibility = ViewStates.Invisible;
                acceptButton.Visibility = ViewStates.Invisible;
                photoEditManager = new PhotoEditManager(this, MovesCollectionChanged);
                cropView.GetmGestureCropImageView().ResetScale();
                cropView.RemoveView(cropView.GetmGestureCropImageView());
                cropView.ResetCropImageView(true);
                cropView.HideCorners(true);
                cropView.CropImageView.Reset();
                cropView.OverlayView.SetShowCropFrame(false);
                cropView.OverlayView.SetShowCropGrid(false);
                CreateAdapters();
                initialEvent = true;
                rotateButton.PerformClick();
            });
            builder.SetNegativeButton(Resource.String.No, delegate (object dialog, DialogClickEventArgs id)
            {
            });
            return builder.Create();
        }

        /// <summary>
        /// Returns to the live camera, which reopens it and clears the captured picture's widgets.
        /// </summary>
        public void ChangeStateAndStartDisplay()
        {
            imageAlreadyCaptured = false;
            ChangeState(STATE_IMAGE_CAPTURE);
        }
        /// <summary>
        /// Hides the bars and shows the delete target while a sticker is being moved;
        /// ShowTopAndBottomBar undoes each of these visibility changes.
        /// </summary>
        public void HideTopAndBottomBar()
        {

            bottomImageViewBar.Visibility = ViewStates.Invisible;
            topImageViewBar.Visibility = ViewStates.Invisible;
            bottomEditRelativeLayout.Visibility = ViewStates.Invisible;
            deleteEditImageView.Visibility = ViewStates.Visible;
        }
        public void ShowTopAndBottomBar()
        {

            bottomImageViewBar.Visibility = ViewStates.Visible;
            topImageViewBar.Visibility = ViewStates.Visible;
            bottomEditRelativeLayout.Visibility = ViewStates.Visible;
            deleteEditImageView.Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// Deletes only once the delete target has been laid out, meaning non-zero Y and width. The
        /// sticker's bottom edge must pass the target's top, and the target must lie within the
        /// sticker horizontally. For example, a target at x 500 and width 80 fits a sticker at x
        /// 450 and width 200, since 500 ≥ 450 and 580 ≤ 650. The view is hidden, removed from
        /// itemsList by tag, and the captured layout is set again.
        /// </summary>
        public void DeleteItem(View v)
        {
            if (deleteEditImageView.GetY() != 0)
                if (v.GetY() + v.Height > deleteEditImageView.GetY())
                    if (deleteEditImageView.Width != 0)
                        if (deleteEditImageView.GetX() >= v.GetX() && deleteEditImageView.GetX() + deleteEditImageView.Width <= v.GetX() + v.Width)
                        {
                            v.Visibility = ViewStates.Gone;
                            var View = itemsList.Find(x => x.Tag == v.Tag);
                            itemsList.Remove(View);
                            ChangeState(STATE_IMAGE_CAPTURED);
                            EditState = STATE_EMOTICON_EDIT;
                        }
        }

        /// <summary>
        /// Takes every sticker out of the frame and empties the list; CheckImageContainsSticker
        /// then returns false.
        /// </summary>
        public void DeleteAllItems()
        {
            foreach(var item in itemsList)
            {
                cameraPreviewFrameLayout.RemoveView(item);
            }
            itemsList.Clear();
        }

        /// <summary>
        /// Overlay callback: a bounds change outside a reload made in code marks that
        /// InitializeCropView must reload the image.
        /// </summary>
        public void OnAutoChange()
        {
            if (!initialEvent)
                imageBoundsChanged = true;
        }
        /// <summary>
        /// The first overlay change after a reload only clears initialEvent. Later changes each add
        /// a crop move and mark CropRectChanged, which the accept button passes to
        /// CropAndSaveImage.
        /// </summary>
        public void OnChange()
        {
            if (!initialEvent)
            {
                photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageCrop, 0, 0));
                mGestureCropImageView.CropRectChanged = true;
            }
            else
                initialEvent = false;

        }
        /// <summary>
        /// Empties the whole move list, not only the last crop. The crop image view is replaced,
        /// scaling stays on, rotate gestures and freestyle stay off, and "original" is active
        /// again.
        /// </summary>
        public void OnUndoCropAction()
        {
            photoEditManager.PhotoEditMoves.Clear();
            initialEvent = true;
            cropView.RemoveView(cropView.GetmGestureCropImageView());
            cropView.ResetCropImageView(false);
            cropView.GetmGestureCropImageView().ScaleEnabled = true;
            cropView.GetmGestureCropImageView().RotateEnabled = false;
            cropView.OverlayView.FreestyleCropEnabled = false;
            ResetRatioList();
        }

        /// <summary>
        /// Shows the undo icon when isUndo is true and the back icon otherwise.
        /// </summary>
        public void OnChangeButtonIcon(bool isUndo)
        {
            if(isUndo)
                undoButton.SetImageDrawable(Resources.GetDrawable(Resource.Mipmap.undoUndo2));
            else
                undoButton.SetImageDrawable(Resources.GetDrawable(Resource.Mipmap.backUndo2));
        }
        /// <summary>
        /// Same steps as OnUndoRotateAction for the redone rotation: reload, refresh ratio entry 0,
        /// sync the angles and move the seek bar without a second rotation.
        /// </summary>
        public void OnRedoRotateAction(int degrees, int seekBarProgress)
        {
            initialEvent = true;
            cropView.LoadImageWithRotation(degrees);
            ratioList[0] = new ImageAndText { AspectRatio = new AspectRatio(null, cropView.GetmGestureCropImageView().TargetAspectRatio, 1f), ImageText = Resources.GetString(Resource.String.RatioOriginal), ImageResource = Resource.Mipmap.ratio_original };
            if (cropView.OverlayView.Visibility != ViewStates.Visible)
            {
                cropView.GetmGestureCropImageView().TouchEnabled = false;
            }
            ResetRatioList();
            currentRotate = degrees;
            degree = degrees;
            autoSeekBarProgresChange = rotateSeekBar.Progress != seekBarProgress;
            rotateSeekBar.Progress = seekBarProgress;
        }

        /// <summary>
        /// Applies and reloads the redone flip. Unlike the undo handler, it leaves the flip setting
        /// on the crop view afterwards.
        /// </summary>
        public void OnRedoFlipAction(PhotoEditMove.Flip flip)
        {
            Flip flp = Flip.None;
            if (flip == PhotoEditMove.Flip.Horizontally)
            {
                flp = Flip.Horizonally;
            }
            else if (flip == PhotoEditMove.Flip.Vertically)
            {
                flp = Flip.Vertically;
            }
            currentFlip = flip;
            cropView.CropImageView.SetImageFlip(flp);
            initialEvent = true;
            cropView.CropImageView.SetImageUri(currentImageUri, currentImageUri);
        }
        /// <summary>
        /// True as soon as one sticker's layout rectangle lies fully inside the displayed
        /// drawable's bounds; with no stickers it is false.
        /// </summary>
        public bool CheckImageContainsSticker()
        {
            Rect bmpBounds = photoImageView.Drawable.Bounds;
            if (itemsList != null && itemsList.Count > 0)
            {
                foreach (View item in itemsList)
                {
                    Rect itemBounds = new Rect(item.Left, item.Top, item.Right, item.Bottom);
                    if (bmpBounds.Contains(itemBounds))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True only when the drawable's bounds lie inside the frame's drawing rectangle and have
        /// the same width and height.
        /// </summary>
        public bool CheckImageFillsScreen()
        {
            Rect drawingBounds = new Rect();
            cameraPreviewFrameLayout.GetDrawingRect(drawingBounds);
            Rect bmpBounds = photoImageView.Drawable.Bounds;
            return drawingBounds.Contains(bmpBounds) && drawingBounds.Width() == bmpBounds.Width() && drawingBounds.Height() == bmpBounds.Height();
        }
        public void GetOriginalImage(bool fillsScreen, bool share)
        {
            CheckImageFillsScreenAndSave(fillsScreen, share);   
        }
        public void GetImageWithStickers(bool fillsScreen, bool share)
        {
            CheckImageFillsScreenAndSave(fillsScreen, share);
        }

        /// <summary>
        /// A picture that fills the frame is captured as the whole frame; otherwise the snapshot is
        /// cut down to the drawable's size.
        /// </summary>
        public void CheckImageFillsScreenAndSave(bool fillsScreen, bool share)
        {
            if (fillsScreen)
            {
                SaveBitmapFromView(cameraPreviewFrameLayout, null, share);
                return;
            }
            SaveBitmapFromView(cameraPreviewFrameLayout, photoImageView.Drawable.Bounds, share);
        }

        /// <summary>
        /// Snapshots the frame with its stickers through the drawing cache. With bounds set, the
        /// cut is centred: a 1080×1920 frame and 1080×810 bounds give the origin (0, 555), clamped
        /// at 0 and limited to the bitmap's size. The result is shared, saved to the gallery, or,
        /// when the editor is opening, written over the edit file and followed by a rotate click.
        /// Lastly the overlay callbacks that the accept button removed are attached again.
        /// </summary>
        private async void SaveBitmapFromView(View view, Rect bounds, bool share)
        {
            view.DrawingCacheEnabled = true;
            if (bounds == null)
            {
                bitmapToSave = Bitmap.CreateBitmap(view.GetDrawingCache(true));
            }
            else
            {
                Rect drawingBounds = new Rect();
                cameraPreviewFrameLayout.GetDrawingRect(drawingBounds);
                int centerViewX = drawingBounds.CenterX() - bounds.Width() / 2;
                int centerViewY = drawingBounds.CenterY() - bounds.Height() / 2;
                centerViewX = System.Math.Max(centerViewX, 0);
                centerViewY = System.Math.Max(centerViewY, 0);
                Bitmap bitmap = view.GetDrawingCache(true);

                bitmapToSave = Bitmap.CreateBitmap(bitmap, centerViewX, centerViewY, System.Math.Min(bounds.Width(), bitmap.Width), System.Math.Min(bounds.Height(), bitmap.Height));
            }

            view.DrawingCacheEnabled = false;
            if (bitmapToSave != null)
            {
                if (!share)
                {
                    if (shouldInitializeCrop)
                    {
                        if (bitmapToSave != null)
                        {
                            currentSaveImageResult.Bitmap = bitmapToSave;
                            FileManager.SaveImageResult saveImageResult = await FileManager.SaveBitmapToFile(currentSaveImageResult);
                            currentSaveImageResult = saveImageResult;
                            currentImageUri = currentSaveImageResult.Uri;
                        }
                        shouldInitializeCrop = false;
                        rotateButton.PerformClick();
                    }
                    else
                    {
                        PhotoManager.SaveImageAfterEdit(this, bitmapToSave);
                    }
                }
                else
                {
                    PhotoManager.SharePhoto(this, false, bitmapToSave, false);
                }
            }
            cropView.OverlayChangedInterface = this;
        }

        /// <summary>
        /// While the capture button is visible, every layout pass keeps the edit bar invisible.
        /// </summary>
        public void OnGlobalLayout()
        {
            if (bottomImageViewBar != null && bottomEditRelativeLayout != null && captureButton.Visibility == ViewStates.Visible)
                bottomEditRelativeLayout.Visibility = Android.Views.ViewStates.Invisible;
        }

        /// <summary>
        /// Progress maps linearly to an angle: 0 gives -45°, 50 gives 0° and 100 gives +45°. The
        /// image turns by the change from lastRotate: from 50 to 60 the angle goes from 0 to 9,
        /// delta is -9, and PostRotate(9) is applied.
        /// </summary>
        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            float newDegree = -(45f - (0.9f * progress));
            if (cropViewInitalized && !autoSeekBarProgresChange)
            {
                float delta = lastRotate - newDegree;
                cropView.CropImageView.PostRotate(-delta);
                currentRotate = (int)Com.Pellavex.Ucrop.View.TransformImageView.CurrentAngle;
            }
            // Kept for every progress change, also those set from code (a new edit, undo, redo),
            // so the next drag turns by its own change only.
            lastRotate = newDegree;
            // A progress change set from code (undo) raises the flag once, only when the progress
            // really changes. That single callback skips the rotate so the image is not turned a
            // second time, and then the flag is cleared.
            if (autoSeekBarProgresChange)
                autoSeekBarProgresChange = false;
        }

        /// <summary>
        /// Records the angle and progress at the start of a drag, so the drag's end move has a
        /// "before" to undo to.
        /// </summary>
        public void OnStartTrackingTouch(SeekBar seekBar)
        {
            if (cropViewInitalized)
                photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageRotate, degree, seekBar.Progress));
        }

        /// <summary>
        /// Records the angle and progress after the drag, then fits the image back to cover the
        /// crop area.
        /// </summary>
        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            if (cropViewInitalized)
            {
                degree = currentRotate;
                photoEditManager.PhotoEditMoves.Add(new PhotoEditMove(PhotoEditMove.PhotoEditType.ImageRotate, degree, seekBar.Progress));
                cropView.CropImageView.SetImageToWrapCropBounds();
            }
        }
        /// <summary>
        /// Clears every active mark, marks entry 0, and hands the list back to the crop strip's
        /// adapter. It assumes CreateRatioAdapters has already set a HorizontalRecyclerAdapter on
        /// cropRecyclerView.
        /// </summary>
        public void ResetRatioList()
        {
            foreach (var item in ratioList)
            {
                item.IsActive = false;
            }
            ratioList[0].IsActive = true;
            var horizontalRecyclerAdapter = cropRecyclerView.GetAdapter() as HorizontalRecyclerAdapter;
            horizontalRecyclerAdapter.List = ratioList;
            cropRecyclerView.SetAdapter(horizontalRecyclerAdapter);
            cropRecyclerView.GetAdapter().NotifyDataSetChanged();
        }
        public void SetupCropViewWithoutEdit(Android.Net.Uri uri)
        {
        }

        public void OnCropFailure(Throwable p0)
        {
        }
    }
}
