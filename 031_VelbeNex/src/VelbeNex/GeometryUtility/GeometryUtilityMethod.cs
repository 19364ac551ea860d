/*
 * Collects every solid with positive volume from a Revit geometry element, recursing into nested
 * geometry instances so that solids inside symbol geometry are returned as well.
 */
using Autodesk.Revit.DB;
using ZalreNor.Math;
using System.Collections.Generic;

namespace VelbeNex.GeometryUtility
{
    public static class GeometryUtilityMethod
    {
        #region Public Methods

        /// <summary>
        /// Returns a new list, which is empty when inputValue is null. A given useTransform is
        /// applied once at the top level. Nested instances are expanded through their own
        /// transforms.
        /// </summary>
        public static List<Solid> GetAllSolid(GeometryElement inputValue, Transform useTransform = null)
        {
            #region 变量

            List<Solid> lstResult = new List<Solid>();

            #endregion 变量

            #region 获取几何体

            if (null != inputValue)
            {
                GeometryElement inputValue2 = inputValue;
                if (null != useTransform)
                {
                    inputValue2 = inputValue2.GetTransformed(useTransform);
                }

                foreach (GeometryObject gObject in inputValue2)
                {
                    if (null == gObject)
                    {
                        continue;
                    }

                    // Solid
                    if (null != (gObject as Solid)
                        && (gObject as Solid).Volume.GreaterThan(0))
                    {
                        // Zero-volume solids fail the GreaterThan(0) test above and are left out.
                        lstResult.Add(gObject as Solid);
                    }

                    // Geometry Instance
                    if (gObject is GeometryInstance)
                    {
                        // Recurses into the symbol geometry transformed by the instance's own
                        // Transform, so nested solids come out in the coordinates of the geometry
                        // being walked.
                        lstResult.AddRange(GetAllSolid((gObject as GeometryInstance).GetSymbolGeometry(
                            (gObject as GeometryInstance).Transform)));
                    }
                }
            }

            #endregion 获取几何体

            return lstResult;
        }

        #endregion Public Methods
    }
}
