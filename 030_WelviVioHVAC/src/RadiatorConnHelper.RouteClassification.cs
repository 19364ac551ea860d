/*
 * Sorts how a radiator's inlet and outlet branches sit relative to two main pipes into
 * ConnectionPattern cases, and chains branch reconnection along a supply main. DetermineRouteCase
 * reads the riser state and directions of the mains and passes them to a riser, horizontal or
 * vertical classifier. Those classifiers share helpers for plan distances, flattened centre lines
 * and minimum single- and double-elbow runs. ReconnectPipes walks a list of connection parameters,
 * routes each side, regenerates the document and carries the furthest resulting pipe into the next
 * step. It then calls ConnectToCollidingPipe, which reads and empties the class's createdPipes
 * list. Failures show up as a false result plus the text stored in Message.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// Joins the first pipe in createdPipes that collides with this radiator's inlet or outlet
        /// pipe, using union fittings oriented against the radiator's facing direction. It returns
        /// true when no collision is found, and otherwise whatever NewUnionFittings reports for
        /// that one pair. In every case createdPipes is emptied before returning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ConnectToCollidingPipe(WelviVio.Revit.RadiatorConnParam param)
        {
            bool result = true;
            foreach (Autodesk.Revit.DB.Plumbing.Pipe pipe in createdPipes)
            {
                SoldeDex pipeConnect = new SoldeDex();
                // Collision is tested only against pipe-curve elements (OST_PipeCurves), so
                // fittings or equipment touching the new pipe play no part in matching the inlet
                // and outlet pipes.
                System.Collections.Generic.List<Autodesk.Revit.DB.ElementId> collidingIds = pipeConnect.GetElementByCollision(pipe, Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves, Doc);
                string message = "";
                System.Collections.Generic.List<Autodesk.Revit.DB.Plumbing.Pipe> resultPipes = new System.Collections.Generic.List<Autodesk.Revit.DB.Plumbing.Pipe>();
                // IsValidObject screens out an inlet pipe whose element is no longer valid in the
                // document. The inlet is tested before the outlet, so a new pipe touching both is
                // joined to the inlet.
                if (param.InPipe.IsValidObject && collidingIds.Contains(param.InPipe.Id))
                {
                    result = pipeConnect.NewUnionFittings(pipe, param.InPipe, Doc, -param.FacingOrientation, ref message, ref resultPipes);
                    // Stops at the first match: later created pipes are not checked, and result
                    // reflects this single union only.
                    break;
                }
                else if (param.OutPipe.IsValidObject && collidingIds.Contains(param.OutPipe.Id))
                {
                    result = pipeConnect.NewUnionFittings(pipe, param.OutPipe, Doc, -param.FacingOrientation, ref message, ref resultPipes);
                    break;
                }
            }
            // Cleared even when nothing collided, so the pipes of one radiator are not matched
            // again when ReconnectPipes handles the next radiator.
            createdPipes = new System.Collections.Generic.List<Autodesk.Revit.DB.Plumbing.Pipe>();
            return result;
        }
        /// <summary>
        /// Builds two lines and hands the perpendicularity test to ObmeMex.IsVertical: one line
        /// runs from the connector origin outward along BasisZ, the other through the pipe's start
        /// and end connector origins.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsPipeVerticalToConnector(Autodesk.Revit.DB.Connector connector, Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            Autodesk.Revit.DB.XYZ origin = connector.Origin;
            // The end point lies one BasisZ step from the origin, so this line carries the
            // connector's outward direction.
            Autodesk.Revit.DB.XYZ endPoint = origin.Add(connector.CoordinateSystem.BasisZ);
            WelviVio.Revit.ObmeMex connectorLine = new WelviVio.Revit.ObmeMex(origin, endPoint);
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> piping = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
            // True when the pipe's centre line is perpendicular to the connector's outward axis
            // (BasisZ), judged by ObmeMex.IsVertical.
            if (new WelviVio.Revit.ObmeMex(piping.StartConnector.Origin, piping.EndConnector.Origin).IsVertical(connectorLine.Line))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Decides whether the connector points straight at the pipe in plan. It projects the
        /// connector origin onto the unbounded pipe axis, levels that foot point to the connector's
        /// height, and compares the unit vector from connector to foot with the connector's unit
        /// BasisZ. Example: a connector at (0,0,1) facing +X, with a pipe running along Y through
        /// x=2, gives foot (2,0,1), vector (2,0,0) and unit (1,0,0), so the result is true. With
        /// the pipe at x=-2 the unit vector is (-1,0,0) and the result is false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsConnectorFacingPipe(Autodesk.Revit.DB.Connector connector, Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            Autodesk.Revit.DB.XYZ direction = connector.CoordinateSystem.BasisZ.Normalize();
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> piping = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
            WelviVio.Revit.ObmeMex pipeLine = new WelviVio.Revit.ObmeMex(piping.StartConnector.Origin, piping.EndConnector.Origin);
            // Unbounding lets the projection land beyond the pipe's ends, so a connector aimed at
            // the pipe's extension still counts as facing it.
            pipeLine.MakeUnBound();
            Autodesk.Revit.DB.XYZ projection = pipeLine.GetProject(connector.Origin);
            // The compared vector is levelled to the connector's own Z, so only a connector whose
            // BasisZ is horizontal can match; one tilted up or down returns false.
            if (new Autodesk.Revit.DB.XYZ(projection.X, projection.Y, connector.Origin.Z).Subtract(connector.Origin).Normalize().IsAlmostEqualTo(direction))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the radiator by param.ElementId from document and routes on the riser state of the
        /// two mains. Two parallel risers go to ClassifyRiserRoute. Two parallel non-risers go to
        /// ClassifyHorizontalRoute when parallel to the outlet pipe, to ClassifyVerticalRoute when
        /// perpendicular to it, and give Direct otherwise. Non-parallel mains give RiserInvalid or
        /// Invalid. One riser with one non-riser matches neither branch and falls through to the
        /// initial Direct.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RadiatorConnHelper.ConnectionPattern DetermineRouteCase(WelviVio.Revit.RadiatorConnParam param, Autodesk.Revit.DB.Plumbing.Pipe firstMainPipe, Autodesk.Revit.DB.Plumbing.Pipe secondMainPipe)
        {
            RadiatorConnHelper.ConnectionPattern pattern = RadiatorConnHelper.ConnectionPattern.Direct;
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> firstPiping = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(firstMainPipe);
            WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> secondPiping = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(secondMainPipe);
            // The as-cast yields null when the element is not a FamilyInstance, and the next line
            // reads FacingOrientation from it directly. So param.ElementId must name a family
            // instance.
            Autodesk.Revit.DB.FamilyInstance radiator = WelviVio.Revit.RevitDocumentExtension.GetElementById(document, new Autodesk.Revit.DB.ElementId(param.ElementId)) as Autodesk.Revit.DB.FamilyInstance;
            Autodesk.Revit.DB.XYZ facingOrientation = radiator.FacingOrientation;
            Autodesk.Revit.DB.XYZ handOrientation = radiator.HandOrientation;
            firstPiping.GetOuterDiameter();
            secondPiping.GetOuterDiameter();
            if (WelviVio.Revit.BradaDor.isRiserPipe(firstMainPipe) && WelviVio.Revit.BradaDor.isRiserPipe(secondMainPipe))
            {
                if (!firstPiping.IsParallel(secondPiping.Piping))
                {
                    return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
                }
                return this.ClassifyRiserRoute(param, firstPiping, secondPiping);
            }
            else if (!WelviVio.Revit.BradaDor.isRiserPipe(firstMainPipe) && !WelviVio.Revit.BradaDor.isRiserPipe(secondMainPipe))
            {
                if (!firstPiping.IsParallel(secondPiping.Piping))
                {
                    return RadiatorConnHelper.ConnectionPattern.Invalid;
                }
                // Only the outlet pipe's direction decides between the horizontal and vertical
                // classifiers; the inlet pipe's direction is not consulted.
                if (firstPiping.IsParallel(param.OutPipe))
                {
                    return this.ClassifyHorizontalRoute(param, firstPiping, secondPiping);
                }
                if (firstPiping.IsVertical(param.OutPipe))
                {
                    // Unlike the other branches, this stores the result and leaves through the
                    // final return, which hands back the same value.
                    pattern = this.ClassifyVerticalRoute(param, firstPiping, secondPiping);
                }
                else
                {
                    return RadiatorConnHelper.ConnectionPattern.Direct;
                }
            }
            return pattern;
        }
        /// <summary>
        /// Classifies non-riser mains that run perpendicular to the outlet pipe. It compares the
        /// heights of the mains' start connectors with the inlet and outlet connector heights,
        /// treating values within this.Tolerance as equal. Three height situations are tried: both
        /// mains clear of the connector band, a main at its connector's height, and neither main at
        /// its connector's height. Any combination not matched ends as Invalid. Heights come from
        /// start connectors only, so each main is treated as level.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RadiatorConnHelper.ConnectionPattern ClassifyVerticalRoute(WelviVio.Revit.RadiatorConnParam param, WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> firstPiping, WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> secondPiping)
        {
            double firstDiameter = firstPiping.GetOuterDiameter();
            double secondDiameter = secondPiping.GetOuterDiameter();
            double inDiameter = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(param.InPipe).GetOuterDiameter();
            double outDiameter = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(param.OutPipe).GetOuterDiameter();
            WelviVio.Revit.ObmeMex connectorLine = new WelviVio.Revit.ObmeMex(param.InExPipeConn.Origin, param.InExPipeConn.Origin.Add(param.InExPipeConn.CoordinateSystem.BasisZ));
            connectorLine.MakeUnBound();
            WelviVio.Revit.ObmeMex firstLine = new WelviVio.Revit.ObmeMex(firstPiping.StartConnector.Origin, firstPiping.EndConnector.Origin);
            WelviVio.Revit.ObmeMex secondLine = new WelviVio.Revit.ObmeMex(secondPiping.StartConnector.Origin, secondPiping.EndConnector.Origin);
            double inZ = param.InConnector.Origin.Z;
            double outZ = param.OutConnector.Origin.Z;
            // bottomZ is the underside of whichever connector is lower and topZ the top of
            // whichever is higher, each widened by that branch pipe's outer radius. Example: inZ
            // 1.0 with diameter 0.1 and outZ 0.5 with diameter 0.2 give bottomZ 0.5−0.1=0.4 and
            // topZ 1.0+0.05=1.05. When inZ equals outZ, both bounds use the outlet pipe.
            double bottomZ = inZ < outZ ? inZ - inDiameter / 2.0 : outZ - outDiameter / 2.0;
            double topZ = inZ > outZ ? inZ + inDiameter / 2.0 : outZ + outDiameter / 2.0;
            double firstZ = firstPiping.StartConnector.Origin.Z;
            double secondZ = secondPiping.StartConnector.Origin.Z;
            // The centre lines are flattened to Z 0 and unbounded, so distances to them measure
            // plan offset whatever the main's height.
            WelviVio.Revit.ObmeMex firstFlatLine = this.CreatePipeCenterLine(firstPiping);
            WelviVio.Revit.ObmeMex secondFlatLine = this.CreatePipeCenterLine(secondPiping);
            // inToSecond pairs the inlet with the second main and outToFirst pairs the outlet with
            // the first main, the same pairing the elbow minima below use.
            double inToSecond = this.HorizontalDistanceToLine(param.InConnector.Origin, secondLine);
            double outToFirst = this.HorizontalDistanceToLine(param.OutConnector.Origin, firstLine);
            double mainDistance = firstPiping.GetDistance(secondPiping.Piping);
            // Mains closer than 1.5 times the sum of their outer radii are rejected; two mains of
            // diameter 0.1, for example, need mainDistance of at least 0.15.
            if (mainDistance < (firstDiameter / 2.0 + secondDiameter / 2.0) * 1.5)
            {
                return RadiatorConnHelper.ConnectionPattern.Invalid;
            }
            // First situation: both mains wholly above topZ by more than Tolerance, or both with
            // tops below bottomZ plus Tolerance. Above demands clearance beyond Tolerance, while
            // below admits an overlap of up to Tolerance.
            if ((firstZ - firstDiameter / 2.0 - topZ > this.Tolerance && secondZ - secondDiameter / 2.0 - topZ > this.Tolerance) || (firstZ + firstDiameter / 2.0 - bottomZ < this.Tolerance && secondZ + secondDiameter / 2.0 - bottomZ < this.Tolerance))
            {
                // Only mains that GetXYDistance reports at exactly zero plan separation are
                // classified here; any other layout in this situation ends as Invalid.
                if (secondLine.GetXYDistance(firstLine.Line, 0.0001) == 0.0)
                {
                    double firstToIn = firstFlatLine.GetDistance(param.InConnector.Origin);
                    double secondToIn = secondFlatLine.GetDistance(param.InConnector.Origin);
                    // The main whose flattened line is nearer the inlet connector counts as near;
                    // on a tie FirstNearStacked wins.
                    if (firstToIn > secondToIn)
                    {
                        return RadiatorConnHelper.ConnectionPattern.SecondNearStacked;
                    }
                    return RadiatorConnHelper.ConnectionPattern.FirstNearStacked;
                }
            }
            else if (System.Math.Abs(firstZ - outZ) <= this.Tolerance || System.Math.Abs(secondZ - inZ) <= this.Tolerance)
            {
                if (secondLine.GetXYDistance(firstLine.Line, 0.0001) == 0.0)
                {
                    // Inlet and outlet must differ in height by more than Tolerance; with equal
                    // heights this stacked case ends as Invalid.
                    if (System.Math.Abs(inZ - outZ) > this.Tolerance)
                    {
                        // Single- and double-elbow minima per side: the inlet side avoids the
                        // second main using the inlet pipe's radius, and the outlet side avoids
                        // the first main using the outlet pipe's radius.
                        double inSingleElbow = RadiatorConnHelper.GetMinSingleElbowLength(secondDiameter / 2.0, inDiameter / 2.0);
                        double outSingleElbow = RadiatorConnHelper.GetMinSingleElbowLength(firstDiameter / 2.0, outDiameter / 2.0);
                        double inDoubleElbow = RadiatorConnHelper.GetMinDoubleElbowLength(secondDiameter / 2.0, firstDiameter / 2.0, inDiameter / 2.0);
                        double outDoubleElbow = RadiatorConnHelper.GetMinDoubleElbowLength(firstDiameter / 2.0, secondDiameter / 2.0, outDiameter / 2.0);
                        // Both mains sit at their connectors' heights. Both tests need inToSecond
                        // above the single-elbow minimum. mainDistance above the double-elbow
                        // minimum picks double elbows, and between the two minima picks single
                        // elbows. The bounds are strict, so a value exactly at a minimum ends as
                        // Invalid.
                        if (System.Math.Abs(outZ - firstZ) <= this.Tolerance && System.Math.Abs(inZ - secondZ) <= this.Tolerance)
                        {
                            if (inToSecond > inSingleElbow && mainDistance > inDoubleElbow)
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidBothDoubleElbow;
                            }
                            else if (inToSecond > inSingleElbow && mainDistance > inSingleElbow && mainDistance < inDoubleElbow)
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidBothSingleElbow;
                            }
                        }
                        else if (System.Math.Abs(inZ - secondZ) <= this.Tolerance)
                        {
                            // The Between variants apply when firstZ lies strictly between secondZ
                            // and outZ, whichever of the two is higher. Example: secondZ 2, outZ 1
                            // and firstZ 1.5 qualify.
                            if ((firstZ < secondZ && firstZ > outZ) || (firstZ > secondZ && firstZ < outZ))
                            {
                                if (inToSecond > inSingleElbow && mainDistance > inSingleElbow && mainDistance < inDoubleElbow)
                                {
                                    return RadiatorConnHelper.ConnectionPattern.AvoidSecondSingleElbowBetween;
                                }
                                else if (inToSecond > inSingleElbow && mainDistance > inDoubleElbow)
                                {
                                    return RadiatorConnHelper.ConnectionPattern.AvoidSecondDoubleElbowBetween;
                                }
                            }
                            else if (inToSecond > inSingleElbow && mainDistance > inSingleElbow && mainDistance < inDoubleElbow)
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidSecondSingleElbow;
                            }
                            else if (inToSecond > inSingleElbow && mainDistance > inDoubleElbow)
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidSecondDoubleElbow;
                            }
                        }
                        else if ((secondZ < firstZ && secondZ > inZ) || (secondZ > firstZ && secondZ < inZ))
                        {
                            if (outToFirst > outSingleElbow && mainDistance > outSingleElbow && mainDistance < outDoubleElbow)
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidFirstSingleElbowBetween;
                            }
                            else if (outToFirst > outSingleElbow && mainDistance > outDoubleElbow)
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidFirstDoubleElbowBetween;
                            }
                        }
                        else if (outToFirst > outSingleElbow && mainDistance > outSingleElbow && mainDistance < outDoubleElbow)
                        {
                            return RadiatorConnHelper.ConnectionPattern.AvoidFirstSingleElbow;
                        }
                        else if (outToFirst > outSingleElbow && mainDistance > outDoubleElbow)
                        {
                            return RadiatorConnHelper.ConnectionPattern.AvoidFirstDoubleElbow;
                        }
                    }
                }
                else
                {
                    // Mains not stacked in plan. inOffset is the inlet's plan distance from the
                    // first main and outOffset the outlet's plan distance from the second main;
                    // the larger offset decides which main counts as near.
                    double inOffset = this.HorizontalDistanceFromLine(firstFlatLine, param.InConnector.Origin);
                    double outOffset = this.HorizontalDistanceFromLine(secondFlatLine, param.OutConnector.Origin);
                    // With the first main at the outlet's height, FirstNear needs outOffset to be
                    // larger. Otherwise SecondNear is given only if the second main is also at the
                    // inlet's height, and anything else ends as Invalid.
                    if (System.Math.Abs(outZ - firstZ) <= this.Tolerance)
                    {
                        if (outOffset > inOffset)
                        {
                            return RadiatorConnHelper.ConnectionPattern.FirstNear;
                        }
                        else if (System.Math.Abs(inZ - secondZ) <= this.Tolerance)
                        {
                            return RadiatorConnHelper.ConnectionPattern.SecondNear;
                        }
                    }
                    else if (System.Math.Abs(inZ - secondZ) <= this.Tolerance)
                    {
                        // With only the second main at the inlet's height, SecondNear needs
                        // inOffset strictly larger; when it is not, the path ends as Invalid.
                        if (inOffset > outOffset)
                        {
                            return RadiatorConnHelper.ConnectionPattern.SecondNear;
                        }
                        else if (System.Math.Abs(outZ - firstZ) <= this.Tolerance)
                        {
                            return RadiatorConnHelper.ConnectionPattern.FirstNear;
                        }
                    }
                }
            }
            else if (System.Math.Abs(inZ - secondZ) > this.Tolerance && System.Math.Abs(outZ - firstZ) > this.Tolerance)
            {
                // Third situation: neither main at its connector's height. Only plan-stacked mains
                // are classified, by where each main's height falls relative to inZ and outZ.
                if (secondLine.GetXYDistance(firstLine.Line, 0.0001) == 0.0)
                {
                    // Inlet above outlet, with the second main above the first. Example: inZ 2,
                    // outZ 1, secondZ 1.5 and firstZ 1.2 put secondZ between the connectors and
                    // firstZ above outZ, so the result is Direct. With firstZ 0.8 instead, the
                    // result is SecondNearStacked.
                    if (inZ > outZ && secondZ > firstZ)
                    {
                        if ((secondZ > inZ && firstZ > outZ && firstZ < inZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.FirstNearStacked;
                        }
                        else if ((secondZ < inZ && secondZ > outZ && firstZ > outZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.Direct;
                        }
                        else if ((secondZ < inZ && secondZ > outZ && firstZ < outZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.SecondNearStacked;
                        }
                    }
                    else if (outZ > inZ && firstZ > secondZ)
                    {
                        // Outlet above inlet, with the first main above the second: the same three
                        // tests, with the roles of the mains and of the connectors swapped.
                        if ((firstZ > outZ && secondZ < outZ && secondZ > inZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.SecondNearStacked;
                        }
                        else if ((firstZ < outZ && firstZ > inZ && secondZ > inZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.Direct;
                        }
                        else if ((firstZ < outZ && firstZ > inZ && secondZ < inZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.FirstNearStacked;
                        }
                    }
                }
            }
            else
            {
                return RadiatorConnHelper.ConnectionPattern.Invalid;
            }
            // Every path above that does not return a pattern ends here as Invalid.
            return RadiatorConnHelper.ConnectionPattern.Invalid;
        }
        /// <summary>
        /// Measures the plan distance from point to its projection on line: the projection is moved
        /// to the point's height before measuring. Example: point (0,0,5) projecting to (3,4,0) is
        /// measured against (3,4,5), giving 5. A null point or line yields 0, which is
        /// indistinguishable from a point lying on the line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double HorizontalDistanceToLine(Autodesk.Revit.DB.XYZ point, WelviVio.Revit.ObmeMex line)
        {
            if (point == null || line == null)
            {
                return 0;
            }
            Autodesk.Revit.DB.XYZ projection = line.GetProject(point);
            Autodesk.Revit.DB.XYZ levelPoint = new Autodesk.Revit.DB.XYZ(projection.X, projection.Y, point.Z);
            return point.DistanceTo(levelPoint);
        }
        /// <summary>
        /// Returns the lesser value, and first on a tie; when first is NaN the comparison fails and
        /// second is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double SmallerOf(double first, double second)
        {
            if (first <= second)
            {
                return first;
            }
            return second;
        }
        /// <summary>
        /// Same plan-distance measure as HorizontalDistanceToLine, with the line as the first
        /// argument; only a null line returns 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double HorizontalDistanceFromLine(WelviVio.Revit.ObmeMex line, Autodesk.Revit.DB.XYZ point)
        {
            double distance = 0;
            if (line == null)
            {
                return distance;
            }
            Autodesk.Revit.DB.XYZ projection = line.GetProject(point);
            Autodesk.Revit.DB.XYZ levelPoint = new Autodesk.Revit.DB.XYZ(projection.X, projection.Y, point.Z);
            return point.DistanceTo(levelPoint);
        }
        /// <summary>
        /// Builds an unbounded line through the pipe's start and end connector origins. By default
        /// both ends are dropped to Z 0, so later distances to the line ignore height; every caller
        /// in this file uses that default.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private WelviVio.Revit.ObmeMex CreatePipeCenterLine(WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> piping, bool flatten = true)
        {
            Autodesk.Revit.DB.XYZ startPoint = null;
            Autodesk.Revit.DB.XYZ endPoint = null;
            if (flatten)
            {
                startPoint = WelviVio.Revit.BradaDor.SetZToZero(piping.StartConnector.Origin);
                endPoint = WelviVio.Revit.BradaDor.SetZToZero(piping.EndConnector.Origin);
            }
            else
            {
                startPoint = piping.StartConnector.Origin;
                endPoint = piping.EndConnector.Origin;
            }
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(startPoint, endPoint);
            line.MakeUnBound();
            return line;
        }
        /// <summary>
        /// Minimum run for a one-elbow bypass: the summed radii divided by sin 45°, which
        /// multiplies them by about 1.414. Example: radii 0.05 and 0.025 give 0.075 × 1.414 ≈
        /// 0.106.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetMinSingleElbowLength(double rAvoidMainPipe, double rBranchPipe)
        {
            return (rAvoidMainPipe + rBranchPipe) / System.Math.Sin(45.0 * (System.Math.PI / 180.0));
        }
        /// <summary>
        /// Minimum run for a two-elbow bypass: the connecting-main and branch radii scaled by
        /// ElbowFactor, plus the avoided main's radius over sin 45°. The result is never less than
        /// 16 branch radii. Example: a branch radius of 0.025 sets a floor of 0.4, so a computed
        /// 0.3 is raised to 0.4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double GetMinDoubleElbowLength(double rAvoidMainPipe, double rConnMainPipe, double rBranchPipe)
        {
            double length = (rConnMainPipe + rBranchPipe) * ElbowFactor + rAvoidMainPipe / System.Math.Sin(45.0 * (System.Math.PI / 180.0));
            double minLength = rBranchPipe * 16.0;
            if (length >= minLength)
            {
                return length;
            }
            return minLength;
        }
        /// <summary>
        /// Classifies two parallel risers by where the axis of InExPipeConn passes them. Each
        /// riser's start is projected onto that unbounded axis and then back onto the riser; the
        /// vector between the two points is the riser's perpendicular offset from the axis. An
        /// offset shorter than the riser radius plus the matching branch radius (first with outlet,
        /// second with inlet) means the axis runs into that riser.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RadiatorConnHelper.ConnectionPattern ClassifyRiserRoute(WelviVio.Revit.RadiatorConnParam param, WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> firstPiping, WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> secondPiping)
        {
            double firstDiameter = firstPiping.GetOuterDiameter();
            double secondDiameter = secondPiping.GetOuterDiameter();
            double inDiameter = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(param.InPipe).GetOuterDiameter();
            double outDiameter = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(param.OutPipe).GetOuterDiameter();
            WelviVio.Revit.ObmeMex connectorLine = new WelviVio.Revit.ObmeMex(param.InExPipeConn.Origin, param.InExPipeConn.Origin.Add(param.InExPipeConn.CoordinateSystem.BasisZ));
            connectorLine.MakeUnBound();
            WelviVio.Revit.ObmeMex firstLine = new WelviVio.Revit.ObmeMex(firstPiping.StartConnector.Origin, firstPiping.EndConnector.Origin);
            firstLine.MakeUnBound();
            WelviVio.Revit.ObmeMex secondLine = new WelviVio.Revit.ObmeMex(secondPiping.StartConnector.Origin, secondPiping.EndConnector.Origin);
            secondLine.MakeUnBound();
            Autodesk.Revit.DB.XYZ firstOnAxis = connectorLine.GetProject(firstPiping.StartConnector.Origin);
            Autodesk.Revit.DB.XYZ secondOnAxis = connectorLine.GetProject(secondPiping.StartConnector.Origin);
            Autodesk.Revit.DB.XYZ firstProjection = firstLine.GetProject(firstOnAxis);
            Autodesk.Revit.DB.XYZ secondProjection = secondLine.GetProject(secondOnAxis);
            Autodesk.Revit.DB.XYZ firstOffset = firstOnAxis - firstProjection;
            Autodesk.Revit.DB.XYZ secondOffset = secondOnAxis - secondProjection;
            Autodesk.Revit.DB.XYZ origin = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.0);
            // The axis runs into both risers: the riser whose axis point is nearer the connector
            // counts as near, and a tie gives RiserSecondNear.
            if (firstOffset.DistanceTo(origin) < firstDiameter / 2.0 + outDiameter / 2.0 && secondOffset.DistanceTo(origin) < secondDiameter / 2.0 + inDiameter / 2.0)
            {
                if (firstOnAxis.DistanceTo(param.InExPipeConn.Origin) < secondOnAxis.DistanceTo(param.InExPipeConn.Origin))
                {
                    return RadiatorConnHelper.ConnectionPattern.RiserFirstNear;
                }
                else
                {
                    return RadiatorConnHelper.ConnectionPattern.RiserSecondNear;
                }
            }
            else if (firstOffset.DistanceTo(origin) < firstDiameter / 2.0 + outDiameter / 2.0 || secondOffset.DistanceTo(origin) < secondDiameter / 2.0 + inDiameter / 2.0)
            {
                // The axis runs into exactly one riser.
                if (firstOffset.DistanceTo(origin) < firstDiameter / 2.0 + outDiameter / 2.0)
                {
                    // Axis points closer than the two riser radii combined mean the risers sit
                    // side by side across the axis, so the blocking first riser must be bypassed.
                    // The second riser's offset must exceed the double-elbow minimum, or failing
                    // that the single-elbow minimum; otherwise the result is RiserInvalid.
                    if (firstOnAxis.DistanceTo(secondOnAxis) < (firstDiameter + secondDiameter) / 2.0)
                    {
                        if (secondOffset.DistanceTo(origin) > RadiatorConnHelper.GetMinDoubleElbowLength(firstDiameter / 2.0, secondDiameter / 2.0, outDiameter / 2.0))
                        {
                            return RadiatorConnHelper.ConnectionPattern.RiserAvoidFirstDoubleElbow;
                        }
                        else if (secondOffset.DistanceTo(origin) > RadiatorConnHelper.GetMinSingleElbowLength(outDiameter / 2.0, firstDiameter / 2.0))
                        {
                            return RadiatorConnHelper.ConnectionPattern.RiserAvoidFirstSingleElbow;
                        }
                        else
                        {
                            return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
                        }
                    }
                    else if (firstOnAxis.DistanceTo(param.InExPipeConn.Origin) < secondOnAxis.DistanceTo(param.InExPipeConn.Origin))
                    {
                        // The risers are spread along the axis, and the blocking first riser is
                        // accepted only when it is strictly nearer the connector.
                        return RadiatorConnHelper.ConnectionPattern.RiserFirstNear;
                    }
                    else
                    {
                        return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
                    }
                }
                else
                {
                    // Mirror of the first-riser case, using the inlet-side minima. When the risers
                    // are apart along the axis, RiserSecondNear needs the second riser strictly
                    // nearer the connector, so a tie gives RiserInvalid.
                    if (secondOnAxis.DistanceTo(firstOnAxis) < (firstDiameter + secondDiameter) / 2.0)
                    {
                        if (firstOffset.DistanceTo(origin) > RadiatorConnHelper.GetMinDoubleElbowLength(secondDiameter / 2.0, firstDiameter / 2.0, inDiameter / 2.0))
                        {
                            return RadiatorConnHelper.ConnectionPattern.RiserAvoidSecondDoubleElbow;
                        }
                        else if (firstOffset.DistanceTo(origin) > RadiatorConnHelper.GetMinSingleElbowLength(inDiameter / 2.0, secondDiameter / 2.0))
                        {
                            return RadiatorConnHelper.ConnectionPattern.RiserAvoidSecondSingleElbow;
                        }
                        else
                        {
                            return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
                        }
                    }
                    else if (firstOnAxis.DistanceTo(param.InExPipeConn.Origin) > secondOnAxis.DistanceTo(param.InExPipeConn.Origin))
                    {
                        return RadiatorConnHelper.ConnectionPattern.RiserSecondNear;
                    }
                    else
                    {
                        return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
                    }
                }
            }
            else if (firstOffset.Normalize().IsAlmostEqualTo(secondOffset.Normalize()))
            {
                // The axis misses both risers. They are accepted only when their offset vectors
                // point the same way and they sit side by side across the axis. The one with the
                // smaller offset is reported, and a tie goes to RiserSecondOffset.
                if (firstOnAxis.DistanceTo(secondOnAxis) < (firstDiameter + secondDiameter) / 2.0)
                {
                    if (firstOffset.DistanceTo(origin) < secondOffset.DistanceTo(origin))
                    {
                        return RadiatorConnHelper.ConnectionPattern.RiserFirstOffset;
                    }
                    else
                    {
                        return RadiatorConnHelper.ConnectionPattern.RiserSecondOffset;
                    }
                }
                else
                {
                    return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
                }
            }
            else
            {
                return RadiatorConnHelper.ConnectionPattern.RiserInvalid;
            }
        }
        /// <summary>
        /// Classifies non-riser mains that run parallel to the outlet pipe, using the same
        /// connector height band as the vertical case but with exact comparisons instead of
        /// Tolerance. Mains both clear of the band are checked against the plan distance of the
        /// InExPipeConn axis. Mains overlapping the band go to ClassifyAlignedRoute, mains exactly
        /// touching the band edge are split by plan offset, and anything else is Invalid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RadiatorConnHelper.ConnectionPattern ClassifyHorizontalRoute(WelviVio.Revit.RadiatorConnParam param, WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> firstPiping, WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> secondPiping)
        {
            double firstDiameter = firstPiping.GetOuterDiameter();
            double secondDiameter = secondPiping.GetOuterDiameter();
            double inDiameter = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(param.InPipe).GetOuterDiameter();
            double outDiameter = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(param.OutPipe).GetOuterDiameter();
            WelviVio.Revit.ObmeMex connectorLine = new WelviVio.Revit.ObmeMex(param.InExPipeConn.Origin, param.InExPipeConn.Origin.Add(param.InExPipeConn.CoordinateSystem.BasisZ));
            connectorLine.MakeUnBound();
            WelviVio.Revit.ObmeMex firstLine = new WelviVio.Revit.ObmeMex(firstPiping.StartConnector.Origin, firstPiping.EndConnector.Origin);
            WelviVio.Revit.ObmeMex secondLine = new WelviVio.Revit.ObmeMex(secondPiping.StartConnector.Origin, secondPiping.EndConnector.Origin);
            double inZ = param.InConnector.Origin.Z;
            double outZ = param.OutConnector.Origin.Z;
            double bottomZ = inZ < outZ ? inZ - inDiameter / 2.0 : outZ - outDiameter / 2.0;
            double topZ = inZ > outZ ? inZ + inDiameter / 2.0 : outZ + outDiameter / 2.0;
            double firstZ = firstPiping.StartConnector.Origin.Z;
            double secondZ = secondPiping.StartConnector.Origin.Z;
            // Both mains strictly above topZ, or both strictly below bottomZ.
            if ((firstZ - firstDiameter / 2.0 > topZ && secondZ - secondDiameter / 2.0 > topZ) || (firstZ + firstDiameter / 2.0 < bottomZ && secondZ + secondDiameter / 2.0 < bottomZ))
            {
                // The plan distance from the connector axis to a main is compared with that main's
                // radius plus the matching branch radius (first with outlet, second with inlet); a
                // smaller distance means the axis runs into that main in plan.
                if (connectorLine.GetXYDistance(firstLine.Line, 0.0001) < (firstDiameter + outDiameter) / 2.0 && connectorLine.GetXYDistance(secondLine.Line, 0.0001) < (secondDiameter + inDiameter) / 2.0)
                {
                    // Both mains are in the way: the one whose start connector is nearer the axis
                    // line counts as near, and a tie gives SecondNear.
                    if (connectorLine.GetDistance(firstPiping.StartConnector.Origin) < connectorLine.GetDistance(secondPiping.StartConnector.Origin))
                    {
                        return RadiatorConnHelper.ConnectionPattern.FirstNear;
                    }
                    else
                    {
                        return RadiatorConnHelper.ConnectionPattern.SecondNear;
                    }
                }
                else if (connectorLine.GetXYDistance(firstLine.Line, 0.0001) < (firstDiameter + outDiameter) / 2.0 || connectorLine.GetXYDistance(secondLine.Line, 0.0001) < (secondDiameter + inDiameter) / 2.0)
                {
                    if (connectorLine.GetXYDistance(firstLine.Line, 0.0001) < (firstDiameter + outDiameter) / 2.0)
                    {
                        // Mains at roughly one height, with a vertical gap under their combined
                        // radii, lie side by side. The blocking first main is then bypassed if
                        // their plan spacing allows a double elbow, or else a single one. Mains at
                        // different heights give FirstNear only when the first main is strictly
                        // closer in height to the inlet.
                        if (System.Math.Abs(firstZ - secondZ) < (firstDiameter + secondDiameter) / 2.0)
                        {
                            if (firstLine.GetXYDistance(secondLine.Line, 0.0001) > RadiatorConnHelper.GetMinDoubleElbowLength(firstDiameter / 2.0, secondDiameter / 2.0, outDiameter / 2.0))
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidFirstDoubleElbow;
                            }
                            else if (firstLine.GetXYDistance(secondLine.Line, 0.0001) > RadiatorConnHelper.GetMinSingleElbowLength(outDiameter / 2.0, firstDiameter / 2.0))
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidFirstSingleElbow;
                            }
                            else
                            {
                                return RadiatorConnHelper.ConnectionPattern.Invalid;
                            }
                        }
                        else if (System.Math.Abs(secondZ - inZ) > System.Math.Abs(firstZ - inZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.FirstNear;
                        }
                        else
                        {
                            return RadiatorConnHelper.ConnectionPattern.Invalid;
                        }
                    }
                    else
                    {
                        // Mirror for a blocking second main, using the inlet-side minima. At
                        // different heights, SecondNear needs the second main strictly closer in
                        // height to the inlet.
                        if (System.Math.Abs(firstZ - secondZ) < (firstDiameter + secondDiameter) / 2.0)
                        {
                            if (firstLine.GetXYDistance(secondLine.Line, 0.0001) > RadiatorConnHelper.GetMinDoubleElbowLength(secondDiameter / 2.0, firstDiameter / 2.0, inDiameter / 2.0))
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidSecondDoubleElbow;
                            }
                            else if (firstLine.GetXYDistance(secondLine.Line, 0.0001) > RadiatorConnHelper.GetMinSingleElbowLength(inDiameter / 2.0, secondDiameter / 2.0))
                            {
                                return RadiatorConnHelper.ConnectionPattern.AvoidSecondSingleElbow;
                            }
                            else
                            {
                                return RadiatorConnHelper.ConnectionPattern.Invalid;
                            }
                        }
                        else if (System.Math.Abs(secondZ - inZ) < System.Math.Abs(firstZ - inZ))
                        {
                            return RadiatorConnHelper.ConnectionPattern.SecondNear;
                        }
                        else
                        {
                            return RadiatorConnHelper.ConnectionPattern.Invalid;
                        }
                    }
                }
                else
                {
                    // The axis is clear of both mains in plan, so side and height decide, as in
                    // ClassifyAlignedRoute.
                    return this.ClassifyAlignedRoute(firstLine, secondLine, param, firstZ, secondZ, firstDiameter, secondDiameter);
                }
            }
            else if ((firstZ - firstDiameter / 2.0 < topZ && secondZ - secondDiameter / 2.0 < topZ) || (firstZ + firstDiameter / 2.0 > bottomZ && secondZ - secondDiameter / 2.0 > bottomZ))
            {
                // Reached when both main bottoms lie below topZ, or when the first main's top and
                // the second main's bottom lie above bottomZ.
                return this.ClassifyAlignedRoute(firstLine, secondLine, param, firstZ, secondZ, firstDiameter, secondDiameter);
            }
            else if ((firstZ - firstDiameter / 2.0 == topZ && secondZ - secondDiameter / 2.0 == topZ) || (firstZ + firstDiameter / 2.0 == bottomZ && secondZ - secondDiameter / 2.0 == bottomZ))
            {
                // Reached only when the main edges equal the band bounds exactly in floating
                // point. The main with the smaller plan offset from the InExPipeConn origin counts
                // as near, and a tie gives SecondNear.
                Autodesk.Revit.DB.XYZ origin = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.0);
                firstLine.MakeUnBound();
                secondLine.MakeUnBound();
                Autodesk.Revit.DB.XYZ firstProjection = firstLine.GetProject(param.InExPipeConn.Origin);
                Autodesk.Revit.DB.XYZ firstOffset = new Autodesk.Revit.DB.XYZ(firstProjection.X - param.InExPipeConn.Origin.X, firstProjection.Y - param.InExPipeConn.Origin.Y, 0.0);
                Autodesk.Revit.DB.XYZ secondProjection = secondLine.GetProject(param.InExPipeConn.Origin);
                Autodesk.Revit.DB.XYZ secondOffset = new Autodesk.Revit.DB.XYZ(secondProjection.X - param.InExPipeConn.Origin.X, secondProjection.Y - param.InExPipeConn.Origin.Y, 0.0);
                if (firstOffset.DistanceTo(origin) < secondOffset.DistanceTo(origin))
                {
                    return RadiatorConnHelper.ConnectionPattern.FirstNear;
                }
                else
                {
                    return RadiatorConnHelper.ConnectionPattern.SecondNear;
                }
            }
            else
            {
                return RadiatorConnHelper.ConnectionPattern.Invalid;
            }
        }
        /// <summary>
        /// Decides stacked cases from plan offsets: for each main, the vector from the InExPipeConn
        /// origin to its projection on that main, flattened to Z 0. Offsets pointing the same way,
        /// with a vertical gap under the combined radii, place both mains on one side of the
        /// connector at about one height; the nearer main is then reported, and any other layout is
        /// Invalid. The passed lines are made unbounded in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RadiatorConnHelper.ConnectionPattern ClassifyAlignedRoute(WelviVio.Revit.ObmeMex firstLine, WelviVio.Revit.ObmeMex secondLine, WelviVio.Revit.RadiatorConnParam param, double firstZ, double secondZ, double firstDiameter, double secondDiameter)
        {
            Autodesk.Revit.DB.XYZ origin = new Autodesk.Revit.DB.XYZ(0.0, 0.0, 0.0);
            firstLine.MakeUnBound();
            secondLine.MakeUnBound();
            Autodesk.Revit.DB.XYZ firstProjection = firstLine.GetProject(param.InExPipeConn.Origin);
            Autodesk.Revit.DB.XYZ firstOffset = new Autodesk.Revit.DB.XYZ(firstProjection.X - param.InExPipeConn.Origin.X, firstProjection.Y - param.InExPipeConn.Origin.Y, 0.0);
            Autodesk.Revit.DB.XYZ secondProjection = secondLine.GetProject(param.InExPipeConn.Origin);
            Autodesk.Revit.DB.XYZ secondOffset = new Autodesk.Revit.DB.XYZ(secondProjection.X - param.InExPipeConn.Origin.X, secondProjection.Y - param.InExPipeConn.Origin.Y, 0.0);
            if (firstOffset.Normalize().IsAlmostEqualTo(secondOffset.Normalize()) && System.Math.Abs(firstZ - secondZ) < (firstDiameter + secondDiameter) / 2.0)
            {
                // A tie in plan offset goes to SecondNearStacked.
                if (firstOffset.DistanceTo(origin) < secondOffset.DistanceTo(origin))
                {
                    return RadiatorConnHelper.ConnectionPattern.FirstNearStacked;
                }
                else
                {
                    return RadiatorConnHelper.ConnectionPattern.SecondNearStacked;
                }
            }
            else
            {
                return RadiatorConnHelper.ConnectionPattern.Invalid;
            }
        }

        /// <summary>
        /// Whether the connector is as wide as the pipe.
        /// </summary>
        private bool HasMatchingDiameter(Autodesk.Revit.DB.Connector connector, Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            // Compares the connector's doubled radius with the pipe diameter within 0.0001: a
            // radius of 0.05 against a diameter of 0.1 matches, but against 0.1002 it does not.
            return System.Math.Abs(connector.Radius * 2 - pipe.Diameter) < 0.0001;
        }

        /// <summary>
        /// Reconnects each radiator in list order along the supply main, starting from SupplyPipe.
        /// For each radiator it routes both sides, beginning with the side whose pipe point is
        /// nearer basePoint. It regenerates after each side and takes the piece furthest from
        /// basePoint as the pipe for the next step. ConnectToCollidingPipe then joins colliding
        /// pipes and empties createdPipes. Any exception stops the loop, returns false and copies
        /// its text into Message, leaving pipes already made in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ReconnectPipes(System.Collections.Generic.List<WelviVio.Revit.RadiatorConnParam> connParams, Autodesk.Revit.DB.XYZ basePoint)
        {
            bool result = true;
            try
            {
                Autodesk.Revit.DB.Plumbing.Pipe currentPipe = SupplyPipe;
                foreach (WelviVio.Revit.RadiatorConnParam param in connParams)
                {
                    // The inlet connector must match the pipe being worked on, which after the
                    // first radiator is the furthest piece left by earlier routing. A mismatch
                    // throws and ends the whole run.
                    if (!this.HasMatchingDiameter(param.InConnector, currentPipe))
                    {
                        throw new System.Exception("管径不一致，导致无法创建支管");
                    }
                    double inDistance = basePoint.DistanceTo(param.PntOnPipeIn);
                    double outDistance = basePoint.DistanceTo(param.PntOnPipeOut);
                    System.Collections.Generic.IList<Autodesk.Revit.DB.Plumbing.Pipe> pipes = null;
                    // When PntOnPipeIn is nearer to basePoint or equally near, side 2 is routed
                    // before side 1; otherwise side 1 goes first.
                    if (inDistance <= outDistance)
                    {
                        pipes = this.RoutePipesForSide(param, currentPipe, 2);
                        // Regenerate runs before FindFurthestPipe, so the pieces just created have
                        // updated geometry for the distance test.
                        Doc.Regenerate();
                        // The furthest piece becomes currentPipe, so the next side and the next
                        // radiator continue on the part of the main away from basePoint.
                        currentPipe = this.FindFurthestPipe(pipes, basePoint);
                        pipes = this.RoutePipesForSide(param, currentPipe, 1);
                        Doc.Regenerate();
                        currentPipe = this.FindFurthestPipe(pipes, basePoint);
                    }
                    else
                    {
                        pipes = this.RoutePipesForSide(param, currentPipe, 1);
                        Doc.Regenerate();
                        currentPipe = this.FindFurthestPipe(pipes, basePoint);
                        pipes = this.RoutePipesForSide(param, currentPipe, 2);
                        Doc.Regenerate();
                        currentPipe = this.FindFurthestPipe(pipes, basePoint);
                    }
                    // The returned bool is not checked; only an exception makes this method return
                    // false.
                    this.ConnectToCollidingPipe(param);
                }
            }
            catch (System.Exception ex)
            {
                // Message receives the exception's text, including the diameter-mismatch message
                // thrown above.
                result = false;
                Message = ex.Message;
            }
            return result;
        }
    }
}
