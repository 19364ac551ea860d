/*
 * Reads and writes HVAC user settings kept as XML nodes, grouped under parent names such as
 * SystemView, AddTitleBlocks, DesignNote, DuctAlign, DuctAlign3, PipeSectionPara and
 * DuctFittingSet. Each getter reads node text from the in-memory doc field through
 * XMLOperating.GetNodeText and, where needed, parses it into a typed parameter object. Each writer
 * pushes values to the file at curfilePath through XMLOperating.EditNodeText, one call per node.
 * Nothing here reloads doc after a write, so reads and writes go to different targets.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB;
using Application = Autodesk.Revit.ApplicationServices.Application;

using WelviVio.LIB;

namespace WelviVio.DataModel
{
    public partial class HVACUserSetting
    {
        /// <summary>
        /// Builds the view settings by parsing five SystemView nodes. int.Parse throws
        /// FormatException on text that is not an integer, such as "1.5". Convert.ToBoolean only
        /// accepts "True" or "False" in any letter case and throws on anything else, such as "1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SystemViewSetParam GetSystemViewText()
        {
            SystemViewSetParam svsp = new SystemViewSetParam()
            {
                Ratio = int.Parse(XMLOperating.GetNodeText(doc, "SystemView", "Ratio")),
                DetailLevel = int.Parse(XMLOperating.GetNodeText(doc, "SystemView", "DetailLevel")),
                Angle = int.Parse(XMLOperating.GetNodeText(doc, "SystemView", "Angle")),
                ViewAngle = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "SystemView", "ViewAngle")),
                View3D = Convert.ToBoolean(XMLOperating.GetNodeText(doc, "SystemView", "View3D")),
            };
            return svsp;
        }


        /// <summary>
        /// Writes the same five nodes that GetSystemViewText reads. bool.ToString yields "True" or
        /// "False", which Convert.ToBoolean reads back, and int.ToString yields text that int.Parse
        /// accepts, so a write followed by a fresh read returns equal values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteSystemViewText(SystemViewSetParam svsp)
        {
            XMLOperating.EditNodeText(curfilePath, "SystemView", "Ratio", svsp.Ratio.ToString());
            XMLOperating.EditNodeText(curfilePath, "SystemView", "DetailLevel", svsp.DetailLevel.ToString());
            XMLOperating.EditNodeText(curfilePath, "SystemView", "Angle", svsp.Angle.ToString());
            XMLOperating.EditNodeText(curfilePath, "SystemView", "ViewAngle", svsp.ViewAngle.ToString());
            XMLOperating.EditNodeText(curfilePath, "SystemView", "View3D", svsp.View3D.ToString());
        }




        /// <summary>
        /// 出图类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddTitleBlocksSetParam GetAddTitleBlocksText()
        {
            // Parses Size and Width under AddTitleBlocks as integers, so a node holding
            // non-integer text makes this method throw instead of returning a partial object.
            AddTitleBlocksSetParam atbsp = new AddTitleBlocksSetParam()
            {
                Size = int.Parse(XMLOperating.GetNodeText(doc, "AddTitleBlocks", "Size")),
                Width = int.Parse(XMLOperating.GetNodeText(doc, "AddTitleBlocks", "Width"))
            };
            return atbsp;
        }


        /// <summary>
        /// Stores Size and Width as integer text, the form that GetAddTitleBlocksText parses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteAddTitleBlocksText(AddTitleBlocksSetParam atbsp)
        {
            XMLOperating.EditNodeText(curfilePath, "AddTitleBlocks", "Size", atbsp.Size.ToString());
            XMLOperating.EditNodeText(curfilePath, "AddTitleBlocks", "Width", atbsp.Width.ToString());
        }





        /// <summary>
        /// 备注
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DesignNoteSetParam GetDesignNoteText()
        {
            // Reads only the Major node under DesignNote and parses it as an integer.
            DesignNoteSetParam dnsp = new DesignNoteSetParam()
            {
                Major = int.Parse(XMLOperating.GetNodeText(doc, "DesignNote", "Major")),
            };
            return dnsp;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDesignNoteText(DesignNoteSetParam dnsp)
        {
            // Writes Major back as integer text, matching the parse in GetDesignNoteText.
            XMLOperating.EditNodeText(curfilePath, "DesignNote", "Major", dnsp.Major.ToString());
        }







        /// <summary>
        /// 风管对齐方式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDuctAlignTypeText()
        {
            // Returns the raw text of DuctAlign/Item without parsing. This single value is kept
            // apart from the four-value DuctAlign3 group handled by the overloads below.
            return XMLOperating.GetNodeText(doc, "DuctAlign", "Item");
        }

        /// <summary>
        /// Maps array positions to DuctAlign3 nodes: 0 is Top, 1 is ETC, 2 is Center and 3 is
        /// Bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDuctAlignTypeText(string[] texts)
        {
            // With fewer than four entries nothing is written and no error is raised. Entries
            // after index 3 are ignored, so a six-item array writes only its first four. A null
            // array throws ArgumentNullException from Count().
            if (texts.Count() >= 4)
            {
                XMLOperating.EditNodeText(curfilePath, "DuctAlign3", "Top", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlign3", "ETC", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlign3", "Center", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "DuctAlign3", "Bottom", texts[3]);
            }
        }
        /// <summary>
        /// Single-string overload that writes only DuctAlign/Item, the counterpart of the
        /// parameterless GetDuctAlignTypeText.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDuctAlignTypeText(string text)
        {
            XMLOperating.EditNodeText(curfilePath, "DuctAlign", "Item", text);
        }

        /// <summary>
        /// Returns the four DuctAlign3 values in the same index order the array writer uses, so the
        /// result can be passed straight back to WriteDuctAlignTypeText(string[]).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetDuctAlignTypeText(bool isThree)
        {
            string[] texts = new string[] { "", "", "", "" };
            // Each slot is filled from its own node in the order Top, ETC, Center, Bottom.
            texts[0] = XMLOperating.GetNodeText(doc, "DuctAlign3", "Top");
            texts[1] = XMLOperating.GetNodeText(doc, "DuctAlign3", "ETC");
            texts[2] = XMLOperating.GetNodeText(doc, "DuctAlign3", "Center");
            texts[3] = XMLOperating.GetNodeText(doc, "DuctAlign3", "Bottom");

            return texts;
        }

        /// <summary>
        /// 水管截面尺寸
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WritePipeSectionText(string[] texts)
        {
            // Requires exactly 19 entries. For any other length, such as 18 or 20, nothing is
            // written. Entry i goes to node SectionABCDi, so texts[10] is stored in SectionABCD10.
            if (texts.Count() == 19)
            {
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD0", texts[0]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD1", texts[1]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD2", texts[2]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD3", texts[3]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD4", texts[4]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD5", texts[5]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD6", texts[6]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD7", texts[7]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD8", texts[8]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD9", texts[9]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD10", texts[10]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD11", texts[11]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD12", texts[12]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD13", texts[13]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD14", texts[14]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD15", texts[15]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD16", texts[16]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD17", texts[17]);
                XMLOperating.EditNodeText(curfilePath, "PipeSectionPara", "SectionABCD18", texts[18]);
            }
        }

        /// <summary>
        /// Reads the 19 PipeSectionPara nodes, SectionABCD0 through SectionABCD18, as raw strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetPipeSectionText(bool isThree)
        {
            // The array order matches the index-to-node mapping in WritePipeSectionText, so this
            // array can be written back unchanged and passes that method's length check of 19.
            string[] texts = {
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD0"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD1"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD2"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD3"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD4"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD5"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD6"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD7"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD8"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD9"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD10"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD11"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD12"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD13"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD14"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD15"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD16"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD17"),
                XMLOperating.GetNodeText(doc, "PipeSectionPara", "SectionABCD18"),
            };

            return texts;
        }








        /// <summary>
        /// 风管管件设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DuctFittingSet GetDuctFittingSetText()
        {
            // RectFitting and RoundFitting use nested object initializers without new. These
            // assign properties on the objects that the DuctFittingSet constructor already holds,
            // so a null RectFitting or RoundFitting would raise NullReferenceException here. Each
            // node name is the shape prefix plus the fitting name, for example RectTee or
            // RoundTee. The rectangular group also reads RectTakeOff, which has no round
            // counterpart.
            DuctFittingSet dfs = new DuctFittingSet()
            {
                RectFitting =
                {
                    Elbow = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RectElbow"),
                    Tee = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RectTee"),
                    Cross = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RectCross"),
                    TYDF = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RectTYDF"),
                    Transition = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RectTransition"),
                    TakeOff = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RectTakeOff"),
                },
                RoundFitting =
                {
                    Elbow = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RoundElbow"),
                    Tee = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RoundTee"),
                    Cross = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RoundCross"),
                    TYDF = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RoundTYDF"),
                    Transition = XMLOperating.GetNodeText(doc, "DuctFittingSet", "RoundTransition"),
                }
            };
            // Values stay as raw strings. Unlike the other getters, nothing is parsed, so
            // unexpected text cannot make this method throw.
            return dfs;
        }







    }
}
