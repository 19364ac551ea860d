/*
 * Plain data holders with no behaviour of their own: floor-heating coil settings, radiator
 * connection state, and sanitary fixture marking data. The Description and Category attributes
 * from System.ComponentModel put every coil setting under one shared category, so a property grid
 * can group and label them together.
 */
using System.ComponentModel;

namespace WelviVio.Revit
{
    public class DrawYxFloorPipeData
    {
        /// <summary>
        /// IsDouble is an int with no initializer, so it starts at 0; this class sets no rule for
        /// which values mean single or double line.
        /// </summary>
        [Description("单双线类型")]
        [Category("异形地热盘管数据")]
        public int IsDouble { get; set; }//单双线类型

        [Description("盘管间距")]
        [Category("异形地热盘管数据")]
        public double Dis { get; set; } = 400;//转弯间距

        [Description("离墙间距")]
        [Category("异形地热盘管数据")]
        public double DisToWall { get; set; } = 200;//起点到墙壁距离

        [Description("转角半径")]
        [Category("异形地热盘管数据")]
        public double DisRadius { get; set; } = 180;//转角半径

        [Category("异形地热盘管数据")]
        [Description("管径")]
        public double PipeDN { get; set; } = 20;//管径

        [Category("异形地热盘管数据")]
        [Description("管材")]
        public string PipeMaterial { get; set; } = "PP-R C";//管材

        /// <summary>
        /// InType and OutType have no initializer, so they stay null until assigned.
        /// </summary>
        [Category("异形地热盘管数据")]
        [Description("入水管线形")]
        public Autodesk.Revit.DB.GraphicsStyle InType { get; set; }//输入进水的线型

        [Category("异形地热盘管数据")]
        [Description("出水管线形")]
        public Autodesk.Revit.DB.GraphicsStyle OutType { get; set; }//输入出水的线型
    }

    /// <summary>
    /// Gathers, for one radiator, its connectors, the matching pipe connectors, extension lengths,
    /// points and pipes; ElementId is kept as a plain int.
    /// </summary>
    public class RadiatorConnParam
    {
        public int ElementId { get; set; }
        public Autodesk.Revit.DB.Connector InConnector { get; set; }
        public Autodesk.Revit.DB.Connector OutConnector { get; set; }
        public Autodesk.Revit.DB.Connector InExPipeConn { get; set; }
        public Autodesk.Revit.DB.Connector OutExPipeConn { get; set; }
        public double InExtend { get; set; }
        public double OutExtend { get; set; }
        /// <summary>
        /// Because -1 marks the not-found case, 0 is a real first index.
        /// </summary>
        public int IndexOfPipe { get; set; } = -1;//默认为没有找到
        public int ReDirection { get; set; }
        public Autodesk.Revit.DB.XYZ PntOnPipeIn { get; set; }
        public Autodesk.Revit.DB.XYZ PntOnFaceIn { get; set; }
        public Autodesk.Revit.DB.XYZ PntOnPipeOut { get; set; }
        public Autodesk.Revit.DB.XYZ PntOnFaceOut { get; set; }

        public Autodesk.Revit.DB.Plumbing.Pipe OutPipe { get; set; }
        public Autodesk.Revit.DB.Plumbing.Pipe InPipe { get; set; }

        public double DistanceOfEnd { get; set; }
        public Autodesk.Revit.DB.XYZ FacingOrientation { get; set; }
    }
    /// <summary>
    /// Collects the names, offsets, flows, angles and insertion points for marking one sanitary
    /// fixture; unset members stay null or 0.
    /// </summary>
    public class SetSanitaryData
    {
        public string ShortName { get; set; }//标记注记短族名
        public string SupplyTerminalList { get; set; }//标记关键管件列单个表名

        public string KeyTerminal { get; set; }//标记关键管件名称

        public string TerminalLegendName { get; set; }//标记对应的图例名称

        public string SanitaryType { get; set; }//卫生器具类型
        public double PointOffset { get; set; }//机理点偏差
        public double ColdOffset { get; set; }//落冷水点偏差
        public double HotOffset { get; set; }//落热水点偏差
        public int Trap { get; set; }//存水弯深度
        public double DrainEquivalent { get; set; }//排水及当量
        public double DrainFlow { get; set; }//排水流量
     
        public double FeedEquivalent{get;set;}//给水当量
        public double FeedFlow { get; set; }//给水流量

        public double ColdAngle { get; set; }//冷水角度
        public double HotAngle { get; set; }//热水角度


        /// <summary>
        /// The *PointVector and HotPoint/ColdPoint properties are separate, so setting one pair
        /// does not update the other.
        /// </summary>
        public Autodesk.Revit.DB.XYZ HotPointVector { get; set; }//根据房间计算出的热水标记布置位置的插入点
        public Autodesk.Revit.DB.XYZ ColdPointVector { get; set; }//根据房间计算出的冷水标记布置位置的插入点

        public Autodesk.Revit.DB.XYZ HotPoint { get; set; }//插入热水印记的位置
        public Autodesk.Revit.DB.XYZ ColdPoint { get; set; }//插入冷水印记的位置

    }
}
