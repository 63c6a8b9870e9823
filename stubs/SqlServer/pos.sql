-- Point-of-sale database for the SQL Server stand-in, in SQLite's SQL.
-- Parts are separated by lines holding GO. A part that starts with CREATE PROCEDURE Schema.Name AS
-- is a procedure: its statements run in turn with the call's @Parameters, and each SELECT is a
-- result set. Rules every procedure keeps: @BranchId 0 (or NULL) means all branches, a range is
-- @FromDate <= time < @ToDate, and service kind 0 is hall, 1 packaging, 2 delivery.

CREATE TABLE Branch (Id INT PRIMARY KEY, Name TEXT, IpAddress TEXT, Descriptions TEXT, IsCallCenterClient BIT,
    RowRevision BLOB, PayvastDbName TEXT, FiscalPeriod INT, SalesCenter INT, Customer INT, SalesAccount INT,
    SalesFloatingAccount INT, DeliveryAccount INT, DeliveryFloatingAccount INT, ServiceAccount INT,
    ServiceFloatingAccount INT, StockRoom INT, CostCenterAccount INT, CostCenterFloatingAccount INT);
CREATE TABLE USERS (USERS_ID INT PRIMARY KEY, USERS_NAME_VC TEXT, USERS_PASSWORD_VC TEXT, USERS_FULL_NAME_VC TEXT, USERS_IS_RM_USER_BT BIT);
CREATE TABLE REGION (REGION_ID INT PRIMARY KEY, REGION_NAME_VC TEXT);
CREATE TABLE MEMBER (MEMBER_ID INT PRIMARY KEY, MEMBER_NAME_VC TEXT, REGION_ID INT, MEMBER_JOIN_DATE_DT DATETIME);
CREATE TABLE DRIVER (DRIVER_ID INT PRIMARY KEY, DRIVER_NAME_VC TEXT);
CREATE TABLE GARCON (GARCON_ID INT PRIMARY KEY, GARCON_NAME_VC TEXT);
CREATE TABLE POS_TABLE (TABLE_ID INT PRIMARY KEY, TABLE_NAME_VC TEXT, BRANCH_ID INT);
CREATE TABLE WARE_CATEGORY (WARE_CATEGORY_ID INT PRIMARY KEY, WARE_CATEGORY_NAME_VC TEXT);
CREATE TABLE WARE (WARE_ID INT PRIMARY KEY, WARE_NAME_VC TEXT, WARE_CATEGORY_ID INT);
-- Receipt (kind 0) and payment (kind 1) bills of the cash desk.
CREATE TABLE BILL (BILL_ID INT PRIMARY KEY, BRANCH_ID INT, BILL_KIND_IN INT, BILL_PRICE_IN INT, BILL_TIMEDATE_DT DATETIME);
-- The current state of each invoice; USERS_ID is the user who saved its last version.
CREATE TABLE FACTURE_LAST_VERSION (FACTURE_ID INT PRIMARY KEY, FACTURE_LAST_VERSION_VERSION_IN INT, BRANCH_ID INT,
    USERS_ID INT, FACTURE_PAYOFF_USERS_ID INT, FACTURE_TIMEDATE_DT DATETIME, FACTURE_SERVICE_KIND_IN INT,
    TABLE_ID INT, GARCON_ID INT, MEMBER_ID INT, DRIVER_ID INT,
    FACTURE_WARES_PRICE_IN INT, FACTURE_SERVICE_TAX_PRICE_IN INT, FACTURE_DELIVERY_PRICE_IN INT,
    FACTURE_DAMPING_PRICE_IN INT, FACTURE_TAX_IN INT, FACTURE_TOTAL_PRICE_IN INT,
    FACTURE_PAID_POS_IN INT, FACTURE_PAID_CASH_IN INT, FACTURE_PAID_COMPANY_CARD_IN INT, FACTURE_UNPAID_IN INT,
    FACTURE_DEBIT_IN INT, FACTURE_DELIVERED_BT BIT, FACTURE_PRODUCT_TIME_IN INT, FACTURE_TABLE_USAGE_TIME_IN INT);
-- Every stored version of each invoice; version 1 is the invoice as created, by its owner.
CREATE TABLE FACTURE_VERSION (FACTURE_ID INT, FACTURE_VERSION_IN INT, BRANCH_ID INT, USERS_ID INT,
    FACTURE_EDIT_TIMEDATE_DT DATETIME, FACTURE_TOTAL_PRICE_IN INT, FACTURE_DAMPING_PRICE_IN INT,
    FACTURE_SERVICE_TAX_PRICE_IN INT, FACTURE_TAX_IN INT, FACTURE_ORDER_PRINT_NO_IN INT, FACTURE_LAST_PRINT_NO_IN INT,
    PRIMARY KEY (FACTURE_ID, FACTURE_VERSION_IN));
