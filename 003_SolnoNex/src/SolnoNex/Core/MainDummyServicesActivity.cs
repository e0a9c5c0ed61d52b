/*
 * Starts as a foreground service with the service-started notification, then at once hands off to
 * a short thread that removes that notification and stops the service. MainServicesActivity starts
 * it after its own StartForeground, and both use notification id 1.
 */
using Android.App;
using Android.Content;
using Android.OS;
using static Android.Content.PM.PackageManager;
using static Android.Text.Format.Formatter;

namespace SolnoNex.Core
{
    [Service]
    public class MainDummyServicesActivity : Service
    {
        public static void StartServiceOnce(Context context)
        {
            context.StartService(new Intent(context, typeof(MainDummyServicesActivity)));
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override bool OnUnbind(Intent intent)
        {
            return true;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            StartForeground(1, NotificationHelper.BuildNotificationWhenServiceStarted(this));

            StartThread();

            return StartCommandResult.Sticky;
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void StartThread()
        {
            // Foreground state is dropped on a separate thread right after the start command, so
            // each start ends with the service stopping itself.
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                StopForeground(true);
                StopSelf();
            })).Start();
        }
    }
}
