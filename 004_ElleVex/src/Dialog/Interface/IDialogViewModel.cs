/*
 * Basic show, hide and prepare operations for a dialog view model.
 */
namespace ElleVex.Dialog.Interface
{
    public interface IDialogViewModel
    {
        void ShowDialog();
        void HideDialog();
        void Prepare();


    }
}
