/*
 * Connects a duct to an air terminal or a side terminal using take-off fittings, elbows and
 * transitions, or by moving the terminal onto the duct. Both air-terminal overloads follow the
 * same path. They reject a terminal whose connector is already connected and check the centerline
 * gap against the duct diameter. Then they either move the terminal onto the duct, run one branch
 * duct to where the two centerlines meet, or build an elbow route from GetIntersectionPoints. The
 * side-terminal overloads dispatch on connType: 11 aligns the terminal directly, and 22 and 33
 * hand off to fitting helpers. Several branches create a temporary duct only to seed a fitting and
 * then delete it, and every exception is rethrown to the caller.
 */
using WelviVio;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.HVAC
{
	/// <summary>
	/// 风管的连接类，目前主要与末端和风管进行连接
	/// </summary>
	public partial class HYDuctConnect
	{
		
		/// <summary>
		/// 风管和末端设备进行连接
		/// </summary>
		/// <param name="duct">风管</param>
		/// <param name="airTerminal">末端对象</param>
		/// <param name="connMSG">连接说明信息</param>
		/// <param name="alignType"></param>
		/// <returns>连接是否成功</returns>
		public bool DuctConnectAirTerminalTakeOff(Duct duct, FamilyInstance airTerminal, ref string connMSG,int alignType)
		{
			// Stays false unless a branch completes. Every early exit returns false and sets
			// connMSG to the reason.
			bool connected = false;
			try
			{
				Document doc = duct.Document;
				// The terminal connector anchors every later step. If it is already connected, the
				// method returns before the model is changed.
				Connector connAirCon = GetValidConnector(airTerminal);
				if (connAirCon != null && connAirCon.IsConnected)
				{
					connMSG = "该设备已经连接过";
					return false;
				}

				// The connector origin and a point offset from it define the terminal's
				// centerline, which is used for the gap check and the intersection tests.
				IList<XYZ> airConsPoint = new List<XYZ>();
				airConsPoint.Add(connAirCon.Origin);
				airConsPoint.Add(GetConnectorOffsetPoint(connAirCon));
				HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);
				Parameter ductDiamParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
				Parameter airConDiamParam = airTerminal.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
				//1.冲击点的距离比风管的截面尺寸还小
				if (ductDiamParam != null && airConDiamParam != null && ductDiamParam.AsDouble() != airConDiamParam.AsDouble())
				{
					//风口和风管中心线到各自的长度
					XYZ cenPnt = BradaDor.GetDLineP(airConsPoint[0], airConsPoint[1], hyDuct.StartConnector.Origin, hyDuct.EndConnector.Origin);
					// cenPnt and ductPnt are matching points on the terminal and duct centerlines,
					// so their distance is the gap between the two lines. This check runs only
					// when both diameter parameters exist and differ.
					XYZ ductPnt = BradaDor.GetDLineP(hyDuct.StartConnector.Origin, hyDuct.EndConnector.Origin, airConsPoint[0], airConsPoint[1]);
					double dis = ductPnt.DistanceTo(cenPnt);
					// A gap smaller than the duct diameter cannot hold a branch. For example, a
					// 1.0 ft duct with a 0.6 ft gap is rejected.
					if (dis < hyDuct.GetDiameter())
					{
						connMSG = "拟连接风管小于末端管径，连接失败";
						return false;
					}
				}

				// Both lines are made unbound so the intersection can lie beyond the connector
				// point and the duct ends.
				Curve airConLine = airConsPoint[0].HYGetBound(airConsPoint[1]);
				Curve ductLine = hyDuct.StartConnector.Origin.HYGetBound(hyDuct.EndConnector.Origin);
				airConLine.MakeUnbound();
				ductLine.MakeUnbound();

				// Null when the unbound lines do not meet. That null selects the elbow route
				// further down when the terminal cannot be moved onto the duct.
				XYZ takeOffPoint = GetCurveIntersection(airConLine, ductLine);
				//若风管与末端管连中心高能够连接上
				if (MoveOwnerOntoDuct(duct, connAirCon))
				{
					//找到管件族的名称
					bool isHave = false;
					// Looks for the take-off family by name among the loaded duct-fitting symbols.
					// The family is loaded from file only when no symbol matches, and the first
					// symbol it contains is then used.
					IList<Element> es = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
					FamilySymbol takeOffFittingFamilySymbol = null;
					foreach (Element e in es)
					{
						if ((e as FamilySymbol).Family.Name == MechParamStr.MechFamilyName.HY_MF_TakeOffFittingName)
						{
							isHave = true;
							takeOffFittingFamilySymbol = e as FamilySymbol;
							break;
						}
					}
					if (!isHave)
					{
						Family fitting = null;
						if (doc.LoadFamily(UnifiedModified.GetTakeOffFittingPath() + @"\HYTee矩形到风口.rfa", out fitting))
						{
							foreach (FamilySymbol symbol in fitting.GetSymbols())
							{
								if (symbol != null)
								{
									takeOffFittingFamilySymbol = symbol;
									break;
								}
							}
						}
					}
					// The duct's first take-off is switched to this symbol only when its check
					// reports a different one, so the fitting placed below starts from it.
					if (!hyDuct.CheckFirstTakeOff(MechParamStr.MechFamilyName.HY_MF_TakeOffFittingName))
					{
						hyDuct.ChangeFirstTakeOff(takeOffFittingFamilySymbol);
					}
					// The temporary duct runs from this point to the terminal connector. It exists
					// only to give NewTakeoffFitting a branch connector and is deleted right
					// after.
					XYZ ductEndPnt = GetScaledConnectorOrigin(connAirCon, -1);
					Duct lastDuct = CreateDuctToConnector(ductEndPnt, connAirCon, hyDuct);
					HYPiping<Duct> lastHYDuct = new HYPiping<Duct>(lastDuct);
					FamilyInstance tkf =
					 doc.Create.NewTakeoffFitting(lastHYDuct.GetAppropriateConnector(connAirCon.Origin),
					 hyDuct.Piping);
					// Deleting the seed duct leaves the take-off's branch end free. That free
					// connector is then joined directly to the terminal, and the fitting symbol is
					// set afterwards.
					doc.DeleteElement(lastDuct);
					BradaDor.GetElementUnConnector(tkf).ConnectTo(connAirCon);
					tkf.Symbol = takeOffFittingFamilySymbol;
					doc.Regenerate();
					connected = true;
				}
				else
				{
					//可以对尺寸有变化的风口创建风管进行尺寸匹配
					if (takeOffPoint != null)
					{
						// The branch duct starts at the centerline intersection on the main duct
						// and ends at the terminal connector, so the take-off sits exactly where
						// the lines meet.
						Duct lastDuct = CreateDuctToConnector(takeOffPoint, connAirCon, hyDuct);
						HYPiping<Duct> lastHYDuct = new HYPiping<Duct>(lastDuct);
						if (!hyDuct.IsYAxis())
						{
							hyDuct.GetXAxisAngle();
						}
						
						// The branch connector nearest the intersection point becomes the
						// take-off's branch end on the main duct.
						Connector a = lastHYDuct.GetAppropriateConnector(takeOffPoint);
						FamilyInstance tkf =
							doc.Create.NewTakeoffFitting(a,
							hyDuct.Piping);
						doc.Regenerate();
						// Runs after the regeneration so the new branch and take-off are already
						// in the model when heights are adjusted according to alignType.
						AlignDuctHeight(hyDuct.Piping, lastDuct,alignType);

						connected = true;
					}
					else
					{
						//生成直线走向的点
						int sign = 1;
						// When sign stays 1 and at least two points come back, points[0] is the
						// take-off point on the main duct and points[1] is the elbow corner. Any
						// other result is rejected as a span too large to connect.
						IList<XYZ> points = GetIntersectionPoints(airConsPoint[0], airConsPoint[1], hyDuct, ref sign);
                        if (sign == 1 && points != null && points.Count > 1)
                        {
                            //创建弯头
                            Duct startDuct = null, endDuct = null;
                            HYPiping<Duct> startHYDuctPiping, endHYDuctPiping;
                            IList<RoutingPreferenceRule> savedRules;
                            // For a round terminal, both route ducts reuse the main duct's system
                            // and level. They take the first duct type whose family-and-type name
                            // contains the first pattern and not the second, and otherwise keep
                            // the main duct's own type.
                            if (connAirCon.Shape == ConnectorProfileType.Round)
                            {

                                ElementId systemId = duct.GetParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM).AsElementId();
                                ElementId ductTypeId = duct.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId();
                                ElementId levelId = duct.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId();
                                ElementClassFilter filter = new ElementClassFilter(typeof(DuctType));
                                foreach (DuctType t in new FilteredElementCollector(doc).WherePasses(filter))
                                {
                                    string name = t.FamilyName + "_" + t.Name;
                                    if (name.Contains("圆形_螺旋风管(客户标准;) - 标准型")
                                      && !name.Contains("直径需调整"))
                                    {
                                        ductTypeId = t.Id;
                                        break;
                                    }
                                }
								// startDuct runs from the terminal to the corner and endDuct from
								// the corner to the take-off point. Both are sized to the terminal
								// connector.
								startDuct = Duct.Create(doc, systemId, ductTypeId, levelId, connAirCon.Origin, points[1]);
								ApplyConnectorSize(connAirCon, startDuct, false);
								endDuct = Duct.Create(doc, systemId, ductTypeId, levelId, points[1], points[0]);
								ApplyConnectorSize(connAirCon, endDuct, false);

                                HYPiping<Duct> startHYPiping = new HYPiping<Duct>(startDuct);
                                Connector a1 = startHYPiping.GetNearConnectorToPoint(connAirCon.Origin);
                                // Joins the terminal to the end of startDuct nearest it.
                                connAirCon.ConnectTo(a1);
								
							}
							else
							{
								startDuct = CreateDuctToConnector(points[1], connAirCon, hyDuct);
								ApplyConnectorSize(connAirCon, startDuct, false);
								endDuct = BradaDor.NewDuct(hyDuct.Piping, points[1], points[0]);
								ApplyConnectorSize(connAirCon, endDuct, false);				
							}
                            doc.Regenerate();
                            startHYDuctPiping = new HYPiping<Duct>(startDuct);
                            endHYDuctPiping = new HYPiping<Duct>(endDuct);
                            // When the main duct is not along Y, the riser is rotated by π/2 minus
                            // the duct's X-axis angle. For example, a duct at angle 0 turns the
                            // riser by 90°, and a duct at π/6 turns it by π/3.
                            if (!hyDuct.IsYAxis())
                            {
                                double angle = hyDuct.GetXAxisAngle();
                                startHYDuctPiping.Rotate(Math.PI /2 - angle);
                            }

                            PlaceElbowFitting(startHYDuctPiping, endHYDuctPiping,points[1],doc);

                            // The main duct type's routing rules for group 6 are saved here and
                            // written back after the fittings are placed, so changes made while
                            // placing them do not persist.
                            savedRules = UnifiedModified.GetSegmentRuleFitting(
                               hyDuct.Piping.DuctType, 6
                              );

                            // A round end duct gets the loaded fitting through NewTakeOffFitting,
                            // with each duct paired with its start connector origin. A rectangular
                            // end duct gets Revit's own take-off at points[0].
                            if (endHYDuctPiping.Shape == ConnectorProfileType.Round)
                            {
                                FamilySymbol familySymbol = GetOrLoadFamilySymbol(doc, @"四通接头");
                                IList<Duct> pid = new List<Duct>();
                                pid.Add(hyDuct.Piping);
                                pid.Add(endDuct);
                                IList<XYZ> con = new List<XYZ>();
                                con.Add(hyDuct.StartConnector.Origin);
                                con.Add(endHYDuctPiping.StartConnector.Origin);
                                string NewTakeOffFitting_Msg = string.Empty;
                                NewTakeOffFitting(pid, con, familySymbol, ref NewTakeOffFitting_Msg);
                            }
                            else
                            {
                                doc.Create.NewTakeoffFitting(endHYDuctPiping.GetAppropriateConnector(points[0]), hyDuct.Piping);
                            }
							doc.Regenerate();
                            UnifiedModified.SetSegmentRuleFitting(
                              hyDuct.Piping.DuctType, 6, savedRules
                              );
							AlignDuctHeight(hyDuct.Piping, endDuct,alignType);
							connected = true;
						}
						else
						{
							connMSG = "跨度太大非法连接";
							return false;
						}
					}
				}
			}
			catch (Exception e)
			{
				connected = false;
				throw e;
			}
			return connected;
		}
		/// <summary>
		/// 根据族的名字找到一个垓族的族类型
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="str"></param>
		/// <returns></returns>
		private FamilySymbol GetOrLoadFamilySymbol(Document doc,string str)
		{
			// Returns the first duct-fitting symbol whose family name equals str. If none matches,
			// it loads the family file and returns that family's first symbol, and it returns null
			// if loading fails or yields no symbol.
			bool found = false;
			IList<Element> es = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
			FamilySymbol familySymbol = null;
			foreach (Element e in es)
			{
				if ((e as FamilySymbol).Family.Name == str)
				{
					found = true;
					familySymbol = e as FamilySymbol;
					break;
				}
			}
			if (!found)
			{
				Family f = null;
				// For example, a str of "A" resolves to
				// FamilyLocation\<version>\HVAC\Families\A.rfa.
				string fp = Path.Combine(WelviVio.LIB.Product.FamilyLocation, RevitVersion.Version, "HVAC",
								string.Format(@"Families\{0}.rfa", str));
				if (doc.LoadFamily(fp, out f))
				{
					foreach (FamilySymbol symbol in f.GetSymbols())
					{
						if (symbol != null)
						{
							familySymbol = symbol;
							break;
						}
					}
				}
			}
			return familySymbol;
		}
		/// <summary>
		/// 风管和末端设备进行连接
		/// </summary>
		/// <param name="duct">风管</param>
		/// <param name="airTerminal">末端对象</param>
		/// <param name="connMSG">连接说明信息</param>
		/// <returns>连接是否成功</returns>
		public bool DuctConnectAirTerminalTakeOff(Duct duct, FamilyInstance airTerminal, ref string connMSG)
		{
			// Follows the same three branches as the alignType overload. The differences are that
			// branch ducts are built with NewDuct, sized, regenerated and joined with
			// ConnectDuctToNearConnector, that heights are not aligned, and that routing rules are
			// not saved.
			bool connected = false;
			try
			{
				Document doc = duct.Document;
				Connector connAirCon = GetValidConnector(airTerminal);
				if (connAirCon != null && connAirCon.IsConnected)
				{
					connMSG = "该设备已经连接过";
					return false;
				}
				IList<XYZ> airConsPoint = new List<XYZ>();
				airConsPoint.Add(connAirCon.Origin);
				airConsPoint.Add(GetConnectorOffsetPoint(connAirCon));
				HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);
				Parameter ductDiamParam = duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
				Parameter airConDiamParam = airTerminal.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
				//1.冲击点的距离比风管的截面尺寸还小
				if (ductDiamParam != null && airConDiamParam != null && ductDiamParam.AsDouble() != airConDiamParam.AsDouble())
				{
					//风口和风管中心线到各自的长度
					XYZ cenPnt = BradaDor.GetDLineP(airConsPoint[0], airConsPoint[1], hyDuct.StartConnector.Origin, hyDuct.EndConnector.Origin);
					XYZ ductPnt = BradaDor.GetDLineP(hyDuct.StartConnector.Origin, hyDuct.EndConnector.Origin, airConsPoint[0], airConsPoint[1]);
					double dis = ductPnt.DistanceTo(cenPnt);
					if (dis < hyDuct.GetDiameter())
					{
						connMSG = "拟连接风管小于末端管径，连接失败";
						return false;
					}
				}

				Curve airConLine = airConsPoint[0].HYGetBound(airConsPoint[1]);
				Curve ductLine = hyDuct.StartConnector.Origin.HYGetBound(hyDuct.EndConnector.Origin);
				airConLine.MakeUnbound();
				ductLine.MakeUnbound();

				XYZ takeOffPoint = GetCurveIntersection(airConLine, ductLine);
				if (MoveOwnerOntoDuct(duct, connAirCon))
				{
					bool isHave = false;
					IList<Element> es = HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
					FamilySymbol takeOffFittingFamilySymbol = null;
					foreach (Element e in es)
					{
						if ((e as FamilySymbol).Family.Name == MechParamStr.MechFamilyName.HY_MF_TakeOffFittingName)
						{
							isHave = true;
							takeOffFittingFamilySymbol = e as FamilySymbol;
							break;
						}
					}
					if (!isHave)
					{
						Family fitting = null;
						if (doc.LoadFamily(UnifiedModified.GetTakeOffFittingPath() + @"\HYTee矩形到风口.rfa", out fitting))
						{
							foreach (FamilySymbol symbol in fitting.GetSymbols())
							{
								if (symbol != null)
								{
									takeOffFittingFamilySymbol = symbol;
									break;
								}
							}
						}
					}
					if (!hyDuct.CheckFirstTakeOff(MechParamStr.MechFamilyName.HY_MF_TakeOffFittingName))
					{
						hyDuct.ChangeFirstTakeOff(takeOffFittingFamilySymbol);
					}

					XYZ ductEndPnt = GetScaledConnectorOrigin(connAirCon, -1);
					// The seed duct is sized to the terminal connector and regenerated before it
					// is joined to the terminal. This way its connectors carry the terminal's size
					// when they seed the take-off.
					Duct lastDuct = BradaDor.NewDuct(hyDuct.Piping, ductEndPnt, connAirCon.Origin);
					ApplyConnectorSize(connAirCon, lastDuct, false);
					doc.Regenerate();

					ConnectDuctToNearConnector(connAirCon, lastDuct);

					HYPiping<Duct> lastHYDuct = new HYPiping<Duct>(lastDuct);
					FamilyInstance tkf =
					 doc.Create.NewTakeoffFitting(lastHYDuct.GetAppropriateConnector(connAirCon.Origin),
					 hyDuct.Piping);
					// Once the seed duct is removed, the take-off's free end is joined to the
					// terminal and the fitting symbol is applied.
					doc.DeleteElement(lastDuct);

					BradaDor.GetElementUnConnector(tkf).ConnectTo(connAirCon);
					tkf.Symbol = takeOffFittingFamilySymbol;
					connected = true;
				}
				else
				{
					//可以对尺寸有变化的风口创建风管进行尺寸匹配
					if (takeOffPoint != null)
					{
						Duct lastDuct = BradaDor.NewDuct(hyDuct.Piping, takeOffPoint, connAirCon.Origin);
						ApplyConnectorSize(connAirCon, lastDuct, false);
						doc.Regenerate();

						ConnectDuctToNearConnector(connAirCon, lastDuct);

						HYPiping<Duct> lastHYDuct = new HYPiping<Duct>(lastDuct);
						// Turns the branch duct by π/2 minus the main duct's X-axis angle, the
						// same rotation used for the riser in the elbow route.
						if (!hyDuct.IsYAxis())
						{
							double angle = hyDuct.GetXAxisAngle();
							lastHYDuct.Rotate(Math.PI / 2 - angle);
						}
						

						Connector a = lastHYDuct.GetAppropriateConnector(takeOffPoint);
						FamilyInstance tkf =
							doc.Create.NewTakeoffFitting(a,
							hyDuct.Piping);
						connected = true;
					}
					else
					{
						//生成直线走向的点
						int sign = 1;
						//向上向下支线的方向，向上就是sign，否则就是-sign
						IList<XYZ> points = GetIntersectionPoints(airConsPoint[0], airConsPoint[1], hyDuct, ref sign);
						// Requires sign 1 and at least two points: points[0] is the take-off point
						// on the main duct and points[1] is the elbow corner.
						if (sign == 1 && points != null && points.Count > 1)
						{
							//创建弯头
							Duct startDuct = BradaDor.NewDuct(hyDuct.Piping, points[1], connAirCon.Origin);
							ApplyConnectorSize(connAirCon, startDuct, false);
							Duct endDuct = BradaDor.NewDuct(hyDuct.Piping, points[0], points[1]);
							ApplyConnectorSize(connAirCon, endDuct, false);
							doc.Regenerate();

							ConnectDuctToNearConnector(connAirCon, startDuct);

							HYPiping<Duct> startHYDuctPiping = new HYPiping<Duct>(startDuct);
							HYPiping<Duct> endHYDuctPiping = new HYPiping<Duct>(endDuct);
							if (!hyDuct.IsYAxis())
							{
								double angle = hyDuct.GetXAxisAngle();
								startHYDuctPiping.Rotate(Math.PI / 2 - angle);
							}

							// A rectangular end duct lying along X is turned 90° before the elbow
							// is placed at the shared corner points[1].
							if (endHYDuctPiping.IsXAxis() && endHYDuctPiping.IsRect())
							{
								endHYDuctPiping.Rotate90();
							}
							
							doc.Create.NewElbowFitting(startHYDuctPiping.GetAppropriateConnector(points[1]),
								endHYDuctPiping.GetAppropriateConnector(points[1]));
							
							// The take-off joins the end of endDuct at points[0] to the main duct.
							doc.Create.NewTakeoffFitting(endHYDuctPiping.GetAppropriateConnector(points[0]), hyDuct.Piping);
							connected = true;
						}
						else
						{
							connMSG = "跨度太大非法连接";
							return false;
						}
					}
				}
			}
			catch (Exception e)
			{
				connected = false;
				throw e;
			}
			return connected;
		}
		#region 风管与侧送风口的连接
		/// <summary>
		/// 风管和侧送t
		/// </summary>
		/// <param name="duct">风管</param>
		/// <param name="sideTerminal">侧送t对象</param>
		/// <param name="connMSG">连接说明信息</param>
		/// <param name="connType">连接类别</param>
		/// <param name="isNozzle">是否大风口</param>
		/// <returns>连接是否成功</returns>
		public bool DuctConnSideTerminalTakeOff(Duct duct, FamilyInstance sideTerminal, ref string connMSG, int connType, bool isNozzle = false)
		{
			// The result is true only for the handled connection types. Any exception is rethrown
			// to the caller, and connected = false before the throw has no effect on the return value.
			bool connected = false;

			try
			{
				Document doc = duct.Document;
				// Takes the side terminal's HVAC connector. A connector that is already connected
				// ends the call with a message.
				Connector connSCon = BradaDor.GetElementConnector(Domain.DomainHvac, sideTerminal);
				if (connSCon != null && connSCon.IsConnected)
				{
					connMSG = "该设备已经连接过";
					return false;
				}
				HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);

				// Only connType 11, 22 and 33 are handled. Any other value leaves connected false
				// and does not change the model.
				switch (connType)
				{
					case 11:
						AlignSideTerminalToDuct(sideTerminal, hyDuct);
						connected = true;
						break;

					case 22:
					case 33:
						ConnectDuctToFitting(sideTerminal, hyDuct, connType, isNozzle);
						connected = true;
						break;
				}
			}
			catch (Exception e)
			{
				connected = false;
				throw e;
			}
			return connected;
		}
		/// <summary>
		/// 风管和侧送风口的连接
		/// </summary>
		/// <param name="duct"></param>
		/// <param name="sideTerminal"></param>
		/// <param name="connMSG"></param>
		/// <param name="connType"></param>
		/// <param name="nozzleType"></param>
		/// <returns></returns>
		public bool DuctConnSideTerminalTakeOff(Duct duct, FamilyInstance sideTerminal, ref string connMSG, int connType, int nozzleType)
		{
			// Same flow as the isNozzle overload, except that connection types 22 and 33 go to
			// ConnectDuctToFittingDirect with nozzleType.
			bool connected = false;

			try
			{
				Document doc = duct.Document;
				Connector connSCon = BradaDor.GetElementConnector(Domain.DomainHvac, sideTerminal);
				if (connSCon != null && connSCon.IsConnected)
				{
					connMSG = "该设备已经连接过";
					return false;
				}
				HYPiping<Duct> hyDuct = new HYPiping<Duct>(duct);

				switch (connType)
				{
					case 11:
						AlignSideTerminalToDuct(sideTerminal, hyDuct);
						connected = true;
						break;

					case 22:
					case 33:
						ConnectDuctToFittingDirect(sideTerminal, hyDuct, nozzleType);
						connected = true;
						break;
				}
			}
			catch (Exception e)
			{
				connected = false;
				throw e;
			}
			return connected;
		}

		/// <summary>
		/// 小风口的处理
		/// </summary>
		/// <param name="sideTerminal"></param>
		/// <param name="hyDuct"></param>
		private void AlignSideTerminalToDuct(FamilyInstance sideTerminal, HYPiping<Duct> hyDuct)
		{
			// Uses the duct end connector closest to the terminal. When both connectors have the
			// same profile, the terminal is moved onto that end and connected directly.
			Document document = hyDuct.Piping.Document;
			Connector elementConnector = BradaDor.GetElementConnector(Domain.DomainHvac, sideTerminal);
			Connector connector = hyDuct.GetCloseConnector(elementConnector.Origin, false);
			bool sameProfile = IsSameConnectorProfile(connector, elementConnector);
			WelviVio.Revit.HYRotateFamilyInstance hyrotateFamilyInstance = new WelviVio.Revit.HYRotateFamilyInstance();
			if (sameProfile)
			{
				XYZ vector = connector.Origin.Subtract(elementConnector.Origin);
				hyrotateFamilyInstance.MoveElem(vector, sideTerminal);
				connector.ConnectTo(elementConnector);
			}
			else
			{
				// When the profiles differ, the terminal origin is projected onto the unbound line
				// through the duct end along its BasisZ, and the terminal is moved onto that line.
				ObmeMex obmemex = new ObmeMex(connector.Origin, connector.Origin + connector.CoordinateSystem.BasisZ);
				obmemex.MakeUnBound();
				XYZ xyz = obmemex.GetProject(elementConnector.Origin).Subtract(elementConnector.Origin);

				// The temporary duct is kept at the main duct's start height so that it and the
				// main duct can take a transition.
				double z = hyDuct.StartConnector.Origin.Z;
				hyrotateFamilyInstance.MoveElem(xyz, sideTerminal);
				XYZ startP = elementConnector.Origin;
				startP = new XYZ(startP.X, startP.Y, z);
				// The temporary duct reaches from the terminal origin to a point 1.5 along the
				// terminal connector, with both points flattened to the duct's Z.
				XYZ endP = GetOffsetConnectorOrigin(elementConnector, 1.5);
				endP = new XYZ(endP.X, endP.Y, z);
				Duct lastDuct = BradaDor.NewDuct(hyDuct.Piping, startP, endP);
				ApplyConnectorSize(elementConnector, lastDuct,false);
				document.Regenerate();
				HYPiping<Duct> lastHYDuct = new HYPiping<Duct>(lastDuct);

				List<Duct> ductList = new List<Duct>();
				ductList.Add(hyDuct.Piping);
				ductList.Add(lastDuct);
				// Places a transition between the main duct and the temporary duct, which is sized
				// to the terminal connector.
				NewTransitionFitting(ductList);

				document.Regenerate();
				// Of the temporary duct's two ends, the one that is connected is the transition
				// side. The connector joined to it becomes the target for the terminal.
				Connector conn = BradaDor.GetConnectConnector(lastHYDuct.StartConnector.Connector.IsConnected ? lastHYDuct.StartConnector.Connector : lastHYDuct.EndConnector.Connector);

				// Deleting the temporary duct frees that transition connector, so the terminal can
				// be moved onto it and connected.
				document.DeleteElement(lastDuct);
				XYZ toFreeConnector = conn.Origin.Subtract(elementConnector.Origin);
				hyrotateFamilyInstance.MoveElem(toFreeConnector, sideTerminal);

				conn.ConnectTo(elementConnector);
			}
		}
		#endregion
	}
}