-- The item rows of each invoice version.
CREATE TABLE FACTURE_CONTAINER (FACTURE_ID INT, FACTURE_VERSION_IN INT, WARE_ID INT, WARE_PRICE_IN INT,
    WARE_QUANTITY_VC REAL, FACTURE_CONTAINER_DESCRIPTION_VC TEXT);
-- Each edited invoice with its first and last version: owner (first user), date and total of each.
CREATE VIEW EDITED_FACTURE_VIEW AS
SELECT l.FACTURE_ID, l.FACTURE_SERVICE_KIND_IN, l.FACTURE_TIMEDATE_DT, l.FACTURE_PAYOFF_USERS_ID, l.TABLE_ID,
    l.GARCON_ID, l.MEMBER_ID, l.DRIVER_ID, l.FACTURE_LAST_VERSION_VERSION_IN - 1 AS EDIT_COUNT,
    f.USERS_ID AS FIRST_USER, f.FACTURE_EDIT_TIMEDATE_DT AS FIRST_DATE, f.FACTURE_TOTAL_PRICE_IN AS FIRST_TOTAL,
    v.USERS_ID AS LAST_USER, v.FACTURE_EDIT_TIMEDATE_DT AS LAST_DATE, v.FACTURE_TOTAL_PRICE_IN AS LAST_TOTAL
FROM FACTURE_LAST_VERSION l
    INNER JOIN FACTURE_VERSION f ON f.FACTURE_ID = l.FACTURE_ID AND f.FACTURE_VERSION_IN = 1
    INNER JOIN FACTURE_VERSION v ON v.FACTURE_ID = l.FACTURE_ID AND v.FACTURE_VERSION_IN = l.FACTURE_LAST_VERSION_VERSION_IN
WHERE l.FACTURE_LAST_VERSION_VERSION_IN > 1;
GO
-- Sample data, dated relative to now. Users: admin/admin (an RM user) and cashier/cashier.
INSERT INTO Branch (Id, Name) VALUES (1, 'شعبه مرکزی'), (2, 'شعبه غرب');
INSERT INTO USERS VALUES (1, 'admin', '9B37468FE2E25DB6', 'مدیر سیستم', 1), (2, 'cashier', '5C55CD565489FF8C', 'صندوقدار', 0);
INSERT INTO REGION VALUES (1, 'شمال'), (2, 'جنوب');
INSERT INTO MEMBER VALUES (1, 'علی رضایی', 1, datetime('now', 'localtime', '-40 days')), (2, 'مریم احمدی', 2, datetime('now', 'localtime', 'start of day'));
INSERT INTO DRIVER VALUES (1, 'پیک یک'), (2, 'پیک دو');
INSERT INTO GARCON VALUES (1, 'گارسن یک');
INSERT INTO POS_TABLE VALUES (1, 'میز 1', 1), (2, 'میز 2', 1), (3, 'میز 3', 2);
INSERT INTO WARE_CATEGORY VALUES (1, 'پیتزا'), (2, 'نوشیدنی'), (3, 'سالاد');
INSERT INTO WARE VALUES (1, 'پیتزا مخصوص', 1), (2, 'پیتزا سبزیجات', 1), (3, 'نوشابه', 2), (4, 'دوغ', 2), (5, 'سالاد فصل', 3), (6, 'سالاد سزار', 3);
INSERT INTO BILL VALUES (1, 1, 0, 50000, datetime('now', 'localtime', 'start of day', '+9 hours')), (2, 1, 1, 20000, datetime('now', 'localtime', 'start of day', '+9 hours'));
INSERT INTO FACTURE_LAST_VERSION VALUES
 (1001, 2, 1, 2, 2, datetime('now', 'localtime', 'start of day', '+1 hours'), 0, 1, 1, NULL, NULL, 400000, 40000, 0, 10000, 36000, 466000, 466000, 0, 0, 0, 0, NULL, NULL, 45),
 (1002, 1, 1, 2, 2, datetime('now', 'localtime', 'start of day', '+2 hours'), 2, NULL, NULL, 1, 1, 300000, 0, 20000, 0, 27000, 347000, 0, 347000, 0, 0, 0, 1, 25, NULL),
 (1003, 1, 2, 2, 2, datetime('now', 'localtime', 'start of day', '+3 hours'), 1, NULL, NULL, 2, NULL, 90000, 0, 0, 0, 8100, 98100, 0, 0, 98100, 0, 0, NULL, NULL, NULL),
 (1004, 3, 1, 1, 1, datetime('now', 'localtime', 'start of day', '-1 days', '+13 hours'), 2, NULL, NULL, 2, 2, 250000, 0, 20000, 0, 22500, 292500, 0, 200000, 0, 92500, 0, 0, 30, NULL),
 (1005, 1, 2, 2, 2, datetime('now', 'localtime', 'start of day', '-8 days', '+12 hours'), 0, 3, 1, NULL, NULL, 150000, 15000, 0, 0, 13500, 178500, 178500, 0, 0, 0, 0, NULL, NULL, 60),
 (1006, 1, 1, 2, 2, datetime('now', 'localtime', 'start of day', '-40 days', '+12 hours'), 2, NULL, NULL, 1, 1, 200000, 0, 20000, 0, 18000, 238000, 0, 0, 0, 0, 238000, 1, 40, NULL);
