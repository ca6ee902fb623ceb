using System;
using MyScripts.GameCore;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// A date of the in-game calendar (the world's current date, or when something was created, met or received).
    /// </summary>
    [Serializable]
    public class DateData
    {
        #region Calendar
        /// <summary> Days in one month and months in one year of the calendar (TimeWeatherManager's defaults). </summary>
        private const int DaysPerMonth = 30;
        private const int MonthsPerYear = 4;

        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public Season season;
        #endregion

        /// <summary> A new date starts at the first day of the first year. </summary>
        public DateData()
        {
            year = 1;
            month = 1;
            day = 1;
        }

        #region GET
        /// <summary> Days played up to this date, counting this one: day 1 of month 1 of year 1 gives 1. </summary>
        public int GetTotalDays => ((year - 1) * MonthsPerYear + (month - 1)) * DaysPerMonth + day;
        #endregion
    }
}
