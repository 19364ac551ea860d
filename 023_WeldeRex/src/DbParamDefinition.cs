/*
 * Describes a family parameter whose System.ComponentModel attributes control how a property-grid
 * editor shows, hides or locks each field. The name and the definition type are fixed at
 * construction, and the other properties keep their defaults until they are assigned. Equality and
 * hashing compare names case-insensitively, and ParamDefinitionComp sorts definitions by Order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    [DefaultProperty ("Parameter")]
    public class DbParamDefinition
    {
        /// <summary>
        /// The definition type decides IsInstance: only InstanceParam counts as an instance
        /// parameter.
        /// </summary>
        private ParamDefinitionType mParamDefinitionType;

        [Browsable(false)]
        public ParamDefinitionType ParamDefinitionType
        {
            get { return mParamDefinitionType; }
            set { mParamDefinitionType = value; }
        }

        /// <summary>
        /// The name can only be set by the constructor. Equals, GetHashCode and ToString all rely
        /// on it, and DbFamilySymbol uses it to find the parameter on a duplicated type.
        /// </summary>
        protected string mName;
        [Category("属性"), Description("参数名称"),DisplayName("名称")]
        public string Name
        {
            get { return mName; }
        }

        protected string mCustomName;
        [Category("属性"),DisplayName("别名"),Description("参数别名")]
        public string CustomName 
        {
            get { return mCustomName; }
            set { mCustomName = value; }
        }

        /// <summary>
        /// DbFamilySymbol passes this value to UnitConvertC.ImperialDutRatio to scale double
        /// values. It stays DUT_UNDEFINED unless a caller sets it.
        /// </summary>
        protected Autodesk.Revit.DB.DisplayUnitType displayUnitType = DisplayUnitType.DUT_UNDEFINED;
        [DisplayName("显示单位"),Description("参数显示单位-DisplayUnitType"),Category("属性"),ReadOnly(true)]
        public Autodesk.Revit.DB.DisplayUnitType DisplayUnitType
        {
            get { return displayUnitType; }
            set { displayUnitType = value; }
        }

        protected Autodesk.Revit.DB.ParameterType parameterType = Autodesk.Revit.DB.ParameterType.Text;
        [ReadOnly(true),DisplayName("类型"),Category("属性"),Description("参数类型-ParameterType")]
        public Autodesk.Revit.DB.ParameterType ParameterType
        {
            get { return parameterType; }
            set { parameterType = value; }
        }

        protected bool isInstance;
        [ReadOnly(true), Category("属性"), DisplayName("实例属性"),Description("是否实例属性")]
        public bool IsInstance
        {
            get
            {
                // Only InstanceParam yields true; every other definition type yields false.
                if (mParamDefinitionType == ParamDefinitionType.InstanceParam)
                    return true;

                return false;
            }           
        }

        protected string mUunit;
        [DisplayName("单位"), Description("参数单位"), Category("属性")]
        public string Unit
        {
            get { return mUunit; }
            set { mUunit = value; }
        }

        protected Autodesk.Revit.DB.StorageType mStorageType;
        [Browsable(false)]
        public Autodesk.Revit.DB.StorageType StorageType
        {
            get { return mStorageType; }
            set { mStorageType = value; }
        }

        protected string mDescription;
        [Category("属性"), Description("参数描述"), DisplayName("描述")]
        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        private Autodesk.Revit.DB.BuiltInParameterGroup builtInParameterGroup = Autodesk.Revit.DB.BuiltInParameterGroup.INVALID;
        [Category("属性"), ReadOnly(true),DisplayName("分组"), Description("参数分组-BuiltInParameterGroup")]
        public Autodesk.Revit.DB.BuiltInParameterGroup BuiltInParameterGroup
        {
            get { return builtInParameterGroup; }
            set { builtInParameterGroup = value; }
        }

        public bool mLimit;
        [Browsable(false)]
        public bool Limit
        {
            get { return mLimit; }
            set { mLimit = value; }
        }

        /// <summary>
        /// Defaults to 0. It can be changed only through SetOrder, and ParamDefinitionComp reads it
        /// to sort definitions.
        /// </summary>
        public int mOrder;
        [Browsable(false)]
        public int Order
        {
            get { return mOrder; }
        }

        public void SetOrder(int value)
        {
            mOrder = value;
        }

        /// <summary>
        /// Only the name and the definition type are required here. DisplayUnitType, StorageType,
        /// Unit and the other settable properties keep their field defaults until they are
        /// assigned.
        /// </summary>
        public DbParamDefinition(string pName, Autodesk.Revit.DB.ParameterType pType, ParamDefinitionType pDefinitionType, Autodesk.Revit.DB.BuiltInParameterGroup parameterGroup)
        {
            this.mName = pName;

            this.parameterType = Autodesk.Revit.DB.ParameterType.Invalid;

            try
            {
                this.parameterType = pType;
            }
            catch
            {
            }

            this.builtInParameterGroup = Autodesk.Revit.DB.BuiltInParameterGroup.INVALID;

            try
            {
                this.builtInParameterGroup = parameterGroup;
            }
            catch
            {
            }

            this.mParamDefinitionType = pDefinitionType;
        }

        public override string ToString()
        {
            return this.mName;
        }

        /// <summary>
        /// Two definitions are equal when their names match after upper-casing, so "Width" equals
        /// "WIDTH". A null argument or an object of any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DbParamDefinition tmpDbParamDefinition = obj as DbParamDefinition;

            if (tmpDbParamDefinition != null)
            {
                if (this.mName.ToUpper() == tmpDbParamDefinition.mName.ToUpper())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The hash uses the upper-cased name, so definitions equal under case-insensitive
        /// Equals hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Name.ToUpper().GetHashCode();
        }

    }

    public class ParamDefinitionComp : IComparer<DbParamDefinition>
    {
        public ParamDefinitionComp()
        {

        }


        /// <summary>
        /// Sorts definitions in ascending Order: a definition with Order 2 sorts before one with
        /// Order 5. Equal orders compare as 0, and List.Sort does not keep the original order of
        /// such entries.
        /// </summary>
        public int Compare(DbParamDefinition x, DbParamDefinition y)
        {
            return x.Order.CompareTo(y.Order);
        }
    }
}
