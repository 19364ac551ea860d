/*
 * Reads and writes HVAC duct and pipe layout preferences as text nodes in an XML settings store.
 * The nodes fall into four sections: pipe arrangement levels, sector layout angles, duct
 * connection fitting styles and pipe connection options. Every getter passes the held document
 * doc, a section identifier and a fixed node name to XMLOperating.GetNodeText and returns the text
 * as is. Every writer passes curfilePath instead, with the same section and node name, to
 * XMLOperating.EditNodeText. The bulk getters return dictionaries keyed by node name, so a caller
 * can change values and hand the same dictionary to the matching bulk writer; no value is parsed
 * or checked here.
 */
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
        /// Returns eight entries, each key equal to the node name it was read from, which is what
        /// lets the result be passed straight to WritePipeArrangementSetting. The key set is fixed
        /// by this initializer, and since every key is a distinct literal the initializer never
        /// throws for a duplicate.
        /// </summary>
        public Dictionary<string, string> GetPipeArrangementSetting()
        {
            // Every value is read from the document held in doc, while the write methods
            // edit curfilePath, so a value written here is only returned by a later read if both
            // fields refer to the same document.
            return new Dictionary<string, string>() 
            {
                {"RectangleDuctLev",XMLOperating.GetNodeText(doc,PipeArrangement,"RectangleDuctLev")},
                {"RoundDuctLev",XMLOperating.GetNodeText(doc,PipeArrangement,"RoundDuctLev")},
                {"FlexDuctLev",XMLOperating.GetNodeText(doc,PipeArrangement,"FlexDuctLev")},

                {"ITIsPerpect",XMLOperating.GetNodeText(doc,PipeArrangement,"ITIsPerpect")},
                {"ITRectangleDuctLev",XMLOperating.GetNodeText(doc,PipeArrangement,"ITRectangleDuctLev")},
                {"ITRoundDuctLev",XMLOperating.GetNodeText(doc,PipeArrangement,"ITRoundDuctLev")},
                {"ITFlexDuctLev",XMLOperating.GetNodeText(doc,PipeArrangement,"ITFlexDuctLev")},
                {"DuctOffset",XMLOperating.GetNodeText(doc,PipeArrangement,"DuctOffset")}
            };
        }

        /// <summary>
        /// Each key is used as a node name under the pipe arrangement section and its value as that
        /// node's text, with one EditNodeText call per entry in the dictionary's enumeration order.
        /// Keys are not limited to the eight the getter returns, so any key is passed through. An
        /// empty dictionary writes nothing, and a null one throws NullReferenceException as soon as
        /// foreach starts.
        /// </summary>
        public void WritePipeArrangementSetting(Dictionary<string,string> dicPipeSetting)
        {
            foreach (KeyValuePair<string,string> kv in dicPipeSetting)
            {
                XMLOperating.EditNodeText(curfilePath, PipeArrangement, kv.Key, kv.Value);
            }
        }

        #endregion

        #region 扇形布置设置

        /// <summary>
        /// Returns seventeen entries: two fan entries followed by begin, branch and end angle
        /// groups for the supply, air out, inhale, fresh air, FCU back and VRF back cases. Keys
        /// match the node names exactly, spellings included, so the dictionary round-trips through
        /// WriteSectorLaySetting without renaming.
        /// </summary>
        public Dictionary<string, string> GetSectorLaySetting()
        {
            return new Dictionary<string, string>()
            { 
                {"SupFans",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"SupFans")},
                {"InhaleFans",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"InhaleFans")},
                
                {"SupFlexTubeBenginAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"SupFlexTubeBenginAngle")},
                {"SupFlexTubeEndAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"SupFlexTubeEndAngle")},
                {"AirOutFlexTubeBenginAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"AirOutFlexTubeBenginAngle")},
                {"AirOutBranchAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"AirOutBranchAngle")},
                {"AirOutFlexTubeEndAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"AirOutFlexTubeEndAngle")},

                {"InhaleBranchAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"InhaleBranchAngle")},
                {"FreshAirFlexTubeBenginAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"FreshAirFlexTubeBenginAngle")},
                {"FreshAirBranchAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"FreshAirBranchAngle")},
                {"FreshAirFlexTubeEndAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"FreshAirFlexTubeEndAngle")},

                {"FCUBackFlexTubeBenginAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"FCUBackFlexTubeBenginAngle")},
                {"FCUBackBranchAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"FCUBackBranchAngle")},
                {"FCUBackFlexTubeEndAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"FCUBackFlexTubeEndAngle")},

                {"VRFBackFlexTubeBenginAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"VRFBackFlexTubeBenginAngle")},
                {"VRFBackBranchAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"VRFBackBranchAngle")},
                {"VRFBackFlexTubeEndAngle",XMLOperating.GetNodeText(doc,SectorLayoutSetting,"VRFBackFlexTubeEndAngle")}
            };
        }

        /// <summary>
        /// Follows the same pattern against the sector layout section. Because only the entries
        /// present are passed to EditNodeText, a dictionary holding a single angle sends only that
        /// node to the store.
        /// </summary>
        public void WriteSectorLaySetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (KeyValuePair<string, string> kv in dicLaySetting)
            {
                XMLOperating.EditNodeText(curfilePath, SectorLayoutSetting, kv.Key, kv.Value);
            }
        }

        #endregion

        #region 管道连接设置

        /// <summary>
        /// The duct connection getters and writers below come in pairs that share one literal node
        /// name under DuctConnectSetting. When adding a pair, copy the literal into both methods,
        /// because the method name does not always match the node name.
        /// </summary>
        public string GetDuctConnRoundTeeStyle()
        {
            return XMLOperating.GetNodeText(doc,DuctConnectSetting,"RoundTeeStyle");
        }

        public void WriteDuctConnRoundTeeStyle(string teeStyle)
        {
            // The style string is stored exactly as given; nothing here checks it against a set of
            // known style values.
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "RoundTeeStyle", teeStyle);
        }
        
        public string GetDuctConnElbowStyle()
        {
            return XMLOperating.GetNodeText(doc,DuctConnectSetting,"ElbowStyle");
        }

        public void WriteDuctConnElbowStyle(string elbowStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "ElbowStyle", elbowStyle);
        }

        public string GetDuctConnRoundElbowStyle()
        {
            return XMLOperating.GetNodeText(doc,DuctConnectSetting,"RoundElbowStyle");
        }

        public void WriteDuctConnRoundElbowStyle(string elbowStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "RoundElbowStyle", elbowStyle);
        }

        public string GetDuctConnCrossStyle()
        {
            return XMLOperating.GetNodeText(doc,DuctConnectSetting,"CrossStyle");
        }

        public void WriteDuctConnCrossStyle(string crossStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "CrossStyle", crossStyle);
        }

        public string GetDuctConnRoundCrossStyle()
        {
            return XMLOperating.GetNodeText(doc,DuctConnectSetting,"RoundCrossStyle");
        }

        public void WriteDuctConnRoundCrossStyle(string crossStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "RoundCrossStyle", crossStyle);
        }

        public string GetDuctConnReduceStyle()
        {
            return XMLOperating.GetNodeText(doc,DuctConnectSetting,"ReduceStyle");
        }

        public void WriteDuctConnReduceStyle(string reduceStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "ReduceStyle", reduceStyle);
        }

        public string GetDuctConnRoundStyle()
        {
            return XMLOperating.GetNodeText(doc, DuctConnectSetting, "RoundStyle");
        }

        public void WriteDuctConnRoundStyle(string roundStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "RoundStyle", roundStyle);
        }

        public string GetDuctConnLateralStyle()
        {
            return XMLOperating.GetNodeText(doc, DuctConnectSetting, "LateralStyle");
        }

        public void WriteDuctConnLateralStyle(string lateralStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "LateralStyle", lateralStyle);
        }

        /// <summary>
        /// Shape style is read from the same duct connection section as the fitting styles rather
        /// than from a section of its own.
        /// </summary>
        public string GetDuctShapeStyle()
        {
            return XMLOperating.GetNodeText(doc, DuctConnectSetting, "ShapeStyle");
        }

        public void WriteDuctShapeStyle(string shapeStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "ShapeStyle", shapeStyle);
        }

        /// <summary>
        /// Reads the node named isrevit and returns its stored text without converting it to a
        /// boolean, so callers compare strings.
        /// </summary>
        public string GetRevitPeizhi()
        {
            return XMLOperating.GetNodeText(doc, DuctConnectSetting, "isrevit");
        }

        public void WriteRevitPeizhi(string isrevit)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "isrevit", isrevit);
        }
        public string GetDuctConnBackStyle()
        {
            return XMLOperating.GetNodeText(doc, DuctConnectSetting, "BackStyle");
        }

        public void WriteDuctConnBackStyle(string backStyle)
        {
            XMLOperating.EditNodeText(curfilePath, DuctConnectSetting, "BackStyle", backStyle);
        }

        #endregion 

        #region 水管连接设置

        /// <summary>
        /// The pipe connection style lives under the node name LineDirec. WritePipeConnStyle uses
        /// the same literal, which is what makes a written value readable here.
        /// </summary>
        public string GetPipeConnStyle()
        {
            return XMLOperating.GetNodeText(doc, PipeConnSetting, "LineDirec");
        }

        public void WritePipeConnStyle(string connStyle)
        {
            XMLOperating.EditNodeText(curfilePath, PipeConnSetting, "LineDirec", connStyle);
        }

        /// <summary>
        /// This getter and the two after it read the sibling nodes HRConnTee, HRConnAlign and
        /// HRpipedia from the pipe connection section, each through its own GetNodeText call on
        /// doc.
        /// </summary>
        public string GetHConnRPipeTee()
        {
            return XMLOperating.GetNodeText(doc, PipeConnSetting, "HRConnTee");
        }

        public string GetHConnRPipeAlign()
        {
            return XMLOperating.GetNodeText(doc, PipeConnSetting, "HRConnAlign");
        }

        public string GetHConnRPipeDiameter()
        {
            return XMLOperating.GetNodeText(doc, PipeConnSetting, "HRpipedia");
        }

        /// <summary>
        /// The alignment and diameter values are written in HVACUserSetting.PipeAlignmentAndWaterCalculations.cs.
        /// </summary>
        public void WriteHConnRPipeTee(string connStyle)
        {
            XMLOperating.EditNodeText(curfilePath, PipeConnSetting, "HRConnTee", connStyle);
        }

        #endregion

        #endregion 
    }
}
