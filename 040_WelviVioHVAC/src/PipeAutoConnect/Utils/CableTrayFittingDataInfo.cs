/*
 * Fills a FittingSelectData from one named ListItem, setting at most one property per call. The
 * item's name is compared with keys from a lookup call, and the value is stored either as text or
 * as an int converted from text.
 */
using WelviVio.LIB;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public class CableTrayFittingDataInfo
    {
        /// <summary>
        /// 按ListItem的名称将其值赋给FittingSelectData对应的属性
        /// </summary>
        public static void SetValueForFamilyObject(FittingSelectData familyObject, ListItem item)
        {
            // A null object, a null item or an empty value leaves the object unchanged. A name
            // that matches no key also changes nothing.
            if (familyObject == null || item == null || item.Value == "")
            {
                return;
            }

            if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18302))
            {
                // Convert.ToInt32 throws FormatException for text that is not an integer. The same
                // holds for Version, Category and SubCategory.
                familyObject.Id = Convert.ToInt32(item.Value);
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18310))
            {
                familyObject.Name = item.Value;
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18322))
            {
                familyObject.Family = item.Value;
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18338))
            {
                familyObject.Image = item.Value;
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18352))
            {
                familyObject.Image2D = item.Value;
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18370))
            {
                familyObject.Version = Convert.ToInt32(item.Value);
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18388))
            {
                familyObject.Category = Convert.ToInt32(item.Value);
            }
            else if (item.Name == PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18408))
            {
                familyObject.SubCategory = Convert.ToInt32(item.Value);
            }
        }

    }

    /// <summary>
    /// Holds the fitting fields that SetValueForFamilyObject fills one item at a time.
    /// </summary>
    public class FittingSelectData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Family { get; set; }

        public string Image { get; set; }

        public string Image2D { get; set; }

        public int Version { get; set; }

        public int Category { get; set; }

        public int SubCategory { get; set; }
    }
}
