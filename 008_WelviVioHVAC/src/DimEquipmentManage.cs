/*
 * Tags a picked mechanical-equipment instance with a multi-category tag and, when asked, draws a
 * two-segment leader of detail lines. Run drives DimEquipmentPicker to get the equipment reference
 * and a point. DimEquipment then writes the equipment's comments parameter, finds the tag type,
 * and places the tag and lines in one transaction. It groups the lines in a second transaction
 * after the first commits. The comment text comes either from a per-system counter kept in a
 * shared type parameter on mechanical system types, or directly from the caller's data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio;
using WelviVio.Controls;
using WelviVio.HVAC;
using WelviVio.Revit;
using Assist;
using DimEquipmentJig;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
	public class DimEquipmentManage
	{
		private ExternalCommandData cData;

		private DimEquipmentData dData ;
		private Document doc;
		private CommonFont fontSet;
		/// <summary>
		/// The constructor always overwrites this field from bIs, which defaults to false. When
		/// true, DimEquipment computes the leader geometry itself; otherwise the tag head goes
		/// straight to the picked point.
		/// </summary>
		private bool isOri = true;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DimEquipmentManage(ExternalCommandData command,DimEquipmentData eData, bool bIs= false)
		{
			this.cData = command;
			this.doc = this.cData.Application.ActiveUIDocument.Document;
			this.dData = eData;
			this.isOri = bIs;
			UserSetting userSetting = new UserSetting();
			this.fontSet = userSetting.GetFontSetting();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Run()
		{
			using(DimEquipmentPicker dimEquipOperation=new DimEquipmentPicker(this.cData.Application.ActiveUIDocument, this.dData))
			{
			  // The point is requested only after an element was picked. Cancelling either pick
			  // returns false and leaves the model unchanged.
			  if (dimEquipOperation.PickElement()&&dimEquipOperation.PickInsertionPoint())
			  	return this.DimEquipment(dimEquipOperation.PickedReference, dimEquipOperation.PickedPoint);
			  else
			    return false;
			}					
		}

		/// <summary>
		/// 标注设备
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool DimEquipment(Reference equi, XYZ p)
		{
			string tagName = "多边形共用孔口风机连接标记";
			FamilyInstance seEqui = this.doc.GetElement(equi.ElementId) as FamilyInstance;
			if (seEqui == null)
			{
				return false;
			}
			ElementSet draw=new ElementSet();
			Transaction t = null;
			try
			{
				 t = new Transaction(doc, "Set retagEquip parameter");
				t.Start();
				// DimStype 1 takes its text from the system counter, or from the caller's number
				// when NumberType is 2. Any other value writes DimContent unchanged.
				if (this.dData.DimStype == 1)	//编号标记
				{
					bool isCustomNumber = this.dData.NumberType == 2;
					if (!this.SetDimEquipmentParameters(this.cData.Application, seEqui, this.dData.NumberContent, isCustomNumber))
					{
						BelbeTec.Show("设置风机参数失败！");
						// A false result means no matching system type was found. The transaction
						// is undone and no tag is placed.
						t.RollBack();
						return true;
					}
				}
				else	//尺寸标记
				{
					SetDimEquipmentParameters(seEqui, this.dData.DimContent);
				}
				string errMessage = "";
				// Looks up the tag type by family and type name among multi-category tags. If it
				// is not found, everything done so far in the transaction is rolled back.
				FamilySymbol symbolRec = BradaDor.GetMarkTagSymbolByName("经典主管", "引线多行文字标注", tagName, this.doc, ref errMessage, BuiltInCategory.OST_MultiCategoryTags);
				if (symbolRec == null)
				{
					t.RollBack();
					return false;
				}
				XYZ flanPoint = equi.GlobalPoint;
				if (this.isOri)
				{


					string numberText = string.Empty;
					// The tag text is read back from the comments parameter just written, so the
					// width measurement below uses the actual label.
					Parameter pt = seEqui.GetParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
					if (pt != null)
					{
						numberText = pt.AsString();
					}
					double elevation = p.Z;
					elevation = doc.ActiveView.GenLevel.Elevation;
					// The leader starts at the point picked on the equipment, flattened to the
					// view level's elevation so both detail lines lie at that height.
					XYZ newPoint = new XYZ(flanPoint.X, flanPoint.Y, elevation);
					XYZ basisTagH = XYZ.BasisY;//标记高度
					XYZ basisTagW = XYZ.BasisX;//标记长度

					if (p.X < flanPoint.X)
					{
						basisTagW = -1 * XYZ.BasisX;
					}
					MarkOperation mo = new MarkOperation();
					double charWidth = 1, charHeight = 1;
					mo.GetTagTextWidthAndHeight(numberText, this.doc, ref charWidth, ref charHeight);
					if (RevitVersion.GetVersionNumber(doc) == "2022" || RevitVersion.GetVersionNumber(doc) == "2023")
					{
						UserSetting userSetting = new UserSetting();
						CommonFont fontSet = userSetting.GetFontSetting();
						// For these two version strings, the measured width is replaced by an
						// estimate built from the character count, the measured height, the font
						// width ratio and a fixed factor.
						charWidth = numberText.Length * charHeight * fontSet.FontGWRotia * 0.36;
					}

					// Dividing by 304.8 converts millimetre values to Revit feet. Example:
					// charHeight 3.5 and LeadDistance 1 give 3.5/609.6 + 1/304.8 ≈ 0.0090 ft of
					// lift. Likewise, charWidth 20 with LeadRotia 1.2 gives a 0.0787 ft horizontal
					// run.
					basisTagH = basisTagH * ((charHeight / (2.0 * 304.8)) + (this.fontSet.LeadDistance / 304.8));//文字基线长度：horizontal line under text position
					basisTagW = basisTagW * charWidth * this.fontSet.LeadRotia / 304.8;//文字插入点到标记引线末端的长度：line start to end length

					XYZ startPoint = new XYZ(p.X, p.Y, elevation);//引线转折点
					XYZ endPoint = new XYZ(startPoint.X, startPoint.Y, startPoint.Z);//标记开始点
					if (dData.IsLead)
					{
						// With a leader, the tag head sits above the middle of the horizontal run:
						// half the run sideways plus the lift. Without one, it stays on the picked
						// point.
						endPoint = endPoint + basisTagW / 2.0 + basisTagH;
					}


					IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(seEqui), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, endPoint);
					tag.ChangeTypeId(symbolRec.Id);
					tag.TagHeadPosition = endPoint;
					AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.EquipingMark);



					if (dData.IsLead)
					{
						// endPoint is reused here as the far end of the horizontal run, a full
						// basisTagW from the turn point.
						endPoint = startPoint + basisTagW;
						Line line1 = Line.CreateBound(newPoint, startPoint);
						Line line2 = Line.CreateBound(startPoint, endPoint);
						List<Line> lines = new List<Line>();
						lines.Add(line1);
						lines.Add(line2);
						// The created detail curves are kept so that ChangeLinkColor can group
						// them after this transaction commits.
						draw = this.CreatLineToDoc(lines);
					}
				}
				else
				{
					// Without isOri, no leader geometry is computed and the tag head goes exactly
					// at the picked point.
					IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView,new Reference(seEqui), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, p);
					tag.ChangeTypeId(symbolRec.Id);
					tag.TagHeadPosition = p;
					AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.EquipingMark);
				}
				t.Commit();//完成整个事务							
			}
			catch (Exception ex)
			{
				BelbeTec.Show(ex.Message);
				return false;
			}
			finally
			{
				// Any exit that leaves the transaction open, including an exception, undoes it
				// here.
				if (t != null && t.GetStatus() == TransactionStatus.Started)
					t.RollBack();
			}
			// Runs only after the first transaction committed; a failure there has returned above.
			if (this.dData.IsLead)
			{
				try
				{
					 // If grouping fails, the tag and lines already committed remain and the
					 // method still returns true.
					 t = new Transaction(this.doc, "Create lead line");
					t.Start();
					this.ChangeLinkColor(draw);
					t.Commit();
				}
				catch
				{
				}
				finally
				{
					if (t != null && t.GetStatus() == TransactionStatus.Started)
						t.RollBack();
				}
			}
			return true;
		}

		/// <summary>
		/// 获取视图比例
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetViewScale()
		{
			try
			{
				// A scale of 100 maps to 1.0; for example, a 1:50 view gives 0.5. If the view
				// scale cannot be read, 1 is returned.
				return doc.ActiveView.Scale / 100.0;
			}
			catch
			{
			}
			return 1;
		}

		/// <summary>
		/// 创建线型 并指派至文档
		/// </summary>
		/// <param name="lines"> 线型集 </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ElementSet CreatLineToDoc(List<Line> lines)
		{
			ElementSet draws = new ElementSet();
			for (int i = 0; i < lines.Count; i++)
			{
				DetailCurve detailCurve = this.doc.CreatHYDetailCurve(lines.ElementAt(i));
				draws.Insert(detailCurve);
				int lineStyleCount = 0;
				// Scans the styles available for the curve and assigns the first one whose
				// category hash code equals that of OST_Lines. If none matches, the curve keeps
				// its default style.
				while (lineStyleCount < RevitVersionFuncs.LineStyles(doc, detailCurve).Size)
				{
					GraphicsStyle gs = RevitVersionFuncs.LineStyles(doc, detailCurve)[lineStyleCount] as GraphicsStyle;
					if (gs.GraphicsStyleCategory.GetHashCode() == BuiltInCategory.OST_Lines.GetHashCode())
					{
						detailCurve.LineStyle = gs;
						break;
					}
					lineStyleCount++;
				}
			}
			return draws;
		}

		/// <summary>
		/// 将引线成组并写入标注信息
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ChangeLinkColor(ElementSet elm)
		{
			// An empty set means no leader lines were drawn, so no group is made.
			if (elm.Size < 1)
			{
				return;
			}
			AssociationMarkInfo.WriteMarkInfoToElement(RevitVersionFuncs.NewGroup(doc, elm), MarkType.EquipingMark);
		}


		/// <summary>
		/// 取系统名称中的系统编号
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string getFamilySymbolName(FamilyInstance famiIns)
		{
			// Returns an empty string when the system name parameter is missing or empty, or when
			// reading it throws.
			try
			{
				Parameter p = famiIns.GetParameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
				if (p == null)
				{
					return "";
				}

				string famName = p.AsString();
				if (string.IsNullOrEmpty(famName))
				{
					return "";
				}


				// Keeps the part before the first underscore, so "SF1_Supply" gives "SF1". A name
				// with no underscore, or with one only at the start, is returned whole.
				famName = famName.Trim();
				int index = famName.IndexOf("_");
				if (index > 0 && index < famName.Length)
				{
					famName = famName.Substring(0, index);
				}
				return famName;
			}
			catch
			{
			}
			return "";
		}

		/// <summary>
		/// 获取所有系统类型
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<MechanicalSystemType> GetAllMechanicalSystemType(Document doc)
		{
			List<MechanicalSystemType> mechanicalSystemTypeList = new List<MechanicalSystemType>();
		   FilteredElementCollector col = new FilteredElementCollector(doc);
			IList<Element> systemTypes = col.OfClass(typeof(MechanicalSystemType)).ToElements();
			foreach (var item in systemTypes)
			{
				MechanicalSystemType mechanicalSystemType = item as MechanicalSystemType;
				mechanicalSystemTypeList.Add(mechanicalSystemType);
			}
			return mechanicalSystemTypeList;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SetDimEquipmentParameters(UIApplication uiApp, FamilyInstance selEqui, string number, bool isCustomNumber)
		{
			bool isSet = false;
			try
			{
				string famiName = this.getFamilySymbolName(selEqui);
				// Ensures the counter type parameter exists on duct systems before the system
				// types are read. The parameter is loaded from the shared parameter file in the
				// product data folder.
				string path = Path.Combine(WelviVio.LIB.Product.DataLocation, "GD_ShareParameter.txt");
				DefinitionFile defiFile = BradaDor.OpenShareParamFile(uiApp, path);
				CategorySet cateSet = BradaDor.GetBDCategorySet(uiApp, BuiltInCategory.OST_DuctSystem);
				TypeBinding tBinding = BradaDor.CreatElemBinding(uiApp, cateSet, TypeOrInstance.类型) as TypeBinding;

				List<string> parasName = new List<string> { "系统编号" };
				BradaDor.SetShareParameter(uiApp, defiFile, "GDAssist", parasName, tBinding, BuiltInParameterGroup.PG_SCHEDULE_GRAPHICS);
				List<MechanicalSystemType> mechanicalSystemTypeList = GetAllMechanicalSystemType(uiApp.ActiveUIDocument.Document);
				if (mechanicalSystemTypeList != null && mechanicalSystemTypeList.Count > 0 && selEqui != null)
				{
					Parameter sysParam = selEqui.get_Parameter(BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM);
					if (sysParam != null)
					{
						foreach (MechanicalSystemType mySysType in mechanicalSystemTypeList)
						{
							// Only the system type the equipment is assigned to is touched, and
							// the loop stops at the first match. isSet stays false when nothing
							// matches.
							if (sysParam.AsElementId() == mySysType.Id)
							{
								int cnt = 0;
								Parameter systemNumberParam = mySysType.GetParameter("系统编号");			//系统编号
								if (systemNumberParam != null)
									cnt = Convert.ToInt32(systemNumberParam.AsString());
								Parameter markPara = selEqui.GetParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);		//注释
								if (markPara != null)
								{
									if (isCustomNumber)
									{
										markPara.Set(this.dData.DimFGText(famiName, number));
										// A custom number above the counter moves the counter to
										// number+1; for example, counter 4 and "7" store 8. A
										// smaller number leaves the counter as it was, and a
										// non-numeric one throws.
										if (Convert.ToInt32(number) > cnt)
											cnt = Convert.ToInt32(number) + 1;
									}
									else
									{
										// Automatic numbering takes the next value: counter 4
										// labels the equipment with 5 and stores 5.
										cnt += 1;
										markPara.Set(this.dData.DimFGText(famiName, cnt.ToString()));
									}
								}

								if (systemNumberParam != null)
									systemNumberParam.Set(cnt.ToString());
								isSet = true;
								break;
							}
						} 
					}
				}

			}
			catch (Exception emg)
			{
				emg.ToString();
				throw emg;
			}
			return isSet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool SetDimEquipmentParameters(FamilyInstance selEqui, string number)
		{
			try
			{
				Parameter markPara = selEqui.GetParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);		//注释
				if (markPara != null)
				{
					// The text is written as given. The method returns true even when the
					// equipment has no comments parameter, and false only when setting it throws.
					markPara.Set(number);	//风机取消前缀
				}
				return true;
			}
			catch (Exception ex)
			{
				ex.ToString();
				return false;
			}
		}
	}
}
