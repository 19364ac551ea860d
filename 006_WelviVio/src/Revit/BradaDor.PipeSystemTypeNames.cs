/*
 * Maps a pipe system type name, given as the enum member's name string, to a fixed Chinese label
 * through one static switch with no shared state.
 */
using System;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        /// <summary>	翻译Revit中文管道系统名称,只能翻译专有词汇,成功则返回翻译，否则返回未定义系统类型</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetPipeSystemTypeCH(string enumName)
        {
            string empty = String.Empty;
            // Matching is exact and case-sensitive, so "vent" or a name with spaces gets the
            // fallback label; a null enumName matches no case and also reaches default.
            switch (enumName)
            {
                // This label equals the default one, so callers cannot tell this name from an
                // unknown one by the result.
                case "UndefinedSystemType":
                    return empty = @"未定义系统类型";
                case "SanitarySewer":
                    return empty = @"卫生下水道";
                case "OtherPipingSystemType":
                    return empty = @"其他管道系统";
                case "Vent":
                    return empty = @"通气";
                case "FireProtectWet":
                    return empty = @"湿式消防喷淋";
                case "FireProtectDry":
                    return empty = @"干式消防喷淋";
                case "FireProtectPreAction":
                    return empty = @"预作用消防喷淋";
                case "DomesticHotWater":
                    return empty = @"生活热水";
                case "DomesticCold":
                    return empty = @"生活冷水";
                case "HydronicReturn":
                    return empty = @"循环回水";
                case "HydronicSupply":
                    return empty = @"循环供水";
                // Distinct from "DomesticCold" above, which returns its own, shorter label.
                case "DomesticColdSupply":
                    return empty = @"生活冷水供水系统";
                case "DomesticHotReturn":
                    return empty = @"生活热水回水系统";
                case "FireProtectOther":
                    return empty = @"其他消防喷淋";
                // Any unlisted name, including an empty string, ends here instead of throwing.
                default:
                    return empty = @"未定义系统类型";
            }
        }
    }
}
