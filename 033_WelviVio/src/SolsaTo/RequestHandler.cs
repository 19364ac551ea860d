/*
 * Static helpers that apply opening-tag and document edits on behalf of the modeless opening
 * dialogs, called from the Idling handler so the Revit API runs in a valid context. Tag work is
 * delegated to each DbOpeningBase object, while deletion and regeneration wrap their Revit calls
 * in a named transaction that is rolled back when an exception reaches the catch.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using WelviVio.Revit.MEP;
using WelviVio.Revit.MEP.Opening;

namespace SolsaTo
{
    /// <summary>根据编号而实现外部命令功能的类</summary>
    public static class RequestHandler
    {
        public static void ClearTag(UIApplication uiapp)
        {
            try
            {
                // Any exception from clearing is swallowed here, so an AddTag request still goes
                // on to add tags after this call returns.
                DbOpeningBase.ClearTag(uiapp.ActiveUIDocument.Document);
            }
            catch (System.Exception)
            {
            }
        }

        public static void DelOpening(Document doc, List<FamilyInstance> fiList)
        {
            Transaction transaction = new Transaction(doc, "删除孔洞");
            try
            {
                transaction.Start();
                // All deletions share one transaction, so if deleting any instance throws, the
                // whole batch is rolled back and none of the listed instances is removed.
                foreach (FamilyInstance fi in fiList)
                {
                    doc.DeleteElement(fi);
                }

                transaction.Commit();
            }
            catch
            {
                transaction.RollBack();
            }
        }

        public static void AddTag(UIApplication uiApp, BindingList<DbOpeningBase> opiningList)
        {
            foreach (var opening in opiningList)
            {
                // An exception from one opening stops the loop and propagates to the caller, which
                // catches it.
                opening.AddOpeningTag(uiApp, TagStyle.PositionAndSize);
            }
        }

        public static void ChangeTag(UIApplication uiapp, DbOpeningBase opining)
        {
            opining.UpdateTag(uiapp, TagStyle.PositionAndSize);
        }

        public static void Regenerate(UIDocument uiDoc)
        {
            Transaction transaction = new Transaction(uiDoc.Document, "重生成");
            // Start sits outside the try, so a failure to start propagates to the caller instead
            // of reaching RollBack.
            transaction.Start();
            try
            {
                uiDoc.Document.Regenerate();
                transaction.Commit();
            }
            catch
            {
                transaction.RollBack();
            }
        }
    }
}
