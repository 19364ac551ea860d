/*
 * Converts a Revit mechanical SpaceType value into a display name, choosing the text by the
 * language the running Revit session reports. The static GetSpaceTypeName method reads the UI
 * language once per call and picks one of two switch blocks, for simplified Chinese or US English.
 * Each block maps the enum values 0 through 124 to an entry fetched by index from
 * StringProtection.StringTable. Any other language, or any value without a case, leaves the result
 * as the empty string. Nothing is cached or shared between calls, and each call performs at most
 * one table lookup.
 */
using System;
using System.Windows.Forms;

namespace WelviVio
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.DB.Mechanical;
    using System.Runtime.CompilerServices;
    using Autodesk.Revit.ApplicationServices;

    namespace Revit
    {
        public partial class BradaDor
        {
            #region 获取构件类型名称
            /// <summary>
            /// NoInlining stops the JIT from folding this method into its callers, so it is always
            /// entered as a separate call with its own stack frame. Removing the attribute would
            /// change only that; the returned text would stay the same.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static String GetSpaceTypeName(SpaceType spaceType, UIApplication uiApp)
            {
                // The result starts as the empty string. A path that matches no case, whether an
                // unhandled language or an enum value without a case, therefore returns "" rather
                // than an unassigned value. Callers can test for an empty result to see that no
                // name was produced.
                String SpaceTypeName = "";

                // The language is read from the live application on every call and never stored,
                // so the result follows whatever language the current Revit session reports. uiApp
                // must be non-null, because dereferencing a null uiApp throws
                // NullReferenceException before any lookup happens.
                LanguageType m_LangType = uiApp.Application.Language;

                // Only two LanguageType values are recognised: Chinese_Simplified here and
                // English_USA in the else-if below. For any other language neither switch runs and
                // the method returns the empty string set above. Supporting another language would
                // need a further else-if branch with its own 125 cases.
                if (m_LangType == LanguageType.Chinese_Simplified)
                {
                    // The enum is matched on its underlying integer. Each case casts a literal to
                    // SpaceType, covering 0 through 124 with one case apiece. A value outside that
                    // range, including any SpaceType member numbered above 124, falls to the
                    // default branch and yields an empty name.
                    switch (spaceType)
                    {

                        // Table indices in this branch run from 2602 (value 0) to 5788 (value 124)
                        // and never reach the English range, which starts at 5826. An index copied
                        // from the other switch by mistake would therefore return the other
                        // language's entry.
                        case (SpaceType)0: SpaceTypeName = StringProtection.StringTable.Get(2602); break;

                        case (SpaceType)1: SpaceTypeName = StringProtection.StringTable.Get(2612); break;

                        case (SpaceType)2: SpaceTypeName = StringProtection.StringTable.Get(2642); break;

                        case (SpaceType)3: SpaceTypeName = StringProtection.StringTable.Get(2678); break;

                        case (SpaceType)4: SpaceTypeName = StringProtection.StringTable.Get(2700); break;

                        case (SpaceType)5: SpaceTypeName = StringProtection.StringTable.Get(2724); break;

                        // The indices do not follow enum order: value 5 reads 2724, value 6 reads
                        // 2912 and value 7 reads 2826. The gaps between neighbouring indices also
                        // vary, so the index for a new or corrected case cannot be inferred from
                        // the cases around it.
                        case (SpaceType)6: SpaceTypeName = StringProtection.StringTable.Get(2912); break;

                        case (SpaceType)7: SpaceTypeName = StringProtection.StringTable.Get(2826); break;

                        case (SpaceType)8: SpaceTypeName = StringProtection.StringTable.Get(2856); break;

                        case (SpaceType)9: SpaceTypeName = StringProtection.StringTable.Get(3026); break;

                        case (SpaceType)10: SpaceTypeName = StringProtection.StringTable.Get(2770); break;

                        case (SpaceType)11: SpaceTypeName = StringProtection.StringTable.Get(2884); break;

                        case (SpaceType)12: SpaceTypeName = StringProtection.StringTable.Get(2938); break;

                        case (SpaceType)13: SpaceTypeName = StringProtection.StringTable.Get(3000); break;

                        case (SpaceType)14: SpaceTypeName = StringProtection.StringTable.Get(2964); break;

                        case (SpaceType)15: SpaceTypeName = StringProtection.StringTable.Get(2800); break;

                        // This is another out-of-order stretch. Value 10 reads 2770, value 15
                        // reads 2800 and value 16 reads 2744, each lower than the 2912 used by
                        // value 6. Reordering these cases is harmless because each case carries
                        // its own index, but editing an index changes only that one value's name.
                        case (SpaceType)16: SpaceTypeName = StringProtection.StringTable.Get(2744); break;

                        case (SpaceType)17: SpaceTypeName = StringProtection.StringTable.Get(3054); break;

                        case (SpaceType)18: SpaceTypeName = StringProtection.StringTable.Get(3068); break;

                        case (SpaceType)19: SpaceTypeName = StringProtection.StringTable.Get(3098); break;

                        case (SpaceType)20: SpaceTypeName = StringProtection.StringTable.Get(3112); break;

                        // Values 21 and 22 read 3166 and 3142, and values 23 and 24 read 3220 and
                        // 3200, so each pair is reversed relative to its indices. The English
                        // switch reverses the same pairs (7336/7280 and 7486/7422).
                        case (SpaceType)21: SpaceTypeName = StringProtection.StringTable.Get(3166); break;

                        case (SpaceType)22: SpaceTypeName = StringProtection.StringTable.Get(3142); break;

                        case (SpaceType)23: SpaceTypeName = StringProtection.StringTable.Get(3220); break;

                        case (SpaceType)24: SpaceTypeName = StringProtection.StringTable.Get(3200); break;

                        case (SpaceType)25: SpaceTypeName = StringProtection.StringTable.Get(3240); break;

                        case (SpaceType)26: SpaceTypeName = StringProtection.StringTable.Get(3260); break;

                        case (SpaceType)27: SpaceTypeName = StringProtection.StringTable.Get(3274); break;

                        case (SpaceType)28: SpaceTypeName = StringProtection.StringTable.Get(3300); break;

                        case (SpaceType)29: SpaceTypeName = StringProtection.StringTable.Get(3336); break;

                        case (SpaceType)30: SpaceTypeName = StringProtection.StringTable.Get(3360); break;

                        case (SpaceType)31: SpaceTypeName = StringProtection.StringTable.Get(3378); break;

                        case (SpaceType)32: SpaceTypeName = StringProtection.StringTable.Get(3408); break;

                        case (SpaceType)33: SpaceTypeName = StringProtection.StringTable.Get(3428); break;

                        // Values 34 and 35 are swapped relative to index order, with 3488 for 34
                        // and 3462 for 35. Value 40 reads 3438, which sits between the indices of
                        // values 33 (3428) and 35. The English switch has the same arrangement:
                        // 8278, 8220 and 8160.
                        case (SpaceType)34: SpaceTypeName = StringProtection.StringTable.Get(3488); break;

                        case (SpaceType)35: SpaceTypeName = StringProtection.StringTable.Get(3462); break;

                        case (SpaceType)36: SpaceTypeName = StringProtection.StringTable.Get(3508); break;

                        case (SpaceType)37: SpaceTypeName = StringProtection.StringTable.Get(3536); break;

                        case (SpaceType)38: SpaceTypeName = StringProtection.StringTable.Get(3580); break;

                        case (SpaceType)39: SpaceTypeName = StringProtection.StringTable.Get(3560); break;

                        case (SpaceType)40: SpaceTypeName = StringProtection.StringTable.Get(3438); break;

                        case (SpaceType)41: SpaceTypeName = StringProtection.StringTable.Get(3604); break;

                        case (SpaceType)42: SpaceTypeName = StringProtection.StringTable.Get(3616); break;

                        // Values 43 to 47 read 3742, 3666, 3780, 3630 and 3702, alternating up and
                        // down. The English cases for the same values (8902, 8720, 8986, 8634,
                        // 8806) rise and fall in the same pattern, which gives a quick cross-check
                        // when editing either switch.
                        case (SpaceType)43: SpaceTypeName = StringProtection.StringTable.Get(3742); break;

                        case (SpaceType)44: SpaceTypeName = StringProtection.StringTable.Get(3666); break;

                        case (SpaceType)45: SpaceTypeName = StringProtection.StringTable.Get(3780); break;

                        case (SpaceType)46: SpaceTypeName = StringProtection.StringTable.Get(3630); break;

                        case (SpaceType)47: SpaceTypeName = StringProtection.StringTable.Get(3702); break;

                        case (SpaceType)48: SpaceTypeName = StringProtection.StringTable.Get(3816); break;

                        case (SpaceType)49: SpaceTypeName = StringProtection.StringTable.Get(3830); break;

                        case (SpaceType)50: SpaceTypeName = StringProtection.StringTable.Get(3840); break;

                        case (SpaceType)51: SpaceTypeName = StringProtection.StringTable.Get(3870); break;

                        case (SpaceType)52: SpaceTypeName = StringProtection.StringTable.Get(3892); break;

                        case (SpaceType)53: SpaceTypeName = StringProtection.StringTable.Get(3928); break;

                        case (SpaceType)54: SpaceTypeName = StringProtection.StringTable.Get(3952); break;

                        case (SpaceType)55: SpaceTypeName = StringProtection.StringTable.Get(3974); break;

                        case (SpaceType)56: SpaceTypeName = StringProtection.StringTable.Get(3998); break;

                        case (SpaceType)57: SpaceTypeName = StringProtection.StringTable.Get(4020); break;

                        case (SpaceType)58: SpaceTypeName = StringProtection.StringTable.Get(4042); break;

                        case (SpaceType)59: SpaceTypeName = StringProtection.StringTable.Get(4068); break;

                        case (SpaceType)60: SpaceTypeName = StringProtection.StringTable.Get(4106); break;

                        case (SpaceType)61: SpaceTypeName = StringProtection.StringTable.Get(4120); break;

                        case (SpaceType)62: SpaceTypeName = StringProtection.StringTable.Get(4180); break;

                        case (SpaceType)63: SpaceTypeName = StringProtection.StringTable.Get(4206); break;

                        // Value 64 reads 4156, below both 62 (4180) and 63 (4206). The English
                        // switch shows the same shape, with 10024 below 10082 and 10168.
                        case (SpaceType)64: SpaceTypeName = StringProtection.StringTable.Get(4156); break;

                        case (SpaceType)65: SpaceTypeName = StringProtection.StringTable.Get(4232); break;

                        case (SpaceType)66: SpaceTypeName = StringProtection.StringTable.Get(4272); break;

                        case (SpaceType)67: SpaceTypeName = StringProtection.StringTable.Get(4314); break;

                        case (SpaceType)68: SpaceTypeName = StringProtection.StringTable.Get(4350); break;

                        case (SpaceType)69: SpaceTypeName = StringProtection.StringTable.Get(4378); break;

                        case (SpaceType)70: SpaceTypeName = StringProtection.StringTable.Get(4390); break;

                        case (SpaceType)71: SpaceTypeName = StringProtection.StringTable.Get(4410); break;

                        case (SpaceType)72: SpaceTypeName = StringProtection.StringTable.Get(4434); break;

                        case (SpaceType)73: SpaceTypeName = StringProtection.StringTable.Get(4460); break;

                        case (SpaceType)74: SpaceTypeName = StringProtection.StringTable.Get(4500); break;

                        case (SpaceType)75: SpaceTypeName = StringProtection.StringTable.Get(4540); break;

                        // Values 76 and 77 read 4580 and 4560. Values 79 to 84 read 4704, 4648,
                        // 4612, 4668, 4686 and 4630. The English branch follows the same rising
                        // and falling pattern for these values (11094/11044, and 11400 through
                        // 11198).
                        case (SpaceType)76: SpaceTypeName = StringProtection.StringTable.Get(4580); break;

                        case (SpaceType)77: SpaceTypeName = StringProtection.StringTable.Get(4560); break;

                        case (SpaceType)78: SpaceTypeName = StringProtection.StringTable.Get(4604); break;

                        case (SpaceType)79: SpaceTypeName = StringProtection.StringTable.Get(4704); break;

                        case (SpaceType)80: SpaceTypeName = StringProtection.StringTable.Get(4648); break;

                        case (SpaceType)81: SpaceTypeName = StringProtection.StringTable.Get(4612); break;

                        case (SpaceType)82: SpaceTypeName = StringProtection.StringTable.Get(4668); break;

                        case (SpaceType)83: SpaceTypeName = StringProtection.StringTable.Get(4686); break;

                        case (SpaceType)84: SpaceTypeName = StringProtection.StringTable.Get(4630); break;

                        case (SpaceType)85: SpaceTypeName = StringProtection.StringTable.Get(4726); break;

                        case (SpaceType)86: SpaceTypeName = StringProtection.StringTable.Get(4742); break;

                        case (SpaceType)87: SpaceTypeName = StringProtection.StringTable.Get(4772); break;

                        case (SpaceType)88: SpaceTypeName = StringProtection.StringTable.Get(4798); break;

                        case (SpaceType)89: SpaceTypeName = StringProtection.StringTable.Get(4826); break;

                        case (SpaceType)90: SpaceTypeName = StringProtection.StringTable.Get(4848); break;

                        case (SpaceType)91: SpaceTypeName = StringProtection.StringTable.Get(4902); break;

                        case (SpaceType)92: SpaceTypeName = StringProtection.StringTable.Get(4966); break;

                        case (SpaceType)93: SpaceTypeName = StringProtection.StringTable.Get(4986); break;

                        // Values 91 to 94 read 4902, 4966, 4986 and 4932, so value 94 drops back
                        // below 92. In English the same values read 11910, 12082, 12120 and 11984,
                        // with the same dip at 94.
                        case (SpaceType)94: SpaceTypeName = StringProtection.StringTable.Get(4932); break;

                        case (SpaceType)95: SpaceTypeName = StringProtection.StringTable.Get(5006); break;

                        case (SpaceType)96: SpaceTypeName = StringProtection.StringTable.Get(5036); break;

                        case (SpaceType)97: SpaceTypeName = StringProtection.StringTable.Get(5066); break;

                        case (SpaceType)98: SpaceTypeName = StringProtection.StringTable.Get(5104); break;

                        case (SpaceType)99: SpaceTypeName = StringProtection.StringTable.Get(5136); break;

                        case (SpaceType)100: SpaceTypeName = StringProtection.StringTable.Get(5164); break;

                        case (SpaceType)101: SpaceTypeName = StringProtection.StringTable.Get(5194); break;

                        case (SpaceType)102: SpaceTypeName = StringProtection.StringTable.Get(5222); break;

                        case (SpaceType)103: SpaceTypeName = StringProtection.StringTable.Get(5252); break;

                        case (SpaceType)104: SpaceTypeName = StringProtection.StringTable.Get(5274); break;

                        case (SpaceType)105: SpaceTypeName = StringProtection.StringTable.Get(5290); break;

                        case (SpaceType)106: SpaceTypeName = StringProtection.StringTable.Get(5326); break;

                        case (SpaceType)107: SpaceTypeName = StringProtection.StringTable.Get(5372); break;

                        // Values 108, 109 and 110 read 5454, 5422 and 5394, descending while the
                        // enum ascends. The English cases for the same values (13218, 13164,
                        // 13110) descend in the same way.
                        case (SpaceType)108: SpaceTypeName = StringProtection.StringTable.Get(5454); break;

                        case (SpaceType)109: SpaceTypeName = StringProtection.StringTable.Get(5422); break;

                        case (SpaceType)110: SpaceTypeName = StringProtection.StringTable.Get(5394); break;

                        case (SpaceType)111: SpaceTypeName = StringProtection.StringTable.Get(5486); break;

                        case (SpaceType)112: SpaceTypeName = StringProtection.StringTable.Get(5516); break;

                        case (SpaceType)113: SpaceTypeName = StringProtection.StringTable.Get(5538); break;

                        case (SpaceType)114: SpaceTypeName = StringProtection.StringTable.Get(5552); break;

                        case (SpaceType)115: SpaceTypeName = StringProtection.StringTable.Get(5578); break;

                        case (SpaceType)116: SpaceTypeName = StringProtection.StringTable.Get(5608); break;

                        case (SpaceType)117: SpaceTypeName = StringProtection.StringTable.Get(5628); break;

                        case (SpaceType)118: SpaceTypeName = StringProtection.StringTable.Get(5660); break;

                        case (SpaceType)119: SpaceTypeName = StringProtection.StringTable.Get(5680); break;

                        case (SpaceType)120: SpaceTypeName = StringProtection.StringTable.Get(5702); break;

                        case (SpaceType)121: SpaceTypeName = StringProtection.StringTable.Get(5710); break;

                        case (SpaceType)122: SpaceTypeName = StringProtection.StringTable.Get(5736); break;

                        case (SpaceType)123: SpaceTypeName = StringProtection.StringTable.Get(5770); break;

                        // Value 124 is the last handled member in both switches. A SpaceType value
                        // beyond it needs a case here and in the English switch. Otherwise it
                        // returns an empty name, without any error, in whichever language lacks
                        // the case.
                        case (SpaceType)124: SpaceTypeName = StringProtection.StringTable.Get(5788); break;

                        // default also catches integers cast to SpaceType that name no member,
                        // because C# lets an enum variable hold any value of its underlying type.
                        // Assigning "" again matches the initial value, so this branch yields the
                        // same empty result as an unhandled language.
                        default: SpaceTypeName = ""; break;

                    }
                }
                else if (m_LangType == LanguageType.English_USA)
                {
                    // This switch mirrors the Chinese one value for value, from 0 through 124, but
                    // uses indices from 5826 to 13988. Because the lowest English index is above
                    // the highest Chinese one (5788), an English case always reads a larger index
                    // than the Chinese case for the same value. For example, value 0 reads 2602
                    // above and 5826 here.
                    switch (spaceType)
                    {
                        case (SpaceType)0: SpaceTypeName = StringProtection.StringTable.Get(5826); break;

                        case (SpaceType)1: SpaceTypeName = StringProtection.StringTable.Get(5858); break;

                        case (SpaceType)2: SpaceTypeName = StringProtection.StringTable.Get(5934); break;

                        case (SpaceType)3: SpaceTypeName = StringProtection.StringTable.Get(5994); break;

                        case (SpaceType)4: SpaceTypeName = StringProtection.StringTable.Get(6036); break;

                        case (SpaceType)5: SpaceTypeName = StringProtection.StringTable.Get(6100); break;

                        // Value 6 reads 6638, above both neighbours: 6100 for value 5 and 6390 for
                        // value 7. This matches the Chinese switch, where value 6 (2912) also
                        // exceeds both of its neighbours.
                        case (SpaceType)6: SpaceTypeName = StringProtection.StringTable.Get(6638); break;

                        case (SpaceType)7: SpaceTypeName = StringProtection.StringTable.Get(6390); break;

                        case (SpaceType)8: SpaceTypeName = StringProtection.StringTable.Get(6472); break;

                        case (SpaceType)9: SpaceTypeName = StringProtection.StringTable.Get(6974); break;

                        case (SpaceType)10: SpaceTypeName = StringProtection.StringTable.Get(6230); break;

                        case (SpaceType)11: SpaceTypeName = StringProtection.StringTable.Get(6542); break;

                        case (SpaceType)12: SpaceTypeName = StringProtection.StringTable.Get(6714); break;

                        case (SpaceType)13: SpaceTypeName = StringProtection.StringTable.Get(6904); break;

                        case (SpaceType)14: SpaceTypeName = StringProtection.StringTable.Get(6812); break;

                        case (SpaceType)15: SpaceTypeName = StringProtection.StringTable.Get(6316); break;

                        case (SpaceType)16: SpaceTypeName = StringProtection.StringTable.Get(6158); break;

                        case (SpaceType)17: SpaceTypeName = StringProtection.StringTable.Get(7050); break;

                        case (SpaceType)18: SpaceTypeName = StringProtection.StringTable.Get(7090); break;

                        case (SpaceType)19: SpaceTypeName = StringProtection.StringTable.Get(7154); break;

                        case (SpaceType)20: SpaceTypeName = StringProtection.StringTable.Get(7206); break;

                        // Values 21 to 24 read 7336, 7280, 7486 and 7422. These are the same two
                        // reversed pairs seen in the Chinese branch, so the relative order of the
                        // two blocks stays aligned here.
                        case (SpaceType)21: SpaceTypeName = StringProtection.StringTable.Get(7336); break;

                        case (SpaceType)22: SpaceTypeName = StringProtection.StringTable.Get(7280); break;

                        case (SpaceType)23: SpaceTypeName = StringProtection.StringTable.Get(7486); break;

                        case (SpaceType)24: SpaceTypeName = StringProtection.StringTable.Get(7422); break;

                        case (SpaceType)25: SpaceTypeName = StringProtection.StringTable.Get(7554); break;

                        case (SpaceType)26: SpaceTypeName = StringProtection.StringTable.Get(7620); break;

                        case (SpaceType)27: SpaceTypeName = StringProtection.StringTable.Get(7662); break;

                        case (SpaceType)28: SpaceTypeName = StringProtection.StringTable.Get(7754); break;

                        case (SpaceType)29: SpaceTypeName = StringProtection.StringTable.Get(7872); break;

                        case (SpaceType)30: SpaceTypeName = StringProtection.StringTable.Get(7940); break;

                        case (SpaceType)31: SpaceTypeName = StringProtection.StringTable.Get(7988); break;

                        case (SpaceType)32: SpaceTypeName = StringProtection.StringTable.Get(8064); break;

                        case (SpaceType)33: SpaceTypeName = StringProtection.StringTable.Get(8134); break;

                        case (SpaceType)34: SpaceTypeName = StringProtection.StringTable.Get(8278); break;

                        case (SpaceType)35: SpaceTypeName = StringProtection.StringTable.Get(8220); break;

                        case (SpaceType)36: SpaceTypeName = StringProtection.StringTable.Get(8320); break;

                        case (SpaceType)37: SpaceTypeName = StringProtection.StringTable.Get(8394); break;

                        case (SpaceType)38: SpaceTypeName = StringProtection.StringTable.Get(8492); break;

                        case (SpaceType)39: SpaceTypeName = StringProtection.StringTable.Get(8436); break;

                        case (SpaceType)40: SpaceTypeName = StringProtection.StringTable.Get(8160); break;

                        case (SpaceType)41: SpaceTypeName = StringProtection.StringTable.Get(8552); break;

                        case (SpaceType)42: SpaceTypeName = StringProtection.StringTable.Get(8590); break;

                        // Values 43 to 47 alternate (8902, 8720, 8986, 8634, 8806) in step with
                        // the Chinese indices for those values. A case whose direction of change
                        // differed from the Chinese branch would point to an edit worth rechecking
                        // against the table.
                        case (SpaceType)43: SpaceTypeName = StringProtection.StringTable.Get(8902); break;

                        case (SpaceType)44: SpaceTypeName = StringProtection.StringTable.Get(8720); break;

                        case (SpaceType)45: SpaceTypeName = StringProtection.StringTable.Get(8986); break;

                        case (SpaceType)46: SpaceTypeName = StringProtection.StringTable.Get(8634); break;

                        case (SpaceType)47: SpaceTypeName = StringProtection.StringTable.Get(8806); break;

                        case (SpaceType)48: SpaceTypeName = StringProtection.StringTable.Get(9098); break;

                        case (SpaceType)49: SpaceTypeName = StringProtection.StringTable.Get(9144); break;

                        case (SpaceType)50: SpaceTypeName = StringProtection.StringTable.Get(9180); break;

                        case (SpaceType)51: SpaceTypeName = StringProtection.StringTable.Get(9246); break;

                        case (SpaceType)52: SpaceTypeName = StringProtection.StringTable.Get(9328); break;

                        case (SpaceType)53: SpaceTypeName = StringProtection.StringTable.Get(9404); break;

                        case (SpaceType)54: SpaceTypeName = StringProtection.StringTable.Get(9470); break;

                        case (SpaceType)55: SpaceTypeName = StringProtection.StringTable.Get(9524); break;

                        case (SpaceType)56: SpaceTypeName = StringProtection.StringTable.Get(9594); break;

                        case (SpaceType)57: SpaceTypeName = StringProtection.StringTable.Get(9672); break;

                        case (SpaceType)58: SpaceTypeName = StringProtection.StringTable.Get(9726); break;

                        case (SpaceType)59: SpaceTypeName = StringProtection.StringTable.Get(9802); break;

                        case (SpaceType)60: SpaceTypeName = StringProtection.StringTable.Get(9898); break;

                        case (SpaceType)61: SpaceTypeName = StringProtection.StringTable.Get(9934); break;

                        case (SpaceType)62: SpaceTypeName = StringProtection.StringTable.Get(10082); break;

                        case (SpaceType)63: SpaceTypeName = StringProtection.StringTable.Get(10168); break;

                        // Value 64 reads 10024, below 62 (10082) and 63 (10168), in line with the
                        // Chinese 4156, 4180 and 4206.
                        case (SpaceType)64: SpaceTypeName = StringProtection.StringTable.Get(10024); break;

                        case (SpaceType)65: SpaceTypeName = StringProtection.StringTable.Get(10252); break;

                        case (SpaceType)66: SpaceTypeName = StringProtection.StringTable.Get(10336); break;

                        case (SpaceType)67: SpaceTypeName = StringProtection.StringTable.Get(10434); break;

                        case (SpaceType)68: SpaceTypeName = StringProtection.StringTable.Get(10518); break;

                        case (SpaceType)69: SpaceTypeName = StringProtection.StringTable.Get(10610); break;

                        case (SpaceType)70: SpaceTypeName = StringProtection.StringTable.Get(10646); break;

                        case (SpaceType)71: SpaceTypeName = StringProtection.StringTable.Get(10706); break;

                        case (SpaceType)72: SpaceTypeName = StringProtection.StringTable.Get(10748); break;

                        case (SpaceType)73: SpaceTypeName = StringProtection.StringTable.Get(10810); break;

                        case (SpaceType)74: SpaceTypeName = StringProtection.StringTable.Get(10892); break;

                        case (SpaceType)75: SpaceTypeName = StringProtection.StringTable.Get(10986); break;

                        case (SpaceType)76: SpaceTypeName = StringProtection.StringTable.Get(11094); break;

                        case (SpaceType)77: SpaceTypeName = StringProtection.StringTable.Get(11044); break;

                        case (SpaceType)78: SpaceTypeName = StringProtection.StringTable.Get(11144); break;

                        case (SpaceType)79: SpaceTypeName = StringProtection.StringTable.Get(11400); break;

                        case (SpaceType)80: SpaceTypeName = StringProtection.StringTable.Get(11228); break;

                        case (SpaceType)81: SpaceTypeName = StringProtection.StringTable.Get(11158); break;

                        case (SpaceType)82: SpaceTypeName = StringProtection.StringTable.Get(11292); break;

                        case (SpaceType)83: SpaceTypeName = StringProtection.StringTable.Get(11358); break;

                        case (SpaceType)84: SpaceTypeName = StringProtection.StringTable.Get(11198); break;

                        case (SpaceType)85: SpaceTypeName = StringProtection.StringTable.Get(11458); break;

                        case (SpaceType)86: SpaceTypeName = StringProtection.StringTable.Get(11496); break;

                        case (SpaceType)87: SpaceTypeName = StringProtection.StringTable.Get(11568); break;

                        case (SpaceType)88: SpaceTypeName = StringProtection.StringTable.Get(11648); break;

                        case (SpaceType)89: SpaceTypeName = StringProtection.StringTable.Get(11718); break;

                        case (SpaceType)90: SpaceTypeName = StringProtection.StringTable.Get(11788); break;

                        case (SpaceType)91: SpaceTypeName = StringProtection.StringTable.Get(11910); break;

                        case (SpaceType)92: SpaceTypeName = StringProtection.StringTable.Get(12082); break;

                        case (SpaceType)93: SpaceTypeName = StringProtection.StringTable.Get(12120); break;

                        // Value 94 reads 11984, below 92 (12082) and 93 (12120). The Chinese
                        // branch has the same dip at 94 (4932).
                        case (SpaceType)94: SpaceTypeName = StringProtection.StringTable.Get(11984); break;

                        case (SpaceType)95: SpaceTypeName = StringProtection.StringTable.Get(12160); break;

                        case (SpaceType)96: SpaceTypeName = StringProtection.StringTable.Get(12236); break;

                        case (SpaceType)97: SpaceTypeName = StringProtection.StringTable.Get(12326); break;

                        case (SpaceType)98: SpaceTypeName = StringProtection.StringTable.Get(12422); break;

                        case (SpaceType)99: SpaceTypeName = StringProtection.StringTable.Get(12510); break;

                        case (SpaceType)100: SpaceTypeName = StringProtection.StringTable.Get(12582); break;

                        case (SpaceType)101: SpaceTypeName = StringProtection.StringTable.Get(12660); break;

                        case (SpaceType)102: SpaceTypeName = StringProtection.StringTable.Get(12724); break;

                        case (SpaceType)103: SpaceTypeName = StringProtection.StringTable.Get(12804); break;

                        case (SpaceType)104: SpaceTypeName = StringProtection.StringTable.Get(12852); break;

                        case (SpaceType)105: SpaceTypeName = StringProtection.StringTable.Get(12868); break;

                        case (SpaceType)106: SpaceTypeName = StringProtection.StringTable.Get(12968); break;

                        case (SpaceType)107: SpaceTypeName = StringProtection.StringTable.Get(13062); break;

                        case (SpaceType)108: SpaceTypeName = StringProtection.StringTable.Get(13218); break;

                        case (SpaceType)109: SpaceTypeName = StringProtection.StringTable.Get(13164); break;

                        case (SpaceType)110: SpaceTypeName = StringProtection.StringTable.Get(13110); break;

                        case (SpaceType)111: SpaceTypeName = StringProtection.StringTable.Get(13290); break;

                        case (SpaceType)112: SpaceTypeName = StringProtection.StringTable.Get(13354); break;

                        case (SpaceType)113: SpaceTypeName = StringProtection.StringTable.Get(13398); break;

                        case (SpaceType)114: SpaceTypeName = StringProtection.StringTable.Get(13420); break;

                        case (SpaceType)115: SpaceTypeName = StringProtection.StringTable.Get(13486); break;

                        case (SpaceType)116: SpaceTypeName = StringProtection.StringTable.Get(13568); break;

                        case (SpaceType)117: SpaceTypeName = StringProtection.StringTable.Get(13624); break;

                        case (SpaceType)118: SpaceTypeName = StringProtection.StringTable.Get(13698); break;

                        case (SpaceType)119: SpaceTypeName = StringProtection.StringTable.Get(13734); break;

                        case (SpaceType)120: SpaceTypeName = StringProtection.StringTable.Get(13772); break;

                        case (SpaceType)121: SpaceTypeName = StringProtection.StringTable.Get(13792); break;

                        case (SpaceType)122: SpaceTypeName = StringProtection.StringTable.Get(13858); break;

                        case (SpaceType)123: SpaceTypeName = StringProtection.StringTable.Get(13946); break;

                        // This is the final English case. Together with the 124 cases above it,
                        // value 124 completes the same 0 to 124 coverage as the Chinese switch, so
                        // both languages name exactly the same set of values.
                        case (SpaceType)124: SpaceTypeName = StringProtection.StringTable.Get(13988); break;
                        // As in the Chinese branch, values with no case, including out-of-range
                        // casts, produce an empty string rather than an exception. A caller cannot
                        // tell from the result alone whether the language or the value was
                        // unsupported.
                        default: SpaceTypeName = ""; break;
                    }
                }

                // The single exit returns whatever the chosen branch assigned: a table entry for a
                // handled language and value, otherwise the empty string. For example, with
                // LanguageType.English_USA and spaceType equal to (SpaceType)0, the method returns
                // StringTable.Get(5826). With Chinese_Simplified the same value returns
                // StringTable.Get(2602). With any other LanguageType it returns "" without calling
                // StringTable at all.
                return SpaceTypeName;
            }
            #endregion
        }
    }
}
