/*
 * Reads app-usage values from a private SharedPreferences file: a run counter, a user-voted flag,
 * a day flag and a stored day string. Each getter returns a fixed default when the key is absent:
 * 0, false, false and an empty string.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;


namespace SolnoNex.Core
{
    class SharedPreferencesManager
    {
        /// <summary>
        /// Upper bound for the run counter; reaching it makes AddRunCountToSharedPreferences pass
        /// START_COUNTER_VALUE instead of an increment.
        /// </summary>
        public static readonly int COUNT_MAX_VALUE = 10;
        private readonly bool USER_VOTED_BOOL_DEFAULT = false;
        private readonly bool DAY_FLAG_BOOL_DEFAULT = false;

        private readonly int DEFAULT_COUNTER_VALUE = 0;
        private Context context;
        private ISharedPreferences sharedPreferences;

        private readonly string SHARED_PREFERENCES_NAME = "SHARED_PREFERENCES_NAME";
        private readonly string COUNTER_STRING_NAME = "COUNTER_STRING_NAME";
        private readonly string USER_VOTED = "USER_VOTED";
        private readonly string DAY_KEY = "DAY_KEY";
        private readonly string DAY_KEY_DEFAULT = "";

        private readonly string DAY_FLAG = "DAY_FLAG";
        private readonly int START_COUNTER_VALUE = 1;

        public SharedPreferencesManager(Context context)
        {
            this.context = context;
            // Private mode limits the file to this app.
            sharedPreferences = context.GetSharedPreferences(SHARED_PREFERENCES_NAME, FileCreationMode.Private);
        }

        public void AddCountToSharedPreferences(int count)
        {
        }

        /// <summary>
        /// For a stored count below 10 it passes count + 1, so 3 becomes 4. At exactly 10 it passes
        /// 1, and because runCount is still 10 the second branch is skipped. A count above 10
        /// matches neither branch.
        /// </summary>
        public void AddRunCountToSharedPreferences()
        {
            int runCount = GetRunCountFromPreferences();

            if (runCount == SharedPreferencesManager.COUNT_MAX_VALUE)
            {
                AddCountToSharedPreferences(START_COUNTER_VALUE);
            }
            
            if (runCount < SharedPreferencesManager.COUNT_MAX_VALUE)
            {
                AddCountToSharedPreferences(++runCount);
            }
        }

        public int GetRunCountFromPreferences()
        {
            return sharedPreferences.GetInt(COUNTER_STRING_NAME, DEFAULT_COUNTER_VALUE);
        }

        public void SetUserVoteToSharedPreferences(bool b)
        {
           
        }

        public bool GetUserVoteFromSharedPreferences()
        {
            return sharedPreferences.GetBoolean(USER_VOTED, USER_VOTED_BOOL_DEFAULT);
        }


        public bool GetDayFlagFromPreferences()
        {
            return sharedPreferences.GetBoolean(DAY_FLAG, DAY_FLAG_BOOL_DEFAULT);

        }

        public string GetUserRateDayFromPreferences()
        {
            return sharedPreferences.GetString(DAY_KEY, DAY_KEY_DEFAULT);
        }
    }
}
