/*
 * Base for opening services: holds the searched documents and the owner window; its
 * CollectOpenings adds nothing and reports success unless overridden.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZalreNor.WinForm;
using SeltaZo.DbOpening;
using BraleTec.Public;

namespace OpeningCore
{
    class OpeningServiceBase
    {
        protected WindowHandle ParentWindow;
        /// <summary>
        /// 存储的链接文档
        /// </summary>
        protected List<Document> Documents;

        protected OpeningServiceBase(ref List<Document> docs, WindowHandle uiHandle)
        {
            // Keeps the caller's list object itself, not a copy.
            Documents = docs;
            ParentWindow = uiHandle;
        }

        public virtual bool CollectOpenings(MEPData sdata, ref LinkedList<DbOpeningBase> resultData, Document doc)
        {
            return true;
        }
    }
}
