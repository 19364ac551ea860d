/*
 * A contract for storing DbFamily records and reading them by Guid, name, parent, date range or
 * search keys. The paged lookups take start and end bounds. Most paged searches have a matching
 * count method, so a caller can size the pages before fetching them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace WeldeRex
{
	public interface IFamilyTable
	{
		bool Add(DbCategory category, DbFamily family, DbTransaction tr = null);
		bool Remove(DbFamily family);
		bool Update(DbFamily family);
        void ReDateByNow(DbFamily family);
		DbFamily this[Guid id] { get; }
		DbFamily this[string name] { get; }
        /// <summary>
        /// The CheckType argument picks checked families, unchecked families or all families.
        /// </summary>
        List<DbFamily> this[Parent parent, CheckType checkType] { get; }
		List<DbFamily> this[Parent parent, int start, int end, CheckType checkType] { get; }
        int Count(Parent parent, CheckType checkType);
		int Count(CheckType checkType);

		List<DbFamily> GetAll();
		List<DbFamily> SearchFamily(List<string> keys);
        List<DbFamily> SearchFamily(string familyName);
        List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime);
        int SearchFamilyCount(DateTime startTime, DateTime endTime);
        List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime,int start,int end);
        int SearchFamilyCount(string familyName);
        List<DbFamily> SearchFamily(string familyName,int start, int end);
    }
}
