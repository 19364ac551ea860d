/*
 * Maps a ConnectDuctStyle to a new ConnAlignment object built around the given Revit document. The
 * caller picks the fitting style, and the result is the alignment object for that connection
 * shape.
 */
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{    
    /// <summary>
    /// 连接类型工厂类
    /// </summary>
    public static  class ConnAlignmentFactory
    {
        /// <summary>
        /// 获取连接对齐类型
        /// </summary>
        /// <param name="fittingStyle"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static ConnAlignment GetConnAlignment(ConnectDuctStyle fittingStyle, Autodesk.Revit.DB.Document doc)
        {
            // Stays null for any style not matched below, so callers must check the result before
            // using it.
            ConnAlignment connAlignment = null;
            // Eight styles are recognised. The three Cross styles map to cross alignments and the
            // other five map to tee alignments.
            switch (fittingStyle)
            {
                case ConnectDuctStyle.RoundElbow:
                    connAlignment = new RoundAngleTeeAlignment(doc);
                    break;
                case ConnectDuctStyle.Elbow:
                    connAlignment = new RightAngleTeeAlignment(doc);
                    break;
                case ConnectDuctStyle.Inlet:
                    connAlignment = new IntubationTeeAlignment(doc);
                    break;
                case ConnectDuctStyle.Wye:
                    connAlignment = new YShapeTeeAlignment(doc);
                    break;
                case ConnectDuctStyle.Tee:
                    connAlignment = new TShapeTeeAlignment(doc);
                    break;
                case ConnectDuctStyle.CrossRoundElbow:
                    connAlignment = new RoundAngleCrossAlignment(doc);
                    break;
                case ConnectDuctStyle.CrossElbow:
                    connAlignment = new RightAngleCrossAlignment(doc);
                    break;
                case ConnectDuctStyle.CrossInlet:
                    connAlignment = new IntubationCrossAlignment(doc);
                    break;
                // Unmatched styles fall through here, and the method returns null.
                default:
                    break;
            }

            // Each call builds a new instance, and nothing is cached between calls.
            return connAlignment;
        }

    }
}
