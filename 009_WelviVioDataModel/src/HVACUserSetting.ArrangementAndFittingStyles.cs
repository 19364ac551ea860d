using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        #region 功能入口

        #region 排布系统设置

        /// <summary>
        /// Returns the duct layout levels, the IT-prefixed variants and the duct offset as raw
        /// strings keyed by their element names under PipeArrangement; callers parse them.
        /// </summary>
        public Dictionary<string, string> GetPipeArrangementSetting()
        {
            // Every value is read from the document held in FJXpbkiM0N, while the write methods
            // edit oKOpYd6NuP, so a value written here is only returned by a later read if both
            // fields refer to the same document.
            return new Dictionary<string, string>() 
            {
                {"RectangleDuctLev",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"RectangleDuctLev")},
                {"RoundDuctLev",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"RoundDuctLev")},
                {"FlexDuctLev",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"FlexDuctLev")},

                {"ITIsPerpect",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"ITIsPerpect")},
                {"ITRectangleDuctLev",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"ITRectangleDuctLev")},
                {"ITRoundDuctLev",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"ITRoundDuctLev")},
                {"ITFlexDuctLev",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"ITFlexDuctLev")},
                {"DuctOffset",XMLOperating.GetNodeText(FJXpbkiM0N,PipeArrangement,"DuctOffset")}
            };
        }

        /// <summary>
        /// Writes only the keys the caller supplies; settings absent from the dictionary keep their
        /// stored text, and an empty dictionary changes nothing.
        /// </summary>
        public void WritePipeArrangementSetting(Dictionary<string,string> dicPipeSetting)
        {
            // Each key becomes an element name under PipeArrangement, so a key that differs from
            // the reading names only in case or spelling is written to a node the get method never
            // reads.
            foreach (KeyValuePair<string,string> kv in dicPipeSetting)
            {
                XMLOperating.EditNodeText(oKOpYd6NuP, PipeArrangement, kv.Key, kv.Value);
            }
        }

        #endregion

        #region 扇形布置设置

        /// <summary>
        /// Returns the fan counts and the begin, branch and end angles for supply, outlet, fresh
        /// air, FCU return and VRF return as raw strings under SectorLayoutSetting.
        /// </summary>
        public Dictionary<string, string> GetSectorLaySetting()
        {
            // The element names are spelled "Bengin" in the document, so the keys must keep that
            // spelling to match the stored nodes and the write method.
            return new Dictionary<string, string>()
            { 
                {"SupFans",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"SupFans")},
                {"InhaleFans",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"InhaleFans")},
                
                {"SupFlexTubeBenginAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"SupFlexTubeBenginAngle")},
                {"SupFlexTubeEndAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"SupFlexTubeEndAngle")},
                {"AirOutFlexTubeBenginAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"AirOutFlexTubeBenginAngle")},
                {"AirOutBranchAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"AirOutBranchAngle")},
                {"AirOutFlexTubeEndAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"AirOutFlexTubeEndAngle")},

                {"InhaleBranchAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"InhaleBranchAngle")},
                {"FreshAirFlexTubeBenginAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"FreshAirFlexTubeBenginAngle")},
                {"FreshAirBranchAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"FreshAirBranchAngle")},
                {"FreshAirFlexTubeEndAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"FreshAirFlexTubeEndAngle")},

                {"FCUBackFlexTubeBenginAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"FCUBackFlexTubeBenginAngle")},
                {"FCUBackBranchAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"FCUBackBranchAngle")},
                {"FCUBackFlexTubeEndAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"FCUBackFlexTubeEndAngle")},

                {"VRFBackFlexTubeBenginAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"VRFBackFlexTubeBenginAngle")},
                {"VRFBackBranchAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"VRFBackBranchAngle")},
                {"VRFBackFlexTubeEndAngle",XMLOperating.GetNodeText(FJXpbkiM0N,SectorLayoutSetting,"VRFBackFlexTubeEndAngle")}
            };
        }

        /// <summary>
        /// Only the supplied keys are updated, so a partial dictionary leaves the other angles
        /// unchanged.
        /// </summary>
        public void WriteSectorLaySetting(Dictionary<string, string> dicLaySetting)
        {
            // Writes entries in the dictionary's own order, one element edit per entry, with no
            // check that the angle text is numeric.
            foreach (KeyValuePair<string, string> kv in dicLaySetting)
            {
                XMLOperating.EditNodeText(oKOpYd6NuP, SectorLayoutSetting, kv.Key, kv.Value);
            }
        }

        #endregion

        #region 管道连接设置

        /// <summary>
        /// Each duct connection style is a single text element under DuctConnectSetting, read and
        /// written by its own pair of methods with the same element name.
        /// </summary>
        public string GetDuctConnRoundTeeStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N,DuctConnectSetting,"RoundTeeStyle");
        }

        public void WriteDuctConnRoundTeeStyle(string teeStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "RoundTeeStyle", teeStyle);
        }
        
        public string GetDuctConnElbowStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N,DuctConnectSetting,"ElbowStyle");
        }

        public void WriteDuctConnElbowStyle(string elbowStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "ElbowStyle", elbowStyle);
        }

        public string GetDuctConnRoundElbowStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N,DuctConnectSetting,"RoundElbowStyle");
        }

        public void WriteDuctConnRoundElbowStyle(string elbowStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "RoundElbowStyle", elbowStyle);
        }

        public string GetDuctConnCrossStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N,DuctConnectSetting,"CrossStyle");
        }

        public void WriteDuctConnCrossStyle(string crossStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "CrossStyle", crossStyle);
        }

        public string GetDuctConnRoundCrossStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N,DuctConnectSetting,"RoundCrossStyle");
        }

        public void WriteDuctConnRoundCrossStyle(string crossStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "RoundCrossStyle", crossStyle);
        }

        public string GetDuctConnReduceStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N,DuctConnectSetting,"ReduceStyle");
        }

        public void WriteDuctConnReduceStyle(string reduceStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "ReduceStyle", reduceStyle);
        }

        public string GetDuctConnRoundStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, DuctConnectSetting, "RoundStyle");
        }

        public void WriteDuctConnRoundStyle(string roundStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "RoundStyle", roundStyle);
        }

        public string GetDuctConnLateralStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, DuctConnectSetting, "LateralStyle");
        }

        public void WriteDuctConnLateralStyle(string lateralStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "LateralStyle", lateralStyle);
        }

        public string GetDuctShapeStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, DuctConnectSetting, "ShapeStyle");
        }

        public void WriteDuctShapeStyle(string shapeStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "ShapeStyle", shapeStyle);
        }

        /// <summary>
        /// Reads the "isrevit" element under DuctConnectSetting, which is stored in the same
        /// section as the fitting styles.
        /// </summary>
        public string GetRevitPeizhi()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, DuctConnectSetting, "isrevit");
        }

        public void WriteRevitPeizhi(string isrevit)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "isrevit", isrevit);
        }
        public string GetDuctConnBackStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, DuctConnectSetting, "BackStyle");
        }

        public void WriteDuctConnBackStyle(string backStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, DuctConnectSetting, "BackStyle", backStyle);
        }

        #endregion 

        #region 水管连接设置

        /// <summary>
        /// The water pipe connection style is stored under the element name "LineDirec", not a name
        /// ending in Style, so the XML document must use that name.
        /// </summary>
        public string GetPipeConnStyle()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, PipeConnSetting, "LineDirec");
        }

        public void WritePipeConnStyle(string connStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, PipeConnSetting, "LineDirec", connStyle);
        }

        /// <summary>
        /// The tee, alignment and diameter values share the PipeConnSetting section under the
        /// "HR"-prefixed element names.
        /// </summary>
        public string GetHConnRPipeTee()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, PipeConnSetting, "HRConnTee");
        }

        public string GetHConnRPipeAlign()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, PipeConnSetting, "HRConnAlign");
        }

        public string GetHConnRPipeDiameter()
        {
            return XMLOperating.GetNodeText(FJXpbkiM0N, PipeConnSetting, "HRpipedia");
        }

        /// <summary>
        /// The alignment and diameter values are written in HVACUserSetting.PipeAlignmentAndWaterCalculations.cs.
        /// </summary>
        public void WriteHConnRPipeTee(string connStyle)
        {
            XMLOperating.EditNodeText(oKOpYd6NuP, PipeConnSetting, "HRConnTee", connStyle);
        }

        #endregion

        #endregion 
    }
}
