/*
 * Pairs an element with an offset vector. AlignableElement reads both and, when the offset is not
 * null, subtracts it from the element's bounding box corners before measuring.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MelsaNor.AlignAll;

namespace ElementPlacement
{
    class PlacedElement
    {
        private Element targetElement;
        private XYZ offset;

        public PlacedElement(Element element, XYZ elementOffset)
        {
            SetTargetElement(element);
            SetOffset(elementOffset);
        }

        public Element GetTargetElement()
        {
            return targetElement;
        }

        public void SetTargetElement(Element value)
        {
            targetElement = value;
        }
        
        public XYZ GetOffset()
        {
            return offset;
        }

        public void SetOffset(XYZ value)
        {
            offset = value;
        }
    }
}
