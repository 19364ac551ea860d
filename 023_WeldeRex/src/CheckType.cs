/*
 * Declares two enums: a filter for checked, unchecked or all records, and the kinds a parameter
 * definition can be.
 */
using System.Data.Common;
using System.Windows.Forms;

namespace WeldeRex
{
    public enum CheckType
    {
        Checked,
        UnCheck,
        All,
        // The check 045's table tools name.
        LOAD_FROM_3D_SQLITE
    }

    public enum ParamDefinitionType
    {
        CustomParam,
        TypeParam,
        InstanceParam,
        CaregoryParam,
        ShareParam
    }

}
