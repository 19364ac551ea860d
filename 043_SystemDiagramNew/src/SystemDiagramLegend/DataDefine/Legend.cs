/*
 * Holds one legend drawing as an insertion point plus lists of text notes, curves and fill
 * regions, and moves it as a unit. ScalingTransformation applies one Transform to the point and to
 * every element in place. InsertBaseMark builds a separate red cross at the point without storing
 * it. The constructors differ in whether the lists are shared or copied.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using SystemDiagramNew.TypeDefinition;

namespace SystemDiagramNew.SystemDiagramLegend.DataDefine
{
    public class Legend
    {
        private List<TextNoteInfo> tNoteInfoList;
        private List<CurveInfo> cInfoList;
        private List<FillRegion> fillRegList;
        private XYZ insertPt;

        public Legend()
        {
            insertPt = XYZ.Zero;
            tNoteInfoList = new List<TextNoteInfo>();
            cInfoList = new List<CurveInfo>();
            fillRegList = new List<FillRegion>();
        }

        /// <summary>
        /// Assigns the same list objects as orig, so adding to or removing from a list in either
        /// legend shows in the other.
        /// </summary>
        public Legend(Legend orig)
        {
            insertPt = orig.Position;
            tNoteInfoList = orig.TextNoteInfoList;
            cInfoList = orig.CurveInfoList;
            fillRegList = orig.FillRegionList;
        }

        /// <summary>
        /// AddRange copies the elements into new lists, so later changes to the caller's lists
        /// don't reach this legend, though the elements themselves are shared; a null list argument
        /// makes AddRange throw.
        /// </summary>
        public Legend(XYZ position, List<TextNoteInfo> textNoteInfoList, List<CurveInfo> curveInfoList, List<FillRegion> fillRegionList)
        {
            tNoteInfoList = new List<TextNoteInfo>();
            cInfoList = new List<CurveInfo>();
            fillRegList = new List<FillRegion>();
            insertPt = position;

            tNoteInfoList.Clear();
            tNoteInfoList.AddRange(textNoteInfoList);
            cInfoList.Clear();
            cInfoList.AddRange(curveInfoList);
            fillRegList.Clear();
            fillRegList.AddRange(fillRegionList);
        }

        public XYZ Position
        {
            get { return insertPt; }
            set { insertPt = value; }
        }

        public List<TextNoteInfo> TextNoteInfoList
        {
            get { return tNoteInfoList; }
            set { tNoteInfoList = value; }
        }

        public List<CurveInfo> CurveInfoList
        {
            get { return cInfoList; }
            set { cInfoList = value; }
        }

        public List<FillRegion> FillRegionList
        {
            get { return fillRegList; }
            set { fillRegList = value; }
        }
        /// <summary>
        /// Returns two red lines crossing at Position, each spanning r either way on both axes,
        /// with Z set to 0; for Position (10,20,5) they run (9.5,19.5,0)-(10.5,20.5,0) and
        /// (9.5,20.5,0)-(10.5,19.5,0). The result is a new list and is not added to CurveInfoList.
        /// </summary>
        public List<CurveInfo> InsertBaseMark()
        {
            List<CurveInfo> baseMarkCuveInfoList = new List<CurveInfo>();
            double r = 0.5; // 单位英尺
            XYZ locationLeft = new XYZ(Position.X - r, Position.Y + r, 0);
            XYZ locationTopLeft = new XYZ(Position.X - r, Position.Y - r, 0);
            XYZ locationRight = new XYZ(Position.X + r, Position.Y + r, 0);
            XYZ locationBottomRight = new XYZ(Position.X + r, Position.Y - r, 0);
            var h1Edge = new EdgeInfo(locationTopLeft, locationRight, 0);
            CurveInfo cifHLine1 = new CurveInfo(h1Edge, PenColor.PC_Red, 1);
            baseMarkCuveInfoList.Add(cifHLine1);
            var h2Edge = new EdgeInfo(locationLeft, locationBottomRight, 0);
            CurveInfo cifHLine2 = new CurveInfo(h2Edge, PenColor.PC_Red, 1);
            baseMarkCuveInfoList.Add(cifHLine2);
            return baseMarkCuveInfoList;
        }

        /// <summary>
        /// Position is replaced by the transformed point, but the elements are changed in place
        /// through their own ScalingTransformation, so lists shared with another legend through the
        /// copy constructor are transformed for both.
        /// </summary>
        public void ScalingTransformation(Transform transform)
        {
            this.Position = Geometry.TransformPoint(this.Position, transform);

            foreach (var tni in TextNoteInfoList)
            {
                tni.ScalingTransformation(transform);
            }
            foreach (var ci in CurveInfoList)
            {
                ci.ScalingTransformation(transform);
            }
            foreach (var fr in FillRegionList)
            {
                fr.ScalingTransformation(transform);
            }
        }
    }
}
