/*
 * Places a four-way duct fitting where two pairs of ducts cross, and joins the four ducts to it.
 * NewCrossFitting first checks the ducts: ducts 1 and 2 must be parallel, ducts 3 and 4 must be
 * parallel, and the two pairs must be perpendicular. It then finds the crossing point and, where a
 * pair is one duct element, splits that duct there. Next it chooses a family name from listName by
 * how the ducts relate, places and rotates the fitting, and connects each port directly or through
 * a transition fitting. Every failure writes a message to connMSG and returns null; MaxDiameter
 * supplies the distance limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.Attributes;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;

using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace WelviVio.HVAC
{
	public partial class HYDuctConnect
	{
		/// <summary>
		/// 创建四通
		/// </summary>
		/// <param name="ducts">四个风管</param>
		/// <param name="xyzs">风管1、2连接点，风管3、4链接点</param>
		/// <param name="listName">四通族名</param>
		/// <param name="connMSG">提示信息</param>
		/// <returns>创建连接的四通构件</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FamilyInstance NewCrossFitting(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
		{
			// The method has only one success path, which sets crossFitting just before the end;
			// fi is never assigned, so every "return fi" returns null too.
			FamilyInstance crossFitting = null;
			SubTransaction subTransaction = null;
			FamilyInstance fi = null;
			Document doc = null;
			
			// The catch sets the result to null and rethrows. The finally rolls back the
			// sub-transaction if it was started but not committed.
			try
			{
				// Four ducts are required, paired as 1–2 and 3–4, and xyzs must hold a point for
				// each of them at the same index.
				if (ducts.Count != 4)
				{
					connMSG = HYRes.ConnectDucts;
					return crossFitting;
				}

				doc = ducts[0].Document;

				HYPiping<Duct> duct1Piping = new HYPiping<Duct>(ducts[0], xyzs[0]);
				HYPiping<Duct> duct2Piping = new HYPiping<Duct>(ducts[1], xyzs[1]);
				HYPiping<Duct> duct3Piping = new HYPiping<Duct>(ducts[2], xyzs[2]);
				HYPiping<Duct> duct4Piping = new HYPiping<Duct>(ducts[3], xyzs[3]);
				HYPiping<Duct> rod1Piping = null;
				HYPiping<Duct> rod2Piping = null;
				// Duct 1 may be the same element as duct 2, and duct 3 may be the same as duct 4,
				// but the two pairs must be different elements.
				if (duct1Piping.Piping.Id.Equals(duct2Piping.Piping.Id) && duct1Piping.Piping.Id.Equals(duct3Piping.Piping.Id) && duct1Piping.Piping.Id.Equals(duct4Piping.Piping.Id))
				{
					connMSG = HYRes.ConnectDuctLinesFine;
					return fi;
				}
				else
				{
					if (duct1Piping.Piping.Id.Equals(duct3Piping.Piping.Id) ||
						duct1Piping.Piping.Id.Equals(duct4Piping.Piping.Id))
					{
						connMSG = HYRes.Duct1AndDuct3sAndDuct4s;
						return fi;
					}

					if (duct2Piping.Piping.Id.Equals(duct3Piping.Piping.Id) ||
						duct2Piping.Piping.Id.Equals(duct4Piping.Piping.Id))
					{
						connMSG = HYRes.Duct2AndDuct3sAndDuct4s;
						return fi;
					}
				}

				// Each ObmeMex is built from the origins of a duct's start and end connectors and
				// is used for the parallel, perpendicular and on-line checks.
				XYZ duct1Start = duct1Piping.StartConnector.Origin;
				XYZ duct1End = duct1Piping.EndConnector.Origin;
				ObmeMex duct1Line = new ObmeMex(duct1Start, duct1End);

				XYZ duct2Start = duct2Piping.StartConnector.Origin;
				XYZ duct2End = duct2Piping.EndConnector.Origin;
				ObmeMex duct2Line = new ObmeMex(duct2Start, duct2End);

				XYZ duct3Start = duct3Piping.StartConnector.Origin;
				XYZ duct3End = duct3Piping.EndConnector.Origin;
				ObmeMex duct3Line = new ObmeMex(duct3Start, duct3End);

				XYZ duct4Start = duct4Piping.StartConnector.Origin;
				XYZ duct4End = duct4Piping.EndConnector.Origin;
				ObmeMex duct4Line = new ObmeMex(duct4Start, duct4End);

				if (!duct1Line.IsParallel(duct2Line.Line, 0.0001))
				{
					connMSG = HYRes.Duct1AndDuct2NotParallel;
					return crossFitting;
				}

				if (!duct3Line.IsParallel(duct4Line.Line, 0.0001))
				{
					connMSG = HYRes.Duct3AndDuct4NotParallel;
					return crossFitting;
				}

				if (!duct1Line.IsVertical(duct3Line.Line))
				{
					connMSG = HYRes.Duct1AndDuct3sAndDuct4sNotinPerpendicular;
					return crossFitting;
				}

				// linePoint1 is later the insertion point of the fitting and the split point for
				// duct 1. linePoint11 is the split point for duct 3.
				XYZ linePoint1 = BradaDor.GetDLineP(duct3Start, duct3End, duct1Start, duct1End);
				XYZ linePoint2 = BradaDor.GetDLineP(duct4Start, duct4End, duct1Start, duct1End);

				// The points found for ducts 3 and 4 against duct 1 must lie within twice the
				// larger diameter of ducts 3 and 4. For example, diameters of 0.5 and 0.8 allow a
				// gap of up to 1.6.
				if (linePoint1.DistanceTo(linePoint2) > MaxDiameter(duct3Piping, duct4Piping) * 2)
				{
					connMSG = HYRes.FittingNewLocitonNoExist;
					return crossFitting;
				}

				XYZ linePoint11 = BradaDor.GetDLineP(duct1Start, duct1End, duct3Start, duct3End);
				XYZ linePoint22 = BradaDor.GetDLineP(duct1Start, duct1End, duct4Start, duct4End);

				if (linePoint11.DistanceTo(linePoint22) > MaxDiameter(duct2Piping, duct1Piping) * 2)
				{
					connMSG = HYRes.FittingNewLocitonNoExist;
					return crossFitting;
				}

				// These flags are read only when a pair is a single duct that must be split at the
				// crossing.
				bool crossingOnDuct1Line = duct1Line.IsPointOnLine(linePoint1);
				bool crossingOnDuct3Line = duct3Line.IsPointOnLine(linePoint11);

				if (linePoint1 == null || linePoint11 == null)
				{
					connMSG = HYRes.FittingNewLocitonNoExist;
					return crossFitting;
				}

				HYRotateFamilyInstance moverFI = new HYRotateFamilyInstance();
				double onLine = 0;
				// A single duct running through the crossing is split in two. The piece whose end
				// points are farther, in summed distance, from the first pick point becomes rod1.
				// For example, if ducts12[1] has sums of 10 to xyzs[0] and 4 to xyzs[1], that
				// piece becomes rod1 and ducts12[0] stays as duct 1.
				if (duct1Piping.Piping.UniqueId == duct2Piping.Piping.UniqueId)
                {
					if (!crossingOnDuct1Line)
					{
						connMSG = HYRes.First_2_3_NotOnOneLine;
						return crossFitting;
					}

					IList<Duct> ducts12 = new List<Duct>();

					ducts12 = duct1Piping.Separate(linePoint1);

					double dis1 = xyzs[0].DistanceTo(BradaDor.GetElementCurve(ducts12[1], 0)) + xyzs[0].DistanceTo(BradaDor.GetElementCurve(ducts12[1], 1));
					onLine = xyzs[1].DistanceTo(BradaDor.GetElementCurve(ducts12[1], 0)) + xyzs[1].DistanceTo(BradaDor.GetElementCurve(ducts12[1], 1));
					if (dis1 > onLine)
					{
						rod1Piping = new HYPiping<Duct>(ducts12[1], duct1Piping.GlobalPoint);
						duct1Piping = new HYPiping<Duct>(ducts12[0], duct1Piping.GlobalPoint);
					}
					else
					{
						rod1Piping = new HYPiping<Duct>(ducts12[0], duct1Piping.GlobalPoint);
						duct1Piping = new HYPiping<Duct>(ducts12[1], duct1Piping.GlobalPoint);
					}

					// Regeneration runs after the split so the new pieces have current geometry
					// before MovePiping works on them. The split happens before the
					// sub-transaction starts, so the rollback in finally does not undo it.
					doc.Regenerate();
					moverFI.MovePiping(rod1Piping.Piping);
					moverFI.MovePiping(duct1Piping.Piping);
				}
				else
				{
					// When duct 2 is a separate element, it is used as rod1 unchanged.
					rod1Piping = new HYPiping<Duct>(duct2Piping.Piping, duct2Piping.GlobalPoint);					
				}

				// Duct 3 is split at linePoint11 in the same way as duct 1; the pieces are
				// compared against the same two pick points, xyzs[0] and xyzs[1].
				if (duct3Piping.Piping.UniqueId == duct4Piping.Piping.UniqueId)
				{
					if (!crossingOnDuct3Line)
					{
						connMSG = HYRes.Third_4_5_NotOnOneLine;
						return crossFitting;
					}

					IList<Duct> ducts34 = new List<Duct>();

					ducts34 = duct3Piping.Separate(linePoint11);

					double dis1 = xyzs[0].DistanceTo(BradaDor.GetElementCurve(ducts34[1], 0)) + xyzs[0].DistanceTo(BradaDor.GetElementCurve(ducts34[1], 1));
					onLine = xyzs[1].DistanceTo(BradaDor.GetElementCurve(ducts34[1], 0)) + xyzs[1].DistanceTo(BradaDor.GetElementCurve(ducts34[1], 1));

					if (dis1 > onLine)
					{
						rod2Piping = new HYPiping<Duct>(ducts34[1], duct3Piping.GlobalPoint);
						duct3Piping = new HYPiping<Duct>(ducts34[0], duct3Piping.GlobalPoint);
					}
					else
					{
						rod2Piping = new HYPiping<Duct>(ducts34[0], duct3Piping.GlobalPoint);
						duct3Piping = new HYPiping<Duct>(ducts34[1], duct3Piping.GlobalPoint);
					}

					doc.Regenerate();
					moverFI.MovePiping(rod2Piping.Piping);
					moverFI.MovePiping(duct3Piping.Piping);
				}
				else
				{
					rod2Piping = new HYPiping<Duct>(duct4Piping.Piping, duct4Piping.GlobalPoint);
				}

				// Each connector is the end of its duct nearest the crossing point; these ends are
				// the ones the fitting ports attach to.
				Connector duct1Connector = duct1Piping.GetCloseConnector(linePoint1, false);
				Connector rod1Connector = rod1Piping.GetCloseConnector(linePoint1, false);
				Connector duct3Connector = duct3Piping.GetCloseConnector(linePoint1, false);
				Connector rod2Connector = rod2Piping.GetCloseConnector(linePoint1, false);

				// The facing ends of duct 1 and rod1 must point in opposite directions, so the two
				// pieces lie on one line across the crossing. Duct 3 and rod2 are then checked the
				// same way, with a tighter tolerance.
				if (!duct1Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * rod1Connector.CoordinateSystem.BasisZ, 0.003))
				{
					connMSG = HYRes.Duct1AndDuct2AndNotInAMiddle_Line;
					return crossFitting;
				}

				if (!duct3Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * rod2Connector.CoordinateSystem.BasisZ, 0.0005))
				{
					connMSG = HYRes.Duct3AndDuct4AndNotInAMiddle_Line;
					return crossFitting;
				}

				// With no family names given, the four ducts are handed to NewSomeConnect and the
				// method returns null without placing a fitting.
				if (listName == null)
				{
					IList<Duct> ductProcesses = new List<Duct>();
					ductProcesses.Add(duct1Piping.Piping);
					ductProcesses.Add(rod1Piping.Piping);
					ductProcesses.Add(duct3Piping.Piping);
					ductProcesses.Add(rod2Piping.Piping);
					NewSomeConnect(ductProcesses);
					return null;
				}

				string name = "";
				// CheckDuctsRelation chooses the family: -1 rejects the ducts, and 0, 1 and 2 pick
				// that index of listName. Any other value falls back to index 1, so listName needs
				// three entries to cover result 2.
				int connR = duct1Piping.CheckDuctsRelation(duct1Piping.Piping,duct3Piping.Piping);
				if (connR == -1)
				{
					connMSG = HYRes.Pro_None_FittinGzPDn;
					return fi;
				}
				else if (connR == 0)
				{
					name = listName[0];
				}
				else if (connR == 1)
				{
					name = listName[1];
				}
				else if (connR == 2)
				{
					name = listName[2];
				}
				else
				{
					name = listName[1];
				}

				string exeMSG = "";
				ConnectDuctManage dal = new ConnectDuctManage();
				// A null symbol fails with the message GetFamilySymbol gave. If it gave none, a
				// generic message is used.
				FamilySymbol fs = dal.GetFamilySymbol(name, doc, ref exeMSG);
				if (fs == null)
				{
					if (!string.IsNullOrEmpty(exeMSG))
					{
						connMSG = exeMSG;
						return fi;
					}

					connMSG = HYRes.Use_Famnot_FittinGzPDn;
					return fi;
				}

				fs.Activate();
				ConnectHelper helper = new ConnectHelper();
				subTransaction = new SubTransaction(doc);
				// Everything from here on is undone by the finally block if the method returns
				// before the commit.
				subTransaction.Start();
				UnifiedModified.ActivateFamilySymbol(fs);
				FamilyInstance newCross = doc.Create.NewFamilyInstance(linePoint1, fs, StructuralType.NonStructural);
				doc.Regenerate();
				// The size copied to each port comes from the duct that will meet it: duct 1 goes
				// to index 1, rod1 to 2, duct 3 to 4 and rod2 to 5.
				CopyDuctSizeToFitting(newCross, duct1Piping.Piping, 1, false);
				CopyDuctSizeToFitting(newCross, rod1Piping.Piping, 2, false);
				CopyDuctSizeToFitting(newCross, duct3Piping.Piping, 4, false);
				CopyDuctSizeToFitting(newCross, rod2Piping.Piping, 5, false);
				// tee0_2 is looked up from tee0_1's direction, tee90_1 from the -Y direction, and
				// teeout from tee90_1's direction. The directions are read before the fitting is
				// moved or rotated.
				Connector tee0_1 = helper.GetTeeMainConnector(newCross);
				Connector tee0_2 = helper.GetTeeOutConnector(newCross, tee0_1.CoordinateSystem.BasisZ);
				Connector tee90_1 = helper.GetTeeOutConnector(newCross, (new XYZ(0, -1, 0)));
				Connector teeout = helper.GetTeeOutConnector(newCross, tee90_1.CoordinateSystem.BasisZ);
				moverFI.MoveFamilyInstance(newCross, (tee0_1.CoordinateSystem.BasisZ) * 0.05);
				// Rotation uses a vertical axis through the crossing point and is made unbound, so
				// the fitting turns in plan about that point.
				Line ax = Revit.RevitExtension.ObmeMexEx.HYGetBound(linePoint1, linePoint1 + new XYZ(0, 0, 1));
				ax.MakeUnbound();
				double angle = 0.0;
				if (tee0_1 != null && duct1Connector != null && !tee0_1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * duct1Connector.CoordinateSystem.BasisZ))
				{
					angle = duct1Connector.CoordinateSystem.BasisZ.AngleTo(-1 * tee0_1.CoordinateSystem.BasisZ);
				}

				// The first rotation is by the measured angle. If the main port still does not
				// face duct 1, a further 2π − 2·angle is applied, making a net rotation of −angle.
				// For example, with angle π/2 the fitting turns π/2, then π more, for a total of
				// 3π/2, which equals −π/2.
				if (angle > 0.0001)
				{
					ElementTransformUtils.RotateElement(doc, newCross.Id, ax, angle);
					doc.Regenerate();
					if (!duct1Connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-(tee0_1.CoordinateSystem.BasisZ)))
					{
						ElementTransformUtils.RotateElement(doc, newCross.Id, ax, 2 * Math.PI - 2 * angle);
						doc.Regenerate();
					}
				}

				// CheckConnLocation results of 1 or 0 are accepted as they are. Any other result
				// mirrors the fitting, and the four connectors are taken again from the returned
				// list in the order main, opposite, side and other side.
				int looctionR = duct1Piping.CheckConnLocation(tee90_1, duct3Connector);
				if (looctionR != 1 && looctionR != 0)
				{
					IList<Connector> connectors = MirrorCrossAndGetConnectors(ref newCross, tee0_1, tee0_2, tee90_1, teeout);
					if (connectors.Count <= 0)
					{
						connMSG = HYRes.Tee90TeeMain_0Connector;
						return fi;
					}

					tee0_2 = connectors[1];
					tee0_1 = connectors[0];
					tee90_1 = connectors[2];
					teeout = connectors[3];
				}

				// After any mirroring, -1 means the duct crosses over the fitting and -2 means it
				// is out of place; both stop the method.
				looctionR = duct1Piping.CheckConnLocation(tee90_1, duct3Connector);
				if (looctionR == -1)
				{
					connMSG = HYRes.Duct3AndFittingCrossOver;
					return fi;
				}
				else if (looctionR == -2)
				{
					connMSG = HYRes.DuctsAndFittingNotInRightLocation;
					return fi;
				}

				looctionR = duct1Piping.CheckConnLocation(teeout, rod2Connector);
				if (looctionR == -1)
				{
					connMSG = HYRes.Duct4AndFittingCrossOver;
					return fi;
				}
				else if (looctionR == -2)
				{
					connMSG = HYRes.DuctsAndFittingNotInRightLocation;
					return fi;
				}

				Connector ductConnector = null;
				Duct ductTemp = null;
				FamilyInstance transition = null;
				Connector connectorTemp1 = null;
				Connector connectorTemp2 = null;

				// Duct 1 is connected to the main port directly, with no size check. The other
				// three ports are checked first.
				duct1Connector.ConnectTo(tee0_1);
				IList<Duct> ductProcessesSet = new List<Duct>();
				ductProcessesSet.Add(duct1Piping.Piping);
				ductProcessesSet.Add(duct3Piping.Piping);
				ductProcessesSet.Add(rod1Piping.Piping);
				ductProcessesSet.Add(rod2Piping.Piping);
				// The four ducts are passed to SetDuctReduceFitting after the main connection and
				// before the other three ports are joined.
				dal.SetDuctReduceFitting(ductProcessesSet);
				// A port is connected directly only when its location check returns 1 and its size
				// matches the duct end. Otherwise a temporary duct is extended to the port, a
				// transition fitting is created between that duct and the duct end, and the
				// temporary duct is deleted. The free connectors that FindOpposingFreeConnector
				// picks on the cross and on the transition are then joined, but only when both are
				// found.
				int resultInt1 = duct1Piping.CheckConnLocation(tee0_2, rod1Connector);
				if (resultInt1 == 1)
				{
					if (AreConnectorSizesEqual(tee0_2, rod1Connector))
					{
						tee0_2.ConnectTo(rod1Connector);
					}
					else
					{
						// The family name decides whether the temporary duct extends from duct 1
						// or from rod1.
						if (name.Contains(HYXyzJudgment.judgment))
						{
							ductConnector = ExtendDuctToConnector(duct1Piping.Piping, tee0_2, ref ductTemp);
						}
						else
						{
							ductConnector = ExtendDuctToConnector(rod1Piping.Piping, tee0_2, ref ductTemp);
						}

						transition = doc.Create.NewTransitionFitting(ductConnector, rod1Connector);
						doc.DeleteElement(ductTemp);
						doc.Regenerate();

						connectorTemp2 = FindOpposingFreeConnector(newCross, rod1Connector);
						connectorTemp1 = FindOpposingFreeConnector(transition, tee0_2);
						if (connectorTemp2 != null && connectorTemp1 != null)
						{
							connectorTemp2.ConnectTo(connectorTemp1);
						}
					}
				}
				else
				{
					if (name.Contains(HYXyzJudgment.judgment))
					{
						ductConnector = ExtendDuctToConnector(duct1Piping.Piping, tee0_2, ref ductTemp);
					}
					else
					{
						ductConnector = ExtendDuctToConnector(rod1Piping.Piping, tee0_2, ref ductTemp);
					}

					transition = doc.Create.NewTransitionFitting(ductConnector, rod1Connector);
					doc.DeleteElement(ductTemp);
					doc.Regenerate();

					connectorTemp2 = FindOpposingFreeConnector(newCross, rod1Connector);
					connectorTemp1 = FindOpposingFreeConnector(transition, tee0_2);
					if (connectorTemp2 != null && connectorTemp1 != null)
					{
						connectorTemp2.ConnectTo(connectorTemp1);
					}
				}

				// The side port toward duct 3 follows the same direct-or-transition pattern,
				// always extending from duct 3.
				if (duct1Piping.CheckConnLocation(tee90_1, duct3Connector) == 1)
				{
					if (AreConnectorSizesEqual(tee90_1, duct3Connector))
					{
						tee90_1.ConnectTo(duct3Connector);
					}
					else
					{
						ductConnector = ExtendDuctToConnector(duct3Piping.Piping, tee90_1, ref ductTemp);

						transition = doc.Create.NewTransitionFitting(ductConnector, duct3Connector);
						doc.DeleteElement(ductTemp);
						doc.Regenerate();

						connectorTemp2 = FindOpposingFreeConnector(newCross, duct3Connector);
						connectorTemp1 = FindOpposingFreeConnector(transition, tee90_1);
						if (connectorTemp2 != null && connectorTemp1 != null)
						{
							connectorTemp2.ConnectTo(connectorTemp1);
						}
					}
				}
				else
				{
					ductConnector = ExtendDuctToConnector(duct3Piping.Piping, tee90_1, ref ductTemp);

					transition = doc.Create.NewTransitionFitting(ductConnector, duct3Connector);
					doc.DeleteElement(ductTemp);
					doc.Regenerate();

					connectorTemp2 = FindOpposingFreeConnector(newCross, duct3Connector);
					connectorTemp1 = FindOpposingFreeConnector(transition, tee90_1);
					if (connectorTemp2 != null && connectorTemp1 != null)
					{
						connectorTemp2.ConnectTo(connectorTemp1);
					}
				}

				// The last port, toward rod2, follows the same pattern, extending from rod2.
				if (duct1Piping.CheckConnLocation(teeout, rod2Connector) == 1)
				{
					if (AreConnectorSizesEqual(teeout, rod2Connector))
					{
						teeout.ConnectTo(rod2Connector);
					}
					else
					{
						ductConnector = ExtendDuctToConnector(rod2Piping.Piping, teeout, ref ductTemp);

						transition = doc.Create.NewTransitionFitting(ductConnector, rod2Connector);
						doc.DeleteElement(ductTemp);
						doc.Regenerate();

						connectorTemp2 = FindOpposingFreeConnector(newCross, rod2Connector);
						connectorTemp1 = FindOpposingFreeConnector(transition, teeout);
						if (connectorTemp2 != null && connectorTemp1 != null)
						{
							connectorTemp2.ConnectTo(connectorTemp1);
						}
					}
				}
				else
				{
					ductConnector = ExtendDuctToConnector(rod2Piping.Piping, teeout, ref ductTemp);

					transition = doc.Create.NewTransitionFitting(ductConnector, rod2Connector);
					doc.DeleteElement(ductTemp);
					doc.Regenerate();

					connectorTemp2 = FindOpposingFreeConnector(newCross, rod2Connector);
					connectorTemp1 = FindOpposingFreeConnector(transition, teeout);
					if (connectorTemp2 != null && connectorTemp1 != null)
					{
						connectorTemp2.ConnectTo(connectorTemp1);
					}
				}

				doc.Regenerate();
				// The fitting's height is set from the larger of the two ducts in the 3–4 pair.
				SetFittingHeight(newCross, GetLargerDuctSize(rod2Piping.Piping, duct3Piping.Piping));

				// Duct 3's half-diameter goes to indices 1 and 2, the ports on the duct 1 and rod1
				// side. Duct 1's half-diameter goes to indices 4 and 5.
				double radius0_1 = duct3Piping.GetDiameter() / 2;
				double radius2_3 = duct1Piping.GetDiameter() / 2;
				SetSecondaryDimension(newCross, radius0_1, 1);
				SetSecondaryDimension(newCross, radius0_1, 2);
				SetSecondaryDimension(newCross, radius2_3, 4);
				SetSecondaryDimension(newCross, radius2_3, 5);

				moverFI.MovePiping(duct1Piping.Piping);
				moverFI.MovePiping(duct3Piping.Piping);
				moverFI.MovePiping(rod1Piping.Piping);
				moverFI.MovePiping(rod2Piping.Piping);

				// Only after this commit does the method return the new fitting; on every other
				// path it returns null.
				subTransaction.Commit();
				crossFitting = newCross;
			}
			catch (Exception ex)
			{
				crossFitting = null;
				throw ex;
			}
			finally
			{
				if (subTransaction != null)
				{
					if (TransactionStatus.Committed != subTransaction.GetStatus())
					{
						subTransaction.RollBack();
					}
				}
			}

			return crossFitting;
		}

		/// <summary>
		/// 判断直径大小
		/// </summary>
		/// <param name="firstDuct">风管1</param>
		/// <param name="secondDuct">风管2</param>
		/// <returns>风管直径大小</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private double MaxDiameter(HYPiping<Duct> firstDuct, HYPiping<Duct> secondDuct)
		{
			// When the two diameters are equal, the second duct's diameter is returned, which is
			// the same value.
			return firstDuct.GetDiameter() > secondDuct.GetDiameter() ? firstDuct.GetDiameter() : secondDuct.GetDiameter();
		}
	}
}
