-- Empty SQLite family library (LevelDatabase.SqliteDatabase): categories in Resource, families in
-- T_QXK, subjects in subject, the library's version in databaseversion.
-- The column Limit is quoted here: SQLite takes LIMIT as a keyword, so the given SQL of
-- SqliteCategoryTable and SqliteObjectTable, which names it bare, is refused by SQLite (README).
CREATE TABLE IF NOT EXISTS Resource (name TEXT, parentid TEXT, "Limit" INTEGER DEFAULT 0, guid TEXT PRIMARY KEY, image BLOB, version TEXT DEFAULT '', description TEXT DEFAULT '');
CREATE TABLE IF NOT EXISTS T_QXK (Name TEXT, Image BLOB, ParentId TEXT, "Limit" INTEGER DEFAULT 0, Version TEXT DEFAULT '', Description TEXT DEFAULT '', Date DATETIME, Guid TEXT PRIMARY KEY, Eid1 TEXT DEFAULT '', Eid2 TEXT DEFAULT '', Tag1 TEXT DEFAULT '', Tag2 TEXT DEFAULT '');
CREATE TABLE IF NOT EXISTS subject (id TEXT PRIMARY KEY, name TEXT, version TEXT DEFAULT '');
CREATE TABLE IF NOT EXISTS databaseversion (version TEXT);
INSERT INTO databaseversion (version) SELECT '1.0.0.0' WHERE NOT EXISTS (SELECT 1 FROM databaseversion);
