/*
 * Maps rows of the department table to objects. Every query and statement goes through Command,
 * which binds values in order as @p0, @p1 and so on. Query and Execute open the IDatabase's
 * connection if it is closed and close it again when they finish. Query turns each row into a
 * department bound to that database. A department made with the public constructor gets its id and
 * database only when AddToDb stores it, either directly or through AddSubDepartment.
 * GetSubDepartments, GetAllUsers, UpdateToDb and RemoveFromDb then use that stored database.
 */
using DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// A department of the server's user tree (table department). Department 1 is the root that
    /// holds all users; a department whose ParentId is 0 is a top of the tree. Users belong to a
    /// department through the departmentuser table.
    /// </summary>
    public class DbDepartment : DbObject
    {
        string mName;
        string mDesc;
        /// <summary>
        /// Has no setter, so it changes only through the constructor or AddSubDepartment, and
        /// reaches the table only through AddToDb or UpdateToDb.
        /// </summary>
        int mParentId;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Description
        {
            get { return mDesc; }
            set { mDesc = value; }
        }

        public int ParentId
        {
            get { return mParentId; }
        }

        public DbDepartment(string name, string description, int parentId)
        {
            mName = name;
            mDesc = description;
            mParentId = parentId;
        }

        /// <summary>
        /// Used by Query for rows read from the table, so the department already has its id and
        /// database and can be updated or removed at once.
        /// </summary>
        DbDepartment(int id, string name, string description, int parentId, IDatabase db)
            : this(name, description, parentId)
        {
            mId = id;
            mDatabase = db;
        }

        static DbCommand Command(IDatabase db, string sql, params object[] values)
        {
            DbCommand cmd = db.Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? (object)string.Empty;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        static List<DbDepartment> Query(IDatabase db, string sql, params object[] values)
        {
            List<DbDepartment> result = new List<DbDepartment>();
            try
            {
                // Whatever the connection's state beforehand, the finally block leaves it closed
                // after the call.
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                using (DbCommand cmd = Command(db, sql, values))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read by name, so every SELECT passed here must return Id,
                        // Name, Description and ParentId.
                        result.Add(new DbDepartment(Convert.ToInt32(reader["Id"]), reader["Name"].ToString(),
                            reader["Description"].ToString(), Convert.ToInt32(reader["ParentId"]), db));
                    }
                }
            }
            finally
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            return result;
        }

        int Execute(IDatabase db, string sql, params object[] values)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                using (DbCommand cmd = Command(db, sql, values))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
        }

        /// <summary>
        /// The department with this id, or null.
        /// </summary>
        public static DbDepartment GetDepartment(IDatabase db, int id)
        {
            // Id is the key, so the list holds zero or one department.
            List<DbDepartment> list = Query(db, "SELECT Id, Name, Description, ParentId FROM department WHERE Id=@p0", id);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// The first department with this name, or null.
        /// </summary>
        public static DbDepartment GetDepartment(IDatabase db, string name)
        {
            // Names are not unique; ORDER BY Id makes the lowest id win when several departments
            // share the name.
            List<DbDepartment> list = Query(db, "SELECT Id, Name, Description, ParentId FROM department WHERE Name=@p0 ORDER BY Id", name);
            return list.Count > 0 ? list[0] : null;
        }

        public static List<DbDepartment> GetAllDepartments(IDatabase db)
        {
            return Query(db, "SELECT Id, Name, Description, ParentId FROM department ORDER BY Id");
        }

        /// <summary>
        /// The departments directly under this one.
        /// </summary>
        public List<DbDepartment> GetSubDepartments()
        {
            return Query(mDatabase, "SELECT Id, Name, Description, ParentId FROM department WHERE ParentId=@p0 ORDER BY Id", mId);
        }

        /// <summary>
        /// Fills the tree with the departments: each node shows a department's name and holds it
        /// in Tag; the departments under it are its child nodes. The tops are expanded.
        /// </summary>
        public static void FillDepartmentTree(IDatabase db, TreeView tree)
        {
            List<DbDepartment> all = GetAllDepartments(db);
            // Holds redrawing until every node is added, and Clear drops whatever the tree showed
            // before.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            // A department whose ParentId matches no listed department is neither a top nor
            // anyone's child, so it does not appear in the tree.
            foreach (DbDepartment top in all.FindAll(d => d.ParentId == 0))
            {
                TreeNode node = AddNode(tree.Nodes, top, all);
                node.Expand();
            }
            tree.EndUpdate();
        }

        static TreeNode AddNode(TreeNodeCollection nodes, DbDepartment department, List<DbDepartment> all)
        {
            TreeNode node = nodes.Add(department.Name);
            node.Tag = department;
            // Skipping a department that names itself as parent keeps the recursion from going on
            // forever. The whole list is scanned for each node.
            foreach (DbDepartment child in all.FindAll(d => d.ParentId == department.Id && d.Id != department.Id))
            {
                AddNode(node.Nodes, child, all);
            }
            return node;
        }

        /// <summary>
        /// The users of this department.
        /// </summary>
        public List<DbUser> GetAllUsers()
        {
            List<DbUser> users = new List<DbUser>();
            List<int> ids = new List<int>();
            // All ids are read and the connection closed before any user is loaded, so the reader
            // is finished before DbUser.GetFromDB runs.
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed) mDatabase.Connection.Open();
                using (DbCommand cmd = Command(mDatabase, "SELECT userid FROM departmentuser WHERE departmentid=@p0 ORDER BY userid", mId))
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ids.Add(Convert.ToInt32(reader[0]));
                    }
                }
            }
            finally
            {
                if (mDatabase.Connection.State == ConnectionState.Open) mDatabase.Connection.Close();
            }
            foreach (int id in ids)
            {
                DbUser user = DbUser.GetFromDB(id, mDatabase);
                // An id that GetFromDB cannot turn into a user is skipped, so the result may be
                // shorter than the membership rows.
                if (user != null)
                {
                    users.Add(user);
                }
            }
            return users;
        }

        /// <summary>
        /// Stores sub as a department under this one.
        /// </summary>
        public void AddSubDepartment(DbDepartment sub)
        {
            // Setting the parent first makes the insert store this department's id as ParentId.
            sub.mParentId = mId;
            sub.AddToDb(mDatabase);
        }

        public override void AddToDb(IDatabase db)
        {
            Execute(db, "INSERT INTO department (Name, Description, ParentId) VALUES (@p0, @p1, @p2)", mName, mDesc, mParentId);
            // The new id is found again by name and parent, taking the highest match. For example,
            // with two "Design" rows under parent 3 with ids 7 and 12, id 12 is taken.
            List<DbDepartment> added = Query(db, "SELECT Id, Name, Description, ParentId FROM department WHERE Name=@p0 AND ParentId=@p1 ORDER BY Id DESC", mName, mParentId);
            mId = added[0].Id;
            mDatabase = db;
        }

        public override void UpdateToDb()
        {
            // Writes all three fields by id, so ParentId set in memory is saved here too.
            Execute(mDatabase, "UPDATE department SET Name=@p0, Description=@p1, ParentId=@p2 WHERE Id=@p3", mName, mDesc, mParentId, mId);
        }

        /// <summary>
        /// Removes the department and its users' membership of it.
        /// </summary>
        public override void RemoveFromDb()
        {
            // Membership rows go before the department row itself. Departments under this one keep
            // their ParentId.
            Execute(mDatabase, "DELETE FROM departmentuser WHERE departmentid=@p0", mId);
            Execute(mDatabase, "DELETE FROM department WHERE Id=@p0", mId);
        }

        /// <summary>
        /// Lets a tree node or list show the department by its name.
        /// </summary>
        public override string ToString()
        {
            return mName;
        }
    }
}
