/*
 * Holds shared strings, name lists, default numbers and Revit geometry values as static fields,
 * and LimitValueFactory maps a kind index to length, width and thickness limits. Most strings are
 * read once from StringTable by index while the static fields are initialized, and getters and
 * properties then return those same values. A few setters replace path and current-value strings
 * at run time. The output-path properties read the fields on every access, so a setter must run
 * before such a getter for the new value to show. GetElementIdByNames keeps one element id per
 * document in two static fields.
 */
using StringProtection;
namespace ValteNia
{
    using System;

    /// <summary>
    /// Static field initializers run once, in textual order, before the first use of a static
    /// field, so every StringTable lookup below happens at that point rather than on each getter
    /// call.
    /// </summary>
    public static class StaticRescource
    {
        private static string strCreateOffset = StringTable.Get(2462);
        public static string Str_CreateOffest => strCreateOffset;

        private static string strCreateReversed = StringTable.Get(2490);
        public static string Str_CreateReversed => strCreateReversed;

        private static string strName = StringTable.Get(2522);
        internal static string GetStrName()
        {
            return strName;
        }

        /// <summary>
        /// A one-entry array. Its getter returns this same instance, so a change a caller makes to
        /// an element is seen by every later caller.
        /// </summary>
        private static string[] strArrayNames = new string[]
        {
            StringTable.Get(668),
        };
        internal static string[] GetStrArrayNames()
        {
            return strArrayNames;
        }

        private static string strCategory = StringTable.Get(2534);
        internal static string GetStrCategory()
        {
            return strCategory;
        }

        /// <summary>
        /// Starts as a table string and can be replaced through SetStrCurrentValue. There is no
        /// check, so null or empty values are stored as given.
        /// </summary>
        private static string strCurrentValue = StringTable.Get(2566);
        internal static void SetStrCurrentValue(string value)
        {
            strCurrentValue = value;
        }

        internal static string GetStrCurrentValue()
        {
            return strCurrentValue;
        }

        /// <summary>
        /// Its getter returns this array instance itself, not a copy, so callers that write into it
        /// change the values later callers get.
        /// </summary>
        private static double[] defaultValues = new double[] { 1075, 196, 307 };
        internal static double[] GetDefaultValues()
        {
            return defaultValues;
        }

        internal static string StrParameterKey = StringTable.Get(2622);

        private static string strLength = StringTable.Get(2628);
        public static string StrLength => strLength;

        private static string strHeight = StringTable.Get(2636);
        public static string Strheight => strHeight;

        private static string strPipe = StringTable.Get(1402);
        internal static string GetStrPipe()
        {
            return strPipe;
        }

        private static string strSupport = StringTable.Get(2644);
        internal static string GetStrSupport()
        {
            return strSupport;
        }

        private static string strEquipment = StringTable.Get(1308);
        internal static string GetStrEquipment()
        {
            return strEquipment;
        }

        private static string strRfa = StringTable.Get(454);

        public static string StrRfa => strRfa;

        private static string strWidth = StringTable.Get(1052);
        public static string StrWidth => strWidth;

        private static string strStartHeight = StringTable.Get(2656);
        public static string StartHeight => strStartHeight;

        private static string strEndHeight = StringTable.Get(2670);
        public static string EndHeight => strEndHeight;

        private static string strStartDistanceFloor = StringTable.Get(2684);
        public static string StartDistanceFloor => strStartDistanceFloor;

        private static string strEndDistanceFloor = StringTable.Get(2698);
        public static string EndDistanceFloor => strEndDistanceFloor;

        private static string strOffsetValue = StringTable.Get(1620);
        public static string OffsetValue => strOffsetValue;

        /// <summary>
        /// Both path fields start from table strings and are replaced only by the two setters
        /// below. The properties that read them reflect the latest set value.
        /// </summary>
        private static string strPathOut = StringTable.Get(2774);
        private static string strPipePathOut = StringTable.Get(2802);
        public static void SetStrPathOutPut(string input)
        {
            strPathOut = input;
        }

        public static void SetPipePathOutPut(string input)
        {
            strPipePathOut = input;
        }

