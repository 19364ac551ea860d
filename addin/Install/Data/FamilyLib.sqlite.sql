-- The SQLite family library of 023 WeldeRex (such as FamilyLib/Architecture2018.db): the tables and
-- columns its SQL names in plain text. The family rows' other columns, the subjects and the
-- families' queries are named by hidden strings in the sources and are not laid out here.
CREATE TABLE IF NOT EXISTS FamilyLibCategory (Name TEXT, ParentGuid TEXT, "Limit" INTEGER DEFAULT 0, Guid TEXT PRIMARY KEY, KeyName TEXT, Image BLOB, Description TEXT, Version TEXT);
CREATE TABLE IF NOT EXISTS FamilyLibCategoryParam (Name TEXT, CategoryGuid TEXT, Unit TEXT, Description TEXT);
CREATE TABLE IF NOT EXISTS Family (GUID TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS FamilyFile (GUID TEXT, FileBuffer BLOB);
CREATE TABLE IF NOT EXISTS FamilyImg (GUID TEXT, LargeImg BLOB, SmallImg BLOB, TwoDImg BLOB);
CREATE TABLE IF NOT EXISTS T_FamilyParameterMap (bimFamilyGuid TEXT, paramName TEXT, paramDefinitionType INTEGER, paramCustomName TEXT, paramOrder INTEGER, paramUnit TEXT, paramLimit INTEGER, paramType TEXT, paramBuiltInGroup TEXT, paramUnitType TEXT, paramDescription TEXT);
CREATE TABLE IF NOT EXISTS Commentary (Id INTEGER PRIMARY KEY AUTOINCREMENT, FamilyId TEXT, UserId INTEGER, UserName TEXT, Text TEXT, Time TEXT);
