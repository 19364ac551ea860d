/*
 * Re-places wall-, ceiling- and surface-hosted family instances in a destination view by passing
 * each one to a ParasiticEntitiesCopier. The constructor fixes the view, the transform, a rotation
 * flag and a tolerance for that copier, and Copy only feeds it the three lists in turn.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Transfer.CommonUnit;
using Transfer.Utils;

namespace Transfer.CrossFloor
{
	public class ManualCopyEntitiesManager
	{
		public ManualCopyEntitiesManager(ExternalCommandData cmdData, View destinationView, Transform transform)
		{
			this.commandData = cmdData;
			this.sourceView = this.commandData.Application.ActiveUIDocument.ActiveView;
			this.destinationView = destinationView;
			this.copyTranform = transform;
			Autodesk.Revit.DB.XYZ newVectorX = Locator.GetNewDirection(XYZ.BasisX, this.copyTranform);
			Autodesk.Revit.DB.XYZ newVectorY = Locator.GetNewDirection(XYZ.BasisY, this.copyTranform);
			double angleVxByVyZ = Geometry.getAngle(Autodesk.Revit.DB.XYZ.Zero, newVectorX);
			double angleVyByVzX = Geometry.getAngle(Autodesk.Revit.DB.XYZ.Zero, newVectorY);
			// elementRotation is false only when the transformed X and Y directions are judged, by
			// Geometry.IsEqual, to lie π/2 apart; otherwise it is true.
			if (Geometry.IsEqual(Geometry.BetweenTheAngles(angleVxByVyZ, angleVyByVzX, true), Math.PI / 2))
			{
				this.elementRotation = false;
			}
			else
			{
				this.elementRotation = true;
			}
			// The tolerance read here comes from the field initializer, which runs before this
			// constructor body.
			this.parasiticEntityCopier = new ParasiticEntitiesCopier(this.commandData, this.destinationView, this.copyTranform, this.elementRotation, this.tolerance);
		}

		/// <summary>
		/// The wall list is done first, then ceiling, then surface. Each instance is tried alone,
		/// and an exception only skips that instance.
		/// </summary>
		public void Copy(List<FamilyInstance> baseOnWallParasiticEntitiesList, List<FamilyInstance> baseOnCeilingParasticElements, List<FamilyInstance> baseOnSurfaceParasiticEntitiesList)
		{
			foreach (FamilyInstance baseOnWallParasiticEntity in baseOnWallParasiticEntitiesList)
			{
				try
				{
					this.parasiticEntityCopier.CopyParasiticEntity(baseOnWallParasiticEntity, ParasiticEntitiesCopier.BaseOnType.BASEON_WALL);
				}
				catch (Exception ex)
				{
					string message = ex.Message;
				}
			}
			foreach (FamilyInstance baseOnCeilingParasticEntity in baseOnCeilingParasticElements)
			{
				try
				{
					this.parasiticEntityCopier.CopyParasiticEntity(baseOnCeilingParasticEntity, ParasiticEntitiesCopier.BaseOnType.BASEON_CEILING);
				}
				catch (Exception ex2)
				{
					string message2 = ex2.Message;
				}
			}
			foreach (FamilyInstance baseOnSurfaceParasiticEntity in baseOnSurfaceParasiticEntitiesList)
			{
				try
				{
					this.parasiticEntityCopier.CopyParasiticEntity(baseOnSurfaceParasiticEntity, ParasiticEntitiesCopier.BaseOnType.BASEON_SURFACE);
				}
				catch (Exception ex3)
				{
					string message3 = ex3.Message;
				}
			}
		}

		private ExternalCommandData commandData;

		private View sourceView;

		private View destinationView;

		/// <summary>
		/// 500 mm expressed in feet.
		/// </summary>
		private double tolerance = Common.MMToFeet(500.0);

		private Autodesk.Revit.DB.Transform copyTranform;

		private bool elementRotation;

		private ParasiticEntitiesCopier parasiticEntityCopier;
	}
}