INSERT INTO FACTURE_VERSION SELECT FACTURE_ID, 1, BRANCH_ID, 2, FACTURE_TIMEDATE_DT, FACTURE_TOTAL_PRICE_IN,
    FACTURE_DAMPING_PRICE_IN, FACTURE_SERVICE_TAX_PRICE_IN, FACTURE_TAX_IN, 1, 1 FROM FACTURE_LAST_VERSION;
UPDATE FACTURE_VERSION SET FACTURE_TOTAL_PRICE_IN = 348000 WHERE FACTURE_ID = 1001;
UPDATE FACTURE_VERSION SET FACTURE_TOTAL_PRICE_IN = 350000 WHERE FACTURE_ID = 1004;
INSERT INTO FACTURE_VERSION VALUES
 (1001, 2, 1, 2, datetime('now', 'localtime', 'start of day', '+1 hours', '+20 minutes'), 466000, 10000, 40000, 36000, 2, 2),
 (1004, 2, 1, 2, datetime('now', 'localtime', 'start of day', '-1 days', '+13 hours', '+10 minutes'), 320000, 0, 0, 22500, 1, 2),
 (1004, 3, 1, 1, datetime('now', 'localtime', 'start of day', '-1 days', '+13 hours', '+30 minutes'), 292500, 0, 0, 22500, 2, 3);
INSERT INTO FACTURE_CONTAINER VALUES
 (1001, 1, 1, 150000, 2, NULL), (1001, 1, 5, 30000, 1, NULL),
 (1001, 2, 1, 150000, 2, NULL), (1001, 2, 5, 30000, 2, NULL), (1001, 2, 3, 20000, 2, 'سرد'),
 (1002, 1, 2, 120000, 2, NULL), (1002, 1, 4, 15000, 4, NULL),
 (1003, 1, 6, 45000, 2, NULL),
 (1004, 1, 1, 150000, 2, NULL), (1004, 1, 3, 20000, 1, NULL),
 (1004, 2, 1, 150000, 2, NULL),
 (1004, 3, 2, 120000, 2, NULL), (1004, 3, 4, 10000, 1, 'بدون گاز'),
 (1005, 1, 5, 30000, 5, NULL),
 (1006, 1, 1, 150000, 1, NULL), (1006, 1, 3, 25000, 2, NULL);
GO
-- The invoices edited in the range (a version after the first saved then), each limit switched on
-- by its HAS_..._LIMIT flag: first the invoices with their edit counts, then every stored version of
-- them, then the item rows of those versions.
CREATE PROCEDURE dbo.GET_EDITED_FACTURE_DETAIL_REPORT AS
DROP TABLE IF EXISTS temp.EDITED_FACTURE;
CREATE TEMP TABLE EDITED_FACTURE AS
SELECT FACTURE_ID, COUNT(*) - 1 AS EDIT_COUNT FROM FACTURE_VERSION
WHERE FACTURE_ID IN (SELECT FACTURE_ID FROM FACTURE_VERSION WHERE FACTURE_VERSION_IN > 1 AND (@HAS_DATE_LIMIT = 0
        OR (FACTURE_EDIT_TIMEDATE_DT >= @FROM_DATETIME AND FACTURE_EDIT_TIMEDATE_DT < @TO_DATETIME)))
    AND (@HAS_FROM_FACTURE_ID_LIMIT = 0 OR FACTURE_ID >= @FROM_FACTURE_ID)
    AND (@HAS_TO_FACTURE_ID_LIMIT = 0 OR FACTURE_ID <= @TO_FACTURE_ID)
    AND (IFNULL(@BRANCH_ID, 0) = 0 OR BRANCH_ID = @BRANCH_ID)
