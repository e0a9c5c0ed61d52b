// Made by Resources/designer.py from the resources with aapt; do not edit.
namespace SolnoNex
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int blink = 2131034112;
            public const int blink_second = 2131034113;
            public const int shake = 2131034114;
        }

        public partial class Color
        {
            public const int MyBlack = 2131165184;
            public const int ValtevoHuesAndBlackGreyLevel3 = 2131165187;
            public const int ValtevoHuesAndGreyGreen = 2131165186;
            public const int textColor = 2131165185;
        }

        public partial class Drawable
        {
            public const int svg_cat0 = 2130837504;
            public const int svg_cat1 = 2130837505;
            public const int svg_cat2 = 2130837506;
            public const int svg_cat3 = 2130837507;
            public const int svg_cat4 = 2130837508;
            public const int svg_cat_1 = 2130837509;
        }

        public partial class Id
        {
            public const int HybridWebViewOneMain = 2131361872;
            public const int Ok_btn = 2131361823;
            public const int acceptButton = 2131361853;
            public const int backButton = 2131361835;
            public const int bluetoothButton = 2131361801;
            public const int bluetoothCard = 2131361800;
            public const int bottomEditRelativeLayout = 2131361843;
            public const int bottomImageViewBar = 2131361840;
            public const int camera_permission_section = 2131361811;
            public const int cancelButton = 2131361851;
            public const int captureButton = 2131361841;
            public const int closeButton = 2131361815;
            public const int cropButton = 2131361863;
            public const int cropRecyclerView = 2131361856;
            public const int cropTextView = 2131361866;
            public const int cropView = 2131361850;
            public const int deleteEditImageView = 2131361833;
            public const int dialog_Connecting = 2131361824;
            public const int dialog_Disconnected = 2131361827;
            public const int dialog_PairStateDisonnecting = 2131361822;
            public const int dialog_Secret = 2131361816;
            public const int dialog_ShouldDisconnect = 2131361819;
            public const int dialog_negative_btn = 2131361818;
            public const int disconnectButton = 2131361817;
            public const int disconnected_by_other_phone_dialog = 2131361820;
            public const int disconnected_by_other_phone_ok = 2131361821;
            public const int editPhotoButton = 2131361844;
            public const int editRelativeLayout = 2131361849;
            public const int emojiGridView = 2131361848;
            public const int errorImage = 2131361828;
            public const int flashImageButton = 2131361836;
            public const int frontOrBackCameraImageButton = 2131361837;
            public const int image = 2131361793;
            public const int imageSingle = 2131361795;
            public const int infoButton = 2131361804;
            public const int localizationButton = 2131361803;
            public const int localizationCard = 2131361802;
            public const int mainContainer = 2131361796;
            public const int main_item_layout = 2131361792;
            public const int moreButton = 2131361808;
            public const int noPermissionCameraDialog = 2131361807;
            public const int noPermissionLocalizationDialog = 2131361810;
            public const int openGalleryImageButton = 2131361842;
            public const int permissionButton = 2131361809;
            public const int permissionCameraButton = 2131361812;
            public const int permissionStorageButton = 2131361814;
            public const int photoActivityCameraPreviewFrameLayout = 2131361829;
            public const int photoImageView = 2131361831;
            public const int photoSectionView = 2131361832;
            public const int photoTextureView = 2131361830;
            public const int progressBar = 2131361870;
            public const int progressBarRelativeLayout = 2131361869;
            public const int recyclerViewCategory = 2131361847;
            public const int reflectionButton = 2131361865;
            public const int reflectionLeftButton = 2131361861;
            public const int reflectionLinearLayout = 2131361860;
            public const int reflectionRightButton = 2131361862;
            public const int reflectionTextView = 2131361868;
            public const int reinit_ble_toast = 2131361805;
            public const int reinit_ble_toast_button = 2131361806;
            public const int rotateButton = 2131361864;
            public const int rotateLeftButton = 2131361858;
            public const int rotateLinarLayout = 2131361857;
            public const int rotateRightButton = 2131361859;
            public const int rotateSeekBar = 2131361855;
            public const int rotateTextView = 2131361867;
            public const int saveImageButton = 2131361838;
            public const int secondDot = 2131361825;
            public const int seekBarRelativeLayout = 2131361854;
            public const int shareImageButton = 2131361839;
            public const int stickersButton = 2131361845;
            public const int stickersRelativeLayout = 2131361846;
            public const int storage_permission_section = 2131361813;
            public const int textImage = 2131361794;
            public const int thirdDot = 2131361826;
            public const int toastWrapper = 2131361799;
            public const int toast_text = 2131361871;
            public const int topImageViewBar = 2131361834;
            public const int undoButton = 2131361852;
            public const int version_text = 2131361798;
            public const int webView1 = 2131361797;
        }

        public partial class Layout
        {
            public const int custom_recycle_item = 2130968576;
            public const int custom_wait_toast_layout = 2130968577;
            public const int layout_main = 2130968578;
            public const int photo_activity = 2130968579;
            public const int photo_editor_sticker = 2130968580;
            public const int toast_layout = 2130968581;
            public const int WebviewMainActivity = 2130968582;
        }

        public partial class Mipmap
        {
            public const int backUndo2 = 2130903040;
            public const int flash_auto_z = 2130903041;
            public const int flash_off_z = 2130903042;
            public const int flash_on_z = 2130903043;
            public const int ic_launcher = 2130903044;
            public const int ic_launcher_round = 2130903045;
            public const int ratio_16_9 = 2130903046;
            public const int ratio_1_1 = 2130903047;
            public const int ratio_3_4 = 2130903048;
            public const int ratio_4_3 = 2130903049;
            public const int ratio_9_16 = 2130903050;
            public const int ratio_crop = 2130903051;
            public const int ratio_original = 2130903052;
            public const int undoUndo2 = 2130903053;
        }

        public partial class String
        {
            public const int AleAppTittleLabelInterupt = 2131230722;
            public const int Alert = 2131230727;
            public const int AlertBackPictureMessage = 2131230728;
            public const int AppTittleLabel = 2131230721;
            public const int DialogFlashSzumSemeUpToDate = 2131230733;
            public const int LocJScriptTplLangStringsCommon = 2131230725;
            public const int No = 2131230730;
            public const int NotificationAlarmCry = 2131230736;
            public const int NotificationAlarmNoComm = 2131230737;
            public const int NotificationAlarmWorkTittle = 2131230738;
            public const int NotificationConfigurationChange_Info = 2131230739;
            public const int PhotoSaved = 2131230740;
            public const int RatioFreeCrop = 2131230741;
            public const int RatioOriginal = 2131230742;
            public const int Yes = 2131230729;
            public const int app_name = 2131230720;
            public const int app_version = 2131230723;
            public const int bluetooth_off = 2131230745;
            public const int cancel = 2131230758;
            public const int close = 2131230751;
            public const int connecting = 2131230761;
            public const int crop = 2131230765;
            public const int disconnect = 2131230757;
            public const int disconnected = 2131230762;
            public const int disconnected_by_other_phone = 2131230759;
            public const int enable = 2131230731;
            public const int enableInSettings = 2131230732;
            public const int file_langtpljscss = 2131230724;
            public const int flash_disabled = 2131230735;
            public const int flash_fetched = 2131230734;
            public const int info = 2131230752;
            public const int location_off = 2131230746;
            public const int more = 2131230750;
            public const int no_camera_permission = 2131230748;
            public const int no_found_camera_toast_message = 2131230743;
            public const int no_location_permission = 2131230747;
            public const int no_storage_permission = 2131230749;
            public const int ok = 2131230763;
            public const int other_phone_connected = 2131230755;
            public const int pair_state_disconnecting = 2131230760;
            public const int please_wait = 2131230764;
            public const int reflection = 2131230767;
            public const int reinit_ble = 2131230753;
            public const int restart = 2131230754;
            public const int rotate = 2131230766;
            public const int serviceRunningProcess = 2131230726;
            public const int share_file_action_name = 2131230744;
            public const int should_disconnect = 2131230756;
        }

        public partial class Style
        {
            public const int MyAppLightFullScreenTheme = 2131296256;
            public const int MyAppLightFullScreenThemeStart = 2131296257;
        }

        public partial class Xml
        {
            public const int file_paths = 2131099648;
            public const int remote_config_defaults = 2131099649;
        }
    }
}
