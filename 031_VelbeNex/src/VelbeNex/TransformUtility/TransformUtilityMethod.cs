/*
 * Applies Revit transforms to points and solids, and builds the transform that takes a planar
 * face's frame onto the XY plane. In both apply methods a null transform returns the input
 * unchanged. XYZUtilityMethod's projection and rotation helpers send their points through
 * TransformPoint.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Autodesk.Revit.DB;

namespace VelbeNex.TransformUtility
{
	public static class TransformUtilityMethod
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ TransformPoint(XYZ point, Transform transform)
		{
			XYZ result;
			if (transform == null)
			{
				result = point;
			}
			else
			{
				double x = point.X;
				double y = point.Y;
				double z = point.Z;
				XYZ basisX = transform.get_Basis(0);
				XYZ basisY = transform.get_Basis(1);
				XYZ basisZ = transform.get_Basis(2);
				XYZ origin = transform.Origin;
				// Each output coordinate is the point weighted by the three basis vectors, plus
				// the origin; with identity bases and origin (1,0,0), the point (2,3,4) maps to
				// (3,3,4).
				double x2 = x * basisX.X + y * basisY.X + z * basisZ.X + origin.X;
				double y2 = x * basisX.Y + y * basisY.Y + z * basisZ.Y + origin.Y;
				double z2 = x * basisX.Z + y * basisY.Z + z * basisZ.Z + origin.Z;
				result = new XYZ(x2, y2, z2);
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Solid TransformSolid(Solid input, Transform inputTransform)
		{
			Solid result;
			if (inputTransform == null)
			{
				result = input;
			}
			else
			{
				Type typeFromHandle = typeof(SolidUtils);
				// The SolidUtils method is found by this looked-up name and invoked statically;
				// any exception leaves the solid untransformed.
				string methodName = StringTable.StringLookup.GetString(796);
				Solid solid;
				try
				{
					solid = (Solid)typeFromHandle.InvokeMember(methodName, BindingFlags.InvokeMethod, null, null, new object[]
					{
						input,
						inputTransform
					});
				}
				catch (Exception)
				{
					solid = input;
				}
				result = solid;
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Transform CalculateTransformFromPlanarFaceToXoY(PlanarFace inputFace)
		{
			Transform transform = Transform.CreateTranslation(XYZ.Zero);
			transform.Origin = inputFace.Origin;
			transform.BasisX = inputFace.XVector;
			transform.BasisY = inputFace.YVector;
			// Z runs against the face normal. Taking the inverse makes the face origin map to
			// (0,0,0).
			transform.BasisZ = -inputFace.FaceNormal;
			return transform.Inverse;
		}
	}
}
