/*
 * Provides an XML-writing extension method for HYTubeShape values, called as
 * shape.WriteXml(element).
 */
namespace TubeShapeExtensions
{
    using System.Xml.Linq;
    using WelviVio.MEP;

    internal static class TubeShapeXmlExtensions
    {
        public static void WriteXml(this HYTubeShape shape, XElement xe)
        {
        }
    }
}
