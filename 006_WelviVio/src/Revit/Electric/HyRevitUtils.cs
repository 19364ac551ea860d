/*
 * Wraps Revit electrical-wire creation so callers can pass plain points, connectors and lengths
 * instead of building the vertex list by hand. All three CreateWire overloads end in Wire.Create.
 * The IList overload forwards its input unchanged. The List overload first drops end vertices that
 * sit on a connector in plan. The direction overload builds a one- or two-point path from a start
 * point raised to the panel connector's height. Because C# prefers the more specific parameter
 * type, passing a List<XYZ> selects the trimming overload, while an argument typed as IList<XYZ>
 * skips trimming.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;

namespace WelviVio.Revit.Electric
{
    /// <summary>
    /// 电气布线辅助方法
    /// </summary>
    public class HyRevitUtils
    {
        /// <summary>
        /// 获取组合的对象集合
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static IList<ElementId> GetGroupMemberIds(Group group)
        {
            return group.GetMemberIds();
        }

        /// <summary>
        /// 根据顶点坐标创建导线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>
        /// <param name="wiringType"></param>
        /// <param name="vertexPoints"></param>
        /// <param name="startConnectorTo"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view, WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            // No trimming happens here, so every vertex, including any that coincides with a
            // connector, goes to Wire.Create as given.
            return Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints, startConnectorTo, endConnectorTo);
        }

        /// <summary>
        /// 根据顶点坐标创建导线，去掉与连接件位置重合的首尾点
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>
        /// <param name="wiringType"></param>
        /// <param name="vertexPoints"></param>
        /// <param name="startConnectorTo"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view, WiringType wiringType, List<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            // Stays null when the guard below returns early, so callers must check the result for
            // null.
            Wire resultWire = null;

            // With fewer than two vertices no wire is created and null is returned.
            if (vertexPoints.Count < 2) { return resultWire; }

            // Both ends are read before any removal, so each connector check below compares
            // against the original first and last vertices.
            XYZ firstPoint = vertexPoints[0];
            XYZ lastPoint = vertexPoints[vertexPoints.Count - 1];
            XYZ newPoint = null;

            if (startConnectorTo != null)
            {
                // Raising the vertex to the connector's height makes the comparison ignore Z. For
                // example, vertex (3,4,0) with connector origin (3,4,10) becomes (3,4,10), which
                // matches, so the vertex is dropped.
                XYZ newStartP = new XYZ(firstPoint.X, firstPoint.Y, startConnectorTo.Origin.Z);
                newPoint = new XYZ(lastPoint.X, lastPoint.Y, startConnectorTo.Origin.Z);

                if (newStartP.IsAlmostEqualTo(startConnectorTo.Origin))
                {
                    // Removes the point from the caller's own list, so the list passed in is
                    // changed after the call returns.
                    vertexPoints.Remove(firstPoint);
                }

                // The start connector is also tested against the last vertex, so a path drawn in
                // either direction is trimmed.
                if (newPoint.IsAlmostEqualTo(startConnectorTo.Origin))
                {
                    vertexPoints.Remove(lastPoint);
                }
            }

            // Applies the same plan-only test for the end connector, again against both original
            // ends.
            if (endConnectorTo != null)
            {
                XYZ newStartP = new XYZ(firstPoint.X, firstPoint.Y, endConnectorTo.Origin.Z);
                newPoint = new XYZ(lastPoint.X, lastPoint.Y, endConnectorTo.Origin.Z);

                if (newStartP.IsAlmostEqualTo(endConnectorTo.Origin))
                {
                    vertexPoints.Remove(firstPoint);
                }

                if (newPoint.IsAlmostEqualTo(endConnectorTo.Origin))
                {
                    vertexPoints.Remove(lastPoint);
                }
            }


            // The trimmed list and both connectors go to Wire.Create.
            resultWire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints, startConnectorTo, endConnectorTo);

            return resultWire;
        }

        /// <summary>
        /// 从连接件沿指定方向按长度创建导线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>
        /// <param name="wiringType"></param>
        /// <param name="start"></param>
        /// <param name="direction"></param>
        /// <param name="size"></param>
        /// <param name="panelConn"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view, WiringType wiringType, XYZ start, XYZ direction, double size, Connector panelConn, Connector endConnectorTo)
        {
            //起点和连接点在一个位置则不添加坐标，否则生成的管路路径会出现90度折角
            List<XYZ> wirePointList = new List<XYZ>();
            // The start is moved to the panel connector's height so the path stays level with that
            // connector.
            XYZ newStart = new XYZ(start.X, start.Y, panelConn.Origin.Z);
            // For example, start (0,0,5), connector Z 3, direction (1,0,0) and size 2 give
            // newStart (0,0,3) and newEnd (2,0,3). Direction is not normalised here, so its length
            // scales the run.
            XYZ newEnd = new XYZ(start.X, start.Y, panelConn.Origin.Z) + direction * size;
            // When the projected start lies on the panel connector, only newEnd is listed, leaving
            // one vertex between the two connectors.
            if (!newStart.IsAlmostEqualTo(panelConn.Origin))
            {
                wirePointList.Add(newStart);
            }
            wirePointList.Add(newEnd);

            return Wire.Create(document, wireType.Id, view.Id, wiringType, wirePointList, panelConn, endConnectorTo);
        }
    }
}
