-- Schema of the BIM server database that DBService (part 010) reads and writes, for MySQL/MariaDB.
-- Load with: mysql < DBService.sql  (creates databases bimserver and structure, and the user
-- welvivio@localhost / 127.0.0.1 with password welvivio that Data/../ProjectConfig names).
-- Table names are used in mixed case by the code (User / user): the server runs with
-- lower_case_table_names=1.
CREATE DATABASE IF NOT EXISTS bimserver CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS structure CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'welvivio'@'localhost' IDENTIFIED BY 'welvivio';
CREATE USER IF NOT EXISTS 'welvivio'@'127.0.0.1' IDENTIFIED BY 'welvivio';
GRANT ALL PRIVILEGES ON bimserver.* TO 'welvivio'@'localhost';
GRANT ALL PRIVILEGES ON bimserver.* TO 'welvivio'@'127.0.0.1';
GRANT ALL PRIVILEGES ON structure.* TO 'welvivio'@'localhost';
GRANT ALL PRIVILEGES ON structure.* TO 'welvivio'@'127.0.0.1';
FLUSH PRIVILEGES;

USE bimserver;

-- Users, departments, rights and roles
CREATE TABLE IF NOT EXISTS user (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL, Password VARCHAR(100) DEFAULT '', ChineseName VARCHAR(100) DEFAULT '', Email VARCHAR(200) DEFAULT '', Status INT DEFAULT 0, Remark VARCHAR(500) DEFAULT '', UsedCount INT DEFAULT 0);
CREATE TABLE IF NOT EXISTS department (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(200) NOT NULL, Description VARCHAR(500) DEFAULT '', ParentId INT DEFAULT 0);
CREATE TABLE IF NOT EXISTS departmentuser (Id INT AUTO_INCREMENT PRIMARY KEY, DepartmentId INT NOT NULL, UserId INT NOT NULL);
CREATE TABLE IF NOT EXISTS dbr (ID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL, Description VARCHAR(200) DEFAULT '', `Group` VARCHAR(50) DEFAULT '');
CREATE TABLE IF NOT EXISTS dbrl (ID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL, Description VARCHAR(200) DEFAULT '', `Group` VARCHAR(50) DEFAULT '', row_type CHAR(1) DEFAULT '');
CREATE TABLE IF NOT EXISTS role (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL, Description VARCHAR(200) DEFAULT '');
CREATE TABLE IF NOT EXISTS roles_to_dbr (Role_ID INT NOT NULL, Right_ID INT NOT NULL);
CREATE TABLE IF NOT EXISTS user2right (Id INT AUTO_INCREMENT PRIMARY KEY, UserId INT NOT NULL, RightId INT NOT NULL);
CREATE TABLE IF NOT EXISTS user2role (Id INT AUTO_INCREMENT PRIMARY KEY, UserId INT NOT NULL, RoleId INT NOT NULL, RoleGroup VARCHAR(50) DEFAULT '');
CREATE TABLE IF NOT EXISTS user2modal (Id INT AUTO_INCREMENT PRIMARY KEY, UserId INT NOT NULL, Modal VARCHAR(100) DEFAULT '');
CREATE TABLE IF NOT EXISTS message (Id INT AUTO_INCREMENT PRIMARY KEY, SenderId INT, ReceiveId INT, Message TEXT, ReadStatus INT DEFAULT 0, Created VARCHAR(50));
-- DbUserMessage reads, marks and deletes by id the messages DbUser sends to `message`: the same rows (sender, receiver: user ids).
DROP TABLE IF EXISTS messages;
CREATE OR REPLACE VIEW messages AS SELECT Id AS id, SenderId AS sender, ReceiveId AS receiver, Created AS datetime, Message AS text, ReadStatus AS status FROM message;

-- Projects and their users
CREATE TABLE IF NOT EXISTS mydbproject (Id INT AUTO_INCREMENT PRIMARY KEY, MyName VARCHAR(200), MyInfomation VARCHAR(500), MyRacFilePath VARCHAR(500), MyRstFilePath VARCHAR(500), MyRmeFilePath VARCHAR(500));
CREATE TABLE IF NOT EXISTS mydbprojectuser (Id INT AUTO_INCREMENT PRIMARY KEY, MyDbProjectId INT, MyDbUserId INT, MyDISCINEByMyDisciplineTypeId INT);
CREATE TABLE IF NOT EXISTS user2project (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, UserId INT, Type INT, Status INT DEFAULT 0);
CREATE TABLE IF NOT EXISTS project_user (id INT AUTO_INCREMENT PRIMARY KEY, project_id INT, user INT, user_type INT, Valid TINYINT(1) DEFAULT 0);
CREATE OR REPLACE VIEW vprojectuser AS SELECT id, project_id, user, user_type, Valid FROM project_user;

