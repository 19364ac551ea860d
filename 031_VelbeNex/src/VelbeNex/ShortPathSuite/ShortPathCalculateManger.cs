/*
 * Turns the walkable curves, the blocked curves and the start and end points into wrapper objects.
 * A single BaseWapMapCalculater is built from the curves and the midpoint predicate, and it is
 * kept for the life of the manager. Calculate sets one start point, then each end point in turn,
 * and asks for a result for every pair. The successful results can be read as a flat list or
 * grouped by start or end point.
 */
using VelbeNex.ShortPathSuite;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace VelbeNex.ShortPathSuite
{
    /// <summary>
    /// 短走线管理器
    /// </summary>
    public class ShortPathCalculateManger
    {
        /// <summary>
        /// 计算器
        /// </summary>
        private BaseWapMapCalculater<BaseEndPointPacker> calculater;
        /// <summary>
        /// Each start or end packer carries its XYZ, a start or end flag, and the object paired
        /// with that XYZ in the input dictionary as its payload.
        /// </summary>
        private List<BaseEndPointPacker> lstStartPoints;
        private List<BaseEndPointPacker> lstEndPoints;
        private List<BaseCurveBean> lstCurveCanGo;
        private List<BaseCurveBean> lstCurveCanNotGo;
        /// <summary>
        /// 所有计算结果
        /// </summary>
        private List<ResultBean> lstResult;
        /// <summary>
        /// 计算器构建方法。构建方法中描述了线和点。其中线分为两组。可走线组和不可走线组。
        /// 而点为所有点的组。没有显式的流向组。在计算时再确定是起点还是终点，切不绑定。
        /// 这样在计算多组时！可以进行最大效率的复用资源
        /// </summary>
        /// <param name="lstCurveCanGo">可走线组</param>
        /// <param name="lstCurveCanNotGo">不可走线组</param>
        /// <param name="inputStartPoints">起点组，会和终点组合并计算</param>
        /// <param name="inputEndPoints">终点组。会和起点组合并计算</param>
        /// <param name="inputDel">中点启用判断方法</param>
        public ShortPathCalculateManger(List<Curve> lstCurveCanGo,
            List<Curve> lstCurveCanNotGo,
            Dictionary<XYZ, Object> inputStartPoints,
            Dictionary<XYZ, Object> inputEndPoints,
            MidPointUsefulDel inputDel)
        {
            lstStartPoints = new List<BaseEndPointPacker>();
            lstEndPoints = new List<BaseEndPointPacker>();
            this.lstCurveCanGo = new List<BaseCurveBean>();
            this.lstCurveCanNotGo = new List<BaseCurveBean>();
            this.lstResult = new List<ResultBean>();
            // Null curves are removed here, but the input lists themselves must not be null, or
            // the LINQ call throws.
            this.lstCurveCanGo = lstCurveCanGo
                .Where(a => null != a)
                .Select(a =>
                {
                    return new BaseCurveBean(a, true);
                })
                .ToList();
            // Blocked curves are wrapped with ifCanGo false, keeping them apart from the walkable
            // group passed first.
            this.lstCurveCanNotGo = lstCurveCanNotGo
                .Where(a => null != a)
                .Select(a =>
                {
                    return new BaseCurveBean(a, ifCanGo: false);
                })
                .ToList();


            // Dictionary keys become the points, and the dictionary's enumeration order becomes
            // the loop order used in Calculate.
            lstStartPoints = inputStartPoints
                .Where(a=>(object)a.Key!=null)
                .Select(a =>
                {
                    return new BaseEndPointPacker(a.Key, true, a.Value);
                }).ToList();

            lstEndPoints= inputEndPoints
                .Where(a => (object)a.Key != null)
                .Select(a =>
                {
                    return new BaseEndPointPacker(a.Key, ifIsStartPoint: false, a.Value);
                }).ToList();
            // Only the curves and the predicate are given to the calculator; the points are
            // supplied pair by pair in Calculate.
            calculater = new BaseWapMapCalculater<BaseEndPointPacker>(
            this.lstCurveCanGo,
            this.lstCurveCanNotGo, inputDel);
        }

        /// <summary>
        /// 进行一次循环遍历
        /// </summary>
        public void Calculate()
        {
            ResultBean resultBean;
            // Example: 3 start points and 4 end points give 12 TryCalculate calls, with
            // SetStartPoint called once per outer pass. Pairs that fail add nothing. lstResult is
            // never cleared, so a second call to Calculate appends the same pairs again.
            foreach (var startPoint in lstStartPoints)
            {
                calculater.SetStartPoint(startPoint);
                foreach (var endPoint in lstEndPoints)
                {
                    calculater.SetEndPoint(endPoint);
                   
                        if (calculater.TryCalculate(out resultBean))
                        {
                            lstResult.Add(resultBean);

                        }
                }
            }
        }

        /// <summary>
        /// 获取所有计算结果
        /// </summary>
        /// <returns></returns>
        public List<ResultBean> GetAllResult()
        {
            // The internal list itself is returned, so a change made by the caller also changes
            // the manager's results.
            return lstResult;
        }

        /// <summary>
        /// 以某种方式取执行组的结果
        /// </summary>
        /// <param name="ifByStartPoint"></param>
        /// <returns></returns>
        public Dictionary<BaseEndPointPacker, List<ResultBean>> GetGroupedResult(Boolean ifByStartPoint)
        {
            // Only pairs that succeeded appear, so a point with no result gets no key. Example:
            // results (A,E1), (A,E2) and (B,E1) grouped by start give A with 2 and B with 1;
            // grouped by end they give E1 with 2 and E2 with 1.
            IEnumerable<IGrouping<BaseEndPointPacker, ResultBean>> iGroup = null;
            if (ifByStartPoint)
            {
              iGroup=  lstResult.GroupBy(a => a.StartPoint);
            }
            else
            {
                iGroup = lstResult.GroupBy(a => a.EndPoint);
            }
            return iGroup.ToDictionary(a=>a.Key, a => a.ToList());
        }
    }
}
