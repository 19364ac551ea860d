/*
 * Wraps a planar polygon made of Revit curves, one shell loop plus optional hole loops, and keeps
 * it both as CurveLoops and as plain curve lists. The public constructors take CurveLoops,
 * CurveArrays or loose curve lists. Loose lists are first linked into closed loops, and every
 * public path ends in CtorNow. CtorNow records the precision degree, fills LstRevitCurve and the
 * hole curve lists, and takes the working Z from IsSingleLevel. Area, TryGetCenterPoint and
 * TryGetOneInnerPoint each convert the bean to an HYPolygon through PolygonConverter at that
 * precision, and results come back as XYZ at NowZ.
 */
using Autodesk.Revit.DB;
using System;
using ZalreNor.Geometry;
using VelbeNex.CurveUtility.CurveGroupSuite;
using PolygonConversion;
using System.Collections.Generic;
using System.Linq;


namespace VelbeNex.RevitTopologySuite
{ 
    /// <summary>
    /// 简单(可'存在'闭合曲线的)多边形数据Bean
    /// </summary>
    public class RevitPolygonDataBean: RevitOperationDataBean
    {
        //原曲线组的环
        private List<List<Curve>> m_lstlstHolesCurves;
        //原曲线组的壳
        private CurveLoop m_cvShell;
        //原曲线组的多个孔
        private List<CurveLoop> m_lstHolesCurveLoop;
        //多边形的面积(单位:当前文档单位)
        private double? m_area;
        /// <summary>
        /// 获取当前Bean封装的由连续曲线组成的多个环
        /// </summary>
        public List<List<Curve>> LstlstHolesCurves
        {
            // This can be null, because it is only set when holes are given. In the internal
            // constructor it keeps every input hole list, even one whose loop failed to build.
            get { return m_lstlstHolesCurves; }
            private set { m_lstlstHolesCurves = value; }
        }
        /// <summary>
        /// 获取当前Bean封装的核心曲线集合:Shell
        /// </summary>
        public CurveLoop ShellCurveLoop
        {
            get { return m_cvShell; }
            private set { m_cvShell = value; }
        }
        /// <summary>
        /// 获取当前Bean封装的核心曲线集合:Holes
        /// </summary>
        public List<CurveLoop> LstHolesCurveLoop
        {
            // This is null when no holes were given. CtorNow stores the caller's list as is, so it
            // can also be an empty list.
            get { return m_lstHolesCurveLoop; }
            private set { m_lstHolesCurveLoop = value; }
        }
        /// <summary>
        /// 获取当前多边形的面积(单位:当前文档单位)
        /// </summary>
        public double? Area
        {
            get
            {
                // The area is cached only after a successful conversion. If ToPolygon fails, null
                // is returned and the conversion is tried again on the next read.
                if (!m_area.HasValue)
                {
                    HYPolygon hyplgNow = null;
                    //转换数据:当前->简单HYPolygon

                    if (PolygonConverter.ToPolygon(this, out hyplgNow, GetPrecisionDegree()))
                    {
                        //赋值
                        m_area = hyplgNow.Area;
                    }            
                }
                return m_area;
            }
        }

        #region 成员
        /// <summary>
        /// This polygon slot is read and written only through GetPolygon and SetPolygon; nothing
        /// else in this class assigns it.
        /// </summary>
        private HYPolygon m_HYPolygon;
        //记录映像精度
        private int nDegree = HYPointXYZ.m_nDefualtUsePrecisionDegree;

