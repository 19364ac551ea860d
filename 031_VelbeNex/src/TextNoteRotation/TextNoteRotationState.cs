/*
 * Holds the text note, rotation angle and bottom-alignment flag, passed as one object through the
 * transaction callback.
 */
using Autodesk.Revit.DB;

namespace TextNoteRotation
{
    /// <summary>
    /// 注释旋转参数
    /// </summary>
    internal class TextNoteRotationState
    {
        private TextNote m_textNote;
        private double m_angle;
        private bool m_alignBottomPosition;

        internal TextNote TextNote
        {
            get { return m_textNote; }
            set { m_textNote = value; }
        }

        internal double Angle
        {
            get { return m_angle; }
            set { m_angle = value; }
        }

        internal bool AlignBottomPosition
        {
            get { return m_alignBottomPosition; }
            set { m_alignBottomPosition = value; }
        }

        public TextNoteRotationState()
        {
            // Defaults to true, so a caller that sets only the note and the angle still gets the
            // note moved back after rotation.
            m_alignBottomPosition = true;
        }
    }
}
