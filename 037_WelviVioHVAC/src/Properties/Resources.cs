/*
 * Gives typed access to bitmaps stored in the assembly's resources. Each static property looks up
 * the key equal to its own name through this class's ResourceManager for resourceCulture, then
 * casts the result to Bitmap. Nothing is cached in these getters, so every read performs the
 * lookup again. If the key is absent, GetObject returns null and so does the property. If the
 * stored object isn't a Bitmap, the cast throws InvalidCastException.
 */
namespace WelviVio.HVAC.Properties {
    /// <summary>The pictures of 037's forms (the art was not shipped: blank placeholders).</summary>
    public partial class Resources {

        /// <summary>
        /// The key string must match the stored resource name exactly. Renaming the property alone
        /// is harmless, but changing the string breaks the lookup.
        /// </summary>
        public static System.Drawing.Bitmap DQBianyuan {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DQBianyuan", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap FmICGRqraS {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("FmICGRqraS", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap JMBianyuan {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("JMBianyuan", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap KWjC30PQSH {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("KWjC30PQSH", resourceCulture)));
            }
        }

        /// <summary>
        /// LayAirTerminalColRow and the next property use two separate keys with their words
        /// swapped; mixing them up swaps the pictures shown.
        /// </summary>
        public static System.Drawing.Bitmap LayAirTerminalColRow {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LayAirTerminalColRow", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap LayAirTerminalRowCol {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LayAirTerminalRowCol", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap LaySprinklersMid {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LaySprinklersMid", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap PLbianyuan {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("PLbianyuan", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap SBianyuan {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SBianyuan", resourceCulture)));
            }
        }

        /// <summary>
        /// SystemLayOut and UserLayOut below follow the same pattern: each returns null rather than
        /// throwing when its entry is missing.
        /// </summary>
        public static System.Drawing.Bitmap SystemLayOut {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SystemLayOut", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap U7KCuS3baH {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("U7KCuS3baH", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap UserLayOut {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("UserLayOut", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap WavCTwGbSO {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("WavCTwGbSO", resourceCulture)));
            }
        }

        /// <summary>
        /// Key lookups are case-sensitive by default, so this lowercase-initial key must keep its
        /// exact casing.
        /// </summary>
        public static System.Drawing.Bitmap ciyCjLaDrR {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("ciyCjLaDrR", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap danimogai {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("danimogai", resourceCulture)));
            }
        }

        /// <summary>
        /// pack_img_14_19 to pack_img_14_23 are five independent keys, and each getter fetches only
        /// its own entry.
        /// </summary>
        public static System.Drawing.Bitmap pack_img_14_19 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pack_img_14_19", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap pack_img_14_20 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pack_img_14_20", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap pack_img_14_21 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pack_img_14_21", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap pack_img_14_22 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pack_img_14_22", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap pack_img_14_23 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("pack_img_14_23", resourceCulture)));
            }
        }

        /// <summary>
        /// The trailing underscore is part of the key and must be kept.
        /// </summary>
        public static System.Drawing.Bitmap piping_media_5_ {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("piping_media_5_", resourceCulture)));
            }
        }

        /// <summary>
        /// The property name and its key are the same non-ASCII text, and the string is compared
        /// character for character.
        /// </summary>
        public static System.Drawing.Bitmap 圆形 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("圆形", resourceCulture)));
            }
        }

        /// <summary>
        /// Each of these three non-ASCII keys is looked up independently, so a missing one yields
        /// null while the others still load.
        /// </summary>
        public static System.Drawing.Bitmap 百叶 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("百叶", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap 矩形 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("矩形", resourceCulture)));
            }
        }
    }
}
