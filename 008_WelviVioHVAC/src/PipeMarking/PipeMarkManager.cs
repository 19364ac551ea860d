/*
 * Tags a picked pipe and numbers it against its piping system type. RunPipeMarking uses
 * PipeLeaderJig2 to pick a pipe and a point. createPipeTipeMark then writes the pipe's comments,
 * finds the pipe tag type, places the tag and records SingleLineFan mark info on it, all in one
 * transaction. The number comes from a counter in a shared type parameter on piping system types,
 * the same scheme DimEquipmentManage uses for duct systems. Unlike that scheme, the pipe's number
 * is written without going through DimFGText.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.HVAC;
using System.IO;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
using WelviVio;
using System.Windows.Forms;
using Assist;
using PipeLeaderJig;
using System.Runtime.CompilerServices;

namespace PipeMarking
{
	class PipeMarkManager
	{
		private ExternalCommandData cData;
		private FormInHomePipe FLdialog;
		private Document doc;
		/// <summary>
		/// When true, the tag head drops to the view level's elevation; otherwise the picked
		/// point's own Z is kept.
		/// </summary>
		private bool isOri = true;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PipeMarkManager(ExternalCommandData command,FormInHomePipe dialog , bool bIs = false)
		{
			this.cData = command;
			this.doc = this.cData.Application.ActiveUIDocument.Document;
			this.FLdialog = dialog;
			this.isOri = bIs;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RunPipeMarking()
		{
			using(PipeLeaderJig2 formInHome=new PipeLeaderJig2(this.cData.Application.ActiveUIDocument, this.FLdialog.fromData))
			{
			   // The point is requested only after a pipe is picked. Cancelling either pick
			   // returns false with no change to the model.
			   if (formInHome.TryPickPipe() && formInHome.TryPickPoint())
			    {
				   this.createPipeTipeMark(formInHome.PickedPipe, formInHome.PickedPoint);
				   return true;
			    }
			   else
			       return false;
			}

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool createPipeTipeMark(Reference equi, XYZ p)
		{
			string markTagName = "";
			// Both DimStype branches choose the same tag type name.
			if (this.FLdialog.fromData.DimStype == 1)
			{
				markTagName = "多边形共用孔口风机连接标记";
			}
			else
			{
				markTagName = "多边形共用孔口风机连接标记";
			}

			Pipe seEqui = this.doc.GetElement(equi.ElementId) as Pipe;//管道

			if (seEqui == null)
			{
				return false;
			}
			Transaction t = null;
			try
			{
				t = new Transaction(this.doc,"Set retagEquip parameter");
			   t.Start();
				// DimContent 2 selects the caller's number; any other value takes the next counter
				// value. Tagging continues whatever the call returns, but its exceptions reach the
				// catch below.
				bool isCustomNumber = this.FLdialog.fromData.DimContent == 2;
				SetDimEquipmentParameters(this.cData.Application, seEqui, this.FLdialog.fromData.Content, isCustomNumber);
				string errMessage = "";
				FamilySymbol symbolRec = BradaDor.GetMarkTagSymbolByName("经典主管", "引线多行文字标注", markTagName, this.doc, ref errMessage, BuiltInCategory.OST_PipeTags);
				if (symbolRec == null)
				{
					t.RollBack();
					return false;
				}
				double elevation = p.Z;
				if (this.isOri)
				{
					elevation = doc.ActiveView.GenLevel.Elevation;
				}
				XYZ newPoint = new XYZ(p.X, p.Y, elevation);
				// IsLead is passed to the tag as its leader flag; no detail lines are drawn for
				// pipes.
				IndependentTag tag = RevitVersionFuncs.NewTag(this.doc, this.doc.ActiveView,new Reference(seEqui), this.FLdialog.fromData.IsLead, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, newPoint);
				tag.ChangeTypeId(symbolRec.Id);
				tag.TagHeadPosition = newPoint;
				AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.SingleLineFan);
				t.Commit();//完成整个事务

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return false;
			}
			finally
			{
				// Any exit that leaves the transaction open, including an exception, undoes it
				// here.
				if (t != null && t.GetStatus() == TransactionStatus.Started)
					t.RollBack();
			}
			// Reached only when no exception was raised; the caller does not use this
			// value.
			return true;
		}

		/// <summary>
		/// 获取所有系统类型
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<PipingSystemType> GetAllPipingSystemTypes(Document doc)
		{
			List<Autodesk.Revit.DB.Plumbing.PipingSystemType> mechanicalSystemTypeList = new List<Autodesk.Revit.DB.Plumbing.PipingSystemType>();
			FilteredElementCollector col = new FilteredElementCollector(doc);
			IList<Element> systemTypes = col.OfClass(typeof(Autodesk.Revit.DB.Plumbing.PipingSystemType)).ToElements();
			foreach (var item in systemTypes)
			{
				Autodesk.Revit.DB.Plumbing.PipingSystemType mechanicalSystemType = item as Autodesk.Revit.DB.Plumbing.PipingSystemType;
				mechanicalSystemTypeList.Add(mechanicalSystemType);
			}
			return mechanicalSystemTypeList;
		}


		/// <summary>
		/// 管道标注数据类型设置
		/// </summary>
		/// <param name="uiApp"></param>
		/// <param name="selEqui"></param>
		/// <param name="number"></param>
		/// <param name="isCustomNumber"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool SetDimEquipmentParameters(UIApplication uiApp, Pipe selEqui, string number, bool isCustomNumber)
		{
			bool isSet = false;
			try
			{
				// Binds the counter parameter to piping system types before reading them, as is
				// done for duct systems in DimEquipmentManage.
				string path = Path.Combine(WelviVio.LIB.Product.DataLocation, "GD_ShareParameter.txt");
				DefinitionFile defiFile = BradaDor.OpenShareParamFile(uiApp, path);
				CategorySet cateSet = BradaDor.GetBDCategorySet(uiApp, BuiltInCategory.OST_PipingSystem);	//管道系统类别
				TypeBinding tBinding = BradaDor.CreatElemBinding(uiApp, cateSet, TypeOrInstance.类型) as TypeBinding;
				List<string> parasName = new List<string> { "系统编号" };
				BradaDor.SetShareParameter(uiApp, defiFile, "GDAssist", parasName, tBinding, BuiltInParameterGroup.PG_SCHEDULE_GRAPHICS);
				List<PipingSystemType> mechanicalSystemTypeList = GetAllPipingSystemTypes(uiApp.ActiveUIDocument.Document);
				if (mechanicalSystemTypeList != null && mechanicalSystemTypeList.Count > 0 && selEqui != null)
				{
					Parameter sysParam = selEqui.get_Parameter(BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM);
					if (sysParam != null)
					{
						foreach (PipingSystemType mySysType in mechanicalSystemTypeList)
						{
							if (sysParam.AsElementId() == mySysType.Id)
							{
								int cnt = 0;
								Parameter systemNumberParam = mySysType.GetParameter("系统编号");
								if (systemNumberParam != null)
									cnt = Convert.ToInt32(systemNumberParam.AsString());
								Parameter markPara = selEqui.GetParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
								if (markPara != null)
								{
									if (isCustomNumber)
									{
										// The custom text is written as it is. The counter moves
										// only when the text parses as an integer larger than the
										// counter: counter 4 and "12" store 13, while "A3" leaves
										// 4.
										markPara.Set(number);//管道
										int rt = 1;
										if (Int32.TryParse(number, out rt))
										{
											if (Convert.ToInt32(number) > cnt)
												cnt = Convert.ToInt32(number) + 1;
										}
									}
									else
									{
										// Automatic numbering: counter 4 writes "5" and stores 5.
										cnt += 1;
										markPara.Set(cnt.ToString());
									}
								}

								if (systemNumberParam != null)
									systemNumberParam.Set(cnt.ToString());
								break;
							}
						}
						// The result is true once the pipe has a system type parameter, whether or
						// not a matching system type was found.
						isSet = true;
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


	}


}
