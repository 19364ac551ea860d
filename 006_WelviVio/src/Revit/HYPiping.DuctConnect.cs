using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// What the duct joins (022) ask of a run beside HYPiping.Pipe.cs: its profile and sizes, how two
    /// connectors or two runs stand to each other, and the fittings its type puts first or has first.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>The run's profile (its start connector's).</summary>
        public ConnectorProfileType Shape
        {
            get { return StartConnector.Connector.Shape; }
        }

        /// <summary>Marks a run taken into a nest of joins; the joins clear it.</summary>
        public bool FlagNest { get; set; }

        /// <summary>0: the width (a round run's diameter); otherwise the height (its diameter), feet.</summary>
        public double GetDuctWidthOrHeight(int index)
        {
            return index == 0 ? GetWeightOrDiameter() : GetHeightOrDiameter();
        }

        /// <summary>As ObmeMex.IntersectionPoint(Line, bool): both lines unbounded.</summary>
        public XYZ IntersectionPoint(T otherPiping, bool unBound)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return new ObmeMex(StartConnector.Origin, EndConnector.Origin).IntersectionPoint(Line.CreateBound(other.StartConnector.Origin, other.EndConnector.Origin), unBound);
        }

        /// <summary>As ObmeMex.IntersectionPoint(bool, Line): this run bounded, the other's line unbounded.</summary>
        public XYZ IntersectionPoint(bool unBound, T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return new ObmeMex(StartConnector.Origin, EndConnector.Origin).IntersectionPoint(unBound, Line.CreateBound(other.StartConnector.Origin, other.EndConnector.Origin));
        }

        /// <summary>For runs on different levels: the foot on this run's line of the two lines' common perpendicular.</summary>
        public XYZ GetDefPlaneInterPoint(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return BradaDor.GetDLineP(other.StartConnector.Origin, other.EndConnector.Origin, StartConnector.Origin, EndConnector.Origin);
        }

        /// <summary>Whether a terminal's connector section is turned 90 degrees against this run's (BasisY at right angles).</summary>
        public bool BeRotateDuct(FamilyInstance terminal)
        {
            List<Connector> connectors = BradaDor.GetElementAllConnector(terminal);
            return connectors.Count > 0 && Math.Abs(StartConnector.Connector.CoordinateSystem.BasisY.DotProduct(connectors[0].CoordinateSystem.BasisY)) < 0.0001;
        }

        /// <summary>
        /// How a fitting connector stands to a run connector: 1 facing it at the same point, 0 facing it
        /// elsewhere (a transition joins them), -2 pointing the same way, -1 otherwise.
        /// </summary>
        public int CheckConnLocation(Connector fittingConnector, Connector connector)
        {
            XYZ d1 = fittingConnector.CoordinateSystem.BasisZ;
            XYZ d2 = connector.CoordinateSystem.BasisZ;
            if (d1.IsAlmostEqualTo(d2))
            {
                return -2;
            }
            if (!d1.IsAlmostEqualTo(-d2))
            {
                return -1;
            }
            return fittingConnector.Origin.IsAlmostEqualTo(connector.Origin) ? 1 : 0;
        }

        /// <summary>
        /// How two runs' sections compare: -1 one run twice, 2 same section, 1 same width (diameter)
        /// only, 0 different.
        /// </summary>
        public int CheckDuctsRelation(T piping, T otherPiping)
        {
            if (piping.Id == otherPiping.Id)
            {
                return -1;
            }
            HYPiping<T> first = new HYPiping<T>(piping);
            HYPiping<T> second = new HYPiping<T>(otherPiping);
            bool sameWidth = Math.Abs(first.GetWeightOrDiameter() - second.GetWeightOrDiameter()) < 0.0001;
            bool sameHeight = Math.Abs(first.GetHeightOrDiameter() - second.GetHeightOrDiameter()) < 0.0001;
            if (sameWidth && sameHeight)
            {
                return 2;
            }
            return sameWidth ? 1 : 0;
        }

        /// <summary>Puts the cross first among the run type's crosses.</summary>
        public bool ChangeFirstCross(FamilySymbol fs)
        {
            return ChangeFirst(RoutingPreferenceRuleGroupType.Crosses, fs);
        }

        /// <summary>Puts the takeoff first among the run type's junctions.</summary>
        public bool ChangeFirstTakeOff(FamilySymbol fs)
        {
            return ChangeFirst(RoutingPreferenceRuleGroupType.Junctions, fs);
        }

        /// <summary>Puts the round-to-rectangle transition first among the run type's.</summary>
        public bool ChangeFirstTYDF(FamilySymbol fs)
        {
            return ChangeFirst(RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, fs);
        }

        public bool CheckFirstElbow(string familyName)
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Elbows) == familyName;
        }

        public bool CheckFirstTee(string familyName)
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Junctions) == familyName;
        }

        public bool CheckFirstTakeOff(string familyName)
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Junctions) == familyName;
        }

        public bool CheckFirstCross(string familyName)
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Crosses) == familyName;
        }

        public bool CheckFirstTransition(string familyName)
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Transitions) == familyName;
        }

        public bool CheckFirstElbowIsNull()
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Elbows) == null;
        }

        public bool CheckFirstTeeIsNull()
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Junctions) == null;
        }

        public bool CheckFirstCrossIsNull()
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Crosses) == null;
        }

        public bool CheckFirstTransitionIsNull()
        {
            return FirstFamilyName(RoutingPreferenceRuleGroupType.Transitions) == null;
        }

        private RoutingPreferenceManager GetRoutingPreferenceManager()
        {
            MEPCurveType type = Piping.Document.GetElement(Piping.GetTypeId()) as MEPCurveType;
            return type == null ? null : type.RoutingPreferenceManager;
        }

        /// <summary>The family name of the group's first rule; null when the group has none.</summary>
        private string FirstFamilyName(RoutingPreferenceRuleGroupType group)
        {
            RoutingPreferenceManager manager = GetRoutingPreferenceManager();
            if (manager == null || manager.GetNumberOfRules(group) == 0)
            {
                return null;
            }
            FamilySymbol fs = Piping.Document.GetElement(manager.GetRule(group, 0).MEPPartId) as FamilySymbol;
            return fs == null ? null : fs.Family.Name;
        }
    }
}
