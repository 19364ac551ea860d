/*
 * Decides which elements a user may pick for automatic pipe routing, with the 选择放水点 flag switching
 * between two sets. With the flag set, three kinds pass: pipe accessories whose family or type
 * name contains Setting.发送_水暖_RiserCommon, plumbing fixtures that have a connector manager, and
 * sanitary pipes that are not risers. With it cleared, any plumbing fixture passes, and so do
 * non-riser dry or wet fire-protection pipes.
 */
using System;
using WelviVio.Revit;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;

namespace WelviVio.Revit
{
    /// <summary>
    /// 用于自动生成管路的CommonPipeSelectFilter
    /// </summary>
    public class AutoDesignCommonPipe : ISelectionFilter
    {

        /// <summary>
        /// Set by the constructor: true selects the sanitary set, false the fire-protection set.
        /// </summary>
        private bool 选择放水点 = true;

        public AutoDesignCommonPipe(bool beDraining)
        {
            选择放水点 = beDraining;
        }
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                FamilyInstance fi = elem as FamilyInstance;
                BuiltInCategory cate = (BuiltInCategory)elem.Category.Id.IntegerValue;
                //如果是管道附件
                if (cate == BuiltInCategory.OST_PipeAccessory)
                {
                    if (fi.Symbol.Family.Name.Contains(Setting.发送_水暖_RiserCommon) 
                        || fi.Symbol.Name.Contains(Setting.发送_水暖_RiserCommon))
                    {
                        // A matching accessory is accepted only when the flag is set; otherwise
                        // control falls through and ends at return false.
                        if (选择放水点)
                            return true;
                    }
                }
                //如果是卫浴装置
                if (cate == BuiltInCategory.OST_PlumbingFixtures)
                {
                    // With the flag cleared any plumbing fixture passes; with it set the fixture
                    // also needs a non-null connector manager.
                    if (选择放水点)
                    {
                        if (fi.MEPModel.ConnectorManager != null)
                            return true;

                    }
                    else return true;
                }
            }
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                // Risers, as judged by BradaDor.isRiserPipe, are excluded in both modes; the
                // system type comes from the start connector that HYPiping exposes.
                if (!BradaDor.isRiserPipe(pipe))
                {
                    var pip = new HYPiping<Pipe>(pipe);
                    var sys = pip.StartConnector.Connector.PipeSystemType;
                    if (选择放水点 && sys == PipeSystemType.Sanitary)
                        return true;
                    if (!选择放水点 && (sys == PipeSystemType.FireProtectDry || sys == PipeSystemType.FireProtectWet))
                        return true;

                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
