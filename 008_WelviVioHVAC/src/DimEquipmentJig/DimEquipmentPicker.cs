/*
 * Runs the two interactive picks for equipment tagging and previews the leader while the cursor
 * moves. PickElement stores a reference to a filtered mechanical-equipment element, and
 * PickInsertionPoint stores a clicked point. Each returns false when its pick throws, for example
 * on cancel. Draw reads the stored reference, so the preview shows only after PickElement
 * succeeds, and only when the shared tagging data asks for a leader.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.HVAC;
using System.Windows.Forms;
using System.Drawing;
using TelviNex;
using Autodesk.Revit.UI.Selection;
using System.Runtime.CompilerServices;

namespace DimEquipmentJig
{
	class DimEquipmentPicker : XUiJigBase
	{
		/// <summary>
		/// 捕捉点
		/// </summary>
		public XYZ PickedPoint;
		/// <summary>
		/// 选择设备
		/// </summary>
		public Reference PickedReference;

		private UIDocument uiDoc;
		private DimEquipmentData dimEquiData;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DimEquipmentPicker(UIDocument doc, DimEquipmentData equiData) :base(doc)
		{
			this.PickedPoint = XYZ.Zero;
			this.uiDoc = doc;
			this.dimEquiData = equiData;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PickElement()
		{
		   try
			{
				this.PickedReference = this.uiDoc.Selection.PickObject(ObjectType.Element, new DimEquipmentFilter(), "选择标注对象");
				return true;
			}
			catch
			{
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool PickInsertionPoint()
		{
			try
			{
				this.PickedPoint = this.uiDoc.Selection.PickPoint("选择引线位置");
				return true;
			}
			catch
			{
			}
			return false;
		}
		/// <summary>
		/// JIG中绘制 当前点与的进线点
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Draw(PaintEventArgs e)
		{
			base.Draw(e);
			// Nothing is drawn until the base class has a cursor position and a paint context.
			if (base.m_ptCur == System.Drawing.Point.Empty || e == null)
			{
				return;
			}
			if (this.PickedReference == null)
			{
				return;
			}
			try
			{
				XYZ SelRefPoint = this.PickedReference.GlobalPoint;  //参照点
				XYZ PickRefPoint = this.Client2Revit(base.m_ptCur);//当前点
				TelviNex.XGraphics xg = new TelviNex.XGraphics(e.Graphics, base.JigPen);
				if (this.dimEquiData == null || this.dimEquiData.IsLead == false)
				{
					return;
				}
				XYZ basisX = XYZ.BasisX;

				// The horizontal stub points away from the equipment: a cursor left of the picked
				// reference point turns it toward -X.
				if (PickRefPoint.X < SelRefPoint.X)
				{
					basisX = -1 * XYZ.BasisX ;
				}

				// The stub is one internal unit long, which is one foot in Revit model space. For
				// example, a cursor at X=10 to the right of the equipment gives a stub end at
				// X=11.
				PickRefPoint = PickRefPoint + 1 * basisX;
			  

				// The first segment runs from the cursor to the point picked on the equipment, and
				// the second runs along the stub.
				new XLine2D(base.m_ptCur, this.Revit2Client(SelRefPoint)).Draw(xg);
				new XLine2D(base.m_ptCur, this.Revit2Client(PickRefPoint)).Draw(xg);	   
			}
			catch(Exception ex)
			{
				ex.ToString();
				throw ex;
			}
		}
	}
}
