/*
 * Declares an empty utility class whose only member is a parameterless constructor that does
 * nothing.
 */
using DataBase;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 提供系统中使用的工具函数
    /// </summary>
    public class Utils
    {
        public Utils()
        {

        }
    }

}
