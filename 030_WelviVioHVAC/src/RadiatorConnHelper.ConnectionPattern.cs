/*
 * Names the radiator connection cases as one integer enum with sixteen distinct values followed by
 * three sets of aliases that reuse them. Each alias is defined by a member name, not a number, so
 * inserting or reordering among the first sixteen members shifts every alias along with it.
 * Members that share a value compare equal, and a switch can carry only one case label per value,
 * whichever set its name comes from.
 */
namespace WelviVio.HVAC
{
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// How a radiator's connectors reach the supply and return mains: the cases DetermineRouteCase
        /// tells apart and the joins switch on, one value under the joins' names (in their switches' order) and the
        /// classifiers' names. None and Invalid: no join.
        /// </summary>
        public enum ConnectionPattern
        {
            /// <summary>
            /// Declared without initialisers, these take 0 to 15 in order: LeftPipe is 0 and
            /// LeftLeftPipes is 15, and only these sixteen hold distinct values.
            /// </summary>
            LeftPipe,
            LeftTopPipe,
            LeftBotPipe,
            RightPipe,
            RightTopPipe,
            RightBotPipe,
            LeftTopRightPipe,
            LeftTopRightBotPipe,
            LeftBotRightPipe,
            LeftBotRightTopPipe,
            LeftRightPipe,
            RightLeftPipe,
            RightTopLeftPipe,
            RgihtTopLeftPipe,
            RightBotLeftPipe,
            LeftLeftPipes,
            /// <summary>
            /// From here on every member reuses one of the sixteen values. Direct through Invalid
            /// cover 0 to 15 once each, so RightBotPipe, AvoidSecondDoubleElbow, SupplyDoubleElbow
            /// and RiserAvoidSecondDoubleElbow are all 5.
            /// </summary>
            Direct = LeftPipe,
            SecondNear = LeftTopPipe,
            SecondNearStacked = LeftBotPipe,
            FirstNear = RightPipe,
            FirstNearStacked = RightTopPipe,
            AvoidSecondDoubleElbow = RightBotPipe,
            AvoidFirstDoubleElbow = LeftTopRightPipe,
            AvoidSecondSingleElbow = LeftTopRightBotPipe,
            AvoidFirstSingleElbow = LeftBotRightPipe,
            AvoidBothSingleElbow = LeftBotRightTopPipe,
            AvoidBothDoubleElbow = LeftRightPipe,
            AvoidSecondDoubleElbowBetween = RightLeftPipe,
            AvoidFirstDoubleElbowBetween = RightTopLeftPipe,
            AvoidSecondSingleElbowBetween = RgihtTopLeftPipe,
            AvoidFirstSingleElbowBetween = RightBotLeftPipe,
            Invalid = LeftLeftPipes,
            /// <summary>
            /// This set names only 0 to 8 and 15; values 9 to 14 have no name in it.
            /// </summary>
            BothDirect = LeftPipe,
            SupplyBranch = LeftTopPipe,
            SupplySimple = LeftBotPipe,
            ReturnBranch = RightPipe,
            ReturnSimple = RightTopPipe,
            SupplyDoubleElbow = RightBotPipe,
            ReturnDoubleElbow = LeftTopRightPipe,
            SupplySingleElbow = LeftTopRightBotPipe,
            ReturnSingleElbow = LeftBotRightPipe,
            None = LeftLeftPipes,
            /// <summary>
            /// The riser set starts at 1, so 0 has no riser name, and like the set above it skips 9
            /// to 14.
            /// </summary>
            RiserSecondNear = LeftTopPipe,
            RiserSecondOffset = LeftBotPipe,
            RiserFirstNear = RightPipe,
            RiserFirstOffset = RightTopPipe,
            RiserAvoidSecondDoubleElbow = RightBotPipe,
            RiserAvoidFirstDoubleElbow = LeftTopRightPipe,
            RiserAvoidSecondSingleElbow = LeftTopRightBotPipe,
            RiserAvoidFirstSingleElbow = LeftBotRightPipe,
            RiserInvalid = LeftLeftPipes
        }
    }
}
