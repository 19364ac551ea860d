using System;
using System.Windows;

namespace ZalreNor.HYElement
{
    /// <summary>
    /// 适用于专用独立建模功能或与HYEleData类似的功能合作使用
    /// </summary>
    public abstract class HYCoreElement
    {
        /// <summary>
        /// 自定义的对象数据：Tag 上贴的标签 （切片说明、索引号等）
        /// </summary>
        private Object _ObjTag;

        /// <summary>
        /// 获取和设置标签(Tag)
        /// </summary>
        public Object Tag
        {
            get
            {
                return this._ObjTag;
            }
            set
            {
                this._ObjTag = value;
            }
        }

        /// <summary>
        /// 是否存在标签数据
        /// </summary>
        /// <returns></returns>
        public bool IfHaveTag()
        {
            // Any non-null object counts as a tag, including an empty string.
            return (this.Tag != null);
        }
    }
}
