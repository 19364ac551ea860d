/*
 * Lists eleven selection values with explicit integer codes running consecutively from 10 to 20.
 */
namespace WelviVio.HVAC
{
    public enum ConnDuctSelectType
    {
        EblowConn =10,
        TeeTConn=11,
        TeeFConn=12,
        TeeYConn=13,
        TeeXConn=14,
        CrossConn=15,
        CrossXConn = 16,
        TakeOffConn=17,
        BackConn=18,
        ReduceConn=19,
        RoundConn=20,
    }
}
