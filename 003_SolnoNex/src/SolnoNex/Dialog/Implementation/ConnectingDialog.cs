/*
 * Binds the connecting dialog and starts the blink animations on its second and third dots once,
 * when it is built. Showing and hiding, including the timed hide, come from DialogViewModelBase.
 */
using SolnoNex.Dialog.Base;
using SolnoNex.Core;
using ElleVex.Dialog.Interface;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;

namespace SolnoNex.Dialog.Implementation
{
    public class ConnectingDialog : DialogViewModelBase
    {
        public ConnectingDialog() : base(Resource.Id.dialog_Connecting)
        {
            Prepare();
        }

        public override void Prepare()
        {
            var secondDot = MainView.FindViewById<View>(Resource.Id.secondDot);

            var thirdDot = MainView.FindViewById<View>(Resource.Id.thirdDot);

            Animation animation = AnimationUtils.LoadAnimation(Activity.ApplicationContext, Resource.Animation.blink);
            Animation animationThird = AnimationUtils.LoadAnimation(Activity.ApplicationContext, Resource.Animation.blink_second);

            // The animations are loaded on the calling thread but started on the UI thread, where
            // view animations must begin.
            Activity.RunOnUiThread(() =>
            {
                secondDot.StartAnimation(animation);
                thirdDot.StartAnimation(animationThird); 
            });
        }
    }
}
