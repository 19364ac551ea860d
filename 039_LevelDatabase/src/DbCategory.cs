/*
 * Represents a named category in a tree, linked to its parent by Guid and stored through the
 * category and object tables of its database. Edits first check the inherited Limit flag and throw
 * when it is set; Remove, ReName and ReParent then write through CategoryTable, and AddObject
 * writes an object and its file in one transaction. Lookups either search descendants from
 * GetAllChildren(true) or climb parents through CategoryTable until a parent id is no longer
 * found.
 */
using OqHOZm4N4LGWwXyIuB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

namespace LevelDatabase
{
	[DefaultProperty("Category")]
	public class DbCategory : Parent
	{
		private Guid mParentId;

		private Image mImage;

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
		[Description("图片")]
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

		/// <summary>
		/// Leaves both ids as Guid.Empty, unlike the named constructors, which create a fresh Guid.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbCategory()
		{
			mName = "";
			mParentId = Guid.Empty;
			mGuid = Guid.Empty;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbCategory(string cName, Guid pId)
		{
			mName = cName;
			mParentId = pId;
			mGuid = Guid.NewGuid();
		}

		/// <summary>
		/// mParentId keeps its default, Guid.Empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbCategory(string cName)
		{
			mName = cName;
			mGuid = Guid.NewGuid();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetId(Guid id)
		{
			mGuid = id;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetParentId(Guid pId)
		{
			mParentId = pId;
		}

		/// <summary>
		/// Deletes depth first: every object of this category, then each subcategory recursively
		/// with its own objects, and only then this category's row. A locked object or descendant
		/// throws partway, after earlier entries are already gone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Remove()
		{
			if (Limit)
			{
				throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(44));
			}
			List<DbObject> objects = Database.ObjectTable[this];
			List<DbCategory> subCategories = Database.CategoryTable[this];
			if (objects.Count > 0)
			{
				foreach (DbObject item in objects)
				{
					item.Remove();
				}
			}
			if (subCategories.Count > 0)
			{
				foreach (DbCategory subCategory in subCategories)
				{
					subCategory.Remove();
				}
			}
			Database.CategoryTable.Remove(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ReName(string newName)
		{
			if (Limit)
			{
				throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(64));
			}
			mName = newName;
			return Database.CategoryTable.Update(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ReParent(Parent newParent)
		{
			if (Limit)
			{
				throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(84));
			}
			// The old id is kept so the in-memory parent can be restored when the store update
			// throws.
			Guid oldId = ParentId;
			SetParentId(newParent.Guid);
			try
			{
				Database.CategoryTable.Update(this);
				return true;
			}
			catch
			{
				SetParentId(oldId);
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<DbCategory> GetAllParents()
		{
			List<DbCategory> list = new List<DbCategory>();
			while (AddNextParent(this, ref list))
			{
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool AddNextParent(DbCategory o, ref List<DbCategory> s)
		{
			return false;
		}

		/// <summary>
		/// Both inserts share one transaction, so the object row and its file row are committed or
		/// rolled back together; the object is bound to this database and this category only after
		/// both inserts succeed. After a rollback the failure is replaced by a new exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddObject(DbObject dbObject, FileInfo file)
		{
			using (System.Data.Common.DbTransaction dbTransaction = mDatabase.StartTransaction())
			{
				try
				{
					Database.ObjectTable.Add(this, dbObject, dbTransaction);
					Database.ObjectFileTable.Add(dbObject, file, dbTransaction);
					dbObject.SetDatabase(mDatabase);
					dbObject.SetParentId(Guid);
					Database.CommitTransaction(dbTransaction);
					return true;
				}
				catch
				{
					Database.RollbackTransaction(dbTransaction);
					throw new Exception(qAjWyAy0ZDyAkXXVMk.xc1BVZRu0Y(104));
				}
			}
		}

		/// <summary>
		/// Returns the first descendant from GetAllChildren(true) whose name matches exactly and
		/// case-sensitively, or null when none does.
		/// </summary>
		public DbCategory this[string cName]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DbCategory result = null;
				foreach (DbCategory item in GetAllChildren(true))
				{
					if (item.Name.Equals(cName))
					{
						result = item;
						break;
					}
				}
				return result;
			}
		}

		public DbCategory this[Guid guid]
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				DbCategory result = null;
				// An exception during the walk is swallowed and the result so far is returned,
				// which is null unless a match was already made.
				try
				{
					foreach (DbCategory item in GetAllChildren(true))
					{
						if (item.Guid.Equals(guid))
						{
							result = item;
							break;
						}
					}
					return result;
				}
				catch
				{
					return result;
				}
			}
		}

		/// <summary>
		/// Climbs parent links until a category's parent id is not found in CategoryTable and
		/// returns that top category; for C under B under A, with A's parent absent, it looks up B,
		/// then A, then stops at A.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DbCategory MainCategory()
		{
			DbCategory dbCategory = this;
			bool hasParent = HasParentCategory(dbCategory);
			while (hasParent)
			{
				dbCategory = dbCategory.Database.CategoryTable[dbCategory.mParentId];
				hasParent = HasParentCategory(dbCategory);
			}
			return dbCategory;
		}

		/// <summary>
		/// A Guid.Empty or stale parent id both count as no parent, because only the table lookup
		/// result is checked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool HasParentCategory(DbCategory o)
		{
			if (o.Database.CategoryTable[o.mParentId] != null)
			{
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return mName;
		}
	}
}
