/*
 * Shows modal Windows Forms dialogs that let the user choose a Revit family type for placing air
 * terminals, duct and pipe accessories, equipment, sprinklers, plumbing fixtures, fittings and
 * radiators. Each public method builds or fetches a family tree from one of the data readers,
 * hands it to a dialog, and when the dialog closes with the expected result returns the chosen
 * FamilySymbol and copies the user's layout settings into this object's public fields. The caller
 * reads those fields after the call, so the fields act as shared output state that each call
 * overwrites. Fields a given call does not assign keep whatever an earlier call left in them.
 */
using System;
using System.Collections.Generic;
using WelviVio.DataModel;
using WeldeRex;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Mechanical;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.Controls;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public class ILayForm
    {
        Dictionary<int, HYPropertys> dictionaryPropertiesTip = new Dictionary<int, HYPropertys>();

        /// <summary>
        /// Replaced by each method that needs a family catalogue; the new tree is passed straight
        /// into that method's dialog.
        /// </summary>
        TreeView trvFamily = new TreeView();

        List<DbFamily> DbFamilyList = new List<DbFamily>();
        List<ListItem> coilTypeByDbfamily = new List<ListItem>();

		/// <summary>
		/// HVAC catalogue reader, used for duct equipment, duct and pipe fittings, radiators and
		/// the piping fitting settings dialog.
		/// </summary>
		HVACDataReader FamilyData = new HVACDataReader();
        /// <summary>
        /// Plumbing catalogue reader, used for fire hydrants, water tanks, pumps, sprinklers and
        /// plumbing fixtures.
        /// </summary>
        PlumbingDataReader FamilyDataP = new PlumbingDataReader();
        /// <summary>
        /// Source of the pipe accessory trees; the second argument it receives (1, 2 or 3) is
        /// paired with the dialog title each caller passes.
        /// </summary>
        SpaceFamilyDataReader reader = new SpaceFamilyDataReader();


        /// <summary>
        /// 判断是否拾取中心线
        /// </summary>
        public bool IsSelection;
        /// <summary>
        /// 判断是否为数据库构件
        /// </summary>
        public bool IsDBFamily;

        /// <summary>
        /// 区域式布置参数
        /// </summary>
        public LayAreaParameter layAreaParas;

        /// <summary>
        /// 路由式布置参数
        /// </summary>
        public LayLineParameter layLineParas;

        /// <summary>
        /// 窗口式布置参数
        /// </summary>
        public LayWindowParameter layWindowParas;

        /// <summary>
        /// 侧墙式布置参数
        /// </summary>
        public LaySideParameter laySideParam;

        /// <summary>
        /// Filled only when a dialog reports layout type 4.
        /// </summary>
        public LayMidParameter layMidParas;

        /// <summary>
        /// Filled only by the air terminal dialog, when layout type is 5 and side placement is off.
        /// </summary>
        public LayAutoParameter layAutoParas;

        /// <summary>
        /// 风口自动布置追踪订阅参数
        /// </summary>
        public AirTerminalParam airTerminalPara;

        /// <summary>
        /// 风口自动布置错误检测订阅参数----新
        /// </summary>
        public AirTerminalParamNew airTerminalParaNew;

        /// <summary>
        /// 喷淋参数
        /// </summary>
        public SprinklersParam sprinklersPara;

        /// <summary>
        /// 风机盘安装参数对话框
        /// </summary>
        public EquipmentCoilParam equipmentCoilPara;

        /// <summary>
        /// 设备盘管其他设置参数
        /// </summary>
        public EquipmentCoilSetDetailParas equipmentCoilSetDetailParas;

        /// <summary>
        /// 设备公共参数
        /// </summary>
        public EquipmentParam equipmentPara;

        /// <summary>
        /// 卫生设备公共参数
        /// </summary>
        public PlumbingFixturesParam plumbingFixturesPara;

        /// <summary>
        /// 散热器布置参数
        /// </summary>
        public RadiatorParam radiatorPara;

        /// <summary>
        /// 判断是否靠边布置
        /// </summary>
        public bool BeSideLay;

        /// <summary>
        /// 风口设备靠边宽度
        /// </summary>
        public double SideTerminalWidth;  

        /// <summary>
        /// 风机盘管公共参数
        /// </summary>
        public EquipmentCoilParameter eCoilParam;

        /// <summary>
        /// 判断是否矩形布置及矩形布置参数
        /// </summary>
        public RectLayParamers rectLayParas;

        /// <summary>
        /// Set to 1 when the duct fitting dialog returns OK and 0 when it returns Retry; any other
        /// result leaves the previous value.
        /// </summary>
        public int ductFittingFlag;
        /// <summary>
        /// Same rule as the duct flag, set by the pipe fitting dialog.
        /// </summary>
        public int pipeFittingFlag;
        /// <summary>
        /// 布置方式：1-路由式；3-区域式；4居中线；5-靠边布置
        /// </summary>
        public int layTerminalType;

        /// <summary>
        /// 散热器布置方式
        /// </summary>
        public int layRadiatorType;

        /// <summary>
        /// 布置方式--绘制平面、指定平面
        /// </summary>
        public int isOnFace = 1;

        /// <summary>
        /// 指定平面
        /// </summary>
        public ListItemPlane planeParam;

        /// <summary>
        /// 判断是否绘制风口可用区
        /// </summary>
        public bool bIsShowAirTeminalZone;

        /// <summary>
        /// 判断是否绘制设备和，1-风口布置，2-设备布置
        /// </summary>
        public int nZoneType;

        /// <summary>
        /// 喷淋圆半径
        /// </summary>
        public double dRadius;

        /// <summary>
        /// 喷淋方形宽
        /// </summary>
        public double dWidth;

        /// <summary>
        /// 喷淋方形长
        /// </summary>
        public double dLength;

        /// <summary>
        /// Copied from the fan coil dialog whatever result that dialog returns.
        /// </summary>
        public bool welviVio;

        /// <summary>
        /// Nothing is set up here: the readers and collections come from field initializers, and
        /// the document argument is not stored, so each method takes its own document.
        /// </summary>
        public ILayForm(Document doc)
        {
        }

        /// <summary>
        /// 风口布置窗体显示
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public FamilySymbol LayAirTerminalFormShow(ExternalCommandData commandData, string categoryName)
        {
            // Stays null unless the user confirms with OK, so a null return means the dialog was
            // cancelled.
            FamilySymbol fs = null;
            //window窗体
            LayAirTerminalFormNew frm = new LayAirTerminalFormNew(commandData);
            // All later assignments happen only on OK; on any other result every field keeps its
            // previous value.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // BeSideLay must be copied before the layout branch below, because layout type 5
                // reads it to choose between the side and automatic parameters.
                BeSideLay = frm.BeSideTerminal;
                SideTerminalWidth = frm.CheckEndWidth;
                rectLayParas = frm.rectLayParas;
                fs = frm.fs;
                isOnFace = frm.isOnFace;
                // A face mode of 5 is the only case that carries a plane; for other modes
                // planeParam keeps its previous value.
                if (5 == isOnFace)
                {
                    planeParam = frm.planeParameter;
                }
                airTerminalParaNew = frm.airTerminalParaNew;
                // Only the parameter object matching the layout type is copied. For example, type
                // 3 fills layAreaParas and leaves layLineParas and layMidParas untouched, and a
                // type not listed here (such as 2) copies none of them.
                layTerminalType = frm.layType;
                if (layTerminalType == 1)
                {
                    layLineParas = frm.layLineParam;
                }
                else if (layTerminalType == 3)
                {
                    layAreaParas = frm.layAreaParam;
                }
                else if (layTerminalType == 4)
                {
                    layMidParas = frm.layMidParam;
                }
                else if (layTerminalType == 5)
                {
                    // Under type 5, laySideParam and layAutoParas are alternatives chosen by the
                    // side-placement flag, never both.
                    if (BeSideLay)
                    {
                        laySideParam = frm.laySideParam;
                    }
                    else
                    {
                        layAutoParas = frm.layAutoParam;
                    }
                }
            }
            return fs;
        }

        /// <summary>
        /// 获取选中空间的排风量或者送风量或者回风量
        /// </summary>
        /// <param name="type">需要获取的粉尘量类型，送风，回风，排风</param>
        /// <param name="commandData"></param>
        /// <returns></returns>
        private bool GetSpaceAirflow(string type, ExternalCommandData commandData, ref double airflow)
        {
            // Used for the picking loop below; the UI document is kept separately to resolve
            // picked references to elements.
            Selection sel = commandData.Application.ActiveUIDocument.Selection;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            // The transaction wraps only the picking and reading; nothing in it changes the model
            // before it is committed.
            Transaction transaction = new Transaction(commandData.Application.ActiveUIDocument.Document, "选择空间");
            try
            {
                //开始事务
                transaction.Start();
                // PickObject throws OperationCanceledException when the user presses Escape, which
                // sends control to the catch block below.
                Reference r = sel.PickObject(ObjectType.Element, "请拾取空间构件");
                Element e = uidoc.Document.GetElement(r);
                // Keeps asking until the picked element's exact runtime type is Space; the user's
                // only way out without a space is cancelling.
                while (e.GetType() != typeof(Space))
                {
                    r = sel.PickObject(ObjectType.Element, "请拾取空间构件");
                    e = uidoc.Document.GetElement(r);
                }
                Space space = e as Space;
                // Revit stores airflow in cubic feet per second: multiplying by 28.3168465932
                // gives litres per second and by 3.6 gives cubic metres per hour. For example, 1
                // ft³/s becomes 28.3168 L/s and then 101.94 m³/h.
                if (type == "送风")
                {
                    airflow = space.DesignSupplyAirflow * 28.3168465932 * 3.6;
                }
                else if (type == "回风")
                {
                    airflow = space.DesignReturnAirflow * 28.3168465932 * 3.6;
                }
                else if (type == "排风")
                {
                    airflow = space.DesignExhaustAirflow * 28.3168465932 * 3.6;
                }
                // If type matches none of the three keywords, this rounds whatever value the
                // caller passed in through the ref parameter. Math.Round with two digits uses
                // banker's rounding at exact midpoints.
                airflow = Math.Round(airflow, 2);
                //提交事务
                transaction.Commit();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                //回退事务
                transaction.RollBack();
                // A false return tells the caller that no space was read and airflow was not
                // changed.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 风管手动附件数据库实例获取
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public FamilySymbol LayDuctAccessoryFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            // The third and fourth arguments are fixed to false and empty here, while the pipe
            // accessory variant below passes the caller's values.
            FormLayValveElement frm = new FormLayValveElement("风管附件", doc, false, "");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
            }
            return fs;
        }
        
        /// <summary>
        /// 管道手动附件数据库实例获取
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public FamilySymbol LayPipeAccessoryFormShow(Document doc, string categoryName, string chooseType, bool beSelect = false)
        {
            FamilySymbol fs = null;
            // beSelect and chooseType are forwarded unchanged to the dialog, so their meaning is
            // defined by FormLayValveElement.
            FormLayValveElement frm = new FormLayValveElement("管道附件", doc, beSelect, chooseType);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
            }
            return fs;
        }

        /// <summary>
        /// 管道链接件布置
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol GetPipeFitting(Document doc)
        {
            FamilySymbol fs = null;
            // Tree mode 1 is the same one the HVAC accessory button uses; this method differs only
            // in the shorter dialog constructor.
            trvFamily = reader.GetAllNameAndImage2DByCategory("管道附件", 1);
            DuctAccessoryForm frm = new DuctAccessoryForm(trvFamily, doc, "暖通空调附件");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
            }
            return fs;
        }
       
        /// <summary>
        /// 占位符管道附件
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol LayAffordPipeAccessoryFormShow(Document doc)
        {
            FamilySymbol fs = null;
            DuctAccessoryForm frm = null;
            //获取排序后带管道附件的目录菜单
            trvFamily = reader.GetAllNameAndImage2DByCategory("管道附件", 3);
            frm = new DuctAccessoryForm(trvFamily, doc, "占位符管道附件", "附属设备", "管道附件");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
            }
            return fs;
        }

        //按钮暖通空调附件
        public FamilySymbol LayAffordGPipeAccessoryFormShow(Document doc)
        {
            FamilySymbol fs = null;
            DuctAccessoryForm frm = null;
            //获取排序后带管道附件的目录菜单
            trvFamily = reader.GetAllNameAndImage2DByCategory("管道附件", 1);
            frm = new DuctAccessoryForm(trvFamily, doc, "暖通空调附件", "附属设备", "管道附件");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
            }
            return fs;
        }

        //按钮水暖附件
        public FamilySymbol LayAffordPPipeAccessoryFormShow(Document doc)
        {
            FamilySymbol fs = null;
            DuctAccessoryForm frm = null;
            //获取排序后带管道附件的目录菜单
            trvFamily = reader.GetAllNameAndImage2DByCategory("管道附件", 2);
            frm = new DuctAccessoryForm(trvFamily, doc, "水暖附件", "附属设备", "管道附件");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
            }
            return fs;
        }

        /// <summary>
        /// 风管设备布置
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol LayDuctEquipmentFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            // The tree comes from the HVAC reader using the caller's category name, so the dialog
            // shows only that category's families.
            trvFamily = FamilyData.GetFamilyAllInfoTree(categoryName);
            LayDuctEquipmentForms frm = new LayDuctEquipmentForms(trvFamily, doc);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                // Overwrites the shared equipment parameters also written by the hydrant, tank and
                // pump methods.
                equipmentPara = frm.equipmentPara;
            }
            return fs;
        }

        /// <summary>
        /// 消火栓设备布置
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol LayFireHydrantFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyDataP.GetFamilyAllInfoTree(categoryName);
            // Hydrants, tanks and pumps share one dialog class; only the title string passed here
            // differs between the three methods.
            LayFireHydrantForms frm = new LayFireHydrantForms(trvFamily, doc, "消火栓布置");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                equipmentPara = frm.equipmentPara;
            }
            return fs;
        }

        /// <summary>
        /// 水箱设备布置
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol LayWaterTanksFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyDataP.GetFamilyAllInfoTree(categoryName);
            LayFireHydrantForms frm = new LayFireHydrantForms(trvFamily, doc, "水箱布置");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                equipmentPara = frm.equipmentPara;
            }
            return fs;
        }

        /// <summary>
        /// 水泵设备布置
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol LayWaterPumpFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyDataP.GetFamilyAllInfoTree(categoryName);
            LayFireHydrantForms frm = new LayFireHydrantForms(trvFamily, doc, "水泵布置");
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                equipmentPara = frm.equipmentPara;
            }
            return fs;
        }

        /// <summary>
        /// 风机盘管布置
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public FamilySymbol LayDuctEquipmentCoilFormShow(Document doc, string categoryName, LayToSelectionParameter layParameter)
        {
            // Reset at the start so that an Ignore result from an earlier call does not carry over
            // into this one.
            IsSelection = false;
            FamilySymbol fs = null;
            DuctEquipmentCoilForms frm = new DuctEquipmentCoilForms(coilTypeByDbfamily, doc, categoryName);
            DialogResult dia = frm.ShowDialog();
            // These three values are copied before the result is checked, so they update even when
            // the dialog is cancelled.
            equipmentCoilSetDetailParas = frm.equipmentCoilSetDetailParas;
            eCoilParam = frm.eCoilParam;
            welviVio = frm.welviVio;
            if (dia == DialogResult.OK)
            {
                fs = frm.fs;
                IsDBFamily = frm.IsDbFamily;
                isOnFace = frm.isOnFace;
                if(5 == isOnFace)
                {
                    planeParam = frm.planeParameter;
                }
                equipmentCoilPara = frm.equipmentCoilPara;
                // Only types 1, 3 and 4 are handled for coils; there is no type 5 branch as in the
                // air terminal dialog.
                layTerminalType = frm.layType;
                if (layTerminalType == 1)
                {
                    layLineParas = frm.layLineParam;
                }
                else if (layTerminalType == 3)
                {
                    layAreaParas = frm.layAreaParam;
                }
                else if (layTerminalType == 4)
                {
                    layMidParas = frm.layMidParam;
                }
                // Copied on OK whatever the layout type is.
                rectLayParas = frm.RectLayParas;
            }
            else if (dia == DialogResult.Ignore)
            {
                // An Ignore result returns a null symbol but sets IsSelection, so the caller can
                // tell this case apart from a cancel.
                IsSelection = true;
            }
            return fs;
        }

        /// <summary>
        /// Reads sprinkler families from the plumbing catalogue; on OK copies the sprinkler
        /// parameters and the layout parameters for type 1, 3 or 4. The face mode is not read from
        /// this dialog.
        /// </summary>
        public FamilySymbol LaySprinklersFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyDataP.GetFamilyAllInfoTree(categoryName);
            LaySprinklersForms frm = new LaySprinklersForms(trvFamily, doc);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                sprinklersPara = frm.sprinklersPara;
                layTerminalType = frm.layType;
                if (layTerminalType == 1)
                {
                    layLineParas = frm.layLineParam;
                }
                else if (layTerminalType == 3)
                {
                    layAreaParas = frm.layAreaParam;
                }
                else if (layTerminalType == 4)
                {
                    layMidParas = frm.layMidParam;
                }
            }
            return fs;
        }

        /// <summary>
        /// Like the sprinkler method, but it also copies the face mode and, for mode 5, the chosen
        /// plane.
        /// </summary>
        public FamilySymbol LayPlumbingFixturesFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyDataP.GetFamilyAllInfoTree(categoryName);
            LayPlumbingFixturesForms frm = new LayPlumbingFixturesForms(trvFamily, doc);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                isOnFace = frm.isOnFace;
                if (5 == isOnFace)
                {
                    planeParam = frm.planeParameter;
                }
                plumbingFixturesPara = frm.plumbingFixturesPara;
                layTerminalType = frm.layType;
                if (layTerminalType == 1)
                {
                    layLineParas = frm.layLineParam;
                }
                else if (layTerminalType == 3)
                {
                    layAreaParas = frm.layAreaParam;
                }
                else if (layTerminalType == 4)
                {
                    layMidParas = frm.layMidParam;
                }
            }
            return fs;
        }

        /// <summary>
        /// 风管附件窗体显示
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public FamilySymbol LayDuctFittingFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyData.GetFamilyAllInfoTree(categoryName);
            LayDuctFittingForms frm = new LayDuctFittingForms(trvFamily, doc, categoryName);
            // The result is kept in a variable because two different results are accepted.
            DialogResult dia = frm.ShowDialog();
            if (dia == DialogResult.OK)
            {
                ductFittingFlag = 1;
                fs = frm.fs;
            }
            else if (dia == DialogResult.Retry)
            {
                // Retry also returns the dialog's symbol, so callers must check ductFittingFlag
                // rather than a null return to tell Retry from OK.
                ductFittingFlag = 0;
                fs = frm.fs;
            }
            // Null here means neither OK nor Retry; ductFittingFlag then still holds the value
            // from the previous call.
            return fs;
        }

        /// <summary>
        /// 管道附件窗体显示
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public FamilySymbol LayPipeFittingFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyData.GetFamilyAllInfoTree(categoryName);
            LayPipeFittingForms frm = new LayPipeFittingForms(trvFamily, doc, categoryName);
            DialogResult dia = frm.ShowDialog();
            if (dia == DialogResult.OK)
            {
                pipeFittingFlag = 1;
                fs = frm.fs;
            }
            else if (dia == DialogResult.Retry)
            {
                // Same handling as the duct fitting method, using pipeFittingFlag.
                pipeFittingFlag = 0;
                fs = frm.fs;
            }
            return fs;
        }

        /// <summary>
        /// 散热器布置窗体显示
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        public FamilySymbol LayRadiatorFormShow(Document doc, string categoryName)
        {
            FamilySymbol fs = null;
            trvFamily = FamilyData.GetFamilyAllInfoTree(categoryName);
            LayRadiatorForms frm = new LayRadiatorForms(trvFamily, doc);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                fs = frm.fs;
                radiatorPara = frm.radiatorPara;
                // Radiators use their own type field and numbering: 1 copies route parameters and
                // 2 copies window parameters, so this value must not be read against the air
                // terminal numbering.
                layRadiatorType = frm.layType;
                if (layRadiatorType == 1)
                {
                    layLineParas = frm.layLineParam;
                }
                else if (layRadiatorType == 2)
                {
                    layWindowParas = frm.layWindowParam;
                }
            }
            return fs;
        }

        /// <summary>
        /// 水暖管道连接件设置
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="message"></param>
        public void HYPipingFittingSetForm(Document doc, string message)
        {
            // The HVAC reader is shared with the dialog, and the dialog's result is not checked;
            // any work happens inside the form.
            FormPipingFittingSet form = new FormPipingFittingSet(doc, FamilyData, message);
            form.ShowDialog();
        }
    }
}
