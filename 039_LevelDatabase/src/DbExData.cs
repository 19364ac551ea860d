/*
 * Carries two integer and two string values of extra data, read and written through plain
 * properties. The parameterless constructor gives zeros and empty strings, so Tag1 and Tag2 start
 * non-null; the four-argument constructor copies its arguments unchanged, nulls included.
 */
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	public class DbExData
	{
		private int mEid1;

		private int mEid2;

		private string mTag1;

		private string mTag2;

		public int Eid1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mEid1;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mEid1 = value;
			}
		}

		public int Eid2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mEid2;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mEid2 = value;
			}
		}

		public string Tag1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mTag1;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mTag1 = value;
			}
		}

		public string Tag2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mTag2;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mTag2 = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbExData(int eId1, int eId2, string tag1, string tag2)
		{
			Eid1 = eId1;
			Eid2 = eId2;
			Tag1 = tag1;
			Tag2 = tag2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbExData()
		{
			Eid1 = 0;
			Eid2 = 0;
			Tag1 = "";
			Tag2 = "";
		}
	}
}
