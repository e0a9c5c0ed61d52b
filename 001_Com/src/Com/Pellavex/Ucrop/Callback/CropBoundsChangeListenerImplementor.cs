/*
 * Bridges a Java listener callback to a .NET event: the object is created through JNI, and each
 * OnCropAspectRatioChanged call wraps its float in CropBoundsChangeEventArgs and raises Handler
 * with the stored sender.
 */
using System;
using Android.Runtime;

namespace Com.Pellavex.Ucrop.Callback
{
    public class CropBoundsChangeEventArgs : EventArgs
    {
        private float p0;

        public CropBoundsChangeEventArgs(float p0)
        {
            this.p0 = p0;
        }

        public float P0
        {
            get { return p0; }
        }
    }

    [Register("mono/com/pellavex/ucrop/callback/CropBoundsChangeListenerImplementor")]
    internal sealed class ICropBoundsChangeListenerImplementor :
        Java.Lang.Object,
        ICropBoundsChangeListener
    {
        private object sender;

        public ICropBoundsChangeListenerImplementor(object sender)
            : base(
            JNIEnv.StartCreateInstance("mono/com/pellavex/ucrop/callback/CropBoundsChangeListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            // Completes the Java constructor call started in the base initializer.
            JNIEnv.FinishCreateInstance(((global::Java.Lang.Object)this).Handle, "()V");
            this.sender = sender;
        }

        public EventHandler<CropBoundsChangeEventArgs> Handler;

        public void OnCropAspectRatioChanged(float p0)
        {
            // Reading Handler into a local once means a concurrent unsubscribe between the null
            // check and the call cannot cause a null invocation.
            EventHandler<CropBoundsChangeEventArgs> handler = this.Handler;
            if (handler != null)
                handler(this.sender, new CropBoundsChangeEventArgs(p0));
        }

        internal static bool __IsEmpty(
            ICropBoundsChangeListenerImplementor value)
        {
            // True once no delegate remains on Handler.
            return value.Handler == null;
        }
    }
}
