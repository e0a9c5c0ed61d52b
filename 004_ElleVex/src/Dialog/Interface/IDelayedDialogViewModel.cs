/*
 * Dialog view model that can be shown with an optional delay.
 */
namespace ElleVex.Dialog.Interface
{
    public interface IDelayedDialogViewModel : IDialogViewModel
    {
        void ShowDialog(bool delay);
    }
}
