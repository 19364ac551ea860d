/*
 * Geometry and Win32 helpers for jigs. They split packed integers into 16-bit halves and flatten a
 * cursor point onto the active view plane. They also snap that point to lines through an origin,
 * measure angles, convert screen and client coordinates, and compute a model-per-pixel scale. The
 * projection helpers first call PointToPlane with the view direction as normal, then project onto
 * an unbounded line through the origin.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using Win32Interop;
using Point = System.Drawing.Point;

namespace TelviNex
{
	/// <summary>
	/// JigFuncs
	/// </summary>
	public class JigFuncs
	{
		/// <summary>
		/// 返回低16位
		/// </summary>
		public static short LOWORD(int value)
		{
			// The mask keeps bits 0–15, and the cast makes them signed; for example, 0x0001FFFF
			// gives -1.
			return (short)(value & 0xFFFF);
		}

		/// <summary>
		/// 返回高16位
		/// </summary>
		public static short HIWORD(int value)
		{
			// The shift is arithmetic, so the sign is kept; for example, 0xFFFF0000 (-65536) gives
			// -1.
			return (short)(value >> 16);
		}

		/// <summary>
		/// 将点投影到当前视图平面上
		/// </summary>
		public static XYZ GetProjectPoint(UIDocument UIDoc, XYZ ptUser, XYZ ptOrigin, double dLineAngle)
		{
			View view = UIDoc.ActiveView;
			// The view's right direction is rotated about the view direction by dLineAngle
			// radians; an angle of 0 leaves it as the right direction.
			Transform transform = Transform.CreateRotation(view.ViewDirection, dLineAngle);
			XYZ direction = transform.OfVector(view.RightDirection);
			Line line = Line.CreateUnbound(ptOrigin, direction);
			XYZ ptUser3 = PointToPlane(ptOrigin, view.ViewDirection, ptUser);
			return line.Project(ptUser3).XYZPoint;
		}

		/// <summary>
		/// 获得正交点
		/// </summary>
		public static XYZ GetOrthoPoint(UIDocument UIDoc, XYZ ptUser, XYZ ptOrigin)
		{
			View view = UIDoc.ActiveView;
			Line line = Line.CreateUnbound(ptOrigin, view.RightDirection);
			Line line2 = Line.CreateUnbound(ptOrigin, view.UpDirection);
			XYZ ptUser3 = PointToPlane(ptOrigin, view.ViewDirection, ptUser);
			XYZ xYZ = line.Project(ptUser3).XYZPoint;
			XYZ xYZ2 = line2.Project(ptUser3).XYZPoint;
			// Whichever of the horizontal and vertical projections is closer to the flattened
			// point wins; on a tie the vertical one is returned.
			if (ptUser3.DistanceTo(xYZ) < ptUser3.DistanceTo(xYZ2))
			{
				return xYZ;
			}
			return xYZ2;
		}

		/// <summary>
		/// 获得正交点,在4个方向，返回MousePoint在最近的那个
		/// </summary>
		public static XYZ GetAxisPoint(UIDocument UIDoc, XYZ ptUser, XYZ ptOrigin)
		{
			XYZ ptMouse = PointToPlane(ptOrigin, UIDoc.ActiveView.ViewDirection, ptUser);
			// A cursor this close to the origin gives no direction, so null is returned.
			if (ptMouse.DistanceTo(ptOrigin) < 0.0032808398950131233)
			{
				return null;
			}
			View activeView = UIDoc.ActiveView;
			Line line = Line.CreateUnbound(ptOrigin, activeView.RightDirection);
			XYZ xYZ = line.Project(ptMouse).XYZPoint;
			// The cursor snaps to a line only when its projection lies more than 0.1 from the
			// origin and within one degree (π/180) of the cursor's direction. Because each line is
			// unbounded, one test covers both opposite directions.
			if (xYZ.DistanceTo(ptOrigin) > 0.1 && Get3PtAngle(xYZ, ptOrigin, ptMouse) < Math.PI / 180.0)
			{
				return xYZ;
			}
			line = Line.CreateUnbound(ptOrigin, activeView.UpDirection);
			xYZ = line.Project(ptMouse).XYZPoint;
			if (xYZ.DistanceTo(ptOrigin) > 0.1 && Get3PtAngle(xYZ, ptOrigin, ptMouse) < Math.PI / 180.0)
			{
				return xYZ;
			}
			// The right and up directions rotated by 45° add the diagonals, so the four tests
			// cover eight directions. They are checked in order, and the first match wins.
			Transform transform = Transform.CreateRotation(activeView.ViewDirection, 45.0 * Math.PI / 180.0);
			XYZ direction = transform.OfVector(activeView.RightDirection);
			line = Line.CreateUnbound(ptOrigin, direction);
			xYZ = line.Project(ptMouse).XYZPoint;
			if (xYZ.DistanceTo(ptOrigin) > 0.1 && Get3PtAngle(xYZ, ptOrigin, ptMouse) < Math.PI / 180.0)
			{
				return xYZ;
			}
			direction = transform.OfVector(activeView.UpDirection);
			line = Line.CreateUnbound(ptOrigin, direction);
			xYZ = line.Project(ptMouse).XYZPoint;
			if (xYZ.DistanceTo(ptOrigin) > 0.1 && Get3PtAngle(xYZ, ptOrigin, ptMouse) < Math.PI / 180.0)
			{
				return xYZ;
			}
			return null;
		}

		/// <summary>
		/// 计算三点之间的夹角
		/// </summary>
		public static double Get3PtAngle(XYZ pt1, XYZ ptOrigin, XYZ pt2)
		{
			XYZ xYZ = pt1 - ptOrigin;
			XYZ xYZ2 = pt2 - ptOrigin;
			// The result is the angle at ptOrigin between the two rays, from 0 to π.
			return xYZ.AngleTo(xYZ2);
		}

		/// <summary>
		/// 屏幕坐标转客户端坐标函数
		/// </summary>
		public static bool Screen2Client(IntPtr hWnd, ref Point pt)
		{
			return NativeMethods.ScreenToClient(hWnd, ref pt);
		}

		/// <summary>
		/// 客户端坐标转屏幕坐标函数
		/// </summary>
		public static bool Client2Screen(IntPtr hWnd, ref Point pt)
		{
			return NativeMethods.ClientToScreen(hWnd, ref pt);
		}

		/// <summary>
		/// 计算Revit与屏幕之间的缩放比例
		/// </summary>
		public static double RevitToScreenScale(UIView uiView, View view)
		{
			IList<XYZ> list = uiView.GetZoomCorners();
			XYZ xYZ = list[0];
			XYZ xYZ2 = list[1];
			Transform transform = view.CropBox.Transform;
			Transform inverse = transform.Inverse;
			xYZ = inverse.OfPoint(xYZ);
			xYZ2 = inverse.OfPoint(xYZ2);
			int revitupleft_X = 0;
			int revitupleft_Y = 0;
			int revitbottomright_X = 0;
			int revitbottomright_Y = 0;
			RevitViewExtension.GetRevitWndRectangle(uiView, ref revitupleft_X, ref revitupleft_Y, ref revitbottomright_X, ref revitbottomright_Y);
			// The zoom corners are put into crop-box coordinates, and their height is divided by
			// the window's pixel height; for example, 50 units over 1000 px gives 0.05 per pixel.
			return (xYZ2.Y - xYZ.Y) / (double)(revitbottomright_Y - revitupleft_Y);
		}

		/// <summary>
		/// 将客户点转换到当前视图平面的点,视图方向作为法向量
		/// </summary>
		/// <param name="ptPlaneOrigin">视图平面上的点</param>
		/// <param name="vtPlane">当前视图方向</param>
		/// <param name="ptUser">客户点</param>
		public static XYZ PointToPlane(XYZ ptPlaneOrigin, XYZ vtPlane, XYZ ptUser)
		{
			// Projecting the plane origin onto the normal line through ptUser gives the point
			// where that line meets the plane.
			Line line = Line.CreateUnbound(ptUser, vtPlane);
			return line.Project(ptPlaneOrigin).XYZPoint;
		}
	}
}
