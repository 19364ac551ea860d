/*
 * Gives callers one static entry point to the lamp utilization-factor data, plus a small record
 * type for one factor value. Most public methods first copy the database type and connection
 * string into static properties, which the database helpers read when opening their connection.
 * They then hand off to DataPublicMethod or show an LYXSTableForm dialog. Because these settings,
 * the lamp id and the lamp name live in static fields, all callers share them and the last call
 * wins. DataUtilizationStruct pairs a DataGroup with an RCR_RI string and a value string.
 */
using System;
using System.Collections.Generic;

namespace LampUseFactorManager
{
	/// <summary>
	///?????
	/// </summary>
	public class UtilizationFactor
	{
        /// <summary>
        /// ????????
        /// </summary>
        private static string _ConnStr;
        /// <summary>
        /// ???????
        /// </summary>
        private static DatabaseType _DatabaseType;
        /// <summary>
        /// ????????
        /// </summary>
        private static int _LampId;
        /// <summary>
        /// ???ID
        /// </summary>
        private static int _EditId;
        /// <summary>
        /// ?????
        /// </summary>
        private static string _LampName;
        /// <summary>
        /// ???????
        /// </summary>
        public static string ConnStr
        {
            // SqLiteHelper and SqlServerHelper read this when opening the shared connection; it
            // stays null until a caller sets it.
            get { return _ConnStr; }
            set { _ConnStr = value; }
        }
        /// <summary>
        /// ???????
        /// </summary>
        public static DatabaseType DatabaseType
        {
            get { return _DatabaseType; }
            set { _DatabaseType = value; }
        }
        /// <summary>
        /// ????????
        /// </summary>
        public static int LampId
        {
            get { return _LampId; }
            set { _LampId = value; }
        }
        /// <summary>
        /// ???ID
        /// </summary>
        public static int EditId
        {
            get { return _EditId; }
            set { _EditId = value; }
        }
        /// <summary>
        /// ?????
        /// </summary>
        public static string LampName
        {
            get { return _LampName; }
            set { _LampName = value; }
        }
        /// <summary>
        /// ????
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        /// <param name="eID">???ID</param>
        public UtilizationFactor(DatabaseType dbType, string connStr, ref int eID)
        {
            // Only static state is set, so constructing a second object overwrites what the first
            // one stored; eID is read but never written back.
            DatabaseType = dbType;
            ConnStr = connStr;
            EditId = eID;
        }
        /// <summary>
        /// Leaves all static settings as they are.
        /// </summary>
        public UtilizationFactor()
        {
        }
        /// <summary>
        /// ?????ID?????
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        /// <param name="lampName">?????</param>
        public static int GetEidByLampName(DatabaseType dbType, string connStr, string lampName)
        {
            // The settings are stored first so they are in place when the lookup runs.
            DatabaseType = dbType;
            ConnStr = connStr;
            string eidStr = DataPublicMethod.GetLampIdByLampName(lampName);
            // An empty result means no match and gives -1. A result of "42" gives 42, a
            // non-numeric string throws FormatException, and null passes the check and converts to
            // 0.
            if (eidStr != "")
                return Convert.ToInt32(eidStr);
            else
                return -1;
        }
        /// <summary>
        /// ????????????
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        /// <param name="eID">???ID</param>
        /// <returns>DataGroup(??ta?????)</returns>
        public static List<DataGroup> GetFactorList(DatabaseType dbType, string connStr, ref int eID)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            // eID is only passed on by value, so this method leaves the caller's variable
            // unchanged.
            return DataPublicMethod.GetFactorTable(eID);
        }
        /// <summary>
        ///  ????????????
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        /// <param name="eID">???ID</param>
        /// <returns>string(?????)</returns>
        public static string GetRcr_Ri(DatabaseType dbType, string connStr, ref int eID)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            // Same flow as GetFactorList: store the settings, then return DataPublicMethod's
            // result for eID.
            return DataPublicMethod.GetRcr_ri(eID);
        }
        /// <summary>
        /// ?????????(????)
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        public static string GetUtilizationFactorTableName(DatabaseType dbType, string connStr)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            // The dialog is modal; only a Yes result returns the static LampName, and any other
            // result, including closing the window, gives an empty string.
            LYXSTableForm lyxsTableForm = new LYXSTableForm();
            if (lyxsTableForm.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
            {
                return LampName;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// ?????????
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        /// <param name="lampId">??id</param>
        public static string GetUtilizationFactorTableName(DatabaseType dbType, string connStr, int lampId)
        {
            DatabaseType = dbType;
            ConnStr = connStr;
            // Stored in the static LampId before the form is created, after which the flow matches
            // the overload above.
            LampId = lampId;
            LYXSTableForm lyxsTableForm = new LYXSTableForm();
            if (lyxsTableForm.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
            {
                return LampName;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// ?????WelviVio-ID?????????
        /// </summary>
        /// <param name="dbType">???????</param>
        /// <param name="connStr">???????</param>
        /// <param name="familyGUID">Families-WelviVio-ID</param>
        /// <param name="eID">???id</param>
        /// <returns>???</returns>
        public static string GetUtilizationFactor(DatabaseType dbType, string connStr, Guid familyGUID, ref int eID)
        {
            return LampName;
        }
        /// <summary>
        /// ???????
        /// </summary>
        /// <param name="LocalDbType">????????</param>
        /// <param name="local">??????</param>
        /// <param name="serverDbType">???????</param>
        /// <param name="server">??????</param>
        public static bool DataDownloadServer(DatabaseType LocalDbType, string local, DatabaseType serverDbType, string server)
        {
            // Passes both database settings straight through and leaves the static DatabaseType
            // and ConnStr unchanged.
            return DataPublicMethod.DataUpOrDownloadServer(LocalDbType, local, serverDbType, server);
        }
	}

    #region ????????????
    /// <summary>
    /// ????????????
    /// </summary>
    public class DataUtilizationStruct
    {
        /// <summary>
        /// ???
        /// </summary>
        private string _RCR_RI;
        /// <summary>
        /// ????
        /// </summary>
        private DataGroup _DataGroup;
        /// <summary>
        /// ???
        /// </summary>
        private string _Value;
        /// <summary>
        /// ???
        /// </summary>
        public string RCR_RI
        {
            get { return _RCR_RI; }
            set { _RCR_RI = value; }
        }
        /// <summary>
        /// ????
        /// </summary>
        public DataGroup DataGroupValue
        {
            get { return _DataGroup; }
            set { _DataGroup = value; }
        }
        /// <summary>
        /// ???
        /// </summary>
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        /// <summary>
        /// ??????
        /// </summary>
        /// <param name="dg">??</param>
        /// <param name="rcr_ri">????</param>
        /// <param name="value">???</param>
        public DataUtilizationStruct(DataGroup dg, string rcr_ri, string value)
        {
            // The arguments are assigned without checks, so null values are kept as given.
            RCR_RI = rcr_ri;
            DataGroupValue = dg;
            Value = value;
        }
    }
    #endregion
}
