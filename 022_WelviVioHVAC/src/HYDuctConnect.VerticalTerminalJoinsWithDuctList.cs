/*
 * Connects air terminals to a horizontal duct inside a Revit sub-transaction, placing takeoff,
 * tee, cross, elbow or transition fittings and, where needed, short new duct pieces. Both methods
 * first call CheckRelatePosition for each terminal and pick a fitting strategy from the
 * PositionType code and from how near the tap point lies to the main duct's curve. The
 * two-terminal overload joins both terminals at one shared tap point, or otherwise runs the
 * one-terminal overload once per terminal. Each method fills connDucts with the ducts the caller
 * should use next and reports failure through the return value and connMSG. Any change made before
 * a failure is rolled back by that method's own sub-transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
	public partial class HYDuctConnect
	{
		/// <summary>
		/// Connects two terminals to one duct. If their tap points on the duct coincide, it builds
		/// one combined fitting there; otherwise it connects terminal1 first and then connects
		/// terminal2 to whichever duct piece that first step left. It returns false with connMSG
		/// set on any rejection, and every return from inside the try discards the work through the
		/// finally block.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ConnectVerticalTerminal(FamilyInstance terminal1, FamilyInstance terminal2, Duct duct, ref string connMSG, ref List<Duct> connDucts)
		{
			// Every success path sets this to true; only the catch sets it to false.
			bool connected = true;
			Document document = duct.Document;
			ConnVerticalTerminal connVerticalTerminal = new ConnVerticalTerminal();
			ConnVerticalTerminal connVerticalTerminal2 = new ConnVerticalTerminal();
			Connector terminal1Connector = null;
			Connector terminal2Connector = null;
			Duct dropDuct = null;
			HYPiping<Duct> hypiping = null;
			HYRotateFamilyInstance hyrotateFamilyInstance = new HYRotateFamilyInstance();
			// All edits below run inside this sub-transaction, so that one failed step undoes
			// every fitting and duct made earlier in the same call.
			SubTransaction subTransaction = new SubTransaction(document);
			// Wraps the main duct, which is what the takeoffs, tees, crosses and elbows below
			// attach to.
			HYPiping<Duct> hypiping2 = new HYPiping<Duct>(duct);
			Duct duct3 = duct;
			IList<Duct> connectedDucts = new List<Duct>();
			IList<XYZ> pointList = new List<XYZ>();
			List<string> joinStyleList = new List<string>();
			try
			{
				subTransaction.Start();
				if (terminal1 != null)
				{
					terminal1Connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal1);
				}
				if (terminal2 != null)
				{
					terminal2Connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal2);
				}
				// connDucts is replaced before the first early return, so the caller never sees
				// entries left over from an earlier call.
				connDucts = new List<Duct>();
				if (terminal1Connector == null || terminal2Connector == null)
				{
					return false;
				}
				connVerticalTerminal = this.CheckRelatePosition(terminal1, duct);
				connVerticalTerminal2 = this.CheckRelatePosition(terminal2, duct);
				// Both terminal connectors must sit at nearly the same height. For example, Z
				// values of 10.00 and 10.02 differ by 0.02, which is more than 0.0164, so the
				// method fails with message 5000.
				if (Math.Abs(connVerticalTerminal.Connector.Origin.Z - connVerticalTerminal2.Connector.Origin.Z) > 0.016404199475065617)
				{
					connMSG = MessageCatalog.StringTable.GString(5000);
					return false;
				}
				// This overload accepts only codes of 200 and above for both terminals; the
				// 100-series codes are handled only by the one-terminal overload.
				if (connVerticalTerminal.PositionType < 200 || connVerticalTerminal2.PositionType < 200)
				{
					connMSG = MessageCatalog.StringTable.GString(5224);
					return false;
				}
				// Tap points closer together than this tolerance are treated as one shared point
				// and get one combined fitting. Points farther apart take the else branch further
				// down.
				if (connVerticalTerminal.PointOnDuct.DistanceTo(connVerticalTerminal2.PointOnDuct) <= 0.00984251968503937)
				{
					if ((connVerticalTerminal.PositionType == 210 || connVerticalTerminal.PositionType == 211) && (connVerticalTerminal2.PositionType == 210 || connVerticalTerminal2.PositionType == 211))
					{
						// The tap point counts as lying on the main duct's curve if it is within a
						// third of GetDuctWidthOrHeight(0). For example, a value of 0.9 gives a
						// tolerance of 0.3.
						if (hypiping2.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping2.GetDuctWidthOrHeight(0) / 3.0))
						{
							// Both terminals tap the same main duct directly, so no tee is needed;
							// the main duct itself is reported back.
							document.Create.NewTakeoffFitting(connVerticalTerminal2.Connector, hypiping2.Piping);
							document.Create.NewTakeoffFitting(connVerticalTerminal.Connector, hypiping2.Piping);
							connected = true;
							document.Regenerate();
							connDucts.Add(duct3);
						}
						else
						{
							// When the tap point is off the curve, one tee joins the main duct
							// with both terminals' connecting ducts, and NewTeeFittingF reports
							// failure only through connMSG.
							this.GetTeeFittingInputs(hypiping2.Piping, connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, ref connectedDucts, ref pointList, ref joinStyleList, 1);
							this.NewTeeFittingF(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (string.IsNullOrEmpty(connMSG))
							{
								connected = true;
								document.Regenerate();
								connDucts.Add(duct3);
							}
							else
							{
								return false;
							}
						}
					}
					else if (connVerticalTerminal.PositionType == 212 && connVerticalTerminal2.PositionType == 212)
					{
						// With both codes 212 and the point on the curve, a cross joins the main
						// duct, passed twice as its two runs, with both connecting ducts.
						if (hypiping2.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping2.GetDuctWidthOrHeight(0) / 3.0))
						{
							// The cross result is checked through connMSG, as in the tee
							// paths.
							this.GetCrossFittingInputs(hypiping2.Piping, hypiping2.Piping, connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, ref connectedDucts, ref pointList, ref joinStyleList, 2);
							this.NewCrossFitting(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (!string.IsNullOrEmpty(connMSG))
							{
								return false;
							}
							connected = true;
							document.Regenerate();
							connDucts.Add(duct3);
						}
						else
						{
							this.GetTeeFittingInputs(hypiping2.Piping, connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, ref connectedDucts, ref pointList, ref joinStyleList, 1);
							this.NewTeeFittingF(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (string.IsNullOrEmpty(connMSG))
							{
								connected = true;
								document.Regenerate();
								connDucts.Add(duct3);
							}
							else
							{
								return false;
							}
						}
					}
					else if ((connVerticalTerminal.PositionType == 213 && connVerticalTerminal2.PositionType == 213) || (connVerticalTerminal.PositionType == 214 && connVerticalTerminal2.PositionType == 214) || (connVerticalTerminal.PositionType == 215 && connVerticalTerminal2.PositionType == 215) || (connVerticalTerminal.PositionType == 218 && connVerticalTerminal2.PositionType == 218))
					{
						// Builds a drop duct from the first terminal's face point to the tap
						// point, sized from its connector. It regenerates before wrapping the drop
						// duct, so the connectors looked up next reflect the new size and
						// position.
						dropDuct = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnFace, connVerticalTerminal.PointOnDuct);
						this.CopySizeFromConnector(dropDuct, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(dropDuct);
						document.Regenerate();
						hypiping = new HYPiping<Duct>(dropDuct);
						// The tee's inputs are ordered and built differently for round and
						// rectangular drop ducts; a drop duct of any other shape gets no tee here,
						// and the code goes on to the main-duct joint.
						if (hypiping.Shape == ConnectorSharp.Round)
						{
							this.GetTeeFittingInputs(connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, hypiping.Piping, ref connectedDucts, ref pointList, ref joinStyleList, 0);
							this.NewTeeFittingHT(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (!string.IsNullOrEmpty(connMSG))
							{
								return false;
							}
						}
						if (hypiping.Shape == ConnectorSharp.Rect)
						{
							this.GetTeeFittingInputs(hypiping.Piping, connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, ref connectedDucts, ref pointList, ref joinStyleList, 1);
							this.NewTeeFittingHF(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (!string.IsNullOrEmpty(connMSG))
							{
								return false;
							}
						}
						// The drop duct then meets the main duct with a takeoff if the tap point
						// is on its curve, or with an elbow at the nearest ends otherwise. A null
						// fitting from either call ends the method with message 5024.
						if (hypiping2.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping2.GetDuctWidthOrHeight(0) / 3.0))
						{
							if (document.Create.NewTakeoffFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping2.Piping) == null)
							{
								connMSG = MessageCatalog.StringTable.GString(5024);
								return false;
							}
						}
						else if (document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping2.GetCloseConnector(connVerticalTerminal.PointOnDuct, false)) == null)
						{
							connMSG = MessageCatalog.StringTable.GString(5024);
							return false;
						}
						document.Regenerate();
						connDucts.Add(duct3);
					}
					else if (connVerticalTerminal.PositionType == 216 && connVerticalTerminal2.PositionType == 216)
					{
						// Same drop-duct and tee steps as the 213 to 218 branch above, but an
						// on-curve tap joins the main duct through a tee instead of a takeoff.
						dropDuct = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnFace, connVerticalTerminal.PointOnDuct);
						this.CopySizeFromConnector(dropDuct, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(dropDuct);
						document.Regenerate();
						hypiping = new HYPiping<Duct>(dropDuct);
						if (hypiping.Shape == ConnectorSharp.Round)
						{
							this.GetTeeFittingInputs(connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, hypiping.Piping, ref connectedDucts, ref pointList, ref joinStyleList, 0);
							this.NewTeeFittingHT(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (!string.IsNullOrEmpty(connMSG))
							{
								return false;
							}
						}
						if (hypiping.Shape == ConnectorSharp.Rect)
						{
							this.GetTeeFittingInputs(hypiping.Piping, connVerticalTerminal.ConnDuct, connVerticalTerminal2.ConnDuct, ref connectedDucts, ref pointList, ref joinStyleList, 1);
							this.NewTeeFittingHF(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (!string.IsNullOrEmpty(connMSG))
							{
								return false;
							}
						}
						if (hypiping2.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping2.GetDuctWidthOrHeight(0) / 3.0))
						{
							// The main duct is passed as both runs of the tee and the drop duct as
							// its branch.
							this.GetTeeFittingInputs(hypiping2.Piping, hypiping2.Piping, hypiping.Piping, ref connectedDucts, ref pointList, ref joinStyleList, 0);
							this.NewTeeFittingHT(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (!string.IsNullOrEmpty(connMSG))
							{
								return false;
							}
						}
						else if (document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping2.GetCloseConnector(connVerticalTerminal.PointOnDuct, false)) == null)
						{
							connMSG = MessageCatalog.StringTable.GString(5070);
							return false;
						}
						document.Regenerate();
						connDucts.Add(duct3);
					}
					else
					{
						// Any other pair of codes, including mismatched ones such as 211 with 212,
						// is rejected with message 5124.
						connMSG = MessageCatalog.StringTable.GString(5124);
						return false;
					}
				}
				else
				{
					// Separate tap points: terminal1 goes first through the one-terminal overload,
					// which fills connDucts with the pieces it leaves. Its own sub-transaction
					// runs inside this one, so a later failure here rolls back its changes too.
					this.ConnectVerticalTerminal(terminal1, duct, ref connMSG, ref connDucts);
					Duct ductForSecondOutlet = null;
					if (connDucts != null && connDucts.Count > 0)
					{
						// One returned duct is used as is. With two, the piece whose midpoint is
						// nearer to terminal2's connector is chosen. For example, midpoint
						// distances of 3.0 and 1.5 pick connDucts[1], and equal distances keep
						// connDucts[0].
						if (connDucts.Count == 1)
						{
							ductForSecondOutlet = connDucts[0];
						}
						else if (connDucts.Count == 2)
						{
							HYPiping<Duct> hypiping3 = new HYPiping<Duct>(connDucts[0]);
							HYPiping<Duct> hypiping4 = new HYPiping<Duct>(connDucts[1]);
							XYZ firstMidpoint = (hypiping3.StartConnector.Origin + hypiping3.EndConnector.Origin) / 2.0;
							XYZ secondMidpoint = (hypiping4.StartConnector.Origin + hypiping4.EndConnector.Origin) / 2.0;
							ductForSecondOutlet = (firstMidpoint.DistanceTo(BradaDor.GetElementConnector(Domain.DomainHvac, terminal2).Origin) > secondMidpoint.DistanceTo(BradaDor.GetElementConnector(Domain.DomainHvac, terminal2).Origin)) ? connDucts[1] : connDucts[0];
						}
					}
					if (ductForSecondOutlet != null)
					{
						// This second call starts connDucts as a new list, so after it succeeds
						// the caller receives only the ducts from terminal2's connection.
						if (!this.ConnectVerticalTerminal(terminal2, ductForSecondOutlet, ref connMSG, ref connDucts))
						{
							return false;
						}
					}
					else
					{
						// Any other count, including an empty list, means there is no duct to take
						// terminal2, so the method fails with message 5178.
						connMSG = MessageCatalog.StringTable.GString(5178);
						return false;
					}
				}
				// Commit is reached only when no branch returned early; every early return skips
				// it and is rolled back in finally.
				subTransaction.Commit();
			}
			catch (Exception)
			{
				// Any exception from Revit or the helpers becomes message 5288 and a false result;
				// the finally block still runs and rolls back.
				connMSG = MessageCatalog.StringTable.GString(5288);
				connected = false;
				return connected;
			}
			finally
			{
				// Rolls back whenever the sub-transaction was not committed, which covers each
				// early return as well as the catch.
				TransactionStatus status = TransactionStatus.Uninitialized;
				status = subTransaction.GetStatus();
				if (TransactionStatus.Committed != status)
				{
					subTransaction.RollBack();
				}
			}
			return connected;
		}

		/// <summary>
		/// Connects one terminal to one duct. The action taken depends on the PositionType code
		/// returned by CheckRelatePosition: direct connection, transition, takeoff, tee, or one or
		/// two new duct pieces joined by elbows. Codes that cannot be handled set connMSG and a
		/// false result, but this is still followed by a commit that records no changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ConnectVerticalTerminal(FamilyInstance terminal1, Duct duct, ref string connMSG, ref List<Duct> connDucts)
		{
			bool connected = true;
			Document document = duct.Document;
			ConnVerticalTerminal connVerticalTerminal = new ConnVerticalTerminal();
			Connector connector = null;
			Duct duct2 = null;
			Duct duct3 = null;
			HYPiping<Duct> hypiping = null;
			HYPiping<Duct> hypiping2 = null;
			HYRotateFamilyInstance hyrotateFamilyInstance = new HYRotateFamilyInstance();
			SubTransaction subTransaction = new SubTransaction(document);
			// Wraps the main duct; some cases rebuild it after ChangeDuctLine may have replaced
			// duct4 through its ref parameter.
			HYPiping<Duct> hypiping3 = new HYPiping<Duct>(duct);
			Duct duct4 = duct;
			IList<Duct> connectedDucts = new List<Duct>();
			IList<XYZ> pointList = new List<XYZ>();
			List<string> joinStyleList = new List<string>();
			try
			{
				subTransaction.Start();
				if (terminal1 != null)
				{
					connector = BradaDor.GetElementConnector(Domain.DomainHvac, terminal1);
				}
				// connDucts is reset before any check, so even a failed call leaves the caller an
				// empty list.
				connDucts = new List<Duct>();
				if (connector == null)
				{
					return false;
				}
				connVerticalTerminal = this.CheckRelatePosition(terminal1, duct);
				// -1 and 0 are rejected before the switch. Any code not listed in the switch falls
				// to default: it leaves connected true and commits with no change.
				int positionType = connVerticalTerminal.PositionType;
				if (positionType == -1)
				{
					connMSG = MessageCatalog.StringTable.GString(5380);
					connected = false;
				}
				else if (positionType == 0)
				{
					connMSG = MessageCatalog.StringTable.GString(5442);
					connected = false;
				}
				else
				{
					// Rejection cases here only set connMSG and false and then fall through to
					// Commit. Only 216 and 217/220 return from inside the switch.
					switch (positionType)
					{
					case 100:
						connMSG = MessageCatalog.StringTable.GString(5480);
						connected = false;
						break;
					// Once the duct line is adjusted to the tap point, the duct's nearest
					// connector is joined straight to the terminal connector with no fitting.
					case 111:
						BradaDor.ChangeDuctLine(ref duct4, connVerticalTerminal.PointOnDuct);
						hypiping3 = new HYPiping<Duct>(duct4);
						hypiping3.GetCloseConnector(connVerticalTerminal.PointOnDuct, false).ConnectTo(connVerticalTerminal.Connector);
						connDucts.Add(duct4);
						document.Regenerate();
						connected = true;
						break;
					// Same adjustment, but a transition fitting joins the terminal to the nearest
					// duct connector; this case does not regenerate the document afterwards.
					case 112:
					case 115:
					case 116:
					case 118:
						BradaDor.ChangeDuctLine(ref duct4, connVerticalTerminal.PointOnDuct);
						hypiping3 = new HYPiping<Duct>(duct4);
						document.Create.NewTransitionFitting(connVerticalTerminal.Connector, hypiping3.GetCloseConnector(connVerticalTerminal.Connector.Origin, false));
						connDucts.Add(duct4);
						connected = true;
						break;
					case 113:
					case 117:
					case 119:
					case 120:
						connMSG = MessageCatalog.StringTable.GString(5542);
						connected = false;
						break;
					// Builds one new duct from the terminal connector to the tap point, then
					// places two elbows: one from the main duct to the new piece and one from the
					// new piece to the terminal.
					case 114:
						duct2 = BradaDor.NewDuct(duct, connVerticalTerminal.Connector.Origin, connVerticalTerminal.PointOnDuct);
						this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(duct2);
						document.Regenerate();
						hypiping = new HYPiping<Duct>(duct2);
						document.Create.NewElbowFitting(hypiping3.GetCloseConnector(connVerticalTerminal.Connector.Origin, false), hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false));
						document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.Connector.Origin, false), connVerticalTerminal.Connector);
						connDucts.Add(duct4);
						document.Regenerate();
						connected = true;
						break;
					// Builds two new pieces, tap point to face point and face point to terminal,
					// joined by three elbows: main to first piece, first to second, and second to
					// terminal.
					case 121:
						duct2 = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnDuct, connVerticalTerminal.PointOnFace);
						this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(duct2);
						document.Regenerate();
						hypiping = new HYPiping<Duct>(duct2);
						document.Create.NewElbowFitting(hypiping3.GetCloseConnector(connVerticalTerminal.Connector.Origin, false), hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false));
						duct3 = BradaDor.NewDuct(duct, connVerticalTerminal.Connector.Origin, connVerticalTerminal.PointOnFace);
						this.CopySizeFromConnector(duct3, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(duct3);
						document.Regenerate();
						hypiping2 = new HYPiping<Duct>(duct3);
						document.Create.NewElbowFitting(hypiping2.GetCloseConnector(connVerticalTerminal.PointOnFace, false), hypiping.GetCloseConnector(connVerticalTerminal.PointOnFace, false));
						document.Create.NewElbowFitting(hypiping2.GetCloseConnector(connVerticalTerminal.Connector.Origin, false), connVerticalTerminal.Connector);
						document.Regenerate();
						connDucts.Add(duct4);
						connected = true;
						break;
					// The terminal's existing connecting duct is moved and then handed to
					// NewLHWFitting together with the main duct, using the main duct's family
					// symbol.
					case 122:
						connectedDucts = new List<Duct>();
						hyrotateFamilyInstance.MovePiping(connVerticalTerminal.ConnDuct);
						connectedDucts.Add(connVerticalTerminal.ConnDuct);
						connectedDucts.Add(duct4);
						this.NewLHWFitting(connectedDucts, true, this.GetDuctFamilySymbol(duct4), ref connMSG);
						document.Regenerate();
						connDucts.Add(duct4);
						connected = true;
						break;
					case 200:
						connMSG = MessageCatalog.StringTable.GString(5634);
						connected = false;
						break;
					// Only a tap point on the main duct's curve gets a direct takeoff; otherwise
					// the call fails with message 5678.
					case 211:
						if (hypiping3.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping3.GetDuctWidthOrHeight(0) / 3.0))
						{
							document.Create.NewTakeoffFitting(connVerticalTerminal.Connector, hypiping3.Piping);
							connected = true;
							document.Regenerate();
							connDucts.Add(duct4);
							break;
						}
						connMSG = MessageCatalog.StringTable.GString(5678);
						connected = false;
						break;
					// On the curve, a tee splits the main duct, passed twice as its runs, with the
					// connecting duct as branch; the first two entries of connectedDucts are
					// reported back. Off the curve, one elbow joins the terminal to the nearest
					// main connector.
					case 212:
						if (hypiping3.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping3.GetDuctWidthOrHeight(0) / 3.0))
						{
							this.GetTeeFittingInputs(hypiping3.Piping, hypiping3.Piping, connVerticalTerminal.ConnDuct, ref connectedDucts, ref pointList, ref joinStyleList, 0);
							this.NewTeeFittingT(connectedDucts, pointList, joinStyleList, ref connMSG);
							if (string.IsNullOrEmpty(connMSG))
							{
								connected = true;
								document.Regenerate();
							}
							else
							{
								connected = false;
							}
							connDucts.Add(connectedDucts[0]);
							connDucts.Add(connectedDucts[1]);
							break;
						}
						document.Create.NewElbowFitting(connVerticalTerminal.Connector, hypiping3.GetCloseConnector(connVerticalTerminal.PointOnDuct, false));
						connected = true;
						document.Regenerate();
						connDucts.Add(duct4);
						break;
					// Off the curve this fails with message 5678. On the curve, a new piece runs
					// at the tap point's height from below or above the terminal. For example,
					// connector (10, 5, 12) and a tap Z of 9 give the point (10, 5, 9). That piece
					// is tapped into the main duct and joined to the terminal with a transition.
					case 213:
					case 218:
					{
						if (!hypiping3.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping3.GetDuctWidthOrHeight(0) / 3.0))
						{
							connMSG = MessageCatalog.StringTable.GString(5678);
							connected = false;
							break;
						}
						XYZ xyz = new XYZ(connVerticalTerminal.Connector.Origin.X, connVerticalTerminal.Connector.Origin.Y, connVerticalTerminal.PointOnDuct.Z);
						duct2 = BradaDor.NewDuct(duct, xyz, connVerticalTerminal.PointOnDuct);
						this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(duct2);
						document.Regenerate();
						hypiping = new HYPiping<Duct>(duct2);
						document.Create.NewTakeoffFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping3.Piping);
						document.Create.NewTransitionFitting(hypiping.GetCloseConnector(xyz, false), connVerticalTerminal.Connector);
						connected = true;
						document.Regenerate();
						connDucts.Add(duct4);
						break;
					}
					// On the curve, a piece from the face point to the tap point is tapped into
					// the main duct and joined to the terminal with an elbow. Off the curve only
					// 215 continues, with two elbows; 214 fails with message 5678.
					case 214:
					case 215:
						if (hypiping3.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping3.GetDuctWidthOrHeight(0) / 3.0))
						{
							duct2 = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnFace, connVerticalTerminal.PointOnDuct);
							this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
							hyrotateFamilyInstance.MovePiping(duct2);
							document.Regenerate();
							hypiping = new HYPiping<Duct>(duct2);
							document.Create.NewTakeoffFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping3.Piping);
							document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnFace, false), connVerticalTerminal.Connector);
							connected = true;
							document.Regenerate();
							connDucts.Add(duct4);
							break;
						}
						if (connVerticalTerminal.PositionType == 215)
						{
							duct2 = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnFace, connVerticalTerminal.PointOnDuct);
							this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
							hyrotateFamilyInstance.MovePiping(duct2);
							document.Regenerate();
							hypiping = new HYPiping<Duct>(duct2);
							document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping3.GetCloseConnector(connVerticalTerminal.PointOnFace, false));
							document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnFace, false), connVerticalTerminal.Connector);
							connected = true;
							document.Regenerate();
							connDucts.Add(duct4);
							break;
						}
						connMSG = MessageCatalog.StringTable.GString(5678);
						connected = false;
						break;
					// Off the curve, a face-point piece is joined by two elbows. On the curve, the
					// same piece is joined to the terminal by an elbow and to the main duct by a
					// tee.
					case 216:
						if (!hypiping3.IsPointOnPipingCurve(connVerticalTerminal.PointOnDuct, hypiping3.GetDuctWidthOrHeight(0) / 3.0))
						{
							duct2 = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnFace, connVerticalTerminal.PointOnDuct);
							this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
							hyrotateFamilyInstance.MovePiping(duct2);
							document.Regenerate();
							hypiping = new HYPiping<Duct>(duct2);
							document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnDuct, false), hypiping3.GetCloseConnector(connVerticalTerminal.PointOnFace, false));
							document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnFace, false), connVerticalTerminal.Connector);
							connected = true;
							document.Regenerate();
							connDucts.Add(duct4);
							break;
						}
						duct2 = BradaDor.NewDuct(duct, connVerticalTerminal.PointOnFace, connVerticalTerminal.PointOnDuct);
						this.CopySizeFromConnector(duct2, connVerticalTerminal.Connector);
						hyrotateFamilyInstance.MovePiping(duct2);
						document.Regenerate();
						hypiping = new HYPiping<Duct>(duct2);
						// The outlet elbow is placed before the tee. If the tee then fails, the
						// method returns early and the elbow and the new piece are rolled back
						// with this sub-transaction.
						document.Create.NewElbowFitting(hypiping.GetCloseConnector(connVerticalTerminal.PointOnFace, false), connVerticalTerminal.Connector);
						connected = true;
						this.GetTeeFittingInputs(hypiping3.Piping, hypiping3.Piping, duct2, ref connectedDucts, ref pointList, ref joinStyleList, 0);
						this.NewTeeFittingHT(connectedDucts, pointList, joinStyleList, ref connMSG);
						if (string.IsNullOrEmpty(connMSG))
						{
							connected = true;
							document.Regenerate();
							connDucts.Add(connectedDucts[0]);
							connDucts.Add(connectedDucts[1]);
						}
						else
						{
							connected = false;
							return connected;
						}
						document.Regenerate();
						break;
					// The terminal's existing connecting duct is deleted before
					// DuctConnectAirTerminalTakeOff joins the terminal to the main duct; failure
					// is detected only through connMSG.
					case 217:
					case 220:
						RevitDocumentExtension.DeleteElement(document, connVerticalTerminal.ConnDuct);
						this.DuctConnectAirTerminalTakeOff(duct4, terminal1, ref connMSG);
						if (!string.IsNullOrEmpty(connMSG))
						{
							return false;
						}
						connDucts.Add(duct4);
						break;
					case 219:
						connMSG = MessageCatalog.StringTable.GString(5590);
						connected = false;
						break;
					default:
						break;
					}
				}
				// Reached for every switch outcome except the early returns, so rejected codes
				// still commit, even though they made no changes.
				subTransaction.Commit();
			}
			catch (Exception)
			{
				// Any exception becomes message 5720 and false; the finally block then rolls back
				// every edit made in this call.
				connMSG = MessageCatalog.StringTable.GString(5720);
				connected = false;
				return connected;
			}
			finally
			{
				// Undoes the sub-transaction when it was not committed, which covers the early
				// returns in cases 216 and 217/220 as well as exceptions.
				TransactionStatus status = TransactionStatus.Uninitialized;
				status = subTransaction.GetStatus();
				if (TransactionStatus.Committed != status)
				{
					subTransaction.RollBack();
				}
			}
			return connected;
		}
	}
}
