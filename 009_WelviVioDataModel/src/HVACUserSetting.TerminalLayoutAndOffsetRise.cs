/*
 * Stores and loads the user's HVAC settings for duct terminal layout, rise-and-fall symbols,
 * offset rise and extinguisher layout, one XML section per feature. Each Get method reads every
 * node of its section from the loaded `doc` into a fixed-size string array or a
 * `SystemUpDownSetPara`. Its Write or Set partner sends the same node names back through
 * `XMLOperating.EditNodeText`. A caller that edits a Get result and passes it back must keep the
 * array index order, because each index maps to one node name.
 */
using System.Linq;
using System;
using System.Runtime.CompilerServices;
using WelviVio.LIB;
/// <summary>
/// 设置用户设置项
/// </summary>
namespace WelviVio.DataModel
{
    //暖通专业设置-保留用户设置
    public partial class HVACUserSetting
    {
        //风管尺寸命名矩形
        //0:长度单位保留小数位数 1:风管尺寸单位保留小数位数 2:矩形风管重新命名的格式 3:圆形风管重新命名格式 4:多个矩形重新命名格式
        //5:标准尺寸名称1 6:标准尺寸名称2 7:码值1 8:码值2
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteTerminalLayRectText(string[] texts)
        {
            // Shorter arrays are ignored and nothing is written, so 8 entries change no node.
            // Entries past index 8 are also ignored, so a 10-element array writes only its first
            // nine.
            if (texts.Count() >= 9)
            {
                // All nine nodes live under the `TerminalLayRectText` section. Here the index
                // decides the node: `texts[0]` always goes to `Length_xsw`, whatever the caller
                // meant by it.
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "Length_xsw", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "Size_xsw", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "TraditionRect", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "TraditionRound", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "TraditionSeparate", texts[4]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "CodeName1", texts[5]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "CodeName2", texts[6]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "CodeValue1", texts[7]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayRectText", "CodeValue2", texts[8]);
            }
        }

