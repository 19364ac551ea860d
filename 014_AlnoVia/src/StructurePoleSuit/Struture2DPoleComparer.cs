/*
 * Orders Structure2DPole objects for sorting around a fixed point. Each pole's angle seen from
 * that point is taken relative to a base angle. Ties in angle are broken by winding, and ties in
 * winding by radius. Compare returns only -1, 0 or 1.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace AlnoVia.StructurePoleSuit
{
    /// <summary>
    /// 比较器，用于按角度比较Structure2DPole。
    /// </summary>
    internal class Struture2DPoleComparer : IComparer<Structure2DPole>
    {
        private XYZ _ptCur;
        private double _baseAngle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Struture2DPoleComparer(XYZ ptCur, double ang)
        {
            _ptCur = ptCur;
            _baseAngle = ang;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(Structure2DPole x, Structure2DPole y)
        {
            var angle1 = 0.0;
            var angle2 = 0.0;

            // GetAngle fills each angle through ref, and each is passed with _baseAngle through
            // BetweenTheAngles, so both poles are compared against the same reference.
            x.GetAngle(_ptCur, ref angle1);
            angle1 = NorvaDor.Geometry.BetweenTheAngles(_baseAngle, angle1, true);
            y.GetAngle(_ptCur, ref angle2);
            angle2 = NorvaDor.Geometry.BetweenTheAngles(_baseAngle, angle2, true);

            if (NorvaDor.Geometry.IsEqual(angle1, angle2))
            {
                var wind1 = 0;
                var wind2 = 0;
                x.GetWinding(_ptCur, ref wind1);
                y.GetWinding(_ptCur, ref wind2);

                if (wind1 == wind2)
                {
                    if (NorvaDor.Geometry.IsEqual(x.Radius, y.Radius))
                        return 0;
                    // With winding -1 the larger radius comes first, otherwise the smaller: radii
                    // 2 and 5 at winding 1 give -1, so the radius-2 pole sorts first.
                    if (wind1 == -1)
                    {
                        if (x.Radius > y.Radius)
                            return -1;
                    }
                    else
                    {
                        if (x.Radius < y.Radius)
                            return -1;
                    }
                }
                else if (wind1 < wind2)
                    return -1;
            }
            else if (angle1 < angle2)
                return -1;

            // Equal poles, including x compared with itself, returned 0 above.
            return 1;
        }
    }
}
