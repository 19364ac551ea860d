/*
 * Sets up a line-picking jig that snaps horizontally or vertically and draws a double line whose
 * two offsets come from a stored width; the end-point pick can switch for one pick to a single
 * line with mouse-only reset, then restores the width and reset mode.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using TelviNex;
namespace ValteNia
{
    /// <summary>
    /// 解决直线动态拾取，不同图纸单位，长度单位的自动转化
    /// </summary>
    public class TelviNexExtend : XLineJig
    {
        /// <summary>
        /// Static, so the width is shared by every instance; each constructor resets it to 2.
        /// </summary>
        private static double _lineWidth = 2;

        public TelviNexExtend(UIDocument uiDoc):base(uiDoc)
        {           
            PointAlignType = AlignType.Horizontal_Vertical;
            ResetPoint = EResetPoint.ByMouseAndKey;
            SetLineWidth(2);
        }

        private void ResetThatPoint(bool m = true)
        {
            if (m)
            {
                ResetPoint = EResetPoint.ByMouseAndKey;
            }
            else
            {
                ResetPoint = EResetPoint.ByMouse;
            }
        }
        /// <summary>
        /// 返回线的宽度
        /// </summary>
        internal double GetLineWidth()
        {
            return _lineWidth;
        }
        /// <summary>
        /// 设置线宽,觉得不可见的情况下，设置线宽赋值零
        /// </summary>
        internal void SetLineWidth(double m)
        {
            _lineWidth = m;
            // Cleared first so that a width of 0 or less leaves no offsets at all; a width of 2
            // gives two offsets of 1.
            MutilLineDist.Clear();

            if (m>0)
            {
                MutilLineDist.Add(_lineWidth / 2);
                MutilLineDist.Add(_lineWidth / 2);
            }
        }
        /// <summary>
        /// 拾取点扩展
        /// </summary>
        public XYZ PickSrartPointEX(string strPrompt = "请确定直线起点：")
        {
            StartPoint = null;
            return base.PickStartPoint(strPrompt);
        }
        /// <summary>
        /// 拾取点，单线拾取扩展
        /// </summary>
        /// <param name="ifsingle">如果为真，将忽略宽度拾取点</param>
        public XYZ PickEndPointEX(XYZ ptStart,  string strPrompt = "请确定直线终点：",bool ifsingle=false)
        {
            EndPoint = null;
        
            if (!ifsingle)
            {
                return base.PickEndPoint(ptStart, strPrompt);
            }
            else
            {
                ResetThatPoint(false);
                // The old width is saved because SetLineWidth(0) overwrites the shared field, and
                // it is written back right after the pick.
                double widthold = _lineWidth;
                SetLineWidth(0);
                XYZ pt = base.PickEndPoint(ptStart, strPrompt);
                SetLineWidth(widthold);
                ResetThatPoint(true);
                return pt;
            }
        }

    }
}
