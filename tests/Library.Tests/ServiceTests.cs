/*
 * Integration tests run the EventsService, HomeService and NewsService calls against the live
 * database named by DataService.connectionString, so they share one database and its tables. The
 * constructor runs again for each test, emptying the tables and inserting the same rows, so every
 * test starts from the same data. Rows with fixed dates check date arithmetic, and rows dated from
 * CURDATE() check behaviour relative to today. Each test compares a service result with an
 * expected list, built by Column, or reads the tables directly through Execute.
 */
using System;
using System.Data;
using System.Linq;
using MySqlConnector;
using Xunit;

namespace GaltaRia.Library.Tests
{
    public class ServiceTests
    {
        EventsService objEventsService = new EventsService();
        HomeService objHomeService = new HomeService();
        NewsService objNewsService = new NewsService();

        /* Empties the tables and inserts the tests' own rows before each test, events dated from today */
        public ServiceTests()
        {
            // One batch of statements runs on one connection. Row IDs that later statements and
            // tests rely on, such as CategoryID 1, ArticleID 2 and Tag 1, come from insertion
            // order after the truncation. Announcements get one row per value in seq_1_to_6,
            // titled by that number and dated that many days back.
            Execute(@"TRUNCATE Events; TRUNCATE Categories; TRUNCATE Articles; TRUNCATE Resources; TRUNCATE Tags; TRUNCATE ArticleTags;
TRUNCATE Portlets; TRUNCATE Announcements; TRUNCATE VideoLog;
INSERT INTO Events (Title, StartDate, EndDate, Tags) VALUES ('Across', '2025-01-30', '2025-02-02', 'music,art'),
('Leap', '2024-02-29', '2024-02-29', 'sport'), ('Yesterday', CURDATE() - INTERVAL 3 DAY, CURDATE() - INTERVAL 1 DAY, 'art'),
('Soon', CURDATE() + INTERVAL 2 DAY, CURDATE() + INTERVAL 3 DAY, 'music'), ('Later', CURDATE() + INTERVAL 10 DAY, CURDATE() + INTERVAL 10 DAY, 'talk');
INSERT INTO Categories (Name, ShowOnHome, DisplayOrder) VALUES ('News', 1, 2), ('Sport', 1, 1), ('Hidden', 0, 0);
INSERT INTO Articles (CategoryID, Type, Title, Body, PublishDate) VALUES (1, 1, 'Old', 'rain', '2026-01-01'),
(1, 2, 'Mid', 'sun', '2026-02-01'), (1, 1, 'New', 'rain and sun', '2026-03-01'), (2, 1, 'Match', 'goal', '2026-02-15');
INSERT INTO Resources (ArticleID, Path) VALUES (2, '/v/a.mp4'), (2, '/v/b.jpg');
INSERT INTO Tags (Name) VALUES ('local'), ('world');
INSERT INTO ArticleTags VALUES (1, 1), (3, 1), (2, 2);
INSERT INTO Portlets (Title, DisplayOrder) VALUES ('Second', 2), ('First', 1);
INSERT INTO Announcements (Title, PublishDate) SELECT seq, CURDATE() - INTERVAL seq DAY FROM seq_1_to_6;");
        }

        static object Execute(string sql)
        {
            // The connection uses the same connection string as the services, so the rows written
            // here are the rows the services read.
            using (MySqlConnection objConnection = new MySqlConnection(DataService.connectionString))
            {
                objConnection.Open();
                return new MySqlCommand(sql, objConnection).ExecuteScalar();
            }
        }

        static string Column(DataTable table, string name = "Title")
        {
            // Date values are formatted as yyyy-MM-dd. For text values the format is ignored, so
            // strings such as titles come through unchanged.
            return string.Join(",", table.Rows.Cast<DataRow>().Select(row => string.Format("{0:yyyy-MM-dd}", row[name])));
        }

        [Fact]
        public void GetEventDatesForMonthAcrossTheMonthsEnd()
        {
            // Across runs from Jan 30 to Feb 2, so each month is expected to hold only its own
            // days of that event.
            Assert.Equal("2025-01-30,2025-01-31", Column(objEventsService.GetEventDatesForMonth(1, 2025), "EventDate"));
            Assert.Equal("2025-02-01,2025-02-02", Column(objEventsService.GetEventDatesForMonth(2, 2025), "EventDate"));
        }

        [Fact]
        public void GetEventDatesForMonthOfALeapFebruary()
        {
            Assert.Equal("2024-02-29", Column(objEventsService.GetEventDatesForMonth(2, 2024), "EventDate"));
        }

        [Fact]
        public void GetEventsForDateAndGetEvent()
        {
            Assert.Equal("Across", Column(objEventsService.GetEventsForDate(new DateTime(2025, 1, 31))));
            Assert.Equal("Across", Column(objEventsService.GetEvent(1, new DateTime(2025, 2, 2))));
            Assert.Empty(objEventsService.GetEvent(1, new DateTime(2025, 2, 3)).Rows);
        }

        [Fact]
        public void GetTopEventsLeavesOutOneEndedYesterday()
        {
            // Across, Leap and Yesterday have all ended, leaving Soon (today+2) before Later
            // (today+10).
            Assert.Equal("Soon,Later", Column(objEventsService.GetTopEvents().Tables[0]));
        }

        [Fact]
        public void GetNearestEventDateOrToday()
        {
            // Soon starts at today+2. Once Yesterday's end is moved to today, the expected date is
            // today. Once every event that has not ended is deleted, the result is still expected
            // to be today.
            Assert.Equal(DateTime.Today.AddDays(2), objEventsService.GetNearestEventDate());
            Execute("UPDATE Events SET EndDate = CURDATE() WHERE Title = 'Yesterday'");
            Assert.Equal(DateTime.Today, objEventsService.GetNearestEventDate());
            Execute("DELETE FROM Events WHERE EndDate >= CURDATE()");
            Assert.Equal(DateTime.Today, objEventsService.GetNearestEventDate());
        }

        [Fact]
        public void GetEventsForWeekAndForMonth()
        {
            // A week from yesterday reaches Yesterday and Soon (today+2 to today+3) but not Later
            // (today+10).
            Assert.Equal("Yesterday,Soon", Column(objEventsService.GetEventsForWeek(DateTime.Today.AddDays(-1)).Tables[0]));
            Assert.Equal("Across", Column(objEventsService.GetEventsForMonth(2, 2025)));
        }

        [Fact]
        public void GetEventsRSSFeedForAnyTag()
        {
            // The spaced list "music, talk" matches Across, Soon and Later, newest start first. An
            // empty tag list matches nothing.
            Assert.Equal("Later,Soon,Across", Column(objEventsService.GetEventsRSSFeed("music, talk")));
            Assert.Empty(objEventsService.GetEventsRSSFeed("").Rows);
        }

        [Fact]
        public void GetCategoriesAndGetCategory()
        {
            // Hidden has ShowOnHome 0, so it is left out of the list, yet it can still be fetched
            // by ID. The list follows DisplayOrder: Sport 1, then News 2.
            Assert.Equal("Sport,News", Column(objHomeService.GetCategories(), "Name"));
            Assert.Equal("Hidden", Column(objHomeService.GetCategory(3), "Name"));
        }

        [Fact]
        public void GetArticlesAndGetFeaturedArticle()
        {
            Assert.Equal("New,Mid,Old", Column(objHomeService.GetArticles(1)));
            Assert.Equal("Mid", Column(objHomeService.GetFeaturedArticle(2)));
        }

        [Fact]
        public void GetPortletHomeAndGetTopAnnouncements()
        {
            Assert.Equal("First,Second", Column(objHomeService.GetPortletHome()));
            // Six announcements exist, and only the five most recent (1 to 5 days back) are
            // expected.
            Assert.Equal("1,2,3,4,5", Column(objHomeService.GetTopAnnouncements()));
        }

        [Fact]
        public void GetRSSTagsAndGetArticlesByTag()
        {
            Assert.Equal("local,world", Column(objHomeService.GetRSSTags(), "Name"));
            // Tag 1 links articles 1 and 3, expected newest first.
            Assert.Equal("New,Old", Column(objHomeService.GetArticlesByTag(1)));
        }

        [Fact]
        public void GetArticleResourceForRSSOrNone()
        {
            Assert.Equal("/v/a.mp4", objHomeService.GetArticleResourceForRSS(2));
            // An article without resources gives an empty string.
            Assert.Equal("", objHomeService.GetArticleResourceForRSS(1));
        }

        [Fact]
        public void GetArticleDetailsWithResources()
        {
            DataSet ds = objNewsService.GetArticleDetails(2);
            Assert.Equal("Mid", Column(ds.Tables[0]));
            Assert.Equal("/v/a.mp4,/v/b.jpg", Column(ds.Tables[1], "Path"));
        }

        [Fact]
        public void GetArticlesFiltered()
        {
            // Old fails the date range, Mid fails the type and Match fails the category, so only
            // New is left. It contains "sun", and the count table shows 1.
            DataSet ds = objNewsService.GetArticles(1, 1, new DateTime(2026, 2, 1), new DateTime(2026, 3, 1), "sun", 1, 10);
            Assert.Equal("New", Column(ds.Tables[0]));
            Assert.Equal(1L, ds.Tables[1].Rows[0][0]);
        }

        [Fact]
        public void GetArticlesSecondPageWithNoBounds()
        {
            // Zero and null appear to lift the filters. By date the order is New, Match, Mid, Old,
            // so page 2 of size 2 gives Mid and Old out of 4.
            DataSet ds = objNewsService.GetArticles(0, 0, null, null, "", 2, 2);
            Assert.Equal("Mid,Old", Column(ds.Tables[0]));
            Assert.Equal(4L, ds.Tables[1].Rows[0][0]);
        }

        [Fact]
        public void SaveVideoLogRecordsAView()
        {
            Assert.True(objNewsService.SaveVideoLog(2));
            // COUNT(*) comes back as a long, hence 1L.
            Assert.Equal(1L, Execute("SELECT COUNT(*) FROM VideoLog WHERE ResourceID = 2 AND ViewedAt IS NOT NULL"));
        }
    }
}
