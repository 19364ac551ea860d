/*
 * A contract that adds, removes and looks up the list of parameter definitions kept for each
 * DbCategory.
 */
using System.Collections.Generic;

namespace WeldeRex
{
	public interface ICategoryParamTable
	{
		void Add(DbCategory category, List<DbParamDefinition> cpdl);
		void Remove(DbCategory category);
		List<DbParamDefinition> this[DbCategory category] { get; }
	}
}
