/*
 * Wraps a level-database category as a source of standard rooms and builds WinForms trees from one
 * or more databases. Rooms come from wrapping each object that a category, or a database's first
 * subject, returns in a DbStandardRoom. FillTree gives each database one top node for its first
 * subject. ProcessCategory then recursively hangs each category under the node whose Guid equals
 * its ParentId, with that category's rooms as leaf nodes. Every node's Tag holds the subject,
 * category or room it shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using LevelDatabase;
using PrisaLin;

namespace PrisaLin
{
    public class StandardRoomCategory
    {
        public DbCategory Category;

        /// <summary>
        /// A new category starts with Resource1.PlaceholderImage as its image.
        /// </summary>
        public StandardRoomCategory(string name)
        {
            Bootstrap.Startup.Initialize();
            Category = new LevelDatabase.DbCategory();
            Category.Name = name;
            Category.Image = Resource1.PlaceholderImage;
        }
        public StandardRoomCategory(DbCategory category)
        {
            Bootstrap.Startup.Initialize();
            Category = new LevelDatabase.DbCategory();
            Category = category;
        }
        /// <summary>
        /// 获得目录下的所有房间
        /// </summary>
        /// <returns></returns>
        public List<DbStandardRoom> GetAllRoom()
        {
            List<DbStandardRoom> rooms = new List<DbStandardRoom>();
            // Passes false to GetAllObject, whereas the static overload passes true; each returned
            // object becomes one DbStandardRoom, kept in the same order.
            foreach (var obj in Category.GetAllObject(false))
            {
                DbStandardRoom room = new DbStandardRoom(obj);
                rooms.Add(room);
            }
            return rooms;
        }
        public static List<DbStandardRoom> GetAllRoom(RelationDatabase database)
        {
            List<DbStandardRoom> rooms = new List<DbStandardRoom>();
            // Only the first subject the database returns is read; any other subjects are ignored.
            foreach (var obj in database.SubjectTable.AllSubject()[0].GetAllObject(true))
            {
                DbStandardRoom room = new DbStandardRoom(obj);
                rooms.Add(room);
            }
            return rooms;
        }
        /// <summary>
        /// 获得数据库中所有的标准房间树
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public static TreeView GetTree(RelationDatabase database)
        {
            // A one-element list lets a single database go through the same FillTree path as many.
            TreeView tree = new TreeView();
            List<RelationDatabase> dbs = new List<RelationDatabase>();
            dbs.Add(database);
            FillTree(tree, dbs);
            return tree;
        }
        public static void FillTree(TreeView tree, List<RelationDatabase> dbs)
        {
            try
            {
                // Clearing first means a repeated call replaces the tree rather than appending to
                // it; each database then adds one top-level node, in list order.
                tree.Nodes.Clear();
                for (int i = 0; i < dbs.Count(); i++)
                {
                    DataBaseProcess(dbs[i], tree);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private static void DataBaseProcess(RelationDatabase db, TreeView tree)
        {
            try
            {
                // All categories are loaded once and passed down the recursion, which filters them
                // by ParentId at each level.
                List<DbCategory> allCategories = db.CategoryTable.GetAll();
                DbSubject subject = db.SubjectTable.AllSubject()[0];
                TreeNode topNode = new TreeNode(subject.ToString());
                topNode.Name = subject.Name;
                // The Tag's type steers ProcessCategory: a DbSubject tag makes it look for
                // first-level categories.
                topNode.Tag = subject;
                ProcessCategory(topNode, allCategories);
                tree.Nodes.Add(topNode);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Each call scans the whole category list, so the tree costs one full pass per subject or
        /// category node. A category whose ParentId matches no node in the tree is never shown.
        /// </summary>
        private static void ProcessCategory(TreeNode parentNode, List<DbCategory> allCategories)
        {
            foreach (var category in allCategories)
            {
                //如果父节点是目录类型的，找其子目录
                if (parentNode.Tag is DbCategory)
                {
                    // Example: with subject S, category A (ParentId S) and B (ParentId A), the
                    // subject pass adds A, then the recursive call on A's node adds B beneath it.
                    if (category.ParentId == ((DbCategory)parentNode.Tag).Guid)
                    {
                        TreeNode childNode = new TreeNode(category.ToString());
                        childNode.Name = category.Name;
                        childNode.Tag = category;
                        childNode.ImageIndex = 1;
                        // Categories with Limit set are drawn in red; category nodes use image
                        // index 1, while subject and room nodes keep the default.
                        if (category.Limit)
                            childNode.ForeColor = Color.Red;
                        //顺便查找关联的构件
                        foreach (var obj in category.GetAllObject(false))
                        {
                            DbStandardRoom standardRoom = new DbStandardRoom(obj);
                            TreeNode objNode = new TreeNode(standardRoom.DbObject.Name);
                            objNode.Tag = standardRoom;
                            childNode.Nodes.Add(objNode);
                        }
                        // The subtree is built before the child is attached, so it joins the
                        // parent in one step.
                        ProcessCategory(childNode, allCategories);
                        parentNode.Nodes.Add(childNode);
                    }
                }
                //如果父节点是主题类型的，找第一级目录
                else if (parentNode.Tag is DbSubject)
                {
                    var subjec = (DbSubject)parentNode.Tag;
                    // Same steps as the category branch, except a category is matched against the
                    // subject's Guid.
                    if (category.ParentId == subjec.Guid)
                    {
                        TreeNode childNode = new TreeNode(category.ToString());
                        childNode.Name = category.Name;
                        childNode.Tag = category;
                        childNode.ImageIndex = 1;
                        if (category.Limit)
                            childNode.ForeColor = Color.Red;
                        //顺便查找关联的构件
                        foreach (var obj in category.GetAllObject(false))
                        {
                            DbStandardRoom standardRoom = new DbStandardRoom(obj);
                            TreeNode objNode = new TreeNode(standardRoom.DbObject.Name);
                            objNode.Tag = standardRoom;
                            childNode.Nodes.Add(objNode);
                        }
                        ProcessCategory(childNode, allCategories);
                        parentNode.Nodes.Add(childNode);
                    }
                }
            }
        }
    }
}
