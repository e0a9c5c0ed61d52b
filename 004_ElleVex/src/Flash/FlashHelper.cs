/*
 * Static timing helpers for a flash process. A matching version string starts a timer, and a
 * config timestamp that is unset or more than eight hours old triggers a refetch instead of
 * flashing.
 */
using System;

namespace ElleVex.Flash
{
    public class FlashHelper
    {
        public static readonly string VERSION = "version";
        public static readonly string test = "1.2.3";
        public static readonly int MAX_HOURS = 3;
        public static readonly int VERSION_INDEX = 0;
        public static DateTime startTime = DateTime.MinValue;
        public static bool FlashEnabled = true;

        private static DateTime configReceiveTime = DateTime.MinValue;

        /// <summary>
        /// Only an exact match with the test constant records the start time; null or any other
        /// string returns false.
        /// </summary>
        public static bool CheckDataAndStartFlash(string version)
        {
            if (version != null && version.Equals(test))
            {
                startTime = DateTime.Now;
                return true;
            }

            return false;
        }

        public static DateTime ConfigReceiveTime { get => configReceiveTime; set => configReceiveTime = value; }

        public static void CheckFlashEnabled(Action flashAction, Action fetchDataAction)
        {
            if (ConfigReceiveTime == DateTime.MinValue || (DateTime.Now - ConfigReceiveTime).TotalHours > 8)
            {
                fetchDataAction?.Invoke();
            }
            else
            {
                flashAction?.Invoke();
            }
        }

        /// <summary>
        /// Returns true when the config is missing or more than eight hours old, the same case in
        /// which the two-action overload fetches.
        /// </summary>
        public static bool CheckFlashEnabled()
        {
            if (ConfigReceiveTime == DateTime.MinValue || (DateTime.Now - ConfigReceiveTime).TotalHours > 8)
            {
                return true;
            } 
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Returns false until CheckDataAndStartFlash has started a run, then true once more than
        /// MAX_HOURS have passed, for example 3.5 hours after the start.
        /// </summary>
        public static bool CheckFlashTimeElapsed()
        {
            if(startTime != DateTime.MinValue)
            {
                return (DateTime.Now - startTime).TotalHours > MAX_HOURS;
            }
            else
            {
                return false;
            }
        }
    }
}
