/*
 * Wraps a list of BaseMark; it starts empty with capacity two, and SetMarks stores the caller's
 * list reference itself.
 */
using System.Collections.Generic;

namespace WelviVio.HVAC.Collections
{
    internal class MarkCollection
    {
        private IList<BaseMark> marks;

        public MarkCollection()
        {
            marks = new List<BaseMark>(2);
        }

        public IList<BaseMark> GetMarks()
        {
            return marks;
        }

        public void SetMarks(IList<BaseMark> value)
        {
            marks = value;
        }
    }
}
