/*
 * Collects every face of the solids in an element's geometry, descending into instance geometry.
 * GetElementFaces reads the element's geometry for the active view with references computed. It
 * hands each geometry instance to GetFaces, which recurses into nested instances and appends solid
 * faces to the shared FaceArray. Objects other than solids and instances, such as curves or
 * meshes, are skipped.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Assist;
using Autodesk.Revit.UI;

namespace VelbeNex.ElementAssistUtility
{
    /// <summary>
    /// 元素辅助方法类
    /// </summary>
    public class ElementAssistMethod
    {
        /// <summary>
        /// 辅助方法 调用遍历Solid面时使用
        /// </summary>
        /// <param name="geoObject"></param>
        /// <param name="arFaces"></param>
        public static bool GetFaces(object geoObject, ref FaceArray arFaces)
        {
            // geoObject must be a GeometryInstance; its instance geometry is in model coordinates,
            // so the collected faces sit where the element is rather than in family space.
            List<GeometryObject> GeometryObjectArray = RevitVersionFuncs.GetGeometryObjectArray((geoObject as GeometryInstance).GetInstanceGeometry());
            foreach (GeometryObject objNext in GeometryObjectArray)
            {
                if (objNext is GeometryInstance)
                {
                    // Nested instances are traversed, then solids and instances listed after
                    // it at this level are still collected.
                    GetFaces(objNext, ref arFaces);
                }
                else if (objNext is Solid)
                {
                    Solid solidNext = objNext as Solid;
                    FaceArray faceArray = solidNext.Faces;
                    foreach (Face faceNext in faceArray)
                    {
                        arFaces.Append(faceNext);
                    }
                }
            }
            // Always returns true; results arrive only through arFaces.
            return true;
        }

        /// <summary>
        /// 获取元素的面，仅能获取Solid类型的面
        /// </summary>
        public static FaceArray GetElementFaces(UIApplication uiApp, Document doc, Element inputElement)
        {
            FaceArray result = new FaceArray();

            Autodesk.Revit.Creation.Application app = uiApp.Application.Create;
            ReferenceArray refArray = new ReferenceArray();
            Options opt = app.NewGeometryOptions();
            // References are computed so each returned face carries a Reference.
            opt.ComputeReferences = true;
            // Geometry is taken as shown in the active view, so that view's detail level and
            // visibility affect which solids appear.
            opt.View = doc.ActiveView;
            List<GeometryObject> geoElement = RevitVersionFuncs.GetGeometryObjectArray(inputElement.get_Geometry(opt));
            GeometryObject geoObj = null;
            for (int i = 0; i < geoElement.Count; ++i)
            {
                geoObj = geoElement[i];
                #region
                if (geoObj is GeometryInstance)
                {
                    // Faces from top-level instances and solids land in the same result array, in
                    // traversal order.
                    GetFaces(geoObj, ref result);
                }
                else if (geoObj is Solid)
                {
                    Solid solidNext = geoObj as Solid;
                    FaceArray arFaces = solidNext.Faces;
                    foreach (Face faceNext in arFaces)
                    {
                        result.Append(faceNext);
                    }
                }
                #endregion
            }
            return result;
        }
    }
}
