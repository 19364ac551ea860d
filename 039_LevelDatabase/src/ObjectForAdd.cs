/*
 * Wraps one database object with an Add flag that Import checks before copying it. Each wrapper
 * starts with Add set to true, so the object is copied unless the flag is cleared.
 */
namespace LevelDatabase
{
    /// <summary>
    /// 类型在两个数据库中的信息
    /// </summary>
    public class ObjectForAdd
    {
        private DbObject _dbFamily;
        private bool mAdd;
        public DbObject dbObject
        {
            get { return _dbFamily; }
            set { _dbFamily = value; }
        }
        public bool Add
        {
            get { return mAdd; }
            set { mAdd = value; }
        }
        public ObjectForAdd(DbObject obj)
        {
            dbObject = obj;
            Add = true;
        }

        public override string ToString()
        {
            return dbObject.Name;
        }
    }
}
