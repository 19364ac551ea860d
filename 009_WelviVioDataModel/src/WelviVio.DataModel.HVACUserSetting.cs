/*
 * Writes ten default settings values and reads and writes the pipe-break parameters as XML node
 * texts through the XMLOperating helpers. Writes go to the file at the class's curfilePath, while
 * ReadBreakPipeData reads from its doc member. Values round-trip as strings, except BreakType,
 * which is written with ToString and parsed back as an integer.
 */
using System;
using System.Linq;
using System.Text;
using WelviVio.LIB;
using WelviVio.Revit;
using Autodesk.Revit.DB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// 写入暖通设备默认设置数据
        /// </summary>
        public void WriteWarmPipeSettingInfo(string[] settings)
        {
            // Exactly ten values are required, matched by position: index 0 goes to
            // WarmPipeless_Type and so on through index 9 to WarmPipeless_SlopeDirection, in the
            // order below. Any other count writes nothing and reports no error.
            if (settings.Count() == 10)
            {
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Type, settings[0]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Size, settings[1]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Lining, settings[2]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Thick, settings[3]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Insulation, settings[4]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Textured, settings[5]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Shade, settings[6]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Cladding, settings[7]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_Slope, settings[8]);
                XMLOperating.EditNodeText(curfilePath, HVACConfigFileModel.RootNodeName, HVACConfigFileModel.WarmPipeless_SlopeDirection, settings[9]);
            }
        }

        /// <summary>
        /// 管线打断间距读取
        /// </summary>
        /// <returns></returns>
        public LIB.BreakPipePara ReadBreakPipeData()
        {
            // Starts from the defaults of a new BreakPipePara; each stored value below replaces a
            // default only when it passes its check.
            LIB.BreakPipePara para = new LIB.BreakPipePara();
            int type = XMLOperating.GetNodeText(doc, HVACPipeManageFileModel.PipeBreakRootName, HVACPipeManageFileModel.BreakPipeFlag).ToInt(0);
            // Only 0, 1 or 2 are accepted; a stored 5 or -1 leaves BreakType at its default.
            if (type> -1 && type < 3)
            {
                para.BreakType = type;
            }
            string onePtBreakGap = XMLOperating.GetNodeText(doc, HVACPipeManageFileModel.PipeBreakRootName, HVACPipeManageFileModel.OnePtBreakGap);
            // A missing or empty gap text keeps the default gap instead of blanking it; the same
            // rule applies to the multi-point gap below.
            if (onePtBreakGap != null && !onePtBreakGap.IsEmpty())
            {
                para.OnePtBreakGap = onePtBreakGap;
            }
            string morePtBreakGap = XMLOperating.GetNodeText(doc, HVACPipeManageFileModel.PipeBreakRootName, HVACPipeManageFileModel.MorePtBreakGap);
            if (morePtBreakGap != null && !morePtBreakGap.IsEmpty())
            {
                para.MorePtBreakGap = morePtBreakGap;
            }
            return para;
        }

        /// <summary>
        /// 写入管线打断信息
        /// </summary>
        /// <param name="para"></param>
        public void WriteBreakPipeData(LIB.BreakPipePara para)
        { 
            // BreakType is stored as its decimal text, the form ReadBreakPipeData parses back. The
            // gaps are written as given, without the range or emptiness checks the reader applies.
            XMLOperating.EditNodeText(curfilePath, HVACPipeManageFileModel.PipeBreakRootName, HVACPipeManageFileModel.BreakPipeFlag, para.BreakType.ToString());
            XMLOperating.EditNodeText(curfilePath, HVACPipeManageFileModel.PipeBreakRootName, HVACPipeManageFileModel.OnePtBreakGap, para.OnePtBreakGap);
            XMLOperating.EditNodeText(curfilePath, HVACPipeManageFileModel.PipeBreakRootName, HVACPipeManageFileModel.MorePtBreakGap, para.MorePtBreakGap);
        }

    }
}
