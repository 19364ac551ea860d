using System;
using System.Drawing;
using System.ComponentModel;

namespace LevelDatabase
{
    /// <summary>
    /// 构建类型
    /// </summary>
    public class DbCategory : Parent
    {
        /// <summary>
        /// 图片
        /// </summary>
        Image image = new Bitmap(200, 200);
        /// <summary>
        /// Starts as a blank 200x200 bitmap, so it is non-null until a caller assigns null. With
        /// null, the table code stores no image bytes.
        /// </summary>
        [Browsable(false)]
        public Image Image { get => image; set => image = value; }
        Guid parentId;
        /// <summary>
        /// 父类
        /// </summary>
        [Browsable(false)]
        public Guid ParentId
        {
            get { return parentId; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parentId"></param>
        public DbCategory(string name, Guid parentId)
        {
            // Each new instance gets a fresh Guid. Rows read from the database replace it through
            // SetId, so equality follows the stored identity.
            mGuid = Guid.NewGuid();
            mName = name;
            this.parentId = parentId;
        }

        /// <summary>
        /// 设置父ID
        /// </summary>
        /// <param name="id"></param>
        public void SetParentId(Guid id)
        {
            parentId = id;
        }
        /// <summary>
        /// 设置ID
        /// </summary>
        /// <param name="id"></param>
        public void SetId(Guid id)
        {
            mGuid = id;
        }
    }
}
