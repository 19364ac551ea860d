/*
 * Names a database subject by its name and Guid. GetNameAndCount appends the FamilyTable count for
 * a CheckType, so "Doors" with a count of 12 becomes "Doors (12)".
 */
using System;
using System.Linq;

namespace WeldeRex
{
    public class DbSubject : Parent
    {
        public DbSubject(string name,Guid id)
        {
            mName = name;
            this.mGuid = id;
        }

        public override string ToString()
        {
            return mName;
        }

        public string GetNameAndCount(CheckType checkType)
        {
            long count = this.mDatabase.FamilyTable.Count(checkType);

            return mName + " (" + count.ToString() + ")";

        }
    }
}
