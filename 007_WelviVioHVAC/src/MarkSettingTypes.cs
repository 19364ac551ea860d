/*
 * Plain data holders for the mark settings of pipes, ducts, slopes, terminals and equipment, with
 * no logic beyond copying and one text builder. Most classes hold only auto-properties, which
 * start at null, zero or false until a caller assigns them. InHomePipeData and DimEquipmentData
 * add a copy constructor, and DimEquipmentData also builds a floor-numbered mark text.
 */
namespace WelviVio.HVAC
{
    // The setting holders UserSetting reads from and writes to HYMarkSetting.xml. Each holds only
    // the values UserSetting passes; the defaults live in UserSetting's readers.

    /// <summary>公共字体设置</summary>
    public class CommonFont
    {
        /// <summary>
        /// Nothing here checks ranges or formats, so whatever value a caller sets is kept as is.
        /// </summary>
        public string Font { get; set; }
        public double FontHeight { get; set; }
        public double FontGWRotia { get; set; }
        public string Align { get; set; }
        public double LeadRotia { get; set; }
        public string Presice { get; set; }
        public double LeadDistance { get; set; }
        public double TubeDistance { get; set; }
    }

    /// <summary>综合标注的管线类别</summary>
    public class TubeSynthesize
    {
        /// <summary>
        /// Each flag is independent, so any combination can be held, including all false.
        /// </summary>
        public bool Pipe { get; set; }
        public bool Duct { get; set; }
        public bool CableTray { get; set; }
        public bool Conduit { get; set; }
        public bool BeOffset { get; set; }
    }

    /// <summary>快速定位</summary>
    public class QuickPosition
    {
        /// <summary>The ruler kinds of quick positioning; the stored default is Proximity.</summary>
        public enum QuickType
        {
            /// <summary>
            /// Members take the values 0 to 3 in declared order, so an unset QuickType field is
            /// Proximity; reordering them changes the number of each member.
            /// </summary>
            Proximity,
            Ground,
            Center,
            Off
        }
    }

    /// <summary>末端标注设置</summary>
    public class TerminalMarkSet
    {
        /// <summary>
        /// Both values are strings and stay null until assigned.
        /// </summary>
        public string DrawLineBox { get; set; }
        public string Splite { get; set; }
    }

    /// <summary>坡度标注设置</summary>
    public class SlopeMarkSet
    {
        public string SlopeStyle { get; set; }
        public string Style { get; set; }
    }

    /// <summary>坡度独立标注设置</summary>
    public class SlopeIndependentData
    {
        /// <summary>
        /// Solpe is text, while IsStream and IsOnline are flags that start false.
        /// </summary>
        public string Solpe { get; set; }
        public bool IsStream { get; set; }
        public bool IsOnline { get; set; }
    }

    /// <summary>材料符号设定：材料名称与其前缀</summary>
    public class PrefixSetting
    {
        /// <summary>
        /// Nothing here stops two instances from sharing a MaterialName.
        /// </summary>
        public string MaterialName { get; set; }
        public string PrefixValue { get; set; }
    }

    /// <summary>管道标高标注设置</summary>
    public class PipeOffsetMarkSet
    {
        /// <summary>
        /// All seven members are strings, null until assigned.
        /// </summary>
        public string Content { get; set; }
        public string Prefix { get; set; }
        public string Splite { get; set; }
        public string Suffix { get; set; }
        public string UnitVisible { get; set; }
        public string PrefixSource { get; set; }
        public string SpliteSource { get; set; }
    }

    /// <summary>管径标注设置</summary>
    public class PipeDiameterMarkSet
    {
        public string Diameter { get; set; }
        public string DrawMarkSign { get; set; }
        public string PipeOffset { get; set; }
        public string Reduce { get; set; }
        public string Splite { get; set; }
        public string SystemType { get; set; }
        public string Thickness { get; set; }
        /// <summary>
        /// TubeDiameter and TubeLength are the only numeric members of this class and start at
        /// zero.
        /// </summary>
        public double TubeDiameter { get; set; }
        public double TubeLength { get; set; }
        public string TwoSides { get; set; }
        public string SignSource { get; set; }
    }

    /// <summary>户内管标注设置</summary>
    public class InHomePipeData
    {
        /// <summary>
        /// Leaves DimStype and DimContent at 0, Content null and IsLead false.
        /// </summary>
        public InHomePipeData()
        {
        }

        /// <summary>A copy of another setting (the form edits a copy).</summary>
        public InHomePipeData(InHomePipeData other)
        {
            // Every member is copied. Content is an immutable string, so an edit to either object
            // never shows in the other.
            DimStype = other.DimStype;
            DimContent = other.DimContent;
            Content = other.Content;
            IsLead = other.IsLead;
        }

        public int DimStype { get; set; }
        public int DimContent { get; set; }
        public string Content { get; set; }
        public bool IsLead { get; set; }
    }

    /// <summary>风管标注设置</summary>
    public class DuctMarkSet
    {
        public string MarkContent { get; set; }
        public string OffsetPrefix { get; set; }
        public string OffsetSuffix { get; set; }
        public string Splite { get; set; }
        /// <summary>
        /// TubeLength is the only numeric member here and starts at zero.
        /// </summary>
        public double TubeLength { get; set; }
        public string DuctSuffix { get; set; }
        public string DuctPrefix { get; set; }
        public string UnitVisible { get; set; }
        public string PrefixSource { get; set; }
        public string SignSource { get; set; }
        public string SpliteSource { get; set; }
        public string DrawMarkSign { get; set; }
    }

    /// <summary>风管独立标注设置</summary>
    public class DuctIndependentData
    {
        /// <summary>
        /// Seven flags that start false, plus two texts that start null.
        /// </summary>
        public bool IsAir { get; set; }
        public bool IsCode { get; set; }
        public bool IsLevel { get; set; }
        public bool IsLine { get; set; }
        public bool IsSingle { get; set; }
        public bool IsSize { get; set; }
        public bool IsSpeed { get; set; }
        public string StrLevel { get; set; }
        public string StrLine { get; set; }
    }

    /// <summary>设备尺寸标注设置</summary>
    public class DimEquipmentData
    {
        public DimEquipmentData()
        {
        }

        /// <summary>A copy of another setting (the form edits a copy).</summary>
        public DimEquipmentData(DimEquipmentData other)
        {
            // All members are ints, strings or a bool, so the copy shares nothing mutable with the
            // source.
            DimStype = other.DimStype;
            FloorName = other.FloorName;
            DimContent = other.DimContent;
            NumberType = other.NumberType;
            NumberContent = other.NumberContent;
            IsLead = other.IsLead;
        }

        public int DimStype { get; set; }
        public string FloorName { get; set; }
        public string DimContent { get; set; }
        public int NumberType { get; set; }
        public string NumberContent { get; set; }
        public bool IsLead { get; set; }

        /// <summary>
        /// The mark text of an equipment numbered by floor: its family name, the floor's short
        /// name and the number ("FP-1F3").
        /// </summary>
        public string DimFGText(string famiName, string number)
        {
            // With famiName "AHU", FloorName "B1" and number "02", the result is "AHU-B102": a
            // hyphen follows the family name, while floor and number run together. A null
            // FloorName or number adds nothing, because string concatenation treats null as empty.
            return famiName + "-" + FloorName + number;
        }
    }
}
