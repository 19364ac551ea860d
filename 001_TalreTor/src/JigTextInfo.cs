/*
 * Holds everything needed to place one text note in a jig: its note type, origin, two direction
 * vectors, line width, alignment flags and text. Both constructors fill the same seven fields, and
 * the first copies them from another instance. TransformTo builds a new instance with the origin
 * mapped through a Transform, while TransformSelf applies the same mapping in place. Both methods
 * change the direction vectors only when transformCoordinateSystem is true.
 */
using Autodesk.Revit.DB;
using JigGeometry = NorvaDor.Geometry;

namespace TalreTor
{
    public class JigTextInfo
    {
        private TextNoteType textNoteType;
        private XYZ origin;
        private XYZ baseVec;
        private XYZ upVec;
        private double lineWidth;
        private TextAlignFlags textAlign;
        private string strText;
        public TextNoteType theTextNoteType
        {
            get
            {
                return textNoteType;
            }
            set
            {
                textNoteType = value;
            }
        }
        public XYZ Origin
        {
            get
            {
                return origin;
            }
            set
            {
                origin = value;
            }
        }
        public XYZ BaseVec
        {
            get
            {
                return baseVec;
            }
            set
            {
                baseVec = value;
            }
        }
        public XYZ UpVec
        {
            get
            {
                return upVec;
            }
            set
            {
                upVec = value;
            }
        }
        public double LineWidth
        {
            get
            {
                return lineWidth;
            }
            set
            {
                lineWidth = value;
            }
        }
        public TextAlignFlags TextAlign
        {
            get
            {
                return textAlign;
            }
            set
            {
                textAlign = value;
            }
        }
        public string StrText
        {
            get
            {
                return strText;
            }
            set
            {
                strText = value;
            }
        }
        /// <summary>
        /// Copies the seven fields by plain assignment, so reference values such as the note type
        /// and the XYZ objects are shared with rhs rather than duplicated; a null rhs throws.
        /// </summary>
        public JigTextInfo(JigTextInfo rhs)
        {
            textNoteType = rhs.textNoteType;
            origin = rhs.origin;
            baseVec = rhs.baseVec;
            upVec = rhs.upVec;
            textAlign = rhs.textAlign;
            lineWidth = rhs.lineWidth;
            strText = rhs.strText;
        }
        public JigTextInfo(TextNoteType textNoteType, XYZ origin, XYZ baseVec, XYZ upVec, TextAlignFlags textAlign, double lineWidth, string strText)
        {
            this.textNoteType = textNoteType;
            this.origin = origin;
            this.baseVec = baseVec;
            this.upVec = upVec;
            this.textAlign = textAlign;
            this.lineWidth = lineWidth;
            this.strText = strText;
        }
        /// <summary>
        /// Returns a new instance and leaves Origin on this instance as it was, but when
        /// transformCoordinateSystem is true it first overwrites this instance's BaseVec and UpVec
        /// with their transformed values and then passes them to the result.
        /// </summary>
        public JigTextInfo TransformTo(Transform matrix, bool transformCoordinateSystem = false)
        {
            XYZ org = JigGeometry.TransformPoint(Origin, matrix);
            if (transformCoordinateSystem)
            {
                // OfVector applies only the rotation and scaling part of the Transform, so the
                // translation moves the origin but never the direction vectors.
                BaseVec = matrix.OfVector(BaseVec);
                UpVec = matrix.OfVector(UpVec);
            }
            return new JigTextInfo(theTextNoteType, org, BaseVec, UpVec, TextAlign, LineWidth, StrText);
        }
        /// <summary>
        /// Applies the same mapping as TransformTo but writes it back into this instance, so
        /// calling it twice applies the transform twice.
        /// </summary>
        public void TransformSelf(Transform matrix, bool transformCoordinateSystem = false)
        {
            Origin = JigGeometry.TransformPoint(Origin, matrix);
            if (transformCoordinateSystem)
            {
                BaseVec = matrix.OfVector(BaseVec);
                UpVec = matrix.OfVector(UpVec);
            }
        }
    }
}
