/*
 * Holds floor pipe drawing settings, with defaults set by the constructor; MaxDistance returns the
 * largest spacing that the chosen style uses.
 */
using System;
using WelviVio.LIB;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
	public class DrawFloorPipeData
	{
		public FloorPipeStyle PipeStyle
		{
			get;
			set;
		}

		public double DisToWall
		{
			get;
			set;
		}

		public double DisA
		{
			get;
			set;
		}

		public double DisB
		{
			get;
			set;
		}

		public double DisC
		{
			get;
			set;
		}

		public double DisD
		{
			get;
			set;
		}

		public double DisRadius
		{
			get;
			set;
		}

		public double BoundLeftWidth
		{
			get;
			set;
		}

		public double BoundLeftDis
		{
			get;
			set;
		}

		public double BoundRightWidth
		{
			get;
			set;
		}

		public double BoundRightDis
		{
			get;
			set;
		}

		public string PipeMaterial
		{
			get;
			set;
		}

		public double PipeDN
		{
			get;
			set;
		}

		public GraphicsStyle InType
		{
			get;
			set;
		}

		public GraphicsStyle OutType
		{
			get;
			set;
		}

		public bool BDrawCenter
		{
			get;
			set;
		}

		/// <summary>
		/// The defaults pick style 1, so MaxDistance starts at 300; InType and OutType stay null
		/// and BDrawCenter stays false.
		/// </summary>
		public DrawFloorPipeData()
		{
			PipeStyle = (FloorPipeStyle)1;
			DisToWall = 100.0;
			DisA = 300.0;
			DisB = 300.0;
			DisC = 300.0;
			DisD = 300.0;
			DisRadius = 180.0;
			BoundLeftWidth = 1000.0;
			BoundLeftDis = 100.0;
			BoundRightWidth = 1000.0;
			BoundRightDis = 100.0;
			// The material name comes from the library's string lookup, run on each construction.
			PipeMaterial = WelviVio.LIB.生命之光.Query(868);
			PipeDN = 20.0;
		}

		/// <summary>
		/// Styles 0 and 4 compare all four distances, 1 and 3 only A and B, 2 returns A, and any
		/// other style gives 0; for example, style 3 with DisA 300 and DisB 450 gives 450.
		/// </summary>
		public double MaxDistance()
		{
			switch (PipeStyle)
			{
			case (FloorPipeStyle)0:
			case (FloorPipeStyle)4:
				return Math.Max(Math.Max(DisA, DisB), Math.Max(DisC, DisD));
			case (FloorPipeStyle)1:
			case (FloorPipeStyle)3:
				return Math.Max(DisA, DisB);
			case (FloorPipeStyle)2:
				return DisA;
			default:
				return 0.0;
			}
		}
	}
}
