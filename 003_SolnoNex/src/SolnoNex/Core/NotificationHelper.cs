/*
 * Builds and posts Android notifications, including the one for the running service. Two posting
 * methods reuse the fixed ids 2 and 3, so each call replaces the previous notification of that
 * kind. The EveryNew and MainViewAction variants take a fresh id from the shared
 * NotifyLastMessageId counter and return it for CancelNotification. On API 21 and above the
 * builders set visibility and category; on API 26 and above the id-returning methods and the
 * service builder register a channel and attach it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using System;

namespace SolnoNex.Core
{
    public class NotificationHelper
    {
        /// <summary>
        /// Next id for notifications that must stay side by side. It starts at 1000, above the
        /// fixed ids 2 and 3, and goes up by one per call.
        /// </summary>
        public static volatile int NotifyLastMessageId = 1000;
        /// <summary>
        /// Channel for the service notification, registered with importance None.
        /// </summary>
        public static readonly string CHANNEL_SERVICE_ID = "1001";
        public static readonly string CHANNEL_SERVICE_DESCRIPTION = "lanteVex";
        public static readonly string CHANNEL_SERVICE_NAME = "lanteVex";
        /// <summary>
        /// Channel for user-facing notifications, registered with high importance.
        /// </summary>
        public static readonly string CHANNEL_APP_ID = "1002";
        public static readonly string CHANNEL_APP_DESCRIPTION = "lanteVexApp";
        public static readonly string CHANNEL_APP_NAME = "lanteVexApp";

        /// <summary>
        /// Tapping the notification body does nothing; only the added action button, labelled
        /// actionmessage, opens typeActivity as a new task. Posted with fixed id 2.
        /// </summary>
        public static void SendNotificationWithAction(Context context, Type typeActivity, string title, string message, string actionmessage)
        {
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            Notification.Builder b = new Notification.Builder(context);
            b.SetContentTitle(title);
            b.SetContentText(message);
            b.SetSmallIcon(Resource.Mipmap.ic_launcher_round);

            Intent intent = new Intent(context, typeActivity);
            intent.AddFlags(ActivityFlags.NewTask);
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, 0);

            b.AddAction(new Notification.Action(0, actionmessage, pendingIntent));


            if ((int)Build.VERSION.SdkInt >= 21) //wersja androida 5.0, API 21
            {
                b.SetVisibility(NotificationVisibility.Public);
                b.SetCategory(Notification.CategoryAlarm);
            }

            notificationManager.Notify(2, b.Build());
        }

        /// <summary>
        /// Tapping the notification opens typeActivity. It is posted with fixed id 3, so a newer
        /// call replaces the older notification.
        /// </summary>
        public static void SendNotificationNoAction(Context context, Type typeActivity, string title, string message)
        {
            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            Notification.Builder b = new Notification.Builder(context);
            b.SetContentTitle(title);
            b.SetContentText(message);
            b.SetSmallIcon(Resource.Mipmap.ic_launcher_round);

            Intent intent = new Intent(context, typeActivity);
            intent.AddFlags(ActivityFlags.NewTask);
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, 0);

            b.SetContentIntent(pendingIntent);


            if ((int)Build.VERSION.SdkInt >= 21) //wersja androida 5.0, API 21
            {
                b.SetVisibility(NotificationVisibility.Public);
                b.SetCategory(Notification.CategoryAlarm);
            }


            notificationManager.Notify(3, b.Build());
        }

        /// <summary>
        /// Returns the id it posted under, so the caller can cancel exactly this notification.
        /// </summary>
        public static int SendNotificationNoActionEveryNew(Context context, Type typeActivity, string title, string message)
        {
            int id = NotificationHelper.NotifyLastMessageId++;

            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            Notification.Builder b = new Notification.Builder(context);
            b.SetContentTitle(title);
            b.SetContentText(message);
            b.SetSmallIcon(Resource.Mipmap.ic_launcher_round);

            Intent intent = new Intent(context, typeActivity);
            intent.AddFlags(ActivityFlags.NewTask);
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intent, 0);

            b.SetContentIntent(pendingIntent);


            if ((int)Build.VERSION.SdkInt >= 21) //wersja androida 5.0, API 21
            {
                b.SetVisibility(NotificationVisibility.Public);
                b.SetCategory(Notification.CategoryAlarm);
                b.SetPriority(NotificationCompat.PriorityHigh);
            }
            if ((int)Build.VERSION.SdkInt >= 26) //for androida 8.0.0
            {
                // Android allows creating a channel whose id already exists, so this runs on every
                // call.
                NotificationChannel not = new NotificationChannel(NotificationHelper.CHANNEL_APP_ID, NotificationHelper.CHANNEL_APP_NAME, NotificationImportance.High);
                not.Description = NotificationHelper.CHANNEL_APP_DESCRIPTION;
                not.LockscreenVisibility = NotificationVisibility.Public;
                (context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager).CreateNotificationChannel(not);
                b.SetChannelId(NotificationHelper.CHANNEL_APP_ID);
            }


            notificationManager.Notify(id, b.Build());

            return id;
        }

        /// <summary>
        /// Unlike SendNotificationNoActionEveryNew, the intent uses the main action, the launcher
        /// category and UpdateCurrent, and the notification adds default sound and vibration.
        /// </summary>
        public static int SendNotificationWithMainViewAction(Context context, Type typeActivity, string title, string message)
        {
            int id = NotificationHelper.NotifyLastMessageId++;

            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            Notification.Builder b = new Notification.Builder(context);
            b.SetContentTitle(title);
            b.SetContentText(message);
            b.SetSmallIcon(Resource.Mipmap.ic_launcher_round);

            Intent intent = new Intent(context, typeActivity);

            intent.SetAction(Intent.ActionMain);

            intent.AddCategory(Intent.CategoryLauncher);

            PendingIntent  pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent);

            b.SetContentIntent(pendingIntent);
            b.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);


            if ((int)Build.VERSION.SdkInt >= 21) //wersja androida 5.0, API 21
            {
                b.SetVisibility(NotificationVisibility.Public);
                b.SetCategory(Notification.CategoryAlarm);
                b.SetPriority(NotificationCompat.PriorityHigh);
            }
            if ((int)Build.VERSION.SdkInt >= 26) //for androida 8.0.0
            {
                NotificationChannel not = new NotificationChannel(NotificationHelper.CHANNEL_APP_ID, NotificationHelper.CHANNEL_APP_NAME, NotificationImportance.High);
                not.Description = NotificationHelper.CHANNEL_APP_DESCRIPTION;
                not.LockscreenVisibility = NotificationVisibility.Public;
                (context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager).CreateNotificationChannel(not);
                b.SetChannelId(NotificationHelper.CHANNEL_APP_ID);
            }


            notificationManager.Notify(id, b.Build());

            return id;
        }

        /// <summary>
        /// Ids of zero or below are ignored.
        /// </summary>
        public static void CancelNotification(Context context, int nid)
        {
            if (nid > 0)
            {
                NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                notificationManager.Cancel(nid);
            }
        }

        /// <summary>
        /// Builds the service notification but does not post it; the caller decides how to show it.
        /// </summary>
        public static Notification BuildNotificationWhenServiceStarted(Context context)
        {
            Notification.Builder b = new Notification.Builder(context);
            b.SetContentTitle(context.Resources.GetString(Resource.String.app_name));
            b.SetContentText(context.Resources.GetString(Resource.String.serviceRunningProcess));
            b.SetSmallIcon(Resource.Mipmap.ic_launcher_round);



            if ((int)Build.VERSION.SdkInt >= 21) //wersja androida 5.0, API 21
            {
                // Secret visibility keeps it off the lock screen, and minimum priority places it
                // low among notifications.
                b.SetVisibility(NotificationVisibility.Secret);
                b.SetCategory(Notification.CategoryService);
                b.SetPriority(NotificationCompat.PriorityMin);
            }

            if ((int)Build.VERSION.SdkInt >= 26) //for androida 8.0.0
            {
                NotificationChannel not = new NotificationChannel(CHANNEL_SERVICE_ID, CHANNEL_SERVICE_NAME, NotificationImportance.None);
                not.Description = CHANNEL_SERVICE_DESCRIPTION;
                not.LockscreenVisibility = NotificationVisibility.Secret;
                (context.GetSystemService(Android.Content.Context.NotificationService) as NotificationManager).CreateNotificationChannel(not);
                b.SetChannelId(CHANNEL_SERVICE_ID);
            }


            // Tapping it opens MainViewActivity through a main, launcher-category intent in a new
            // task.
            Intent targetPage = new Intent(context, typeof(MainViewActivity));

            targetPage.AddCategory(Intent.CategoryLauncher);
            targetPage.SetAction(Intent.ActionMain);
            targetPage.SetFlags(ActivityFlags.NewTask);


            b.SetContentIntent(PendingIntent.GetActivity(context, 0, targetPage, PendingIntentFlags.UpdateCurrent));




            return b.Build();
        }
    }
}