        /// <summary>
        /// `NoInlining` keeps this and each other accessor a separate method at run time, so each
        /// one shows as its own frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public string[] GetTerminalLayLineText()
        {
            // Every slot is overwritten by a `GetNodeText` result below, so callers see those
            // results, not these empty strings. The length of 5 matches the minimum
            // `WriteTerminalLayLineText` accepts, so this array can be edited and passed straight
            // back.
            string[] texts = new string[5] { "", "", "", "", "" };
            // Reads go through doc while writes go through curfilePath, so a value only
            // comes back here if both refer to the same settings file.
            texts[0] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.TerminalLayLineText", "Length_xsw");
            // The node order here, `Length_xsw`, `Size_xsw`, `TraditionRound`, `TemplateMC`,
            // `TemplatePosition`, is the same as in `WriteTerminalLayLineText`. Index 2 therefore
            // round-trips through `TraditionRound` in both directions.
            texts[1] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.TerminalLayLineText", "Size_xsw");
            texts[2] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.TerminalLayLineText", "TraditionRound");
            texts[3] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.TerminalLayLineText", "TemplateMC");
            texts[4] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.TerminalLayLineText", "TemplatePosition");
            return texts;
        }
        //0:长度单位保留小数位数 1:风管规格单位保留小数位数 2:样板模板保存名称 3:风管风口模板样式 4:风管风口放置位置
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteTerminalLayLineText(string[] texts)
        {
            // Needs at least five entries. A four-element array writes nothing, and entries past
            // index 4 are dropped.
            if (texts.Count() >= 5)
            {
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayLineText", "Length_xsw", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayLineText", "Size_xsw", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayLineText", "TraditionRound", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayLineText", "TemplateMC", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayLineText", "TemplatePosition", texts[4]);
            }
        }
        //风管放置风口模板布置样式
        [MethodImpl(MethodImplOptions.NoInlining)]
		public string GetTerminalLayText()
        {
            // This `TemplateMC` sits under `TerminalLayText`, not under `TerminalLayLineText`. It
            // is a separate value from `texts[3]` of `GetTerminalLayLineText` even though the node
            // names match.
            return XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.TerminalLayText", "TemplateMC");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteTerminalLayText(string text)
        {
            // Only this one node is written, and the text is passed on unchanged.
            XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.TerminalLayText", "TemplateMC", text);
        }
		/// <summary>
		//升降符号设置
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public SystemUpDownSetPara GetSystemUpDownPara()
        {
            // `int.Parse` and `double.Parse` throw if a node's text is not a number in the current
            // culture. A stored "1.5" under a culture that uses a comma decimal separator fails,
            // and no default value is used.
            return new SystemUpDownSetPara()
            {
                Style = int.Parse(XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.SystemUpDownSet", "Style")),
                UpTo = double.Parse(XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.SystemUpDownSet", "UpTo")),
                UpBy = double.Parse(XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.SystemUpDownSet", "UpBy"))
            };
        }
        /// <summary>
        /// The values are written with `ToString()` in the current culture, which is the same
        /// culture `GetSystemUpDownPara` parses with. For example, UpTo 2.5 is stored as "2,5"
        /// under a comma-decimal culture and read back as 2.5 only under such a culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void SetSystemUpDownPara(SystemUpDownSetPara sysup)
        {
            // `sysup` is dereferenced directly, so passing null throws before any node is written.
            XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.SystemUpDownSet", "Style", sysup.Style.ToString());
            XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.SystemUpDownSet", "UpTo", sysup.UpTo.ToString());
            XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.SystemUpDownSet", "UpBy", sysup.UpBy.ToString());
        }
		/// <summary>
		//偏移升降
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public string[] GetpianyishengjiangText()
        {
            // Twelve slots, one per node of the `pianyishengjiangText` section. The order here
            // must match `WritepianyishengjiangText`, where `texts[8]` goes back to
            // `wuxiyasuan_iscm`.
            string[] texts = new string[12] { "", "", "", "", "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "length_soft");//设置长度单位保留小数位数
            texts[1] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "features_soft");//设置特征单位保留小数位数
            // Indices 2 to 7 hold the placement style and the two template and rise groups. Each
            // value is kept as raw text, and no number is parsed here.
            texts[2] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "PlaceStyle");
            texts[3] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "YL_OneText");
            texts[4] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "UpDown_OneText");
            texts[5] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "YL_TwoText");
            texts[6] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "UpDown_TwoText");
            texts[7] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "YLTwoTable");
            texts[8] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "wuxiyasuan_iscm");
            texts[9] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "YLStandardName");
            texts[10] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "CommonNameValue");
            texts[11] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.pianyishengjiangText", "StandardLength");
            return texts;
        }
        //长度单位保留小数位数/特征单位保留小数位数/放置位置样式/第一组样板名称/第一组升降大小/第二组样板名称/第二组升降大小/三个样板统一设置表
        //无缝标准化/通用管道系统名称/代号特征/标准长度
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void WritepianyishengjiangText(string[] texts)
        {
            // Writes happen only with 12 or more entries. An 11-element array, such as one built
            // for the extinguisher section, changes nothing here.
            if (texts.Count() >= 12)
            {
                // Each `EditNodeText` call is separate and none of them is wrapped in a try block.
                // An exception from one call stops the remaining nodes from being written in this
                // method.
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "length_soft", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "features_soft", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "PlaceStyle", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "YL_OneText", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "UpDown_OneText", texts[4]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "YL_TwoText", texts[5]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "UpDown_TwoText", texts[6]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "YLTwoTable", texts[7]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "wuxiyasuan_iscm", texts[8]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "YLStandardName", texts[9]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "CommonNameValue", texts[10]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.pianyishengjiangText", "StandardLength", texts[11]);
            }
        }
		/// <summary>
		//布置灭火器
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public string[] GetLayExtinguisherText()
        {
            // Eleven slots, matching the 11-entry minimum of `WriteLayExtinguisherText`. Indices 6
            // to 10 all come from nodes whose names start with `Components_xiafang`.
            string[] texts = new string[11] { "", "", "", "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "length_xiafang");
            texts[1] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "external_xiafang");
            texts[2] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "ConstructPressure_xiafang");
            texts[3] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "b_wendu_xiafang");
            texts[4] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "STpiaoyi_xiafang");
            // `Buidling_Pressure` is looked up by exactly this spelling, and the write at index 5
            // uses the same spelling. Renaming it on one side only would break the round trip.
            texts[5] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "Buidling_Pressure");
            texts[6] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang");
            texts[7] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_MC");
            texts[8] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_LXPC");
            texts[9] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_z");
            texts[10] = XMLOperating.GetNodeText(doc, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_y");
            return texts;
        }
        //长度单位设置保留小数位数/风口连管长度/1#楼焊接钢管的建筑层数小于3层时的工作压力/1#楼焊接钢管建筑层数大于3层时的工作压力
        //排烟风机不容许运转的最高温度/排烟阀选用型号/最适宜的管径/公称直径/风管水平高度/风管垂直高度/风管立面高度
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteLayExtinguisherText(string[] texts)
        {
            // With fewer than 11 entries the whole section is left as it is, and extra entries
            // beyond index 10 are ignored.
            if (texts.Count() >= 11)
            {
                // The text is written as given, with no number check. A non-numeric value stored
                // here is only caught by whatever code later parses it.
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "length_xiafang", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "external_xiafang", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "ConstructPressure_xiafang", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "b_wendu_xiafang", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "STpiaoyi_xiafang", texts[4]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "Buidling_Pressure", texts[5]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang", texts[6]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_MC", texts[7]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_LXPC", texts[8]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_z", texts[9]);
                XMLOperating.EditNodeText(curfilePath, "WelviVio.DataManagePro.LayExtinguisherText", "Components_xiafang_y", texts[10]);
            }
        }
    }
}
