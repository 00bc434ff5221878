/*
 * Supplies home-screen and RSS data by running named stored procedures through DataService and
 * handing back what they return. Each method makes its own DataService, runs one procedure with
 * its arguments in the order given, and returns the first table of the resulting DataSet. If that
 * DataSet has no tables, indexing Tables[0] throws. No state is kept between calls.
 */
using System;
using System.Data;


namespace GaltaRia.Library
{
    public class HomeService
    {
        /*
        Name         :GetCategories
        Description  :This is to provide the Category details for the Home Screen.
        Arguments    :NONE
        
     * */

    

        public DataTable GetCategories()
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetCategoriesForHome").Tables[0];
        }

        /// <summary>
        /// CategoryID goes to the procedure as its only argument, with no range check here.
        /// </summary>
        public DataTable GetArticles(int CategoryID)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetArticlesForHome", CategoryID).Tables[0];
        }

        public DataTable GetFeaturedArticle(int ArticleID)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetFeaturedArticle", ArticleID).Tables[0];
        }
        public DataTable GetCategory(int CategoryID)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetCategory", CategoryID).Tables[0];
        }

        public DataTable GetPortletHome()
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetPortletHome").Tables[0];
        }

        public DataTable GetTopAnnouncements()
        {
            DataService objDataService = new DataService();

            return objDataService.ExecuteDataSetSp("GetTopAnnouncements").Tables[0];
        }

        public DataTable GetRSSTags()
        {
            DataService objDataService = new DataService();

            return objDataService.ExecuteDataSetSp("GetRSSTags").Tables[0];
        }

        public DataTable GetArticlesByTag(int TagID)
        {
            DataService objDataService = new DataService();

            // The procedure name differs from the method name; TagID is its only argument.
            return objDataService.ExecuteDataSetSp("GetArticlesForTagRSS", TagID).Tables[0];
        }

        public string GetArticleResourceForRSS(int ArticleID)
        {
            DataService objDataService = new DataService();

            object obj = objDataService.ExecuteScalarSp("GetArticleResourceForRSS", ArticleID);

            // A null result and a DBNull value are both treated as no resource, so callers always
            // get a string, never null.
            if (obj != null && obj != DBNull.Value)
            {
                return obj.ToString();
            }
            else
            {
                // The empty string is the only sign that no resource was found.
                return "";
            }
        }


    }
}
