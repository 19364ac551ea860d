/*
 * Wraps one HYComponent with a display name and a value; Save writes that value into the component
 * as resistance, coefficient or per-part coefficient, depending on its runtime type.
 */
using System;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;

namespace WelviVio.MEP
{
    public class HYTubeAttachment
    {
        public HYComponent Object
        {
            get;
            set;
        }
        public string ShowName
        {
            get;
            set;
        }
        public double Value
        {
            get;
            set;
        }
        public bool IsTerminal
        {
            get;
            set;
        }
        public int PartIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Checks run in the order terminal, accessory, fitting, each returning early. A null
        /// Object matches none of them and writes nothing. PartIndex is used only for fittings, and
        /// IsTerminal is never consulted.
        /// </summary>
        public void Save()
        {
            if (Object is HYTerminal)
            {
                (Object as HYTerminal).Resistance = Value;
                return;
            }
            if (Object is HYAccessory)
            {
                (Object as HYAccessory).Coefficient = Value;
                return;
            }
            if (Object is HYFitting)
                (Object as HYFitting).SetCoeffient(Value, PartIndex);
        }
    }
}
