/*
 * Lets callers read or replace the curve an object holds.
 */
using Autodesk.Revit.DB;

namespace VelbeNex.CurveUtility.CurveGroupSuite
{
    /// <summary> 可取得（并替换）所持曲线的对象 </summary>
    public interface ICurveGeter
    {
        Curve UseCurve { get; set; }
    }
}
