/*
 * Makes a set of Revit curves flash on the jig form while the user is asked for a point. DoJig
 * starts a background thread that redraws every entry of Curves with the configured pen until
 * IsThreadComplete becomes true. Between passes the thread sleeps FlickerTime milliseconds, 500 by
 * default. The caller fills Curves and sets PenColor and PenWidth before DoJig, and DoJig's
 * finally block sets IsThreadComplete whether the pick succeeds or is cancelled. The thread is
 * created once in the constructor and a Thread cannot be started twice, so only the first DoJig on
 * an instance flickers.
 */
using System.Collections.Generic;
using System.Threading;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB.Visual;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;


namespace TelviNex
{
    public class XCurvesFlicker : XUiJigBase
    {
        #region 用户属性
        public Color PenColor
        {
            set
            {
                _penColor = value;
            }
        }

        /// <summary>
        /// The constructor never sets this, so the width stays 0 unless the caller assigns it.
        /// </summary>
        public int PenWidth
        {
            set
            {
                _penWidth = value;
            }
        }

        public int FlickerTime { get; set; }
        #endregion
        #region 构造函数
        /// <summary>
        /// 类的构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        public XCurvesFlicker(UIDocument uiDoc)
          : base(uiDoc)
        {
            _curves = null;
            _thread = null;
            _penColor = Color.Red;
            _curves = new List<Curve>();
            // ThreadFuncs is static and receives this instance as its start argument.
            _thread = new Thread(ThreadFuncs);
            IsThreadComplete = false;
            FlickerTime = 500;
        }
        #endregion
        #region 线程函数
        private void JustForFlicker()
        {
            try
            {
                // A failed start, such as a second start of the same thread, is swallowed. DoJig
                // then still waits for the pick, but without flicker.
                _thread.Start(this);
            }
            catch
            {

            }
        }
        private void AbortJustForFlicker()
        {
            try
            {
                _thread.Join(1000);
                _thread.Abort();
            }
            catch
            {

            }
        }
        /// <summary>
        /// The flag is checked once per pass, so after DoJig sets it the thread finishes its
        /// current draw and sleep before leaving. Any exception ends the loop silently.
        /// </summary>
        private static void ThreadFuncs(object obj)
        {
            try
            {
                XCurvesFlicker xCurvesFlicker = obj as XCurvesFlicker;
                while (!xCurvesFlicker.IsThreadComplete)
                {
                    xCurvesFlicker.MyFlickerFunc();
                    System.Threading.Thread.Sleep(xCurvesFlicker.FlickerTime);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Converts each line, bound arc and full circle into client-space shapes and draws them on
        /// the jig form with the pen colour and width. Curves of other types are skipped.
        /// </summary>
        private void MyFlickerFunc()
        {
            if(_thread.IsAlive == false)
            {
                return;
            }
            List<XDrawable2D> xdrawable2Ds = new List<XDrawable2D>();
            foreach (var curve in Curves)
            {
                var curveValue = curve as Line;
                if (curveValue != null)
                {
                    XYZ start = curveValue.GetEndPoint(0);
                    XYZ end = curveValue.GetEndPoint(1);
                    Point pStart = Revit2Client(start);
                    Point pEnd = Revit2Client(end);
                    XLine2D line2D = new XLine2D(pStart, pEnd);
                    xdrawable2Ds.Add(line2D);
                    continue;
                }
                var curveValue1 = curve as Arc;
                if (curveValue1 == null)
                {
                    continue;
                }
                // For a bound arc, the start, end and the point at normalized parameter 0.5 give
                // three client points. The middle point fixes which way the arc bulges.
                if (curveValue1.IsBound == true)
                {
                    XYZ start = curveValue1.GetEndPoint(0);
                    XYZ end = curveValue1.GetEndPoint(1);
                    XYZ middle = curveValue1.Evaluate(0.5, true);
                    Point pStart = Revit2Client(start);
                    Point pEnd = Revit2Client(end);
                    Point pMiddle = Revit2Client(middle);
                    XArc2D arc2D = new XArc2D(pStart, pEnd, pMiddle);
                    xdrawable2Ds.Add(arc2D);
                }
                else
                {
                    // For an unbound arc (full circle), a point one radius along the view's right
                    // direction lies in the view plane. Its client distance from the center is
                    // therefore the on-screen radius at the current zoom.
                    XYZ c = curveValue1.Center;
                    XYZ aPoint = c + UiDoc.ActiveView.RightDirection * curveValue1.Radius;
                    Point pCenter = Revit2Client(c);
                    Point pAPoint = Revit2Client(aPoint);
                    int r = XDrawable2D.GetDistance(pAPoint, pCenter);
                    XCircle2D circle2D = new XCircle2D(pCenter, r);
                    xdrawable2Ds.Add(circle2D);
                }
            }
            // The Graphics and Pen are created and disposed on every pass. Nothing is erased here;
            // each pass paints over the form again.
            using (Graphics g = CreateJigFormGraphics())
            using (Pen pen = new Pen(_penColor, _penWidth))
            {
                XGraphics xGraphics = new XGraphics(g, pen);
                foreach (var item in xdrawable2Ds)
                {
                    item.Draw(xGraphics);
                }
            }
        }
        #endregion
        #region 用户方法
        /// <summary>
        /// Blocks in PickPoint while the thread draws, and discards the picked point. Returns
        /// eRtCancel when PickPoint throws, for example on Esc, and eRtOk otherwise. The finally
        /// block stops the flicker loop before either result is returned.
        /// </summary>
        public XUiJigBase.EJigResult DoJig()
        {
            try
            {
                JustForFlicker();
                var v1 = UiDoc.Selection.PickPoint(StringsTools.GetRevitString(@"pVe4IIblfw+NBsyUQk7vMXlxuCfseuYsvDJZFlLrFyZDRQsy/ZinQ4uH48xor7Z1pw=="));
            }
            catch
            {
                return XUiJigBase.EJigResult.eRtCancel;
            }
            finally
            {
                IsThreadComplete = true;
            }
            return XUiJigBase.EJigResult.eRtOk;
        }
        #endregion
        #region 用户属性
        public List<Curve> Curves
        {
            get
            {
                return _curves;
            }
        }

        /// <summary>
        /// Read by the flicker thread and written by the calling thread; setting it true ends the
        /// loop.
        /// </summary>
        public bool IsThreadComplete { get; set; }
        #endregion
        #region 私有变量
        List<Curve> _curves;
        Thread _thread;
        Color _penColor;
        int _penWidth;
        #endregion
    }
}
