/*
 * Represents a category node in a tree kept in tables reached through the inherited Database. A
 * node's parent is another category or, at the top, the first subject. It walks upward for
 * ancestors and their parameter definitions, and downward through GetAllChildren for lookups by
 * name or Guid. Removal, renaming, reparenting and adding a family are written straight to the
 * category, family and parameter tables, and the Limit flag blocks the non-forced changes.
 * AddFamily writes all of a family's rows in one transaction and closes the connection afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;

namespace WeldeRex
{
	[DefaultProperty("Category")]
	public class DbCategory : Parent
	{
		/// <summary>
		/// Starts empty in both constructors; GetParamDefinitionList reads CategoryParamTable, not
		/// this list.
		/// </summary>
		public List<DbParamDefinition> ParamDefinitionList;

		private Guid mParentId;

		private string mKeyName;

		[Browsable(false)]
		public Guid ParentId
		{
			get
			{
				return mParentId;
			}
		}

		[DisplayName("图片")]
		[Category("属性")]
		[Description("图片")]

		public System.Drawing.Image Image
		{
			get
			{
				return mImage;
			}
			set
			{
				mImage = value;
			}
		}
		private System.Drawing.Image mImage;

		/// <summary>
		/// Takes the parent id from the caller and leaves Image null. Both constructors assign a
		/// fresh random Guid, which SetId can replace.
		/// </summary>
		public DbCategory(string cName, Guid pId)
		{
			ParamDefinitionList = new List<DbParamDefinition>();
			mName = cName;
			mParentId = pId;
			mGuid = Guid.NewGuid();
			mKeyName = cName;
		}

		/// <summary>
		/// Leaves ParentId as Guid.Empty until SetParentId is called, and gives Image a blank
		/// 200x200 bitmap.
		/// </summary>
		public DbCategory(string cName)
		{
			ParamDefinitionList = new List<DbParamDefinition>();
			mName = cName;
			mGuid = Guid.NewGuid();
			mKeyName = cName;
			Image = new System.Drawing.Bitmap(200,200);

		}
		public void SetId(Guid id)
		{
			mGuid = id;
		}
		public void SetParentId(Guid pId)
		{
			mParentId = pId;
		}
		public List<DbParamDefinition> GetParamDefinitionList()
		{
			// The category's own definitions come first, then each ancestor's in nearest-first
			// order. Inherited entries get Limit set to true on the definition objects themselves.
			List<DbParamDefinition> paramDefinitions = Database.CategoryParamTable[this];

			//Category高级类的
			List<DbCategory> father = GetAllParents();
			foreach (DbCategory dbc in father)
			{
				List<DbParamDefinition> list = dbc.Database.CategoryParamTable[dbc];
				foreach (DbParamDefinition dbpd in list)
				{
					dbpd.Limit = true;
					paramDefinitions.Add(dbpd);
				}
			}

			return paramDefinitions;
		}
		[Description("图例名")]
		[DisplayName("图例名")]
		[Category("属性")]
		public string KeyName
		{
			get
			{
				return mKeyName;
			}
			set
			{
				mKeyName = value;
			}
		}
		public bool Remove(bool force)
		{
			// With force true, Limit is ignored at every level. Families and child categories are
			// removed recursively before this category's parameter rows and its own row.
			if (force)
			{
				List<DbFamily> family = Database.FamilyTable[(Parent)this, CheckType.All];
				List<DbCategory> kids = Database.CategoryTable[(Parent)this];
				if (family.Count > 0)
				{
					foreach (DbFamily aFamily in family)
					{
						aFamily.Remove(force);
					}
				}
				if (kids.Count > 0)
				{
					foreach (DbCategory aKid in kids)
					{
						aKid.Remove(force);
					}
				}

				Database.CategoryParamTable.Remove(this);
				return Database.CategoryTable.Remove(this);
			}

			// Non-forced removal refuses a limited category and passes force false down, so a
			// limited descendant throws. Because families and children go first, such a throw
			// leaves this category's rows in the tables.
			if (Limit)
			{
				throw new Exception("该Category被数据库引用,无法删除!");
			}
			List<DbFamily> family1 = Database.FamilyTable[(Parent)this, CheckType.All];
			List<DbCategory> kids1 = Database.CategoryTable[(Parent)this];
			if (family1.Count > 0)
			{
				foreach (DbFamily aFamily in family1)
				{
					aFamily.Remove(force);
				}
			}
			if (kids1.Count > 0)
			{
				foreach (DbCategory aKid in kids1)
				{
					aKid.Remove(force);
				}
			}

			Database.CategoryParamTable.Remove(this);
			return Database.CategoryTable.Remove(this);
		}
		public bool ReName(string newName)
		{
			if (Limit)
			{
				throw new Exception("该Category被数据库引用,无法删除!");
			}

			// Only the name changes; KeyName keeps its old value.
			mName = newName;

			return Database.CategoryTable.Update(this);
		}
		public bool ReParent(Parent newParent)
		{
			if (Limit)
			{
				throw new Exception("该Category被数据库引用,无法删除!");
			}
			// The old id is kept so that a failed Update restores the in-memory parent and returns
			// false instead of throwing.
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
		public List<DbCategory> GetAllParents()
		{
			List<DbCategory> allParents = new List<DbCategory>();
			// getParent recurses to the root by itself and always ends by returning false, so the
			// loop body never runs. The list fills nearest parent first.
			while (getParent(this, ref allParents))
			{
			}
			return allParents;
		}

		private bool getParent(DbCategory dbc, ref List<DbCategory> temp)
		{
			if (null == dbc)
			{
				return false;
			}
			// The walk stops at a category whose parent is the Guid of the first subject from
			// AllSubject. For example, C whose parent is B, whose parent is that subject, yields
			// [B].
			if (dbc.ParentId != Database.SubjectTable.AllSubject()[0].Guid)
			{
				DbCategory tempDbc = mDatabase.CategoryTable[dbc.ParentId];
				temp.Add(tempDbc);
				return getParent(tempDbc, ref temp);
			}
			return false;
		}

		public bool AddFamily(DbFamily family, FileInfo fi)
		{
			using (var tr = mDatabase.StartTransaction())
			{
				try
				{
					if (mDatabase.Connection.State == ConnectionState.Closed)
					{
						mDatabase.Connection.Open();
					}
					// The family row, file, images, types and parameter rows are written in this
					// order inside tr, so a failure in any step rolls all of them back.
					Database.FamilyTable.Add(this, family, tr);
					Database.FamilyFileTable.Add(family, fi, tr);
					Database.FamilyImgTable.Add(family, family.LargeImage,
						family.TwoDImage, tr);
					Database.TypeTable.Create(family, tr);
					Database.FamilyParamTable.Add(family,
						family.ParamDefinitionList, tr);
					// In-memory links are set only after every insert has succeeded, and before
					// the commit.
					family.SetDatabase(mDatabase);
					family.SetParentId(Guid);
					mDatabase.CommitTransaction(tr);
					return true;
				}
				catch (Exception e)
				{
					mDatabase.RollbackTransaction(tr);
					throw new Exception("添加构件失败!" + e.Message);
				}
				finally
				{
					// The connection is closed whatever the outcome, so later calls must reopen
					// it. This runs before the using block disposes tr.
					if (mDatabase.Connection.State == ConnectionState.Open)
					{
						mDatabase.Connection.Close();
					}
				}
			}
		}
		public DbCategory this[string cName]
		{
			get
			{
				DbCategory cateogry = null;
				//遍历子节点，直到找到和指定名字相同的节点
				List<DbCategory> kids = GetAllChildren(true);
				foreach (DbCategory kid in kids)
				{
					if (kid.Name.Equals(cName))
					{
						cateogry = kid;
						break;
					}
				}
				return cateogry;
			}
		}
		public DbCategory this[Guid guid]
		{
			get
			{
				DbCategory cateogry = null;
				// Errors from the search are swallowed, so a failure returns null just as a
				// missing Guid does.
				try
				{
					List<DbCategory> kids = GetAllChildren(true);
					//遍历子节点，直到找到和指定Guid相同的节点
					foreach (DbCategory kid in kids)
					{
						if (kid.Guid.Equals(guid))
						{
							cateogry = kid;
							break;
						}
					}
				}
				catch
				{
				}

				return cateogry;
			}
		}
		public SubjectType GetSubjectType()
		{
			// Throws when no database is attached rather than returning a default subject type.
			if (Database != null)
			{
				return Database.SubjectTable.SubjectType;
			}
			throw new Exception("指定的数据库不存在");
		}
		public DbCategory MainCategory()
		{
			DbCategory cate1 = this;
			// Climbs parent by parent while the parent id still resolves to a category. The last
			// category reached is returned, and a category without a category parent returns
			// itself.
			bool see = HasParent(cate1);
			while (see)
			{
				cate1 = cate1.Database.CategoryTable[cate1.mParentId];
				see = HasParent(cate1);
			}
			return cate1;
		}

		private static bool HasParent(DbCategory kid)
		{
			if (kid.Database.CategoryTable[kid.mParentId] != null)
			{
				{
					return true;
				}
			}
			return false;
		}

		public string GetNameAndCount(CheckType checkType)
		{
			return mName;
		}
		public override string ToString()
		{
			return mName;
		}
	}
}
