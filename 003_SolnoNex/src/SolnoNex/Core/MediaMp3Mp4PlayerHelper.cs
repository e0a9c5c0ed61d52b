/*
 * Lists selectable sounds from the app's sounds asset folder and plays the device's default
 * ringtone as a test. The list always starts with a Default entry, followed by one entry per asset
 * whose name contains .mp3, shown with that text removed.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace SolnoNex.Core
{
    public class MediaMp3Mp4PlayerHelper
    {
        public class MediaMp3Mp4Result
        {
            public string id;
            public string nazwa;
        }

        public static List<MediaMp3Mp4Result> GetMediaMp3Mp4List(Context context)
        {
            TextInfo textInfo = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo;

            List<MediaMp3Mp4Result> result = new List<MediaMp3Mp4Result>();

            string[] assetslist = context.Assets.List("sounds");

            result.Add(new MediaMp3Mp4Result { id = "default", nazwa = "Default" });


            foreach (string assetsf in assetslist)
            {

                // Matches .mp3 anywhere in the name, not only at the end. For example, bell.mp3
                // gives id bell.mp3 and display name bell.
                if (assetsf.Contains(".mp3"))
                {
                    MediaMp3Mp4Result rd = new MediaMp3Mp4Result();
                    rd.id = assetsf;
                    string ns = assetsf.Replace(".mp3", "");
                    rd.nazwa = ns;
                    result.Add(rd);
                }
            }



            return result;
        }

        /// <summary>
        /// Plays the system default ringtone, not any asset from the list.
        /// </summary>
        public static void PlayMediaMp3Mp4Test(Context context)
        {
            Android.Net.Uri notification = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
            Android.Media.Ringtone notificationSound = RingtoneManager.GetRingtone(context, notification);
            notificationSound.Play();
        }



    }
}
