/*
 * Models one point of a piping system diagram, such as a fitting, accessory, fixture, equipment or
 * trap tied to a Revit element, together with its position and attached pipes, and draws its
 * symbol into a view. GetNodeType classifies a family instance by family name first and by
 * category second. The constructor stores that type with the element, position and pipes, and
 * checks for one named clean-out family that is joined without pipes. Transform and
 * TransformShaftSide move the node and keep each pipe's end at the node in step. DrawLegend picks
 * the side the symbol faces, then either draws a custom line symbol or turns a legend group's
 * curves, texts and fill regions into detail elements, linking all it creates to the node and its
 * pipes. Static command data must be set before any document access, and a static tracker map
 * carries check-hole points across calls.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using SystemDiagramNew.SystemDiagramLegend;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;
using SystemDiagramNew.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// Pipes attach through PipeInfo objects whose ends are found by matching this node's Position,
    /// so Position and the pipe ends have to move together, as Transform and TransformShaftSide do.
    /// </summary>
    public class Node
    {
        /// <summary>
        /// Backed by UInt32. NT_NULL (0) is what GetNodeType returns for a null instance, a missing
        /// category or an unsupported one, and what the parameterless constructor leaves in place.
        /// </summary>
        public enum NodeType : UInt32
        {
            NT_NULL = 0,
            NT_PIPEFITTING = 1,        // 管件
            NT_PIPE_TRANSITION_PIECE = 2,// 连接异径转换接头
            NT_PIPEACCESSORY = 3,        // 管阀件apc_pipeaccessory
            NT_SPRINKLERS = 4,   // 喷淋
            NT_PLUMBING_FIXTURES = 5,//洁具卫浴装置
            NT_MECHANICAL_EQUIPMENT = 6,  //机械设备
            NT_PIPEFITTING_TRAP_S = 7,     //S型存水弯
            NT_PIPEFITTING_TRAP_P = 8,     //P型存水弯
            NT_PIPEACCESSORY_CheckHole = 9, //检查口
            NT_PIPEACCESSORY_FloorDrain=10,//地漏
            NT_PIPEACCESSORY_CleanOut=11,//清扫口
        };

        /// <summary>
        /// Readonly and assigned only by the four-argument constructor, so a node built with the
        /// parameterless one stays NT_NULL.
        /// </summary>
        private readonly NodeType nodeType;
        /// <summary>
        /// The initializer gives the parameterless constructor an empty list; the full constructor
        /// replaces it with whatever list the caller passes, including null, which is why the draw
        /// helpers test PipeList for null.
        /// </summary>
        private readonly List<PipeInfo> pipeList = new List<PipeInfo>();

        private Element component = null;
        private XYZ position = null;
        /// <summary>
        /// Shared by every node; SetCommandData must run before anything reaches GetActiveDocument,
        /// GetCommandData or the text and region helpers, since they dereference it.
        /// </summary>
        static private Autodesk.Revit.UI.ExternalCommandData revit;

        private bool useWithStandpipe;
        /// <summary>
        /// Computed once in the four-argument constructor by CofirmInertConnection and read only
        /// through IsInertConnection.
        /// </summary>
        private bool bInertCon;//不可管路逻辑关联
        private Autodesk.Revit.DB.CurveArray legendCurves;
        private List<ElementId> placedElemIds;
        /// <summary>
        /// Radians chosen by the latest ResolveOrientation or ResolveDirection call; each call
        /// overwrites it.
        /// </summary>
        private double rotation;

        /// <summary>
        /// Both radii derive from 2.5 mm converted to feet; the outer one is 0.7 times that, which
        /// is 1.75 mm.
        /// </summary>
        private readonly double innerRadius; // 水平支管线内环半径
        private readonly double outerRadius; // 水平支管线外环半径

        /// <summary>
        /// Unit X and Y vectors used to offset the custom line symbols in plan.
        /// </summary>
        private readonly XYZ XPlus = new XYZ(1, 0, 0);
        private readonly XYZ YPlus = new XYZ(0, 1, 0);

        /// <summary>
        /// Static, so it outlives a single node or draw call; keyed by component id, so one check
        /// hole drawn more than once gathers its pipe start points in a single tracker. Created
        /// lazily in DrawCheckHole.
        /// </summary>
        private static Dictionary<ElementId, EndpointTracker> checkHoleTrackers;

        public Element Component { get => component; private set => component = value; }
        public NodeType TheNodeType { get => nodeType; }
        public XYZ Position { get => position; set => position = value; }
        public List<PipeInfo> PipeList => pipeList;

        internal static ExternalCommandData GetCommandData()
        {
            return revit;
        }

        internal static void SetCommandData(ExternalCommandData value)
        {
            revit = value;
        }

        /// <summary>
        /// Chains through the static command data to the active UI document, so it throws a
        /// NullReferenceException if SetCommandData was never called.
        /// </summary>
        internal static Document GetActiveDocument()
        {
            return GetCommandData().Application.ActiveUIDocument.Document;
        }

        internal Element GetComponent()
        {
            return Component;
        }

        /// <summary>
        /// Returns null when the component is null or not a family instance, and then
        /// GetFamilySymbol, Family and FamilyName throw.
        /// </summary>
        internal FamilyInstance GetFamilyInstance()
        {
            return GetComponent() as FamilyInstance;
        }

        internal FamilySymbol GetFamilySymbol()
        {
            return GetFamilyInstance().Symbol;
        }

        internal Family Family => GetFamilySymbol().Family;

        internal string FamilyName => Family.Name;

        internal bool GetStandpipeFlag()
        {
            return useWithStandpipe;
        }

        internal void SetStandpipeFlag(bool value)
        {
            useWithStandpipe = value;
        }

        /// <summary>
        /// Only the plain NT_PIPEACCESSORY value counts; check holes, floor drains and clean-outs
        /// have their own types and return false here.
        /// </summary>
        internal bool IsPipeAccessory()
        {
            return TheNodeType == NodeType.NT_PIPEACCESSORY;
        }

        internal bool IsInertConnection()
        {
            return bInertCon;
        }

        /// <summary>
        /// Creates the curve array on the first request and returns that same instance on every
        /// later call; GetElementIds below does the same for its id list.
        /// </summary>
        internal Autodesk.Revit.DB.CurveArray GetCurveCache()
        {
            return legendCurves ?? (legendCurves = new Autodesk.Revit.DB.CurveArray());
        }

        internal List<ElementId> GetElementIds()
        {
            return placedElemIds ?? (placedElemIds = new List<ElementId>());
        }

        /// <summary>
        /// Leaves nodeType at NT_NULL, keeps the initializer's empty pipe list, and does not run
        /// the inert-connection check.
        /// </summary>
        public Node()
		{
			innerRadius = RevitUtils.MMtoFeet(2.5);
            outerRadius = RevitUtils.MMtoFeet(2.5) * 0.7;
            Position = null;
            Component = null;
            bInertCon = false;
        }

        /// <summary>
        /// All fields are assigned before CofirmInertConnection runs, because that check reads the
        /// node type, component, position and pipe list.
        /// </summary>
        public Node(NodeType type, Element component, XYZ ptPosition, List<PipeInfo> pipeList)
        {
            innerRadius = RevitUtils.MMtoFeet(2.5);
            outerRadius = RevitUtils.MMtoFeet(2.5) * 0.7;

            nodeType = type;
            Component = component;
            Position = ptPosition;
            this.pipeList = pipeList;

            //判断是否含有PipeList
            bInertCon = CofirmInertConnection();

        }
        /// <summary>
        /// Appends to the list the node holds; after the four-argument constructor that is the
        /// caller's own list object, so the caller sees the added pipe too.
        /// </summary>
        public void AddPipe(PipeInfo pipe)
        {
            pipeList.Add(pipe);
        }

        //判断是否含有PipeList
        private bool CofirmInertConnection()
        {
            bool result = false;
            // Only a pipe accessory whose family name equals the exact clean-out name shown and
            // which has no pipes qualifies; IsPipeAccessory is tested first, so FamilyName is not
            // read for other types.
            if (IsPipeAccessory()
                && FamilyName == "悬吊型清扫口"
                && pipeList.Count == 0)
            {
                // Starts from the instance's location point and switches to the origin of the
                // first connected connector, if any; the node is inert when that point matches
                // Position within tolerance.
                XYZ ptNodePosition = (GetFamilyInstance().Location as LocationPoint).Point;
                foreach (Autodesk.Revit.DB.Connector conn in GetFamilyInstance().MEPModel.ConnectorManager.Connectors)
                {
                    if (conn.IsConnected)
                    {
                        ptNodePosition = conn.Origin;
                        break;
                    }
                }

                result = ptNodePosition.IsAlmostEqualTo(this.Position);
                if (result)
                {
                    // Position is moved to the neighbouring element only on a match.
                    AdjustInertPosition();
                }
            }

            return result;
        }

        /// <summary>
        /// Walks every connected connector and takes the first referenced connector owned by
        /// another element; the break leaves only the inner loop, so the last connected connector's
        /// neighbour wins. Position moves to that neighbour's location point only when the
        /// neighbour is a family instance.
        /// </summary>
        private void AdjustInertPosition()
        {
            ConnectorSet connectors = GetFamilyInstance().MEPModel.ConnectorManager.Connectors;
            Connector connectOther = null;
            foreach (Connector c in connectors)
            {
                if (c.IsConnected)
                {
                    foreach (Connector cc in c.AllRefs)
                    {
                        if (cc.Owner.Id.IntegerValue != Component.Id.IntegerValue)
                        {
                            connectOther = cc;
                            break;
                        }
                    }
                }
            }
            if (connectOther != null)
            {
                FamilyInstance pipeFit1 = connectOther.Owner as FamilyInstance;
                if (pipeFit1 != null)
                {
                    Position = (pipeFit1.Location as LocationPoint).Point;
                }
            }
        }

        /// <summary>
        /// Returns 0 for an empty list; it compares the integer diameters PipeInfo stores.
        /// </summary>
        public int MaxPipeDiameter()
        {
            int result = 0;
            foreach (PipeInfo pipe in PipeList)
            {
                if (pipe.Diameter > result)
                {
                    result = pipe.Diameter;
                }
            }
            return result;
        }

        /// <summary>
        /// Two nodes match only when both have components with the same integer id; a missing
        /// component on either side, or on both, gives false.
        /// </summary>
        public bool IsEqual(Node rhs)
        {
            if (this.Component == null && rhs.Component == null)
            {
                return false;
            }
            else if (this.Component == null || rhs.Component == null)
            {
                return false;
            }
            else if (Component.Id.IntegerValue == rhs.Component.Id.IntegerValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule against a bare id: a null component or a null id gives false.
        /// </summary>
        public bool Finded(ElementId id)
        {
            if (this.Component == null && id == null)
            {
                return false;
            }
            else if (this.Component == null || id == null)
            {
                return false;
            }
            else if (Component.Id.IntegerValue == id.IntegerValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects every pipe whose far end from Position lies within tolerance of ptOtherNode and
        /// returns the last such index, or -1 when none matches; matches at 0 and 2 return 2.
        /// </summary>
        public int FindLinkPipeWithOtherNode(XYZ ptOtherNode)
        {
            List<int> tmpResult = new List<int>();
            for (int i = 0; i < pipeList.Count; i++)
            {
                XYZ OtherEndPoint = pipeList[i].CurEndPoint(Position);
                if (OtherEndPoint != null && ptOtherNode.IsAlmostEqualTo(OtherEndPoint))
                {
                    tmpResult.Add(i);
                }
            }
            if (tmpResult.Count < 1)
            {
                return -1;
            }
            return tmpResult[tmpResult.Count - 1];
        }

        public void Transform(Transform transform)
        {
            int index = 0;
            // For traps, each pipe's end at the node is transformed on its own before the node
            // moves, because CurStartPoint and SetCurStartPoint find that end by the current
            // Position.
            if (nodeType == NodeType.NT_PIPEFITTING_TRAP_P || nodeType == NodeType.NT_PIPEFITTING_TRAP_S)
            {
                for (; index < PipeList.Count; index++)
                {
                    PipeInfo pipeInfo = PipeList[index];
                    XYZ StartPoint = pipeInfo.CurStartPoint(Position);
                    StartPoint = Geometry.TransformPoint(StartPoint, transform);
                    pipeInfo.SetCurStartPoint(Position, StartPoint);
                }
                Position = Geometry.TransformPoint(Position, transform);
            }
            else
            {
                // Other nodes move once, and every pipe end that sat at the old position is
                // re-pointed to the new one, which is why oldPosition is saved before Position
                // changes.
                XYZ oldPosition = Position;
                Position = Geometry.TransformPoint(Position, transform);

                for (; index < PipeList.Count; index++)
                {
                    PipeList[index].SetCurStartPoint(oldPosition, Position);
                }
            }
        }
        /// <summary>
        /// Takes the same two paths as Transform, but each point goes through
        /// Geometry.TransformPointToShaftSide with the given angle.
        /// </summary>
        public void TransformShaftSide(double angle)
        {
            int index = 0;
            if (nodeType == NodeType.NT_PIPEFITTING_TRAP_P || nodeType == NodeType.NT_PIPEFITTING_TRAP_S)
            {
                for (; index < PipeList.Count; index++)
                {
                    PipeInfo pipeInfo = PipeList[index];
                    XYZ StartPoint = pipeInfo.CurStartPoint(Position);
                    StartPoint = Geometry.TransformPointToShaftSide(StartPoint, angle);
                    pipeInfo.SetCurStartPoint(Position, StartPoint);
                }
                Position = Geometry.TransformPointToShaftSide(Position, angle);
            }
            else
            {
                XYZ oldPosition = Position;
                Position = Geometry.TransformPointToShaftSide(Position, angle);

                for (; index < PipeList.Count; index++)
                {
                    PipeList[index].SetCurStartPoint(oldPosition, Position);
                }
            }
        }
        /// <summary>
        /// Family-name rules win over category: a name containing the check-hole, trap, floor-drain
        /// or clean-out word gets that type whatever its category. Otherwise the built-in category
        /// decides, with pipe accessories and pipe fittings refined by family name and part type.
        /// </summary>
        public static NodeType GetNodeType(FamilyInstance instance)
        {
            if (instance == null || instance.Category == null)
            {
                return NodeType.NT_NULL;
            }

            //按族名称优先判断
            NodeType result = NodeType.NT_NULL;
            if (JudgeGenericAnnotation(out result, instance))
            {
                return result;
            }

            switch (instance.Category.Id.IntegerValue)
            {
                case (int)BuiltInCategory.OST_PipeAccessory:
                    {
                        return ClassifyPipeAccessory(instance);
                    }
                case (int)BuiltInCategory.OST_PlumbingFixtures:
                    {
                        return NodeType.NT_PLUMBING_FIXTURES;
                    }
                case (int)BuiltInCategory.OST_Sprinklers:
                    {
                        return NodeType.NT_SPRINKLERS;
                    }
                case (int)BuiltInCategory.OST_MechanicalEquipment:
                    {
                        return NodeType.NT_MECHANICAL_EQUIPMENT;
                    }
                case (int)BuiltInCategory.OST_PipeFitting:
                    {
                        return ClassifyMechanicalFitting(instance);
                    }
                default:
                    {
                        return NodeType.NT_NULL;
                    }
            }
        }
        /// <summary>
        /// Tests the name words in a fixed order, so a name holding both the check-hole word and
        /// the trap word becomes NT_PIPEACCESSORY_CheckHole. The out value is always assigned and
        /// is NT_NULL whenever false is returned.
        /// </summary>
        private static bool JudgeGenericAnnotation(out NodeType result, FamilyInstance instance)
        {
            result = NodeType.NT_NULL;
            string familyName = instance.Symbol.Family.Name;
            if (familyName.Contains("检查口"))
            {
                result = NodeType.NT_PIPEACCESSORY_CheckHole;
                return true;
            }
            else if (familyName.Contains("存水弯"))
            {
                // Any P or p anywhere in the name picks the P-trap; every other trap name falls to
                // the S-trap.
                if (familyName.Contains("P") || familyName.Contains("p"))
                {
                    result = NodeType.NT_PIPEFITTING_TRAP_P;
                }
                else
                {
                    result = NodeType.NT_PIPEFITTING_TRAP_S;
                }
                return true;
            }
            else if (familyName.Contains("地漏"))
            {
                result = NodeType.NT_PIPEACCESSORY_FloorDrain;
                return true;
            }
            else if (familyName.Contains("清扫口"))
            {
                result = NodeType.NT_PIPEACCESSORY_CleanOut;
                return true;
            }

            return false;
        }
        private static NodeType ClassifyPipeAccessory(FamilyInstance instance)
        {
            if (instance.Symbol.Family.Name.Contains("检查口"))
            {
                return NodeType.NT_PIPEACCESSORY_CheckHole;
            }
            return NodeType.NT_PIPEACCESSORY;
        }
        /// <summary>
        /// A fitting whose MEPModel is not a MechanicalFitting gives NT_NULL; a transition part
        /// gives NT_PIPE_TRANSITION_PIECE, and every other fitting gives NT_PIPEFITTING.
        /// </summary>
        private static NodeType ClassifyMechanicalFitting(FamilyInstance instance)
        {
            string familyName = instance.Symbol.Family.Name;
            if (familyName.Contains("存水弯"))
            {
                if (familyName.Contains("P") || familyName.Contains("p"))
                {
                    return NodeType.NT_PIPEFITTING_TRAP_P;
                }
                else
                {
                    return NodeType.NT_PIPEFITTING_TRAP_S;
                }
            }
            else
            {
                Autodesk.Revit.DB.Mechanical.MechanicalFitting pipeFit = instance.MEPModel as Autodesk.Revit.DB.Mechanical.MechanicalFitting;
                if (pipeFit == null)
                {
                    return NodeType.NT_NULL;
                }

                if (pipeFit.PartType == PartType.Transition)
                {
                    return NodeType.NT_PIPE_TRANSITION_PIECE;
                }
                else
                {
                    return NodeType.NT_PIPEFITTING;
                }
            }
        }
        /// <summary>
        /// Works only with exactly two connectors and returns 0 otherwise. An axis parallel to Z
        /// gives PI/2; any other gives XYZ.AngleTo between its XY part and the X axis, which lies
        /// in 0..PI and ignores the sign of Y, so an axis along -Y also gives PI/2.
        /// </summary>
        private double  CalcInertRotation()
        {
            IEnumerable<Connector> connectors = from Connector connector in GetFamilyInstance().MEPModel.ConnectorManager.Connectors select connector;
            if (connectors.Count() != 2)
            {
                return 0;
            }
            Connector connector1 = connectors.ElementAt(0);
            Connector connector2 = connectors.ElementAt(1);
            XYZ direction = connector1.Origin - connector2.Origin;
            if (Geometry.IsParallel(direction, XYZ.BasisZ))
            {
                return Math.PI / 2;
            }
            else
            {
                //获得xy分量的方向
                return (Geometry.GetXY(direction).AngleTo(XYZ.BasisX));
            }
        }

        /// <summary>
        /// Resets the standpipe flag, then needs one or two pipes; any other count returns
        /// BOTTOMPUT with the flag false. The first pipe supplies the flag and, for
        /// non-accessories, the angle; accessories use their connector axis instead.
        /// </summary>
        internal LegendSide ResolveOrientation(double rotation)
        {
            useWithStandpipe = false;
            List<PipeInfo> pipeList = PipeList;
            if (pipeList.Count != 1 && pipeList.Count != 2)
            {
                return LegendSide.BOTTOMPUT;
            }
            
            PipeInfo pipe = pipeList[0];
            var otherPoint = pipe.CurEndPoint(Position);
            useWithStandpipe = pipe.IsStandpipe();
            if (IsPipeAccessory())
            {
                this.rotation = CalcInertRotation();
            }
            else
            {
                this.rotation = Geometry.getAngle(Geometry.GetXY(otherPoint), (Geometry.GetXY(Position)));
            }

            //根据管段的走向判断平面和剖面
            double[] directions = new double[] {
                Math.PI,rotation,0,
                Math.PI+rotation,
                Math.PI/2,
                Math.PI*3/2,
                Math.PI*2,
            };

            double delta = double.MaxValue;
            int index = 0;
            int result = 0;
            // Candidates are PI, the caller's rotation, 0, PI plus that rotation, PI/2, 3PI/2 and
            // 2PI; the nearest to the computed rotation wins, and an earlier index keeps a tie.
            // With computed 0.1 and caller 1.0 the distances are 3.04, 0.9, 0.1, 4.04, 1.47, 4.61
            // and 6.18, so index 2 gives RIGHTPUT.
            for (; index < directions.Length; index++)
            {
                double tmp = Math.Abs(directions[index] - this.rotation);
                if (Geometry.LessThan(tmp, delta))
                {
                    delta = tmp;
                    result = index;
                }
            }

            switch (result)
            {
                case 0:
                    return LegendSide.LEFTPUT;
                case 1:
                case 4:
                    return LegendSide.TOPPUT;
                case 2:
                case 6:
                    return LegendSide.RIGHTPUT;
                default:
                    return LegendSide.BOTTOMPUT;
            }
        }

        /// <summary>
        /// Unlike ResolveOrientation, accessories are handled before the pipe count: their angle
        /// comes from ComputeFittingAngle and the flag stays false. Only that path reads the
        /// rotation parameter; other nodes need one or two pipes, else BOTTOMPUT, and take the
        /// angle from the first pipe's far end.
        /// </summary>
        internal LegendSide ResolveDirection(double rotation)
        {
            useWithStandpipe = false;
            if(IsPipeAccessory())
            {
                this.rotation = ComputeFittingAngle(rotation);
                return AngleToDirection(this.rotation);
            }

            List<PipeInfo> pipeList = PipeList;
            if (pipeList.Count != 1 && pipeList.Count != 2)
            {
                return LegendSide.BOTTOMPUT;
            }

            PipeInfo pipe = pipeList[0];
            var otherPoint = pipe.CurEndPoint(Position);
            useWithStandpipe = pipe.IsStandpipe();
            this.rotation = Geometry.getAngle(Geometry.GetXY(otherPoint), (Geometry.GetXY(Position)));
    
            return AngleToDirection(this.rotation);
        }

        /// <summary>
        /// Splits the circle into quarters centred on the axes: [7PI/4, 2PI] or [0, PI/4) is
        /// RIGHTPUT, [PI/4, 3PI/4) is TOPPUT, [3PI/4, 5PI/4) is LEFTPUT and [5PI/4, 7PI/4) is
        /// BOTTOMPUT. For example, 3.0 rad falls in [2.356, 3.927) and gives LEFTPUT, while angles
        /// below 0 or above 2PI match no test and keep BOTTOMPUT.
        /// </summary>
        internal LegendSide AngleToDirection(double rotation)
        {
            LegendSide result = LegendSide.BOTTOMPUT;
            //右方向
            if ((Geometry.Greaterthan_Or_Equal(rotation, Math.PI * 7 / 4) &&
                 Geometry.Lessthan_Or_Equal(rotation, Math.PI * 2)) ||
                 Geometry.Greaterthan_Or_Equal(rotation, 0) && Geometry.LessThan(rotation, Math.PI / 4))
            {
                result = LegendSide.RIGHTPUT;
            }
            //高方向
            else if (Geometry.Greaterthan_Or_Equal(rotation, Math.PI / 4) &&
                Geometry.LessThan(rotation, Math.PI * 3 / 4))
            {
                result = LegendSide.TOPPUT;
            }
            //左方向
            else if ((Geometry.Greaterthan_Or_Equal(rotation, Math.PI * 3 / 4) &&
                        Geometry.LessThan(rotation, Math.PI * 5 / 4)))
            {
                result = LegendSide.LEFTPUT;
            }
            //低方向
            else if (Geometry.Greaterthan_Or_Equal(rotation, Math.PI * 5 / 4) &&
              Geometry.LessThan(rotation, Math.PI * 7 / 4))
            {
                result = LegendSide.BOTTOMPUT;
            }
            return result;
        }

        /// <summary>
        /// Needs exactly two connectors, else returns 0. The incoming radians become degrees (PI/2
        /// gives 90) for TransformPointToShaftSide, which is applied to both connector origins only
        /// when their separation has a Y component.
        /// </summary>
        internal double ComputeFittingAngle(double rotation)
        {
            IEnumerable<Connector> connectors = from Connector connector in GetFamilyInstance().MEPModel.ConnectorManager.Connectors select connector;
            if (connectors.Count() != 2)
            {
                return 0;
            }
            Connector connector1 = connectors.ElementAt(0);
            Connector connector2 = connectors.ElementAt(1);
            double angle = rotation / Math.PI * 180;
            XYZ ptCon1Origin = connector1.Origin;
            XYZ ptCon2Origin = connector2.Origin;
            XYZ direction = connector1.Origin - connector2.Origin;
            if (!Geometry.IsEqual(direction.Y, 0))
            {
                ptCon1Origin = Geometry.TransformPointToShaftSide(Geometry.GetXY(connector1.Origin), angle);
                ptCon2Origin = Geometry.TransformPointToShaftSide(Geometry.GetXY(connector2.Origin), angle);
            }
            // The vector points from the first connector toward the second when the first is
            // marked In, otherwise from the second toward the first; its XY angle from the X axis
            // is then passed through Geometry.formatAngle.
            if (connector1.Direction == FlowDirectionType.In)
            {
                direction = ptCon2Origin - ptCon1Origin;
            }
            else
            {
                direction = ptCon1Origin - ptCon2Origin;
            }

            XYZ direction1 = (Geometry.GetXY(direction));

            double result = WelviVio.Revit.BradaDor.GetTwoXYVectorAngle(XYZ.BasisX, direction1);

            return Geometry.formatAngle(result);
        }
        /// <summary>
        /// Returns false when the component is not a family instance or no legend group matches,
        /// and true after a full draw.
        /// </summary>
        internal bool DrawLegend(View view, double rotation, DrawingKit.LegendInfoFileManager manager, Autodesk.Revit.DB.Transform transform)
        {
            if (GetFamilyInstance() == null)
            {
                return false;
            }
            DrawingKit.Print("导入图例族：" + (GetFamilyInstance().Symbol.Family).Name);
            
            // Runs before CalcPlaceTransform because it sets the rotation and standpipe flag that
            // the placement reads.
            LegendSide symbolPlaceType = ResolveDirection(rotation);
            //考虑明装暗装旋转
            Autodesk.Revit.DB.Transform placeTrafrom = CalcPlaceTransform(symbolPlaceType);
            //定制绘制成功时不再转换矢量数据
            bool generateBlock = false;
            // Fixtures, floor drains and clean-outs draw their own symbol and return true, which
            // skips the vector legend below; traps and check holes return their helper's result
            // directly, so nothing after the switch runs for them.
            switch (TheNodeType)
            {
                case NodeType.NT_PLUMBING_FIXTURES:
                    generateBlock = DrawPlumbingFixture(view, rotation, transform);
                    DrawingKit.Print("洁具用定制文字族");
                    break;
                case NodeType.NT_PIPEACCESSORY_FloorDrain:
                    generateBlock = DrawFloorDrain(view, rotation, transform);
                    DrawingKit.Print("地漏用定制文字族");
                    break;
                case NodeType.NT_PIPEACCESSORY_CleanOut:
                    generateBlock = DrawCleanOut(view, rotation, transform);
                    DrawingKit.Print("清扫口用定制文字族");
                    break;
                case NodeType.NT_PIPEFITTING_TRAP_P:
                    DrawingKit.Print("P型存水弯用单独的函数处理，暂不处理");
                    return DrawTrapPrimary(view, rotation, transform);         //P弯的处理全部交给这个函数来处理
                case NodeType.NT_PIPEFITTING_TRAP_S:
                    DrawingKit.Print("S型存水弯用单独的函数处理，暂不处理");
                    return DrawTrapSecondary(view, rotation, transform);  //S弯的处理全部交给这个函数来处理
                case NodeType.NT_PIPEACCESSORY_CheckHole:
                    DrawingKit.Print("检查口用单独的函数处理，暂不处理");
                    return DrawCheckHole(view, rotation, transform);  //检查口的处理全部交给这个函数来处理
            }

            if (generateBlock)
            {
                return true;
            }

            DrawingKit.Print("不是定制族，继续转换矢量数据");
            LegendGroup legendGroup = null;
            string terminalLegendName = null;
            // Pipe accessories find their group through the sanitary-use parameter named here and
            // the sanitary data it selects, which also supplies the short name used later as the
            // point-name label; other types leave terminalLegendName null.
            if (TheNodeType == NodeType.NT_PIPEACCESSORY)
            {
                DrawingKit.Print("点位是管阀件导入族的时候查找终端点位的分组");
                string paramNameOfSanitary = "H-给排水专业用途";
                Parameter parameterofSanitary = GetFamilyInstance().GetParameter(paramNameOfSanitary);
                if (parameterofSanitary != null)
                {
                    DrawingKit.Print("给排水专业用途：" + parameterofSanitary.AsString());
                    SetSanitaryData sanitaryData = WelviVio.Revit.BradaDor.GetSetSanitaryData(GetActiveDocument(), parameterofSanitary.AsString());
                    if (sanitaryData != null)
                    {
                        DrawingKit.Print("管阀件导入图例族：" + sanitaryData.ShortName);
                        legendGroup = manager.GetLegendGroupByName(sanitaryData.TerminalLegendName);
                        terminalLegendName = sanitaryData.ShortName;
                    }
                }
                else
                {
                    DrawingKit.Print("管阀件找不到给排水专业用途参数 无法查找图例图块分组");
                }
            }

            DrawingKit.Print("非管阀件或非终端类型，按类型名称查询图例图块分组。");
            // Falls back to a group found by family name when the accessory route found none; with
            // neither, nothing is drawn and false is returned.
            if (legendGroup == null)
            {
                //从图例数据中获取对应的图块分组
                legendGroup = manager.GetLegendGroupByFamilyName(FamilyName);
                if (legendGroup == null)
                {
                    return false;
                }
            }

            //从分组分组中获取一个图块
            Legend symbol = legendGroup.GetLegend(symbolPlaceType);

            // Legend curves are shifted so the symbol's XY base point sits at the origin, mapped
            // by transform, and then placed by placeTrafrom when the detail curves are made.
            Autodesk.Revit.DB.CurveArray CArray = CreateCurveArrayFromLegend
                (symbol, transform);

            var lines = CreateDetailCurveArray(view, CArray, symbolPlaceType, placeTrafrom);

            // The same shift by -symbol.Position and scale are applied here for text, because note
            // centres are in legend coordinates.
            var translate = Autodesk.Revit.DB.Transform.CreateTranslation(-symbol.Position);
            // Revit's Multiply applies its right-hand operand to a point first, so a note centre
            // is translated, then transformed, then placed.
            placeTrafrom = placeTrafrom.Multiply(transform).Multiply(translate);

            /*创建标注*/
            List<TextNote> tags = GenerateTextNote(view, symbol, transform, placeTrafrom);

            /*绘制图例区域*/
            var rotateTransform = Assist.RevitVersionFuncs.CreateTranslation
                (-Geometry.GetXY(symbol.Position)); 
            var transform1 = Autodesk.Revit.DB.Transform.Identity.Multiply(transform);
                transform1 = transform1.Multiply(rotateTransform);
            // placeTrafrom was overwritten above, so the bare placement is rebuilt for the fill
            // regions, whose edges get transform1 first.
            placeTrafrom = CalcPlaceTransform(symbolPlaceType);
            List<Autodesk.Revit.DB.FilledRegion> regions = GenerateFillRegion(view, symbol, transform1, placeTrafrom);

            /*放置点名标注*/
            string info = "";
            DrawingKit.Print("获取点名族类型");
            Autodesk.Revit.DB.FamilySymbol type = WelviVio.Revit.BradaDor.GetFamilySymbolByName(HYAppInit.FamilysDir, "PointName.rfa", GetActiveDocument(), ref info);
            if (type != null && !string.IsNullOrEmpty(terminalLegendName))
            {
                DrawingKit.Print("放置点名族");
                // The label sits 2 feet, in Revit's internal units, above the node, and is placed
                // only when both the family type and the label text exist.
                XYZ pt = new XYZ(0, 2, 0);
                XYZ point = Position + pt;
                var ins = GetActiveDocument().Create.NewFamilyInstance(point, type, view);
                if (ins != null)
                {
                    DrawingKit.Print("设置点名族参数");
                    Parameter param = ins.GetParameter("描述");
                    if (param != null)
                    {
                        DrawingKit.Print("设置点名族参数");
                        param.Set(terminalLegendName);
                    }
                }
            }
            else
            {
                if (type == null)
                {
                    DrawingKit.Print("未能找到点名族对象");
                }
                if (string.IsNullOrEmpty(terminalLegendName))
                {
                    DrawingKit.Print("未能找到点名名称");
                }
            }

            //为生成的全部线条 添加点位标识
            Element[] pipes = (from pipe in PipeList select pipe.Component).ToArray();

            List<ElementId> ids = new List<ElementId>();

            foreach (Element pipe in pipes)
            {
                ids.Add(pipe.Id);
            }

            foreach (var t in lines)
            {
                ExtensibleStorageManager.WriteElementLinksWithChildren(t as DetailCurve, false, view.Id
                    , GetFamilyInstance().Id, ids);
            }

            foreach (var t in tags)
            {
                ExtensibleStorageManager.WriteElementLinksWithChildren(t, false, view.Id
                    , GetFamilyInstance().Id, ids);
            }

            foreach (var t in regions)
            {
                ExtensibleStorageManager.WriteElementLinksWithChildren(t, false, view.Id
                    , GetFamilyInstance().Id, ids);
            }

            return true;
        }
        /// <summary>
        /// Takes 4 mm times the view scale and halves it: at 1:100 that is 200 mm, about 0.656 ft.
        /// </summary>
        private double CalcAnnotationFontSize(View view)
        {
            const double bigFA005 = 4;
            return RevitUtils.MMtoFeet(bigFA005) * view.Scale / 2; // mm
        }

        //洁具
        internal bool DrawPlumbingFixture(View view, double rotation, Autodesk.Revit.DB.Transform transform)
        {
            // The label is the sanitary short name, or WC when that is empty. The method returns
            // true even when no point-name family is found, so fixtures never fall back to the
            // vector legend.
            string shortName = BradaDor.GetSetSanitaryShortName(PipeInfo.ActiveDocument, GetComponent());
            if (shortName.IsEmpty())
            {
                shortName = "WC";
            }

            double fontsize = CalcAnnotationFontSize(view);
            // The label sits one font size above the node's XY position.
            XYZ ptOrigin = Geometry.GetXY(Position) + YPlus * fontsize;

            //添加族实例
            string info = "";
            FamilySymbol type = BradaDor.GetFamilySymbolByName(HYAppInit.FamilysDir, "PointName.rfa", GetActiveDocument(), ref info);
            if (type != null)
            {
                var ins = GetActiveDocument().Create.NewFamilyInstance(ptOrigin, type, view);
                if (ins != null)
                {
                    Parameter param = ins.GetParameter("描述");
                    if (param != null && !string.IsNullOrEmpty(shortName))
                    {
                        param.Set(shortName);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// realOffset is half of 1 mm times the view scale, 50 mm at 1:100. The arc from PI to 2PI
        /// about a centre that far above the node is the lower half circle, so its lowest point
        /// touches the node.
        /// </summary>
        internal bool DrawFloorDrain(View view, double rotation, Autodesk.Revit.DB.Transform transform)
        {
            const double scale = 1;
                                            //地漏在平面图上的两根线条。
            double realOffset = RevitUtils.MMtoFeet(1 * view.Scale) / 2;
            XYZ direction = new XYZ(1, 0, 0);
            XYZ yDirection = new XYZ(0, 1, 0);
            XYZ ptCenterPoint = Geometry.GetXY(Position) + yDirection * realOffset;
            Autodesk.Revit.DB.Arc arc = Autodesk.Revit.DB.Arc.Create
                (ptCenterPoint
                , realOffset
                , Math.PI
                , Math.PI * 2
                , XYZ.BasisX, XYZ.BasisY);
            var outerCircle = GetActiveDocument().Create.NewDetailCurve(view, arc);
            //绘制近似直线
            double realWidth = RevitUtils.MMtoFeet(scale * view.Scale * 0.4);
            // The bar through the arc's centre overhangs it by 0.4 mm times the scale on each
            // side: at 1:100 that is 90 mm each way, 180 mm overall.
            XYZ startPoint = ptCenterPoint - direction * (realOffset + realWidth);
            XYZ endPoint = ptCenterPoint + direction * (realOffset + realWidth);
            var c1 = RevitUtils.NewDetailLine(view, startPoint, endPoint);

            //生成管道编号标志
            if (PipeList != null)
            {
                // Links both curves to the view, the node's instance and its pipes; with a null
                // pipe list no links are written.
                Element[] pipes = (from pipe in PipeList select pipe.Component).ToArray();
                List<ElementId> ids = new List<ElementId>();

                foreach (Element pipe in pipes)
                {
                    ids.Add(pipe.Id);
                }

                ExtensibleStorageManager.WriteElementLinksWithChildren(outerCircle, false, view.Id
                    , GetFamilyInstance().Id, ids);
                ExtensibleStorageManager.WriteElementLinksWithChildren(c1, false, view.Id
                    , GetFamilyInstance().Id, ids);
            }
            return true;
        }
        /// <summary>
        /// Both lines are horizontal: one 1.4 mm times the scale wide, centred on the node (140 mm
        /// at 1:100), the other 1 mm times the scale long (100 mm), centred half of that distance
        /// (50 mm) above the node.
        /// </summary>
        internal bool DrawCleanOut(View view, double rotation, Autodesk.Revit.DB.Transform transform)
        {
            const double scale = 1.4;
            double realWidth = RevitUtils.MMtoFeet(scale * view.Scale);
            XYZ ptCenterPoint = Geometry.GetXY(Position);//每次旋转都要重新计算

            XYZ c1Start = ptCenterPoint - XPlus * realWidth / 2;
            XYZ c1End = ptCenterPoint + XPlus * realWidth / 2;
            var poly = RevitUtils.NewDetailLine(view, c1Start, c1End);

            //在Y轴正方向偏离点位处绘制一条短线
            double realLength = RevitUtils.MMtoFeet(1 * view.Scale);
            double realOffset = RevitUtils.MMtoFeet(0.5 * view.Scale);

            XYZ c2Start = ptCenterPoint + YPlus * realOffset - XPlus * realLength / 2;
            XYZ c2End = ptCenterPoint + YPlus * realOffset + XPlus * realLength / 2;
            var line = RevitUtils.NewDetailLine(view, c2Start, c2End);
            
            if (PipeList != null)
            {
                Element[] pipes = (from pipe in PipeList select pipe.Component).ToArray();
                List<ElementId> ids = new List<ElementId>();

                foreach (Element pipe in pipes)
                {
                    ids.Add(pipe.Id);
                }

                ExtensibleStorageManager.WriteElementLinksWithChildren(poly, false, view.Id
                    , GetFamilyInstance().Id, ids);
                ExtensibleStorageManager.WriteElementLinksWithChildren(line, false, view.Id
                    , GetFamilyInstance().Id, ids);
            }
            return true;
        }
        internal bool DrawTrapPrimary(View view, double rotation, Autodesk.Revit.DB.Transform transform)
        {
            return false;
        }
        internal bool DrawTrapSecondary(View view, double rotation, Autodesk.Revit.DB.Transform transform)
        {
            return false;
        }
        /// <summary>
        /// Adds the XY start points of this node's pipes to its component's tracker. It draws
        /// nothing yet returns true until two distinct points are known, which can take more than
        /// one call because the tracker persists statically.
        /// </summary>
        internal bool DrawCheckHole(View view, double rotation, Autodesk.Revit.DB.Transform transform)
        {
            if (checkHoleTrackers == null)
            {
                checkHoleTrackers = new Dictionary<ElementId, EndpointTracker>();
            }
            EndpointTracker tracker = null;
            if (!checkHoleTrackers.TryGetValue(GetComponent().Id, out tracker))
            {
                tracker = new EndpointTracker();
                tracker.SetNodeId(GetComponent().Id);
                checkHoleTrackers.Add(GetComponent().Id, tracker);
            }
            double realOffset = RevitUtils.MMtoFeet(1 * view.Scale);
   
            XYZ ptCenterPoint = Geometry.GetXY(Position);

            XYZ ptStart = ptCenterPoint + YPlus * realOffset;

            XYZ cenLineStart = ptStart + YPlus * realOffset;

            foreach (PipeInfo pipeInfo in PipeList)
            {
                var ptStartPipe = pipeInfo.CurStartPoint(Position);
                tracker.AddPoint(Geometry.GetXY(ptStartPipe));
            }
            if (tracker.HasEndpoints())
            {
                // The main line runs between the two tracked points and the tick starts at their
                // midpoint; points (0,0) and (0,4) give a tick base at (0,2).
                ptCenterPoint = tracker.GetStartPoint();
                ptStart = tracker.GetEndPoint();
                cenLineStart = ptCenterPoint + (ptStart - ptCenterPoint) / 2;
            }
            else
            {
                return true;
            }

            //主线
            var l = RevitUtils.NewDetailLine(view, ptCenterPoint, ptStart);

            //横短线
            XYZ lStart = cenLineStart + XPlus * realOffset;
            // Horizontal tick one realOffset (1 mm times the scale) to the right of the midpoint.
            var c2 = RevitUtils.NewDetailLine(view, cenLineStart, lStart);

            //竖短线
            XYZ vStart = lStart + YPlus * realOffset * 0.5;
            XYZ vEnd = lStart - YPlus * realOffset * 0.5;

            var c3 = RevitUtils.NewDetailLine(view, vStart, vEnd);

            if (PipeList != null)
            {
                Element[] pipes = (from pipe in PipeList select pipe.Component).ToArray();
                List<ElementId> ids = new List<ElementId>();

                foreach (Element pipe in pipes)
                {
                    ids.Add(pipe.Id);
                }

                ExtensibleStorageManager.WriteElementLinksWithChildren(l, false, view.Id
                    , GetFamilyInstance().Id, ids);
                ExtensibleStorageManager.WriteElementLinksWithChildren(c2, false, view.Id
                    , GetFamilyInstance().Id, ids);
                ExtensibleStorageManager.WriteElementLinksWithChildren(c3, false, view.Id
                    , GetFamilyInstance().Id, ids);
            }

            return true;
        }
        /// <summary>
        /// Translates to the node's XY. The 45 degree Z rotation about the origin is multiplied on
        /// the right, so it turns the symbol about its own origin before the move, and only under
        /// the flag set by the latest ResolveOrientation or ResolveDirection call.
        /// </summary>
        private Autodesk.Revit.DB.Transform CalcPlaceTransform(LegendSide placeType)
        {
            // On the view's plane, as the node's other symbols are drawn (its position keeps the model's Z).
            Autodesk.Revit.DB.Transform placeTrafrom = Autodesk.Revit.DB.Transform.CreateTranslation(Geometry.GetXY(Position));

            //适用于特殊管阀件  明暗装旋转
            if (IsPipeAccessory() && GetStandpipeFlag() && placeType == LegendSide.TOPPUT && PipeList.Count == 2)
            {
                Autodesk.Revit.DB.Transform rotationFA005 = Assist.RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 4, XYZ.Zero);
                placeTrafrom = placeTrafrom.Multiply(rotationFA005);
            }

            return placeTrafrom;
        }

        /// <summary>
        /// transform1 is transform applied after a shift of -XY(symbol.Position). Straight edges
        /// (bulge 0) are projected through it, while arcs are rebuilt from their XY ends and bulge
        /// and broken into segments by Append, so the result holds lines only; null lines are
        /// dropped.
        /// </summary>
        private Autodesk.Revit.DB.CurveArray CreateCurveArrayFromLegend(Legend symbol,
            Autodesk.Revit.DB.Transform transform)
        {
            Autodesk.Revit.DB.CurveArray result = new Autodesk.Revit.DB.CurveArray();
            var translate = Assist.RevitVersionFuncs.CreateTranslation((-Geometry.GetXY(symbol.Position)));
            var transform1 = Autodesk.Revit.DB.Transform.Identity.Multiply(transform); 
            transform1 = transform1.Multiply(translate);

            foreach (var edge in symbol.CurveInfoList.Select(x => x.CurveObj))
            {
                if (Geometry.IsEqual(edge.Bulge, 0))
                {
                    Autodesk.Revit.DB.Line line = (edge.GetProjLine(transform1)) as Autodesk.Revit.DB.Line;
                    if (null != line)
                    {
                        result.Append(line);
                    }
                }
                else
                {
                    Autodesk.Revit.DB.Arc arc = Geometry.Arc((Geometry.GetXY(edge.StartPoint)), (Geometry.GetXY(edge.EndPoint)), edge.Bulge, transform1);
                    Append(arc, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Tessellate yields n points and so up to n-1 segments; a segment Line.CreateBound
        /// refuses, such as one too short for Revit, throws and is skipped by the empty catch.
        /// </summary>
        private void Append(Autodesk.Revit.DB.Arc arc, Autodesk.Revit.DB.CurveArray result)
        {
            if (null == arc) { return; }
            var points = arc.Tessellate(); //arc
            for (int i = 0; i < points.Count - 1; i++)
            {
                try
                {
                    Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(points[i], points[i + 1]);
                    if (null == line) { continue; }
                    result.Append(line);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Copies each curve through the placement transform into a new array, then makes all
        /// detail curves in one NewDetailCurveArray call.
        /// </summary>
        private Autodesk.Revit.DB.DetailCurveArray CreateDetailCurveArray(View view, Autodesk.Revit.DB.CurveArray curves, 
            LegendSide placeType, Autodesk.Revit.DB.Transform transform)
        {
            var lines = from Autodesk.Revit.DB.Curve x in curves
                        select x.CreateTransformed(transform);

            Autodesk.Revit.DB.CurveArray newarray = new Autodesk.Revit.DB.CurveArray();

            foreach (var v in lines)
            {
                newarray.Append(v);
            }
            return GetActiveDocument().Create.NewDetailCurveArray(view, newarray);
        }

        private List<TextNote> GenerateTextNote(View view, Legend symbol,
            Autodesk.Revit.DB.Transform transform, Autodesk.Revit.DB.Transform placeTrafrom)
        {
            var notes = symbol.TextNoteInfoList;
            var type = ExternalCommandDataExtension.CreateTextNoteType(GetCommandData());
            List<TextNote> tags = new List<TextNote>();
            foreach (var note in notes)
            {
                // Half width and half height are the note's box size times transform.Scale, taken
                // as millimetres and converted to feet; a 10-wide box at scale 1 gives 5 mm, about
                // 0.0164 ft.
                double offset = note.m_BoundingBoxWidth * RevitUtils.MMtoFeet(transform.Scale) * 0.5;
                double halfHeight = note.m_BoundingBoxHeight * RevitUtils.MMtoFeet(transform.Scale) * 0.5;
                // Centres are mapped by placeTrafrom and reduced by Geometry.GetXY; a note with
                // empty text adds null to the list.
                var notePoint = Geometry.GetXY(Geometry.TransformPoint(note.m_Center, placeTrafrom));
                var tag = CreateTextNote(notePoint, offset, halfHeight, note.m_Text, type, view);
                tags.Add(tag);
            }
            return tags;
        }

        /// <summary>
        /// Empty text returns null before any geometry is made. Otherwise it first draws a full
        /// circle of radius halfHeight plus 100 mm around the origin as a detail curve that is
        /// neither returned nor linked, then places middle-centred text raised by halfHeight, with
        /// halfWidth as the width argument.
        /// </summary>
        private TextNote CreateTextNote(XYZ origin, double halfWidth, double halfHeight, string text, TextNoteType type, View view)
        {
            if (string.IsNullOrEmpty(text)) { return null; }

            double realRadius = halfHeight + RevitUtils.MMtoFeet(100);
            Autodesk.Revit.DB.Arc arc = Autodesk.Revit.DB.Arc.Create
                (origin
                , realRadius
                , 0
                , Math.PI * 2
                , XYZ.BasisX, XYZ.BasisY);
            GetActiveDocument().Create.NewDetailCurve(view, arc);

            XYZ point = (Geometry.GetXY(origin)) + halfHeight * new XYZ(0, 1, 0);
            var config = TextAlignFlags.TEF_ALIGN_MIDDLE | TextAlignFlags.TEF_ALIGN_CENTER;

            TextNote tag = GetCommandData().Application.ActiveUIDocument.Document.GetTextNode(view, point, new XYZ(1, 0, 0),
                   new XYZ(0, 1, 0), halfWidth, config, text);

            if (tag != null && type != null)
            {
                tag.TextNoteType = type;
            }

            return tag;
        }

        /// <summary>
        /// An empty list returns early, so no region type is looked up or created. One region type
        /// id serves every surface; GenerateOne can return null, and those nulls stay in the list.
        /// </summary>
        private List<Autodesk.Revit.DB.FilledRegion> GenerateFillRegion(View view, Legend symbol,
            Autodesk.Revit.DB.Transform transform, Autodesk.Revit.DB.Transform placeTrafrom)
        {
            var surfaces = symbol.FillRegionList;
            if (surfaces.IsEmpty())
            {
                return new List<Autodesk.Revit.DB.FilledRegion>();
            }

            ElementId ID = CreateRegionType();

            return (from surface in surfaces
                    select GenerateOne(surface, ID, transform, placeTrafrom)).ToList();
        }

        /// <summary>
        /// Returns the id of a FilledRegionType whose name matches the one shown ordinally.
        /// Otherwise it duplicates the first existing type under that name, which creates an
        /// element and so needs an open transaction, and sets the named fill pattern when found and
        /// black colour, ignoring a colour failure. Returns null when the document has no region
        /// types or Duplicate yields nothing.
        /// </summary>
        private ElementId CreateRegionType()
        {
            string ReFulllineTypeName = "细实线";
            Autodesk.Revit.DB.Document doc = revit.Application.ActiveUIDocument.Document;
            var items = doc.GetElements<FilledRegionType>();

            FilledRegionType line = items.FirstOrDefault(a => string.CompareOrdinal(a.Name, ReFulllineTypeName) == 0);
            if (line != null)
            {
                return line.Id;
            }

            if (items.Any())
            {
                line = items.First();
                FilledRegionType regionType = line.Duplicate(ReFulllineTypeName) as FilledRegionType;

                if (regionType == null) { return null; }

                var type = RevitUtils.FindFillPatternElement(doc, "填充区域");
                if (type != null)
                {
                    Assist.RevitVersionFuncs.SetFillPatternId(ref regionType, type.Id);
                }
                try
                {
                    Assist.RevitVersionFuncs.SetFillRegionColor(ref regionType, new Autodesk.Revit.DB.Color(0, 0, 0));
                }
                catch
                {

                }
                
                return regionType.Id;
            }

            return null;
        }

        /// <summary>
        /// Each edge is mapped by transform first. An arc's mid point comes from its centre and the
        /// bulge sign, using +Z as normal for a positive bulge and -Z otherwise, and Arc.Create
        /// then passes through start, end and mid.
        /// </summary>
        private Autodesk.Revit.DB.FilledRegion GenerateOne(FillRegion surface, ElementId fillRegionID,
            Autodesk.Revit.DB.Transform transform, Autodesk.Revit.DB.Transform placeTrafrom)
        {
            Autodesk.Revit.DB.CurveLoop curve = new Autodesk.Revit.DB.CurveLoop();

            foreach (var point in surface.EdgeLoop)
            {
                Autodesk.Revit.DB.Curve edge = null;
                if (point.IsArc)
                {
                    var sourcePoint = Geometry.TransformPoint(point.StartPoint, transform);
                    var destPoint = Geometry.TransformPoint(point.EndPoint, transform);
                    XYZ center = null;
                    Geometry.GetCenterWithBulge(sourcePoint, destPoint, point.Bulge, ref center);
                    var midPoint = Geometry.CalculatMidPoint(sourcePoint, destPoint, center, point.Bulge > 0 ? XYZ.BasisZ : -XYZ.BasisZ);
                    edge = Autodesk.Revit.DB.Arc.Create(sourcePoint, destPoint, midPoint);
                    if (null == edge) { continue; }
                }
                else
                {
                    var sourcePoint = Geometry.TransformPoint(point.StartPoint, transform);
                    var destPoint = Geometry.TransformPoint(point.EndPoint, transform);
                    edge = Geometry.CreateLine(sourcePoint, destPoint);
                    if (null == edge) { continue; }
                }

                // Each surviving edge is placed by placeTrafrom; the first one CurveLoop.Append
                // rejects ends the loop, so later edges are dropped.
                Autodesk.Revit.DB.Curve transEdge = Assist.RevitVersionFuncs.CreateTransformed(placeTrafrom, edge);
                try
                {
                    curve.Append(transEdge);
                }
                catch (Exception)
                {
                    break;
                }

            }

            List<Autodesk.Revit.DB.CurveLoop> loop = new List<Autodesk.Revit.DB.CurveLoop>();
            loop.Add(curve);
            // The region goes into the active view of the active document; any creation error
            // gives null.
            try
            {
                return Autodesk.Revit.DB.FilledRegion.Create(revit.Application.ActiveUIDocument.Document,
                   fillRegionID, revit.Application.ActiveUIDocument.ActiveView.Id, loop);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Remembers the first point given and the latest point that differs from it; later
        /// distinct points overwrite the end, and points equal to the start are ignored.
        /// </summary>
        private class EndpointTracker
        {
            private ElementId nodeId;
            private XYZ startPoint;
            private XYZ endPoint;

            internal ElementId GetNodeId()
            {
                return nodeId;
            }

            internal void SetNodeId(ElementId value)
            {
                nodeId = value;
            }

            internal XYZ GetStartPoint()
            {
                return startPoint;
            }

            internal void SetStartPoint(XYZ value)
            {
                startPoint = value;
            }

            internal XYZ GetEndPoint()
            {
                return endPoint;
            }

            internal void SetEndPoint(XYZ value)
            {
                endPoint = value;
            }

            internal void AddPoint(XYZ point)
            {
                if (GetStartPoint() == null)
                {
                    SetStartPoint(point);
                    return;
                }
                // Equality is judged by Geometry.IsEqual; adding A, A, B and C leaves start A and
                // end C.
                if (!Geometry.IsEqual(point, GetStartPoint()))
                {
                    SetEndPoint(point);
                }
            }

            internal bool HasEndpoints()
            {
                return GetStartPoint() != null && GetEndPoint() != null;
            }
        }

    }
}
