-- The schema under the Resources library, for MariaDB (mysql < schema.sql).
-- country_dbo: the main database with the change log that clsRecordHandler writes and
-- clsGeneralBase.GetChangesById reads, and tblCountry, the table of the example and the tests.
-- timezoneinfo_dbo: the zones that clsTimeZone converts between.
CREATE DATABASE IF NOT EXISTS country_dbo;
CREATE DATABASE IF NOT EXISTS timezoneinfo_dbo;

CREATE TABLE IF NOT EXISTS country_dbo.tblRowChange (
	RowChangeId INT AUTO_INCREMENT PRIMARY KEY,
	UserId INT NOT NULL,
	RowChangeType INT NOT NULL,
	PrimaryTableName VARCHAR(64) NOT NULL,
	PrimaryRowId INT NOT NULL,
	SecondaryTableName VARCHAR(64) NULL,
	SecondaryRowId INT NULL,
	RowChangeDateTime DATETIME NOT NULL,
	RowChangeUtcDateTime DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS country_dbo.tblAttributeChange (
	AttributeChangeId INT AUTO_INCREMENT PRIMARY KEY,
	RowChangeId INT NOT NULL,
	AttributeName VARCHAR(64) NOT NULL,
	OldValue TEXT NULL,
	NewValue TEXT NULL
);

CREATE TABLE IF NOT EXISTS country_dbo.tblCountry (
	CountryId INT AUTO_INCREMENT PRIMARY KEY,
	CountryName VARCHAR(100) NOT NULL,
	Archive INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS timezoneinfo_dbo.tblTimeZone (
	TimeZoneId INT AUTO_INCREMENT PRIMARY KEY,
	OsIndex INT NOT NULL,
	RegKey VARCHAR(64) NOT NULL,
	TzName VARCHAR(64) NOT NULL
);

DELETE FROM timezoneinfo_dbo.tblTimeZone;
INSERT INTO timezoneinfo_dbo.tblTimeZone (OsIndex, RegKey, TzName) VALUES
	(0, 'GMT', 'Etc/GMT'),
	(35, 'Eastern Standard Time', 'America/New_York'),
	(85, 'GMT Standard Time', 'Europe/London'),
	(110, 'W. Europe Standard Time', 'Europe/Berlin'),
	(255, 'AUS Eastern Standard Time', 'Australia/Sydney'),
	(290, 'New Zealand Standard Time', 'Pacific/Auckland');

CREATE USER IF NOT EXISTS 'veldaria'@'localhost' IDENTIFIED BY 'veldaria';
GRANT ALL ON country_dbo.* TO 'veldaria'@'localhost';
GRANT ALL ON timezoneinfo_dbo.* TO 'veldaria'@'localhost';