        private static string strTempNameOfOutPut = StringTable.Get(2892);
        /// <summary>
        /// Built on each read by joining the current path field and the temp name with no
        /// separator, so with a path of "dir/" and a name of "out" it yields "dir/out". A path
        /// without a trailing separator runs straight into the name.
        /// </summary>
        public static string StrPathOutPut => StaticRescource.strPathOut + strTempNameOfOutPut;

        public static string StrPipePathOutPut => StaticRescource.strPipePathOut;

        public static string StrPathOut => StaticRescource.strPathOut;

        public static string StrPipePathOut
        {
            get
            {
                return StaticRescource.strPipePathOut;
            }
        }

        public static string StrTempNameOfOutPut => strTempNameOfOutPut;

        /// <summary>
        /// Replaced through SetStrPathFamilyTemplate and read through StrPathFamilyTemplate further
        /// down, which returns whatever was last set.
        /// </summary>
        private static string strPathFamilyTemplate = StringTable.Get(2928);
        internal static void SetStrPathFamilyTemplate(string m)
        {
            strPathFamilyTemplate = m;
        }

        private static string strUseFamilyPath = StringTable.Get(3024);
        public static void SetStrUseFamilyPath(string input)
        {
            strUseFamilyPath = input;
        }
        internal static string GetStrUseFamilyPath()
        {
            return strUseFamilyPath;
        }

        private static string strUsePipeFamilyPath = StringTable.Get(3126);
        public static void SetStrUsePipeFamilyPath(string input)
        {
            strUsePipeFamilyPath = input;
        }

        public static string StrUsePipeFamilyPath => strUsePipeFamilyPath;

        private static string strUseEquipmentFamilyPath = StringTable.Get(3242);
        public static void SetStrUseEquipmentFamilyPath(string input)
        {
            strUseEquipmentFamilyPath = input;
        }
        public static string StrUseEquipmentFamilyPath => strUseEquipmentFamilyPath;

        /// <summary>
        /// Six entries, with one table index appearing at positions 2, 4 and 5. Those three
        /// positions therefore hold equal strings.
        /// </summary>
        private static string[] strArrayUseFamilyNames = new string[]
        {
            StringTable.Get(3368),
            StringTable.Get(3380),
            StringTable.Get(3392),
            StringTable.Get(3410),
            StringTable.Get(3392),
            StringTable.Get(3392),
        };
        internal static string[] GetStrArrayUseFamilyNames()
        {
            return strArrayUseFamilyNames;
        }

        /// <summary>
        /// Nine entries, the same count as kindValues below.
        /// </summary>
        private static string[] strArrayKindNames = new string[]
        {
            StringTable.Get(3428),
            StringTable.Get(3446),
            StringTable.Get(3464),
            StringTable.Get(3488),
            StringTable.Get(3512),
            StringTable.Get(3522),
            StringTable.Get(3538),
            StringTable.Get(3554),
            StringTable.Get(3576),
        };
        internal static string[] GetStrArrayKindNames()
        {
            return strArrayKindNames;
        }

        /// <summary>
        /// The property below returns this array itself, so elements changed by a caller stay
        /// changed for every other caller.
        /// </summary>
        private static string[] strArrayUsePipeFamilyNames = new string[]
        {
            StringTable.Get(3598),
            StringTable.Get(3614),
            StringTable.Get(3628),
            StringTable.Get(3642),
            StringTable.Get(3656),
        };
        public static string[] StrArrayUsePipeFamilyNames => StaticRescource.strArrayUsePipeFamilyNames;

        private static string[] strArrayUseEquipmentFamilyNames = new string[]
        {
            StringTable.Get(3670),
            StringTable.Get(3690),
            StringTable.Get(3708),
            StringTable.Get(3726),
            StringTable.Get(3744),
        };
        public static string[] StrArrayUseEquipmentFamilyNames => StaticRescource.strArrayUseEquipmentFamilyNames;

        /// <summary>
        /// Nine entries, all 35, matching the nine entries of strArrayKindNames by count.
        /// </summary>
        private static int[] kindValues = new int[] { 35, 35, 35, 35, 35, 35, 35, 35, 35 };
        internal static int[] GetKindValues()
        {
            return kindValues;
        }

