using System;
using System.Drawing.Drawing2D;

namespace Gpc
{
    /// <summary> The clip operations, in the order of the native gpc_op. </summary>
    public enum ClipOp
    {
        Difference,
        Intersection,
        Xor,
        Union
    }

    /// <summary> Which contours of a polygon: the outer ones or the holes. </summary>
    public enum ContourType
    {
        Shell,
        Hole
    }

    /// <summary> How contours go into a GraphicsPath: as closed polygons or as open lines. </summary>
    public enum GraphicsPathType
    {
        Polygons,
        Lines
    }

    /// <summary> A point of a contour. </summary>
    public struct XPoint2D
    {
        public double X;

        public double Y;

        public XPoint2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary> One contour of a polygon: its vertices in order. </summary>
    public class XPoint2DList
    {
        public XPoint2D[] Vertex;
    }

    /// <summary> A polygon held in native memory. </summary>
    public interface IPolygon : IDisposable
    {
        IPolygon ClipPolygon(IPolygon clipPolygon, ClipOp op);

        ITristrip ClipTristrip(IPolygon clipPolygon, ClipOp op);

        ITristrip ToTristrip();

        IntPtr GetNativeHandle();

        int Count();

        GraphicsPath ToGraphicsPath(ContourType contourType, GraphicsPathType pathType);
    }

    /// <summary> A set of triangle strips held in native memory. </summary>
    public interface ITristrip : IDisposable
    {
    }

    /// <summary> Creates polygons on the side of the assembly that owns the native memory. </summary>
    public abstract class PolygonFactory
    {
        protected abstract IPolygon _Create();
    }
}