-- Model elements kept on the server
CREATE TABLE IF NOT EXISTS bdb_ele_remove (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, ElementId INT, ElementType INT, Category INT);
CREATE TABLE IF NOT EXISTS dbwall (id INT AUTO_INCREMENT PRIMARY KEY, project_id INT, rac_id INT, rst_id INT, startpt_x DOUBLE, startpt_y DOUBLE, startpt_z DOUBLE, endpt_x DOUBLE, endpt_y DOUBLE, endpt_z DOUBLE, bulge DOUBLE, thick DOUBLE, height DOUBLE);
CREATE TABLE IF NOT EXISTS dbrelation (id INT AUTO_INCREMENT PRIMARY KEY, type VARCHAR(50), parent_id INT, child_id INT);
CREATE TABLE IF NOT EXISTS `column` (Id INT AUTO_INCREMENT PRIMARY KEY, SectionType INT, Para1 DOUBLE, Para2 DOUBLE, RacId INT, RstId INT, ORGX DOUBLE, ORGY DOUBLE, ORGZ DOUBLE, Angle DOUBLE, Height DOUBLE, ProjectId INT);
CREATE TABLE IF NOT EXISTS ditch (Id INT AUTO_INCREMENT PRIMARY KEY, ParentId INT, SectionType INT, Parameter1 DOUBLE, Parameter2 DOUBLE, StartPtX DOUBLE, StartPtY DOUBLE, StartPtZ DOUBLE, EndPtX DOUBLE, EndPtY DOUBLE, EndPtZ DOUBLE, RoomId INT);
CREATE TABLE IF NOT EXISTS edge (Id INT AUTO_INCREMENT PRIMARY KEY, StartPtX DOUBLE, StartPtY DOUBLE, StartPtZ DOUBLE, EndPtX DOUBLE, EndPtY DOUBLE, EndPtZ DOUBLE, Bulge DOUBLE);
CREATE TABLE IF NOT EXISTS loopinfo (Id INT AUTO_INCREMENT PRIMARY KEY, EdgeId INT, LoopId INT);
CREATE OR REPLACE VIEW edgeloop AS SELECT LoopId AS id, EdgeId FROM loopinfo;
CREATE TABLE IF NOT EXISTS room (id INT AUTO_INCREMENT PRIMARY KEY, project_id INT, name VARCHAR(200), number VARCHAR(50), height DOUBLE, function VARCHAR(200), material VARCHAR(200), room_id INT, guid VARCHAR(64));
CREATE TABLE IF NOT EXISTS felslab (Id INT AUTO_INCREMENT PRIMARY KEY, `项目ID` INT, `活荷载` DOUBLE, `板模式` INT, `厚度` DOUBLE);
CREATE TABLE IF NOT EXISTS felslabedgeloop (Id INT AUTO_INCREMENT PRIMARY KEY, `板ID` INT, `边环ID` INT);
CREATE TABLE IF NOT EXISTS felslabopening (Id INT AUTO_INCREMENT PRIMARY KEY, `板ID` INT, `洞口ID` INT);
CREATE TABLE IF NOT EXISTS BimQuality_FloorTable (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacId INT, RmeId INT);
CREATE TABLE IF NOT EXISTS BimQuality_OpeningTable (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacId INT, ModelId INT, EdgeLoopId INT, OpeningType INT);
CREATE TABLE IF NOT EXISTS BimQuality_RelFloorOpening (Id INT AUTO_INCREMENT PRIMARY KEY, FloorId INT, OpeningId INT);
CREATE TABLE IF NOT EXISTS structure.beam (BeamId INT AUTO_INCREMENT PRIMARY KEY, SectionType INT, Parameter1 DOUBLE, Parameter2 DOUBLE, RacId INT, RstId INT, StartX DOUBLE, StartY DOUBLE, StartZ DOUBLE, EndX DOUBLE, EndY DOUBLE, EndZ DOUBLE, Bulge DOUBLE, ProjectId INT);

-- The data the server starts with: the root department (Id 1), the built-in rights, the system user.
INSERT INTO department (Id, Name, Description, ParentId) SELECT 1, 'WelviVio', 'WelviVio', 0 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM department WHERE Id = 1);
INSERT INTO dbr (Name, Description, `Group`) SELECT r.Name, r.Description, r.Grp FROM (
  SELECT 'ADMINISTRATOR' AS Name, '管理员' AS Description, 'BIMREVIE' AS Grp UNION ALL
  SELECT 'FAILYMANAGER', '族库管理员', 'BIMLIB' UNION ALL
  SELECT 'PROJECTMANAGER', '项目经理', 'BIMREVIE' UNION ALL
  SELECT 'ADDFAMILY', '添加族', 'BIMLIB' UNION ALL
  SELECT 'CHECKFAMILY', '审核族', 'BIMLIB' UNION ALL
  SELECT 'ADDTYPE', '添加类型', 'BIMLIB' UNION ALL
  SELECT 'ADDCATEGORY', '添加类别', 'BIMLIB' UNION ALL
  SELECT 'DELFAMILY', '删除族', 'BIMLIB' UNION ALL
  SELECT 'DELTYPE', '删除类型', 'BIMLIB' UNION ALL
  SELECT 'DELCATEGORY', '删除类别', 'BIMLIB' UNION ALL
  SELECT 'EDITFAMILY', '编辑族', 'BIMLIB' UNION ALL
  SELECT 'EDITTYPE', '编辑类型', 'BIMLIB' UNION ALL
  SELECT 'EDITCATEGORY', '编辑类别', 'BIMLIB' UNION ALL
  SELECT 'IMPORT', '导入', 'BIMLIB' UNION ALL
  SELECT 'EXPORT', '导出', 'BIMLIB') r
WHERE NOT EXISTS (SELECT 1 FROM dbr WHERE dbr.Name = r.Name);
INSERT INTO user (Name, Password, ChineseName, Status) SELECT 'System', '', '系统', 1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM user WHERE Name = 'System');
