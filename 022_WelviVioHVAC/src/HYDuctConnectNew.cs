/*
 * Helpers for joining HVAC ducts, flex ducts and duct fittings in a Revit model. They compare
 * connector shapes and sizes, copy sizes between connectors, find or load a duct fitting family
 * type, and create transition fittings or link connectors. Ends are paired by testing whether
 * connector origins nearly coincide with IsAlmostEqualTo. Helpers that change the model need an
 * open transaction around them, because the family load uses a SubTransaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
	public partial class HYDuctConnect
	{
		/// <summary>
		/// Adds the three parameter values in Revit internal units, and a parameter the instance
		/// lacks counts as zero. For example, an offset of 0.5 and a spacer of 0.1 with no h give
		/// 0.6.
		/// </summary>
		private double SumSizeParameters(FamilyInstance fmly)
		{
			double total = 0.0;
			Parameter parameter = fmly.GetParameter("Center Line Offset");
			if (parameter != null)
			{
				total += parameter.AsDouble();
			}
			Parameter parameter2 = fmly.GetParameter("Spacer Height");
			if (parameter2 != null)
			{
				total += parameter2.AsDouble();
			}
			Parameter parameter3 = fmly.GetParameter("Dimension h");
			if (parameter3 != null)
			{
				total += parameter3.AsDouble();
			}
			return total;
		}

		/// <summary>
		/// Compares the connectors' Z axes with a tolerance of 0.001 radians. Opposite axes (angle
		/// π) count as facing. At right angles, the result is true only when the fitting connector
		/// is closer to hyConn than hyConn is to the fitting's insertion point, for example 1.0
		/// against 2.0. Any other angle gives false.
		/// </summary>
		private bool AreConnectorsFacing(Connector fittingConn, Connector hyConn)
		{
			bool result = false;
			XYZ basisZ = fittingConn.CoordinateSystem.BasisZ;
			XYZ basisZ2 = hyConn.CoordinateSystem.BasisZ;
			double angle = basisZ.AngleTo(basisZ2);
			if (Math.Abs(angle - Math.PI / 2) < 0.001)
			{
				// The fitting connector's owner must be a FamilyInstance placed by a point.
				XYZ origin = ((fittingConn.Owner as FamilyInstance).Location as LocationPoint).Point;
				if (fittingConn.Origin.DistanceTo(hyConn.Origin) < hyConn.Origin.DistanceTo(origin))
				{
					result = true;
				}
			}
			else if (Math.Abs(angle - Math.PI) < 0.001)
			{
				result = true;
			}
			return result;
		}

		private bool HaveSameShape(Connector fittingConnector, Connector connector)
		{
			bool result = true;
			if (fittingConnector.Shape != connector.Shape)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Different shapes never match. Rect and Oval compare width and height, Round compares
		/// radius, and any other shared shape counts as equal. Sizes are compared exactly, with no
		/// tolerance.
		/// </summary>
		private bool HaveSameDimensions(Connector fittingConnector, Connector connector)
		{
			bool result = true;
			if (fittingConnector.Shape != connector.Shape)
			{
				result = false;
			}
			else if (fittingConnector.Shape == ConnectorSharp.Rect || fittingConnector.Shape == ConnectorSharp.Oval)
			{
				if (fittingConnector.Width != connector.Width || fittingConnector.Height != connector.Height)
				{
					result = false;
				}
			}
			else if (fittingConnector.Shape == ConnectorSharp.Round && fittingConnector.Radius != connector.Radius)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Keeps the last duct fitting type whose family name contains famName, so a later
		/// substring match replaces an earlier one.
		/// </summary>
		private FamilySymbol FindOrLoadFamilySymbol(string famName, Document doc)
		{
			FamilySymbol familySymbol = null;
			foreach (Element element in HYElementFilter.GetElementsOfType(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting))
			{
				if ((element as FamilySymbol).Family.Name.Contains(famName))
				{
					familySymbol = (element as FamilySymbol);
				}
			}
			// If no type matches, the .rfa is loaded from the product family folder for this Revit
			// version, and the first type of the loaded family is returned. The result is null if
			// loading fails.
			if (familySymbol == null)
			{
				Family family = null;
				SubTransaction subTransaction = null;
				try
				{//加载族
					string text = Path.Combine(Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), "机电\\风管", famName + ".rfa");
					subTransaction = new SubTransaction(doc);
					subTransaction.Start();
					doc.LoadFamily(text, out family);
					subTransaction.Commit();
				}
				catch (Exception ex)
				{
					// The load error is swallowed, so callers see only a null result.
					ex.ToString();
				}
				finally
				{
					// Rolls back whenever Commit was not reached, for example when LoadFamily
					// threw.
					if (subTransaction != null && subTransaction.GetStatus() != TransactionStatus.Committed)
					{
						subTransaction.RollBack();
					}
				}
				if (family != null)
				{
					foreach (FamilySymbol familySymbol2 in family.GetSymbols())
					{
						familySymbol = familySymbol2;
						break;
					}
				}
			}
			return familySymbol;
		}

		/// <summary>
		/// Uses the first pair of duct connectors whose origins coincide. Returns null when the two
		/// ducts share no end point.
		/// </summary>
		private FamilyInstance CreateTransitionFitting(Duct toDuct, Duct hyDuct)
		{
			Document document = toDuct.Document;
			foreach (Connector connector in toDuct.ConnectorManager.Connectors)
			{
				foreach (Connector connector2 in hyDuct.ConnectorManager.Connectors)
				{
					if (connector.Origin.IsAlmostEqualTo(connector2.Origin))
					{
						return document.Create.NewTransitionFitting(connector, connector2);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Connects at most one connector: the first unused one on the fitting. Does nothing if
		/// every connector is in use.
		/// </summary>
		private void ConnectFirstUnusedConnector(FamilyInstance fmlyInst, Connector conn)
		{
			foreach (Connector connector in fmlyInst.MEPModel.ConnectorManager.UnusedConnectors)
			{
				connector.ConnectTo(conn);
				return;
			}
		}

		/// <summary>
		/// Copies conn's size onto every connector of the duct. It returns false at the first shape
		/// mismatch, and connectors resized before that point keep their new size.
		/// </summary>
		private bool ApplyConnectorSizes(ref Duct toDuct, Connector conn)
		{
			ConnectorSet connectors = toDuct.ConnectorManager.Connectors;
			foreach (Connector connector in connectors)
			{
				if (connector.Shape != conn.Shape)
				{
					return false;
				}
				if (conn.Shape == ConnectorSharp.Round)
				{
					connector.Radius = conn.Radius;
				}
				else if (conn.Shape == ConnectorSharp.Rect || conn.Shape == ConnectorSharp.Oval)
				{
					connector.Width = conn.Width;
					connector.Height = conn.Height;
				}
			}
			return true;
		}

		/// <summary>
		/// Links at most one pair. The first duct end that coincides with a fitting HVAC connector
		/// is joined, then both loops stop.
		/// </summary>
		private void ConnectMatchingDuctEnds(FamilyInstance fmlyInst, Duct duct)
		{
			ConnectHelper connectHelper = new ConnectHelper();
			IList<Connector> ductConnectorEnd = connectHelper.GetDuctConnectorEnd(duct);
			IList<Connector> hyelementConnector = connectHelper.GetHYElementConnector(fmlyInst, Domain.DomainHvac);
			bool connected = false;
			foreach (Connector connector in ductConnectorEnd)
			{
				foreach (Connector connector2 in hyelementConnector)
				{
					if (connector.Origin.IsAlmostEqualTo(connector2.Origin))
					{
						connector.ConnectTo(connector2);
						connected = true;
						break;
					}
				}
				if (connected)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Tries to join each flex end to the first free fitting connector at the same point.
		/// Returns the last flex end left unjoined, or null if all were joined. With two ends where
		/// only the first joins, the second is returned.
		/// </summary>
		private Connector FindUnmatchedFlexDuctEnd(FamilyInstance fmlyInst, FlexDuct flexDuct)
		{
			Connector result = null;
			ConnectHelper connectHelper = new ConnectHelper();
			IList<Connector> flexDuctConnectorEnd = connectHelper.GetFlexDuctConnectorEnd(flexDuct);
			IList<Connector> hyelementConnector = connectHelper.GetHYElementConnector(fmlyInst, Domain.DomainHvac);
			foreach (Connector connector in flexDuctConnectorEnd)
			{
				bool connected = false;
				foreach (Connector connector2 in hyelementConnector)
				{
					if (connector.Origin.IsAlmostEqualTo(connector2.Origin) && !connector.IsConnected && !connector2.IsConnected)
					{
						connector.ConnectTo(connector2);
						connected = true;
						break;
					}
				}
				if (!connected)
				{
					result = connector;
				}
			}
			return result;
		}

		/// <summary>
		/// Joins at most one pair, and only when both connectors are still free.
		/// </summary>
		private void ConnectFlexDuctToDuct(Duct conn1, FlexDuct flexDuct)
		{
			ConnectHelper connectHelper = new ConnectHelper();
			IList<Connector> flexDuctConnectorEnd = connectHelper.GetFlexDuctConnectorEnd(flexDuct);
			bool connected = false;
			foreach (Connector connector in flexDuctConnectorEnd)
			{
				foreach (Connector connector2 in conn1.ConnectorManager.Connectors)
				{
					if (connector.Origin.IsAlmostEqualTo(connector2.Origin) && !connector.IsConnected && !connector2.IsConnected)
					{
						connector.ConnectTo(connector2);
						connected = true;
						break;
					}
				}
				if (connected)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Sizes are applied only when the first flex connector has betoConn's shape. A null or
		/// empty connector list leaves the flex duct unchanged.
		/// </summary>
		private void ApplySizeToFlexDuct(Connector betoConn, FlexDuct flexDuct)
		{
			List<Connector> connectorAll = BradaDor.GetConnectorAll(flexDuct);
			if (connectorAll != null && connectorAll.Count > 0 && connectorAll[0].Shape == betoConn.Shape)
			{
				foreach (Connector connector in connectorAll)
				{
					if (betoConn.Shape == ConnectorSharp.Rect || betoConn.Shape == ConnectorSharp.Oval)
					{
						connector.Width = betoConn.Width;
						connector.Height = betoConn.Height;
					}
					else if (betoConn.Shape == ConnectorSharp.Round)
					{
						connector.Radius = betoConn.Radius;
					}
				}
			}
		}

		/// <summary>
		/// Checks only the duct's start connector against conn.
		/// </summary>
		public bool DuctATerminalSharpCheck(Duct duct, Connector conn)
		{
			bool result = true;
			HYPiping<Duct> hypiping = new HYPiping<Duct>(duct);
			if (hypiping.StartConnector.Connector.Shape != conn.Shape)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// True only when the duct's start connector shape matches both conn and conn2.
		/// </summary>
		public bool DuctATerminalSharpCheck(Duct duct, Connector conn, Connector conn2)
		{
			bool result = true;
			HYPiping<Duct> hypiping = new HYPiping<Duct>(duct);
			if (hypiping.StartConnector.Connector.Shape != conn.Shape || hypiping.StartConnector.Connector.Shape != conn2.Shape)
			{
				result = false;
			}
			return result;
		}

		public enum DuctTeeConnStyle
		{
			TShapeTee,
			RoundAngleTee,
			RightAngleTee,
			IntubationTee,
			YShapeTee,
			CommonTee
		}
	}
}
