using System;
using System.Data;


namespace GaltaRia.Library
{
    public class NewsService
    {
        /*
         * Name :GetArticleDetails
         * Description:This function is used to get details of an article
         * Arguments:ArticleID
         * Return:DataSet
         */
        public DataSet GetArticleDetails(Int32 ArticleID)
        {
            DataService objDataService = new DataService();
            return objDataService.ExecuteDataSetSp("GetArticleDetails", ArticleID);
        }

        /*
         * Name :GetArticles
         * Description:This function is used to get list of all article
         * Arguments:CategoryID,Type,PublishBeginDate,PublishEndDate,Keywords,PageNo,PageSize
         * Return:DataSet
         */
        public DataSet GetArticles(Int32 CategoryID,Byte Type, DateTime? PublishBeginDate, DateTime? PublishEndDate, String Keywords, int PageNo, int PageSize)
        {
            DataService objDataService = new DataService();
            // Type is passed after Keywords, not in signature order, so keep this order when
            // editing the call. Null publish dates are passed through unchanged.
            return objDataService.ExecuteDataSetSp("GetArticlesList", CategoryID, PublishBeginDate, PublishEndDate, Keywords, Type, PageNo, PageSize);
        }

        /*
         * Name :SaveVideoLog
         * Description:This function is used to record that a particular resource has been viewed
         * Arguments:int resourceID
         * Return:bool: true - successful | false - unsuccessful
         */
        public bool SaveVideoLog(int pResourceID)
        {
            DataService objDataService = new DataService();
            object oResult = objDataService.ExecuteNonQuerySp("SaveVideoLog", pResourceID);
            // Any result that is neither null nor DBNull counts as success whatever its value, so
            // even 0 returns true.
            if (oResult != null && oResult != DBNull.Value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
