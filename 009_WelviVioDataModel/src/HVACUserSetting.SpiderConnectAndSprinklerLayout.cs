/*
 * Reads and writes HVAC user settings kept as node text in an XML settings store, one value per
 * section and key pair, with both names fetched through EncryptedStrings.Get by numeric id. Plain
 * settings move as raw strings. The layout settings are assembled into LayMidParameter or
 * LayLineParameter objects by parsing several keys of one section, and they are written back key
 * by key as ToString() text. A DuctFittingSet is only written here, as eleven keys in one section.
 * Each getter reads exactly the keys its writer writes, so the id pairs must change together.
 */
namespace WelviVio.DataModel
{
    using System.Runtime.CompilerServices;
    
    using WelviVio.LIB;

    public partial class HVACUserSetting
    {
        /// <summary>
        /// Writes eleven fitting choices into section 14760, six from RectFitting (Elbow, Tee,
        /// Cross, TYDF, Transition, TakeOff) and then five from RoundFitting, each under its own
        /// key id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDuctFittingSetText(DuctFittingSet dfs)
        {
            // Every call here shares section id 14760. Only the key id changes, and the
            // rectangular and round entries use different key ids, so the two sets are stored side
            // by side.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(10696), dfs.RectFitting.Elbow);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(9946), dfs.RectFitting.Tee);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(10734), dfs.RectFitting.Cross);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14792), dfs.RectFitting.TYDF);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14804), dfs.RectFitting.Transition);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14828), dfs.RectFitting.TakeOff);

            // From here the values come from dfs.RoundFitting. If it is null, the
            // NullReferenceException comes after the six rectangular values have already been
            // passed to EditNodeText.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14846), dfs.RoundFitting.Elbow);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14870), dfs.RoundFitting.Tee);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14890), dfs.RoundFitting.Cross);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14914), dfs.RoundFitting.TYDF);

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14760), EncryptedStrings.Get(14936), dfs.RoundFitting.Transition);
        }

        /// <summary>
        /// The read and the write for a setting take the same section and key pair. Getters pass
        /// this.doc and writers pass this.curfilePath, so a new setting needs both calls kept
        /// in step on section and key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDWGExportValue()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(14970), EncryptedStrings.Get(6022));
        }

        /// <summary>
        /// The text is passed through as is, with no check or conversion in this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDWGExportValue(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14970), EncryptedStrings.Get(6022), text);
        }

        /// <summary>
        /// Section 14994 with key id 7522. The same key id also holds Distance in section 15570,
        /// and the two stay apart because the section ids differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetRadiatorText()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(14994), EncryptedStrings.Get(7522));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRadiatorText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(14994), EncryptedStrings.Get(7522), text);
        }

        /// <summary>
        /// Reads the stored text as is. No parsing happens here, so the caller decides what the
        /// string means.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetRadioChecked()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15032), EncryptedStrings.Get(15056));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRadioChecked(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15032), EncryptedStrings.Get(15056), text);
        }

        /// <summary>
        /// The four spider connect style pairs below all use key id 15148 and differ only by
        /// section id (15074, 15170, 15238, 15312), so each tool keeps its own style. A copied pair
        /// that kept an existing section id would read and write that tool's entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHYPipeSomeConnectSpiderConnectStyleText()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15074), EncryptedStrings.Get(15148));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHYPipeSomeConnectSpiderConnectStyleText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15074), EncryptedStrings.Get(15148), text);
        }

        /// <summary>
        /// Same key id 15148 as the pipe pair above, under section 15170.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHYConnectBatchSpiderConnectStyleText()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15170), EncryptedStrings.Get(15148));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHYConnectBatchSpiderConnectStyleText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15170), EncryptedStrings.Get(15148), text);
        }

        /// <summary>
        /// Same key id 15148, under section 15238.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetHYDuctSomeConnectSpiderConnectStyleText()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15238), EncryptedStrings.Get(15148));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHYDuctSomeConnectSpiderConnectStyleText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15238), EncryptedStrings.Get(15148), text);
        }

        /// <summary>
        /// Same key id 15148, under section 15312.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetOrderPipesBySpacingSpiderConnectStyleText()
        {
            return XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15312), EncryptedStrings.Get(15148));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteOrderPipesBySpacingSpiderConnectStyleText(string text)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15312), EncryptedStrings.Get(15148), text);
        }

        /// <summary>
        /// Builds a LayMidParameter from six keys of section 15390. The four distances go through
        /// double.Parse and the row and column counts through int.Parse, both using the current
        /// culture. Text that is not a number throws FormatException, so one bad entry fails the
        /// whole call and no partial object is returned. Type, RowDistance and ColDistance are not
        /// set by this initializer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LayMidParameter GetLayTerminalMid()
        {
            return new LayMidParameter
                       {
                           TopDistance =
                               double.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15390), EncryptedStrings.Get(15414))), 
                           BottomDistance =
                               double.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15390), EncryptedStrings.Get(15440))), 
                           LeftDistance =
                               double.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15390), EncryptedStrings.Get(15472))), 
                           RightDistance =
                               double.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15390), EncryptedStrings.Get(15500))), 
                           RowCount =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15390), EncryptedStrings.Get(15530))), 
                           ColCount =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15390), EncryptedStrings.Get(15550)))
                       };
        }

        /// <summary>
        /// Writes the six keys GetLayTerminalMid reads, each formatted with ToString() under the
        /// current culture, which is also the culture the parse calls use. For example, TopDistance
        /// 1200.0 is stored as "1200" and RowCount 3 as "3", and both read back to the same values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLayTerminalMid(LayMidParameter lmPara)
        {
            // The key ids for the four distances and the two counts are the same ids
            // WriteLaySprinklersMid uses. The section id 15390 is what keeps the terminal values
            // separate.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15390), EncryptedStrings.Get(15414), lmPara.TopDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15390), EncryptedStrings.Get(15440), lmPara.BottomDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15390), EncryptedStrings.Get(15472), lmPara.LeftDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15390), EncryptedStrings.Get(15500), lmPara.RightDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15390), EncryptedStrings.Get(15530), lmPara.RowCount.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15390), EncryptedStrings.Get(15550), lmPara.ColCount.ToString());
        }

        /// <summary>
        /// Reads six keys of section 15570. Count, DistanceSide, LimitFlag and OneLine are parsed
        /// with int.Parse, and Ratio and Distance with double.Parse. The flag keys must therefore
        /// hold whole-number text such as "0" or "1"; text like "true" throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LayLineParameter GetLaySprinklersLine()
        {
            return new LayLineParameter
                       {
                           Count =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15570), EncryptedStrings.Get(7288))), 
                           Ratio =
                               double.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15570), EncryptedStrings.Get(15596))), 
                           Distance =
                               double.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15570), EncryptedStrings.Get(7522))), 
                           DistanceSide =
                               int.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15570), EncryptedStrings.Get(15610))), 
                           LimitFlag =
                               int.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15570), EncryptedStrings.Get(15638))), 
                           OneLine =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15570), EncryptedStrings.Get(15652)))
                       };
        }

        /// <summary>
        /// Writes the keys GetLaySprinklersLine reads, one for one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLaySprinklersLine(LayLineParameter lmPara)
        {
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15570), EncryptedStrings.Get(7288), lmPara.Count.ToString());

            // Ratio 0.5 is written as "0.5" under a culture with a dot decimal separator, or "0,5"
            // where the separator is a comma. double.Parse reads it back correctly only when the
            // culture at read time matches.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15570), EncryptedStrings.Get(15596), lmPara.Ratio.ToString());

            // Key id 7522 here belongs to section 15570, not to the radiator section that uses the
            // same key id.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15570), EncryptedStrings.Get(7522), lmPara.Distance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15570), EncryptedStrings.Get(15610), lmPara.DistanceSide.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15570), EncryptedStrings.Get(15638), lmPara.LimitFlag.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15570), EncryptedStrings.Get(15652), lmPara.OneLine.ToString());
        }

        /// <summary>
        /// Uses section 15670 with the same key ids as the terminal layout for rows, columns and
        /// the four distances, plus keys for Type, RowDistance and ColDistance. Unlike
        /// GetLayTerminalMid, every field here, distances included, is parsed with int.Parse. Text
        /// such as "1200" works, but "1200.5" throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LayMidParameter GetLaySprinklersMid()
        {
            return new LayMidParameter
                       {
                           Type =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(8254))), 
                           RowCount =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15530))), 
                           ColCount =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15550))), 
                           LeftDistance =
                               int.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15472))), 
                           RightDistance =
                               int.Parse(
                                   XMLOperating.GetNodeText(
                                       this.doc, 
                                       EncryptedStrings.Get(15670), 
                                       EncryptedStrings.Get(15500))), 
                           TopDistance =
                               int.Parse(XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15414))), 
                           BottomDistance =
                               int.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15440))), 
                           RowDistance =
                               int.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15694))), 
                           ColDistance =
                               int.Parse(
                                   XMLOperating.GetNodeText(this.doc, EncryptedStrings.Get(15670), EncryptedStrings.Get(15720)))
                       };
        }

        /// <summary>
        /// Writes all nine keys GetLaySprinklersMid reads, each as ToString() text. For the reader
        /// to accept a distance, its text must be a whole number. A double holding 1500.0 formats
        /// as "1500" and reads back, while 1500.5 would give text int.Parse rejects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLaySprinklersMid(LayMidParameter lmPara)
        {
            // Each key is written by its own call, and the reader looks entries up by key, so the
            // order of these writes does not affect what GetLaySprinklersMid returns.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(8254), lmPara.Type.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15530), lmPara.RowCount.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15550), lmPara.ColCount.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15472), lmPara.LeftDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15500), lmPara.RightDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15414), lmPara.TopDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15440), lmPara.BottomDistance.ToString());

            // RowDistance and ColDistance appear only in this section; the terminal layout section
            // has no such keys.
            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15694), lmPara.RowDistance.ToString());

            XMLOperating.EditNodeText(this.curfilePath, EncryptedStrings.Get(15670), EncryptedStrings.Get(15720), lmPara.ColDistance.ToString());
        }
    }
}
