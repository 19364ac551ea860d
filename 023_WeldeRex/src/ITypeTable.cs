/*
 * A contract for the type data of each family, held as DataTable rows. Create and Drop take a
 * family, and AddColumns takes parameter definitions. Rows are added, updated, removed and read
 * for each family.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace WeldeRex
{
	public interface ITypeTable
	{
		bool Add(DataTable typeTable, DbFamily family, DbTransaction tr = null);
		bool Remove(int typeId, DbFamily family);
        void Update(DataTable typeTable, DbFamily family);
        DbFamilySymbol this[DbFamily family, string name] { get; }
        List<string> this[DbFamily family] { get; }
        DataTable DataTable(DbFamily family);

        /// <summary>
        /// Takes SQL text from the caller and returns the result as a DataTable.
        /// </summary>
        DataTable SelectTypes(string SQL);
        bool Create(DbFamily family, DbTransaction tr = null);
        bool Create(DbFamily family, DataTable dt, DbTransaction tr = null);
        bool Drop(DbFamily family, DbTransaction tr = null);
        void AddColumns(DbFamily family, List<DbParamDefinition> paramDefs, DbTransaction tr = null);
	}
}