GROUP BY FACTURE_ID;
SELECT FACTURE_ID, EDIT_COUNT FROM EDITED_FACTURE ORDER BY FACTURE_ID;
SELECT v.FACTURE_ID, v.FACTURE_VERSION_IN, v.USERS_ID, v.FACTURE_EDIT_TIMEDATE_DT, v.FACTURE_TOTAL_PRICE_IN,
    v.FACTURE_DAMPING_PRICE_IN, v.FACTURE_SERVICE_TAX_PRICE_IN, v.FACTURE_TAX_IN, v.FACTURE_ORDER_PRINT_NO_IN,
    v.FACTURE_LAST_PRINT_NO_IN
FROM FACTURE_VERSION v INNER JOIN EDITED_FACTURE e ON e.FACTURE_ID = v.FACTURE_ID
ORDER BY v.FACTURE_ID, v.FACTURE_VERSION_IN;
SELECT c.FACTURE_ID, c.FACTURE_VERSION_IN, c.WARE_ID, w.WARE_NAME_VC, c.WARE_PRICE_IN, c.WARE_QUANTITY_VC,
    c.FACTURE_CONTAINER_DESCRIPTION_VC
FROM FACTURE_CONTAINER c INNER JOIN EDITED_FACTURE e ON e.FACTURE_ID = c.FACTURE_ID
    LEFT JOIN WARE w ON w.WARE_ID = c.WARE_ID
ORDER BY c.FACTURE_ID, c.FACTURE_VERSION_IN;
GO
-- Edited invoices (001). Each takes FromDate, ToDate (the last edit in the range), FromFactureId,
-- ToFactureId, OwnerUserId (who created the invoice), PayoffUserId (who settled it) and
-- OnlyCreatedFactures (the invoice also created in the range); a NULL filter does not limit.
-- An edit is positive when the last total is above the first, negative when below.
CREATE PROCEDURE EditedFacturesReport.GetChartData AS
SELECT k.ServiceKindId, k.ServiceKindName,
    (SELECT COUNT(*) FROM EDITED_FACTURE_VIEW WHERE (@FromDate IS NULL OR LAST_DATE >= @FromDate) AND (@ToDate IS NULL OR LAST_DATE < @ToDate)
    AND (@FromFactureId IS NULL OR FACTURE_ID >= @FromFactureId) AND (@ToFactureId IS NULL OR FACTURE_ID <= @ToFactureId)
    AND (@OwnerUserId IS NULL OR FIRST_USER = @OwnerUserId) AND (@PayoffUserId IS NULL OR FACTURE_PAYOFF_USERS_ID = @PayoffUserId)
    AND (IFNULL(@OnlyCreatedFactures, 0) = 0 OR ((@FromDate IS NULL OR FACTURE_TIMEDATE_DT >= @FromDate) AND (@ToDate IS NULL OR FACTURE_TIMEDATE_DT < @ToDate))) AND FACTURE_SERVICE_KIND_IN = k.ServiceKindId AND LAST_TOTAL < FIRST_TOTAL) AS NegativeEditedFacturesCount,
    (SELECT COUNT(*) FROM EDITED_FACTURE_VIEW WHERE (@FromDate IS NULL OR LAST_DATE >= @FromDate) AND (@ToDate IS NULL OR LAST_DATE < @ToDate)
    AND (@FromFactureId IS NULL OR FACTURE_ID >= @FromFactureId) AND (@ToFactureId IS NULL OR FACTURE_ID <= @ToFactureId)
    AND (@OwnerUserId IS NULL OR FIRST_USER = @OwnerUserId) AND (@PayoffUserId IS NULL OR FACTURE_PAYOFF_USERS_ID = @PayoffUserId)
    AND (IFNULL(@OnlyCreatedFactures, 0) = 0 OR ((@FromDate IS NULL OR FACTURE_TIMEDATE_DT >= @FromDate) AND (@ToDate IS NULL OR FACTURE_TIMEDATE_DT < @ToDate))) AND FACTURE_SERVICE_KIND_IN = k.ServiceKindId AND LAST_TOTAL > FIRST_TOTAL) AS PositiveEditedFacturesCount
