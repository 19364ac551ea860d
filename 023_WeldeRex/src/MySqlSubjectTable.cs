/*
 * Reads and writes subject rows and the single version value in a MySQL database through the
 * shared MySqlDatabase connection. Every query method opens the connection if it is Closed, runs
 * one statement through ExecQuery, then closes it if Open, so callers never leave it open. Subject
 * rows become DbSubject objects bound back to the same database, and the type-classifying property
 * is built on top of AllSubject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

namespace WeldeRex {

    public class MySqlSubjectTable : ISubjectTable {

        MySqlDatabase database;

        public MySqlSubjectTable(MySqlDatabase db) {
            database = db;
        }

        /// <summary>
        /// Looks up one subject by id; the Guid is formatted into the SQL text and only the first
        /// matching row is used, with null returned for no table or no rows.
        /// </summary>
        public DbSubject this[Guid id] {
            get {
                if (database.Connection.State == ConnectionState.Closed)
                    database.Connection.Open();
                DataTable dataTable = database.ExecQuery(string.Format("SELECT fid,ver FROM subject WHERE id = '{0}'", id.ToString()));
                // Closes even a connection that was already open before the call, so any
                // surrounding work must reopen it.
                if (database.Connection.State == ConnectionState.Open)
                    database.Connection.Close();
                if (dataTable != null && dataTable.Rows.Count > 0) {
                    // Column 0 is fid, trimmed of padding; the version in column 1 is kept as
                    // stored.
                    DbSubject dbSubject = new DbSubject(dataTable.Rows[0][0].ToString().Trim(), id);
                    dbSubject.Version = dataTable.Rows[0][1].ToString();
                    dbSubject.SetDatabase(database);
                    return dbSubject;
                }
                return null;
            }
        }

        public List<DbSubject> AllSubject() {
            if (database.Connection.State == ConnectionState.Closed)
                database.Connection.Open();
            List<DbSubject> list = new List<DbSubject>();
            DataTable dataTable = database.ExecQuery(string.Format("SELECT fid,ver,id FROM subject"));
            if (database.Connection.State == ConnectionState.Open)
                database.Connection.Close();
            if (dataTable != null) {
                for (int i = 0; i < dataTable.Rows.Count; i++) {
                    // Column 2 is parsed as a Guid, so a row whose id text is not a valid Guid
                    // makes the whole call throw.
                    DbSubject dbSubject = new DbSubject(dataTable.Rows[i][0].ToString().Trim(), new Guid(dataTable.Rows[i][2].ToString()));
                    dbSubject.Version = dataTable.Rows[i][1].ToString();
                    dbSubject.SetDatabase(database);
                    list.Add(dbSubject);
                }
            }
            return list;
        }

        public SubjectType SubjectType {
            get {
                // Indexing the first element throws when the subject table is empty; the
                // lowercased text of that Guid is matched against the names below, and anything
                // else gives Architecture.
                Guid guid = AllSubject()[0].Guid;
                switch (guid.ToString().Trim().ToLower()) {
                case "architecture":
                    return SubjectType.Architecture;
                case "electric":
                    return SubjectType.Electric;
                case "hvac":
                    return SubjectType.HVAC;
                case "plumbing":
                    return SubjectType.Plumbing;
                case "system":
                    return SubjectType.System;
                case "project":
                    return SubjectType.Project;
                case "company":
                    return SubjectType.Company;
                default:
                    return SubjectType.Architecture;
                }
            }
        }

        public string GetVersion() {
            if (database.Connection.State == ConnectionState.Closed)
                database.Connection.Open();
            string result = "";
            string str = string.Format("SELECT ver FROM tree", new object[0]);
            DataTable dataTable = database.ExecQuery(str);
            if (database.Connection.State == ConnectionState.Open)
                database.Connection.Close();
            if (dataTable != null && dataTable.Rows.Count > 0) {
                // Only the first row of tree is read; with no rows the result stays "".
                result = dataTable.Rows[0]["ver"].ToString();
            }
            return result;
        }

        public void SetVersion(string ver) {
            if (database.Connection.State == ConnectionState.Closed)
                database.Connection.Open();
            // A null ver is not escaped, and string.Format writes null as empty text, so the
            // column is set to ''; the update has no WHERE and touches every row of tree.
            string str = string.Format("UPDATE tree SET ver = '{0}'", ver == null ? ver : MySqlHelper.EscapeString(ver));
            database.ExecQuery(str);
            if (database.Connection.State == ConnectionState.Open)
                database.Connection.Close();
        }
    }
}
