-- A family library on MySQL/MariaDB as LevelDatabase.MySqlDatabase (part 039) reads it: the
-- library named familylib, for the user welvivio that DBService.sql creates.
CREATE DATABASE IF NOT EXISTS familylib CHARACTER SET utf8mb4;
GRANT ALL PRIVILEGES ON familylib.* TO 'welvivio'@'localhost';
GRANT ALL PRIVILEGES ON familylib.* TO 'welvivio'@'127.0.0.1';
FLUSH PRIVILEGES;
USE familylib;
CREATE TABLE IF NOT EXISTS FamilyCategory (Id VARCHAR(36) PRIMARY KEY, Name VARCHAR(200) NOT NULL, ParentId VARCHAR(36), AddNew INT DEFAULT 0, Image LONGBLOB, Description VARCHAR(500) DEFAULT '', Version VARCHAR(50) DEFAULT '');
CREATE TABLE IF NOT EXISTS tbl_object (guid VARCHAR(36) PRIMARY KEY, name VARCHAR(200), image LONGBLOB, category_id VARCHAR(36), objectlimit INT DEFAULT 0, ver VARCHAR(50) DEFAULT '', description VARCHAR(500) DEFAULT '', date DATETIME, eId1 INT, eId2 INT, tag1 VARCHAR(200) DEFAULT '', tag2 VARCHAR(200) DEFAULT '');
CREATE TABLE IF NOT EXISTS FamilyData (ObjectId VARCHAR(36) PRIMARY KEY, Data LONGBLOB);
CREATE TABLE IF NOT EXISTS FamilyObject (Id VARCHAR(36) PRIMARY KEY, Name VARCHAR(200));
CREATE TABLE IF NOT EXISTS tb_subject (subname VARCHAR(200), version VARCHAR(50), subid VARCHAR(36) PRIMARY KEY);
CREATE TABLE IF NOT EXISTS tb_config (configid INT PRIMARY KEY, configver VARCHAR(50));
INSERT INTO tb_config (configid, configver) SELECT 1, '1.0.0.0' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM tb_config WHERE configid = 1);
