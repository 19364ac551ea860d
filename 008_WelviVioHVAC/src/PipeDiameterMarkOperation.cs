/*
 * Places pipe diameter tags in the active Revit view in one of three interactive modes chosen on
 * the form: a single picked pipe, a rectangle selection, or the pipes crossed by a drawn line. It
 * also draws the detail lines, filled marks and groups that go with those tags. Execute repeats a
 * cycle: open a transaction, dispatch to MarkPipe, MarkMultiPipes or MarkLinePipes, group the
 * collected _lines, commit, and continue until an exception such as a cancelled pick ends it.
 * Before tagging, the pipe's named parameters are filled from user settings, and
 * JudgeMarkrightPipe picks the tag family and type from those settings and the pipe's material
 * kind. Tag positions come from planar direction vectors of the pipe and from text sizes measured
 * on temporary tags, which are deleted or rolled back. Static MarkPipeLevelUtility fields carry
 * font and leader sizes between this class and the leader-drawing helpers.
 */
namespace WelviVio.HVAC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using Assist;
    using WelviVio.Controls;
    using WelviVio.HVAC.LevelIndependentTag;
    using WelviVio.LIB;
    using WelviVio.Revit;
    using ResourceStrings;

    /// <summary>
    /// 管道标记功能类
    /// </summary>
    public partial class PipeDiameterMarkOperation
    {
        #region 变量
        /// <summary>
        ///命令事件参数 
        /// </summary>
        ExternalCommandData _commandData;
        /// <summary>
        ///用户UI文档 
        /// </summary>
        UIDocument _uiDocument;
        /// <summary>
        ///  文档
        /// </summary>
        Document _doc;

        /// <summary>
        /// 管道标记用户选择窗口
        /// </summary>
        FormPipeDiameterMark _formpm;

        /// <summary>
        /// 选择集
        /// </summary>
        Selection _selection;

        /// <summary>
        /// 用户设置
        /// </summary>
        UserSetting _userSetting;

        /// <summary>
        /// 管道标记设置
        /// </summary>
        PipeDiameterMarkSet _dms;

        /// <summary>
        /// Filled by GetPipeDistrictPressureByName on every call and read only inside that method,
        /// so its contents always reflect the most recent lookup.
        /// </summary>
        List<PrefixSetting> _psList;

        /// <summary>
        /// 生成的详图线
        /// </summary>
        ElementSet _lines;

        /// <summary>
        /// 标记点
        /// </summary>
        XYZ _pointHoriend;

        /// <summary>
        /// 标记引线的方向
        /// </summary>
        DirectionVector _vectorHori;

        /// <summary>
        /// Font settings reloaded at the start of each Execute pass; GetAlignPoint,
        /// CreateMultiPipeMarks and the three-argument GetMaxPipeMarkLine read LeadRotia, Align and
        /// LeadDistance from it, so those methods depend on Execute having set it first.
        /// </summary>
        private CommonFont _fontSetting;

        #endregion

        #region UseForVrvLN
        /// <summary>
        /// 只标记符合命名规范的管道
        /// </summary>
        public bool UseForVrvLN { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="externalCommanData"></param>
        /// <param name="formMark"></param>
        public PipeDiameterMarkOperation(ExternalCommandData externalCommanData, FormPipeDiameterMark formMark)
        {
            // Off by default; when a caller turns it on, MarkPipe, MarkMultiPipes and
            // MarkViewSpecifyPipe drop every pipe for which IsVrvPipe is false.
            UseForVrvLN = false;
            _commandData = externalCommanData;

            _formpm = formMark;
            _uiDocument = _commandData.Application.ActiveUIDocument;
            _doc = _uiDocument.Document;
            _selection = _uiDocument.Selection;
            // Many methods below replace _userSetting with a newly created UserSetting before
            // reading, so each of them works from its own instance rather than this one.
            _userSetting = new UserSetting();
            // SetRange writes font height, font width and lead distance into static
            // MarkPipeLevelUtility fields before any leader helper exists; CreateMultiPipeMarks
            // later overwrites the same statics for line marking.
            SetRange();
        }
        #endregion

        #region 标记流程
        /// <summary>
        /// 标记
        /// </summary>
        /// <param name="bePlane">是否平面图标记</param>
        /// <returns>标记结果</returns>
        public bool Execute(bool bePlane)
        {
            // IsOk is never reassigned, so every normal return of Execute reports true.
            bool IsOk = true;

            Transaction trans = null;
            try
            {
                // The loop has no exit condition of its own: each pass places one more mark, and
                // only an exception leaving the body ends it, typically the cancellation Revit
                // raises from a pick call when the user presses Esc, which the mark methods
                // rethrow unless the form's BeAutoCancel flag is set.
                while (true)
                {
                    // A new transaction per pass means each mark is committed and undone as its
                    // own unit; the sub-transactions opened by the helpers below need this outer
                    // transaction to be started.
                    trans = new Transaction(_doc, StringLookup.GetString(6892));
                    trans.Start();

                    MarkOperation markOper = new MarkOperation();
                    // Reloaded each pass so settings changed between marks take effect before the
                    // mark methods read _fontSetting.
                    _fontSetting = _userSetting.GetFontSetting();
                    markOper.SetDiameterAccuracy(_doc);
                    // Collects every detail curve, detail line and filled region created in this
                    // pass so CreatGroup can group them; resetting it here keeps elements from
                    // different passes out of the same group.
                    _lines = new ElementSet();
                    // The mark way is read from the form on every pass; Up and Down variants share
                    // a case here and differ later only where the position code compares the mark
                    // way with SingleDown.
                    DiameterMarkWay markWay = _formpm.GetMarkWay();
                    XYZ point = null;
                    switch (markWay)
                    {
                        case DiameterMarkWay.MuiltyDown:
                        case DiameterMarkWay.MuiltyUp:
                            MarkMultiPipes(bePlane);
                            break;
                        case DiameterMarkWay.MultyLine:
                            MarkLinePipes(ref point);
                            break;
                        case DiameterMarkWay.SingleDown:
                        case DiameterMarkWay.SingleUp:
                            MarkPipe(ref point, bePlane, false);
                            break;
                        case DiameterMarkWay.SingleLine:
                            MarkPipe(ref point, bePlane, true);
                            break;
                    }
                    // CreatGroup returns without creating anything when _lines is empty, so passes
                    // that produced only tags create no group.
                    CreatGroup(_lines, _doc);

                    trans.Commit();

                    // Runs after Commit, outside any transaction this method holds, with the
                    // document from this class.
                    markOper.SetActiveDocAllLoadedTags(_doc, false);
                }
            }
            catch (Exception ex)
            {
                // Only the pass in progress when the exception arrived is rolled back; marks
                // committed in earlier passes stay in the model, and the exception itself is not
                // passed on.
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                { trans.RollBack(); }
                ex.ToString();
            }
            finally
            {
                // This commit runs only when the transaction is still Started at this point; after
                // the catch's rollback its status is no longer Started.
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                {
                    trans.Commit();
                }
                // The form is closed however the loop ends.
                _formpm.Close();
            }
            return IsOk;
        }

        /// <summary>
        /// Writes the material, wall-thickness and offset parameters of one pipe inside a
        /// sub-transaction, in that order; a failure in any of them rolls back all three writes
        /// together and is swallowed. pickedPoint is the mark position, which SetPipeOffset needs
        /// for the elevation at that point.
        /// </summary>
        private void SetPipeDiameterAndOffset(Pipe pipe, XYZ pickedPoint)
        {
            SubTransaction subTrans = new SubTransaction(pipe.Document);
            try
            {
                subTrans.Start();
                SetMaterialDiameterMark(pipe);
                SetPipeSize(pipe);
                SetPipeOffset(pipe, pickedPoint);
                subTrans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                { subTrans.RollBack(); }
            }
        }

        /// <summary>
        /// 设置管材标记参数(Pipe)
        /// </summary>
        /// <param name="pipe"></param>
        private void SetMaterialDiameterMark(Pipe pipe)
        {
            // The prefix matched from the user's prefix table against the pipe type name decides
            // the material kind, and the same prefix string is written unchanged into one of three
            // parameters chosen by that kind.
            string materialStr = this.GetPipeDistrictPressureByName(pipe);
            PipeMaterialKind kind = this.GetMaterialKind(materialStr);
            string paraName = StringLookup.GetString(9366);
            switch (kind)
            {
                case PipeMaterialKind.Outer:
                    paraName = StringLookup.GetString(9378);
                    break;
                case PipeMaterialKind.Inner:
                    paraName = StringLookup.GetString(9390);
                    break;
                default:
                    paraName = StringLookup.GetString(9366);
                    break;
            }
            // The value written is the prefix itself, which is StringLookup entry 596 when no
            // prefix setting matches the type name.
            pipe.GetParameter(paraName).Set(materialStr);
        }

        /// <summary>
        /// 设置壁厚参数
        /// </summary>
        /// <param name="pipe"></param>
        private void SetPipeSize(Pipe pipe)
        {
            // A new UserSetting is read here, so the thickness switch comes from its own settings
            // instance rather than from _dms.
            _userSetting = new UserSetting();
            PipeDiameterMarkSet dms = _userSetting.GetDiameterMarkSetting();
            // Nothing is written unless IfMarkLength reports the thickness option as on.
            if (!this.IfMarkLength(dms.Thickness))
            {
                return;
            }
            // Half the difference between outer and inner diameters in millimetres, divided by
            // 1000; for 60 mm outer and 50 mm inner this is (60 - 50) / 2000 = 0.005.
            double dia_out = (this.GetPipeOuterDiameter(pipe) - this.GetPipeDiameterInner(pipe)) / 2000d;
            pipe.GetParameter(StringLookup.GetString(9402)).Set(dia_out);
            Parameter param = pipe.GetParameter(StringLookup.GetString(9410));
            // The separator parameter receives entry 1092 when the thickness separator setting
            // equals entry 2090, and otherwise the setting's own text.
            string value = StringLookup.GetString(1092);
            if (dms.Splite != StringLookup.GetString(2090))
            {
                value = dms.Splite;
            }
            param.Set(value);
        }

        /// <summary>
        /// 设置偏移标记参数
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        private void SetPipeOffset(Pipe pipe, XYZ point)
        {
            // Fills the offset-related parameters in four stages: base text into the parameter
            // named by entry 1310, suffix text into the one named by entry 2254, prefixed offset
            // text into the one named by entry 2314 when Content equals entry 2302, and the
            // elevation at the mark point when Content equals entry 2414. Later stages overwrite
            // earlier writes, so their order matters.
            _userSetting = new UserSetting();
            PipeDiameterMarkSet dms = _userSetting.GetDiameterMarkSetting();
            // The whole method is skipped unless the pipe-offset option is on.
            if (!this.IfMarkLength(dms.PipeOffset))
            {
                return;
            }
            PipeOffsetMarkSet pom = _userSetting.GetOffsetMarkSetting();
            // Splite is tested against the plate, floor and ceiling keywords below;
            // IsFloorOrCeilingPlate, IsFloor and IsCeiling each compare it with fixed StringLookup
            // entries using exact, case-sensitive Equals.
            string offsetStr = pom.Splite; //偏移
            Parameter param = null;
            //判断是否保留
            if (offsetStr.Equals(StringLookup.GetString(2090)) || this.IsFloorOrCeilingPlate(offsetStr) || this.IsFloor(offsetStr) || this.IsCeiling(offsetStr))
            {
                // Entry 2090 or any keyword clears the base parameter to entry 1092; for keywords,
                // the suffix stage below may write the keyword's own label into it later.
                param = pipe.GetParameter(StringLookup.GetString(1310));
                param.Set(StringLookup.GetString(1092));

                #region 指定名字的楼板标记
                // For a non-keyword separator the suffix parameter is reset to entry 1092 as well;
                // for keywords it is left for the suffix stage.
                if (
                    !this.IsFloorOrCeilingPlate(offsetStr)
                    &&
                    !this.IsFloor(offsetStr)
                    &&
                    !this.IsCeiling(offsetStr)
                   )
                {
                    param = pipe.GetParameter(StringLookup.GetString(2254));
                    param.Set(StringLookup.GetString(1092));
                }
                #endregion

            }
            else
            {
                // Any other separator value is written as-is into the base parameter.
                param = pipe.GetParameter(StringLookup.GetString(1310));
                param.Set(offsetStr);

                #region 指定名字的楼板标记
                // Same reset as in the branch above, so a non-keyword separator starts the suffix
                // stage with entry 1092 in the suffix parameter.
                if (
                    !this.IsFloorOrCeilingPlate(offsetStr)
                    &&
                    !this.IsFloor(offsetStr)
                    &&
                    !this.IsCeiling(offsetStr)
                   )
                {
                    param = pipe.GetParameter(StringLookup.GetString(2254));
                    param.Set(StringLookup.GetString(1092));
                }
                #endregion

            }
            // The suffix stage runs unless Suffix equals entry 590; it checks the plate, floor and
            // ceiling keywords in that order, and for any other separator it writes the bare
            // suffix only when the unit is visible.
            if (!pom.Suffix.Equals(StringLookup.GetString(590)))
            {
                param = pipe.GetParameter(StringLookup.GetString(2254));
                if (this.IsFloorOrCeilingPlate(offsetStr))
                {
                    // With the unit visible the suffix is placed in front of the keyword text;
                    // otherwise the keyword text is written alone.
                    if (this.GetVisibleOfPreUnit(pom.UnitVisible))
                    {
                        param.Set(pom.Suffix + StringLookup.GetString(2290));
                    }
                    else
                    {
                        param.Set(StringLookup.GetString(2290));
                    }

                    // Unless Content equals entry 2302, the base parameter is overwritten with the
                    // keyword's label; when it does equal entry 2302, that label is instead put in
                    // front of the offset text in the next stage.
                    if (!pom.Content.Equals(StringLookup.GetString(2302)))
                    {
                        param = pipe.GetParameter(StringLookup.GetString(1310));
                        param.Set(StringLookup.GetString(2296));
                    }
                }
                else if (this.IsFloor(offsetStr))
                {
                    if (this.GetVisibleOfPreUnit(pom.UnitVisible))
                    {
                        param.Set(pom.Suffix + StringLookup.GetString(2338));
                    }
                    else
                    {
                        param.Set(StringLookup.GetString(2338));
                    }

                    if (!pom.Content.Equals(StringLookup.GetString(2302)))
                    {
                        param = pipe.GetParameter(StringLookup.GetString(1310));
                        param.Set(StringLookup.GetString(2344));
                    }
                }
                else if (this.IsCeiling(offsetStr))
                {
                    if (this.GetVisibleOfPreUnit(pom.UnitVisible))
                    {
                        param.Set(pom.Suffix + StringLookup.GetString(2332));
                    }
                    else
                    {
                        param.Set(StringLookup.GetString(2332));
                    }

                    if (!pom.Content.Equals(StringLookup.GetString(2302)))
                    {
                        param = pipe.GetParameter(StringLookup.GetString(1310));
                        param.Set(StringLookup.GetString(2350));
                    }
                }
                else if (this.GetVisibleOfPreUnit(pom.UnitVisible))
                {
                    // With the unit hidden and no keyword, the suffix parameter keeps the entry
                    // 1092 written in the first stage.
                    param.Set(pom.Suffix);
                }
            }

            // Builds the offset text: the prefix (left out when it equals entry 590) followed by
            // entry 578 for a zero or positive LevelOffset, with the keyword label placed in
            // front. A plate keyword with LevelOffset 0 gives entry 2296 + prefix + entry 578; a
            // negative offset leaves out entry 578.
            if (pom.Content.Equals(StringLookup.GetString(2302)))
            {
                string offsetValue = "";
                // LevelOffset is only tested for its sign; its numeric value is not written into
                // the text.
                double levelOffset = pipe.LevelOffset;
                if (!pom.Prefix.Equals(StringLookup.GetString(590)))
                {
                    offsetValue = pom.Prefix;

                    if (levelOffset >= 0)
                    {
                        offsetValue += StringLookup.GetString(578);
                    }
                }
                if (IsFloorOrCeilingPlate(offsetStr))
                {
                    offsetValue = StringLookup.GetString(2296) + offsetValue;
                }
                if (IsFloor(offsetStr))
                {
                    offsetValue = StringLookup.GetString(2344) + offsetValue;
                }
                if (IsCeiling(offsetStr))
                {
                    offsetValue = StringLookup.GetString(2350) + offsetValue;
                }
                param = pipe.GetParameter(StringLookup.GetString(2314));
                param.Set(offsetValue);
            }

            // The elevation at the mark point is computed only when a point is supplied; the same
            // entry 2414 also names the parameter SetPipeOffsetWithMeter writes.
            if (pom.Content.Equals(StringLookup.GetString(2414)) && point != null)
            {
                SetPipeOffsetWithMeter(pipe, point);
            }
        }

        /// <summary>
        /// True only when the unit-visibility setting equals entry 2246 exactly; every other value,
        /// including differently cased text, hides the unit.
        /// </summary>
        private bool GetVisibleOfPreUnit(string value)
        {
            if (value.Equals(StringLookup.GetString(2246)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是指定名字的楼板
        /// </summary>
        /// <param name="offsetContent"></param>
        /// <returns></returns>
        private bool IsFloorOrCeilingPlate(string offsetContent)
        {
            // Exact, case-sensitive match against two entries; IsFloor and IsCeiling follow the
            // same pattern with their own entries.
            if (offsetContent.Equals(StringLookup.GetString(2266)) ||
                offsetContent.Equals(StringLookup.GetString(2368)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches entry 2376 or entry 2384 exactly.
        /// </summary>
        private bool IsFloor(string offsetContent)
        {
            if (offsetContent.Equals(StringLookup.GetString(2376)) ||
                offsetContent.Equals(StringLookup.GetString(2384)))
            {
                return true;
            }

            return false;
        }

        private bool IsCeiling(string offsetContent)
        {
            if (offsetContent.Equals(StringLookup.GetString(2392)) ||
                offsetContent.Equals(StringLookup.GetString(2392)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the pipe's start and end connectors that pass IsCorrectReducerConnector, start
        /// first; an empty list means neither end qualifies, and CalculateGorizMarkPosior then adds
        /// no end marks for this pipe.
        /// </summary>
        private List<Connector> GetConnector(Pipe pipe)
        {
            List<Connector> connectors = new List<Connector>();
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            Connector start = hyPipe.StartConnector.Connector;
            Connector end = hyPipe.EndConnector.Connector;
            if (IsCorrectReducerConnector(start))
            {
                connectors.Add(start);
            }

            if (IsCorrectReducerConnector(end))
            {
                connectors.Add(end);
            }

            return connectors;
        }

        /// <summary>
        /// Follows the connection to the neighbouring element and returns true when that neighbour
        /// is a mechanical fitting of part type Tee, or when any element directly connected to that
        /// fitting is a Tee fitting. A free end, a neighbour that is not a family instance, or a
        /// family instance without a MechanicalFitting model returns false. Only one step past the
        /// neighbour is examined.
        /// </summary>
        private bool IsCorrectReducerConnector(Connector connector)
        {
            Connector connector2 = BradaDor.GetConnectConnector(connector);
            if (connector2 == null)
            {
                return false;
            }

            Element element = connector2.Owner;
            if (element is FamilyInstance)
            {
                FamilyInstance family = element as FamilyInstance;
                MechanicalFitting mp = family.MEPModel as MechanicalFitting;
                if (mp == null)
                {
                    return false;
                }

                if (mp.PartType == PartType.Tee)
                {
                    return true;
                }
                else
                {
                    // This scan also meets the connector that leads back to the original pipe; a
                    // pipe is not a FamilyInstance, so that connection is passed over.
                    List<Connector> cSet = BradaDor.GetElementAllConnector(family);
                    foreach (Connector item in cSet)
                    {
                        connector2 = BradaDor.GetConnectConnector(item);
                        if (connector2 != null)
                        {
                            element = connector2.Owner;
                            if (element is FamilyInstance)
                            {
                                family = element as FamilyInstance;
                                mp = family.MEPModel as MechanicalFitting;
                                if (mp != null)
                                {
                                    if (mp.PartType == PartType.Tee)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }

                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Gathers the walls that intersect the pipe in the host document and in every loaded link
        /// with a path. It then returns the points where the pipe crosses straight, non-stacked,
        /// non-curtain walls that run perpendicular to it. Null means no intersecting wall was
        /// found at all; an empty list means walls were found but none qualified or none produced a
        /// crossing point.
        /// </summary>
        private List<XYZ> GetCrossPointWithWall(Pipe pipe)
        {
            List<XYZ> result = new List<XYZ>();
            List<Document> hostDocList = GetLinkDocument(_doc);
            List<Wall> hostWallList = GetWall(pipe, _doc);
            if (hostDocList != null && hostDocList.Count > 0)
            {
                foreach (var item in hostDocList)
                {
                    if (hostWallList == null)
                    {
                        hostWallList = new List<Wall>();
                    }

                    List<Wall> temp = GetWall(pipe, item);
                    if (temp != null && temp.Count > 0)
                    {
                        hostWallList.AddRange(temp);
                    }

                }
            }

            if (hostWallList == null || hostWallList.Count < 1)
            {
                return null;
            }

            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            Line pickLine = new ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin).Line;
            XYZ pickVector = pickLine.Direction;

            foreach (Wall item in hostWallList)
            {
                if (item.WallType.Kind == WallKind.Stacked)
                {
                    continue;
                }
                if (item.WallType.Kind == WallKind.Curtain)
                {
                    continue;
                }

                // Arc-located walls are excluded, so GetWallVector below only ever sees straight
                // curves, whose end-to-end chord is the wall direction.
                if (((item.Location as LocationCurve).Curve).GetType() == typeof(Arc))
                {
                    continue;
                }

                // Keeps only walls within 0.0001 rad of perpendicular to the pipe's start-to-end
                // line; a wall at 89.9 degrees is about 0.0017 rad off and is dropped.
                if (Math.Abs(GetWallVector(item).AngleTo(pickVector) - Math.PI / 2) > 0.0001)
                {
                    continue;
                }

                List<XYZ> resultTemp = GetCrossPoints(pickLine, item);
                if (resultTemp != null && resultTemp.Count > 0)
                {
                    result.AddRange(resultTemp);
                }
            }

            return result;
        }

        /// <summary>
        /// End point minus start point of the wall's location curve, not normalized; AngleTo does
        /// not depend on the vector's length.
        /// </summary>
        private XYZ GetWallVector(Wall wall)
        {
            LocationCurve lPoint = wall.Location as LocationCurve;

            return (lPoint.Curve.GetHYEndPoint(1) - lPoint.Curve.GetHYEndPoint(0));
        }

        /// <summary>
        /// Flattens the pipe segment to the height of the wall curve's start point and intersects
        /// it with the wall's location curve. Through each hit it drops an unbounded vertical line
        /// and intersects that line with the original pipe curve to recover the point on the pipe
        /// itself. An exception ends the work and returns the points gathered up to then.
        /// </summary>
        private List<XYZ> GetCrossPoints(Curve curve, Wall wall)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                XYZ point1 = curve.GetEndPoint(0);
                XYZ point2 = curve.GetEndPoint(1);
                XYZ wallPoint1 = XYZ.Zero;
                XYZ wallPoint2 = XYZ.Zero;
                if (GetEndPoints(wall, ref wallPoint1, ref wallPoint2))
                {
                    double height = wallPoint1.Z;
                    XYZ newPoint1 = new XYZ(point1.X, point1.Y, height);
                    XYZ newPoint2 = new XYZ(point2.X, point2.Y, height);
                    Line wallLine = Line.CreateBound(newPoint1, newPoint2);
                    IntersectionResultArray results = null;
                    Curve curve2 = GetBaseLine(wall);

                    // Example: a pipe from (0, 0, 10) to (10, 0, 12) and a wall along x = 5 at
                    // base height 0; the flattened segment meets the wall at (5, 0, 0), and the
                    // vertical line through it meets the pipe at (5, 0, 11).
                    if (wallLine.Intersect(curve2, out results) == SetComparisonResult.Overlap)
                    {
                        for (int ii = 0; ii < results.Size; ii++)
                        {
                            XYZ point = results[ii].XYZPoint;
                            Line newLine = Line.CreateUnbound(point, XYZ.BasisZ);
                            IntersectionResultArray results2 = null;
                            if (newLine.Intersect(curve, out results2) == SetComparisonResult.Overlap && results2.Size > 0)
                            {
                                point = results2[0].XYZPoint;
                                result.Add(point);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns false for elements without a location curve, leaving start and end as the caller
        /// set them.
        /// </summary>
        private bool GetEndPoints(Element prefer, ref XYZ start, ref XYZ end)
        {
            Curve curve = GetBaseLine(prefer);
            if (curve != null)
            {
                start = curve.GetEndPoint(0);
                end = curve.GetEndPoint(1);

                return true;
            }

            return false;
        }

        /// <summary>
        /// A null element and an element with a point location both give null.
        /// </summary>
        private Curve GetBaseLine(Element element)
        {
            if (element == null)
            {
                return null;
            }

            LocationCurve pCurve = element.Location as LocationCurve;
            if (pCurve == null)
            {
                return null;
            }

            return pCurve.Curve;

        }

        /// <summary>
        /// 获取墙
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private List<Wall> GetWall(MEPCurve pipe, Document doc)
        {
            // ElementIntersectsElementFilter tests the geometry of each wall against the pipe's
            // solid, so only walls whose geometry actually meets the pipe are returned.
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfClass(typeof(Wall));
            ElementIntersectsElementFilter intersect = new ElementIntersectsElementFilter(pipe);
            fec.WherePasses(intersect);

            return fec.Cast<Wall>().ToList();
        }

        /// <summary>
        /// 获取所有的链接文件
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private List<Document> GetLinkDocument(Document doc)
        {
            // Only links whose document is loaded and has a non-empty path are kept; an unloaded
            // link instance returns null from GetLinkDocument and is skipped.
            List<Document> linkinfo = new List<Document>();
            try
            {
                FilteredElementCollector link = new FilteredElementCollector(doc);

                List<RevitLinkInstance> linkinfoinst = link.OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>().ToList();

                foreach (RevitLinkInstance ii in linkinfoinst)
                {
                    Document temp = ii.GetLinkDocument();
                    if (temp != null && !string.IsNullOrEmpty(temp.PathName))
                    {
                        linkinfo.Add(temp);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return linkinfo;
        }

        /// <summary>
        /// 设置指定点的高程标量
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="point">点</param>
        private void SetPipeOffsetWithMeter(Pipe pipe, XYZ point)
        {
            //标准楼层高度
            double curLevelOffset = pipe.ReferenceLevel.GetParameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            //偏移量
            double curPipeOffset = pipe.LevelOffset;
            //本楼层
            double curLevelOffset2 = curLevelOffset + curPipeOffset;
            // Start and end offsets allow for a sloped pipe: the elevation at the mark point is
            // interpolated linearly by the fraction of pipe length from the start to the projected
            // point. With level elevation 10, start offset 2, end offset 4 and the point a quarter
            // of the way along, the result is 10 + 2 + 0.25 × (4 - 2) = 12.5 in internal units.
            double startPipeOffset = pipe.GetParameter(BuiltInParameter.RBS_START_OFFSET_PARAM).AsDouble();
            double endPipeOffset = pipe.GetParameter(BuiltInParameter.RBS_END_OFFSET_PARAM).AsDouble();
            HYPiping<Pipe> pipeLine = new HYPiping<Pipe>(pipe);
            ObmeMex line = new ObmeMex(pipeLine.StartConnector.Origin, pipeLine.EndConnector.Origin);
            //点投影到管道上
            XYZ pPoint = line.GetProject(point);
            ObmeMex tempLine = null;
            // A point that coincides with the start would give a zero-length segment, so that case
            // takes the start offset directly instead of building a line.
            if (!pPoint.IsAlmostEqualTo(line.StartPoint, 0.00001))
            {
                tempLine = new ObmeMex(line.StartPoint, pPoint);

                curLevelOffset2 = curLevelOffset + startPipeOffset + (tempLine.Line.Length / line.Line.Length) * (endPipeOffset - startPipeOffset);
            }
            else
            {
                curLevelOffset2 = curLevelOffset + startPipeOffset;
            }
            // The absolute elevation is written in internal units to the parameter named by entry
            // 2414.
            Parameter param = pipe.GetParameter(StringLookup.GetString(2414));
            param.Set(curLevelOffset2);
            // Text already in the offset parameter, such as that written by SetPipeOffset for
            // Content entry 2302, is left alone. Otherwise an elevation that is zero within 1e-7
            // after rounding to seven places writes entry 584, and any positive or negative value
            // writes entry 1092.
            param = pipe.GetParameter(StringLookup.GetString(2314));
            //偏移里是否设置值
            if (!String.IsNullOrEmpty(param.AsString()))
            {
                return;
            }

            if (Math.Abs(Math.Round(curLevelOffset2, 7)) <= 0.0000001)
            {
                param.Set(StringLookup.GetString(584));
            }
            if (Math.Round(curLevelOffset2, 7) > 0.0000001)
            {
                param.Set(StringLookup.GetString(1092));
            }
            if (Math.Round(curLevelOffset2, 7) < -0.0000001)
            {
                param.Set(StringLookup.GetString(1092));
            }
        }

        /// <summary>
        /// 绘制标记符号
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="xyzStr">标记点</param>
        /// <param name="xyzEnd">引线终点</param>
        /// <param name="xyzStart">引线方向</param>
        private void DrawMarkSignOnGravityPipe(Document doc, XYZ xyzStr, XYZ xyzEnd, XYZ xyzStart)
        {
            SubTransaction subTrans = new SubTransaction(doc);
            try
            {
                xyzStr = xyzStr.SetZToZero();
                xyzEnd = xyzEnd.SetZToZero();

                XYZ vector = xyzEnd.Subtract(xyzStr);
                XYZ horiVector = new XYZ(-1 * vector.Y, vector.X, 0).Normalize();
                // When the direction has X and Y of opposite sign, the perpendicular is reversed,
                // so in the second and fourth quadrants the slant turns the other way.
                if (IsTwoPointVectorOpsite(vector.Normalize()))
                {
                    horiVector = -1 * horiVector;
                }

                double markLength = xyzEnd.DistanceTo(xyzStr);
                double tan = Math.Tan(15.0 / 180.0 * Math.PI);
                double transferLength = (markLength * tan);
                XYZ newVector = (xyzEnd.Add((transferLength) * horiVector)).Subtract(xyzStr).Normalize();

                // Adding markLength × tan 15° along the unit perpendicular to the end point gives
                // a direction exactly 15 degrees from the original, whatever markLength is.
                XYZ newEnd = xyzStr.Add((newVector * (100.0 / 304.8) * (((double)doc.ActiveView.Scale) / 100)));
                subTrans.Start();
                Line newLine = doc.CreatObmeMex(xyzStr, newEnd, true);
                DetailCurve curve = doc.CreatHYDetailCurve(newLine);
                _lines.Insert(curve);
                subTrans.Commit();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// True when X and Y have strictly opposite signs, e.g. (1, -1) or (-1, 1); a vector with a
        /// zero X or Y component gives false.
        /// </summary>
        private bool IsTwoPointVectorOpsite(XYZ vector)
        {
            bool flag = false;
            if ((vector.X > 0 && vector.Y < 0) || (vector.X < 0 && vector.Y > 0))
            {
                flag = true;
            }

            return flag;
        }

        #endregion

        #region 辅助
        /// <summary>
        /// Adjusts a measured text size for specific Revit versions. For three versions it adds
        /// 15000 / Scale, computed as integer division because Scale is an int: scale 100 adds 150
        /// and scale 128 adds 117. For two other versions it multiplies by 95, and for any other
        /// version the value is returned unchanged.
        /// </summary>
        private double GetMeterHeightByRevitVersion(Document doc, double fontWidth)
        {

            if (RevitVersion.Version == StringLookup.GetString(2098) || RevitVersion.Version == StringLookup.GetString(2110) || RevitVersion.Version == StringLookup.GetString(2122))
            {
                fontWidth += 15000 / doc.ActiveView.Scale;
            }
            else if (RevitVersion.Version == StringLookup.GetString(1756) || RevitVersion.Version == StringLookup.GetString(1768))
            {
                fontWidth *= 95d;
            }

            return fontWidth;
        }

        #region Mark Pipe

        /// <summary>
        /// 标记当前选中的管道
        /// </summary>
        /// <param name="point">选中的点</param>
        /// <param name="bePlane">是否平面图标记</param>
        /// <param name="onlyMarkDiametor">是否只标记管径</param>
        /// <returns></returns>
        private Pipe MarkPipe(ref XYZ point, bool bePlane, bool onlyMarkDiametor = false)
        {
            // Single-pipe mode. The user picks a pipe (HoriPipeFilter on plans, PipeFilter
            // otherwise), and its diameter and parameters are updated. Then either a leader is
            // drawn interactively with a diameter-only tag, or a tag is placed directly. Returns
            // the picked pipe, or null when the VRV filter rejects it; the ref point receives the
            // picked global point.
            Pipe pipe = null;

            try
            {
                PipeMarkData markData = null;
                Reference reference = null;

                if (bePlane)
                {
                    reference = _selection.PickObject(ObjectType.Element, new HoriPipeFilter(), StringLookup.GetString(9420));
                }
                else
                {
                    reference = _selection.PickObject(ObjectType.Element, new PipeFilter(), StringLookup.GetString(9420));
                }

                pipe = (_doc.GetElementByRef(reference) as Pipe);
                if (UseForVrvLN && !IsVrvPipe(pipe))
                {
                    BelbeTec.Show(StringLookup.GetString(9444));
                    return null;
                }

                point = reference.GlobalPoint;
                // The single-pipe SetDiameter regenerates after resizing, so the parameters and
                // tag text below are computed from the new diameter.
                SetDiameter(pipe);
                SetPipeDiameterAndOffset(pipe, point);

                HYPiping<Pipe> pipeLine = new HYPiping<Pipe>(pipe);
                ObmeMex line = new ObmeMex(pipeLine.StartConnector.Origin, pipeLine.EndConnector.Origin);
                markData = GetPipeMarkData(pipe);
                // LeaderPoint starts as the pick projected on the pipe with Z set to zero; the
                // interactive branch replaces it with the user's second point.
                markData.LeaderPoint = pipeLine.GetProject(point).SetZToZero();
                markData.HorizontalVector = null;
                markData.VerticalVector = null;
                double markLenght = 0;
                double higLenght = 0;
                // Diameter-only marking on a plan: the longest tag text, never less than 10, sets
                // the leader length, scaled by 100 / Scale and adjusted per version. Text 30 long
                // at 1:50 gives 30 × 100 / 50 = 60 before that adjustment. The result goes into
                // the static MarkPipeLevelUtility.lineLenght before the leader helper is created.
                if (onlyMarkDiametor && bePlane)
                {
                    List<Pipe> ps = new List<Pipe>();
                    ps.Add(pipe);
                    markLenght = GetMaxPipeMarkLine(ps, ref higLenght);
                    higLenght = GetMeterHeightByRevitVersion(_doc, (higLenght * 100) / _doc.ActiveView.Scale);
                    markLenght = GetMeterHeightByRevitVersion(_doc, (markLenght * 100) / _doc.ActiveView.Scale);
                    MarkPipeLevelUtility.lineLenght = markLenght;

                    // The leader helper exists only while the second point is picked; its
                    // directionVector and resultLines are read before disposal, and the vectors
                    // are kept in _vectorHori for GetAlignPoint.
                    using (CreatePipeLevelLinesJin lines = new CreatePipeLevelLinesJin(_uiDocument, _uiDocument.ActiveView, line, true, false, true))
                    {
                        lines.StartPoint = point;
                        _pointHoriend = _selection.PickPoint(StringLookup.GetString(9472));
                        DirectionVector direction = lines.directionVector;
                        _vectorHori = direction;
                        List<Line> left = lines.resultLines;
                        CreatLine(left, _doc);
                        markData.LeaderPoint = _pointHoriend;
                        markData.HorizontalVector = _vectorHori.HorizontalVector;
                        markData.VerticalVector = _vectorHori.VerticalVector;
                    }
                    _userSetting = new UserSetting();
                    // The slanted sign line is drawn only when DrawMarkSign equals entry 3150.
                    if (_userSetting.GetDiameterMarkSetting().DrawMarkSign == StringLookup.GetString(3150))
                    {
                        DrawMarkSignOnGravityPipe(_doc, point, markData.LeaderPoint, markData.HorizontalVector);
                    }
                }
                if (onlyMarkDiametor && bePlane)
                {
                    XYZ externVector = markData.VerticalVector;
                    // When the leader's vertical vector is opposite the pipe's StartDirection it
                    // is reversed, so a leader drawn to that side still offsets the tag along
                    // StartDirection.
                    if (markData.VerticalVector.IsAlmostEqualTo(-1 * markData.StartDirection, 0.0001))
                    {
                        externVector = -1 * markData.VerticalVector;
                    }
                    MarkOnlyDianameter(pipe,
                        markData.LeaderPoint,
                        externVector,
                        markData.HorizontalVector,
                        markData.TagSymbol,
                        higLenght,
                        false);
                }
                else if (!onlyMarkDiametor)
                {
                    // Full marks on a plan use the projected leader point, StartDirection as the
                    // offset direction and TextPoint (the planar pipe direction) as the shift
                    // direction; other views use the raw picked point with freshly computed
                    // vectors.
                    if (bePlane)
                    {
                        DrawMarkByType(pipe,
                        markData.LeaderPoint,
                        markData.StartDirection,
                        markData.TextPoint,
                        markData.TagSymbol,
                        true);
                    }
                    else
                    {
                        XYZ pipeTopVector = GetPipeVerticalVector(pipe);
                        XYZ connectorVector = GetConnectorVector(pipe);

                        DrawMarkByType(pipe,
                        point,
                        pipeTopVector,
                        connectorVector,
                        markData.TagSymbol,
                        true);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // Cancellation rule shared by the mark modes: the exception is rethrown, which
                // ends Execute's loop, unless the form set BeAutoCancel; in that case the flag is
                // cleared and the loop goes on.
                if (!_formpm.BeAutoCancel)
                {
                    throw ex;
                }

                _formpm.BeAutoCancel = false;

            }

            return pipe;
        }

        /// <summary>
        /// Places one category tag on the pipe. A temporary tag of the requested type is first
        /// created at the origin so its text can be measured and used by
        /// CalculatePipeMarkPosistion, then deleted before the sub-transaction starts. The real tag
        /// is created at the computed point, typed from GetPipeMarkData, and shifted half its text
        /// width along rightVector. Riser pipes replace both vectors with fixed X and Z directions.
        /// Failures roll back the sub-transaction and are swallowed.
        /// </summary>
        private IndependentTag DrawMarkByType(
            Pipe pipe,
            XYZ pickedPoint,
            XYZ twoPointVector,
            XYZ rightVector,
            FamilySymbol markTagSymbol,
            bool showElboPoint = true)
        {
            IndependentTag tag = null;
            SubTransaction trans = new SubTransaction(_doc);
            try
            {
                if (WelviVio.Revit.BradaDor.isRiserPipe(pipe))
                {
                    rightVector = new XYZ(0, 0, 1);
                    twoPointVector = new XYZ(1, 0, 0);
                }
                // The measuring tag is created and deleted inside Execute's outer transaction,
                // before this method's sub-transaction starts.
                IndependentTag tagTemp = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, new XYZ(0, 0, 0));
                tagTemp.ChangeTypeId(markTagSymbol.Id);
                MarkOperation mOpe = new MarkOperation();
                double width = 0;
                double height = 0;
                mOpe.GetTagTextWidthAndHeight(tagTemp.TagText, _doc, ref width, ref height);
                mOpe.GetCreatTagLength(tagTemp.TagText, _doc);
                XYZ point = this.CalculatePipeMarkPosistion(pipe, pickedPoint, twoPointVector, rightVector, showElboPoint, tagTemp);
                _doc.DeleteElement(tagTemp);

                trans.Start();
                PipeMarkData markData = GetPipeMarkData(pipe);
                tag = RevitVersionFuncs.NewTag(pipe.Document, _doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, point);
                tag.ChangeTypeId(markData.TagSymbol.Id);

                MarkOperation mOpe1 = new MarkOperation();
                double width1 = 0;
                double height1 = 0;
                mOpe1.GetTagTextWidthAndHeight(tag.TagText, _doc, ref width1, ref height1);
                width1 = GetMeterHeightByRevitVersion(_doc, width1);
                // width1 is in millimetres after the version adjustment; halving it and dividing
                // by 304.8 gives feet, so 60 mm becomes about 0.098 ft.
                double widthOffset = (width1 / 2) / 304.8;

                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.PipeDiameter);

                HYRotateFamilyInstance mover = new HYRotateFamilyInstance();
                mover.MoveElement(widthOffset * rightVector, tag);

                trans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                { trans.RollBack(); }
            }
            return tag;
        }

        /// <summary>
        /// 只标记管径（平面图）
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="pickedPoint">标记点</param>
        /// <param name="twoPointVector">偏移向量</param>
        /// <param name="rightVector">移动向量</param>
        /// <param name="markTagSymbol">标记类型</param>
        /// <param name="tagHeight">文字高度</param>
        /// <param name="showElboPoint">是否按管道偏移</param>
        private IndependentTag MarkOnlyDianameter(Pipe pipe,
            XYZ pickedPoint,
            XYZ twoPointVector,
            XYZ rightVector,
            FamilySymbol markTagSymbol,
            double tagHeight,
            bool showElboPoint = true)
        {
            // Same measure-then-create pattern as DrawMarkByType, but the real tag keeps the
            // caller's markTagSymbol and the shift comes from GetPipeTagTextLength. After
            // committing, the tag is aligned to the first of MarkPipeLevelUtility.leaderLines when
            // there is one. MarkPipe calls it with showElboPoint false, so the offset distance
            // comes from GetDistanceTagToLeader.
            IndependentTag tag = null;
            SubTransaction trans = new SubTransaction(_doc);
            try
            {
                if (WelviVio.Revit.BradaDor.isRiserPipe(pipe))
                {
                    rightVector = new XYZ(0, 0, 1);
                    twoPointVector = new XYZ(1, 0, 0);
                }
                IndependentTag tagTemp = RevitVersionFuncs.NewTag(_doc, _doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, new XYZ(0, 0, 0));
                tagTemp.ChangeTypeId(markTagSymbol.Id);
                MarkOperation mOpe = new MarkOperation();
                double width = 0;
                double height = 0;
                mOpe.GetTagTextWidthAndHeight(tagTemp.TagText, _doc, ref width, ref height);
                mOpe.GetCreatTagLength(tagTemp.TagText, _doc);
                XYZ xyz = this.CalculatePipeMarkPosistion(pipe, pickedPoint, twoPointVector, rightVector, showElboPoint, tagTemp);
                _doc.DeleteElement(tagTemp);

                trans.Start();
                tag = RevitVersionFuncs.NewTag(pipe.Document, _doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, xyz);
                tag.ChangeTypeId(markTagSymbol.Id);
                double widthDouble = GetPipeTagTextLength(tag.TagText, pipe.Document);
                // A measured width of 50 with LeadRotia 1 becomes 40 in GetPipeTagTextLength; with
                // no version adjustment the shift is 40 / 2 / 304.8 ≈ 0.066 ft.
                double widthOffset = GetMeterHeightByRevitVersion(_doc, widthDouble) / 2 / 304.8;
                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.PipeDiameter);

                HYRotateFamilyInstance mover = new HYRotateFamilyInstance();
                mover.MoveElement(widthOffset * rightVector, tag);
                trans.Commit();

                if (MarkPipeLevelUtility.leaderLines.Count > 0)
                {
                    // Alignment runs after the sub-transaction commits but still inside Execute's
                    // transaction, using the leader lines left by the most recent leader helper.
                    new MarkOperation().SetAlignStyle(tag, new ObmeMex(MarkPipeLevelUtility.leaderLines.First()), pickedPoint, StringLookup.GetString(9496));
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                { trans.RollBack(); }
            }
            return tag;
        }

        /// <summary>
        /// 按对齐方式计算标记位置
        /// </summary>
        /// <param name="point">标记点</param>
        /// <param name="textLength">文字长度</param>
        /// <returns></returns>
        private XYZ GetAlignPoint(XYZ point, double textLength)
        {
            // Shifts a point along the stored leader's horizontal vector by half the difference
            // between leader length and text length, times LeadRotia: backward for alignment entry
            // 9504, forward for entry 9516, and unchanged otherwise. With lineLenght 40,
            // textLength 30 and LeadRotia 1 the move is 5, taken as 0.95 × AssistFunc.mmToFeet(5)
            // × Scale / 100. Needs _vectorHori and _fontSetting to be set first.
            XYZ result = XYZ.Zero;
            double moveLength = Math.Abs((MarkPipeLevelUtility.lineLenght - textLength) / 2) * _fontSetting.LeadRotia;
            string align = _fontSetting.Align;
            if (align == StringLookup.GetString(9504))
            {
                result = point - 0.95 * _vectorHori.HorizontalVector * AssistFunc.mmToFeet(moveLength) * (double)_doc.ActiveView.Scale / 100d;
            }
            else if (align == StringLookup.GetString(9516))
            {
                result = point + 0.95 * _vectorHori.HorizontalVector * AssistFunc.mmToFeet(moveLength) * (double)_doc.ActiveView.Scale / 100d;
            }
            else
            {
                result = point;
            }
            return result;
        }

        private IndependentTag MarkPipeNoLeader(
            Pipe pipe,
            XYZ point,
            XYZ borrowVector,
            XYZ rigntVector,
            FamilySymbol markTagSymbol,
            XYZ vh)
        {
            // Places a tag with no leader at a mark point already set off from the pipe, as used
            // for wall-crossing and connector marks. The position comes from
            // CalculateGorizMarkNoLeader and the text width from a byte-count estimate. The tag is
            // moved half that width along rigntVector, reversed when vh points opposite the pipe's
            // planar direction; with vh = -GetConnectorVector(pipe), width turns negative and the
            // move goes along -rigntVector.
            IndependentTag tag = null;
            SubTransaction trans = new SubTransaction(_doc);
            try
            {
                trans.Start();
                XYZ xyzMark = this.CalculateGorizMarkNoLeader(
                    pipe,
                    point,
                    borrowVector,
                    rigntVector,
                    true);
                PipeMarkData markData = GetPipeMarkData(pipe);
                tag = RevitVersionFuncs.NewTag(
                    pipe.Document,
                    _doc.ActiveView,
                    new Reference(pipe),
                    false,
                    TagMode.TM_ADDBY_CATEGORY,
                    TagOrientation.Horizontal,
                    xyzMark);
                tag.ChangeTypeId(markData.TagSymbol.Id);
                // GetPipeTagTextLengthMeter multiplies byte length by 200 and the width ratio: 4
                // bytes at ratio 0.7 gives 560, and halving and dividing by 304.8 gives about 0.92
                // ft.
                double width = this.GetPipeTagTextLengthMeter(tag.TagText) / 2 / 304.8;
                XYZ vectf = this.GetConnectorVector(pipe);
                AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.PipeDiameter);
                if (vectf.IsAlmostEqualTo(vh * -1, 0.0001))
                {
                    width = (-1) * width;
                }

                HYRotateFamilyInstance mover = new HYRotateFamilyInstance();
                mover.MoveElement(width * rigntVector, tag);
                trans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                { trans.RollBack(); }
            }
            return tag;
        }

        private XYZ CalculateGorizMarkNoLeader(
            Pipe pipe,
            XYZ pickedPoint,
            XYZ twoPointVector,
            XYZ rightVector,
            bool showElboPoint)
        {
            // Moves the point along twoPointVector by the diameter-based distance from
            // GetTransforMeterY_Diam, reversing the vector for SingleDown or a zero-valued mark
            // way. The showElboPoint false branch uses the transferred lead distance plus a
            // quarter of 0.8 × tag height instead.
            XYZ point = null;

            _userSetting = new UserSetting();
            double currentHeight = 0;

            if (showElboPoint)
            {
                currentHeight = GetTransforMeterY_Diam(pipe);
                // Comparing the mark way with 0 tests the enum's zero value, whichever member that
                // is.
                if (_formpm.GetMarkWay() == DiameterMarkWay.SingleDown || _formpm.GetMarkWay() == 0)
                {
                    twoPointVector = -1 * twoPointVector;
                }
            }
            else
            {
                // GetPipeTagHeight is in millimetres; dividing by 304.8 gives feet before 0.8 of
                // it is passed on.
                double length = GetPipeTagHeight(pipe) / 304.8;
                currentHeight = GetTransforMeterY_DistanceMark(_doc, length * 0.8);
            }

            // The listed Revit versions and every other version produce the same point.
            if (RevitVersion.Version == StringLookup.GetString(1756)
                || RevitVersion.Version == StringLookup.GetString(2098)
                || RevitVersion.Version == StringLookup.GetString(2110)
                || RevitVersion.Version == StringLookup.GetString(2122))
            {
                point = pickedPoint.Add(currentHeight * twoPointVector.Normalize());
            }
            else if (RevitVersion.Version == StringLookup.GetString(9540))
            {
                point = pickedPoint.Add(currentHeight * twoPointVector.Normalize());
            }
            else
            {
                point = pickedPoint.Add(currentHeight * twoPointVector.Normalize());
            }
            return point;
        }

        private XYZ CalculatePipeMarkPosistion(Pipe pipe, XYZ pickedPoint, XYZ twoPointVector, XYZ rightVector, bool showElboPoint, IndependentTag tag)
        {
            // Returns pickedPoint moved a distance along the normalized twoPointVector, so callers
            // may pass a vector of any length. With showElboPoint, the distance is
            // GetTransforMeterY_Diam and the vector is reversed for SingleDown or a zero-valued
            // mark way. Without it, the distance comes from GetDistanceTagToLeader for the
            // temporary tag's text.
            _userSetting = new UserSetting();
            double currentHeight = 0;

            if (showElboPoint)
            {
                currentHeight = GetTransforMeterY_Diam(pipe);
                if (_formpm.GetMarkWay() == DiameterMarkWay.SingleDown || _formpm.GetMarkWay() == 0)
                {
                    twoPointVector = -1 * twoPointVector;
                }
            }
            else
            {
                MarkOperation mOpe = new MarkOperation();
                currentHeight = mOpe.GetDistanceTagToLeader(_doc, tag.TagText);
            }
            return pickedPoint.Add(currentHeight * twoPointVector.Normalize());
        }

        /// <summary>
        /// 框选标记多根管道
        /// </summary>
        /// <param name="bePlane">是否平面图标记</param>
        /// <returns></returns>
        private List<Pipe> MarkMultiPipes(bool bePlane)
        {
            // Rectangle mode: keeps the picked Pipe elements that pass the VRV filter when it is
            // on, applies the form's diameter, and hands them to MarkGorizMultiPipes. Cancellation
            // follows the same BeAutoCancel rule as MarkPipe.
            List<Pipe> pipes = null;
            try
            {
                IList<Element> elements = _selection.PickElementsByRectangle(new HoriPipeFilter(), StringLookup.GetString(9552));
                pipes = new List<Pipe>();
                foreach (Element item in elements)
                {
                    if (item is Pipe)
                    {
                        if (!UseForVrvLN || IsVrvPipe(item as Pipe))
                        {
                            pipes.Add(item as Pipe);
                        }
                    }
                }

                // A selection with no usable pipes returns null before any parameter is changed.
                if (pipes == null || pipes.Count < 1)
                {
                    return null;
                }

                SetDiameter(pipes);
                MarkGorizMultiPipes(pipes, bePlane);
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (!_formpm.BeAutoCancel)
                {
                    throw ex;
                }

                _formpm.BeAutoCancel = false;

            }

            return pipes;
        }

        #region 管径更改
        /// <summary>
        /// 设置管道直径
        /// </summary>
        /// <param name="pipes"></param>
        private void SetDiameter(List<Pipe> pipes)
        {
            // Resizes the pipes only when the form asks for it. Unlike the single-pipe overload
            // this one does not call Regenerate; the next regeneration, such as the one inside
            // GetTagText, brings the new sizes into effect.
            if (!this._formpm.BeSettingDiamter())
            {
                return;
            }

            double diameter = this._formpm.GetSettingDiameter();
            foreach (Pipe pipe in pipes)
            {
                pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(diameter);
            }
        }

        /// <summary>
        /// 设置管道直径
        /// </summary>
        /// <param name="pipe"></param>
        private void SetDiameter(Pipe pipe)
        {
            if (!this._formpm.BeSettingDiamter())
            {
                return;
            }

            double diameter = this._formpm.GetSettingDiameter();
            pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(diameter);
            // Regenerate makes the new diameter visible to the geometry and tag text read right
            // after.
            pipe.Document.Regenerate();
        }
        #endregion

        private void MarkGorizMultiPipes(List<Pipe> pipes, bool bePlane)
        {
            // The tag data is taken from the first selected pipe before filtering, and its symbol
            // is passed on to every group.
            PipeMarkData markData = GetPipeMarkData(pipes.First());
            _userSetting = new UserSetting();
            PipeDiameterMarkSet dms = _userSetting.GetDiameterMarkSetting();
            // Pipes are kept only when longer than TubeLength mm and wider than TubeDiameter mm;
            // with TubeLength 500, a 400 mm pipe is dropped.
            pipes = pipes.Where(x => (x.Location as LocationCurve).Curve.Length * 304.8 > dms.TubeLength
                && new HYPiping<Pipe>(x).GetDiameter() * 304.8 > dms.TubeDiameter).ToList();
            // GroupingPipes splits the remaining pipes into groups, and each group is marked
            // separately by GorizMarkCommen.
            GroupingPipes grouping = new GroupingPipes(pipes);
            grouping.SpliteAndGroupPipes();
            foreach (List<Pipe> group in grouping.GroupedPipes)
            {
                GorizMarkCommen(group, markData.TagSymbol, dms);
            }
        }

        private void GorizMarkCommen(List<Pipe> pipes, FamilySymbol markTagSymbol, PipeDiameterMarkSet dms)
        {
            if (pipes == null || pipes.Count < 1)
            {
                return;
            }

            Dictionary<XYZ, XYZ> result = null;

            // Sorting by length puts the shortest pipe first, and its midpoint becomes the shared
            // reference that each pipe of the group projects onto itself, so on parallel pipes the
            // centre marks fall on one perpendicular line.
            pipes = pipes.OrderBy(x => GetPipeLength(x)).ToList();
            XYZ pLine = GetPipeCenter(pipes.First());
            foreach (Pipe item in pipes)
            {
                result = CalculateGorizMarkPosior(item, dms, pLine);
                CreatPipeDiameterMark(item, markTagSymbol, result);
            }
        }

        private void CreatPipeDiameterMark(
            Pipe pipe,
            FamilySymbol markTagSymbol,
            Dictionary<XYZ, XYZ> moveDic)
        {
            // Each dictionary entry is one mark: the key is its position. A null value marks the
            // centre tag placed by DrawMarkByType, and a non-null value is the side direction for
            // a wall or connector mark placed by MarkPipeNoLeader. Parameters are rewritten for
            // each mark point before that mark is placed.
            XYZ borrowPoint = this.GetPipeVerticalVector(pipe);
            XYZ rightVector = this.GetConnectorVector(pipe);
            if (moveDic == null || moveDic.Count < 1)
            {
                return;
            }

            foreach (KeyValuePair<XYZ, XYZ> item in moveDic)
            {
                SetPipeDiameterAndOffset(pipe, item.Key);
                if (item.Value == null)
                {
                    DrawMarkByType(pipe, item.Key, borrowPoint, rightVector, markTagSymbol, true);
                }
                else
                {
                    MarkPipeNoLeader(pipe, item.Key, borrowPoint, rightVector, markTagSymbol, item.Value);
                }
            }
        }

        private Dictionary<XYZ, XYZ> CalculateGorizMarkPosior(Pipe pipe, PipeDiameterMarkSet dms, XYZ pLine = null)
        {
            // Builds the mark points for one pipe: the centre mark (with a null direction) first,
            // then, when enabled, marks either side of each wall crossing, then marks inward from
            // qualifying end connectors. Every extra point must pass SetIsCorrectVector against
            // all points accepted so far, so earlier marks take priority. Returns null for pipes
            // below the length or diameter threshold.
            Dictionary<XYZ, XYZ> result = new Dictionary<XYZ, XYZ>();
            HYPiping<Pipe> line = new HYPiping<Pipe>(pipe);
            double pipeLength = GetPipeLength(pipe);
            double diam = line.GetDiameter() * 304.8;
            // pipeLength and diam are both in millimetres, matching the settings they are compared
            // with.
            if (dms.TubeLength > pipeLength || dms.TubeDiameter > diam)
            {
                return null;
            }
            XYZ point = null;
            if (pLine == null)
            {
                point = GetPipeCenter(pipe);
            }
            else
            {
                point = line.GetProject(pLine);
            }

            result.Add(point, null);
            XYZ rightVector = GetConnectorVector(pipe);

            // Side and connector marks sit three diameters from their base point; a pipe of
            // diameter 0.1 ft gives 0.3 ft.
            double leftRightLength = line.GetDiameter() * 3;

            // Wall-crossing marks need the TwoSides option to be on.
            if (this.IfMarkLength(dms.TwoSides))
            {
                List<XYZ> crossPoints = GetCrossPointWithWall(pipe);
                if (crossPoints != null && crossPoints.Count > 0)
                {
                    foreach (XYZ item in crossPoints)
                    {
                        XYZ temp = line.GetProject(item);
                        XYZ verctor = temp.Add(rightVector * leftRightLength);
                        // Both side points are checked before either is added, so the second check
                        // does not see the first point.
                        bool IsGood = SetIsCorrectVector(result, verctor, dms.TubeLength, line);
                        XYZ verctor2 = temp.Add((-1) * rightVector * leftRightLength);
                        bool IsGood2 = SetIsCorrectVector(result, verctor2, dms.TubeLength, line);
                        if (IsGood)
                        {
                            result.Add(verctor, rightVector);
                        }

                        if (IsGood2)
                        {
                            result.Add(verctor2, rightVector * -1);
                        }
                    }

                }
            }

            // Connector marks need the Reduce option to be on.
            if (this.IfMarkLength(dms.Reduce))
            {
                List<Connector> conns = GetConnector(pipe);
                if (conns != null && conns.Count > 0)
                {
                    foreach (Connector item in conns)
                    {
                        XYZ xyzLeft = item.Origin;
                        // A connector's BasisZ points out of its owner, so its negation points
                        // back along this pipe from the connector end.
                        XYZ xyzLeftV = item.CoordinateSystem.BasisZ * -1;
                        XYZ tempPoint = xyzLeft.Add(xyzLeftV * leftRightLength);
                        if (SetIsCorrectVector(result, tempPoint, dms.TubeLength, line))
                        {
                            result.Add(tempPoint, xyzLeftV);
                        }
                    }

                }

            }

            return result;
        }

        /// <summary>
        /// Rejects a candidate for which IsPointOnPipingCurveExtension reports true, or one closer
        /// than length millimetres to any point already accepted. With TubeLength 500, a candidate
        /// 0.5 ft (152.4 mm) from the centre mark is rejected.
        /// </summary>
        private bool SetIsCorrectVector(Dictionary<XYZ, XYZ> dic, XYZ item, double length, HYPiping<Pipe> smartPipe)
        {
            bool IsGood = true;
            if (smartPipe.IsPointOnPipingCurveExtension(item))
            {
                return false;
            }

            foreach (KeyValuePair<XYZ, XYZ> itemT in dic)
            {
                if ((itemT.Key.DistanceTo(item) * 304.8) < length)
                {
                    IsGood = false;
                    break;
                }
            }

            return IsGood;
        }

        /// <summary>
        /// For each pipe, marks both sides of every wall crossing through the four-argument
        /// MarkPipe, once with the pipe's planar direction and once with its opposite.
        /// </summary>
        private void MarkWallCross(List<Pipe> pipes, FamilySymbol markTagSymbol)
        {
            HYPiping<Pipe> line = null;
            List<XYZ> crossPoints = null;
            XYZ point = null;
            XYZ rigntVector = null;
            foreach (Pipe item in pipes)
            {
                crossPoints = GetCrossPointWithWall(item);
                if (crossPoints == null || crossPoints.Count < 1)
                {
                    continue;
                }

                line = new HYPiping<Pipe>(item);
                rigntVector = GetConnectorVector(item);

                foreach (XYZ itempp in crossPoints)
                {
                    point = line.GetProject(itempp);
                    MarkPipe(item, point, markTagSymbol, rigntVector);
                    MarkPipe(item, point, markTagSymbol, rigntVector * -1);
                }
            }
        }

        private XYZ GetPipeCenter(Pipe pipe)
        {
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ start = hyPipe.StartConnector.Origin;
            XYZ end = hyPipe.EndConnector.Origin;
            return start.Add(end) / 2;
        }

        /// <summary>
        /// Approximate curve length converted from feet to millimetres, in the same unit as
        /// TubeLength.
        /// </summary>
        private double GetPipeLength(Pipe pipe)
        {
            return new HYPiping<Pipe>(pipe).GetLocationCurve().ApproximateLength * 304.8;
        }

        /// <summary>
        /// For each pipe, marks each qualifying end connector, starting at the connector origin and
        /// pointing back along the pipe.
        /// </summary>
        private void MarkPipeReduce(List<Pipe> pipes, FamilySymbol markTagSymbol)
        {
            List<Connector> conns = null;
            XYZ point = null;
            foreach (Pipe item in pipes)
            {
                conns = GetConnector(item);
                if (conns == null || conns.Count < 1)
                {
                    continue;
                }

                foreach (Connector itemp in conns)
                {
                    point = itemp.Origin;
                    MarkPipe(item, point, markTagSymbol, itemp.CoordinateSystem.BasisZ * -1);
                }
            }
        }

        /// <summary>
        /// Places a leader-less mark three diameters from point along vh, and skips it when that
        /// spot is reported to be on the pipe's extension; a diameter of 0.25 ft puts the mark 0.75
        /// ft away.
        /// </summary>
        private void MarkPipe(Pipe pipe,
            XYZ point,
            FamilySymbol markTagSymbol,
            XYZ vh)
        {
            HYPiping<Pipe> pipeLine = new HYPiping<Pipe>(pipe);
            XYZ rigntVector = GetConnectorVector(pipe);
            XYZ borrowVector = GetPipeVerticalVector(pipe);
            double transForMeter1 = pipeLine.GetDiameter() * 3;
            XYZ xyzMark = point.Add(vh * transForMeter1);

            if (pipeLine.IsPointOnPipingCurveExtension(xyzMark))
            {
                return;
            }
            MarkPipeNoLeader(pipe, xyzMark, borrowVector, rigntVector, markTagSymbol, vh);
        }

        /// <summary>
        /// 画线标记多根管道
        /// </summary>
        /// <returns></returns>
        private List<Pipe> MarkLinePipes(ref XYZ vectorTG)
        {
            // Line mode: repeats MarkViewSpecifyPipe until pipes are crossed or an error message
            // comes back. An empty result without a message shows an information box and asks
            // again, because continue in a do-while jumps to the condition, which is still true.
            // The pipes found get the form's diameter and one leader with stacked tags.
            List<Pipe> se = null;
            try
            {
                XYZ f1 = null;
                XYZ f2 = null;
                string errMsg = "";
                do
                {
                    se = MarkViewSpecifyPipe(ref f1, ref f2, ref errMsg);
                    if (se == null || se.Count < 1)
                    {
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            // Shown only when the drawn line crossed no pipe and no exception was
                            // absorbed.
                            BelbeTec.Information(StringLookup.GetString(754));
                            continue;
                        }
                    }
                    if (!string.IsNullOrEmpty(errMsg))
                    {
                        break;
                    }
                } while (se == null || se.Count < 1);

                // f1 is the second picked point, and f2 is the unit vector from the farthest
                // crossed pipe's projection toward it; MarkViewSpecifyPipe fills both.
                if (se != null && se.Count > 0)
                {
                    SetDiameter(se);
                    CreateMultiPipeMarks(se, f1, f2);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (!_formpm.BeAutoCancel)
                {
                    throw ex;
                }

                _formpm.BeAutoCancel = false;

            }

            return se;
        }

        /// <summary>
        /// Collects what the mark methods need for one pipe: tag family and type names from
        /// JudgeMarkrightPipe (which creates and rolls back a temporary tag), the planar pipe
        /// direction in TextPoint, the perpendicular in StartDirection, and the tag symbol found by
        /// those names. LeaderPoint and the two leader vectors are left null for callers to fill.
        /// </summary>
        private PipeMarkData GetPipeMarkData(Pipe pipe)
        {
            PipeMarkData markData = new PipeMarkData();
            string markText = "";
            string symbolName = "";
            JudgeMarkrightPipe(ref markText, ref symbolName, pipe);
            markData.Pipe = pipe;
            markData.MarkText = markText;
            markData.SymbolName = symbolName;
            markData.TextPoint = GetConnectorVector(pipe);
            markData.StartDirection = GetPipeVerticalVector(pipe);
            string typeMarkTag = "";
            markData.TagSymbol = BradaDor.GetMarkTagSymbolByName(
                StringLookup.GetString(1720),
                markText,
                symbolName,
                _doc,
                ref typeMarkTag,
                BuiltInCategory.OST_PipeTags);
            return markData;
        }

        /// <summary>
        /// With positive FontHeight and FontGWRotia, height becomes FontHeight / 3 and width
        /// FontGWRotia × 10 / 7, so 3.5 and 0.7 give about 1.167 and 1.0; otherwise both stay 1.
        /// LeadDistance is copied over unchanged.
        /// </summary>
        private void SetRange()
        {
            _userSetting = new UserSetting();
            CommonFont fSet = _userSetting.GetFontSetting();
            double h = 1;
            double w = 1;
            if (fSet.FontHeight > 0 && fSet.FontGWRotia > 0)
            {
                h = fSet.FontHeight / 3d;
                w = fSet.FontGWRotia * 10 / 7;
            }
            MarkPipeLevelUtility.fontHigtht = h;
            MarkPipeLevelUtility.fontWidth = w;
            MarkPipeLevelUtility.leadDistance = fSet.LeadDistance;
        }

        /// <summary>
        /// 获取标记文本及标记类型
        /// </summary>
        /// <param name="markText">标记族名称</param>
        /// <param name="symbolName">标记类型名称</param>
        /// <param name="pipe">管道</param>
        /// <returns>标记文本</returns>
        private string JudgeMarkrightPipe(ref string markText, ref string symbolName, Pipe pipe)
        {
            // Chooses the tag family (markText) and type (symbolName) from the mark settings in
            // priority order: system plus offset, offset alone, system alone, thickness, then
            // diameter only. In the offset branches, Content containing entry 2414 selects the
            // elevation families, and the suffix and precision length choose the variant. A
            // separator equal to entry 2090 selects the alternative family. Also refreshes _dms
            // and returns the text of a temporary tag of the chosen type.
            _userSetting = new UserSetting();
            CommonFont fSet = _userSetting.GetFontSetting();
            _dms = _userSetting.GetDiameterMarkSetting();
            PipeOffsetMarkSet pom = _userSetting.GetOffsetMarkSetting();
            string systemName = this.GetPipeDistrictPressureByName(pipe);
            PipeMaterialKind kind = this.GetMaterialKind(systemName);

            if (this.IfMarkLength(_dms.SystemType) && this.IfMarkLength(_dms.PipeOffset))
            {
                PipeOffsetMarkSet pom1 = _userSetting.GetOffsetMarkSetting();
                if (pom1.Content.Contains(StringLookup.GetString(2414)))
                {
                    if (this.AccordingMeter(pom.Suffix))
                    {
                        if (fSet.Presice.Length == 4)
                        {
                            markText = StringLookup.GetString(9574);
                            if (pom1.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(9618);
                            }
                        }
                        else
                        {
                            markText = StringLookup.GetString(9668);
                            if (pom1.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(9712);
                            }
                        }
                    }
                    else
                    {
                        markText = StringLookup.GetString(9762);
                        if (pom1.Splite.Equals(StringLookup.GetString(2090)))
                        {
                            markText = StringLookup.GetString(9802);
                        }
                    }
                    symbolName = this.GetMarkTypeName(kind, TagTemplateKind.SystemAndElevation);
                }
                else
                {
                    if (this.AccordingMeter(pom.Suffix))
                    {
                        if (fSet.Presice.Length == 4)
                        {
                            markText = StringLookup.GetString(9848);
                            if (pom1.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(9888);
                            }
                        }
                        else
                        {
                            markText = StringLookup.GetString(9934);
                            if (pom1.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(9974);
                            }
                        }
                    }
                    else
                    {
                        markText = StringLookup.GetString(10020);
                        if (pom1.Splite.Equals(StringLookup.GetString(2090)))
                        {
                            markText = StringLookup.GetString(10056);
                        }
                    }
                    symbolName = this.GetMarkTypeName(kind, TagTemplateKind.SystemAndOffset);
                }
            }
            else if (this.IfMarkLength(_dms.PipeOffset))
            {
                PipeOffsetMarkSet pom2 = _userSetting.GetOffsetMarkSetting();
                if (pom2.Content.Contains(StringLookup.GetString(2414)))
                {
                    if (this.AccordingMeter(pom.Suffix))
                    {
                        if (fSet.Presice.Length == 4)
                        {
                            markText = StringLookup.GetString(10098);
                            if (pom2.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(10138);
                            }
                        }
                        else
                        {
                            markText = StringLookup.GetString(10184);
                            if (pom2.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(10224);
                            }
                        }
                    }
                    else
                    {
                        markText = StringLookup.GetString(10270);
                        if (pom2.Splite.Equals(StringLookup.GetString(2090)))
                        {
                            markText = StringLookup.GetString(10306);
                        }
                    }
                    symbolName = this.GetMarkTypeName(kind, TagTemplateKind.Elevation);
                }
                else
                {
                    if (this.AccordingMeter(pom.Suffix))
                    {
                        if (fSet.Presice.Length == 4)
                        {
                            markText = StringLookup.GetString(10348);
                            if (pom2.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(10384);
                            }
                        }
                        else
                        {
                            markText = StringLookup.GetString(10426);
                            if (pom2.Splite.Equals(StringLookup.GetString(2090)))
                            {
                                markText = StringLookup.GetString(10462);
                            }
                        }
                    }
                    else
                    {
                        markText = StringLookup.GetString(10504);
                        if (pom2.Splite.Equals(StringLookup.GetString(2090)))
                        {
                            markText = StringLookup.GetString(10536);
                        }
                    }
                    symbolName = this.GetMarkTypeName(kind, TagTemplateKind.Offset);
                }
            }
            else if (this.IfMarkLength(_dms.SystemType))
            {
                markText = StringLookup.GetString(10574);
                symbolName = GetMarkTypeName(kind, TagTemplateKind.System);
            }
            else if (this.IfMarkLength(_dms.Thickness))
            {
                markText = StringLookup.GetString(10600);
                if (this._dms.Splite.Equals(StringLookup.GetString(2090)))
                {
                    markText = StringLookup.GetString(10626);
                }
                symbolName = GetMarkTypeName(kind, TagTemplateKind.Thickness);
            }
            else
            {
                markText = StringLookup.GetString(10658);
                symbolName = GetMarkTypeName(kind, TagTemplateKind.DiameterOnly);
            }

            return GetTagText(pipe, markText, symbolName);
        }

        private bool AccordingMeter(string value)
        {
            return value.Equals(StringLookup.GetString(2572));
        }

        /// <summary>
        /// 临时创建标记以获取标记文本
        /// </summary>
        /// <param name="pipe">管道</param>
        /// <param name="markText">标记族名称</param>
        /// <param name="symbolName">标记类型名称</param>
        /// <returns>标记文本</returns>
        private string GetTagText(Pipe pipe, string markText, string symbolName)
        {
            // Reads a tag's text without leaving a tag behind: the tag is created at the pipe's
            // midpoint inside a sub-transaction, the document is regenerated so TagText is
            // current, and the sub-transaction is rolled back. Any failure returns an empty
            // string.
            string result = "";
            string typeMarkTag = "";
            FamilySymbol markTagSymbol = BradaDor.GetMarkTagSymbolByName(
                StringLookup.GetString(1720),
                markText,
                symbolName,
                _doc,
                ref typeMarkTag,
                BuiltInCategory.OST_PipeTags);
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ center = hyPipe.StartConnector.Origin.Add(hyPipe.EndConnector.Origin) / 2;
            SubTransaction subTrans = new SubTransaction(_doc);
            try
            {
                subTrans.Start();
                IndependentTag tag = RevitVersionFuncs.NewTag(pipe.Document, _doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, center);
                tag.ChangeTypeId(markTagSymbol.Id);
                pipe.Document.Regenerate();
                result = tag.TagText;
                subTrans.RollBack();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                { subTrans.RollBack(); }
            }
            return result;
        }

        /// <summary>
        /// Appends entry 1092 count times; zero or a negative count returns the text unchanged.
        /// </summary>
        private string AppendSeparator(int count, string text)
        {
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    text += StringLookup.GetString(1092);
                }
            }
            return text;
        }

        private string GetSystemAbbreviation(Pipe pipe)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_ABBREVIATION_PARAM).AsString();
        }

        private string GetMarkTypeName(PipeMaterialKind kind, TagTemplateKind template)
        {
            // Maps a template and material kind to a tag type name. Offset reuses the
            // SystemAndOffset names, and System shares the DiameterOnly names. A kind not listed
            // in a case gives an empty string.
            string result = "";
            switch (template)
            {
                case TagTemplateKind.SystemAndElevation:
                    switch (kind)
                    {
                        case PipeMaterialKind.Nominal:
                            result = StringLookup.GetString(10680);
                            break;
                        case PipeMaterialKind.Outer:
                            result = StringLookup.GetString(10700);
                            break;
                        case PipeMaterialKind.Inner:
                            result = StringLookup.GetString(10720);
                            break;
                    }
                    break;
                case TagTemplateKind.SystemAndOffset:
                    switch (kind)
                    {
                        case PipeMaterialKind.Nominal:
                            result = StringLookup.GetString(10740);
                            break;
                        case PipeMaterialKind.Outer:
                            result = StringLookup.GetString(10756);
                            break;
                        case PipeMaterialKind.Inner:
                            result = StringLookup.GetString(10772);
                            break;
                    }
                    break;
                case TagTemplateKind.Elevation:
                    switch (kind)
                    {
                        case PipeMaterialKind.Nominal:
                            result = StringLookup.GetString(10788);
                            break;
                        case PipeMaterialKind.Outer:
                            result = StringLookup.GetString(10804);
                            break;
                        case PipeMaterialKind.Inner:
                            result = StringLookup.GetString(10820);
                            break;
                    }
                    break;
                case TagTemplateKind.Offset:
                    switch (kind)
                    {
                        case PipeMaterialKind.Nominal:
                            result = StringLookup.GetString(10740);
                            break;
                        case PipeMaterialKind.Outer:
                            result = StringLookup.GetString(10756);
                            break;
                        case PipeMaterialKind.Inner:
                            result = StringLookup.GetString(10772);
                            break;
                    }
                    break;
                case TagTemplateKind.Thickness:
                    switch (kind)
                    {
                        case PipeMaterialKind.Nominal:
                            result = StringLookup.GetString(10836);
                            break;
                        case PipeMaterialKind.Outer:
                            result = StringLookup.GetString(10848);
                            break;
                        case PipeMaterialKind.Inner:
                            result = StringLookup.GetString(10860);
                            break;
                    }
                    break;
                case TagTemplateKind.System:
                case TagTemplateKind.DiameterOnly:
                    switch (kind)
                    {
                        case PipeMaterialKind.Nominal:
                            result = StringLookup.GetString(10872);
                            break;
                        case PipeMaterialKind.Outer:
                            result = StringLookup.GetString(10884);
                            break;
                        case PipeMaterialKind.Inner:
                            result = StringLookup.GetString(10896);
                            break;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取标记的文本
        /// </summary>
        /// <param name="markText">标记族名称</param>
        /// <param name="symbolName">标记类型名称</param>
        /// <param name="pipe">管道</param>
        /// <returns></returns>
        private string GetMarkTextByCommon(ref string markText, ref string symbolName, Pipe pipe)
        {
            // Builds the tag text directly from parameters instead of reading a temporary tag:
            // prefix, the diameter string for the material kind, then system abbreviation,
            // separator, suffix, and either the lying height or prefix plus offset. It checks the
            // settings in the same order as JudgeMarkrightPipe, and sets markText and symbolName
            // as it goes.
            string result = "";
            string prefix = this.GetPipeDistrictPressureByName(pipe);
            PipeMaterialKind kind = this.GetMaterialKind(prefix);
            result += prefix;
            result += this.GetDiameterValueStr(pipe, kind);
            _userSetting = new UserSetting();
            _dms = _userSetting.GetDiameterMarkSetting();
            Parameter para = null;
            if (this.IfMarkLength(_dms.SystemType) && this.IfMarkLength(_dms.PipeOffset))
            {
                para = pipe.GetParameter(BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_ABBREVIATION_PARAM);
                result = result + GetParameterValueString(para) + StringLookup.GetString(10908);
                PipeOffsetMarkSet pom = _userSetting.GetOffsetMarkSetting();
                result += GetSettingText(pom.Splite);
                result += GetSettingText(pom.Suffix);
                if (pom.Content.Contains(StringLookup.GetString(2414)))
                {
                    // GetPipeLyingHeight returns millimetres as a double, appended with default
                    // formatting, e.g. 3962.4.
                    result += GetPipeLyingHeight(pipe);
                    markText = StringLookup.GetString(10916);
                    if (pom.Splite.Equals(StringLookup.GetString(2090)))
                    {
                        markText = StringLookup.GetString(10950);
                    }
                    symbolName = GetMarkTypeName(kind, TagTemplateKind.SystemAndElevation);
                }
                else
                {
                    result += GetSettingText(pom.Prefix);
                    result += GetPipeOffset(pipe).ToString();
                    markText = StringLookup.GetString(10990);
                    if (pom.Splite.Equals(StringLookup.GetString(2090)))
                    {
                        markText = StringLookup.GetString(11020);
                    }
                    symbolName = GetMarkTypeName(kind, TagTemplateKind.SystemAndOffset);
                }
                return result;
            }

            if (this.IfMarkLength(_dms.PipeOffset))
            {
                PipeOffsetMarkSet pom = _userSetting.GetOffsetMarkSetting();
                result = result + GetSettingText(pom.Splite) + StringLookup.GetString(1092);
                result += GetSettingText(pom.Suffix);
                if (pom.Content.Contains(StringLookup.GetString(2414)))
                {
                    result += GetPipeLyingHeight(pipe);
                    markText = StringLookup.GetString(11056);
                    if (pom.Splite.Equals(StringLookup.GetString(2090)))
                    {
                        markText = StringLookup.GetString(11086);
                    }
                    symbolName = GetMarkTypeName(kind, TagTemplateKind.Elevation);
                }
                else
                {
                    result += GetSettingText(pom.Prefix);
                    result += GetPipeOffset(pipe).ToString();
                    markText = StringLookup.GetString(11122);
                    if (pom.Splite.Equals(StringLookup.GetString(2090)))
                    {
                        markText = StringLookup.GetString(11148);
                    }
                    symbolName = GetMarkTypeName(kind, TagTemplateKind.Offset);
                }
                return result;
            }

            if (this.IfMarkLength(_dms.SystemType))
            {
                para = pipe.GetParameter(BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_ABBREVIATION_PARAM);
                result = result + GetParameterValueString(para) + StringLookup.GetString(1092);
                markText = StringLookup.GetString(10574);
                symbolName = GetMarkTypeName(kind, TagTemplateKind.System);
                return result;
            }

            if (this.IfMarkLength(_dms.Thickness))
            {
                result = result + GetThicknessValueStr(pipe) + StringLookup.GetString(1092);
                markText = StringLookup.GetString(10600);
                if (_dms.Splite.Equals(StringLookup.GetString(2090)))
                {
                    markText = StringLookup.GetString(10626);
                }
                symbolName = GetMarkTypeName(kind, TagTemplateKind.Thickness);
                return result;
            }

            markText = StringLookup.GetString(10658);
            symbolName = GetMarkTypeName(kind, TagTemplateKind.DiameterOnly);
            return result;
        }

        /// <summary>
        /// Entry 2090 becomes entry 1092, entry 590 becomes an empty string, and any other value
        /// passes through unchanged.
        /// </summary>
        private string GetSettingText(string value)
        {
            string result = value;
            if (value == StringLookup.GetString(2090))
            {
                result = StringLookup.GetString(1092);
            }
            else if (value == StringLookup.GetString(590))
            {
                result = "";
            }
            return result;
        }

        private string GetThicknessValueStr(Pipe pipe)
        {
            return pipe.GetParameter(StringLookup.GetString(9402)).AsValueString();
        }

        /// <summary>
        /// Nominal uses the pipe diameter, Outer the outer diameter and Inner the inner diameter,
        /// each as Revit's formatted value string; a kind outside these three gives an empty
        /// string.
        /// </summary>
        private string GetDiameterValueStr(Pipe pipe, PipeMaterialKind kind)
        {
            string result = "";
            switch (kind)
            {
                case PipeMaterialKind.Nominal:
                    result = GetPipeDiameterValueStr(pipe, true);
                    break;
                case PipeMaterialKind.Outer:
                    result = GetPipeOuterDiameterValueStr(pipe, true);
                    break;
                case PipeMaterialKind.Inner:
                    result = GetPipeDiameterValueStrInner(pipe, true);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Three prefix entries mean Outer and one means Inner; any other prefix falls back to
        /// Nominal.
        /// </summary>
        private PipeMaterialKind GetMaterialKind(string value)
        {
            PipeMaterialKind result = PipeMaterialKind.Nominal;
            if (value.Equals(StringLookup.GetString(11180)) ||
                value.Equals(StringLookup.GetString(11188)) ||
                value.Equals(StringLookup.GetString(11194)))
            {
                result = PipeMaterialKind.Outer;
            }
            else if (value.Equals(StringLookup.GetString(11202)))
            {
                result = PipeMaterialKind.Inner;
            }

            return result;
        }

        private string GetPipeDistrictPressureByName(Pipe pipe)
        {
            // Returns the PrefixValue of the first prefix setting whose MaterialName occurs in the
            // pipe type name, so when two names both occur, the one listed first wins; with no
            // match it returns entry 596.
            _userSetting = new UserSetting();
            string result = StringLookup.GetString(596);
            string typeName = GetPipeTypeName(pipe);
            _psList = _userSetting.GetAllPrefixSetting();
            foreach (PrefixSetting item in _psList)
            {
                if (typeName.Contains(item.MaterialName))
                {
                    result = item.PrefixValue;
                    break;
                }
            }

            return result;
        }

        private string GetPipeTypeName(Pipe pipe)
        {
            return pipe.PipeType.Name;
        }

        /// <summary>
        /// The setting is lower-cased before the exact comparison with entry 2356, so only a
        /// lower-case form of that entry can match.
        /// </summary>
        private bool IfMarkLength(string value)
        {
            if (!value.ToLower().Equals(StringLookup.GetString(2356)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empty for a null or unset parameter and for ElementId storage; doubles are returned in
        /// internal units with default formatting.
        /// </summary>
        private string GetParameterValueString(Parameter para)
        {
            string result = "";
            if (para == null || !para.HasValue)
            {
                return result;
            }

            switch (para.StorageType)
            {
                case StorageType.Integer:
                    result = para.AsInteger().ToString();
                    break;
                case StorageType.Double:
                    result = para.AsDouble().ToString();
                    break;
                case StorageType.String:
                    result = para.AsString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Feet to millimetres: an outer diameter of 0.2 ft gives 60.96.
        /// </summary>
        private double GetPipeOuterDiameter(Pipe pipe)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble() * 304.8;
        }

        private string GetPipeOuterDiameterValueStr(Pipe pipe, bool model)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsValueString();
        }

        private double GetPipeDiameterInner(Pipe pipe)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM).AsDouble() * 304.8;
        }

        private string GetPipeDiameterValueStrInner(Pipe pipe, bool model)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM).AsValueString();
        }

        private double GetPipeDiameter(Pipe pipe)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble() * 304.8;
        }

        private string GetPipeDiameterValueStr(Pipe pipe, bool model)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsValueString();
        }

        private double GetPipeOffset(Pipe pipe)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble() * 304.8;
        }

        private string GetPipeOffsetValueStr(Pipe pipe, bool model)
        {
            return pipe.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM).AsValueString();
        }

        /// <summary>
        /// Offset plus reference level elevation, in millimetres: a 3 ft offset on a level at 10 ft
        /// gives 13 × 304.8 = 3962.4.
        /// </summary>
        private double GetPipeLyingHeight(Pipe pipe)
        {
            Parameter param = pipe.GetParameter(BuiltInParameter.RBS_OFFSET_PARAM);
            double offset = param.AsDouble();
            param = pipe.ReferenceLevel.GetParameter(BuiltInParameter.LEVEL_ELEV);
            return (offset + param.AsDouble()) * 304.8;
        }

        private string GetPipeLyingHeightValueStr(Pipe pipe, bool model)
        {
            return pipe.GetParameter(StringLookup.GetString(2414)).AsValueString();
        }

        /// <summary>
        /// 绘制多管引线并创建标记
        /// </summary>
        /// <param name="pipes">排好序的管道</param>
        /// <param name="startPoint">标记点</param>
        /// <param name="direction">引线方向</param>
        /// <returns></returns>
        private XYZ CreateMultiPipeMarks(List<Pipe> pipes, XYZ startPoint, XYZ direction)
        {
            // Draws the shared leader and the stacked tags for line mode. Text sizes are measured
            // over all pipes, scaled by 100 / Scale, and stored in the static MarkPipeLevelUtility
            // fields before the leader helper is created. The user then picks a point while the
            // helper exists. The helper's lines go into _lines, CreateMultiPipeTags places the
            // tags, and the returned vertical vector is the direction the tags are stacked along.
            double textHeight = 0;
            double textLength = 0;
            GetMaxPipeMarkLine(pipes, ref textHeight, ref textLength);
            Document doc = pipes.First().Document;
            // Text height 3 at 1:100 gives 0.8 × 3 × 100 / 100 = 2.4.
            MarkPipeLevelUtility.fontHigtht = 0.8 * textHeight * 100 / doc.ActiveView.Scale;
            MarkPipeLevelUtility.lineLenght = GetMeterHeightByRevitVersion(doc, textLength * 100 / doc.ActiveView.Scale);
            MarkPipeLevelUtility.leadDistance = MarkPipeLevelUtility.GetTansferDistance(_fontSetting.LeadDistance, 30) * 100 / doc.ActiveView.Scale;
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipes.First());
            ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
            List<Line> resultLines = null;
            DirectionVector directionVector = null;
            PipeMarkData markData;
            using (CreatePipeLevelLinesJin lines = new CreatePipeLevelLinesJin(_uiDocument, _uiDocument.ActiveView, line, false, false, true))
            {
                lines.selectedElements = pipes.ToList<Element>();
                lines.StartPoint = startPoint;
                lines.mutilDirection = direction;
                _selection.PickPoint(StringLookup.GetString(2052));
                // directionVector and resultLines are read while the helper still exists, before
                // the using block disposes it.
                directionVector = lines.directionVector;
                _pointHoriend = startPoint;
                _vectorHori = directionVector;
                resultLines = lines.resultLines;
            }
            CreatLine(resultLines, doc);
            // The last pipe in the ordered list is the one farthest from the picked point; its
            // data supplies the pipe whose direction decides which side the first tag starts on.
            markData = GetPipeMarkData(pipes.Last());
            CreateMultiPipeTags(pipes, markData, startPoint, directionVector);
            return directionVector.VerticalVector;
        }

        /// <summary>
        /// Stacks one tag per pipe along the leader's vertical vector. The first position is the
        /// leader point offset by GetDistanceTagToLeader, on the side that matches the last pipe's
        /// perpendicular. Each tag is shifted half its text width along the horizontal vector. When
        /// leaderLines holds exactly one line per pipe, each tag is aligned to the line with its
        /// index. Any failure rolls back all tags and rethrows.
        /// </summary>
        private List<IndependentTag> CreateMultiPipeTags(List<Pipe> pipes, PipeMarkData markData, XYZ startPoint, DirectionVector directionVector)
        {
            Document doc = pipes.First().Document;
            View view = doc.ActiveView;
            _userSetting = new UserSetting();
            List<IndependentTag> tags = new List<IndependentTag>();
            CommonFont fontSetting = _userSetting.GetFontSetting();
            // Only tagHeight keeps this text-height value in feet; distance is replaced by the
            // leader distance a few lines below.
            double distance = GetPipeTagHeight(pipes.First()) / 304.8;
            double tagHeight = 0.8 * distance;
            MarkOperation markOper = new MarkOperation();
            string markText = "";
            string symbolName = "";
            string tagText = JudgeMarkrightPipe(ref markText, ref symbolName, pipes.First());
            distance = markOper.GetDistanceTagToLeader(doc, tagText);
            XYZ tagPoint = startPoint;
            XYZ connectorVector = GetConnectorVector(markData.Pipe);
            // The pipe direction crossed with -Z turns it 90 degrees counter-clockwise in plan;
            // (1, 0, 0) gives (0, 1, 0).
            markData.StartDirection = connectorVector.CrossProduct(new XYZ(0, 0, -1)).Normalize();
            if (markData.StartDirection.IsAlmostEqualTo(directionVector.VerticalVector.Normalize(), 1e-05))
            {
                tagPoint = tagPoint.Add(distance * directionVector.VerticalVector.Normalize());
            }
            else
            {
                tagPoint = tagPoint.Subtract(distance * directionVector.VerticalVector.Normalize());
            }
            XYZ horizontalVector = directionVector.HorizontalVector;
            SubTransaction subTrans = new SubTransaction(doc);
            try
            {
                subTrans.Start();
                // Pipes are tagged from last to first, so the farthest pipe's tag sits at the
                // starting position and each nearer pipe's tag is placed one step further along
                // the vertical vector.
                for (int i = pipes.Count - 1; i >= 0; i--)
                {
                    PipeMarkData itemData = GetPipeMarkData(pipes[i]);
                    IndependentTag tag = RevitVersionFuncs.NewTag(doc, view, new Reference(pipes[i]), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, tagPoint);
                    tag.ChangeTypeId(itemData.TagSymbol.Id);
                    doc.Regenerate();
                    double width = GetPipeTagTextLength(tag.TagText, doc);
                    double widthOffset = GetMeterHeightByRevitVersion(doc, width) / 2 / 304.8;
                    new HYRotateFamilyInstance().MoveElement(widthOffset * horizontalVector.Normalize(), tag);
                    tags.Add(tag);
                    // Each step is 0.8 × tag height plus twice the transferred lead distance; a
                    // tag height of 0.4 ft with a transferred lead distance of 3 mm gives 0.4 + 6
                    // / 304.8 ≈ 0.42 ft.
                    tagPoint = tagPoint.Add(directionVector.VerticalVector.Normalize() * (tagHeight + 2 * MarkPipeLevelUtility.GetTansferDistance(fontSetting.LeadDistance, 30) / 304.8));
                    AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.PipeDiameter);
                    if (MarkPipeLevelUtility.leaderLines.Count == pipes.Count)
                    {
                        markOper.SetAlignStyle(tag, new ObmeMex(MarkPipeLevelUtility.leaderLines[i]), startPoint, StringLookup.GetString(9496));
                    }
                }
                subTrans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                { subTrans.RollBack(); }
                throw;
            }
            return tags;
        }

        /// <summary>
        /// 绘制管道上的短引线
        /// </summary>
        /// <param name="point">标记点</param>
        /// <param name="pipe">管道</param>
        /// <param name="vector3d">引线方向</param>
        private void DrawBorrowLineOnGravityPipe(XYZ point, Pipe pipe, XYZ vector3d)
        {
            // Draws a short detail line from the projection of point onto the flattened pipe,
            // continuing along -vector3d (away from point) for the constant length × Scale / 100,
            // so at 1:50 it is half as long as at 1:100.
            HYPiping<Pipe> pipeLine = new HYPiping<Pipe>(pipe);
            XYZ ll = new ObmeMex(pipeLine.StartConnector.Origin.SetZToZero(), pipeLine.EndConnector.Origin.SetZToZero()).GetProject(point);
            Document doc = pipe.Document;
            double currentScale = doc.ActiveView.Scale / 100d;
            double wallLayerX = (0.6561679790026247) * currentScale;
            XYZ point1 = ll.Add(wallLayerX * -1 * vector3d);

            ll = ll.SetZToZero();
            point1 = point1.SetZToZero();
            DetailLine pl = BradaDor.DrawDetailLine(doc, ll, point1);
            _lines.Insert(pl);
        }

        /// <summary>
        /// 计算偏移量
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private double GetTransforMeterY_Diam(Pipe pipe)
        {
            // Distance from the pipe axis to the tag centre: the transferred TubeDistance plus a
            // quarter of 0.8 × tag height, plus the pipe radius when the view detail level is
            // Fine. With Fine, diameter 0.2 ft, transferred distance 3 mm and tag height 304.8 mm:
            // 0.1 + 0.0098 + 0.2 ≈ 0.31 ft.
            double moveVector = 0.0;

            Document doc = pipe.Document;
            View vv = doc.ActiveView;
            _userSetting = new UserSetting();
            CommonFont fontSetting = _userSetting.GetFontSetting();

            fontSetting.TubeDistance = MarkPipeLevelUtility.GetTansferDistance(fontSetting.TubeDistance, 30);
            HYPiping<Pipe> pipeLine = new HYPiping<Pipe>(pipe);
            double length = GetPipeTagHeight(pipe) / 304.8;
            length = length * 0.8;
            if (vv.DetailLevel == ViewDetailLevel.Fine)
            {
                moveVector = (pipeLine.GetDiameter() / 2) + fontSetting.TubeDistance / 304.8 + 0.5 * length / 2;
            }
            else
            {
                moveVector = fontSetting.TubeDistance / 304.8 + 0.5 * length / 2;
            }
            return moveVector;
        }

        /// <summary>
        /// Lead distance after GetTansferDistance, converted to feet, plus a quarter of the given
        /// length.
        /// </summary>
        private double GetTransforMeterY_DistanceMark(Document doc, double length)
        {
            _userSetting = new UserSetting();
            CommonFont fontSetting = _userSetting.GetFontSetting();
            fontSetting.LeadDistance = MarkPipeLevelUtility.GetTansferDistance(fontSetting.LeadDistance, 30);
            return fontSetting.LeadDistance / 304.8 + 0.5 * length / 2;
        }

        /// <summary>
        /// 创建组
        /// </summary>
        /// <param name="elements">元素集合</param>
        /// <param name="doc">文档</param>
        private Group CreatGroup(ElementSet elements, Document doc)
        {
            // An empty or null set returns null without starting a sub-transaction; otherwise the
            // group is created and recorded as a PipeDiameter mark, and exceptions follow the
            // BeAutoCancel rule.
            if (elements == null || elements.Size < 1)
            {
                return null;
            }
            Group result = null;
            SubTransaction subTrans = new SubTransaction(doc);
            try
            {
                subTrans.Start();
                result = doc.CreatHYGroup(elements);
                AssociationMarkInfo.WriteMarkInfoToElement(result, MarkType.PipeDiameter);
                subTrans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (!_formpm.BeAutoCancel)
                {
                    throw ex;
                }

                _formpm.BeAutoCancel = false;

            }

            return result;
        }

        /// <summary>
        /// Creates one detail curve per line in a single sub-transaction and adds the non-null
        /// results to _lines; exceptions follow the BeAutoCancel rule.
        /// </summary>
        private void CreatLine(List<Line> list, Document doc)
        {
            SubTransaction subTrans = new SubTransaction(doc);
            DetailCurve result = null;
            try
            {
                subTrans.Start();

                foreach (var item in list)
                {
                    result = doc.CreatHYDetailCurve(item);
                    if (result != null)
                    {
                        _lines.Insert(result);
                    }
                }

                subTrans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (!_formpm.BeAutoCancel)
                {
                    throw ex;
                }

                _formpm.BeAutoCancel = false;

            }
        }

        /// <summary>
        /// Longest tag text among the pipes, measured by GetPipeTagTextLength and never less than
        /// 10; higLenght ends with the value measured for the last pipe.
        /// </summary>
        private double GetMaxPipeMarkLine(List<Pipe> list, ref double higLenght)
        {
            double lenght = 10;
            string topontent = "";
            string oppsite = "";
            string offsetContent = "";
            foreach (Pipe item in list)
            {
                offsetContent = JudgeMarkrightPipe(ref topontent, ref oppsite, item);
                double lenghttemp = GetPipeTagTextLength(offsetContent, item.Document);
                higLenght = GetPipeTagTextHeight(offsetContent, item.Document);

                if (lenghttemp > lenght)
                {
                    lenght = lenghttemp;
                }

            }
            return lenght;
        }

        /// <summary>
        /// Same as the other overload, but widths come straight from GetTagTextWidthAndHeight times
        /// LeadRotia × 0.75, so 40 with ratio 1 gives 30; the floor of 10 still applies, and
        /// higLenght holds the last pipe's height.
        /// </summary>
        private void GetMaxPipeMarkLine(List<Pipe> list, ref double higLenght, ref double lenght)
        {
            lenght = 10;
            string topontent = "";
            string oppsite = "";
            string offsetContent = "";
            double lenghttemp = 0;
            foreach (Pipe item in list)
            {
                lenghttemp = 0;
                offsetContent = JudgeMarkrightPipe(ref topontent, ref oppsite, item);
                new MarkOperation().GetTagTextWidthAndHeight(offsetContent, item.Document, ref lenghttemp, ref higLenght);
                lenghttemp = lenghttemp * _fontSetting.LeadRotia * 0.75;

                if (lenghttemp > lenght)
                {
                    lenght = lenghttemp;
                }

            }
        }

        /// <summary>
        /// Measured width times LeadRotia times 0.8; 50 with ratio 1 gives 40.
        /// </summary>
        private double GetPipeTagTextLength(string txt, Document doc)
        {
            double width = 0;
            double height = 0;
            new MarkOperation().GetTagTextWidthAndHeight(txt, doc, ref width, ref height);
            _userSetting = new UserSetting();
            CommonFont fontS = _userSetting.GetFontSetting();
            width = width * fontS.LeadRotia * 0.8;

            return width;
        }

        private double GetPipeTagTextHeight(string txt, Document doc)
        {
            double width = 0;
            double height = 0;
            new MarkOperation().GetTagTextWidthAndHeight(txt, doc, ref width, ref height);

            return width;
        }

        /// <summary>
        /// 获取单个管道标记高度
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        private double GetPipeTagHeight(Pipe pipe)
        {
            // Builds the pipe's tag text through JudgeMarkrightPipe, which uses a temporary tag,
            // and returns the height measured for that text.
            Document doc = pipe.Document;
            string topontent = "";
            string oppsite = "";
            string offsetContent = JudgeMarkrightPipe(ref topontent, ref oppsite, pipe);
            MarkOperation markOpe = new MarkOperation();
            double width = 0;
            double hight = 0;
            markOpe.GetTagTextWidthAndHeight(offsetContent, doc, ref width, ref hight);

            return hight;

        }

        /// <summary>
        /// Byte length from StringTools.GetStringByteLength, times 200, times FontGWRotia.
        /// </summary>
        private double GetPipeTagTextLengthMeter(string txt)
        {
            _userSetting = new UserSetting();
            CommonFont fontSetting = _userSetting.GetFontSetting();
            return StringTools.GetStringByteLength(txt) * 200 * fontSetting.FontGWRotia;
        }

        /// <summary>
        /// 标记视图指定管道
        /// </summary>
        /// <returns></returns>
        private List<Pipe> MarkViewSpecifyPipe(ref XYZ pickPoint, ref XYZ vectorTG, ref string errMsg)
        {
            // The user picks two points while a DrawLineJin helper is active; points less than 1
            // mm apart return null. Each visible pipe in the active view whose location segment
            // crosses the picked segment is collected, subject to the VRV filter. The pipes are
            // then ordered by planar distance from the second point and given parameters for that
            // point, and the start signs and leader are drawn. errMsg receives the exception text
            // when a cancellation is absorbed.
            List<Pipe> result = null;

            try
            {
                errMsg = "";
                FilteredElementCollector fec = new FilteredElementCollector(_doc, _doc.ActiveView.Id);
                IList<Element> elemToShows = fec.OfClass(typeof(Pipe)).ToElements();

                XYZ pp = _selection.PickPoint(StringLookup.GetString(2154));
                using (DrawLineJin lines = new DrawLineJin(_uiDocument, null))
                {
                    lines.StartPoint = pp;
                    pickPoint = _selection.PickPoint(StringLookup.GetString(2216));
                    lines.Dispose();
                }
                // 1.0 / 304.8 ft is 1 mm.
                if (pp.DistanceTo(pickPoint) < 1.0 / 304.8)
                {
                    return result;
                }

                result = new List<Pipe>();
                foreach (Element item in elemToShows)
                {
                    Pipe pipeTemp = item as Pipe;
                    // Pipes hidden in the active view are skipped.
                    if (pipeTemp.IsHidden(_doc.ActiveView))
                    {
                        continue;
                    }

                    if (UseForVrvLN && !IsVrvPipe(pipeTemp))
                    {
                        continue;
                    }
                    LocationCurve lc = pipeTemp.Location as LocationCurve;
                    XYZ point = lc.Curve.GetEndPoint(0);
                    XYZ point2 = lc.Curve.GetEndPoint(1);

                    // IsLineSegmentCross receives the picked points and the pipe's 3D location
                    // endpoints.
                    if (!BradaDor.IsLineSegmentCross(pp, pickPoint, point, point2))
                    {
                        continue;
                    }

                    result.Add(pipeTemp);
                }

                if (result == null || result.Count < 1)
                {
                    return null;
                }

                result = ReOrderPipeLines(pickPoint, result);

                foreach (Pipe pipe in result)
                {
                    // Parameters for every crossed pipe are written for the second picked point
                    // before anything is drawn.
                    SetPipeDiameterAndOffset(pipe, pickPoint);
                }

                _userSetting = new UserSetting();
                PipeDiameterMarkSet dms = _userSetting.GetDiameterMarkSetting();
                MarkTGBeginPipe(pickPoint, result, dms.DrawMarkSign, ref vectorTG);
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
                if (!_formpm.BeAutoCancel)
                {
                    throw ex;
                }

                _formpm.BeAutoCancel = false;

            }

            return result;
        }

        /// <summary>
        /// 重新排序管道
        /// </summary>
        /// <param name="pickPoint"></param>
        /// <param name="pipes"></param>
        /// <returns></returns>
        private List<Pipe> ReOrderPipeLines(XYZ pickPoint, List<Pipe> pipes)
        {
            // For each pipe, projects pickPoint onto the pipe's unbounded line and flattens both
            // points, then sorts the pipes by that planar distance, nearest first; pipes 0.5 ft
            // and 2 ft away come out in that order, leaving the farthest last.
            List<Pipe> res = new List<Pipe>();
            Dictionary<Pipe, double> temp = new Dictionary<Pipe, double>();
            double dist = 0;
            foreach (Pipe item in pipes)
            {
                HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(item);
                ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
                line.MakeUnBound();
                XYZ project = line.GetProject(pickPoint).SetZToZero();
                pickPoint = pickPoint.SetZToZero();
                dist = project.DistanceTo(pickPoint);
                temp.Add(item, dist);

            }

            foreach (KeyValuePair<Pipe, double> item in temp.OrderBy(kvp => kvp.Value))
            {
                res.Add(item.Key);
            }

            return res;
        }

        /// <summary>
        /// 横管标记
        /// </summary>
        /// <param name="pickPoint"></param>
        /// <param name="pipes"></param>
        /// <param name="pipeMarkSetting"></param>
        /// <param name="vectorTG"></param>
        private void MarkTGBeginPipe(XYZ pickPoint, List<Pipe> pipes, string pipeMarkSetting, ref XYZ vectorTG)
        {
            // Draws the start signs, then the leader from the pick point to its projection on the
            // last (farthest) pipe. DrawMarkSign entry 3150 gives a short slash on each pipe,
            // entry 3158 a round filled region, and any other value no sign. vectorTG becomes the
            // unit vector from that projection to the pick point. With either sign a short line
            // also continues past the far pipe; everything created goes into _lines.
            DetailCurve detailCurve = null;
            if (pipeMarkSetting == StringLookup.GetString(3150))
            {
                XYZ VectorCJ = this.GetConnectorVector(pipes.First());
                XYZ verctorrr = this.GetPipeVerticalVector(pipes.First());
                foreach (Pipe pipe in pipes)
                {
                    detailCurve = DrawPipeStartSign(pickPoint, pipe, VectorCJ, verctorrr);
                    if (detailCurve != null)
                    {
                        _lines.Insert(detailCurve);
                    }
                }
            }

            if (pipeMarkSetting == StringLookup.GetString(3158))
            {
                FilledRegion detailCurve2 = null;

                foreach (Pipe pipe in pipes)
                {
                    detailCurve2 = FillFillRegionPipeStartSign(pickPoint, pipe);
                    if (detailCurve2 != null)
                    {
                        _lines.Insert(detailCurve2);
                    }
                }
            }

            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipes.Last());

            ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin.SetZToZero(), hyPipe.EndConnector.Origin.SetZToZero());
            line.MakeUnBound();
            XYZ pp = line.GetProject(pickPoint);
            pickPoint = pickPoint.SetZToZero();
            pp = pp.SetZToZero();

            // Both points have Z set to zero, so vectorTG lies in the horizontal plane.
            vectorTG = (pickPoint.Subtract(pp)).Normalize();

            detailCurve = DrawPointLine(pickPoint, pp, _doc);

            if (pipeMarkSetting == StringLookup.GetString(3150)
                || pipeMarkSetting == StringLookup.GetString(3158))
            {
                DrawBorrowLineOnGravityPipe(pickPoint, pipes.Last(), vectorTG);
            }

            if (detailCurve != null)
            {
                _lines.Insert(detailCurve);
            }
        }

        /// <summary>
        /// The slash passes through the pick's projection on the pipe along vertical vector minus
        /// pipe direction, which for perpendicular unit vectors is 45 degrees to the pipe; its
        /// half-length is the constant times Scale / 100.
        /// </summary>
        private DetailCurve DrawPipeStartSign(XYZ pickPoint, Pipe pipe, XYZ connectorVector, XYZ verctorrr)
        {
            DetailCurve result = null;
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin.SetZToZero(), hyPipe.EndConnector.Origin.SetZToZero());
            line.MakeUnBound();
            XYZ pp = line.GetProject(pickPoint).SetZToZero();
            Document doc = pipe.Document;
            double currentScale = doc.ActiveView.Scale / 100d;
            double radius = 0.49212598425196846 * currentScale;
            XYZ vector = verctorrr.Add(-1 * connectorVector).Normalize();
            XYZ start = pp.Add(vector * (radius));
            XYZ end = pp.Add(vector * -radius);
            result = DrawPointLine(start, end, _doc);
            return result;
        }

        /// <summary>
        /// Kwidth uses integer arithmetic before becoming a double: at scale 75, 50 × 75 / 100 =
        /// 37.
        /// </summary>
        private FilledRegion FillFillRegionPipeStartSign(XYZ pickPoint, Pipe pipe)
        {
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            ObmeMex line = new ObmeMex(hyPipe.StartConnector.Origin.SetZToZero(), hyPipe.EndConnector.Origin.SetZToZero());
            line.MakeUnBound();
            XYZ pp = line.GetProject(pickPoint);
            pp = pp.SetZToZero();
            Document doc = pipe.Document;
            double Kwidth = (50) * _doc.ActiveView.Scale / 100;
            return FilledRegionManage.CreatRoundFilledRegion(doc, pp, Kwidth);
        }

        /// <summary>
        /// Returns null after rolling back when the detail curve cannot be created.
        /// </summary>
        private DetailCurve DrawPointLine(XYZ xyzEnd, XYZ xyzStart, Document doc)
        {
            DetailCurve result = null;
            SubTransaction subTrans = new SubTransaction(doc);
            try
            {
                subTrans.Start();
                ObmeMex obmemex = new ObmeMex(xyzEnd, xyzStart);
                result = doc.CreatHYDetailCurve(obmemex.Line);
                subTrans.Commit();
            }
            catch (Exception ex)
            {
                ex.ToString();
                if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                { subTrans.RollBack(); }
            }
            return result;
        }

        /// <summary>
        /// Planar unit direction of the pipe, oriented toward +X: it is reversed when it makes a
        /// larger angle with +X than its opposite does. A direction perpendicular to X is made to
        /// point toward +Y by comparing the Y of start and end. A pipe from (5, 0) to (0, 0) gives
        /// (1, 0, 0).
        /// </summary>
        private XYZ GetConnectorVector(Pipe pipe)
        {
            XYZ result = new XYZ();
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ start = hyPipe.StartConnector.Origin.SetZToZero();
            XYZ end = hyPipe.EndConnector.Origin.SetZToZero();
            result = (end - start).Normalize();
            XYZ xXYZ = new XYZ(1, 0, 0);
            double xAngel = xXYZ.AngleTo(result);
            double xAngel2 = xXYZ.AngleTo((-1) * result);
            if (Math.Abs(xAngel - xAngel2) > 0.0001 && xAngel > xAngel2)
            {
                result = (-1) * result;
            }
            else if (Math.Abs(xAngel - xAngel2) < 0.0001 && start.Y > end.Y)
            {
                result = (-1) * result;
            }
            return result;
        }

        /// <summary>
        /// Takes the vector BradaDor.GetVectorByHorizontal returns for the planar pipe direction
        /// and turns it toward +Y; when both orientations make equal angles with +Y (within 0.001),
        /// it is reversed if start.Y is greater than end.Y.
        /// </summary>
        private XYZ GetPipeVerticalVector(Pipe pipe)
        {
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ start = hyPipe.StartConnector.Origin.SetZToZero();
            XYZ end = hyPipe.EndConnector.Origin.SetZToZero();
            XYZ horiVector = WelviVio.Revit.BradaDor.GetVectorByHorizontal((end - start).Normalize());

            XYZ yXYZ = new XYZ(0, 1, 0);
            if (yXYZ.AngleTo(horiVector) > yXYZ.AngleTo((-1) * horiVector))
            {
                horiVector = (-1) * horiVector;
            }
            else if (Math.Abs(yXYZ.AngleTo(horiVector) - yXYZ.AngleTo((-1) * horiVector)) < 0.001 && start.Y > end.Y)
            {
                horiVector = (-1) * horiVector;
            }

            return horiVector;
        }

        /// <summary>
        /// True when the value string of the parameter looked up by entry 4282 contains entry
        /// 11208.
        /// </summary>
        private bool IsVrvPipe(Pipe pipe)
        {
            if (pipe.LookupParameter(StringLookup.GetString(4282)).AsValueString().Contains(StringLookup.GetString(11208)))
            {
                return true;
            }

            return false;
        }
        #endregion
        #endregion

        #region 内部类
        /// <summary>
        /// Per-pipe data passed between the mark methods; TextPoint holds the direction from
        /// GetConnectorVector rather than a position, and LeaderPoint is set only in the
        /// single-pipe path.
        /// </summary>
        private class PipeMarkData
        {
            public Pipe Pipe { get; set; }

            public XYZ LeaderPoint { get; set; }

            public XYZ TextPoint { get; set; }

            public XYZ StartDirection { get; set; }

            public XYZ HorizontalVector { get; set; }

            public XYZ VerticalVector { get; set; }

            public string MarkText { get; set; }

            public string SymbolName { get; set; }

            public FamilySymbol TagSymbol { get; set; }
        }
        #endregion
    }
}
