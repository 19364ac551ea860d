/*
 * Moves, rotates and mirrors Revit elements through ElementTransformUtils; the methods that return
 * a string give an empty string on success and a short message when no family instance is given.
 * For a list rotation, the list constructor stores the elements, and RotateElem(doc, degree) takes
 * the last family instance in that list as pivot. It then turns every listed element about a
 * vertical axis through the pivot's insertion point. elemsToRotate is shared state that each
 * rotate overload using it rebuilds first. Several move helpers shift an element by a small or
 * given vector and straight back, leaving its position unchanged; the transform calls change the
 * document, so Revit needs an open transaction around them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public class HYRotateFamilyInstance
    {
        /// <summary>
        /// Elements handed to the list constructor; only RotateElem(doc, degree) reads it, through
        /// FilterFamilyInstance, and the parameterless constructor does not set it, so that
        /// overload needs the list constructor.
        /// </summary>
        IList<Element> IlistFamilyInstance;
        /// <summary>
        /// Ids passed to ElementTransformUtils by the rotate overloads; each one that uses it
        /// replaces it with a fresh list, so nothing from an earlier call carries over.
        /// </summary>
        ICollection<ElementId> elemsToRotate;
        /// <summary>
        /// 构造方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HYRotateFamilyInstance()
        {
            elemsToRotate = new List<ElementId>();
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="IlistElem"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HYRotateFamilyInstance(IList<Element> IlistElem)
        {
            elemsToRotate = new List<ElementId>();
            // The list is stored by reference, not copied, so later changes the caller makes to it
            // show up in the next rotation.
            this.IlistFamilyInstance = IlistElem;
        }
        /// <summary>
        /// 过滤族实例并收集所有图元ID
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Element FilterFamilyInstance()
        {
            // Every element is collected for rotation, but the last FamilyInstance in the list
            // becomes the pivot. The id list is rebuilt on each call.
            Element fi = null;
            elemsToRotate = new List<ElementId>();
            foreach (var item in IlistFamilyInstance)
            {

                if (item is FamilyInstance)
                {
                    fi = item;
                }
                elemsToRotate.Add(item.Id);
            }
            // Returns null when no item is a FamilyInstance, which RotateElem turns into its
            // message.
            return fi;
        }
        /// <summary>
        /// 在族实例的基点处创建竖直旋转轴
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Line CreateRotateAxieAtTheBasePoint(Document doc, Element fi)
        {
            Line axisLine = null;
            // For anything that is not a FamilyInstance, including null, no axis is made and null
            // is returned.
            if (fi is FamilyInstance)
            {
                // The pivot is the instance's LocationPoint, so the axis is taken at its insertion
                // point.
                var basePoint = (fi.Location as LocationPoint).Point;
                // The axis runs from that point one unit straight up along +Z, so by the
                // right-hand rule a positive angle turns elements counterclockwise as seen from
                // above.
                axisLine = doc.CreatObmeMex(basePoint, basePoint + new XYZ(0, 0, 1));
            }
            return axisLine;
        }

        /// <summary>
        /// 旋转所有图元
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="degree"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RotateElem(Document doc, double degree)
        {
            string str = "";
            var firstFI = default(Element);
            //过滤出族实例作为基本族
            firstFI = FilterFamilyInstance();
            // When the list has no family instance, nothing is rotated and the message is
            // returned; an empty string means the rotation ran.
            if (firstFI == null)
            {
                str = "选中的图元没有族实例";
                return str;
            }
            //创建旋转轴线
            Line axisLine = CreateRotateAxieAtTheBasePoint(doc, firstFI);
            //角度转弧度
            double realAngle = degree / 180 * Math.PI;
            // Degrees were converted to radians first, e.g. degree 90 gives 90 / 180 · π ≈ 1.5708.
            // All collected ids, including elements that are not family instances, turn together
            // about the pivot's axis, so their layout relative to each other is kept.
            ElementTransformUtils.RotateElements(doc, elemsToRotate, axisLine, realAngle);
            return str;
        }
        /// <summary>
        /// 旋转一个族实例
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fi">需要选择的族实例</param>
        /// <param name="degree">需要选择的角度,+为逆时针</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RotateElem(Document doc,FamilyInstance fi ,double degree)
        {
            string str = "";
            // A null instance returns the message before any axis is built.
            if (fi==null)
            {
                str = "选中的图元没有族实例";
                return str;
            }
            //创建旋转轴线
            Line axisLine = CreateRotateAxieAtTheBasePoint(doc, fi);
            //角度转弧度
            double realAngle = degree / 180 * Math.PI;
            // Replaces the shared id list with this one instance, so ids from an earlier
            // list-based call are dropped.
            elemsToRotate = new List<ElementId> { fi.Id };
            ElementTransformUtils.RotateElements(doc, elemsToRotate, axisLine, realAngle);
            return "";
        }
        /// <summary>
        /// 绕某条线段旋转
        /// </summary>
        /// <param name="fi">需要旋转的元素</param>
        /// <param name="basePnt">基点</param>
        /// <param name="vector">方向向量</param>
        /// <param name="degree">旋转角度</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RotateElem(FamilyInstance fi, XYZ basePnt, XYZ vector, double degree)
        {
            if (fi==null)
            {
                return "非族实例";
            }
            Document doc = fi.Document;
            // The axis starts at basePnt and points along vector, so vector sets both the axis
            // direction and, by the right-hand rule, which way a positive degree turns.
            Line axisLine = doc.CreatObmeMex(basePnt, basePnt + vector);
            //角度转弧度
            double realAngle = degree / 180 * Math.PI;
            elemsToRotate = new List<ElementId> { fi.Id };
            // degree is converted to radians just above, as in the other RotateElem overloads.
            ElementTransformUtils.RotateElements(doc, elemsToRotate, axisLine, realAngle);
            return "";
        }

        /// <summary>
        /// 绕某条线段旋转
        /// </summary>
        /// <param name="fi">需要旋转的元素</param>
        /// <param name="basePnt">基点</param>
        /// <param name="vector">方向向量</param>
        /// <param name="degree">旋转角度(弧度)</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string RotatesElem(FamilyInstance fi, XYZ basePnt, XYZ vector, double degree)
        {
            if (fi == null)
            {
                return "非族实例";
            }
            Document doc = fi.Document;
            Line axisLine = doc.CreatObmeMex(basePnt, basePnt + vector);
            // Unlike RotateElem, degree is passed straight through as radians, e.g. 1.5708 is a
            // quarter turn; this method also leaves elemsToRotate untouched.
            ElementTransformUtils.RotateElement(doc,  fi.Id, axisLine,degree);
            return "";
        }

        /// <summary>
        /// 移动元素
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="moveToPoint"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string MoveElem(FamilyInstance fi, XYZ moveToPoint)
        {
            if(fi == null)
            {
                return "非族实例";
            }
            Document doc = fi.Document;
            // The displacement is the target minus the current insertion point, e.g. location
            // (1,2,0) and moveToPoint (4,2,0) give (3,0,0), so the instance's point lands on
            // moveToPoint.
            XYZ baseVect = (fi.Location as LocationPoint).Point;
            XYZ vector = moveToPoint.Subtract(baseVect);
            ElementTransformUtils.MoveElement(doc, fi.Id, vector);
            return "";
        }
        /// <summary>
        /// 移动元素指定向量
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="moveVector"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string MoveElem(XYZ moveVector, FamilyInstance fi)
        {
            if (fi == null)
            {
                return "非族实例";
            }
            // Here moveVector is the displacement itself, not a target point; only the argument
            // order tells this overload from the one above.
            ElementTransformUtils.MoveElement(fi.Document, fi.Id, moveVector);
            return "";
        }
        /// <summary>
        /// 移动图元
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="moveToPoint"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string MoveFamilyInstance(FamilyInstance fi, XYZ moveToPoint)
        {
            if (fi == null)
            {
                return "非族实例";
            }
            Document doc = fi.Document;
            // moveToPoint is used as a displacement and then undone by its negative, so the
            // instance ends where it began.
            ElementTransformUtils.MoveElement(doc, fi.Id, moveToPoint);
            ElementTransformUtils.MoveElement(doc, fi.Id, -1*moveToPoint);
            return "";
        }

        /// <summary>
        /// 重绘管道标记
        /// </summary>
        /// <param name="pipe"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MovePiping(Autodesk.Revit.DB.Plumbing.Pipe pipe)
        {
            Document doc = pipe.Document;
            var pipeAtts = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
            // BasisX of the end connector's coordinate system gives the direction of the tiny
            // shift; HYPiping is used here only to reach that connector.
            var vector = pipeAtts.EndConnector.Connector.CoordinateSystem.BasisX;
            // Revit lengths are in feet, so for a unit vector 0.001 is about 0.3 mm; this move and
            // the reverse one cancel, leaving the pipe's position unchanged.
            ElementTransformUtils.MoveElement(doc, pipe.Id, 0.001 * vector);
            ElementTransformUtils.MoveElement(doc, pipe.Id, -0.001 * vector);
        }
        /// <summary>
        /// 重绘管道标记
        /// </summary>
        /// <param name="pipe"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MovePiping(Autodesk.Revit.DB.Plumbing.Pipe pipe , XYZ baseVector)
        {
            Document doc = pipe.Document;
            var pipeAtts = new HYPiping<Autodesk.Revit.DB.Plumbing.Pipe>(pipe);
            // The shift is 0.001 times baseVector, so its size follows baseVector's length; the
            // two moves cancel.
            ElementTransformUtils.MoveElement(doc, pipe.Id, 0.001 * baseVector);
            ElementTransformUtils.MoveElement(doc, pipe.Id, -0.001 * baseVector);
        }
        /// <summary>
        /// 重绘风管标记
        /// </summary>
        /// <param name="duct"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MovePiping(Autodesk.Revit.DB.Mechanical.Duct duct)
        {
            Document doc = duct.Document;
            var pipeAtts = new HYPiping<Autodesk.Revit.DB.Mechanical.Duct>(duct);
            var vector = pipeAtts.EndConnector.Connector.CoordinateSystem.BasisX;
            ElementTransformUtils.MoveElement(doc, duct.Id, 0.001 * vector);
            ElementTransformUtils.MoveElement(doc, duct.Id, -0.001 * vector);
            // Regenerate brings the document's elements up to date right after the moves; the pipe
            // overloads do not call it.
            doc.Regenerate();
        }
        /// <summary>
        /// 移动图元
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="vector"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MovePiping(Element elem, XYZ vector)
        {
            Document doc= elem.Document;
            ElementTransformUtils.MoveElement(doc, elem.Id, 0.001 * vector);
            ElementTransformUtils.MoveElement(doc, elem.Id, -0.001 * vector);
            // Same cancelling pair of moves as above, followed by a regeneration of the document.
            doc.Regenerate();
        }
        /// <summary>
        /// 移动向量
        /// </summary>
        /// <param name="moveVector">移动向量</param>
        /// <param name="listElem">移动图元</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MoveElements(XYZ moveVector, IList<Element> listElem)
        {
            // The document comes from the first element, so listElem must not be empty (indexing
            // an empty list throws here) and every element must belong to that document.
            Document doc = listElem[0].Document;
            List<ElementId> elementIds = new List<ElementId>();
            foreach (var item in listElem)
            {
                elementIds.Add(item.Id);
            }
            // All ids move in one call by the same vector.
            ElementTransformUtils.MoveElements(doc, elementIds, moveVector);
        }
        /// <summary>
        /// 移动元素
        /// </summary>
        /// <param name="moveVector"></param>
        /// <param name="elem"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MoveElement(XYZ moveVector, Element elem)
        {
            Document doc = elem.Document;
            List<ElementId> elementIds = new List<ElementId>();
            // The single id is wrapped in a list so the same MoveElements call serves one element.
            elementIds.Add(elem.Id);
            ElementTransformUtils.MoveElements(doc, elementIds, moveVector);
        }

        /// <summary>
        /// 移动文字符号
        /// </summary>
        /// <param name="text"></param>
        /// <param name="vector"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MoveTextNote(TextNote text, XYZ vector)
        {
            if(text == null)
            {
                // A null note is ignored silently, unlike the string methods that report a null
                // instance.
                return;
            }
            var doc = text.Document;
            ElementTransformUtils.MoveElement(doc, text.Id, vector);
            // Moving by vector and back by −vector leaves the note where it was; no regeneration
            // follows.
            ElementTransformUtils.MoveElement(doc, text.Id, -vector);
        }
        /// <summary>
        /// 镜像族实例
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="xVec"></param>
        /// <param name="yVec"></param>
        /// <param name="mirrorPnt"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MirrorFamilyInstance(FamilyInstance fi,XYZ xVec,XYZ yVec,XYZ mirrorPnt)
        {
            Autodesk.Revit.DB.Document doc = fi.Document;
            // The plane passes through mirrorPnt and contains xVec and yVec, so its normal is xVec
            // × yVec; e.g. xVec (1,0,0) and yVec (0,0,1) give normal (0,−1,0), which reflects y
            // about mirrorPnt.
            Autodesk.Revit.DB.Plane plane = Autodesk.Revit.DB.Plane.CreateByOriginAndBasis(mirrorPnt, xVec, yVec);
            ElementTransformUtils.MirrorElement(doc, fi.Id, plane);
        }
    }
}
