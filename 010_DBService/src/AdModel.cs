/*
 * Holds one node of the directory tree built by ActiveDirectoryHelper: its id, display name, type
 * code, parent id and a password value. The constructor only copies its five arguments into the
 * properties, and every call in ActiveDirectoryHelper passes an empty password.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.DirectoryServices;

namespace DBService
{
    public class AdModel
    {
        string _id;
        /// <summary>
        /// 对象Id
        /// </summary>
        public string Id { get { return _id; } set { _id = value; } }
        string _name;
        /// <summary>
        /// 对象显示名称
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }
        int _typeId;
        /// <summary>
        /// 1为org对象，2为inetOrgPerson对象
        /// </summary>
        public int TypeId { get { return _typeId; } set { _typeId = value; } }
        /// <summary>
        /// The root unit added by GetTreeList has an empty ParentId, which is how the top of the
        /// tree can be recognised.
        /// </summary>
        string _parentId;
        /// <summary>
        /// 父对象Id
        /// </summary>
        public string ParentId { get { return _parentId; } set { _parentId = value; } }
        string _pwd;
        /// <summary>
        /// 对象密码，这里没用上
        /// </summary>
        public string Password { get { return _pwd; } set { _pwd = value; } }
        public AdModel(string id,string name,int typeId,string parentId,string pwd)
        {
            Id = id;
            Name = name;
            TypeId = typeId;
            ParentId = parentId;
            Password = pwd;
        }
    }
}
