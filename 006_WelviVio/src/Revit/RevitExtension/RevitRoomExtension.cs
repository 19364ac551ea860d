/*
 * Extension that finds a room's Level by looking up its LevelId through
 * RevitDocumentExtension.GetElementById. The result is null whenever the element found is not a
 * Level.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitRoomExtension
    {
        /// <summary>
        /// 获取房间所在的标高
        /// Return the level associated with a room.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Level GetLevel(this Room revitRoom)
        {
            return RevitDocumentExtension.GetElementById(revitRoom.Document, revitRoom.LevelId) as Level;
        }
    }
}
