/*
 * Joins two consecutive straight segments that share a vertex into one three-point corner and
 * turns it into an ordered list of boundary pieces: a leading straight piece, a corner piece when
 * the segments are not parallel, and a trailing straight piece when the packer is marked as the
 * end. The second segment's corner kind selects the maker that computes the corner piece and its
 * two end points. The constructor stores points, directions, parameters and the maker, builds the
 * list, then checks that the corner does not reach past either segment. SetIfEnd rebuilds the
 * list, and GetRegisartPoint reports where the built pieces stop.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace ValteNia
{
    /// <summary>
    /// 反应一个转角由三个点三个参数决定
    /// </summary>
    public class ThreeInputDataPacker:InputDataPackerBase
    {
        /// <summary>
        /// 进入是否有角度
        /// </summary>
        private bool _ifhavecorner=false;

        /// <summary>
        /// 是否是最终节点
        /// </summary>
        private bool _ifend = false;

        /// <summary>
        /// 作为起始点的点
        /// </summary>
        private XYZ _registPoint;

        /// <summary>
        /// 如果封口需要边线要往回移2个混凝土层
        /// </summary>
        internal void SetIfEnd(bool m=true)
        {
            // Rebuilds the piece list at once, adding or dropping the trailing straight piece.
            _ifend = m;
            MakeCornerCurves();
        }

        /// <summary>
        /// 终点位置  
        /// </summary>
        XYZ _returnPoint;


        /// <summary>
        /// 方向单位向量
        /// </summary>
        private List<XYZ> _directions = new List<XYZ>();

        /// <summary>
        /// 打包的两个直线数据包
        /// </summary>
        private List<TwoInputDataPakcer> _twoInputDatas = new List<TwoInputDataPakcer>();

        /// <summary>
        /// 拐角直线生成器
        /// </summary>
        private IMakeCornerCurves CornerCurveMaker;

        /// <summary>
        /// 总共的边界直线
        /// </summary>
        private List<BoundryCurvePakcer> _lstBoundryCurvePacker=new List<BoundryCurvePakcer>();




        /// <summary>
        /// 生成依赖于三个输入数据的不操作数据包
        /// </summary>
        /// <param name="realStartPoint">第一段为转角时如果存在三次构造，起始点是两个垫块偏移点</param>
        /// <param name="ifEnd">如果是封口需要向回构造两个垫块</param>
        internal ThreeInputDataPacker(TwoInputDataPakcer inputOne,TwoInputDataPakcer inputTwo,XYZ realStartPoint=null,bool ifEnd=false)
        {
            _ifend = ifEnd;
            // When given, this point replaces the first segment's start as the start of the
            // leading piece in every case of MakeCornerCurves, and the reach check measures from
            // it.
            _registPoint = realStartPoint;
       
            // The first segment must end where the second starts (within Revit's tolerance);
            // otherwise the constructor throws before any list is filled.
            if (!inputOne.GetPoint(1).IsAlmostEqualTo(inputTwo.GetPoint(0)))
            {
                throw new CornerMakerException(StaticRescource.StrNonContinuePoint);
            }
            useFamilyFileIndexs.Clear();
            // Each segment holds a single family index, taken from its end point's packet, so
            // index 0 is its only entry.
            useFamilyFileIndexs.Add(inputOne.GetFamilyFileIndex(0));
            useFamilyFileIndexs.Add(inputTwo.GetFamilyFileIndex(0));
            //初始化点的集合
            lstPoints.Clear();
            // lstPoints becomes start, shared vertex and end; index 1 is the vertex used by every
            // distance check.
            lstPoints.Add(inputOne.GetPoint(0));
            lstPoints.Add(inputOne.GetPoint(1));
            lstPoints.Add(inputTwo.GetPoint(1));
            //添加方向向量
            _directions.Clear();
            // Both directions point into the vertex, the first from the start and the second from
            // the end. For (0,0), (10,0), (20,0) they are (1,0) and (-1,0), opposite, so no
            // corner; for (0,0), (10,0), (10,5) they are (1,0) and (0,-1), so a corner is built.
            _directions.Add(inputOne.GetPoint(1).Add(-inputOne.GetPoint(0)).Normalize());
            _directions.Add(inputTwo.GetPoint(0).Add(-inputTwo.GetPoint(1)).Normalize());
            // Equal directions (the path doubling back) and opposite ones (a straight run) both
            // count as no corner.
            if (_directions[0].IsAlmostEqualTo(_directions[1]) || _directions[0].IsAlmostEqualTo(-_directions[1]))
            {
                _ifhavecorner = false;
            }
            else
            {
                _ifhavecorner = true;
            }
          
            //打包Two输入参数
            _twoInputDatas.Clear();
            _twoInputDatas.Add(inputOne);
            _twoInputDatas.Add(inputTwo);
    
            lstInputParameter.Clear();
            // Each entry is the parameter set of a segment's end point, the same sets
            // MakeCornerCurves reads through the stored segments.
            lstInputParameter.Add(inputOne.GetParameters(1));
            lstInputParameter.Add(inputTwo.GetParameters(1));
            // The corner kind comes from the second segment, which took it from its end point's
            // packet.
            cornerKind = inputTwo.CornerKinde;

            switch (cornerKind)
            {
                case CornerKindEnum.RightAngle:
                    CornerCurveMaker = RightAngleCornerCurveMaker.GetRightAngleCornerCurveMake();
                    break;
                case CornerKindEnum.SingleChamfer:
                    CornerCurveMaker = SingleChamferCornerCurveMaker.GetSingleChamferCornerCurveMaker();
                    break;
                case CornerKindEnum.Chamfer:
                    CornerCurveMaker = ChamferCornerCurveMaker.GetSingleChamferCornerCurveMaker();
                    break;
                case CornerKindEnum.ArcAngle:
                    CornerCurveMaker = ArcAngleCornerCurveMaker.GetSingleChamferCornerCurveMaker();
                    break;
                // Kinds not listed fall back to the right-angle maker, so every path assigns
                // CornerCurveMaker.
                default:
                    CornerCurveMaker = RightAngleCornerCurveMaker.GetRightAngleCornerCurveMake();
                    break;
            }

            //计算闭合曲线
            MakeCornerCurves();
            // The reach check runs after the list is built because it reads the corner piece at
            // index 1.
            IfOutSide();
        }

        /// <summary>
        /// 返回回归点
        /// </summary>
        internal XYZ GetRegisartPoint()
        {
            // The vertex for a straight non-end packer, the corner piece's far end for a cornered
            // non-end packer, and the third point whenever the packer is marked as the end.
            return _returnPoint;
        }

        public List<BoundryCurvePakcer> GetLstBoundryCurvePacker()
        {
            return _lstBoundryCurvePacker;
        }
      
        /// <summary>
        /// 获取方向单位向量
        /// </summary>
        /// <param name="index">0=起始向量 ，1=结束向量</param>
        public XYZ GetDriection(int index)
        {
            if (index==0)
            {
                return _directions[0];
            }
            else
            {
                // Any index other than 0 returns the second direction; GetTwoInputData treats its
                // index the same way.
                return _directions[1];
            }
        }

        /// <summary>
        /// 获取双输入
        /// </summary>
        /// <param name="index">0=前一个，1=后一个</param>
        public TwoInputDataPakcer GetTwoInputData(int index)
        {
            if (index==0)
            {
                return _twoInputDatas[0];
            }
            else
            {
                return _twoInputDatas[1];
            }
        }

        /// <summary>
        /// 生成闭合的曲线边界
        /// </summary>
        private void MakeCornerCurves()
        {
            _lstBoundryCurvePacker.Clear();
            // Per-side values in a fixed order: depth, thickness, flat width, family index stored
            // as a double, offset; Lefts describe the first segment and Rights the second.
            double[] Lefts = new double[] { _twoInputDatas[0].GetParameters(1)[UseParameterEnum.Depth],
                                            _twoInputDatas[0].GetParameters(1)[UseParameterEnum.Thickness],
                                            _twoInputDatas[0].GetParameters(1)[UseParameterEnum.FlateWidth],
                                            _twoInputDatas[0].GetFamilyFileIndex(0),
                                            _twoInputDatas[0].GetParameters(1)[UseParameterEnum.OffsetValue]};
            double[] Rights = new double[] {_twoInputDatas[1].GetParameters(1)[UseParameterEnum.Depth],
                                            _twoInputDatas[1].GetParameters(1)[UseParameterEnum.Thickness],
                                            _twoInputDatas[1].GetParameters(1)[UseParameterEnum.FlateWidth],
                                            _twoInputDatas[1].GetFamilyFileIndex(0),
                                            _twoInputDatas[1].GetParameters(1)[UseParameterEnum.OffsetValue]};

            // Four cases, by the corner and end flags, give the piece counts: straight non-end 1,
            // straight end 2, corner non-end 2, corner end 3.
            if (!_ifhavecorner)
            {
                //如果是中间参数
                if (!_ifend)
                {
                    if (null != _registPoint)
                    {
                        var lstCurve= Utiltiy.GetNormalLineBoundryCurves(_registPoint, lstPoints[1], _twoInputDatas[0].GetParameters(1));
                        BoundryCurvePakcer left = new BoundryCurvePakcer(_registPoint, lstPoints[1], lstCurve,false, Lefts);
                        _lstBoundryCurvePacker.Add(left);
                    }
                    else
                    {
                      var lstCurve= Utiltiy.GetNormalLineBoundryCurves(lstPoints[0], lstPoints[1], _twoInputDatas[0].GetParameters(1));
                        BoundryCurvePakcer left = new BoundryCurvePakcer(lstPoints[0], lstPoints[1],lstCurve, false, Lefts);
                        _lstBoundryCurvePacker.Add(left);

                    }
                    _returnPoint = lstPoints[1];
                    return;
                }
                else//如果是最终参数
                {
                    //同参数层
                    if (null != _registPoint)
                    {
                      var lstCurve=   Utiltiy.GetNormalLineBoundryCurves(_registPoint, lstPoints[1], _twoInputDatas[0].GetParameters(1));
                        BoundryCurvePakcer left = new BoundryCurvePakcer(_registPoint, lstPoints[1], lstCurve, false, Lefts);
                        _lstBoundryCurvePacker.Add(left);
                    }
                    else
                    {
                       var lstCurve= Utiltiy.GetNormalLineBoundryCurves(lstPoints[0], lstPoints[1], _twoInputDatas[0].GetParameters(1));
                        BoundryCurvePakcer left = new BoundryCurvePakcer(lstPoints[0], lstPoints[1], lstCurve,false, Lefts);
                        _lstBoundryCurvePacker.Add(left);
                    }

                    //后参数层
                    var lstCurve1 =new List<Curve>(); ;
                    // The trailing piece runs from the vertex to the third point with the second
                    // segment's values, so the two straight pieces meet at the vertex.
                    lstCurve1 = Utiltiy.GetNormalLineBoundryCurves(lstPoints[1], lstPoints[2], _twoInputDatas[1].GetParameters(1));
                    BoundryCurvePakcer right1 = new BoundryCurvePakcer(lstPoints[1], lstPoints[2],lstCurve1, false, Rights);
                    _lstBoundryCurvePacker.Add(right1);
                    _returnPoint = lstPoints[2];
                    return;
                }
            }

            //如果参数有转角
            else
            {
                XYZ first = null;
                XYZ second = null;
                List<Curve> lstCurve = new List<Curve>();
                List<Curve> lstCurve1 = new List<Curve>();
                // The maker is given this packer itself, and the constructor calls here only after
                // points, directions and segments are stored; it returns the corner's curves and
                // sets first and second, where the leading piece stops and the trailing piece
                // starts.
                lstCurve = CornerCurveMaker.GetCornerBoundryCurves(this, out first,out second);
                //拐角层
                BoundryCurvePakcer middle = new BoundryCurvePakcer(first, second,lstCurve, true, Lefts);
    
                //前参数层
                if (!_ifend)
                {
                    if (null != _registPoint)
                    {
                        var lstCurve2 = Utiltiy.GetNormalLineBoundryCurves(_registPoint, first, _twoInputDatas[0].GetParameters(1));
                        BoundryCurvePakcer left = new BoundryCurvePakcer(_registPoint, first, lstCurve2, false, Lefts);
                        _lstBoundryCurvePacker.Add(left);
                    }
                    else
                    {
                        var lstCurve2 = Utiltiy.GetNormalLineBoundryCurves(lstPoints[0], first, _twoInputDatas[0].GetParameters(1));
                        BoundryCurvePakcer left = new BoundryCurvePakcer(lstPoints[0], first, lstCurve2,false,Lefts);
                        _lstBoundryCurvePacker.Add(left);
                    }
                    // Added after the leading piece so the corner sits at index 1, which IfOutSide
                    // relies on.
                    _lstBoundryCurvePacker.Add(middle);
                    // Without the end flag the list stops at the corner's far end, and the rest of
                    // the second segment gets no piece here.
                    _returnPoint = second;
                    return;
                }
                //后参数层
                else
                {
                    //同参数层
                    var lstCurve2 = new List<Curve>();
                    BoundryCurvePakcer left;
                    if (null != _registPoint)
                    {
                        lstCurve2 = Utiltiy.GetNormalLineBoundryCurves(_registPoint, first, _twoInputDatas[0].GetParameters(1));
                        left = new BoundryCurvePakcer(_registPoint, first,lstCurve2, false, Lefts);
                    }
                    else
                    {
                        lstCurve2 = Utiltiy.GetNormalLineBoundryCurves(lstPoints[0], first, _twoInputDatas[0].GetParameters(1));
                        left = new BoundryCurvePakcer(lstPoints[0], first, lstCurve2, false, Lefts);
                    }

                    //后参数层
                    lstCurve1 = Utiltiy.GetNormalLineBoundryCurves(second, lstPoints[2], _twoInputDatas[1].GetParameters(1));
                    // Built from second, so the trailing piece starts exactly where the corner
                    // piece ends.
                    BoundryCurvePakcer right = new BoundryCurvePakcer(second, lstPoints[2], lstCurve1, false, Rights);

                    // The order left, corner, right keeps the corner at index 1 in this case too.
                    _lstBoundryCurvePacker.Add(left);
                    _lstBoundryCurvePacker.Add(middle);
                    _lstBoundryCurvePacker.Add(right);
                    _returnPoint = lstPoints[2];
                }

            }

        }

        /// <summary>
        /// 判断垫块是否内部重叠或外伸
        /// </summary>
        private void IfOutSide()
        {
            //拐角层
            if (_ifhavecorner)
            {
                // Only cornered packers are checked. The corner's start may be no farther from the
                // vertex than the leading piece's start: with a leading length of 10 and a corner
                // reaching 12 from the vertex, it throws.
                if (null == _registPoint)
                {
                    //拐角模型宽度对象需要输出
                    if (_lstBoundryCurvePacker[1].GetPoint(0).DistanceTo(lstPoints[1]) > lstPoints[0].DistanceTo(lstPoints[1]))
                    {
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide); 
                    }
                }
                else
                {
                    // With a registered start the leading length is measured from that point
                    // instead of the first point.
                    if (_lstBoundryCurvePacker[1].GetPoint(0).DistanceTo(lstPoints[1]) >
                       _registPoint.DistanceTo(lstPoints[1]))
                    {
                        throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                    }
                }
                //后目标模型宽度
                if (_lstBoundryCurvePacker[1].GetPoint(1).DistanceTo(lstPoints[1]) > lstPoints[2].DistanceTo(lstPoints[1]))
                {
                    // The same limit holds on the far side: the corner's end may be at most as far
                    // from the vertex as the third point, e.g. 5 against a trailing length of 8
                    // passes.
                    throw new CornerMakerException(StaticRescource.StrCornerOutSide);
                }
            }
        }       
    }
}
