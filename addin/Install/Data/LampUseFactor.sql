-- The lamp utilization-factor library of LampUseFactorManager (part 038), for SQLite (or SQL
-- Server): the lamps (RCR_RI "0" direct, "1" indirect) and each lamp's factor table, values as text.
CREATE TABLE IF NOT EXISTS LampList (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL, RCR_RI TEXT DEFAULT '0');
CREATE TABLE IF NOT EXISTS UtilizationFactor (LampId INTEGER NOT NULL, CeiRef TEXT, WallRef TEXT, GroupRef TEXT, RCR_RI TEXT, Value TEXT);
