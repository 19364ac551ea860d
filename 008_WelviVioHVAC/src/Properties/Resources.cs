/*
 * Exposes bitmap images embedded in the assembly as typed static properties. A single
 * ResourceManager, created the first time it is needed, looks up each image by a literal key
 * string. Every lookup passes the same static Culture value, so setting Culture once changes which
 * localized image every later read returns. Each getter fetches the object again on every read and
 * casts it to Bitmap.
 */
namespace WelviVio.HVAC.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        
        /// <summary>
        /// Stays null until ResourceManager is first read. After that, every image getter shares
        /// this one instance for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default. ResourceManager.GetObject treats a null culture as the current thread's
        /// UI culture, so lookups follow the UI language until Culture is set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The internal constructor means only this assembly can create an instance. No instance is
        /// needed, because every member is static. The suppression covers the constructor never
        /// being called.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        /// Hidden from IntelliSense unless advanced members are shown. It is public, so other code
        /// can fetch any entry by key without a typed property; for example,
        /// ResourceManager.GetObject("Air", Culture) returns the same object as Air.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager on the first read and reuses it on every later read.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded .resources in this
                    // assembly. If it does not, the first GetObject call throws
                    // MissingManifestResourceException. Culture-specific lookups fall back to the
                    // main assembly's neutral resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelviVio.HVAC.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Assigning null goes back to following the current UI culture. Images already
                // returned to callers are not affected; only later reads see the new culture.
                resourceCulture = value;
            }
        }



		/// <summary>
		/// GetObject returns null when no fallback culture has an "Air" entry, and the cast then
		/// passes that null through. If the stored object is not a Bitmap, the cast throws
		/// InvalidCastException.
		/// </summary>
		public static System.Drawing.Bitmap Air {
            get {
                // resourceCulture is read at call time, so two reads of Air taken either side of a
                // Culture change can return different images.
                object obj = ResourceManager.GetObject("Air", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Keys are matched case-sensitively by default (the manager's IgnoreCase is false), so
        /// this string must match the resource entry exactly, letter case included.
        /// </summary>
        public static System.Drawing.Bitmap FahuoMore {
            get {
                object obj = ResourceManager.GetObject("FahuoMore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DimEquipment {
            get {
                object obj = ResourceManager.GetObject("DimEquipment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This is a separate key from DimEquipment. The numeric suffix is part of the name, and
        /// the two entries are looked up on their own, with no link between them.
        /// </summary>
        public static System.Drawing.Bitmap DimEquipment01 {
            get {
                object obj = ResourceManager.GetObject("DimEquipment01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is a literal string, not taken from the property name. Renaming the property
        /// leaves the lookup unchanged, while changing only the string makes the getter return
        /// null.
        /// </summary>
        public static System.Drawing.Bitmap DimEquipmentLink {
            get {
                object obj = ResourceManager.GetObject("DimEquipmentLink", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DownLine {
            get {
                object obj = ResourceManager.GetObject("DownLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DrawLineBoxNameSizeQuantity {
            get {
                object obj = ResourceManager.GetObject("DrawLineBoxNameSizeQuantity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DrawLineBoxNameSizeQuantityAirAmount {
            get {
                object obj = ResourceManager.GetObject("DrawLineBoxNameSizeQuantityAirAmount", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DrawLineBoxSizeQuantity {
            get {
                object obj = ResourceManager.GetObject("DrawLineBoxSizeQuantity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap DrawLineBoxSizeQuantityAirAmount {
            get {
                object obj = ResourceManager.GetObject("DrawLineBoxSizeQuantityAirAmount", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// MuiltyDown and MutiDown, like MuiltyUp and MutiUp, are different keys that differ only
        /// in spelling. Each property reads only its own entry.
        /// </summary>
        public static System.Drawing.Bitmap MuiltyDown {
            get {
                object obj = ResourceManager.GetObject("MuiltyDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MuiltyUp {
            get {
                object obj = ResourceManager.GetObject("MuiltyUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MultyLine {
            get {
                object obj = ResourceManager.GetObject("MultyLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap Muti {
            get {
                object obj = ResourceManager.GetObject("Muti", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MutiDown {
            get {
                object obj = ResourceManager.GetObject("MutiDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key is spelled exactly as the stored entry is named. Any rename has to change the
        /// resource entry and this string together, or the lookup returns null.
        /// </summary>
        public static System.Drawing.Bitmap MutileAbsulateTrangleLeadWire {
            get {
                object obj = ResourceManager.GetObject("MutileAbsulateTrangleLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The 01 and 02 variants are independent entries. Nothing here picks between them; the
        /// caller decides which property to read.
        /// </summary>
        public static System.Drawing.Bitmap MutileRelativeNoTrangleNoLeadWire01 {
            get {
                object obj = ResourceManager.GetObject("MutileRelativeNoTrangleNoLeadWire01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MutileRelativeNoTrangleNoLeadWire02 {
            get {
                object obj = ResourceManager.GetObject("MutileRelativeNoTrangleNoLeadWire02", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MutilRelativeNoTrangleLeadWire {
            get {
                object obj = ResourceManager.GetObject("MutilRelativeNoTrangleLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap MutiUp {
            get {
                object obj = ResourceManager.GetObject("MutiUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap NameSizeQuantity {
            get {
                object obj = ResourceManager.GetObject("NameSizeQuantity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap NameSizeQuantityAirAmount {
            get {
                object obj = ResourceManager.GetObject("NameSizeQuantityAirAmount", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap OnLine {
            get {
                object obj = ResourceManager.GetObject("OnLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The Single/Mutil, Absulate/Relative, Trangle/NoTrangle and LeadWire/NoLeadWire parts of
        /// these names are plain text inside the key. No code here combines them or picks among the
        /// entries.
        /// </summary>
        public static System.Drawing.Bitmap SingleAbsulateNoTrangleLeadWire {
            get {
                object obj = ResourceManager.GetObject("SingleAbsulateNoTrangleLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Like the Mutile 01/02 pair, these two suffixed entries are read separately, by key.
        /// </summary>
        public static System.Drawing.Bitmap SingleAbsulateNoTrangleNoLeadWire01 {
            get {
                object obj = ResourceManager.GetObject("SingleAbsulateNoTrangleNoLeadWire01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleAbsulateNoTrangleNoLeadWire02 {
            get {
                object obj = ResourceManager.GetObject("SingleAbsulateNoTrangleNoLeadWire02", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleAbsulateTrangleLeadWire {
            get {
                object obj = ResourceManager.GetObject("SingleAbsulateTrangleLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleAbsulateTrangleNoLeadWire {
            get {
                object obj = ResourceManager.GetObject("SingleAbsulateTrangleNoLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleDown {
            get {
                object obj = ResourceManager.GetObject("SingleDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleLineDown {
            get {
                object obj = ResourceManager.GetObject("SingleLineDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleLineUp {
            get {
                object obj = ResourceManager.GetObject("SingleLineUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleRelativeNoTrangleLeadWire {
            get {
                object obj = ResourceManager.GetObject("SingleRelativeNoTrangleLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleRelativeNoTrangleNoLeadWire01 {
            get {
                object obj = ResourceManager.GetObject("SingleRelativeNoTrangleNoLeadWire01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleRelativeNoTrangleNoLeadWire02 {
            get {
                object obj = ResourceManager.GetObject("SingleRelativeNoTrangleNoLeadWire02", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleRelativeTrangleLeadWire {
            get {
                object obj = ResourceManager.GetObject("SingleRelativeTrangleLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleRelativeTrangleNoLeadWire {
            get {
                object obj = ResourceManager.GetObject("SingleRelativeTrangleNoLeadWire", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SingleUp {
            get {
                object obj = ResourceManager.GetObject("SingleUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Inside this class, an unqualified Size means this static Bitmap property rather than
        /// System.Drawing.Size. Code elsewhere reaches it as Resources.Size.
        /// </summary>
        public static System.Drawing.Bitmap Size {
            get {
                object obj = ResourceManager.GetObject("Size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SizeQuantity {
            get {
                object obj = ResourceManager.GetObject("SizeQuantity", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SizeQuantityAirAmount {
            get {
                object obj = ResourceManager.GetObject("SizeQuantityAirAmount", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The numbers in the Slope key names are just characters of the key. They are not parsed
        /// or used as values anywhere.
        /// </summary>
        public static System.Drawing.Bitmap SlopeAll100 {
            get {
                object obj = ResourceManager.GetObject("SlopeAll100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeAll1000 {
            get {
                object obj = ResourceManager.GetObject("SlopeAll1000", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeAllPoint {
            get {
                object obj = ResourceManager.GetObject("SlopeAllPoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeHalf100 {
            get {
                object obj = ResourceManager.GetObject("SlopeHalf100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeHalf1000 {
            get {
                object obj = ResourceManager.GetObject("SlopeHalf1000", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeHalfPoint {
            get {
                object obj = ResourceManager.GetObject("SlopeHalfPoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeInLineAll {
            get {
                object obj = ResourceManager.GetObject("SlopeInLineAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeInLineHalf {
            get {
                object obj = ResourceManager.GetObject("SlopeInLineHalf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeOutLineAll {
            get {
                object obj = ResourceManager.GetObject("SlopeOutLineAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SlopeOutLineHalf {
            get {
                object obj = ResourceManager.GetObject("SlopeOutLineHalf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The Stream entries follow the same pattern: one key per property, each read fresh with
        /// the shared culture on every access.
        /// </summary>
        public static System.Drawing.Bitmap StreamAll {
            get {
                object obj = ResourceManager.GetObject("StreamAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StreamHalf {
            get {
                object obj = ResourceManager.GetObject("StreamHalf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StreamInLine {
            get {
                object obj = ResourceManager.GetObject("StreamInLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StreamInLineAll {
            get {
                object obj = ResourceManager.GetObject("StreamInLineAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StreamInLineHalf {
            get {
                object obj = ResourceManager.GetObject("StreamInLineHalf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StreamOutLineAll {
            get {
                object obj = ResourceManager.GetObject("StreamOutLineAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StreamOutLineHalf {
            get {
                object obj = ResourceManager.GetObject("StreamOutLineHalf", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The order of the properties has no effect on lookup, since each one names its entry
        /// directly by key.
        /// </summary>
        public static System.Drawing.Bitmap UpLine {
            get {
                object obj = ResourceManager.GetObject("UpLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
