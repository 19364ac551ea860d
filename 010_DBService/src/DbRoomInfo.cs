/*
 * Holds the information of one Revit room tied to a project (name, number, function, material and
 * height in millimetres) and moves it between Revit, an XML file and the room table. A record is
 * built either from a Revit Room or from stored values. Its Guid, not the Revit room id, is the
 * key used by the XML helpers and by the database update and delete. Database writes build
 * parameterized commands through AddParameter on the given or stored IDatabase. The loaders set
 * the inherited id and database so that UpdateToDb and RemoveFromDb can run later. Every database
 * method opens a closed connection and closes it again afterwards, also on failure, before
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;
using DataBase;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;

namespace DBService
{
    /// <summary>
    /// The ComponentModel attributes control how properties show in a property grid: Guid is
    /// hidden, RoomId, Name and Number are shown read-only, and Function, Material and Height are
    /// editable.
    /// </summary>
    public class DbRoomInfo : DbObject
    {
        /// <summary>
        /// Random at construction. The loaders replace it with the stored guid so that later
        /// updates and deletes reach the same row.
        /// </summary>
        private Guid mGuid;
        private int mProjectId;
        /// <summary>
        /// Integer value of the Revit ElementId of the room. It is stored in room_id and used
        /// together with the project id to look a room up.
        /// </summary>
        private int mRoomId;
        private string mName;
        private string mNumber;
        private string mFunction;
        /// <summary>
        /// Backing field of Height, in millimetres. It is written to and read from the height
        /// column unchanged.
        /// </summary>
        private double mHolder;
        private string mMaterial;

        /// <summary>
        /// 房间信息唯一码
        /// </summary>
        [Browsable(false)]
        public Guid Guid { get => mGuid; set => mGuid = value; }

        /// <summary>
        /// 对应Revit中的房间Id
        /// </summary>
        [DisplayName("房间Id")]
        [Category("属性")]
        [ReadOnly(true)]
        [Description("房间Id")]
        public int RoomId { get => mRoomId; }

        /// <summary>
        /// 对应Revit中的房间Name
        /// </summary>
        [DisplayName("房间名称")]
        [Category("属性")]
        [ReadOnly(true)]
        [Description("房间名称")]
        public string Name
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// 对应Revit中的房间Number
        /// </summary>
        [DisplayName("房间编号")]
        [Category("属性")]
        [ReadOnly(true)]
        [Description("房间编号")]
        public string Number
        {
            get
            {
                return mNumber;
            }
        }

        /// <summary>
        /// 对应Revit中的房间功能
        /// </summary>
        [DisplayName("房间功能")]
        [Category("属性")]
        [Description("房间功能")]
        public string Function
        {
            get
            {
                return mFunction;
            }

            set
            {
                mFunction = value;
            }
        }

        /// <summary>
        /// 材料
        /// </summary>
        [DisplayName("房间材料")]
        [Category("属性")]
        [Description("房间材料")]
        public string Material
        {
            get
            {
                return this.mMaterial;
            }
            set
            {
                this.mMaterial = value;
            }
        }

        /// <summary>
        /// 对应Revit中的房间高度
        /// </summary>
        [DisplayName("房间高度(mm)")]
        [Category("属性")]
        [Description("房间高度")]
        public double Height
        {
            // Example: a Revit room 10 feet high gives 10 × 304.8 = 3048 here. Values loaded from
            // the database are returned as stored, with no conversion.
            get { return mHolder; }
            set
            {
                if (typeof(double) == value.GetType())
                {
                    mHolder = value;
                }
                else
                {
                    throw new Exception("高度不是数值类型");
                }
            }
        }

        /// <summary>
        /// Reads name, number, element id and height from the Revit room. The record has no
        /// database id or database until AddToDb is called.
        /// </summary>
        public DbRoomInfo(int projectId, Room room)
        {
            this.mName = "";
            this.mNumber = "";
            this.mFunction = "";
            this.mMaterial = "";

            this.mName = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();
            this.mNumber = room.Number;
            this.mRoomId = room.Id.IntegerValue;
            this.mProjectId = projectId;
            // Height is read in Revit internal units (feet) and converted to millimetres.
            this.mHolder = room.get_Parameter(BuiltInParameter.ROOM_HEIGHT).AsDouble() * 304.8;

            // A fresh Guid is made each time, so two records built from the same Revit room get
            // two distinct keys.
            this.mGuid = System.Guid.NewGuid();

        }

        /// <summary>
        /// Builds a record from stored values with a new Guid. The database loaders then overwrite
        /// the Guid, id and database through object initializers or direct field sets.
        /// </summary>
        public DbRoomInfo(int projectId, int roomId, string name, string number, string function, string material, double height)
        {
            this.mName = "";
            this.mNumber = "";
            this.mFunction = "";
            this.mMaterial = "";

            this.mGuid = System.Guid.NewGuid();
            this.mProjectId = projectId;
            this.mName = name;
            this.mNumber = number;
            this.mFunction = function;
            this.mMaterial = material;
            this.mHolder = height;
            this.mRoomId = roomId;
        }

        /// <summary>
        /// 从xml中移除
        /// </summary>
        /// <param name="fileName"></param>
        public void RemoveFromXml(string fileName)
        {
            // The XML entry is located by Guid, so only a record carrying the Guid that was
            // written can remove it.
            XmlUtils.RemoveRoomInfo(Guid, fileName);
        }

        /// <summary>
        /// 为命令添加参数
        /// </summary>
        /// <param name="command"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        internal static void AddParameter(DbCommand command, string name, object value)
        {
            // The parameter is created by the command itself, so its type matches the provider
            // behind the connection.
            DbParameter mPara = command.CreateParameter();
            mPara.ParameterName = name;
            // Null values, such as a missing name or material, are written as DBNull so the column
            // receives SQL NULL.
            mPara.Value = value ?? DBNull.Value;
            command.Parameters.Add(mPara);
        }


        /// <summary>
        /// 添加到数据库
        /// </summary>
        /// <param name="db"></param>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                DbCommand mInsertCommand = db.Connection.CreateCommand();
                // The eight named placeholders are bound by name to the eight AddParameter calls
                // that follow.
                mInsertCommand.CommandText =
                    "insert into room (project_id, name, number, height, function, material, room_id, guid) value (@ProjectId, @Name, @Number, @Height, @Function, @Material, @RoomId, @Guid)";
                AddParameter(mInsertCommand, "@ProjectId", mProjectId);
                AddParameter(mInsertCommand, "@Name", mName);
                AddParameter(mInsertCommand, "@Number", mNumber);
                AddParameter(mInsertCommand, "@Height", mHolder);
                AddParameter(mInsertCommand, "@Function", mFunction);
                AddParameter(mInsertCommand, "@Material", mMaterial);
                AddParameter(mInsertCommand, "@RoomId", mRoomId);
                // The Guid parameter, like the others, comes from the connection's own factory.
                AddParameter(mInsertCommand, "@Guid", Guid);
                // Runs the insert before the id query, and the connection stays open between them.
                mInsertCommand.ExecuteNonQuery();

                string mCommand = string.Format(
                    "select LAST_INSERT_ID()");
                // In MySQL, LAST_INSERT_ID returns the auto-increment value generated in the
                // current session, so it is read before the connection is closed. The first cell
                // becomes the inherited id.
                DataTable mReader = db.ExecQuery(mCommand);
                this.mId = Convert.ToInt32(mReader.Rows[0][0]);

                // Storing the database lets UpdateToDb and RemoveFromDb, which take no argument,
                // reach it later.
                this.mDatabase = db;


                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 写房间信息到XML
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool WirteToXML(string fileName)
        {
            // Returns the result of XmlUtils.AddRoonInfo; what true or false means is decided
            // there.
            return XmlUtils.AddRoonInfo(fileName, this);
        }

        /// <summary>
        /// 从XML读取房间信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static List<DbRoomInfo> ReadFromXML(string fileName)
        {
            return XmlUtils.ReadRoomInfo(fileName);
        }

        /// <summary>
        /// Overload that returns the single record with the given Guid from the file.
        /// </summary>
        public static DbRoomInfo ReadFromXML(Guid id, string fileName)
        {
            return XmlUtils.ReadRoomInfo(id, fileName);
        }

        /// <summary>
        /// Hands the whole record to XmlUtils, which updates the stored entry for it.
        /// </summary>
        public void UpdateToXML(string fileName)
        {
            XmlUtils.UpdateRoomInfoToXML(fileName, this);
        }

        /// <summary>
        /// 更新到数据库
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                // Uses the database stored by AddToDb or by a loader. The constructors alone do
                // not set it.
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }

                DbCommand mInsertCommand = this.Database.Connection.CreateCommand();
                // Matches the row by guid and overwrites every other column, including project_id
                // and room_id, with the values held in memory.
                mInsertCommand.CommandText =
                    "update room set project_id = @ProjectId, name = @Name, number = @Number, height = @Height, function = @Function, material = @Material, room_id = @RoomId where guid = @Guid;";
                AddParameter(mInsertCommand, "@ProjectId", this.mProjectId);
                AddParameter(mInsertCommand, "@Name", this.mName);
                AddParameter(mInsertCommand, "@Number", this.mNumber);
                AddParameter(mInsertCommand, "@Height", this.mHolder);
                AddParameter(mInsertCommand, "@Function", this.mFunction);
                AddParameter(mInsertCommand, "@Material", this.mMaterial);
                AddParameter(mInsertCommand, "@RoomId", this.mRoomId);
                AddParameter(mInsertCommand, "@Guid", Guid);
                mInsertCommand.ExecuteNonQuery();

                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }

            }
            catch (Exception ex)
            {
                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 从数据库中移除
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (this.Database.Connection.State == ConnectionState.Closed)
                {
                    this.Database.Connection.Open();
                }


                DbCommand mDeleteCommand = this.Database.Connection.CreateCommand();
                // string.Format only inserts the literal @Guid placeholder, so the text becomes a
                // parameterized delete that the AddParameter call below fills in.
                mDeleteCommand.CommandText = string.Format(
                    "delete from room where guid = {0}",
                    "@Guid");
                AddParameter(mDeleteCommand, "@Guid", Guid);
                // Deletes every row carrying this guid. The object in memory and its XML entry are
                // left unchanged.
                mDeleteCommand.ExecuteNonQuery();


                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (this.Database.Connection.State == ConnectionState.Open)
                {
                    this.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 与Revit中房间进行同步
        /// </summary>
        /// <param name="room"></param>
        public void Synchronous(Room room)
        {
            // Only name and number are refreshed from Revit; height, function and material keep
            // their values. Nothing is stored until UpdateToDb or UpdateToXML is called.
            this.mName = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();
            this.mNumber = room.Number;
        }

        /// <summary>
        /// 通过房间Id从项目中获得房间信息
        /// </summary>
        /// <param name="project"></param>
        /// <param name="roomId"></param>
        /// <returns></returns>
        public static DbRoomInfo GetByProject(DbProject project, Int32 roomId)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }

                // Both values are inserted as quoted literals. If several rows match, only the
                // first is used.
                string mCommandText = string.Format("select * from room where room_id = '{0}' and project_id = '{1}'",
                    roomId, project.Id);

                DataTable mRoomReader = project.Database.ExecQuery(mCommandText);
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                if (mRoomReader == null || mRoomReader.Rows.Count == 0)
                {
                    return null;
                }

                // The room id comes from the argument rather than the row. The id, guid and
                // database come from the row and the project, so the result can be updated or
                // removed.
                int mProjectId = Convert.ToInt32(mRoomReader.Rows[0]["project_id"]);
                Guid mGuid = Guid.Parse(mRoomReader.Rows[0]["guid"].ToString());
                int mId = Convert.ToInt32(mRoomReader.Rows[0]["id"]);
                string mName = Convert.ToString(mRoomReader.Rows[0]["name"]);
                string mNumber = Convert.ToString(mRoomReader.Rows[0]["number"]);
                Double mHeight = Convert.ToDouble(mRoomReader.Rows[0]["height"]);
                string mFunction = Convert.ToString(mRoomReader.Rows[0]["function"]);
                string mMaterial = Convert.ToString(mRoomReader.Rows[0]["material"]);

                return new DbRoomInfo(mProjectId, roomId, mName, mNumber, mFunction, mMaterial, mHeight) { mId = mId, mGuid = mGuid, mDatabase = project.Database };
            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 从项目中获得所有房间信息
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static List<DbRoomInfo> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }

                List<DbRoomInfo> mDbRoomInfos = new List<DbRoomInfo>();
                string mCommandText = string.Format("select * from room where project_id = {0}",
                    project.Id);

                DataTable mRoomReader = project.Database.ExecQuery(mCommandText);
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // An empty result gives an empty list rather than null.
                if (mRoomReader == null || mRoomReader.Rows.Count == 0)
                {
                    return mDbRoomInfos;
                }

                for (int i = 0; i < mRoomReader.Rows.Count; i++)
                {
                    int mProjectId = Convert.ToInt32(mRoomReader.Rows[i]["project_id"]);
                    int mRoomId = Convert.ToInt32(mRoomReader.Rows[i]["room_id"]);
                    int mId = Convert.ToInt32(mRoomReader.Rows[i]["id"]);
                    // Guid.Parse throws on a malformed guid string, which reaches the catch below
                    // and fails the whole list.
                    Guid mGuid = Guid.Parse(mRoomReader.Rows[i]["guid"].ToString());
                    string mName = Convert.ToString(mRoomReader.Rows[i]["name"]);
                    string mNumber = Convert.ToString(mRoomReader.Rows[i]["number"]);
                    Double mHeight = Convert.ToDouble(mRoomReader.Rows[i]["height"]);
                    string mFunction = Convert.ToString(mRoomReader.Rows[i]["function"]);
                    string mMaterial = Convert.ToString(mRoomReader.Rows[i]["material"]);
                    DbRoomInfo mDbRoomInfo = new DbRoomInfo(mProjectId, mRoomId, mName, mNumber, mFunction, mMaterial, mHeight);
                    mDbRoomInfo.mId = mId;
                    mDbRoomInfo.mGuid = mGuid;
                    mDbRoomInfo.mDatabase = project.Database;
                    mDbRoomInfos.Add(mDbRoomInfo);

                }
                return mDbRoomInfos;

            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 从数据库获得数据
        /// </summary>
        /// <param name="id"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static DbRoomInfo GetFromDB(Guid id, BimServerDB db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                DbCommand mSelectCommand = db.Connection.CreateCommand();
                mSelectCommand.CommandText = string.Format(
                    "select * from room where guid = {0}",
                    "@Guid");
                // The Guid is bound as a parameter, unlike the string-built queries in
                // GetByProject.
                AddParameter(mSelectCommand, "@Guid", id);

                IDataReader mRoomReader = mSelectCommand.ExecuteReader();
                DataTable mRoomTable = db.DataReaderToDataTable(mRoomReader);
                // The reader is disposed once its rows are copied into the table, before the
                // connection is closed.
                mRoomReader.Dispose();
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (mRoomTable == null || mRoomTable.Rows.Count == 0)
                {
                    return null;
                }
                int mPorjectId = Convert.ToInt32(mRoomTable.Rows[0]["project_id"]);
                int mRoomId = Convert.ToInt32(mRoomTable.Rows[0]["room_id"]);
                string mName = Convert.ToString(mRoomTable.Rows[0]["name"]);
                string mNumber = Convert.ToString(mRoomTable.Rows[0]["number"]);
                Double mHeight = Convert.ToDouble(mRoomTable.Rows[0]["height"]);
                string mFunction = Convert.ToString(mRoomTable.Rows[0]["function"]);
                string mMaterial = Convert.ToString(mRoomTable.Rows[0]["material"]);
                // The returned record keeps the requested Guid and the given database, and its
                // inherited id is not assigned from the row.
                return new DbRoomInfo(mPorjectId, mRoomId, mName, mNumber, mFunction, mMaterial, mHeight) { mGuid = id, mDatabase = db };
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Returns the room name, so lists and controls that display objects through ToString show
        /// the name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