        /// <summary>
        /// Three names, returned as the shared array instance by the getter below.
        /// </summary>
        private static string[] strArrayParameterNames = new string[]
        {
            StringTable.Get(3762),
            StringTable.Get(3770),
            StringTable.Get(3778),
        };
        internal static string[] GetStrArrayParameterNames()
        {
            return strArrayParameterNames;
        }

        private static string strMessageInputNear = StringTable.Get(2740);
        public static string StrMessage_InputNear => strMessageInputNear;

        public static string StrMessage_NowCreatingFamily => strMessageNowCreatingFamily;
        private static string strMessageNowCreatingFamily = StringTable.Get(2726);

        public static string StrMessage_NowLoadFamily => strMessageNowLoadFamily;
        private static string strMessageNowLoadFamily = StringTable.Get(2712);

        /// <summary>
        /// Reads strInfo, which is declared further down. The getter runs only after all static
        /// initializers have finished, so it sees the table value.
        /// </summary>
        internal static string GetStrInfo()
        {
            return strInfo;
        }

        private static string strMessageWrongParameter = StringTable.Get(3784);
        public static string StrMessage_WrongParameter => strMessageWrongParameter;

        private static string strMessageWrongInput = StringTable.Get(3846);
        public static string StrMessage_WrongInput => strMessageWrongInput;

        /// <summary>
        /// Makes a fresh Guid on each call and returns its default string form, 36 characters with
        /// hyphens. Two calls never share a result in practice.
        /// </summary>
        internal static string GetNewGuidString()
        {
            return Guid.NewGuid().ToString();
        }

        public static string GetADateTime()
        {
            // Passes the call on to the ZalreNor string utility and adds nothing of its own.
            return ZalreNor.StringUtility.StringUtilityMethod.GetNowDateTimeString();
        }

        private static string strErrorCornerLineIntersection = StringTable.Get(3818);
        public static string StrError_cornerLineIntersection => strErrorCornerLineIntersection;

        private static string strDontWantIf = StringTable.Get(4110);
        public static string StrDontWantIf => strDontWantIf;

        private static string strErrorWrongParameter = StringTable.Get(3870);
        public static string StrError_WrongParameter => strErrorWrongParameter;

        private static string strTip = StringTable.Get(4098);
        internal static string GetStrTip()
        {
            return strTip;
        }

        public static string StrPathFamilyTemplate => strPathFamilyTemplate;

        private static string strCornerOutSide = StringTable.Get(4076);
        public static string StrCornerOutSide => strCornerOutSide;

        private static string strInfo = StringTable.Get(4124);
        /// <summary>
        /// Returns the first id found and reuses it on later calls for the same document. The
        /// lookup is tried again while the cached value is still null or the document differs.
        /// </summary>
        internal static Autodesk.Revit.DB.ElementId GetElementIdByNames(Autodesk.Revit.DB.Document m)
        {
            if (null != cachedElementId && cachedDocument == m) return cachedElementId;
            cachedDocument = m;
            // cachedDocument is stored before the lookup. If the lookup returns null, the next
            // call for the same document fails the non-null test and searches again.
            cachedElementId = Utiltiy.FindNameMatchedElement(m, strArrayElementNames);
            return cachedElementId;
        }
        /// <summary>
        /// Null means not yet found. It holds the id found in cachedDocument only.
        /// </summary>
        private static Autodesk.Revit.DB.ElementId cachedElementId = null;

        /// <summary>
        /// The document whose search filled cachedElementId. A call with another document
        /// overwrites both fields, so only one document's result is kept at a time.
        /// </summary>
        private static Autodesk.Revit.DB.Document cachedDocument = null;

        /// <summary>
        /// The names handed to Utiltiy.FindNameMatchedElement as its search list.
        /// </summary>
        private static string[] strArrayElementNames = new string[]
        {
            StringTable.Get(4020),
            StringTable.Get(4040),
            StringTable.Get(4058),
        };

        /// <summary>
        /// A bound line from (0,0,-1) to (0,0,1), two units long and centred on the origin along
        /// the Z axis. It is created once and the same object is returned each time.
        /// </summary>
        private static Autodesk.Revit.DB.Line zAxisLine = Autodesk.Revit.DB.Line.CreateBound(new Autodesk.Revit.DB.XYZ(0, 0, -1), new Autodesk.Revit.DB.XYZ(0, 0, 1));
        internal static Autodesk.Revit.DB.Line GetZAxisLine()
        {
            return zAxisLine;
        }

