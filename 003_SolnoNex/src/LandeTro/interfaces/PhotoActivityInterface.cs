/*
 * Declares the callbacks a photo screen offers: switching camera and flash, moving between capture
 * and edit states, preparing text, paint and emoticon editing, choosing emoji categories, and
 * showing or hiding its bars.
 */
namespace LandeTro.interfaces
{
    interface PhotoActivityInterface
    {
        void FrontOrBackCamera();
        void ChangeEditState(int editState);
        void PrepareAppForEmoticonEditAfterChoose();
        void PrepareAppForEmoticonPick();
        void PrepareAppForTextEdit();
        void PrepareAppForPaintEdit();
        void PrepareAppForEmoticonEdit();
        void CategoryChoose(int category);
        void StartPickingEmoji();
        void SetFlashOption();
        void StartEditByPainting();
        void ChangeState(int appState);
        void PrepareAppForImageCapture();
        void PrepareAppForImageEdit();
        void HideTopAndBottomBar();
        void ShowTopAndBottomBar();

    }
}
