using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// A picked element and the point it was picked at (a system search starts from that element, at the end
    /// nearest the point).
    /// </summary>
    public class SelectedElement
    {
        public Element Element { get; set; }

        public XYZ SelectedPoint { get; set; }
    }
}
