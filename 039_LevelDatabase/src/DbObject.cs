/*
 * Describes one stored item: name, version, date, description, image, its own Guid, its parent's
 * Guid and a flag that blocks edits. Remove, Rename and ChangeParent check that flag, then change
 * the item through ObjectTable and ObjectFileTable of the database set by SetDatabase, which must
 * be called first because those methods dereference it. Two instances are equal when both Guid and
 * Date match.
 */
using OqHOZm4N4LGWwXyIuB;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	[DefaultProperty("DbObject")]
	public class DbObject
	{
		private DbExData mExData;

		private string mName;

		private string mVersion;

		private DateTime mDate;

		private string mDescription;

		private Guid mGuid;

		private Guid mParentId;

		private Image mImage;

		/// <summary>
		/// When true, Remove, Rename and ChangeParent throw before changing anything.
		/// </summary>
		private bool mLimit;

		protected RelationDatabase mDatabase;

		[Browsable(false)]
		public DbExData ExData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mExData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mExData = value;
			}
		}

		/// <summary>
		/// Hidden from property grids by Browsable(false) despite its display attributes; Rename is
		/// the path that also writes a new name to the store.
		/// </summary>
		[DisplayName("名称")]
		[Description("名称")]
		[Category("属性")]
		[Browsable(false)]
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mName = value;
			}
		}

		[DisplayName("版本")]
		[Category("属性")]
		[Description("版本")]
		public string Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mVersion;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mVersion = value;
			}
		}

		/// <summary>
		/// Read-only here; SetDate is its only writer and no constructor sets it, so a new object
		/// holds DateTime.MinValue until SetDate runs, which matters because Equals compares it.
		/// </summary>
		[Description("日期")]
		[DisplayName("日期")]
		[Category("属性")]
		public DateTime Date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mDate;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetDate(DateTime date)
		{
			mDate = date;
		}

		[Category("属性")]
		[Description("描述")]
		[DisplayName("描述")]
		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mDescription;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mDescription = value;
			}
		}

		[Browsable(false)]
		public Guid Guid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mGuid;
			}
		}

		[Browsable(false)]
		public Guid ParentId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mParentId;
			}
		}

		[DisplayName("图片")]
		[Category("属性")]
		[Description("族图片")]
		public Image Image
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mImage;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mImage = value;
			}
		}

		[DisplayName("受限")]
		[Description("是否能编辑")]
		[Category("属性")]
		public bool Limit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mLimit;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				mLimit = value;
			}
		}

		[Browsable(false)]
		public RelationDatabase Database
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return mDatabase;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetDatabase(RelationDatabase db)
		{
			mDatabase = db;
		}

		/// <summary>
		/// Creates a fresh Guid; Name and Image stay null and ExData starts with zeros and empty
		/// strings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbObject()
		{
			mDescription = "";
			mGuid = Guid.NewGuid();
			Version = "";
			ExData = new DbExData();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbObject(string name, Image img)
		{
			mDescription = "";
			mName = name;
			mImage = img;
			mGuid = Guid.NewGuid();
			Version = "";
			ExData = new DbExData();
		}

		/// <summary>
		/// Uses the caller's Guid instead of a new one, so this instance can equal another with the
		/// same Guid and Date.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbObject(string name, Image img, Guid guid)
		{
			mDescription = "";
			mName = name;
			mImage = img;
			mGuid = guid;
			Version = "";
			ExData = new DbExData();
		}

		/// <summary>
		/// Returns the text between the last occurrence of one marker and the last occurrence of
		/// another: with start at 3 and end at 8 it takes Substring(4, 4), characters 4 to 7. A
		/// missing start marker gives -1, so the text starts at 0; an end before the start makes
		/// Substring throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ExtractName(string o)
		{
			int startIndex = o.LastIndexOf(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(146));
			int endIndex = o.LastIndexOf(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(152));
			return o.Substring(startIndex + 1, endIndex - startIndex - 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetParentId(Guid id)
		{
			mParentId = id;
		}

		/// <summary>
		/// Removes the object row and its file row in one transaction; any failure rolls both back
		/// and returns false instead of throwing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Remove()
		{
			if (Limit)
			{
				throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(158));
			}
			DbTransaction dbTransaction = Database.StartTransaction();
			try
			{
				Database.ObjectTable.Remove(this, dbTransaction);
				Database.ObjectFileTable.Remove(this, dbTransaction);
				Database.CommitTransaction(dbTransaction);
				return true;
			}
			catch
			{
				Database.RollbackTransaction(dbTransaction);
				return false;
			}
		}

		/// <summary>
		/// The name changes in memory before the update, and true is returned whenever Update does
		/// not throw.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Rename(string newName)
		{
			if (Limit)
			{
				throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(176));
			}
			mName = newName;
			mDatabase.ObjectTable.Update(this);
			return true;
		}

		/// <summary>
		/// Accepts any Parent, category or subject alike, and returns the result of
		/// ObjectTable.Update.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ChangeParent(Parent newParent)
		{
			if (Limit)
			{
				throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(194));
			}
			SetParentId(newParent.Guid);
			return Database.ObjectTable.Update(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FileInfo GetObjectFile(string exeName)
		{
			return Database.ObjectFileTable[this, exeName];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Requires both Guid and Date to match; null or an object of another type gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			DbObject dbObject = obj as DbObject;
			if (dbObject != null)
			{
				if (mGuid.Equals(dbObject.mGuid))
				{
					if (Date.Equals(dbObject.Date))
					{
						return true;
					}
				}
				return false;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			// Hashing uses the Guid, which Equals also compares, so equal objects get equal
			// hashes.
			return mGuid.GetHashCode();
		}
	}
}
