/*
 * Binds the disconnected dialog and starts a shake animation on its error image once, when it is
 * built. Showing and hiding come from DialogViewModelBase.
 */
using SolnoNex.Dialog.Base;
using SolnoNex.Core;
using ElleVex.Dialog.Interface;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;

namespace SolnoNex.Dialog.Implementation
{
    public class DisconnectedDialog : DialogViewModelBase
    {
        public DisconnectedDialog() : base(Resource.Id.dialog_Disconnected)
        {
            Prepare();
        }

        public override void Prepare()
        {
            ImageView imageView = MainView.FindViewById<ImageView>(Resource.Id.errorImage);

            Animation animation = AnimationUtils.LoadAnimation(Activity.ApplicationContext, Resource.Animation.shake);
            Activity.RunOnUiThread(() =>
            {
                imageView.StartAnimation(animation);
            });
        }
    }
}
