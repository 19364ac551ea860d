/*
 * Reads and writes the text of fixed child nodes under named XML sections (SprinklerSetting,
 * RiserPipe, RiserHeatingPipe, ThwartwisePipe, RaiserPipe, HeatingPipe, AlighmentsPipe3D) as
 * positional string arrays. Each getter fills a fixed-size array by calling
 * XMLOperating.GetNodeText on the doc member, one index per child node. Each writer sends an array
 * back through XMLOperating.EditNodeText against the file path from xmlPath. Position, not name,
 * picks the node, so a caller building an array for a writer must keep the index order that writer
 * uses. Most writers skip the whole write when the array is too short.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Evaluated on every access, so each write goes to whatever file curfilePath names at the
        /// moment of the call; reads instead go through doc, so the two sides use different
        /// handles.
        /// </summary>
        private string xmlPath => curfilePath;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetSprinklerDistance()
        {
            // Index 0 holds ToSprinklerDistance and index 1 SpacingOfSprinklerHead; the empty
            // strings are only initial values and are replaced by whatever GetNodeText returns.
            string[] texts = new string[] { "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "SprinklerSetting", "ToSprinklerDistance");
            texts[1] = XMLOperating.GetNodeText(doc, "SprinklerSetting", "SpacingOfSprinklerHead");
            return texts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteGetSprinklerDistance(string[] texts)
        {
            // There is no length check here: texts needs at least two elements. With exactly one,
            // the first node is written before texts[1] throws IndexOutOfRangeException; a null
            // array throws before anything is written.
            XMLOperating.EditNodeText(xmlPath, "SprinklerSetting", "ToSprinklerDistance", texts[0]);
            XMLOperating.EditNodeText(xmlPath, "SprinklerSetting", "SpacingOfSprinklerHead", texts[1]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void writeDrainageSystemSetting(string[] texts)
        {
            // Writes nothing unless at least four entries are present, and entries past index 3
            // are ignored; Count() is the LINQ extension, so a null array throws
            // ArgumentNullException.
            if (texts.Count() >= 4)
            {
                // The layout interleaves two sections: even indexes go to RiserPipe and odd ones
                // to ThwartwisePipe. For {a, b, c, d}, RiserPipe gets LRHeightText=a and
                // RRHeightText=c, while ThwartwisePipe gets LRHeightText=b and RRHeightText=d.
                // This differs from GetRiserPipeText, where LRHeightText and RRHeightText sit at
                // indexes 0 and 1.
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "LRHeightText", texts[0]);
                XMLOperating.EditNodeText(xmlPath, "ThwartwisePipe", "LRHeightText", texts[1]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "RRHeightText", texts[2]);
                XMLOperating.EditNodeText(xmlPath, "ThwartwisePipe", "RRHeightText", texts[3]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetRiserPipeText()
        {
            // Nine slots in node order LRHeightText, RRHeightText, RHeightText, RGText,
            // LLengthText, RLengthText, DNText, DNHeightText, LHeightText; WriteRiserPipeText
            // reads its input in exactly this order.
            string[] texts = new string[] { "", "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "RiserPipe", "LRHeightText");
            texts[1] = XMLOperating.GetNodeText(doc, "RiserPipe", "RRHeightText");
            texts[2] = XMLOperating.GetNodeText(doc, "RiserPipe", "RHeightText");
            texts[3] = XMLOperating.GetNodeText(doc, "RiserPipe", "RGText");
            texts[4] = XMLOperating.GetNodeText(doc, "RiserPipe", "LLengthText");
            texts[5] = XMLOperating.GetNodeText(doc, "RiserPipe", "RLengthText");
            texts[6] = XMLOperating.GetNodeText(doc, "RiserPipe", "DNText");
            texts[7] = XMLOperating.GetNodeText(doc, "RiserPipe", "DNHeightText");
            texts[8] = XMLOperating.GetNodeText(doc, "RiserPipe", "LHeightText");
            return texts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRiserPipeText(string[] texts)
        {
            // Fewer than nine entries means nothing is written, so an eight-entry array such as a
            // GetRiserHeatingPipeText result is dropped here without any error.
            if (texts.Count() >= 9)
            {
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "LRHeightText", texts[0]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "RRHeightText", texts[1]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "RHeightText", texts[2]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "RGText", texts[3]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "LLengthText", texts[4]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "RLengthText", texts[5]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "DNText", texts[6]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "DNHeightText", texts[7]);
                XMLOperating.EditNodeText(xmlPath, "RiserPipe", "LHeightText", texts[8]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetRiserHeatingPipeText()
        {
            // Same layout as GetRiserPipeText without the trailing LHeightText, so indexes 0 to 7
            // name the same child nodes in both sections.
            string[] texts = new string[] { "", "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "LRHeightText");
            texts[1] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "RRHeightText");
            texts[2] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "RHeightText");
            texts[3] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "RGText");
            texts[4] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "LLengthText");
            texts[5] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "RLengthText");
            texts[6] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "DNText");
            texts[7] = XMLOperating.GetNodeText(doc, "RiserHeatingPipe", "DNHeightText");
            return texts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRiserHeatingPipeText(string[] texts)
        {
            // All eight entries are required; a shorter array leaves every RiserHeatingPipe node
            // unchanged rather than writing part of them.
            if (texts.Count() >= 8)
            {
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "LRHeightText", texts[0]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "RRHeightText", texts[1]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "RHeightText", texts[2]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "RGText", texts[3]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "LLengthText", texts[4]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "RLengthText", texts[5]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "DNText", texts[6]);
                XMLOperating.EditNodeText(xmlPath, "RiserHeatingPipe", "DNHeightText", texts[7]);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetThwartwisePipeText()
        {
            // Only RHeightText, RGText, LGText and PGText are read for ThwartwisePipe; its
            // LRHeightText and RRHeightText are written by writeDrainageSystemSetting in this file
            // but not read back here.
            string[] texts = new string[] { "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "ThwartwisePipe", "RHeightText");
            texts[1] = XMLOperating.GetNodeText(doc, "ThwartwisePipe", "RGText");
            texts[2] = XMLOperating.GetNodeText(doc, "ThwartwisePipe", "LGText");
            texts[3] = XMLOperating.GetNodeText(doc, "ThwartwisePipe", "PGText");

            return texts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteThwartwisePipeText(string[] texts)
        {
            // Needs four entries in the getter's order; with three or fewer nothing is written.
            if (texts.Count() >= 4)
            {
                XMLOperating.EditNodeText(xmlPath, "ThwartwisePipe", "RHeightText", texts[0]);
                XMLOperating.EditNodeText(xmlPath, "ThwartwisePipe", "RGText", texts[1]);
                XMLOperating.EditNodeText(xmlPath, "ThwartwisePipe", "LGText", texts[2]);
                XMLOperating.EditNodeText(xmlPath, "ThwartwisePipe", "PGText", texts[3]);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetRaiserPipeText()
        {
            // RaiserPipe is its own section, separate from RiserPipe, with a different order:
            // RHeightText, RGText, LGText, PGText first (as in ThwartwisePipe), then RLengthText
            // before LLengthText, then LHeightText.
            string[] texts = new string[] { "", "", "", "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "RaiserPipe", "RHeightText");
            texts[1] = XMLOperating.GetNodeText(doc, "RaiserPipe", "RGText");
            texts[2] = XMLOperating.GetNodeText(doc, "RaiserPipe", "LGText");
            texts[3] = XMLOperating.GetNodeText(doc, "RaiserPipe", "PGText");
            texts[4] = XMLOperating.GetNodeText(doc, "RaiserPipe", "RLengthText");
            texts[5] = XMLOperating.GetNodeText(doc, "RaiserPipe", "LLengthText");
            texts[6] = XMLOperating.GetNodeText(doc, "RaiserPipe", "LHeightText");

            return texts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteRaiserPipeText(string[] texts)
        {
            // Seven entries are required, matching GetRaiserPipeText; a RiserPipe-style array of
            // nine passes the check but is written by position, so its LRHeightText value would
            // land in RHeightText.
            if(texts.Count() >= 7)
            {
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "RHeightText", texts[0]);
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "RGText", texts[1]);
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "LGText", texts[2]);
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "PGText", texts[3]);
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "RLengthText", texts[4]);
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "LLengthText", texts[5]);
                XMLOperating.EditNodeText(xmlPath, "RaiserPipe", "LHeightText", texts[6]);
            }
           
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetHeatingPipeText()
        {
            // Same four-node order as GetThwartwisePipeText, so index 0 is RHeightText and index 3
            // is PGText in both.
            string[] texts = new string[] { "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "HeatingPipe", "RHeightText");
            texts[1] = XMLOperating.GetNodeText(doc, "HeatingPipe", "RGText");
            texts[2] = XMLOperating.GetNodeText(doc, "HeatingPipe", "LGText");
            texts[3] = XMLOperating.GetNodeText(doc, "HeatingPipe", "PGText");

            return texts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHeatingPipeText(string[] texts)
        {
            // A shorter array leaves every HeatingPipe node unchanged; entries past index 3 are
            // ignored.
            if (texts.Count() >= 4)
            {
                XMLOperating.EditNodeText(xmlPath, "HeatingPipe", "RHeightText", texts[0]);
                XMLOperating.EditNodeText(xmlPath, "HeatingPipe", "RGText", texts[1]);
                XMLOperating.EditNodeText(xmlPath, "HeatingPipe", "LGText", texts[2]);
                XMLOperating.EditNodeText(xmlPath, "HeatingPipe", "PGText", texts[3]);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] Get3DAlighmentsPipeText()
        {
            // Reads BCText, ACText, WEText and WSText of the AlighmentsPipe3D section into indexes
            // 0 to 3 in that order.
            string[] texts = new string[] { "", "", "", "" };
            texts[0] = XMLOperating.GetNodeText(doc, "AlighmentsPipe3D", "BCText");
            texts[1] = XMLOperating.GetNodeText(doc, "AlighmentsPipe3D", "ACText");
            texts[2] = XMLOperating.GetNodeText(doc, "AlighmentsPipe3D", "WEText");
            texts[3] = XMLOperating.GetNodeText(doc, "AlighmentsPipe3D", "WSText");

            return texts;
        }

    }
}
