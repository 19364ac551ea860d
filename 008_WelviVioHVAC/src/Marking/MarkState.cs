/*
 * Holds the state of one mark being placed: the element, its OperatorType, an ObmeMex line, a list
 * of points, and placed and reversed flags. Each Get/Set pair reads or overwrites one field with
 * no checks. Points stays null until SetPoints is called, and the list passed in is kept by
 * reference, so later changes to it show through GetPoints.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.HVAC.Marking
{
    internal class MarkState
    {
        private Element element;

        private OperatorType operatorType;

        private ObmeMex line;

        private List<XYZ> points;

        private bool isPlaced;

        private bool isReversed;

        public Element GetElement()
        {
            return element;
        }

        public void SetElement(Element value)
        {
            element = value;
        }

        public OperatorType GetOperatorType()
        {
            return operatorType;
        }

        public void SetOperatorType(OperatorType value)
        {
            operatorType = value;
        }

        public ObmeMex GetLine()
        {
            return line;
        }

        public void SetLine(ObmeMex value)
        {
            line = value;
        }

        public List<XYZ> GetPoints()
        {
            return points;
        }

        public void SetPoints(List<XYZ> value)
        {
            points = value;
        }

        public bool GetIsPlaced()
        {
            return isPlaced;
        }

        public void SetIsPlaced(bool value)
        {
            isPlaced = value;
        }

        public bool GetIsReversed()
        {
            return isReversed;
        }

        public void SetIsReversed(bool value)
        {
            isReversed = value;
        }
    }
}
