/*
 * Declares shared classification types: an enum of MEP element kinds, a struct pairing a duct
 * system type with a pipe system type, and an enum naming sanitary fixture parameters. Every enum
 * member has an explicit integer, so stored values stay fixed if members are reordered.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using ExecuteResult = Autodesk.Revit.UI.Result;
using Autodesk.Revit.Attributes;
namespace WelviVio.Revit
{
    /// <summary>
    /// Values run 0 to 11 without gaps, and Unknown is 5 rather than the last member.
    /// </summary>
    public enum ElementType
    {
        Duct = 0,                     //风管
        Pipe = 1,                     //管路
        FamilyInstance = 2,           //族实例   
        FlexDuct = 3,                 //软风管
        FlexPipe = 4,                 //软管路
        Unknown = 5,                  //未知构件
        Equiment = 6,                 //设备     
        AirTerminal = 7,              //风道末端设备
        Sprinklers = 8,               //喷淋
        Wire = 9,                     //线
        Conduit = 10,                 //线管
        CableTray = 11,               //线槽
    }

    /// <summary>
    /// Holds a Revit duct system type and a pipe system type together; as a struct, both fields are
    /// always present.
    /// </summary>
    public struct HYPipingSystemType
    {
        public DuctSystemType ductSystemType;
        public PipeSystemType pipeSystemType;
    }

    public enum SanitaryPara
    {                             
        SanitaryType = 0,               //洁具类型                                         
        HotPointVector = 1,             //热水管坐标
        ColdPointVector = 2,            //冷水管坐标
        PointOffset = 3,                //洁具与管道距离               
        ColdOffset = 4,                 //冷水管距离 
        HotOffset = 5,                  //热水管距离
        Trap = 6,                       //存水弯选择                         
        DrainEquivalent = 7,            //排水当量
        DrainFlow = 8,                  //排水设计秒流量
        FeedEquivalent = 9,             //用水当量
        FeedFlow = 10,                  //给水设计秒流量
        ColdAngle = 11,                 //冷水角度
        HotAngle = 12,                  //热水角度
        ShortName = 13,                 //符号名称
        fieldNew = 14,                  //原位新建
        TerminalLegendName = 15         //图例名称
    }
}
