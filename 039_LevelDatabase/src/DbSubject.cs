/*
 * A Parent built from a caller-supplied name and Guid, shown by its name.
 */
using System;
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	public class DbSubject : Parent
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbSubject(string name, Guid id)
		{
			mName = name;
			mGuid = id;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return mName;
		}
	}
}
