/*
 * A contract that links parameter definitions to a DbFamily and returns them all at once or one at
 * a time by parameter name.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace WeldeRex
{
	public interface IFamilyParamTable
	{
		bool Add(DbFamily family, List<DbParamDefinition> pdList, DbTransaction tr = null);
		void Remove(DbParamDefinition paramDef, DbFamily family);
		void Remove(DbFamily family, DbTransaction tr = null);
		DbParamDefinition this[DbFamily family, string pName] { get; }
		List<DbParamDefinition> this[DbFamily family] { get; }
	}
}
