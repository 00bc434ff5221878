using System;
using System.Data;

namespace GaltaRia.Library
{
    public class EventsService
    {
        /// <summary>
        /// Day counts for a non-leap year, indexed by Month - 1. The callers supply February's 29.
        /// </summary>
        static int[] monthDays = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        /*
         * Name :GetEventDatesForMonth
         * Description:To get events dates for given month and year
         * Arguments:Month,Year..
         * Return:DataTable
         */
        public DataTable GetEventDatesForMonth(int Month, int Year)
        {
            DataService objDataService = new DataService();
            // February gets 29 days when Year is divisible by four. For example, Month 2 with Year
            // 2024 gives 29, and Year 2023 gives 28. Month 4 reads monthDays[3], which is 30. A
            // Month outside 1 to 12 throws IndexOutOfRangeException.
            int Days = Month == 2 && Year % 4 == 0 ? 29 : monthDays[Month - 1];
            
            // Only the first result table is returned, and indexing it throws if no table comes
            // back.
            return objDataService.ExecuteDataSetSp("GetEventDatesForMonth", Days, Month, Year).Tables[0];
            
        }

        /*
         * Name :GetEventsForDate
         * Description:to get list of event for a specific date
         * Arguments:Date
         * Return:datatable
         */
        public DataTable GetEventsForDate(DateTime date)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetEventsForDate", date).Tables[0];
        }

        /*
         * Name :GetEvent
         * Description:to get an event for the given date
         * Arguments:EventID,date
         * Return:datatable
         */
        public DataTable GetEvent(int EventID, DateTime date)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetEvent", EventID, date).Tables[0];
        }

        /*
         * Name :GetTopEvents
         * Description:To get the top events
         * Arguments:NONE
         * Return:Dataset
         */
        public DataSet GetTopEvents()
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetTopEvents");
        }

        /*
         * Name         :GetNearestEventDate
         * Description  :to get the date on which where the next event is scheduled to happen.
         * Arguments    :None
         * Return       :DateTime
         */
        public DateTime GetNearestEventDate()
        {
            DataService objDataService = new DataService();
            DataSet ds = objDataService.ExecuteDataSetSp("GetNearestEventDate");
            // With no table or no row, the method falls back to today instead of failing.
            if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // The date is the first column of the first row. A database NULL there makes
                // Convert.ToDateTime throw.
                return Convert.ToDateTime(ds.Tables[0].Rows[0][0]);
            }
            else
            {
                // Today is the local date with a midnight time part.
                return System.DateTime.Today;
            }
        }

        /*
         * Name :GetEventsForWeek
         * Description:to get events list for the week starting at startDate
         * Arguments:startDate
         * Return:Dataset
         */
        public DataSet GetEventsForWeek(DateTime startDate)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetEventsForWeek", startDate);
        }

        /*
         * Name :GetEventsForMonth
         * Description:to get events for a particular month
         * Arguments:Month,Year
         * Return:datatable
         */
        public DataTable GetEventsForMonth(int Month, int Year)
        {
            DataService objDataService = new DataService();
            // Uses the same day count rule as GetEventDatesForMonth, so both procedures receive
            // matching month lengths.
            int Days = Month == 2 && Year % 4 == 0 ? 29 : monthDays[Month - 1];

            return objDataService.ExecuteDataSetSp("GetEventsForMonth", Days, Month, Year).Tables[0];
        }

        /*
         * Name :GetEventsRSSFeed
         * Description:To get records for Event Rss feeds
         * Arguments:tags
         * Return:datatable
         */
        public DataTable GetEventsRSSFeed(string tags)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetEventsRSSFeed", tags).Tables[0];
        }

    }
}
