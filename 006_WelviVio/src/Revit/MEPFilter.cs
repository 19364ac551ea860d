/*
 * Selection filters that each decide through AllowElement whether an element can be picked, while
 * every AllowReference returns false. They test element type (Pipe, Duct, Conduit, CableTray, or
 * FamilyInstance of a given built-in category), system name, slope, or the two end points of the
 * location curve. Vertical and horizontal checks compare end-point coordinates against small fixed
 * tolerances, except where riser status comes from BradaDor.isRiserPipe. State comes only from
 * constructor arguments or a settable id list, and AllowElement reads it but never changes it.
 */
using System;
using System.Collections.Generic;
using WelviVio.Revit;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;

namespace WelviVio.Revit
{
    /// <summary>
    /// 用于改变图层的过滤器
    /// </summary>
    public class LayerBrushFilter : ISelectionFilter
    {
        //刷子元素
        private Element baseEle;
        /// <summary>
        /// The brush element is kept so AllowElement can exclude it; with a null element nothing
        /// passes.
        /// </summary>
        public LayerBrushFilter(Element element)
        {
            baseEle = element;
        }

        public bool AllowElement(Element elem)
        {
            if (baseEle == null) return false;
            // Every element other than the brush itself passes, whatever its category.
            if (elem.Id == baseEle.Id) return false;
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 用于选择系统名称相同的管线
    /// </summary>
    public class PipeFilterBySystemName : ISelectionFilter
    {
        /// <summary>
        /// Starts as an empty string but is always replaced by the constructor argument.
        /// </summary>
        private string _systemName = "";
        public PipeFilterBySystemName(string systemName)
        {
            _systemName = systemName;
        }
        /// <summary>
        /// Pipes match on their own system name, and family instances match only when they are pipe
        /// accessories or fittings with the same name. The comparison uses string Equals, so it is
        /// exact and case-sensitive.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                Pipe p = elem as Pipe;
                if (p == null) return false;
                if (p.GetSystemName().Equals(_systemName)) return true;
            }
            if (elem is FamilyInstance)
            {
                var bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                // Any other family-instance category is rejected before its system name is read.
                if (!(bic == BuiltInCategory.OST_PipeAccessory || bic == BuiltInCategory.OST_PipeFitting))
                    return false;

                if ((elem as FamilyInstance).GetSystemName().Equals(_systemName)) return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 用于选择系统名称相同的管线
    /// </summary>
    public class DuctFilterBySystemName : ISelectionFilter
    {
        private string _systemName = "";
        public DuctFilterBySystemName(string systemName)
        {
            _systemName = systemName;
        }
        /// <summary>
        /// Mirrors PipeFilterBySystemName for ducts, with duct accessories and duct fittings as the
        /// only family instances considered.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                Duct p = elem as Duct;
                if (p == null) return false;
                if (p.GetSystemName().Equals(_systemName)) return true;
            }
            if (elem is FamilyInstance)
            {
                var bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (!(bic == BuiltInCategory.OST_DuctAccessory || bic == BuiltInCategory.OST_DuctFitting))
                    return false;

                if ((elem as FamilyInstance).GetSystemName().Equals(_systemName)) return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 管道或者风管
    /// </summary>
    public class PipeOrDuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // The as-casts give null for other types, so only Pipe or Duct elements pass; fittings
            // and accessories are family instances and fail.
            if ((elem as Pipe) != null || (elem as Duct) != null) return true;
            else return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 管道
    /// </summary>
    public class PipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if ((elem as Pipe) != null) return true;
            else return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 无坡度管道
    /// </summary>
    public class PipeNoSlopeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if ((elem as Pipe) != null)
            {
                var pipe = elem as Pipe;
                // The slope is compared against a small threshold rather than exactly zero, so a
                // pipe counts as flat when its slope parameter is below 0.0000001.
                if (pipe.GetParameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble() < 0.0000001) return true; //无坡度判断
                else return false;
            }
            else return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 管道、风管、线管或桥架
    /// </summary>
    public class LinePipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        { return elem as Pipe != null || elem as Duct != null || elem as Conduit != null || elem as CableTray != null; }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 选取立管过滤器
    /// </summary>
    public class RiserPipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                Pipe tmpPipe = elem as Pipe;
                // A pipe is a riser when its two end points differ by less than 0.0001 in both X
                // and Y, so only Z varies. For example, (1,2,0) to (1,2,10) passes, but
                // (1,2.001,0) to (1,2,10) fails because dy is 0.001.
                double dx = ((tmpPipe.Location as LocationCurve).Curve.GetHYEndPoint(0).X - (tmpPipe.Location as LocationCurve).Curve.GetHYEndPoint(1).X);
                double dy = ((tmpPipe.Location as LocationCurve).Curve.GetHYEndPoint(0).Y - (tmpPipe.Location as LocationCurve).Curve.GetHYEndPoint(1).Y);
                if (System.Math.Abs(dx) < 0.0001 && System.Math.Abs(dy) < 0.0001) return true; //坐标完全的立管
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 水平管道过滤器
    /// </summary>
    public class HoriPipeFilter : ISelectionFilter
    {

        public bool AllowElement(Element elem)
        {
            //定管道，不是立管
            if (elem is Pipe && !BradaDor.isRiserPipe(elem as Pipe)) return true;
            else return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 选取立管过滤器
    /// </summary>
    public class RiserDuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                // Same X/Y end-point test as RiserPipeFilter, applied to the duct's location
                // curve.
                LocationCurve lc = (elem as Duct).Location as LocationCurve;
                double dx = (lc.Curve.GetHYEndPoint(0).X - lc.Curve.GetHYEndPoint(1).X);
                double dy = ( lc.Curve.GetHYEndPoint(0).Y - lc.Curve.GetHYEndPoint(1).Y);
                if (System.Math.Abs(dx) < 0.0001 && System.Math.Abs(dy) < 0.0001) return true; //坐标完全的立管
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 风管过滤器
    /// </summary>
    public class DuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Duct; //选择风管
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class SpecificDuctFilter : ISelectionFilter
    {
        /// <summary>
        /// The caller fills this list before selection; a null or empty list rejects every element.
        /// </summary>
        public List<ElementId> ElementIdList { get; set; }
        public bool AllowElement(Element elem)
        {
            if (!(elem is Duct))
                return false;
            if (this.ElementIdList == null || ElementIdList.Count < 1)
                return false;
            foreach (var eId in this.ElementIdList)
            {
                // Ids are compared through IntegerValue, so a duct passes when its id equals any
                // listed id.
                if (eId.IntegerValue == elem.Id.IntegerValue)
                    return true;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class HorizonDuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                LocationCurve lc = (elem as Duct).Location as LocationCurve;
                // A duct counts as horizontal when its end points differ in Z by less than
                // 0.0032808398950131233. X and Y are not checked, so a sloped duct within that
                // rise also passes.
                if (Math.Abs(lc.Curve.GetHYEndPoint(0).Z - lc.Curve.GetHYEndPoint(1).Z) < 0.0032808398950131233) return true; //选择水平风管
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    //非立管风管
    public class NRDuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                LocationCurve lc = (elem as Duct).Location as LocationCurve;
                // The inverse of RiserDuctFilter: a duct passes unless both its X and Y end-point
                // differences are under 0.0001, so horizontal and sloped ducts both pass.
                double dx = (lc.Curve.GetHYEndPoint(0).X - lc.Curve.GetHYEndPoint(1).X);
                double dy = (lc.Curve.GetHYEndPoint(0).Y - lc.Curve.GetHYEndPoint(1).Y);
                if (System.Math.Abs(dx) < 0.0001 && System.Math.Abs(dy) < 0.0001) return false; 
                return true;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 风口过滤器
    /// </summary>
    public class DuctTerminalFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // The category is compared by its integer id against OST_DuctTerminal, so other family
            // instances, such as duct accessories, are rejected.
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                return true;
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class DuctAndTerminalFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Any duct passes regardless of orientation, as do duct-terminal family instances.
            if (elem is Duct)
                return true;
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                return true;
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    //过滤出所有的矩形风口和风管
    public class RectDuctAndTerminalsFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                var duct = elem as Duct;
                var hyp = new HYPiping<Duct>(duct);
                var lc = duct.Location as LocationCurve;
                // A duct passes only if two things hold. Its Z difference must be under twice the
                // tolerance used by HorizonDuctFilter, and its start connector's shape name from
                // BradaDor.GetConnectorSharpName must be "FL_Rect". A horizontal round duct is
                // therefore rejected.
                if (System.Math.Abs(lc.Curve.GetEndPoint(0).Z - lc.Curve.GetEndPoint(1).Z) < 0.0032808398950131233*2
                && BradaDor.GetConnectorSharpName(hyp.StartConnector.Connector) == "FL_Rect")
                {
                    return true;
                }
            }
            else if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
            {
                var fs = elem as FamilyInstance;
                // A terminal qualifies when its HVAC connector shape name is "FL_Rect"; the string must
                // match the name returned by GetConnectorSharpName.
                if (BradaDor.GetConnectorSharpName(BradaDor.GetElementConnector(Domain.DomainHvac, fs)) == "FL_Rect") return true;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 水平风管和风口
    /// </summary>
    public class HorizonDuctAndTerminalFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                LocationCurve lc = (elem as Duct).Location as LocationCurve;
                // Uses the doubled Z tolerance of RectDuctAndTerminalsFilter rather than
                // HorizonDuctFilter's single one; terminals pass with no geometry or shape check.
                if (Math.Abs(lc.Curve.GetEndPoint(0).Z - lc.Curve.GetEndPoint(1).Z) < 0.0032808398950131233*2) return true; //选择水平风管
            }
            else if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
                return true;
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// 风管过滤器 选取人防风管用
    /// </summary>
    public class GivenDuctFilter : ISelectionFilter
    {
        private Duct _givenDuct;
        public GivenDuctFilter(Duct duct)
        {
            this._givenDuct = duct;
        }
        public bool AllowElement(Element elem)
        {
            // Passes only the duct whose id equals that of the duct given to the constructor,
            // which limits selection to that single element.
            return elem is Duct && elem.Id == _givenDuct.Id; //选择风管
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