        private static Autodesk.Revit.DB.XYZ xDirection = new Autodesk.Revit.DB.XYZ(1, 0, 0);
        internal static Autodesk.Revit.DB.XYZ GetXDirection()
        {
            return xDirection;
        }

        /// <summary>
        /// AngleTo between the unit X and unit Y vectors gives π/2 radians, about 1.5708. This is
        /// computed once rather than written as a literal.
        /// </summary>
        private static double rightAngle = new Autodesk.Revit.DB.XYZ(1, 0, 0).AngleTo(new Autodesk.Revit.DB.XYZ(0, 1, 0));
        private static Autodesk.Revit.DB.XYZ upNormal = new Autodesk.Revit.DB.XYZ(0, 0, 1);
        private static Autodesk.Revit.DB.XYZ downNormal = new Autodesk.Revit.DB.XYZ(0, 0, -1);

        /// <summary>
        /// Only 0 selects the upward normal (0,0,1). Every other value, negative ones included,
        /// returns the downward normal (0,0,-1).
        /// </summary>
        public static Autodesk.Revit.DB.XYZ GetXYPlaneNorme(int val)
        {
            if (0 == val) return upNormal;
            else return downNormal;
        }

        private static string strErrorPointsNear = StringTable.Get(3882);
        public static string StrError_PointsNear => strErrorPointsNear;

        private static string strNonIntersection = StringTable.Get(3926);
        public static string StrNonIntersection => strNonIntersection;

        private static string strNonContinuePoint = StringTable.Get(3944);
        public static string StrNonContinuePoint => strNonContinuePoint;

        private static string strWarning = StringTable.Get(3972);
        internal static string GetStrWarning()
        {
            return strWarning;
        }

        private static string strErrorIntersection = StringTable.Get(4002);
        public static string StrErrorIntersection => strErrorIntersection;

        private static string strErrorNullValue = StringTable.Get(3900);
        public static string StrError_NullValue => strErrorNullValue;

        internal static double GetRightAngle()
        {
            return rightAngle;
        }

        /// <summary>
        /// The format string comes from the table, and m is its sole argument. The output therefore
        /// depends on that format and on the current culture's number formatting.
        /// </summary>
        internal static string GetStrFormatValue(double m)
        {
            return string.Format(StringTable.Get(2446), m);
        }
    }

    /// <summary>
    /// Each method maps a kind index to a limit. Indices it does not list, negative ones included,
    /// fall through to the final return instead of failing.
    /// </summary>
    public static class LimitValueFactory
    {
        /// <summary>
        /// Indices 2, 4 and 5 give mmToFeet(800), 3 gives mmToFeet(1040) and 0 gives
        /// mmToFeet(1160). Any other index, such as 1 or 7, also gives mmToFeet(1040).
        /// </summary>
        public static double GetLengthLimitValue(int kindIndex)
        {
            switch (kindIndex)
            {
                case 2:
                case 4:
                case 5:
                    {
                        return Assist.AssistFunc.mmToFeet(800); 
                    }
            }
            if (3 == kindIndex)
            {
                return Assist.AssistFunc.mmToFeet(1040); 
            }

            if (0 == kindIndex)
            {
                return Assist.AssistFunc.mmToFeet(1160);
            }

            return Assist.AssistFunc.mmToFeet(1040);
        }

        /// <summary>
        /// Same grouping as the length method: 2, 4 and 5 give 40, 3 gives 150, 0 gives 140 and any
        /// other index gives 40. These numbers are returned as written and are not passed through
        /// mmToFeet.
        /// </summary>
        public static double GetWidthLimitValue(int kindIndex)
        {
            switch (kindIndex)
            {
                case 2:
                case 4:
                case 5:
                    {
                        return 40;
                    }
            }

            if (3 == kindIndex)
            {
                return 150;
            }

            if (0 == kindIndex)
            {
                return 140;
            }

            return 40;
        }

        /// <summary>
        /// kindIndex is ignored, so every index, valid or not, gives 40.
        /// </summary>
        public static double GetThicknessLimitValue(int kindIndex)
        {
            return 40;
        }

    }
}
