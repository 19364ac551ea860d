/*
 * Contract that builds a corner's boundary curves and also hands back two points through out
 * parameters.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ValteNia
{
    public interface IMakeCornerCurves
    {
        List<Curve> GetCornerBoundryCurves(ThreeInputDataPacker input, out XYZ startPoint_Mid, out XYZ endPoint_Mind);
    }
}
