/*
 * Offsets and reverses curves, finds the corner points where two wall strips meet, and builds
 * closed boundary loops and point and line tests for those corners in a Revit document. Each strip
 * is read from a TwoInputDataPakcer through its lines and its Width parameter.
 * GetFourPointWithAssitePoint calls GetCornerPoint, which hands strips of unequal width to
 * GetCornerPointIfHaveDifWidth. It then extends the opposite sides with GetIntersectPoint and
 * classifies the result with Point_Defferent_Line. The static m_doc is the only shared state: when
 * it is set, a failed corner search first draws the input lines in the active view. Geometric
 * failures are raised as CornerMakerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using NorvaDor.CurveUtility;
using Autodesk.Revit.Exceptions;

namespace ValteNia
{
    /// <summary>
    /// 墙体工具包
    /// </summary>
    public static class Utiltiy
    {
        /// <summary>
        /// 当前激活文档
        /// </summary>
        internal static Document m_doc;

        /// <summary>
        /// Returns the directory two levels above the assembly file: the first step cuts off
        /// the file name, the second cuts off its folder. For an assembly in Root\bin\x.dll the
        /// result is Root.
        /// </summary>
        public static string GetAppRootPath()
        {
            string strAssem;
            strAssem = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string RstrPath = System.IO.Path.GetDirectoryName(strAssem);
            return System.IO.Path.GetDirectoryName(RstrPath);
        }
        /// <summary>
        /// 通过参数获取
        /// </summary>
        /// <param name="basei">元素对象</param>
        /// <param name="paramName">参数名称</param>
        /// <returns></returns>
        internal static List<Parameter> LookupParameters(this Element basei, string paramName)
        {
            // Collects every parameter whose definition name matches exactly and case-sensitively,
            // so several parameters sharing one name all come back. An element with no match
            // yields an empty list, never null.
            List<Parameter> pR = new List<Parameter>();

            foreach (Parameter pm in basei.Parameters)
            {
                if (pm.Definition.Name.Equals(paramName))
                {
                    pR.Add(pm);
                }
            }

            return pR;
        }

        //2016.6.16
        internal static Curve CreateOffest(this Curve curve, double offestVal, XYZ pointDirection)
        {
            try
            {
                // Calls, by reflection on the curve's runtime type, the method whose name
                // StaticRescource.Str_CreateOffest holds, passing the distance and the reference
                // direction. A result that is not a Curve comes back as null rather than throwing.
                var result = curve.GetType().InvokeMember(StaticRescource.Str_CreateOffest,
                    System.Reflection.BindingFlags.InvokeMethod, null, curve, new object[] { offestVal, pointDirection }) as Curve;
                return result;
            }
            catch (Exception e)
            {
                // Any failure of the reflected call lands here. The fallback takes no direction,
                // so the sign of the direction's Z alone picks the side: positive Z keeps the
                // distance, otherwise it is negated, e.g. 2.0 with Z = -1 becomes -2.0.
                if (pointDirection.Z > 0)
                {
                    return CurveUtility.CreateOffsetCurve(curve, offestVal);
                }
                return CurveUtility.CreateOffsetCurve(curve, 0 - offestVal);
            }

        }
        //2016.6.16
        internal static Curve CreateReverse(this Curve curve)
        {
            try
            {
                // Same reflection pattern as CreateOffest, called with an empty argument list.
                var result = curve.GetType().InvokeMember(StaticRescource.Str_CreateReversed,
                    System.Reflection.BindingFlags.InvokeMethod, null, curve, new object[] { }) as Curve;
                return result;
            }
            catch (Exception e)
            {
                // Fallback for lines: a new bound line from end 1 to end 0, so (0,0,0)→(5,0,0)
                // becomes (5,0,0)→(0,0,0).
                if (curve is Line)
                {
                    return Line.CreateBound(curve.GetEndPoint(1), curve.GetEndPoint(0));
                }
                else if (curve is Arc)
                {
                    var center = (curve as Arc).Center;
                    // The arc is rebuilt from its swapped end points and its middle point, so it
                    // keeps the same circle but runs the other way.
                    return Arc.Create(curve.GetEndPoint(1), curve.GetEndPoint(0), curve.Evaluate(0.5, true));
                }
                // Curves other than lines and arcs have no fallback, so the exception from the
                // reflected call goes on to the caller.
                throw e;
            }
        }

        /// <summary>
        ///  2016.08.01
        ///  add 英制公制转换
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static double FeetMMChange(double input,bool ifFeetToMM = false)
        {
            // By default this converts millimetres to feet, Revit's internal length unit: 3048
            // becomes 10. With ifFeetToMM true it goes the other way, so 10 becomes 3048.
            if (ifFeetToMM)
            {
                return input*304.8;
            }
            return input/304.8;
        }

        /// <summary>
        /// 获取包围盒的一个线
        /// </summary> 
        internal static Line CreateBounLineBylock(BoundingBoxXYZ locationBbox)
        {
            // The midpoint of Max and Min is the box centre. GetMidPoint throws
            // CornerMakerException when Max and Min nearly coincide, so a degenerate box fails
            // here.
            XYZ randP =  GetMidPoint(locationBbox.Max, locationBbox.Min);
            // Builds a vertical segment one internal unit long rising from the centre, e.g. a
            // centre at (2,3,0) gives (2,3,0)→(2,3,1).
            return Line.CreateBound(randP, new XYZ(randP.X,randP.Y,randP.Z+1));
        }

        /// <summary>
        /// for line
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        internal static XYZ GetMidPoint(Line line)
        {
            return GetMidPoint(line.GetEndPoint(0),line.GetEndPoint(1));
        }

       
        internal static XYZ GetUnitXYZ(XYZ inputVector)
        {
            if (inputVector == null)
            {
                return null;
            }
            return  new XYZ(1, 0, inputVector.Z);
        }
        
        /// <summary>
        /// 获取文档中名称匹配的对象
        /// </summary>
        /// <param name="doc">doc</param>
        /// <param name="nameConstrict">名称限制</param>
        /// <returns></returns>
        internal static ElementId FindNameMatchedElement(Document doc, string[] nameConstrict)
        {
            // Only TextNoteType elements are scanned. Each type name is tested against every
            // pattern in turn as a regular expression, so an unanchored pattern matches anywhere
            // in the name. The first type in collector order that matches any pattern wins. Null
            // means nothing matched, which includes an empty pattern array.
            FilteredElementCollector collts = new FilteredElementCollector(doc);
            ElementClassFilter eft = new ElementClassFilter(typeof(TextNoteType));

            foreach (var elem in collts.WherePasses(eft).ToElements())
            {
                foreach (var str in nameConstrict)
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(elem.Name, str))
                    {
                        return elem.Id;
                    }
                }
            }
            return null;
        }
            
        internal static XYZ GetToward(XYZ inputXYZ)
        {
            // Negates only X and Y, turning a vector 180 degrees in plan while keeping its height
            // component: (1,2,3) becomes (-1,-2,3).
            return new XYZ(-inputXYZ.X, -inputXYZ.Y, inputXYZ.Z);
        }

        //2016.6.17
        internal static bool IfIntersect(List<Curve> lss)
        {
            // Checks each unordered pair once, since j starts after i, and stops at the first pair
            // that counts as crossing. Lists of zero or one curve return false.
            for (int i = 0; i < lss.Count; i++)
            {
                for (int j = (i + 1); j < lss.Count; j++)
                {
                    if (Curve_IntersectLines(lss[i], lss[j]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 2016.6.17
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        static bool Curve_IntersectLines(Curve left, Curve right)
        {
            IntersectionResultArray resultArray;
            // Revit reports a single-point crossing as Overlap. Coincident or collinear results
            // (Equal, Subset, Superset) and disjoint curves all reach the early false below.
            SetComparisonResult result = left.Intersect(right, out resultArray);

            bool HaveOverlap_left = false;
            bool HaveOverlap_right = false;

            if (SetComparisonResult.Overlap != result)
            {
                return false;
            }

            // Only the first intersection is examined, so for curves meeting more than once, such
            // as an arc cutting a line twice, the later points are ignored.
            XYZ IntersectLineCommonPoint = resultArray[0].XYZPoint;

            // m runs over end 0 and end 1, marking whether the shared point is an end of the left
            // curve and whether it is an end of the right curve.
            for (int m = 0; m < 2; m++)
            {
                if (IntersectLineCommonPoint.IsAlmostEqualTo(left.GetEndPoint(m)))
                {
                    HaveOverlap_left = true;
                }

                if (IntersectLineCommonPoint.IsAlmostEqualTo(right.GetEndPoint(m)))
                {
                    HaveOverlap_right = true;
                }
            }

            // Two curves joined end to end do not count as intersecting. A point that is an end of
            // only one curve (a T-junction), or of neither (a true crossing), does count.
            if (HaveOverlap_left)
            {
                if (HaveOverlap_right)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// /2016.6.16
        /// </summary>
        /// <param name="pointOne">第一个点</param>
        /// <param name="pointTwo">第二个点</param>
        /// <param name="offestvalue"></param>
        /// <param name="xyzOne">first normal</param>
        /// <param name="xyzTwo">second normal</param>
        /// <returns></returns>
        internal static XYZ GetLShapeToStylePoint(XYZ pointOne, XYZ pointTwo,double offestvalue , XYZ xyzOne = null,XYZ xyzTwo = null,XYZ thirdPoint = null)
        {
            // Both normals being null throws even when thirdPoint is supplied, because this check
            // comes before the thirdPoint branch.
            if (xyzOne == null && xyzTwo == null)
            {
                throw new CornerMakerException(StaticRescource.StrError_NullValue);
            }
            XYZ retultXYZ = null;
            // midP is the target the result is pushed toward. GetMidPoint throws if the two points
            // nearly coincide.
            XYZ midP = Utiltiy.GetMidPoint(pointOne, pointTwo);
            if (thirdPoint == null)
            {
                // xyzOne takes priority: xyzTwo and pointTwo are used only when xyzOne is null.
                if (xyzOne != null)
                {
                    // (-y, x, z) turns the normal 90 degrees counter-clockwise in plan, giving a
                    // direction along the face. Of that direction and its plan opposite, the one
                    // whose offset from pointOne lands nearer midP is kept; a tie keeps the first.
                    XYZ zUnitOne=(new XYZ(-xyzOne.Y, xyzOne.X, xyzOne.Z)).Normalize();
                    if (pointOne.Add(zUnitOne.Multiply(offestvalue)).DistanceTo(midP) >
                        pointOne.Add(GetToward(zUnitOne).Multiply(offestvalue)).DistanceTo(midP))
                    {
                        zUnitOne = GetToward(zUnitOne).Normalize();
                    }
                    retultXYZ = pointOne.Add(zUnitOne.Multiply(offestvalue));
                }
                else if (xyzTwo != null)
                {
                    XYZ zUnitTwo = (new XYZ(-xyzTwo.Y, xyzTwo.X, xyzTwo.Z)).Normalize();
                    if (pointTwo.Add(zUnitTwo.Multiply(offestvalue)).DistanceTo(midP) >
                        pointTwo.Add(GetToward(zUnitTwo).Multiply(offestvalue)).DistanceTo(midP))
                    {
                        zUnitTwo = GetToward(zUnitTwo).Normalize();
                    }
                    retultXYZ = pointTwo.Add(zUnitTwo.Multiply(offestvalue));
                }
            }
            else
            {
                // A supplied thirdPoint replaces the computed start point outright, and the
                // normals are then not used for direction.
                retultXYZ = thirdPoint;
            }

            // The direction toward midP below would be undefined if the start already sat on midP,
            // so that case throws.
            if (retultXYZ.IsAlmostEqualTo(midP))
            {
                throw new CornerMakerException(StaticRescource.StrError_PointsNear);
            }

            // Moves offestvalue further from the start toward midP. Example: pointOne (0,0,0),
            // pointTwo (4,0,0), xyzOne (1,0,0), offset 1. The rotated unit (0,1,0) ties with
            // (0,-1,0) and is kept, so the start is (0,1,0). The unit toward (2,0,0) is about
            // (0.894,-0.447,0), giving a result of about (0.894,0.553,0).
            XYZ pForMath = midP.Add(-retultXYZ).Normalize();
            return retultXYZ.Add(pForMath.Multiply(offestvalue));
        }


        /// <summary>
        /// 获取中点
        /// </summary>
        /// <param name="pointOne"></param>
        /// <param name="pointTwo"></param>
        /// <returns></returns>
        public static XYZ GetMidPoint(XYZ pointOne, XYZ pointTwo)
        {
            // Every caller inherits this rule: coincident inputs raise CornerMakerException with
            // the points-near message instead of returning the point.
            if (pointOne.IsAlmostEqualTo(pointTwo))
            {
                throw new CornerMakerException(StaticRescource.StrError_PointsNear);
            }
            // Averages the coordinates, e.g. (0,0,0) and (4,2,0) give (2,1,0).
            return pointOne.Add(pointTwo).Divide(2);
        }

        /// <summary>
        /// /2016.6.16
        /// </summary>
        static XYZ GetCornerPointIfHaveDifWidth(TwoInputDataPakcer inputPackerOne,
            TwoInputDataPakcer inputPackerTwo,
            out List<Curve> CDLines, 
            out List<Curve> AFLines)
        {
            List<Curve> baseLines = new List<Curve>();
            List<Curve> targetLines = new List<Curve>();
            XYZ result = null;
            CDLines = new List<Curve>();
            AFLines = new List<Curve>();

            IntersectionResultArray rArray;
            int number1=-1;
            int number2=-1;
            // centerXYZ, the midpoint of packer one's point 0 and packer two's point 1, is the
            // reference for choosing among up to four candidate intersections.
            XYZ centerXYZ = GetMidPoint(inputPackerOne.GetPoint(0), inputPackerTwo.GetPoint(1));

            double WidthBig = Math.Max(inputPackerOne.GetParameters(1)[UseParameterEnum.Width],inputPackerTwo.GetParameters(1)[UseParameterEnum.Width]);

            baseLines.Add(inputPackerOne.GetLine(3).CreateOffest(WidthBig / 2, StaticRescource.GetXYPlaneNorme(0)));
            baseLines.Add(inputPackerOne.GetLine(3).CreateOffest(WidthBig / 2, StaticRescource.GetXYPlaneNorme(1)));
            targetLines.Add(inputPackerTwo.GetLine(3).CreateOffest(WidthBig / 2, StaticRescource.GetXYPlaneNorme(0)));
            targetLines.Add(inputPackerTwo.GetLine(3).CreateOffest(WidthBig / 2, StaticRescource.GetXYPlaneNorme(1)));
            // All four pairs are tried. When several cross, the one nearest centerXYZ is kept, and
            // CDLines[0] and AFLines[0] are replaced in place, so each list holds exactly one
            // entry at this stage.
            for (int i = 0; i <= 1; i++)
            {
                for (int j = 0; j <= 1; j++)
                {
                    SetComparisonResult apr = baseLines[i].Intersect(targetLines[j], out rArray);

                    if (SetComparisonResult.Overlap == apr)
                    {
                        if (result == null)
                        {
                            result = rArray[0].XYZPoint;
                            CDLines.Add((inputPackerOne.GetLine(i)));
                            AFLines.Add((inputPackerTwo.GetLine(j)));
                            number1 = i;
                            number2 = j;
                        }
                        else
                        {
                            if (result.DistanceTo(centerXYZ) > rArray[0].XYZPoint.DistanceTo(centerXYZ))
                            {
                                result = rArray[0].XYZPoint;
                                CDLines[0] = (inputPackerOne.GetLine(i));
                                AFLines[0] = (inputPackerTwo.GetLine(j));
                                number1 = i;
                                number2 = j;
                            }
                        }
                    }
                }
            }


            // With no crossing found and m_doc set, the inputs are drawn before the exception is
            // thrown. All four lines of both packers become detail curves in the active view,
            // inside a transaction of their own, which cannot start while another transaction is
            // open on the document.
            if (result == null)
            {
                if (m_doc != null)
                {
                    Transaction ts = new Transaction(m_doc, "line");
                    List<XYZ> pts = new List<XYZ>();
                    //DetailLine创建
                    ts.Start();
                    if (m_doc != null)
                    {
                        for (int i = 0; i <= 3; i++)
                        {
                            m_doc.Create.NewDetailCurve(m_doc.ActiveView, inputPackerOne.GetLine(i));
                            m_doc.Create.NewDetailCurve(m_doc.ActiveView, inputPackerTwo.GetLine(i));

                            pts.Add(inputPackerOne.GetLine(i).GetEndPoint(0));
                            pts.Add(inputPackerOne.GetLine(i).GetEndPoint(1));
                            pts.Add(inputPackerTwo.GetLine(i).GetEndPoint(1));
                            pts.Add(inputPackerTwo.GetLine(i).GetEndPoint(0));
                        }
                    }

                    ts.Commit();

                    // Compares all 16 collected end points with the first one's Z by exact
                    // equality and shows a dialog for each point at another height, giving its Z
                    // and the reference Z.
                    double zHight = pts[0].Z;

                    foreach (var item in pts)
                    {
                        if(item.Z != zHight)
                        {
                            TaskDialog.Show("1",item.Z.ToString()+ " - " +zHight.ToString());
                        }
                    }
                }
                throw new CornerMakerException(StaticRescource.StrNonIntersection);
            }
            if (1 != CDLines.Count && 1 != AFLines.Count)
            {
                throw new CornerMakerException(StaticRescource.StrErrorIntersection);
            }

            //不过这种情况差异应该不大
            if (number1 == 0)
            {
                CDLines.Add(inputPackerOne.GetLine(1));
            }
            else
            {
                CDLines.Add(inputPackerOne.GetLine(0));
            }

            if (number2 == 0)
            {
                AFLines.Add(inputPackerTwo.GetLine(1));
            }
            else
            {
                AFLines.Add(inputPackerTwo.GetLine(0));
            }

            Curve L1 = null, L2 = null;
            // The corner is recomputed from the packers' own chosen lines, not the widened
            // offsets. Both are copied as bound lines, made infinite and intersected, so the point
            // may lie beyond either segment.
            L1 = Line.CreateBound(CDLines[0].GetEndPoint(0), CDLines[0].GetEndPoint(1));
            L2 = Line.CreateBound(AFLines[0].GetEndPoint(0), AFLines[0].GetEndPoint(1));

            L1.MakeUnbound();
            L2.MakeUnbound();
            rArray = null;
            var ac = L1.Intersect(L2, out rArray);

            // When the extended lines do not meet, the result array stays null and null is
            // returned. GetCornerPoint turns that into the non-intersection exception.
            if (rArray != null)
            {
                return rArray[0].XYZPoint;
            }
            return null;
        }

        /// <summary>
        /// 获取CD、AF与EH的交点
        /// </summary>
        /// <param name="inputPackerOne"></param>
        /// <param name="inputPackerTwo"></param>
        /// <param name="CDLines"></param>
        /// <param name="AFLines"></param>
        /// <returns></returns>
        internal static XYZ GetCornerPoint(TwoInputDataPakcer inputPackerOne,
            TwoInputDataPakcer inputPackerTwo,
            out List<Curve> CDLines,
            out List<Curve> AFLines)
        {
            //返回的交点
            XYZ result;
            if (inputPackerOne.GetParameters(1)[UseParameterEnum.Width] != inputPackerTwo.GetParameters(1)[UseParameterEnum.Width])
            {
                result = GetCornerPointIfHaveDifWidth(inputPackerOne, inputPackerTwo, out CDLines, out AFLines);
                if (result == null)
                {
                    throw new CornerMakerException(StaticRescource.StrNonIntersection);
                }
                return result;
            }

            result = null;
            CDLines = new List<Curve>();
            AFLines = new List<Curve>();


            IntersectionResultArray rArray;
            int number1 = -1;
            int number2 = -1;
            XYZ centerXYZ = GetMidPoint(inputPackerOne.GetPoint(0), inputPackerTwo.GetPoint(1));
            for (int i = 0; i <= 1; i++)
            {
                for (int j = 0; j <= 1; j++)
                {
                    // Unlike the different-width path, these are the bounded segments themselves,
                    // so a corner is found only where the segments actually cross.
                    SetComparisonResult apr = inputPackerOne.GetLine(i).Intersect(inputPackerTwo.GetLine(j), out rArray);
                    if (SetComparisonResult.Overlap == apr)
                    {
                        if (result == null)
                        {
                            result = rArray[0].XYZPoint;
                            CDLines.Add((inputPackerOne.GetLine(i)));
                            AFLines.Add((inputPackerTwo.GetLine(j)));
                            number1 = i;
                            number2 = j;
                        }
                        else
                        {
                            if (result.DistanceTo(centerXYZ) > rArray[0].XYZPoint.DistanceTo(centerXYZ))
                            {
                                result = rArray[0].XYZPoint;
                                CDLines[0] = (inputPackerOne.GetLine(i));
                                AFLines[0] = (inputPackerTwo.GetLine(j));
                                number1 = i;
                                number2 = j;
                            }
                        }
                    }
                }
            }
            // Same diagnostic drawing and exception as the different-width path when no pair of
            // segments crosses.
            if (result == null)
            {
                if (m_doc != null)
                {
                    Transaction tsa = new Transaction(m_doc, "line");
                    List<XYZ> pts = new List<XYZ>();
                    //DetailLine创建
                    tsa.Start();
                    if (m_doc != null)
                    {
                        for (int i = 0; i <= 3; i++)
                        {
                            m_doc.Create.NewDetailCurve(m_doc.ActiveView, inputPackerOne.GetLine(i));
                            m_doc.Create.NewDetailCurve(m_doc.ActiveView, inputPackerTwo.GetLine(i));

                            pts.Add(inputPackerOne.GetLine(i).GetEndPoint(0));
                            pts.Add(inputPackerOne.GetLine(i).GetEndPoint(1));
                            pts.Add(inputPackerTwo.GetLine(i).GetEndPoint(1));
                            pts.Add(inputPackerTwo.GetLine(i).GetEndPoint(0));
                        }
                    }

                    tsa.Commit();

                    double zHight = pts[0].Z;

                    foreach (var item in pts)
                    {
                        if (item.Z != zHight)
                        {
                            TaskDialog.Show("1", item.Z.ToString() + " - " + zHight.ToString());
                        }
                    }
                }
                
                throw new CornerMakerException(StaticRescource.StrNonIntersection);
            }
            if (1 != CDLines.Count && 1 != AFLines.Count)
            {
                throw new CornerMakerException(StaticRescource.StrErrorIntersection);
            }

            //返回可能存在一定误差
            //不过这种情况差异应该不大
            if (number1 == 0)
            {
                // As in the different-width path, index 1 of each list gets the packer's opposite
                // side.
                CDLines.Add(inputPackerOne.GetLine(1));
            }
            else
            {
                CDLines.Add(inputPackerOne.GetLine(0));
            }

            if (number2 == 0)
            {
                AFLines.Add(inputPackerTwo.GetLine(1));
            }
            else
            {
                AFLines.Add(inputPackerTwo.GetLine(0));
            }

            // Here the returned point is the nearest segment crossing itself; no unbounded
            // re-intersection is done.
            return result;
        }

        /// <summary>
        /// 获取相交线
        /// </summary>
        /// <param name="EH"></param>
        /// <param name="backEH"></param>
        /// <returns></returns>
        internal static XYZ GetIntersectPoint(Line EH, Line backEH)
        {
            // EH is copied before MakeUnbound so the caller's line is not changed. The cast after
            // CreateReverse yields null if the result is not a Line. Direction does not matter
            // once both lines are infinite.
            Line lt2 = Line.CreateBound(EH.GetEndPoint(0), EH.GetEndPoint(1));
            IntersectionResultArray rArray;
            Line lt1 = (backEH.CreateReverse()) as Line;
            //不知道是不是扩线线相交
            lt2.MakeUnbound();
            lt1.MakeUnbound();
            var rrr = lt2.Intersect(lt1, out rArray);

            // Parallel or collinear infinite lines give no single crossing and throw
            // CornerMakerException.
            if (rrr != SetComparisonResult.Overlap)
            {
                throw new CornerMakerException(StaticRescource.StrNonIntersection);
            }

            return rArray[0].XYZPoint;
        }

        /// <summary>
        /// 创建矩形范围的边界线
        /// </summary>
        /// <param name="ptArry"></param>
        /// <returns></returns>
        internal static List<Curve> CreateFloorProfile(List<XYZ> ptArry)
        {
            // Joins each point to the next and the last point back to the first, giving a closed
            // loop. Pairs that nearly coincide are skipped so no zero-length line is built.
            // Example: [A, B, B, C] gives AB, BC, CA. An empty list gives no curves, and a single
            // point is compared with itself and skipped.
            List<Curve> retultLines = new List<Curve>();
            for (int i = 0; i < ptArry.Count; i++)
            {
                if (i != ptArry.Count - 1)
                {
                    if (ptArry[i].IsAlmostEqualTo(ptArry[i + 1]))continue;
                        retultLines.Add(Line.CreateBound(ptArry[i], ptArry[i + 1]));
                }
                else
                {
                    if (ptArry[i].IsAlmostEqualTo(ptArry[0])) continue;
                        retultLines.Add(Line.CreateBound(ptArry[i], ptArry[0]));
                }
            }
            return retultLines;
        }

        /// <summary>
        /// 获取直线方向边界线组
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="inputParams"></param>
        /// <returns></returns>
        public static List<Curve> GetNormalLineBoundryCurves(XYZ startPoint,
            XYZ endPoint, Dictionary<UseParameterEnum, double> inputParams)
        {

            List<Curve> CurveArray = new List<Curve>();
            // Line.CreateBound throws if startPoint and endPoint nearly coincide. Each offset lies
            // half the Width to one side, using the two plan normals.
            Line baseLine = Line.CreateBound(startPoint, endPoint);
            Line left1 = baseLine.CreateOffest(inputParams[UseParameterEnum.Width] / 2,
                StaticRescource.GetXYPlaneNorme(0)) as Line;
            Line left2 = baseLine.CreateOffest(inputParams[UseParameterEnum.Width] / 2,
                StaticRescource.GetXYPlaneNorme(1)) as Line;

        

            // The four curves run head to tail: a start cap from left2 to left1, then left1, an
            // end cap from left1 to left2, and left2 reversed back to the start. Start (0,0,0),
            // end (10,0,0) and Width 2 give a 10 by 2 rectangle.
            CurveArray.Add(Line.CreateBound(left2.GetEndPoint(0), left1.GetEndPoint(0)));
            CurveArray.Add(left1);
            CurveArray.Add(Line.CreateBound(left1.GetEndPoint(1), left2.GetEndPoint(1)));
            CurveArray.Add(left2.CreateReverse());
            return CurveArray;
        }

        //2016
        internal static bool GetFourPointWithAssitePoint(
            ThreeInputDataPacker threeInputData,
            out XYZ LeftPointD,
            out XYZ LeftPointH,
            out XYZ LeftAppendPoint,
            out XYZ RightAppendPoint)
        {

            List<Curve> CDLines;
            List<Curve> AFLines;
            // leftNewCenter is the corner where the first two strips meet. CDLines and AFLines
            // come back as [chosen side, opposite side] for each strip.
            XYZ leftNewCenter = GetCornerPoint(threeInputData.GetTwoInputData(0), threeInputData.GetTwoInputData(1), out CDLines, out AFLines);
            // The opposite sides of both strips, extended to infinite lines, give the second
            // corner point.
            XYZ rightNewCenter = GetIntersectPoint((Line)CDLines[1], (Line)AFLines[1]);
            LeftPointD = leftNewCenter;
            LeftPointH = rightNewCenter;
            LeftAppendPoint = null;
            RightAppendPoint = null;
            // Equal widths: both helper points are projections of the first corner onto the
            // opposite sides, and false is returned.
            if (threeInputData.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] ==
                threeInputData.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
            {
                LeftAppendPoint = CDLines[1].Project(leftNewCenter).XYZPoint;
                RightAppendPoint = AFLines[1].Project(leftNewCenter).XYZPoint;
                return false;
            }
            if (threeInputData.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] >
                threeInputData.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
            {
                // When the first strip is wider, the second corner is classified against the first
                // strip's opposite side with symbol 0. That throws if the corner lies on or beyond
                // end 0 of that side.
                switch (Point_Defferent_Line(rightNewCenter, (Line)CDLines[1], 0))
                {
                    // On an end point or within the segment, the left helper point is the second
                    // corner projected onto the chosen side, and true is returned. On the
                    // extension, the equal-width projections are used and false is returned.
                    case (PointLocationWithLineEnum.OnEndPoint):
                        LeftAppendPoint = CDLines[0].Project(rightNewCenter).XYZPoint;
                        RightAppendPoint = AFLines[1].Project(leftNewCenter).XYZPoint;
                        return true;
                    case (PointLocationWithLineEnum.NoneSameLine):
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                    case (PointLocationWithLineEnum.OnLine):
                        LeftAppendPoint = CDLines[0].Project(rightNewCenter).XYZPoint;
                        RightAppendPoint = AFLines[1].Project(leftNewCenter).XYZPoint;
                        return true;
                    case (PointLocationWithLineEnum.OnLineExtnend):
                        LeftAppendPoint = CDLines[1].Project(leftNewCenter).XYZPoint;
                        RightAppendPoint = AFLines[1].Project(leftNewCenter).XYZPoint;
                        return false;
                    default:
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                }
            }
            else
            {
                // Mirror case for a wider second strip. The corner is classified against the
                // second strip's opposite side with symbol 1, and the right helper point comes
                // from its chosen side instead.
                switch (Point_Defferent_Line(rightNewCenter, (Line)AFLines[1], 1))
                {
                    case (PointLocationWithLineEnum.OnEndPoint):
                        LeftAppendPoint = CDLines[1].Project(leftNewCenter).XYZPoint;
                        RightAppendPoint = AFLines[0].Project(rightNewCenter).XYZPoint;
                        return true;
                    case (PointLocationWithLineEnum.NoneSameLine):
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                    case (PointLocationWithLineEnum.OnLine):
                        LeftAppendPoint = CDLines[1].Project(leftNewCenter).XYZPoint;
                        RightAppendPoint = AFLines[0].Project(rightNewCenter).XYZPoint;
                        return true;
                    case (PointLocationWithLineEnum.OnLineExtnend):
                        LeftAppendPoint = CDLines[1].Project(leftNewCenter).XYZPoint;
                        RightAppendPoint = AFLines[1].Project(leftNewCenter).XYZPoint;
                        return false;
                    default:
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                }
            }
        }

        /// <summary>
        /// 检查点与直线的位置关系
        /// </summary>
        static PointLocationWithLineEnum Point_Defferent_Line(XYZ point,Line line,int symbol = -1)
        {
            // Tolerance for the on-segment distance test below, in the document's length units.
            double erro = 0.001;

            //如果点恰为端点，直接
            for (int i = 0; i <= 1; i++)
            {
                // End points are tested first, before Line.CreateBound below, which could not
                // build a line from a point sitting on end 0. A hit on the end given by symbol
                // throws; any other end hit returns OnEndPoint.
                if (point.IsAlmostEqualTo(line.GetEndPoint(i)))
                {
                    if (i == symbol)
                    {
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                    }
                    return PointLocationWithLineEnum.OnEndPoint;
                }
            }

            XYZ vectorLine = line.Direction.Normalize();
            // The direction from the point to end 0 must equal the line direction or its negative
            // for the point to be collinear; otherwise the result is NoneSameLine.
            XYZ vectorForTwoPoint = Line.CreateBound(point, line.GetEndPoint(0)).Direction.Normalize();

            if ((!vectorForTwoPoint.IsAlmostEqualTo(vectorLine))
                && (!vectorForTwoPoint.IsAlmostEqualTo(-vectorLine))
                )
            {
                return PointLocationWithLineEnum.NoneSameLine;
            }


            // A point on the segment has distances to both ends summing to the length. For
            // (0,0,0)-(10,0,0), the point (4,0,0) gives 4+6-10 = 0 and is OnLine, while (12,0,0)
            // gives 12+2-10 = 4.
            if (Math.Abs(point.DistanceTo(line.GetEndPoint(0)) +
                point.DistanceTo(line.GetEndPoint(1))
                - line.Length
                ) < erro)
            {
                return PointLocationWithLineEnum.OnLine;
            }

            // Remaining points lie on the extension. With symbol 0 or 1, a point past end symbol,
            // nearer it than the other end, throws. With symbol 0, (-2,0,0) is 2 from end 0 and 12
            // from end 1, so it throws, while (12,0,0) returns OnLineExtnend. Symbol -1 skips this
            // check.
            if (-1 != symbol)
            {
                if (symbol == 0 && point.DistanceTo(line.GetEndPoint(symbol)) < point.DistanceTo(line.GetEndPoint(1)))
                {
                    throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                }
                else if (1 == symbol && point.DistanceTo(line.GetEndPoint(symbol)) < point.DistanceTo(line.GetEndPoint(0)))
                {
                    throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                }
            }
            return PointLocationWithLineEnum.OnLineExtnend;
        }

        internal static CurveArray ConvertCurveList(List<Curve> inputLineList)
        {

            return null;
        }

        private static Curve FindSameStartPoint(Curve cv, ref List<Curve> lCv, int c)
        {
            // findP is end c of cv, and i is the other index: the end of the found curve that
            // should sit on findP. With c = 1, the next curve is made to start where cv ends.
            XYZ findP = cv.GetEndPoint(c);
            int i = -1;
            int j = -1;
            int callTimes = 0;
            if (c == 0)
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
            // The first curve in list order with either end at findP is chosen; null comes back
            // when none touches it.
            foreach (var item in lCv)
            {
                if (-1 != FindPointStatus(findP, item))
                {
                    j = callTimes;
                    break;
                }
                callTimes++;
            }
            if (-1 == j || -1 == i)
            {
                return null;
            }

            Curve backItem = lCv[j];

            // The match is removed from the caller's list, so repeated calls consume the list and
            // never pick the same curve twice.
            lCv.RemoveAt(j);

            // If end i of the match already lies on findP, it is returned as is; otherwise it is
            // reversed so that it does.
            if (i == FindPointStatus(findP, backItem))
            {
                return backItem;
            }
            return backItem.CreateReverse();
        }

        private static int FindPointStatus(XYZ pt, Curve cv)
        {

            // End 0 is tested before end 1, so a closed curve whose ends coincide reports 0; -1
            // means neither end is near pt.
            for (int i = 0; i < 2; i++)
            {
                if (cv.GetEndPoint(i).IsAlmostEqualTo(pt))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
