/*
 * Captures the values a takeoff needs for one Revit MEP element. The constructor asks
 * MepMachiningDataCreator once for the tag type, full number, display text, system type, material,
 * spec and area, stores them, and read-only properties expose them. Prefix and number are split
 * from the full number only when it is non-empty. Category checks on the stored element classify
 * it as duct or pipe, and Desc is recomputed from the fitting's connector count on every read.
 */
using Autodesk.Revit.DB;
using System.Windows;

namespace WelviVio.HVAC.Prefab.MachiningCount
{
    public class MachiningData
    {
        MepTagType _MepTagType;


        Element _MepElement;


        /// <summary>
        /// Whole code string; when it is null or empty, _Prefix and _Number stay null.
        /// </summary>
        string _FullNumber;

        string _Prefix;
        string _Number;
        string _ShowText;


        string _SytemType;
        string _Material;
        string _Spec;
        double _Area;


        public MachiningData(Element elemMep)
        {
            _MepElement = elemMep;
            _MepTagType = MepMachiningDataCreator.getMepTagType(elemMep);
            _FullNumber = MepMachiningDataCreator.GetMachinFullNumber(elemMep);
            // Skips splitting an empty number, which leaves Prefix and Number null, and IsValid
            // then reports false.
            if (!string.IsNullOrEmpty(_FullNumber))
            {
                _Prefix = MepMachiningDataCreator.GetPrefix(_FullNumber);
                _Number = MepMachiningDataCreator.GetNumber(_FullNumber);
            }
            _ShowText = MepMachiningDataCreator.GetShowText(elemMep);

            _SytemType = MepMachiningDataCreator.GetMepSystemType(elemMep);
            _Material = MepMachiningDataCreator.GetMepMaterial(elemMep);
            _Spec = MepMachiningDataCreator.GetMepSpec(elemMep);
            _Area = MepMachiningDataCreator.GetMepArea(elemMep);
        }
        public string FullNumber
        {
            get { return _FullNumber; }
        }
        public string Prefix
        {
            get { return _Prefix; }
        }
        public string Number
        {
            get { return _Number; }
        }
        public string ShowText
        {
            get { return _ShowText; }
        }

        public MepTagType TagType
        {
            get { return _MepTagType; }
        }
        /// <summary>
        /// True only when the full number, number, prefix and display text are all non-empty.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(_FullNumber) || string.IsNullOrEmpty(_Number) || string.IsNullOrEmpty(_Prefix) || string.IsNullOrEmpty(_ShowText))
                    return false;
                else
                    return true;
            }
        }
        public string SytemType
        {
            get { return _SytemType; }
        }
        public string Material
        {
            get { return _Material; }
        }
        public string Spec
        {
            get { return _Spec; }
        }
        public double Area
        {
            get { return _Area; }
        }

        public Element MepElement
        {
            get { return _MepElement; }
        }

        /// <summary>
        /// Counts both straight duct segments and duct fittings. IsPipe does the same for pipes,
        /// and an element of any other category is neither.
        /// </summary>
        public bool IsDuct
        {
            get
            {
                if (_MepElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctCurves
                    || _MepElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
                    return true;
                else
                    return false;
            }
        }
        public bool IsPipe
        {
            get
            {
                if (_MepElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeCurves
                    || _MepElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Unlike the stored values, this is read from the element's connectors on every access.
        /// Only pipe or duct fittings that are a FamilyInstance get a label: 2 connectors give a
        /// straight label, 3 a tee and 4 a cross. Any other count, or any other element, gives an
        /// empty string.
        /// </summary>
        public string Desc
        {
            get
            {
                string strRes = string.Empty;
                if (_MepElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting
                    || _MepElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
                {
                    if (_MepElement is FamilyInstance)
                    {
                        FamilyInstance fmInst = _MepElement as FamilyInstance;
                        int iConnSize = fmInst.MEPModel.ConnectorManager.Connectors.Size;
                        if (iConnSize == 2)
                        {
                            strRes = "直通";
                        }
                        else if (iConnSize == 3)
                        {
                            strRes = "三通";
                        }
                        else if (iConnSize == 4)
                        {
                            strRes = "四通";
                        }
                    }
                }
                return strRes;
            }
        }
    }
}
