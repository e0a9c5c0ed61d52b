/*
 * Produces and checks short-date strings in the current culture's format, for a date three months
 * ahead and for equality with today.
 */
using System;

namespace LandeTro
{
    class TimeController
    {
        public static string FormatDateToPreferences()
        {
            DateTime date1 = DateTime.Today;
            DateTime theDate = date1.Date;
            // The same day number three months on, as a short-date string with no time part.
            return theDate.AddMonths(3).ToShortDateString();
        }

        public static bool EqualDateWithToday(string date)
        {
            // Throws if the stored string is not a parsable date.
            DateTime giveMeDate = DateTime.Parse(date);
            string formatedGiveMeDate = giveMeDate.ToShortDateString();  
            
            DateTime date1 = DateTime.Today;
            DateTime theDate = date1.Date;
            string formatedToday = theDate.ToShortDateString();

            return formatedGiveMeDate.CompareTo(formatedToday) == 0;
        }
    }
}
