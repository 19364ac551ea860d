/*
 * Draws a slope tag in the active view: an arrow made of detail lines, plus a rotated text note
 * that shows the slope value. The constructor reads the direction, midpoint and slope from a
 * TwoInputDataPakcer, takes three default lengths from StaticRescource, and works out the four
 * lines in advance. DrawTag then runs one transaction that first creates those lines as detail
 * curves and then the text note, which uses the first line to place itself. The created elements
 * gather in ThislstElement, and ThisSlopData is filled only once the text note is placed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace ValteNia
{
    /// <summary>
    /// 绘制坡度的对象
    /// </summary>
    public class SlopeTagMaker
    {
        private Document doc = null;
        /// <summary>
        /// 起点指向终点的向量
        /// </summary>
        private XYZ f_drection = null;
        /// <summary>
        /// 指引线终点
        /// </summary>
        private XYZ p_terminalPoint = null;
        /// <summary>
        /// 插入点
        /// </summary>
        private XYZ f_midPoint = null;
        /// <summary>
        /// 距离
        /// </summary>
        private double length1 = 0, length2 = 0, f_slope = 0;
        /// <summary>
        /// 绘制指向标签的图元集合
        /// </summary>
        private List<Line> lstLines = null;
        /// <summary>
        /// 放置标签的数据
        /// </summary>
        public List<Element> ThislstElement { get; private set; }
        /// <param name="m_doc">放置标签的文档对象</param>
        public SlopeTagMaker(Document m_doc, TwoInputDataPakcer input, XYZ inputmidPoint = null) 
        {
            this.ThislstElement = new List<Element>();
            this.doc = m_doc;

            //取起点到终点的方向
            this.f_drection = input.GetDir();
            //插入点取两个选择点到file平面的投影的中点
            this.f_midPoint = Utiltiy.GetMidPoint(input.GetPoint(0), input.GetPoint(1));
            // The midpoint is still computed from the two input points and is then replaced when a
            // caller supplies one.
            if (inputmidPoint != null)
            {
                this.f_midPoint = inputmidPoint;
            }

            this.length1 = Utiltiy.FeetMMChange(StaticRescource.GetDefaultValues()[0], false);
            this.length2 = Utiltiy.FeetMMChange(StaticRescource.GetDefaultValues()[1], false); //单边矩形长

            // The terminal point lies defaults[2] along the unit direction from the midpoint and
            // becomes the arrow tip.
            this.p_terminalPoint = f_midPoint.Add(this.f_drection.Normalize().Multiply(Utiltiy.FeetMMChange(StaticRescource.GetDefaultValues()[2], false)));
            this.f_slope = input.GetParameters(0)[UseParameterEnum.Slope];

            // The lines are built here, after the tip and both lengths are set, because
            // GetSlopeTagLine reads all of them.
            GetSlopeTagLine();
        }

        /// <summary>
        /// 创建标签的指向线和坡度矩形
        /// </summary>
        public void DrawTag()
        {
            Transaction trans = new Transaction(this.doc, "创建标签");
            try
            {
                trans.Start();
                // Creating the curves first puts the four lines at the start of ThislstElement and
                // the text note last.
                creatLines();
                makeTag();
                trans.Commit();
            }
            catch (Exception)
            {
                // Any failure undoes every element made in this transaction, and the exception is
                // swallowed, so callers only see an empty ThislstElement and a null ThisSlopData.
                if (trans.HasStarted())
                {
                    trans.RollBack();
                }
            }
        }

        /// <summary>
        /// 计算坡度标签各图元的坐标
        /// </summary>
        private void GetSlopeTagLine()
        {
            lstLines = new List<Line>();

            // These are the direction turned 90° either way in the XY plane, with Z kept as is.
            // For direction (1,0,0) they give (0,1,0) and (0,-1,0).
            XYZ f_drection2 = new XYZ(-this.f_drection.Y, this.f_drection.X, this.f_drection.Z).Normalize();
            XYZ f_drection3 = new XYZ(this.f_drection.Y, -this.f_drection.X, this.f_drection.Z).Normalize();
            #region 创建标签指示线

            //指引线
            Line l_guide = Line.CreateBound(this.p_terminalPoint, this.p_terminalPoint.Add(this.f_drection.Normalize().Multiply(this.length1)));

            //坡度线
            Line l_fdrection2 = Line.CreateBound(this.p_terminalPoint, this.f_midPoint.Add(f_drection3.Multiply(this.length2 / 2)));
            Line l_fdrection3 = Line.CreateBound(this.p_terminalPoint, this.f_midPoint.Add(f_drection2.Multiply(this.length2 / 2)));
            // The base runs across the midpoint and is length2 long. With the two slope lines it
            // forms a triangle whose tip is the terminal point. For midpoint (0,0,0), direction
            // (1,0,0) and length2 2, the base ends are (0,1,0) and (0,-1,0).
            Line l_f = Line.CreateBound(this.f_midPoint.Add(f_drection2.Multiply(this.length2 / 2)), this.f_midPoint.Add(f_drection3.Multiply(this.length2 / 2)));
            lstLines.Add(l_guide);
            lstLines.Add(l_fdrection2);
            lstLines.Add(l_fdrection3);
            lstLines.Add(l_f);
            #endregion
        }
        /// <summary>
        /// 创建指示线
        /// </summary>
        private void creatLines()
        {
            foreach (Line lineItem in lstLines)
            {
                this.ThislstElement.Add(this.doc.Create.NewDetailCurve(this.doc.ActiveView, lineItem));
            }
        }

        /// <summary>
        /// 创建坡度标签
        /// </summary>
        private void makeTag()
        {
            // With no text note type found, the method returns before adding text. The detail
            // lines made earlier are still committed, and ThisSlopData stays null.
            if (null == StaticRescource.GetElementIdByNames(this.doc))
            {

                return;
            }
            TextNoteType f_type = this.doc.GetElement(StaticRescource.GetElementIdByNames(this.doc)) as TextNoteType;
            if (null == f_type)
            {
                return;
            }
            string slopeText = StaticRescource.GetStrFormatValue(this.f_slope);
            double ss11 = f_type.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();

            GetSlopTextLength(slopeText);

            ss11 = f_type.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();

            double size = f_type.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
            byte[] strbytes = System.Text.Encoding.Default.GetBytes(slopeText);

            // The character box is the text size times the width factor, kept at 1 or more. For
            // example, a 4-byte string with a box of 1 gives jjj = 4 × 1 / 1.7 ≈ 2.35.
            double ss3 = ss11 * size;
            if (ss3 < 1)
            {
                ss3 = 1;
            }
            var jjj = strbytes.Length * ss3 / 1.7;

            Line l_guide = lstLines[0];
            Line lone = Utiltiy.CreateOffest(l_guide, 1.1 * this.length2 / 2, StaticRescource.GetXYPlaneNorme(0)) as Line;
            Line ltwo = Utiltiy.CreateOffest(l_guide, 1.1 * this.length2 / 2, StaticRescource.GetXYPlaneNorme(1)) as Line;

            // These are unit vectors pointing sideways from the guide line's start toward each
            // offset copy, and they decide which side of the guide the text sits on.
            XYZ vec1 = (lone.GetEndPoint(0) - l_guide.GetEndPoint(0)).Normalize();
            XYZ vec2 = (ltwo.GetEndPoint(0) - l_guide.GetEndPoint(0)).Normalize();
            XYZ point;
            double rad;
            // Directions with X ≥ 0, apart from Y = -1, measure the angle from +X and push the
            // text toward vec1. All other directions measure it from -X and use vec2. AngleTo
            // gives 0 to π, so the sign is set from Y. For example, (0.6, 0.8, 0) gives about 0.93
            // rad, and (0.6, -0.8, 0) gives about -0.93 rad.
            if (-1 < this.f_drection.Y && 1 >= this.f_drection.Y && this.f_drection.X >= 0)
            {
                point = Utiltiy.GetMidPoint(l_guide).Add(vec1.Multiply(1.1 * jjj / 2));
                //点击右下角为0°逆时针正向0°--360°
                rad = f_drection.AngleTo(new XYZ(1, 0, 0));
                if (0 > this.f_drection.Y)
                {
                    rad = -rad;
                }
            }
            else
            {
                rad = f_drection.AngleTo(new XYZ(-1, 0, 0));
                point = Utiltiy.GetMidPoint(l_guide).Add(vec2.Multiply(1.1 * jjj / 2));
                if (0 <= this.f_drection.Y)
                {
                    rad = -rad;
                }
            }

            //标签
            double justValue = f_type.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble() * 100 * this.doc.ActiveView.Scale / 100;
            double textWidth = f_type.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
            double NewWidth = textWidth * justValue;
            // The view scale cancels out, so the width equals characters × 2 × width factor × text
            // size. For example, "2.5%" with text size 0.01 and width factor 1 gives 4 × 2 × 0.01
            // = 0.08.
            double trueWidth = slopeText.Length * 2 * NewWidth / doc.ActiveView.Scale;
            TextNote TN = doc.GetTextNode(doc.ActiveView, point,
                                                    XYZ.BasisX, XYZ.BasisY, trueWidth,
                                                    TextAlignFlags.TEF_ALIGN_BOTTOM, slopeText, f_type);
            TN.GetParameter(BuiltInParameter.TEXT_ALIGN_HORZ).Set(128);
            BoundingBoxXYZ boundingbox = TN.get_BoundingBox(doc.ActiveView);
            // When the view gives no box, one is built from the note's origin, its width along
            // BaseDirection, and its height downward along UpDirection. A zero height is replaced
            // with justValue.
            if (boundingbox == null)
            {
                boundingbox = new BoundingBoxXYZ();
                boundingbox.Max = TN.GetTextNoteCoord() + TN.GetTextNoteWidth() * TN.BaseDirection;
                if (!NorvaDor.Geometry.IsEqual(TN.Height, 0))
                {
                    boundingbox.Min = TN.GetTextNoteCoord() - TN.Height * TN.UpDirection;
                }
                else
                {
                    boundingbox.Min = TN.GetTextNoteCoord() - justValue * TN.UpDirection;
                }
            }

            // The move uses the centre of the box taken before the rotation, so the note's centre
            // ends up on point.
            ElementTransformUtils.RotateElement(doc, TN.Id, Utiltiy.CreateBounLineBylock(boundingbox), rad);
            ElementTransformUtils.MoveElement(doc, TN.Id, point - Utiltiy.GetMidPoint(boundingbox.Max, boundingbox.Min));
            this.ThislstElement.Add(TN);

            // This runs only after the note has been rotated and moved, so a non-null ThisSlopData
            // means the text was placed.
            this.ThisSlopData = new SlopDataInfo(f_midPoint, f_drection, f_slope);
        }

        /// <summary>
        /// 标签数据类型
        /// </summary>
        public SlopDataInfo ThisSlopData { get; private set; }
        /// <summary>
        /// 获取坡度标签字符的长度（长度小于4的数字及一些编码长度为1，大于4的数字及一些编码长度为2）
        /// </summary>
        /// <param name="inputStr"></param>
        /// <returns></returns>
        private static int GetSlopTextLength(string inputStr)
        {
            // An empty string counts as 0.
            if (inputStr.Length == 0)
            {
                return 0;
            }
            System.Text.ASCIIEncoding Ascii_Encoding = new System.Text.ASCIIEncoding();
            int Code_Length = 0;
            byte[] ByteArray = Ascii_Encoding.GetBytes(inputStr);
            foreach (byte arr in ByteArray)
            {
                // ASCIIEncoding writes each non-ASCII character as byte 63 ('?'), so each such
                // character counts as 2. A real '?' also counts as 2, and every other character
                // counts as 1.
                if (arr == 63)
                {
                    Code_Length += 2;
                }
                else
                {
                    Code_Length++;
                }
            }
            return Code_Length;
        }
    }
}
