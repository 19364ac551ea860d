-- The MySQL family library of 023 WeldeRex as MySqlFamilyTable reads and writes it: the families'
-- rows in familylibdb.dimfamily (the columns its insert, update and reads name), for the user
-- welvivio that DBService.sql creates. Date is kept as the text the code writes. Its searches read
-- hyfamilylibdb.dimfamily, a view of that table; the key search's Summary, which no code writes or
-- reads, is '' so that its concat is not NULL.
CREATE DATABASE IF NOT EXISTS familylibdb CHARACTER SET utf8mb4;
GRANT ALL PRIVILEGES ON familylibdb.* TO 'welvivio'@'localhost';
GRANT ALL PRIVILEGES ON familylibdb.* TO 'welvivio'@'127.0.0.1';
FLUSH PRIVILEGES;
USE familylibdb;
CREATE TABLE IF NOT EXISTS dimfamily (Id VARCHAR(36) PRIMARY KEY, Name VARCHAR(200) NOT NULL, Image LONGBLOB, ParentId VARCHAR(36), Limits TINYINT(1) DEFAULT 0, Version VARCHAR(50) DEFAULT '', Description VARCHAR(500) DEFAULT '', Date VARCHAR(40), FileKeyName VARCHAR(200) DEFAULT '', Eid1 INT DEFAULT 0, Eid2 INT DEFAULT 0, Tag1 VARCHAR(200) DEFAULT '', Tag2 VARCHAR(200) DEFAULT '', Checked TINYINT(1) DEFAULT 0, Count INT DEFAULT 0, UseDate VARCHAR(40) DEFAULT '');
ALTER TABLE dimfamily ADD COLUMN IF NOT EXISTS Summary VARCHAR(500) DEFAULT '';
CREATE DATABASE IF NOT EXISTS hyfamilylibdb CHARACTER SET utf8mb4;
CREATE OR REPLACE VIEW hyfamilylibdb.dimfamily AS SELECT * FROM familylibdb.dimfamily;
GRANT SELECT ON hyfamilylibdb.* TO 'welvivio'@'localhost';
GRANT SELECT ON hyfamilylibdb.* TO 'welvivio'@'127.0.0.1';
