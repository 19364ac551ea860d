using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;

namespace  WelviVio.HVAC.PreviewCreateModel
{
    /// <summary>
    /// Extension methods that flatten an element's geometry into solids and edge curves.
    /// </summary>
    public static class GeometryObjectHelper
    {
        /// <summary>
        /// 提取三维视图里某个族的构件的所有边线（Curve），输出一个List<Curve>
        /// </summary>
        /// <param name="elem">传入需要提取边线的构件</param>
        /// <param name="options">指定提取方式的选项，如果为null，则使用默认选项</param>
        public static List<Curve> GetElemAllEdge(this Element elem, Options options = null)
        {
            List<Curve> liCurve = new List<Curve>();

            List<Solid> liSolid = elem.GetElemAllSolid(options);
            foreach (Solid solid in liSolid)
            {

                foreach (Edge edge in solid.Edges)
                {
                    Curve curve = edge.AsCurve();
                    // Edges of family instances are in family coordinates and need the instance's
                    // total transform to land in model coordinates; other elements are used as
                    // returned.
                    if (elem is FamilyInstance)
                    {
                        // 判断是否为FamilyInstance：如果是的话，则将边线曲线按实例的总变换进行转换
                        Curve curve2 = edge.AsCurve().CreateTransformed((elem as FamilyInstance).GetTotalTransform());
                        liCurve.Add(curve2);                        // 将转换后的curve添加进List<Curve>集合
                    }
                    else
                    {
                        liCurve.Add(curve);                         // 如果不是FamilyInstance，则直接将其添加进List<Curve>
                    }
                }
            }
            return liCurve;
        }

        /// <summary>
        /// 提取三维视图里某个族的构件的所有三维实体，输出一个List<Solid>
        /// </summary>
        /// <param name="elem">传入需要提取实体的构件</param>
        /// <param name="options">指定提取方式的选项，如果为null，则使用默认选项</param>
        public static List<Solid> GetElemAllSolid(this Element elem, Options options = null)
        {
            // 先调用GoElemAll，获取所有的GeometryObject实例对象，然后筛选出Solid实例对象，并转化为List<Solid>
            return elem.GoElemAll(options).OfType<Solid>().ToList();
        }

        /// <summary>
        /// 提取三维视图里某个族的构件的所有GeometryObject（几何对象），输出一个List<GeometryObject>
        /// </summary>
        /// <param name="e">传入需要提取几何对象的构件</param>
        /// <param name="o">指定提取方式的选项，如果为null，则使用默认选项</param>
        private static List<GeometryObject> GoElemAll(this Element e, Options o = null)
        {
            List<GeometryObject> l = new List<GeometryObject>();    // 创建一个空的列表用于存储获取到的几何对象

            // 如果未传入选项，则使用默认选项
            o = o ?? new Options();

            // 获取构件的几何对象，调用GoElem方法提取其中的几何对象
            e.get_Geometry(o).GoElem(ref l);

            return l;
        }

        /// <summary>
        /// 提取GeometryElement中的几何对象（GeometryObject）
        /// </summary>
        /// <param name="e">传入的几何元素</param>
        /// <param name="o">要获取的几何对象列表</param>
        private static void GoElem(this GeometryElement e, ref List<GeometryObject> o)
        {
            // get_Geometry can return null, for example for elements with no geometry under the
            // given options; this yields an empty list.
            if (e == null)
            {
                return;
            }
            //获取几何元素中GeometryObject的枚举器
            IEnumerator<GeometryObject> gemerator = e.GetEnumerator();
            while (gemerator.MoveNext())
            {
                //定义几何图形实例
                GeometryObject gemetryObj = gemerator.Current as GeometryObject;

                //族类型是GeometryInstance，递归此函数
                if (gemetryObj is GeometryInstance) //判断是否为几何图元实例
                {
                    (gemetryObj as GeometryInstance).SymbolGeometry.GoElem(ref o);//展开SymbolGeometry（几何图形对象）
                    // Continues with the next object, so geometry listed after it in the
                    // same element is also collected.
                    continue;
                }
                if (gemetryObj is GeometryElement)
                {
                    (gemetryObj as GeometryElement).GoElem(ref o);//递归
                    // Same as above for a nested geometry element.
                    continue;
                }
                //如果为实体，添加具有几何图形的实体
                if (gemetryObj is Solid)
                {
                    Solid gemeryObjSolid = gemetryObj as Solid;
                    //过滤无效实体数据集
                    if (!(gemeryObjSolid.Edges.Size == 0 || gemeryObjSolid.Faces.Size == 0))
                    {
                        o.Add(gemetryObj);
                        // Every usable solid at this level is kept; later solids are also
                        // collected.
                        continue;
                    }
                }
            }
        }
    }
}
