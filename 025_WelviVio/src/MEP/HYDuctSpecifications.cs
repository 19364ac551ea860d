/*
 * Holds duct size specifications in a sorted set and narrows them for duct sizing. The narrowing
 * covers distinct widths or heights, shape-factor or dimension windows, and the spec whose
 * velocity for a given flow is nearest a design value. Contents come from a data reader or from
 * XML written by WriteXml, and each reload clears the set first. As a SortedSet, it orders entries
 * by HYDuctSpecification's default comparer and silently drops any entry that compares equal to
 * one already held.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using System.Linq;
using WelviVio.Revit;
using Autodesk.Revit.DB;
#pragma warning disable 1591

namespace WelviVio.MEP
{
    /// <summary>
    /// 风管类型规格
    /// </summary>
    public class HYDuctSpecifications : SortedSet<HYDuctSpecification>
    {
        public HYDuctSpecifications() : base(){}

        public HYDuctSpecifications(IEnumerable<HYDuctSpecification> source) : base(source){}

        /// <summary>
        /// Each width is cast to int before insertion, so specs whose widths map to the same
        /// integer yield one entry, returned in ascending order; GetAllHeight does the same for
        /// heights.
        /// </summary>
        public void GetAllWidth(out SortedSet<int> widths)
        {
            widths = new SortedSet<int>();
            foreach (var witem in this)
            {
                widths.Add((int)witem.Size.Width);
            }
        }

        public void GetAllHeight(out SortedSet<int> heights)
        {
            heights = new SortedSet<int>();
            foreach (var hitem in this)
            {
                heights.Add((int)hitem.Size.Height);
            }
        }

        public HYDuctSpecifications GetMatchSpecificationsByFactor(double rectFactor = 4, double rectFactorDeviation = 1)
        {
            // Keeps specs whose Factor lies strictly within 0.5 + rectFactorDeviation of
            // rectFactor; with the defaults 4 and 1 that means factors between 2.5 and 5.5, ends
            // excluded. The descending order is lost once the result goes into a new sorted set,
            // which re-sorts by its own comparer.
            var tmp = from sp in this where Math.Abs(sp.Size.Factor - rectFactor) < (0.5 + rectFactorDeviation) orderby sp descending select sp;
            if (tmp == null)
                return null;
            return new HYDuctSpecifications(tmp);
        }

        public HYDuctSpecifications GetMatchSpecificationsByWidth(HYRange widthRange)
        {
            // Keeps specs whose width HYRange.Test reports as 0; the height filter below mirrors
            // this, and both may return an empty set.
            var tmp = from sp in this where widthRange.Test(sp.Size.Width) == 0 select sp;
            return new HYDuctSpecifications(tmp);
        }

        public HYDuctSpecifications GetMatchSpecificationsByHeight(HYRange heightRange)
        {
            var tmp = from sp in this where heightRange.Test(sp.Size.Height) == 0 select sp;
            return new HYDuctSpecifications(tmp);
        }


        /// <summary>
        /// 按风速选择出合适的截面，通常用于根据流量，推算出截面大小
        /// </summary>
        /// <param name="flow">流量</param>
        /// <param name="designVelocity">风速</param>
        /// <returns></returns>
        public HYDuctSpecification SelectSectionByVelocity(double flow, double designVelocity)
        {
            // Linear scan for the smallest gap between a spec's velocity at this flow and the
            // design velocity. For example, velocities 4.2, 5.3 and 6.0 against 5 give gaps 0.8,
            // 0.3 and 1.0, so the 5.3 spec wins. Ties keep the earliest spec in set order.
            double mady = double.MaxValue;
            // Starts from the largest spec; on an empty set Max is null, so null is returned.
            HYDuctSpecification curSp = Max;
            foreach (var sp in this)
            {
                var tmpv = Math.Abs(sp.Size.GetVelocity(flow) - designVelocity);
                if (mady > tmpv)
                {
                    mady = tmpv;
                    curSp = sp;
                }
            }

            return curSp;
        }

        public void Load(IDataReader reader)
        {
            // Reads every remaining row; rows whose size is not valid are skipped, and the reader
            // is left open for the caller.
            Clear();
            while (reader.Read())
            {
                var ds = HYDuctSpecification.FromDataReader(reader);
                if (ds.Size.IsValid)
                {
                    Add(ds);
                }
            }
        }

        public void WriteXml(XElement xe)
        {
            foreach (var item in this)
            {
                // Each spec gets its own child element named after the type, the name ReadXml
                // looks for; existing children of xe are kept.
                XElement hyd = new XElement(nameof(HYDuctSpecification));
                item.WriteXml(hyd);
                xe.Add(hyd);
            }
        }

        public void ReadXml(XElement xe)
        {
            Clear();
            // Only direct children with that name are read; specs that compare equal collapse to
            // one.
            foreach (var hyd in xe.Elements(nameof(HYDuctSpecification)))
            {
                var hydc = new HYDuctSpecification();
                hydc.ReadXml(hyd);
                Add(hydc);
            }
        }

        /// <summary>
        /// 根据风管系统选项，获取对应的截面空间
        /// </summary>
        /// <param name="Option"></param>
        /// <param name="mainSize"></param>
        /// <param name="sideSize"></param>
        /// <returns></returns>
        public bool FilterRectangularSpecs(HYDuctSystemOption Option, out  IEnumerable<HYDuctSpecification> mainSize, out IEnumerable<HYDuctSpecification> sideSize)
        {
            // Filters in stages and throws at the first stage that leaves nothing: rectangular
            // shape, then the optional factor window, then width and height ranges applied
            // separately to that factor result. The method never returns false. The outputs are
            // deferred queries over this set, so they reflect its contents whenever they are
            // enumerated.
            var rangeSource = from spec in this
                              where spec.Size.Shape == HYTubeShape.Rectangular
                              select spec;

            if (rangeSource == null || rangeSource.Count() == 0)
            {
                throw new Exception("没有可用的矩形风管规格");
            }

            IEnumerable<HYDuctSpecification> rectFactors;
            if (Option.RectRactorEnable)//矩形截面形状因子
            {

                rectFactors = from sp in rangeSource
                              where Math.Abs(sp.Size.Factor - Option.RectFactor) < 0.5 + Option.RectFactorDeviation
                              orderby sp.Size descending
                              select sp;

            }
            else
            {
                // With the factor filter off, specs keep the set's own order rather than the
                // descending size order of the other branches.
                rectFactors = rangeSource;
            }

            if (rectFactors == null || rectFactors.Count() == 0)
            {
                throw new Exception("没有符合矩形形状要求风管规格");
            }

            mainSize = rectFactors;
            if (Option.MainRangeEnable)//是否按主截面区间筛选
            {
                // The main range tests Width and the side range tests Height; both start from the
                // factor result, not from each other.
                mainSize = from spec in rectFactors
                           where Option.MainRange.Test(spec.Size.Width) == 0
                           orderby spec.Size descending
                           select spec;
            }

            if (mainSize == null || mainSize.Count() == 0)
            {
                throw new Exception("风管大边区间范围过小，风管规格筛选失败");
            }

            sideSize = rectFactors;
            if (Option.SideRangeEnable)//是否按次截面区间筛选
            {
                sideSize = from spec in rectFactors
                           where Option.SideRange.Test(spec.Size.Height) == 0
                           orderby spec.Size descending
                           select spec;
            }
            if (sideSize == null || sideSize.Count() == 0)
            {
                throw new Exception("风管小边区间范围过小，风管规格筛选失败");
            }
            return true;
        }
    }
}
#pragma warning restore 1591
