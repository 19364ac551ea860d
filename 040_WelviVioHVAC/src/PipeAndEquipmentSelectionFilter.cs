/*
 * Seven Revit selection filters that limit what a user can pick interactively. Each filter's
 * AllowElement tests the candidate's runtime type and its built-in category id. Every
 * AllowReference returns false, so only whole elements are offered, never references to their
 * faces, edges or points. Apart from IdSelectionFilter, which takes an id when it is built, the
 * filters hold no state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Events;

namespace WelviVio.HVAC
{
    #region 7个过滤器

    /// <summary>
    /// 选择管道和设备的过滤器
    /// </summary>
    public class PipeAndEquipmentSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // A pipe passes on its type alone. A family instance passes only when its category id
            // equals the mechanical equipment category.
            if (elem is Pipe)
                return true;
            else if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false rejects every sub-element reference, so this filter admits only
            // whole elements.
            return false;
        }
    }

    /// <summary>
    /// 选择设备的过滤器
    /// </summary>
    public class EquipmentSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // The family-instance test comes first and short-circuits, so Category is read only
            // for family instances.
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 选择喷口族的过滤器
    /// </summary>
    public class NozzleSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // All three tests must hold: a family instance, in the duct terminal category, whose
            // family name contains "Nozzle". String.Contains compares ordinally, so "nozzle" in
            // lower case does not match.
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal &&
                (elem as FamilyInstance).Symbol.Family.Name.Contains("Nozzle"))
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 选择管道和管道卫浴装置的过滤器
    /// </summary>
    public class PipeAndFixturesSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // A pipe passes on its type alone, as in the pipe-and-equipment filter, but here the
            // second branch admits plumbing fixtures instead of mechanical equipment.
            if (elem is Pipe)
                return true;
            else if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PlumbingFixtures)
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 选择管道卫浴装置的过滤器
    /// </summary>
    public class FixturesSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // A pipe is rejected here, since the only accepted element is a family instance in the
            // plumbing fixtures category.
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PlumbingFixtures)
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    /// <summary>
    /// 选择管道和带管道连接件的设备的过滤器
    /// </summary>
    public class PipeAndFireHydrantSelectionFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // Pipes are accepted at once, before any connector lookup.
            if (elem is Pipe)
                return true;
            else if (elem is FamilyInstance)
            {
                //过滤掉不能连接的构件
                var conn = BradaDor.GetElementConnector(Domain.DomainPiping, elem);
                // A null result from BradaDor.GetElementConnector for the piping domain rejects
                // the instance before its category is checked.
                if (conn == null)
                    return false;

                // A family instance that has a piping connector is still rejected unless it is
                // mechanical equipment; it then falls through to the final false.
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                    return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class IdSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Starts at -1 and is overwritten by the constructor with the supplied element id.
        /// </summary>
        int _id = -1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdSelectionFilter(int elemId)
        {
            _id = elemId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // Accepts any element. The stored id plays no part in this decision.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            // As in the other filters, sub-element references are never allowed.
            return false;
        }
    }
    #endregion
}
