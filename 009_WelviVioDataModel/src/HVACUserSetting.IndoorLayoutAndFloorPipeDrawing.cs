/*
 * Reads and writes user settings stored as text nodes of an XML document, each node addressed by a
 * section key and a node key, both produced by l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM from an integer. Each
 * getter calls XMLOperating.GetNodeText on doc, and each writer calls XMLOperating.EditNodeText on
 * the file at curfilePath with the same key pairs. Getters return fixed-length string arrays or
 * dictionaries, and the matching writers accept those same shapes back. Array writers do nothing
 * when the array is shorter than the getter's length. A change to the keys or slot order on one
 * side of a pair must be made on the other side too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.LIB;
using WelviVio.Revit;
using Du4uuRQ5Rwh7TDQPbB;
using System.Reflection;

namespace WelviVio.DataModel {
    public partial class HVACUserSetting {
        /// <summary>
        /// Collects 18 node texts from the section keyed by pMC5b3VvSM(18574) into a dictionary.
        /// The dictionary's keys are the node keys themselves, so the result can go straight to
        /// WriteVRefrigerantPipeInfo to write the same nodes back. Add throws ArgumentException if
        /// two of the 18 keys are ever equal, so adding a node means adding both a read and a
        /// distinct key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.IDictionary<string, string> GetVRefrigerantPipeInfo() {
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            // The node key passed here must match the key used in the corresponding Add below.
            // They pair in order: nodeText01 with 18618, through nodeText18 with 19052.
            string nodeText01 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18618));
            string nodeText02 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18654));
            string nodeText03 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18676));
            string nodeText04 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18708));
            string nodeText05 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18734));
            string nodeText06 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18766));
            string nodeText07 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18794));
            string nodeText08 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18820));
            string nodeText09 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18840));
            string nodeText10 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18862));
            string nodeText11 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18884));
            string nodeText12 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18902));
            string nodeText13 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18932));
            string nodeText14 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18958));
            string nodeText15 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18982));
            string nodeText16 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19006));
            string nodeText17 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19032));
            string nodeText18 = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19052));
            // Entries are added in the same order as the reads, but a Dictionary does not promise
            // to enumerate in insertion order, so callers should look values up by key.
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18618), nodeText01);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18654), nodeText02);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18676), nodeText03);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18708), nodeText04);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18734), nodeText05);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18766), nodeText06);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18794), nodeText07);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18820), nodeText08);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18840), nodeText09);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18862), nodeText10);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18884), nodeText11);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18902), nodeText12);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18932), nodeText13);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18958), nodeText14);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18982), nodeText15);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19006), nodeText16);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19032), nodeText17);
            result.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19052), nodeText18);
            return result;
        }

        /// <summary>
        /// Writes each entry of userData as a node under the pMC5b3VvSM(18574) section of the file
        /// at curfilePath. Nothing checks that a key is one of the 18 that GetVRefrigerantPipeInfo
        /// reads; any key the caller supplies is passed to EditNodeText.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteVRefrigerantPipeInfo(System.Collections.Generic.IDictionary<string, string> userData) {
            // A null or empty dictionary returns before touching the file, so no EditNodeText call
            // is made.
            if (userData == null || userData.Count <= 0) {
                return;
            }
            // One EditNodeText call is made per key, so a dictionary of 18 entries means 18
            // separate edits of the file, in the dictionary's enumeration order.
            foreach (string key in userData.Keys) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(18574), key, userData[key]);
            }
        }

        /// <summary>
        /// Returns a one-element array holding the text of node pMC5b3VvSM(19120) in section
        /// pMC5b3VvSM(19074). This array shape is what WriteIndoorAutomaticLayoutText expects.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetIndoorAutomaticLayoutText() {
            // The slot starts as an empty string and is then overwritten by whatever GetNodeText
            // returns.
            string[] texts = new string[]
            {
                ""
            };
            texts[0] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19074), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19120));
            return texts;
        }
        /// <summary>
        /// Writes texts[0] back to the same section and node the getter reads; elements after the
        /// first are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteIndoorAutomaticLayoutText(string[] texts) {
            // Enumerable.Count throws ArgumentNullException on a null array, and an empty array
            // skips the write, so only arrays of length one or more reach EditNodeText.
            if (System.Linq.Enumerable.Count<string>(texts) >= 1) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19074), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19120), texts[0]);
            }
        }
        /// <summary>
        /// Uses the same one-slot pattern as GetIndoorAutomaticLayoutText, for node
        /// pMC5b3VvSM(19214) of section pMC5b3VvSM(19154).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetIndoorAutomaticLayoutSettingText() {
            string[] texts = new string[]
            {
                ""
            };
            texts[0] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19154), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19214));
            return texts;
        }
        /// <summary>
        /// Writes only texts[0] to node 19214 of section 19154; an empty array is ignored and a
        /// null one throws in Count.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteIndoorAutomaticLayoutSettingText(string[] texts) {
            if (System.Linq.Enumerable.Count<string>(texts) >= 1) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19154), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19214), texts[0]);
            }
        }
        /// <summary>
        /// Reads eight nodes of section pMC5b3VvSM(19244) into fixed slots 0 to 7.
        /// WriteMultilineSettingText writes them back by the same slot numbers, so the
        /// index-to-node mapping must stay identical in both methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetMultilineSettingText() {
            // Eight empty slots are preallocated so the result has length eight, which is the
            // length WriteMultilineSettingText requires.
            string[] texts = new string[]
            {
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                ""
            };
            texts[0] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19280));
            texts[1] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19322));
            texts[2] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19364));
            texts[3] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19410));
            texts[4] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19470));
            // Slots 5 and 6 come from the same nodes that GetVRVDimPreFix and GetVRVDimSpliter
            // read on their own.
            texts[5] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19526));
            texts[6] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19578));
            texts[7] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19630));
            return texts;
        }
        /// <summary>
        /// Reads the node behind slot 5, pMC5b3VvSM(19526), directly. When it equals the string
        /// from pMC5b3VvSM(19662), it returns an empty string instead; any other text is returned
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetVRVDimPreFix() {
            string text = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19526));
            // String == is an ordinal comparison, so a value that differs only in case or spacing
            // is not mapped to empty.
            if (text == l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19662)) {
                text = "";
            }
            return text;
        }
        /// <summary>
        /// Reads the node behind slot 6, pMC5b3VvSM(19578). When it equals the string from
        /// pMC5b3VvSM(19668), it substitutes the string from pMC5b3VvSM(2542); otherwise the stored
        /// text is returned as is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetVRVDimSpliter() {
            string text = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19578));
            if (text == l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19668)) {
                text = l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(2542);
            }
            return text;
        }
        /// <summary>
        /// Needs at least eight elements, as produced by GetMultilineSettingText. A shorter array
        /// writes nothing at all, and elements past index 7 are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteMultilineSettingText(string[] texts) {
            if (System.Linq.Enumerable.Count<string>(texts) >= 8) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19280), texts[0]);
                // Slots 1 to 4 are written only when non-null, so a caller can leave those nodes
                // untouched by passing null there. Within this branch, slots 0, 5, 6 and 7 are
                // passed to EditNodeText whether null or not.
                if (texts[1] != null) {
                    WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19322), texts[1]);
                }
                if (texts[2] != null) {
                    WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19364), texts[2]);
                }
                if (texts[3] != null) {
                    WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19410), texts[3]);
                }
                if (texts[4] != null) {
                    WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19470), texts[4]);
                }
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19526), texts[5]);
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19578), texts[6]);
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19244), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19630), texts[7]);
            }
        }
        /// <summary>
        /// Two-slot read of section pMC5b3VvSM(19676): slot 0 comes from node 19718 and slot 1 from
        /// node 19734. WriteFactorImportSettingText matches them index for index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetFactorImportSettingText() {
            string[] texts = new string[]
            {
                "",
                ""
            };
            texts[0] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19676), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19718));
            texts[1] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19676), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19734));
            return texts;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteFactorImportSettingText(string[] texts) {
            // Arrays shorter than two write nothing; when the check passes, both nodes are written
            // in slot order.
            if (System.Linq.Enumerable.Count<string>(texts) >= 2) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19676), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19718), texts[0]);
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19676), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19734), texts[1]);
            }
        }
        /// <summary>
        /// Two-slot read of section pMC5b3VvSM(19748): slot 0 comes from node 19778 and slot 1 from
        /// node 19796. WriteDuctConnectEquimentBatchText writes them back in the same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetDuctConnectEquimentBatchText() {
            string[] texts = new string[]
            {
                "",
                ""
            };
            texts[0] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19748), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19778));
            texts[1] = WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19748), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19796));
            return texts;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteDuctConnectEquimentBatchText(string[] texts) {
            // Follows the same length rule as WriteFactorImportSettingText: fewer than two
            // elements skips both writes.
            if (System.Linq.Enumerable.Count<string>(texts) >= 2) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19748), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19778), texts[0]);
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19748), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19796), texts[1]);
            }
        }
        /// <summary>
        /// Takes node keys from the public property names of DrawFloorPipeData. Adding a property
        /// to that type therefore adds a setting read from section pMC5b3VvSM(19812) with no change
        /// here. Three more fixed keys are read after the loop.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetFloorPipeDrawSetting() {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // The instance is created only to obtain its Type; none of its property values are
            // read.
            DrawFloorPipeData floorPipeData = new DrawFloorPipeData();
            foreach (PropertyInfo property in floorPipeData.GetType().GetProperties()) {
                settings.Add(property.Name, WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19812), property.Name));
            }
            // If DrawFloorPipeData has a property whose name equals one of these three extra keys,
            // this Add throws ArgumentException for a duplicate key.
            settings.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19842), WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19812), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19842)));
            settings.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(2094), WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19812), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(2094)));
            settings.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19864), WelviVio.LIB.XMLOperating.GetNodeText(doc, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19812), l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19864)));
            return settings;
        }
        /// <summary>
        /// Works like the parameterless overload, but reads from the section named by
        /// strSelFloorPipeDraw instead of the fixed pMC5b3VvSM(19812). This lets one property list
        /// serve several sections.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetFloorPipeDrawSetting(string strSelFloorPipeDraw) {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            DrawFloorPipeData floorPipeData = new DrawFloorPipeData();
            foreach (PropertyInfo property in floorPipeData.GetType().GetProperties()) {
                settings.Add(property.Name, WelviVio.LIB.XMLOperating.GetNodeText(doc, strSelFloorPipeDraw, property.Name));
            }
            settings.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19842), WelviVio.LIB.XMLOperating.GetNodeText(doc, strSelFloorPipeDraw, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19842)));
            settings.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(2094), WelviVio.LIB.XMLOperating.GetNodeText(doc, strSelFloorPipeDraw, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(2094)));
            settings.Add(l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19864), WelviVio.LIB.XMLOperating.GetNodeText(doc, strSelFloorPipeDraw, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19864)));
            return settings;
        }
        /// <summary>
        /// Writes every entry into section pMC5b3VvSM(19812), so passing the dictionary from
        /// GetFloorPipeDrawSetting() writes the same keys back. There is no empty check, and a null
        /// dictionary throws NullReferenceException at the foreach.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteFloorPipeDrawSetting(System.Collections.Generic.Dictionary<string, string> dicLaySetting) {
            foreach (KeyValuePair<string, string> item in dicLaySetting) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, l4TfpJ7IU9ZGkdnypT.pMC5b3VvSM(19812), item.Key, item.Value);
            }
        }
        /// <summary>
        /// Writes into the section named by strPgStyle instead. It pairs with
        /// GetFloorPipeDrawSetting(string) when the same section string is used for both, and it
        /// throws on a null dictionary just like the fixed-section overload.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteFloorPipeDrawSetting(System.Collections.Generic.Dictionary<string, string> dicLaySetting, string strPgStyle) {
            foreach (KeyValuePair<string, string> item in dicLaySetting) {
                WelviVio.LIB.XMLOperating.EditNodeText(curfilePath, strPgStyle, item.Key, item.Value);
            }
        }
    }
}
