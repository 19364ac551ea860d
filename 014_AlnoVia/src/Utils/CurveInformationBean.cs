/*
 * Bundles a Revit curve with the element it was taken from and the linked-model instance that
 * holds that element. All three are fixed by the constructor, and outside code can only read them,
 * because the property setters are private.
 */
using Autodesk.Revit.DB;

namespace AlnoVia.Utils
{
    public class CurveInformationBean
    {
        #region - 字段 -

        /// <summary>
        /// 这是曲线
        /// </summary>
        private Curve _mThisCurve;

        /// <summary>
        /// 这是构件
        /// </summary>
        private Element _mThisElement;

        /// <summary>
        /// 这是导入到当前文档中的RVT文件的对应实例
        /// </summary>
        private RevitLinkInstance _mThisRevitLinkInstance;

        #endregion

        #region - 属性 -

        public Curve ThisCurve
        {
            get { return _mThisCurve; }
            private set { _mThisCurve = value; }
        }

        public Element ThisElement
        {
            get { return _mThisElement; }
            private set { _mThisElement = value; }
        }

        public RevitLinkInstance ThisRevitLinkInstance
        {
            get { return _mThisRevitLinkInstance; }
            private set { _mThisRevitLinkInstance = value; }
        }

        #endregion

        #region - 构造函数 -

        /// <summary>
        /// Only the curve is required. When the element or link instance is omitted, the matching
        /// property reads null, so consumers must check before using either.
        /// </summary>
        public CurveInformationBean(Curve inputCurve, Element inputElement = null,
            RevitLinkInstance inputRevitLinkInstance = null)
        {
            _mThisCurve = inputCurve;
            _mThisElement = inputElement;
            _mThisRevitLinkInstance = inputRevitLinkInstance;
        }

        #endregion
    }
}
