-- The tables and stored procedures of GaltaRia.Library, for MariaDB
CREATE OR REPLACE TABLE Events (EventID INT AUTO_INCREMENT PRIMARY KEY, Title TEXT, Description TEXT, StartDate DATE, EndDate DATE, Tags TEXT);
CREATE OR REPLACE TABLE Categories (CategoryID INT AUTO_INCREMENT PRIMARY KEY, Name TEXT, ShowOnHome BOOL, DisplayOrder INT);
CREATE OR REPLACE TABLE Articles (ArticleID INT AUTO_INCREMENT PRIMARY KEY, CategoryID INT, Type TINYINT, Title TEXT, Summary TEXT, Body TEXT, PublishDate DATE);
CREATE OR REPLACE TABLE Resources (ResourceID INT AUTO_INCREMENT PRIMARY KEY, ArticleID INT, Path TEXT);
CREATE OR REPLACE TABLE Tags (TagID INT AUTO_INCREMENT PRIMARY KEY, Name TEXT);
CREATE OR REPLACE TABLE ArticleTags (ArticleID INT, TagID INT);
CREATE OR REPLACE TABLE Portlets (PortletID INT AUTO_INCREMENT PRIMARY KEY, Title TEXT, Content TEXT, DisplayOrder INT);
CREATE OR REPLACE TABLE Announcements (AnnouncementID INT AUTO_INCREMENT PRIMARY KEY, Title TEXT, PublishDate DATE);
CREATE OR REPLACE TABLE VideoLog (ResourceID INT, ViewedAt DATETIME);

CREATE OR REPLACE PROCEDURE GetEventDatesForMonth(pDays INT, pMonth INT, pYear INT)
SELECT EventDate FROM (SELECT MAKEDATE(pYear, 1) + INTERVAL pMonth - 1 MONTH + INTERVAL seq - 1 DAY AS EventDate FROM seq_1_to_31 WHERE seq <= pDays) d
WHERE EXISTS (SELECT 1 FROM Events WHERE EventDate BETWEEN StartDate AND EndDate) ORDER BY EventDate;

CREATE OR REPLACE PROCEDURE GetEventsForDate(pDate DATE)
SELECT * FROM Events WHERE pDate BETWEEN StartDate AND EndDate ORDER BY StartDate;

CREATE OR REPLACE PROCEDURE GetEvent(pEventID INT, pDate DATE)
SELECT * FROM Events WHERE EventID = pEventID AND pDate BETWEEN StartDate AND EndDate;

CREATE OR REPLACE PROCEDURE GetTopEvents()
SELECT * FROM Events WHERE EndDate >= CURDATE() ORDER BY StartDate LIMIT 5;

CREATE OR REPLACE PROCEDURE GetNearestEventDate()
SELECT GREATEST(StartDate, CURDATE()) AS EventDate FROM Events WHERE EndDate >= CURDATE() ORDER BY EventDate LIMIT 1;

CREATE OR REPLACE PROCEDURE GetEventsForWeek(pStartDate DATE)
SELECT * FROM Events WHERE StartDate <= pStartDate + INTERVAL 6 DAY AND EndDate >= pStartDate ORDER BY StartDate;

CREATE OR REPLACE PROCEDURE GetEventsForMonth(pDays INT, pMonth INT, pYear INT)
SELECT * FROM Events WHERE StartDate < MAKEDATE(pYear, 1) + INTERVAL pMonth - 1 MONTH + INTERVAL pDays DAY
AND EndDate >= MAKEDATE(pYear, 1) + INTERVAL pMonth - 1 MONTH ORDER BY StartDate;

CREATE OR REPLACE PROCEDURE GetEventsRSSFeed(pTags TEXT)
SELECT * FROM Events WHERE EXISTS (SELECT 1 FROM seq_1_to_100 WHERE seq <= 1 + LENGTH(pTags) - LENGTH(REPLACE(pTags, ',', ''))
AND FIND_IN_SET(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(pTags, ',', seq), ',', -1)), Tags)) ORDER BY StartDate DESC;

CREATE OR REPLACE PROCEDURE GetCategoriesForHome()
SELECT * FROM Categories WHERE ShowOnHome ORDER BY DisplayOrder;

CREATE OR REPLACE PROCEDURE GetArticlesForHome(pCategoryID INT)
SELECT * FROM Articles WHERE CategoryID = pCategoryID ORDER BY PublishDate DESC;

CREATE OR REPLACE PROCEDURE GetFeaturedArticle(pArticleID INT)
SELECT * FROM Articles WHERE ArticleID = pArticleID;

CREATE OR REPLACE PROCEDURE GetCategory(pCategoryID INT)
SELECT * FROM Categories WHERE CategoryID = pCategoryID;

CREATE OR REPLACE PROCEDURE GetPortletHome()
SELECT * FROM Portlets ORDER BY DisplayOrder;

CREATE OR REPLACE PROCEDURE GetTopAnnouncements()
SELECT * FROM Announcements ORDER BY PublishDate DESC LIMIT 5;

CREATE OR REPLACE PROCEDURE GetRSSTags()
SELECT TagID, Name FROM Tags ORDER BY TagID;

CREATE OR REPLACE PROCEDURE GetArticlesForTagRSS(pTagID INT)
SELECT a.* FROM Articles a JOIN ArticleTags t ON t.ArticleID = a.ArticleID WHERE t.TagID = pTagID ORDER BY a.PublishDate DESC;

CREATE OR REPLACE PROCEDURE GetArticleResourceForRSS(pArticleID INT)
SELECT Path FROM Resources WHERE ArticleID = pArticleID ORDER BY ResourceID LIMIT 1;

DELIMITER //
CREATE OR REPLACE PROCEDURE GetArticleDetails(pArticleID INT)
BEGIN
    SELECT * FROM Articles WHERE ArticleID = pArticleID;
    SELECT * FROM Resources WHERE ArticleID = pArticleID ORDER BY ResourceID;
END //

CREATE OR REPLACE PROCEDURE GetArticlesList(pCategoryID INT, pBeginDate DATE, pEndDate DATE, pKeywords TEXT, pType TINYINT, pPageNo INT, pPageSize INT)
BEGIN
    DECLARE vSkip INT DEFAULT (pPageNo - 1) * pPageSize;
    CREATE OR REPLACE TEMPORARY TABLE Matches AS SELECT * FROM Articles WHERE pCategoryID IN (0, CategoryID) AND pType IN (0, Type)
    AND PublishDate BETWEEN IFNULL(pBeginDate, PublishDate) AND IFNULL(pEndDate, PublishDate)
    AND (IFNULL(pKeywords, '') = '' OR Title LIKE CONCAT('%', pKeywords, '%') OR Body LIKE CONCAT('%', pKeywords, '%'));
    SELECT * FROM Matches ORDER BY PublishDate DESC LIMIT vSkip, pPageSize;
    SELECT COUNT(*) AS Total FROM Matches;
END //
DELIMITER ;

CREATE OR REPLACE PROCEDURE SaveVideoLog(pResourceID INT)
INSERT INTO VideoLog (ResourceID, ViewedAt) VALUES (pResourceID, NOW());