        internal HYPolygon GetPolygon()
        {
            return m_HYPolygon;
        }
        internal void SetPolygon(HYPolygon value)
        {
            m_HYPolygon = value;
        }
        /// <summary>
        /// Area and both Try methods pass this degree to PolygonConverter, and the relate operator
        /// reads it for each of its two operands.
        /// </summary>
        internal int GetPrecisionDegree()
        {
            return nDegree;
        }
        /// <summary>
        /// The public constructors set the precision degree they are given; the internal one keeps
        /// the default of three.
        /// </summary>
        private void SetValueOfPrecisionDegree(int value)
        {
            nDegree = value;
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public RevitPolygonDataBean(CurveLoop inputShell, List<CurveLoop> inputLstHoles = null, int usePrecisionDegree=3)
        {
            //构造
            this.CtorNow(inputShell, inputLstHoles, usePrecisionDegree);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public RevitPolygonDataBean(List<Curve> inputShell, List<List<Curve>> inputLstHoles = null, int usePrecisionDegree = 3,uint useLinkPrecision=4)
        {   
            //构造
            this.CtorNowA(inputShell, inputLstHoles, usePrecisionDegree, useLinkPrecision);
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public RevitPolygonDataBean(CurveArray inputSheel, List<CurveArray> inputLstHoles=null,int usePrecisionDegree=3)
        {
            //构造
            //提取
            CurveLoop cvShell = new CurveLoop();
            // This stays null when no hole arrays are given, so CtorNow sees no holes. An empty
            // hole list instead gives an empty, non-null list.
            List<CurveLoop> lstHoles = null;
            foreach (var item in inputSheel)
            {
                // Curves are appended in array order, and exceptions from CurveLoop.Append are not
                // caught here, so they leave the constructor.
                cvShell.Append(item as Curve);
            }
            if (inputLstHoles != null)
            {
                lstHoles = new List<CurveLoop>();
                CurveLoop cvTemp = null;
                foreach (CurveArray item in inputLstHoles)
                {
                    // A fresh loop for each array keeps every hole separate.
                    cvTemp = new CurveLoop();
                    foreach (var item2 in item)
                    {
                        cvTemp.Append(item2 as Curve);
                    }
                    lstHoles.Add(cvTemp);
                }
            }
            //构造
            this.CtorNow(cvShell, lstHoles, usePrecisionDegree);
        }
        #endregion


        /// <summary>
        /// 尝试获取当前多边形的中心点(质心)
        /// <para>若无法找到(如构造的多边形不在一个平面内）,则返回false</para>
        /// </summary>
        /// <param name="centerPoint">输出中心点</param>
        /// <returns>处理结果</returns>
        public bool TryGetCenterPoint(out XYZ centerPoint)
        {
            // Null is the output whenever false is returned.
            centerPoint = null;
            //转换数据:当前->简单HYPolygon
            HYPolygon hyplgNow = null;
            //转换数据:当前->HYPolygon
            if (!PolygonConverter.ToPolygon(this, out hyplgNow, GetPrecisionDegree()))
            {
                //转换数据失败:
                return false;
            }
            //获取当前简单多边形的中心点(质心)
            HYPointXYZ hypntNow = null;
            if (!hyplgNow.TryGetCenterPoint(out hypntNow))
            {
                return false;
            }
            // ToXYZ places the 2D result at the bean's working Z.
            centerPoint = PolygonConverter.ToXYZ(hypntNow, this.NowZ);
            return true;
        }

        /// <summary>
        /// 尝试获取当前多边形内部的一个点
        /// <para>若无法找到(如构造的多边形不在一个平面内）,则返回false</para>
        /// </summary>
        /// <param name="innerPoint">输出内点</param>
        /// <returns>处理结果</returns>
        public bool TryGetOneInnerPoint(out XYZ innerPoint)
        {
            // Null is the output whenever false is returned.
            innerPoint = null;
            //转换数据:当前->简单HYPolygon
            HYPolygon hyplgNow = null;
            //转换数据:当前->HYPolygon
            if (!PolygonConverter.ToPolygon(this, out hyplgNow, GetPrecisionDegree()))
            {
                //转换数据失败:
                return false;
            }
            //获取当前简单多边形内部的一个点
            HYPointXYZ hypntNow = null;
            // The polygon is converted anew on each call, unlike Area, which caches its result.
            if (!hyplgNow.TryGetOneInnerPoint(out hypntNow))
            {
                return false;
            }
            innerPoint = PolygonConverter.ToXYZ(hypntNow, this.NowZ);
            return true;
        }

        #region 构造辅助函数
        /// <summary>
        /// Builds loops straight from the given curves without linking or reordering them. The
        /// shell goes into m_cvShell and each hole into its own loop. A loop whose curves cannot be
        /// appended is dropped, and the shell field becomes null. Unlike the public constructors,
        /// it leaves the precision degree at its default. It throws ArgumentException when the
        /// shell curves are not on one level, and hole curves are not part of that check.
        /// </summary>
        internal RevitPolygonDataBean(List<Curve> inputlstShellCurves, List<List<Curve>> inputlstlstHolesCurve = null)
        {
            var lstInput = new List<Curve>();double dOriZ = 0;
            lstInput.AddRange(inputlstShellCurves);
            // LstRevitCurve holds the shell curves as given, even if appending them to the loop
            // fails.
            LstRevitCurve = new List<Curve>();
            ShellCurveLoop = new CurveLoop();
            LstRevitCurve.AddRange(inputlstShellCurves);
            // The backing field is passed by ref so that a failed append nulls ShellCurveLoop
            // itself.
            TryAppendCurveLoop(LstRevitCurve, ref m_cvShell);
            if (inputlstlstHolesCurve != null && inputlstlstHolesCurve.Count != 0)
            {
                LstlstHolesCurves = new List<List<Curve>>();
                // Every input hole list is kept here, so its count can exceed LstHolesCurveLoop's
                // count when some loops fail.
                LstlstHolesCurves.AddRange(inputlstlstHolesCurve);
                LstHolesCurveLoop = new List<CurveLoop>();
                CurveLoop cvLoop = null;
                foreach (var item in inputlstlstHolesCurve)
                {
                    cvLoop = new CurveLoop();
                    TryAppendCurveLoop(item, ref cvLoop);
                    if (cvLoop != null)
                    {
                        LstHolesCurveLoop.Add(cvLoop);
                    }
                }
                // If no hole loop survives, the list becomes null rather than empty, the same as
                // when no holes are given.
                if (LstHolesCurveLoop.Count == 0)
                {
                    LstHolesCurveLoop = null;
                }
            }
            //尝试获取数据工作基准Z坐标
            if (IsSingleLevel(lstInput, out dOriZ))
            {
                NowZ = dOriZ;
            }
            else
            {
                throw new ArgumentException();
            }
        }
        /// <summary>
        /// Appends the curves in order. On the first exception the loop is set to null and the next
        /// iteration returns, so the caller gets either a complete loop or null. A null loop passed
        /// in is left untouched.
        /// </summary>
        private void TryAppendCurveLoop(List<Curve> lstCuvesNow, ref CurveLoop cvLoopNow)
        {
            foreach (var item in lstCuvesNow)
            {
                if (cvLoopNow == null)
                {
                    return;
                }
                try
                {
                    cvLoopNow.Append(item);
                }
                catch (Exception)
                {
                    cvLoopNow = null;
                    continue;
                }
            }
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="inputlstShellCurves"></param>
        /// <param name="inputlstlstHolesCurve"></param>
        /// <param name="usePrecisionDegree"></param>
        /// <param name="useLinkPrecision"></param>
        private void CtorNowA(List<Curve> inputlstShellCurves, List<List<Curve>> inputlstlstHolesCurve = null, int usePrecisionDegree = 3, uint useLinkPrecision = 4)
        {
            //构造
            //解析核心
            CurveLoop cvLoopShell;
            List<CurveLoop> lstLoopHoles = null;
            // CurveGroupManger links the loose shell curves into one closed loop within
            // useLinkPrecision. If it cannot, ArgumentException is thrown.
            if (!(CurveGroupManger.TryTransToCloseCurveLoop(inputlstShellCurves, useLinkPrecision, out cvLoopShell)))
            {
                throw new ArgumentException();
            }
            if (inputlstlstHolesCurve != null)
            {
                lstLoopHoles = new List<CurveLoop>();
                CurveLoop cvlTemp = null;
                foreach (var item in inputlstlstHolesCurve)
                {
                    // One hole that cannot be linked rejects the whole input with
                    // ArgumentException instead of being skipped.
                    if (!(CurveGroupManger.TryTransToCloseCurveLoop(item, useLinkPrecision, out cvlTemp)))
                    {
                        throw new ArgumentException();
                    }
                    lstLoopHoles.Add(cvlTemp);
                }
            }
            //构造
            this.CtorNow(cvLoopShell, lstLoopHoles, usePrecisionDegree);
        }

        /// <summary>
        /// 构造
        /// </summary>
        private void CtorNow(CurveLoop inputShell, List<CurveLoop> inputLstHoles=null, int usePrecisionDegree = 3)
        {
            //构造
            //检查精度
            if (usePrecisionDegree < 0)
            {
                // A negative degree throws before anything is stored.
                throw new ArgumentException();
            }
            SetValueOfPrecisionDegree(usePrecisionDegree);
            //集合:
            List<Curve> lstCuvesInput = new List<Curve>();
            //工作基准Z坐标
            double dOriZ = 0;
            //赋值:
            ShellCurveLoop = inputShell;
            LstHolesCurveLoop = inputLstHoles;
            if (ShellCurveLoop == null)
            {
                // The shell is assigned before this check, but a null shell still ends
                // construction with ArgumentException.
                throw new ArgumentException();
            }
            LstRevitCurve = new List<Curve>();
            // LstRevitCurve is rebuilt from the loop, in loop order.
            foreach (var item in ShellCurveLoop)
            {
                LstRevitCurve.Add(item);
            }
            lstCuvesInput.AddRange(LstRevitCurve);
            // An empty hole list adds no curve lists, which leaves LstlstHolesCurves unset.
            if (inputLstHoles != null && inputLstHoles.Count != 0)
            {
                LstlstHolesCurves = new List<List<Curve>>();
                List<Curve> lstTemp = null;
                foreach (var item in inputLstHoles)
                {
                    lstTemp = new List<Curve>();
                    foreach (var item2 in item)
                    {
                        lstTemp.Add(item2);
                    }
                    // Hole curves join the shell curves so that IsSingleLevel checks every curve
                    // for one common Z.
                    lstCuvesInput.AddRange(lstTemp);
                    LstlstHolesCurves.Add(lstTemp);
                }
            }
            //尝试获取数据工作基准Z坐标
            if (IsSingleLevel(lstCuvesInput, out dOriZ))
            {
                // If the curves are not on one level, NowZ is left as it was and nothing is
                // thrown, unlike the internal constructor.
                NowZ = dOriZ;
            }
        }
        #endregion

    }
}