FROM (SELECT 0 AS ServiceKindId, 'سالن' AS ServiceKindName UNION ALL SELECT 1, 'بسته بندی' UNION ALL SELECT 2, 'ارسال') k;
GO
CREATE PROCEDURE EditedFacturesReport.GetDetailsData AS
SELECT e.FACTURE_ID AS FactureId, e.FACTURE_SERVICE_KIND_IN AS ServiceKind, IFNULL(e.TABLE_ID, 0) AS TableId, t.TABLE_NAME_VC AS TableName,
    IFNULL(e.GARCON_ID, 0) AS GarconId, g.GARCON_NAME_VC AS GarconName, IFNULL(e.MEMBER_ID, 0) AS MemberId, m.MEMBER_NAME_VC AS MemberName,
    IFNULL(e.DRIVER_ID, 0) AS DriverId, d.DRIVER_NAME_VC AS DriverName, e.FIRST_DATE AS FirstDate, e.FIRST_USER AS FirstUserId,
    fu.USERS_FULL_NAME_VC AS FirstUserName, e.FIRST_TOTAL AS FirstTotalPrice, e.LAST_DATE AS LastDate, e.LAST_USER AS LastUserId,
    lu.USERS_FULL_NAME_VC AS LastUserName, e.LAST_TOTAL AS LastTotalPrice, e.EDIT_COUNT AS EditCount
FROM (SELECT * FROM EDITED_FACTURE_VIEW WHERE (@FromDate IS NULL OR LAST_DATE >= @FromDate) AND (@ToDate IS NULL OR LAST_DATE < @ToDate)
    AND (@FromFactureId IS NULL OR FACTURE_ID >= @FromFactureId) AND (@ToFactureId IS NULL OR FACTURE_ID <= @ToFactureId)
    AND (@OwnerUserId IS NULL OR FIRST_USER = @OwnerUserId) AND (@PayoffUserId IS NULL OR FACTURE_PAYOFF_USERS_ID = @PayoffUserId)
    AND (IFNULL(@OnlyCreatedFactures, 0) = 0 OR ((@FromDate IS NULL OR FACTURE_TIMEDATE_DT >= @FromDate) AND (@ToDate IS NULL OR FACTURE_TIMEDATE_DT < @ToDate)))) e
    LEFT JOIN POS_TABLE t ON t.TABLE_ID = e.TABLE_ID LEFT JOIN GARCON g ON g.GARCON_ID = e.GARCON_ID
    LEFT JOIN MEMBER m ON m.MEMBER_ID = e.MEMBER_ID LEFT JOIN DRIVER d ON d.DRIVER_ID = e.DRIVER_ID
    LEFT JOIN USERS fu ON fu.USERS_ID = e.FIRST_USER LEFT JOIN USERS lu ON lu.USERS_ID = e.LAST_USER
ORDER BY e.FACTURE_ID;
GO
CREATE PROCEDURE EditedFacturesReport.GetSummaryData AS
SELECT IFNULL(SUM(FACTURE_SERVICE_KIND_IN = 0 AND LAST_TOTAL > FIRST_TOTAL), 0) AS Service0PositiveEdited,
    IFNULL(SUM(FACTURE_SERVICE_KIND_IN = 0 AND LAST_TOTAL < FIRST_TOTAL), 0) AS Service0NegativeEdited,
    IFNULL(SUM(FACTURE_SERVICE_KIND_IN = 1 AND LAST_TOTAL > FIRST_TOTAL), 0) AS Service1PositiveEdited,
    IFNULL(SUM(FACTURE_SERVICE_KIND_IN = 1 AND LAST_TOTAL < FIRST_TOTAL), 0) AS Service1NegativeEdited,
    IFNULL(SUM(FACTURE_SERVICE_KIND_IN = 2 AND LAST_TOTAL > FIRST_TOTAL), 0) AS Service2PositiveEdited,
    IFNULL(SUM(FACTURE_SERVICE_KIND_IN = 2 AND LAST_TOTAL < FIRST_TOTAL), 0) AS Service2NegativeEdited
FROM EDITED_FACTURE_VIEW WHERE (@FromDate IS NULL OR LAST_DATE >= @FromDate) AND (@ToDate IS NULL OR LAST_DATE < @ToDate)
    AND (@FromFactureId IS NULL OR FACTURE_ID >= @FromFactureId) AND (@ToFactureId IS NULL OR FACTURE_ID <= @ToFactureId)
    AND (@OwnerUserId IS NULL OR FIRST_USER = @OwnerUserId) AND (@PayoffUserId IS NULL OR FACTURE_PAYOFF_USERS_ID = @PayoffUserId)
    AND (IFNULL(@OnlyCreatedFactures, 0) = 0 OR ((@FromDate IS NULL OR FACTURE_TIMEDATE_DT >= @FromDate) AND (@ToDate IS NULL OR FACTURE_TIMEDATE_DT < @ToDate)));
GO
