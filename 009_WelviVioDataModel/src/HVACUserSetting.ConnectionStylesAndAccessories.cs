/*
 * Stores the settings for connections, valve types, accessories and duct connection styles as text
 * in an XML settings store. Every getter reads a child node's text under a named section from the
 * in-memory document `doc`. The matching writer edits the same section and child through
 * `curfilePath`, so each pair round-trips one value by section and node name. `SupplyWaterConn`
 * and `ConnRadiatorSet` are converted to and from typed fields, and they fall back to a fixed
 * default set when any read or conversion throws. Of the single-value getters, only
 * `GetBatchConnTerminalStyle` has a fallback.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// 给水排水 生成楼板排水参数
        /// </summary>
        public void WriteFloorPipeConn(FloorPipeConnParam fpcp)
        {
            // A null `fpcp` throws when its first property is read, before any node is edited.
            // Each distance is stored as the text its `ToString` produces.
            XMLOperating.EditNodeText(this.curfilePath, "FloorPipeConn", "ScDistance", fpcp.ScDistance.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "FloorPipeConn", "FpDistance", fpcp.FpDistance.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "FloorPipeConn", "BtDistance", fpcp.BtDistance.ToString());
        }

        #region （给水排水 3.5.1 生成用户连接管道属性）


        /// <summary>
        /// Reads nine children of `SupplyWaterConnSettings` into a new `SupplyWaterConn`. Four of
        /// them are converted to bool, and the other five stay as raw text.
        /// </summary>
        public SupplyWaterConn GetSupplyWaterConn()
        {
            SupplyWaterConn swc = new SupplyWaterConn();
            // One try covers all nine reads. If any one fails, the catch resets every field and
            // discards the ones already read. For example, a `BIsParallel` text of "1" makes
            // `Convert.ToBoolean` throw `FormatException`.
            try
            {
                // `Convert.ToBoolean` accepts "True" or "False" in any case, which matches what
                // `bool.ToString` writes in `WriteSupplyWaterConn`. A null string gives false
                // rather than an exception.
                swc.ConnStyle = Convert.ToBoolean(XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "ConnStyle"));
                swc.WaterMeter = Convert.ToBoolean(XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "WaterMeter"));
                // The offsets, diameter and angle are copied as text without conversion, so these
                // four reads cannot fail through parsing.
                swc.MainPipeOffset = XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "MainPipeOffset");
                swc.ValveOffset = XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "ValveOffset");
                swc.Diameter = XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "Diameter");
                swc.Angle = XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "Angle");
                swc.BeDraw = Convert.ToBoolean(XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "BeDraw"));
                swc.BLinkBathe = Convert.ToBoolean(XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "BLinkBathe"));
                swc.BIsParallel = Convert.ToBoolean(XMLOperating.GetNodeText(this.doc, "SupplyWaterConnSettings", "BIsParallel"));
            }
            catch (Exception)
            {
                // The defaults are applied as a complete set, so the result is never a mix of
                // stored and default values.
                swc.ConnStyle = true;
                swc.WaterMeter = true;
                swc.MainPipeOffset = "100";
                swc.ValveOffset = "0";
                swc.Diameter = "0.25";
                swc.Angle = "100";
                swc.BeDraw = true;
                swc.BLinkBathe = false;
                swc.BIsParallel = true;
            }
            return swc;
        }

        /// <summary>
        /// Each field goes to its own child node. The write order differs from the read order, but
        /// each call targets a distinct child. The string fields are written unchanged, and the
        /// bools are written as "True" or "False".
        /// </summary>
        public void WriteSupplyWaterConn(SupplyWaterConn swc)
        {
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "ConnStyle", swc.ConnStyle.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "WaterMeter", swc.WaterMeter.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "BeDraw", swc.BeDraw.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "ValveOffset", swc.ValveOffset);
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "MainPipeOffset", swc.MainPipeOffset);
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "Diameter", swc.Diameter);
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "Angle", swc.Angle);
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "BLinkBathe", swc.BLinkBathe.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "SupplyWaterConnSettings", "BIsParallel", swc.BIsParallel.ToString());
        }
        #endregion

        #region （给水排水 包含3.5.1未生成立管连接 生成户用散热器用户设置属性）
        /// <summary>
        /// `ConnStyle`, `ReturnLength` and `SupplyLength` are parsed with `Convert.ToInt32`. For
        /// example, "600" becomes 600, but "600.5" throws `FormatException` and all five fields
        /// revert to the defaults below.
        /// </summary>
        public ConnRadiatorSet GetConnRadiatorSet()
        {
            ConnRadiatorSet crs = new ConnRadiatorSet();
            try
            {
                crs.ConnStyle = Convert.ToInt32(XMLOperating.GetNodeText(this.doc, "ConnRadiatorSet", "ConnStyle"));
                crs.ReturnName = XMLOperating.GetNodeText(this.doc, "ConnRadiatorSet", "ReturnName");
                crs.SupplyName = XMLOperating.GetNodeText(this.doc, "ConnRadiatorSet", "SupplyName");
                crs.ReturnLength = Convert.ToInt32(XMLOperating.GetNodeText(this.doc, "ConnRadiatorSet", "ReturnLength"));
                crs.SupplyLength = Convert.ToInt32(XMLOperating.GetNodeText(this.doc, "ConnRadiatorSet", "SupplyLength"));
            }
            catch (Exception)
            {
                // These defaults replace every field, including names that were already read
                // successfully.
                crs.ConnStyle = 1;
                crs.ReturnName = "PP-R";
                crs.SupplyName = "PP-RP";
                crs.ReturnLength = 600;
                crs.SupplyLength = 500;
            }
            return crs;
        }

        /// <summary>
        /// `int.ToString` writes, for example, 500 as "500", which `Convert.ToInt32` in
        /// `GetConnRadiatorSet` reads back as 500.
        /// </summary>
        public void WriteConnRadiatorSet(ConnRadiatorSet crs)
        {
            XMLOperating.EditNodeText(this.curfilePath, "ConnRadiatorSet", "ConnStyle", crs.ConnStyle.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "ConnRadiatorSet", "SupplyName", crs.SupplyName);
            XMLOperating.EditNodeText(this.curfilePath, "ConnRadiatorSet", "ReturnName", crs.ReturnName);
            XMLOperating.EditNodeText(this.curfilePath, "ConnRadiatorSet", "ReturnLength", crs.ReturnLength.ToString());
            XMLOperating.EditNodeText(this.curfilePath, "ConnRadiatorSet", "SupplyLength", crs.SupplyLength.ToString());
        }
        #endregion

        #region （从管段选择阀门类型）
        /// <summary>
        /// Returns the three names in fixed positions: index 0 is supply, 1 is return and 2 is
        /// self, all from `DuctcmbValveType`. There is no try, so an exception from any read
        /// reaches the caller.
        /// </summary>
        public string[] GetDuctcmbValveTypeText()
        {
            string[] result = { "", "", "" };
            result[0] = XMLOperating.GetNodeText(doc, "DuctcmbValveType", "SupplyName");
            result[1] = XMLOperating.GetNodeText(doc, "DuctcmbValveType", "ReturnName");
            result[2] = XMLOperating.GetNodeText(doc, "DuctcmbValveType", "SelfName");
            return result;
        }

        public void WriteDuctcmbValveTypeText(string[] texts)
        {
            // Writes only when the array has at least three elements. A shorter array leaves all
            // three nodes untouched, and elements after index 2 are ignored. A null array makes
            // `Count()` throw `ArgumentNullException`.
            if (texts.Count() > 2)
            {
                XMLOperating.EditNodeText(this.curfilePath, "DuctcmbValveType", "SupplyName", texts[0]);
                XMLOperating.EditNodeText(this.curfilePath, "DuctcmbValveType", "ReturnName", texts[1]);
                XMLOperating.EditNodeText(this.curfilePath, "DuctcmbValveType", "SelfName", texts[2]);
            }
        }
        #endregion

        #region （从管段选阀门类型）
        /// <summary>
        /// Uses the same index layout as `GetDuctcmbValveTypeText`, but under `PipecmbValveType`,
        /// so pipe and duct selections are stored apart.
        /// </summary>
        public string[] GetPipecmbValveTypeText()
        {
            string[] result = { "", "", "" };
            result[0] = XMLOperating.GetNodeText(doc, "PipecmbValveType", "SupplyName");
            result[1] = XMLOperating.GetNodeText(doc, "PipecmbValveType", "ReturnName");
            result[2] = XMLOperating.GetNodeText(doc, "PipecmbValveType", "SelfName");
            return result;
        }

        public void WritePipecmbValveTypeText(string[] texts)
        {
            // Uses the same at-least-three guard as the duct writer; shorter arrays write nothing.
            if (texts.Count() > 2)
            {
                XMLOperating.EditNodeText(this.curfilePath, "PipecmbValveType", "SupplyName", texts[0]);
                XMLOperating.EditNodeText(this.curfilePath, "PipecmbValveType", "ReturnName", texts[1]);
                XMLOperating.EditNodeText(this.curfilePath, "PipecmbValveType", "SelfName", texts[2]);
            }
        }
        #endregion

        #region （添加附件）
        /// <summary>
        /// `SelectedText` shares the `Accessory` section with `PipeSelect`, but each is a separate
        /// child, so the two selections do not overwrite each other.
        /// </summary>
        public string GetAccessoryText()
        {
            return XMLOperating.GetNodeText(doc, "Accessory", "SelectedText");
        }

        public void WriteAccessoryText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, "Accessory", "SelectedText", text);
        }
        #endregion

        #region (绘制给水管连接附件)
        /// <summary>
        /// Reads the `PipeSelect` child of `Accessory`. It has no fallback, so read errors
        /// propagate.
        /// </summary>
        public string GetPipeAccessoryText()
        {
            return XMLOperating.GetNodeText(doc, "Accessory", "PipeSelect");
        }
        public void WritePipeAccessoryText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, "Accessory", "PipeSelect", text);
        }
        #endregion

        #region （连接风管的管道位置）
        /// <summary>
        /// `PositionSetText` and `AlignType` are sibling children of `DuctConnTerminalStyle` and
        /// are read and written independently.
        /// </summary>
        public string GetDuctConnTerminalStyle()
        {
            return XMLOperating.GetNodeText(doc, "DuctConnTerminalStyle", "PositionSetText");
        }

        public void WriteDuctConnTerminalStyle(string connStyle)
        {
            XMLOperating.EditNodeText(this.curfilePath, "DuctConnTerminalStyle", "PositionSetText", connStyle);
        }
        #endregion

        #region （根据风管关系连接风管的管道为是否平齐）
        /// <summary>
        /// Reads the `AlignType` text exactly as stored. It has no default, unlike the batch getter
        /// below.
        /// </summary>
        public string GetDuctConnAlignTerminalType()
        {
            return XMLOperating.GetNodeText(doc, "DuctConnTerminalStyle", "AlignType");
        }

        public void WriteDuctConnAlignTerminalType(string alignType)
        {
            XMLOperating.EditNodeText(this.curfilePath, "DuctConnTerminalStyle", "AlignType", alignType);
        }
        #endregion

        #region （批量添加末端设备的连接管管道位置）
        /// <summary>
        /// This is the only single-value getter that catches. Any exception from the read returns
        /// "4" in place of the stored text.
        /// </summary>
        public string GetBatchConnTerminalStyle()
        {
            try
            {
                return XMLOperating.GetNodeText(doc, "BatchConnTerminalStyle", "PositionSetText");
            }
            catch (Exception)
            {
                return "4";
            }
        }

        /// <summary>
        /// Writes to `BatchConnTerminalStyle`, which is separate from `DuctConnTerminalStyle`, so
        /// the batch position does not change the single-duct position.
        /// </summary>
        public void WriteBatchConnTerminalStyle(string connStyle)
        {
            XMLOperating.EditNodeText(this.curfilePath, "BatchConnTerminalStyle", "PositionSetText", connStyle);
        }
        #endregion

        #region （暖通添加风管管件连接方式） 
        /// <summary>
        /// `DuctConnStyle` holds three independent children: `PositionSetText` here,
        /// `SelectConnStyleIndex` and `StyleIndex` below.
        /// </summary>
        public string GetDuctConnStyle()
        {
            return XMLOperating.GetNodeText(doc, "DuctConnStyle", "PositionSetText");
        }

        public void WriteDuctConnStyle(string connStyle)
        {
            XMLOperating.EditNodeText(this.curfilePath, "DuctConnStyle", "PositionSetText", connStyle);
        }
        #endregion

        #region （暖通智能连接风管系统 连接方式选择 ）
        /// <summary>
        /// Returns the stored index as text. Callers receive it unparsed, and a read failure
        /// propagates.
        /// </summary>
        public string getDuctConnSelectStyle()
        {
            return XMLOperating.GetNodeText(doc, "DuctConnStyle", "SelectConnStyleIndex");
        }

        public void WriteDuctConnSelectStyle(string connSelectStyle)
        {
            XMLOperating.EditNodeText(this.curfilePath, "DuctConnStyle", "SelectConnStyleIndex", connSelectStyle);
        }
        #endregion

        #region （暖通 绘制风管时，自动调整设置传入设置文本）  
        /// <summary>
        /// The child name is chosen by the caller, so any node under `AutoDesignSetting` can be
        /// read. `WriteAutoDesignSetting` must use the same name to round-trip a value.
        /// </summary>
        public string GetAutoDesignSetting(string nodeName)
        {
            return XMLOperating.GetNodeText(doc, "AutoDesignSetting", nodeName);
        }

        public void WriteAutoDesignSetting(string nodeName, string nodeValue)
        {
            XMLOperating.EditNodeText(this.curfilePath, "AutoDesignSetting", nodeName, nodeValue);
        }
        #endregion

        #region （智能连接风管系统 是否添加三通）  
        /// <summary>
        /// `StyleIndex` is distinct from `SelectConnStyleIndex` in the same section, so the tee
        /// choice and the connection choice are stored separately.
        /// </summary>
        public string GetDuctConnTeeStyle()
        {
            return XMLOperating.GetNodeText(doc, "DuctConnStyle", "StyleIndex");
        }

        public void WriteDuctConnTeeStyle(string teeStyle)
        {
            XMLOperating.EditNodeText(this.curfilePath, "DuctConnStyle", "StyleIndex", teeStyle);
        }
        #endregion
    }
}
