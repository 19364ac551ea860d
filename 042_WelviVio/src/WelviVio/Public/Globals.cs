/*
 * Supplies fixed texts to the start-up code. Each static property returns its own identifier, so
 * Globals_15 yields "Globals_15". The properties share no state and need no call order, and each
 * getter returns the same value every time it is read.
 */
namespace WelviVio.Public
{
    /// <summary>
    /// The start's hidden strings. Each one answers with its own key, as the text behind it is
    /// not shipped.
    /// </summary>
    internal static class Globals
    {
        /// <summary>
        /// nameof is worked out at compile time, so the getter returns a string literal equal to
        /// the property's identifier, with no lookup.
        /// </summary>
        public static string Globals_15 => nameof(Globals_15);
        public static string Globals_16 => nameof(Globals_16);
        public static string Globals_17 => nameof(Globals_17);
        public static string Globals_24 => nameof(Globals_24);
        public static string Globals_25 => nameof(Globals_25);
        public static string Globals_27 => nameof(Globals_27);
        public static string Globals_28 => nameof(Globals_28);
        public static string Globals_29 => nameof(Globals_29);
        public static string Globals_30 => nameof(Globals_30);
        /// <summary>
        /// Renaming a property also changes the text it returns, so any code that compares against
        /// that text has to change with it.
        /// </summary>
        public static string Globals_31 => nameof(Globals_31);
        public static string Globals_32 => nameof(Globals_32);
        public static string Globals_33 => nameof(Globals_33);
        public static string Globals_34 => nameof(Globals_34);
        public static string Globals_35 => nameof(Globals_35);
        public static string Globals_36 => nameof(Globals_36);
        public static string Globals_37 => nameof(Globals_37);
        public static string Globals_38 => nameof(Globals_38);
        public static string Globals_39 => nameof(Globals_39);
        public static string Globals_40 => nameof(Globals_40);
        /// <summary>
        /// Identifiers differ, so no two of these properties return the same text.
        /// </summary>
        public static string Globals_41 => nameof(Globals_41);
        public static string Globals_42 => nameof(Globals_42);
        public static string Globals_43 => nameof(Globals_43);
        public static string Globals_44 => nameof(Globals_44);
        public static string Globals_45 => nameof(Globals_45);
        public static string Globals_46 => nameof(Globals_46);
        public static string Globals_47 => nameof(Globals_47);
        public static string Globals_48 => nameof(Globals_48);
        public static string Globals_49 => nameof(Globals_49);
        public static string Globals_50 => nameof(Globals_50);
        /// <summary>
        /// These are properties, not constants, so a caller can't use them as switch case labels or
        /// attribute arguments, even though their values are fixed.
        /// </summary>
        public static string Globals_51 => nameof(Globals_51);
        public static string Globals_52 => nameof(Globals_52);
        public static string Globals_53 => nameof(Globals_53);
        public static string Globals_54 => nameof(Globals_54);
        public static string Globals_55 => nameof(Globals_55);
        public static string Globals_56 => nameof(Globals_56);
        public static string Globals_57 => nameof(Globals_57);
        public static string Globals_58 => nameof(Globals_58);
        public static string Globals_59 => nameof(Globals_59);
        public static string Globals_60 => nameof(Globals_60);
        public static string Globals_61 => nameof(Globals_61);
        public static string Globals_62 => nameof(Globals_62);
        /// <summary>
        /// The numbers in the identifiers are not contiguous: this one follows Globals_62, and a
        /// caller can use only the numbers declared here.
        /// </summary>
        public static string Globals_64 => nameof(Globals_64);
        public static string Globals_65 => nameof(Globals_65);
        public static string Globals_66 => nameof(Globals_66);
        public static string Globals_67 => nameof(Globals_67);
        public static string Globals_68 => nameof(Globals_68);
        public static string Globals_69 => nameof(Globals_69);
        public static string Globals_70 => nameof(Globals_70);
        public static string Globals_71 => nameof(Globals_71);
        public static string Globals_72 => nameof(Globals_72);
        public static string Globals_73 => nameof(Globals_73);
        public static string Globals_74 => nameof(Globals_74);
        public static string Globals_75 => nameof(Globals_75);
        public static string Globals_76 => nameof(Globals_76);
        public static string Globals_77 => nameof(Globals_77);
        public static string Globals_78 => nameof(Globals_78);
        public static string Globals_79 => nameof(Globals_79);
        /// <summary>
        /// The returned text carries the number after the underscore: "Globals_82" here.
        /// </summary>
        public static string Globals_82 => nameof(Globals_82);
        public static string Globals_83 => nameof(Globals_83);
        public static string Globals_84 => nameof(Globals_84);
        public static string Globals_85 => nameof(Globals_85);
        public static string Globals_89 => nameof(Globals_89);
        public static string Globals_90 => nameof(Globals_90);
        public static string Globals_93 => nameof(Globals_93);
        public static string Globals_94 => nameof(Globals_94);
        public static string Globals_95 => nameof(Globals_95);
        public static string Globals_96 => nameof(Globals_96);
        public static string Globals_97 => nameof(Globals_97);
        public static string Globals_98 => nameof(Globals_98);
        /// <summary>
        /// Three-digit numbers follow the same pattern, so Globals_100 returns "Globals_100".
        /// </summary>
        public static string Globals_100 => nameof(Globals_100);
        public static string Globals_101 => nameof(Globals_101);
        public static string Globals_102 => nameof(Globals_102);
        public static string Globals_103 => nameof(Globals_103);
        public static string Globals_104 => nameof(Globals_104);
        public static string Globals_105 => nameof(Globals_105);
        public static string Globals_106 => nameof(Globals_106);
        public static string Globals_107 => nameof(Globals_107);
        public static string Globals_108 => nameof(Globals_108);
        /// <summary>
        /// As with every property above, reading this one has no side effects, so it can be read as
        /// often as needed.
        /// </summary>
        public static string Globals_109 => nameof(Globals_109);
    }
}
