/*
 * Creates or restyles, and deletes, named line styles kept as subcategories of the Lines category
 * in a Revit document. Each call runs in its own transaction. CreateLineType finds the subcategory
 * by name or makes a new one, then sets its color and weight for the chosen graphics style type
 * and returns that style. DeleteLineType removes the subcategory if it exists. Both roll back on
 * any exception.
 */
using Autodesk.Revit.DB;
using System;

namespace VelbeNex.ElementCreatUtility
{
    public static class LineTypeCreatUtilityMethod
    {
        /// <summary>
        /// 创建线类型
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="name">线类型名称</param>
        /// <param name="color">线颜色</param>
        /// <param name="widIndex">线宽</param>
        /// <param name="type">线类型</param>
        public static GraphicsStyle CreateLineType(Document doc, string name, Color color, int widIndex, GraphicsStyleType type = GraphicsStyleType.Projection)
        {

            GraphicsStyle gstyle = null;
            Transaction transaction = new Transaction(doc, "创建详图线");
            try
            {
                transaction.Start();
                Category cat = null;

                Category lineCat = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                // An existing subcategory with this name is reused and restyled, so calling twice
                // with one name updates the style rather than adding a second one.
                if (lineCat.SubCategories.Contains(name))
                {
                    cat = lineCat.SubCategories.get_Item(name);

                }
                else
                {
                    cat = doc.Settings.Categories.NewSubcategory(lineCat, name);
                }
                cat.LineColor = color;
                // widIndex is a Revit line weight number, not a width in length units; the weight
                // and the returned style both use the same type, Projection by default.
                cat.SetLineWeight(widIndex, type);

                gstyle = cat.GetGraphicsStyle(type);
                transaction.Commit();
            }
            catch
            {
                // Any failure lands here, including one thrown by Start itself, so rollback is
                // attempted only if the transaction actually opened; the caller then gets null
                // instead of an exception.
                if (transaction.HasStarted())
                {
                    transaction.RollBack();
                }
                gstyle = null;
            }
            return gstyle;
        }
        /// <summary>
        /// 删除线类型
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="name">线类型名称</param>
        public static void DeleteLineType(Document doc, string name)
        {
            Transaction transaction = new Transaction(doc, "删除详图线");
            try
            {
                transaction.Start();


                Category lineCat = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                // A name that is not found is not an error: the transaction still commits, with no
                // change.
                if (lineCat.SubCategories.Contains(name))
                {
                    Category cat = lineCat.SubCategories.get_Item(name);
                    doc.Delete(cat.Id);
                }

                transaction.Commit();
            }
            catch
            {
                // Exceptions are swallowed, so the caller cannot tell a failed delete from a
                // successful one.
                if (transaction.HasStarted())
                {
                    transaction.RollBack();
                }
            }
        }
    }
}
