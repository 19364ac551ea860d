namespace WelviVio.HVAC
{
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// How a radiator's connectors reach the supply and return mains: the cases DetermineRouteCase
        /// tells apart and the joins switch on. None and Invalid: no join.
        /// </summary>
        public enum ConnectionPattern
        {
            None,
            Invalid,
            AvoidBothDoubleElbow,
            AvoidBothSingleElbow,
            AvoidFirstDoubleElbow,
            AvoidFirstDoubleElbowBetween,
            AvoidFirstSingleElbow,
            AvoidFirstSingleElbowBetween,
            AvoidSecondDoubleElbow,
            AvoidSecondDoubleElbowBetween,
            AvoidSecondSingleElbow,
            AvoidSecondSingleElbowBetween,
            BothDirect,
            Direct,
            FirstNear,
            FirstNearStacked,
            LeftBotPipe,
            LeftBotRightPipe,
            LeftBotRightTopPipe,
            LeftLeftPipes,
            LeftPipe,
            LeftRightPipe,
            LeftTopPipe,
            LeftTopRightBotPipe,
            LeftTopRightPipe,
            ReturnBranch,
            ReturnDoubleElbow,
            ReturnSimple,
            ReturnSingleElbow,
            RgihtTopLeftPipe,
            RightBotLeftPipe,
            RightBotPipe,
            RightLeftPipe,
            RightPipe,
            RightTopLeftPipe,
            RightTopPipe,
            RiserAvoidFirstDoubleElbow,
            RiserAvoidFirstSingleElbow,
            RiserAvoidSecondDoubleElbow,
            RiserAvoidSecondSingleElbow,
            RiserFirstNear,
            RiserFirstOffset,
            RiserInvalid,
            RiserSecondNear,
            RiserSecondOffset,
            SecondNear,
            SecondNearStacked,
            SupplyBranch,
            SupplyDoubleElbow,
            SupplySimple,
            SupplySingleElbow
        }
    }
}
