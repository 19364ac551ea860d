/*
 * Records one search hit: an element plus, when it comes from a linked document, the link instance
 * it was reached through and any links enclosing that one. The element and link ids are copied
 * into integers at construction, and equality and hashing use only those two ids, so results can
 * be deduplicated in sets or dictionaries. GetTotalTransform combines the link placements into one
 * transform that callers apply to the element's own coordinates.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace VelbeNex.ElementSearchUtility.LinkDocumentSuite
{
    /// <summary>
    /// 链接文档搜索结果基类
    /// </summary>
    public class BaseLinkDocumentResultBean
    {
        #region 类型变量
        /// <summary>
        /// 使用的基本启动器
        /// </summary>
        private Element useElement;

        /// <summary>
        /// 链接对应的启动器
        /// </summary>
        private RevitLinkInstance useLinkInstance;

        /// <summary>
        /// 记录的元素编号（链接文件或者主文档元素编号）
        /// </summary>
        private int elementId;

        /// <summary>
        /// 关联对应链接对象编号
        /// </summary>
        private int linkId;

        /// <summary>
        /// 计算的时候通常存在一个限制关系，链接中查找链接启动器的话，如果在链接链接中的链接器对象则需要记录。
        /// </summary>
        private List<RevitLinkInstance> lstParentLink;
        #endregion

        #region 构造函数
        /// <summary>
        /// 直接创建的元素
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseLinkDocumentResultBean(Element input, RevitLinkInstance inputLink = null, List<RevitLinkInstance> lstParentLinkInstance = null)
        {
            // 初始化
            this.lstParentLink = new List<RevitLinkInstance>();
            // The value -1 marks a missing element or link, so a host document element keeps link
            // id -1.
            this.elementId = -1;
            this.linkId = -1;
            this.UseElement = input;
            this.UseLinkeInstance = inputLink;
            if (null != this.UseElement)
            {
                this.elementId = this.UseElement.Id.IntegerValue;
            }
            if (null != this.UseLinkeInstance)
            {
                this.linkId = this.UseLinkeInstance.Id.IntegerValue;
            }
            // A null parent list leaves the empty list created above in place; a given list is
            // stored by reference, so later changes by the caller show up here.
            if (null == lstParentLinkInstance)
            {
                lstParentLinkInstance = new List<RevitLinkInstance>();
            }
            else
            {
                this.LstParentRevitLinkInstance = lstParentLinkInstance;
            }
        }
        #endregion

        #region Public属性设置区域

        /// <summary>
        /// 记录对应的使用元素
        /// </summary>
        public Element UseElement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return useElement; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { useElement = value; }
        }

        /// <summary>
        /// 链接对应的链接启动器
        /// </summary>
        public RevitLinkInstance UseLinkeInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return useLinkInstance; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { useLinkInstance = value; }
        }

        /// <summary>
        /// 记录的元素编号
        /// </summary>
        public int ElementId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return elementId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { elementId = value; }
        }

        /// <summary>
        /// 标记对象的编号
        /// </summary>
        public int LinkeInstanceId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return linkId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { linkId = value; }
        }

        /// <summary>
        /// 记录上级的链接对象，如果需要的话
        /// </summary>
        public List<RevitLinkInstance> LstParentRevitLinkInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return lstParentLink; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { lstParentLink = value; }
        }

        #endregion

        /// <summary>
        /// 总变换内容
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Transform GetTotalTransform()
        {
            // Starts from identity, so a host element with no links yields identity. With a link
            // instance its placement is taken, then each parent in list order is applied after it,
            // so the list runs from the innermost enclosing link outward. For an element in link B
            // nested in link A, the result is A's transform times B's.
            Transform useTransform = Transform.Identity;
            if (null != this.UseLinkeInstance)
            {
                useTransform = this.UseLinkeInstance.GetTotalTransform();
            }
            foreach (var var in LstParentRevitLinkInstance)
            {
                if (null == useTransform)
                {
                    useTransform = var.GetTotalTransform();
                }
                else
                {
                    // The enclosing link's placement comes after the one it holds.
                    useTransform = var.GetTotalTransform().Multiply(useTransform);
                }

            }
            return useTransform;
        }

        /// <summary>
        /// 等同于的判断方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // Two results match when both element id and link instance id match; element objects
            // and parent links are not compared, so the same element reached through the same
            // instance id counts once.
            if (!(obj is BaseLinkDocumentResultBean))
            {
                return false;
            }
            var useChecker = obj as BaseLinkDocumentResultBean;
            if (useChecker.ElementId == this.ElementId && useChecker.LinkeInstanceId == this.LinkeInstanceId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取hascode
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Overflow is allowed to wrap. Example: element 10 in link 3 gives 3970 ^ 3 = 3969,
            // and a host element 10 with link id -1 gives 3970 ^ -1 = -3971.
            unchecked
            {
                return (this.ElementId * 397) ^ this.LinkeInstanceId;
            }
        }
    }
}
