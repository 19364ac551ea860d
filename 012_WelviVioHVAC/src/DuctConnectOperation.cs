/*
 * Defines the duct connection operations that ConnectDucs runs once per pass.
 * ConnOperation.Execute fixes the order: copy the style from the form, select ducts, read routing
 * rules, connect, then write the rules back only on success. The base hooks do nothing, and the
 * base SelectDucts and Connect return false, so a subclass must override both to connect anything.
 * CrossConnOperation gathers ducts, each with its pick point, either by four direct picks or
 * through SelectConnDucts. It then places a cross fitting from the duct type's routing rules or
 * from the style's fitting names, or aligns rectangular ducts, leaving any failure reason in
 * ErrorString for the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using WelviVio.HVAC;

namespace WelviVio.HVAC
{
    /// <summary>
    ///  选择连接弯头、连接对齐操作类
    /// </summary>
    public class ConnOperation
    {
        #region 属性

        /// <summary>
        /// Gets or sets the UIDoc.
        /// </summary>
        public UIDocument UIDoc { get; set; }

        /// <summary>
        /// 当前UI窗体对象引用.
        /// </summary>
        public ConnDuctFrom ConnForm { get; set; }

        /// <summary>
        /// Gets or sets 风管集合SelectedDucts.
        /// </summary>
        /// <value>
        /// The selected ducts.
        /// </value>
        public List<Duct> SelectedDucts { get; set; }

        /// <summary>
        /// 各个选中的图元对应的点集.
        /// </summary>
        public List<XYZ> SelectedPoints { get; set; }

        /// <summary>
        /// 风管连接方式.
        /// </summary>
        public ConnectDuctStyle fittingStyle = ConnectDuctStyle.BranchCone;

        /// <summary>
        /// Gets or sets the ErrorString.
        /// </summary>
        /// <value>
        /// The ErrorString.
        /// </value>
        public string ErrorString { get; set; }

        /// <summary>
        /// 现在选择连接方式.
        /// </summary>
        public SelectConnDucts SelectDuctsMethod;

        /// <summary>
        /// 当前操作需要使用的规则列表.
        /// </summary>
        public IList<RoutingPreferenceRule> RuleList;

        #endregion

        /// <summary>
        /// 构造函数初始化.
        /// </summary>
        /// <param name="uiDoc">当前revit文档句柄.</param>
        public ConnOperation(UIDocument uiDoc)
        {
            this.UIDoc = uiDoc;
            this.SelectDuctsMethod = new SelectConnDucts(uiDoc);
            // SelectedDucts and SelectedPoints are parallel lists: the point at each index is
            // where the duct at the same index was picked.
            this.SelectedDucts = new List<Duct>();
            this.SelectedPoints = new List<XYZ>();
        }

        #region 虚函数

        /// <summary>
        /// 执行风管连接.
        /// </summary>
        /// <returns></returns>
        public virtual bool Execute()
        {
            bool connected = false;

            // The form's current style replaces the BranchCone default on each run, so overrides
            // read the chosen style only once Execute has started.
            this.fittingStyle = this.ConnForm.connStyle;

            if (this.SelectDucts())
            {
                // Rules are read only after a successful selection, and SetRuleList runs only when
                // Connect reports success.
                this.GetRuleList();
                connected = this.Connect();
            }

            if (connected)
            {
                this.SetRuleList();
            }

            return connected;
        }

        /// <summary>
        /// 获取风管的路由优选项.
        /// </summary>
        public virtual void GetRuleList()
        {

        }

        /// <summary>
        /// 设置风管的路由优选项.
        /// </summary>
        public virtual void SetRuleList()
        {

        }

        /// <summary>
        /// The base selection selects nothing and fails, so Execute on a plain ConnOperation
        /// returns false without connecting.
        /// </summary>
        public virtual bool SelectDucts()
        {
            return false;
        }

        public virtual bool Connect()
        {
            return false;
        }

        #endregion

        #region 公共函数

        /// <summary>
        /// 检查两个风管尺寸是否相等.
        /// </summary>
        /// <param name="ducts">风管.</param>
        /// <returns>true || false</returns>
        public bool DuctSizeEqual(IList<Duct> ducts)
        {
            // Only the first two ducts are compared, so the list needs at least two entries;
            // diameters within 1e-06 count as equal, e.g. 0.5 and 0.5000005 differ by 5e-07 and
            // match.
            HYPiping<Duct> d1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> d2 = new HYPiping<Duct>(ducts[1]);
            if (System.Math.Abs(d1.GetDiameter() - d2.GetDiameter()) < 1e-06)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断两个风管的形状是否相等.
        /// </summary>
        /// <param name="ducts">风管.</param>
        /// <returns>true || false</returns>
        public bool CheckDuctShape(IList<Duct> ducts)
        {
            // Shapes are compared along the list for two, three or four ducts; any other count,
            // including zero, one or five, returns false.
            if (ducts.Count == 2)
            {
                HYPiping<Duct> t1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> t2 = new HYPiping<Duct>(ducts[1]);

                if (t1.Shape == t2.Shape)
                {
                    return true;
                }

                return false;
            }
            else if (ducts.Count == 3)
            {
                HYPiping<Duct> t1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> t2 = new HYPiping<Duct>(ducts[1]);
                HYPiping<Duct> t3 = new HYPiping<Duct>(ducts[2]);

                if (t1.Shape == t2.Shape && t2.Shape == t3.Shape)
                {
                    return true;
                }

                return false;
            }
            else if (ducts.Count == 4)
            {
                HYPiping<Duct> temp1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> temp2 = new HYPiping<Duct>(ducts[1]);
                HYPiping<Duct> temp3 = new HYPiping<Duct>(ducts[2]);
                HYPiping<Duct> temp4 = new HYPiping<Duct>(ducts[3]);

                if (temp1.Shape == temp2.Shape && temp2.Shape == temp3.Shape && temp3.Shape == temp4.Shape)
                {
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// 选择连接四通操作类
    /// </summary>
    public class CrossConnOperation : ConnOperation
    {
        #region 属性字段

        /// <summary>
        /// True selects the four direct picks in SelectDucts; false hands selection to
        /// SelectDuctsMethod.
        /// </summary>
        private bool connPointSel;

        #endregion

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="uiDoc">当前revit文档句柄.</param>
        /// <param name="connPointSel">if set to <c>true</c> [conn point sel].</param>
        public CrossConnOperation(UIDocument uiDoc, bool connPointSel)
            : base(uiDoc)
        {
            this.connPointSel = connPointSel;
        }

        public override bool SelectDucts()
        {
            if (this.connPointSel)
            {
                ISelectionFilter filter = new DuctFilter();

                // Only elements passing DuctFilter can be picked, and pressing Esc throws
                // OperationCanceledException, which the loop in ConnectDucs catches.
                Reference reference = this.UIDoc.Selection.PickObject(ObjectType.Element, filter, "请选择一个主风管");
                this.SelectedDucts.Add(this.UIDoc.Document.GetElement(reference) as Duct);
                // GlobalPoint is where the user clicked on the duct, stored at the same index as
                // the duct.
                this.SelectedPoints.Add(reference.GlobalPoint);

                HYDuctConnect newfitting = new HYDuctConnect();
                // The required shape is taken from the first duct only; the shape match below
                // keeps the others in line with it.
                int ductShape = new ConnectDuctManage().GetDuctShape(this.SelectedDucts[0]);
                if (this.SelectedDucts.Count < 1)
                {
                    this.ErrorString = "未选中主风管！";
                    return false;
                }

                Document doc = this.UIDoc.Document;
                Selection sel = this.UIDoc.Selection;

                //选取第二管道
                reference = sel.PickObject(ObjectType.Element, filter, "请选择一个支风管");
                this.SelectedDucts.Add(doc.GetElement(reference) as Duct);
                this.SelectedPoints.Add(reference.GlobalPoint);

                if (this.fittingStyle != ConnectDuctStyle.TangentCross)
                {
                    //选取第三管道
                    reference = sel.PickObject(ObjectType.Element, filter, "请选择另一个支风管");
                    this.SelectedDucts.Add(doc.GetElement(reference) as Duct);
                    this.SelectedPoints.Add(reference.GlobalPoint);

                    //选取第四管道
                    reference = sel.PickObject(ObjectType.Element, filter, "请选择另外一个支风管");
                    this.SelectedDucts.Add(doc.GetElement(reference) as Duct);
                    this.SelectedPoints.Add(reference.GlobalPoint);
                }
                else
                {
                    //选取第三管道
                    reference = sel.PickObject(ObjectType.Element, filter, "请选择另一个支风管");
                    this.SelectedDucts.Add(doc.GetElement(reference) as Duct);
                    this.SelectedPoints.Add(reference.GlobalPoint);

                    //选取第四管道
                    reference = sel.PickObject(ObjectType.Element, filter, "请选择另外一个支风管");
                    this.SelectedDucts.Add(doc.GetElement(reference) as Duct);
                    this.SelectedPoints.Add(reference.GlobalPoint);
                }

                // Four ducts are always present at this point, so CheckDuctShape takes its
                // four-duct branch.
                if (!this.CheckDuctShape(this.SelectedDucts))
                {
                    this.ErrorString = "风管的尺寸或类型不相等！";
                    return false;
                }

                // Shape code 1 is required for the three rectangular cross styles and 0 for the
                // three tangent styles; styles in neither group pass unchecked.
                if (this.fittingStyle == ConnectDuctStyle.RectRtCornerCross
                   || this.fittingStyle == ConnectDuctStyle.RectRtOpenCross
                   || this.fittingStyle == ConnectDuctStyle.RectConeCross)
                {
                    if (ductShape != 1)
                    {
                        this.ErrorString = "不是矩形风管！";
                        return false;
                    }
                }

                if (this.fittingStyle == ConnectDuctStyle.TangentCross
                  || this.fittingStyle == ConnectDuctStyle.TangentCrossSingleY
                  || this.fittingStyle == ConnectDuctStyle.RectTangentCrossX
                  )
                {
                    if (ductShape != 0)
                    {
                        this.ErrorString = "不是圆形风管！";
                        return false;
                    }
                }

                return true;
            }

            bool res = false;

            if (this.SelectDuctsMethod != null)
            {
                string errstring = "";
                IList<Duct> ducts = null;
                IList<XYZ> points = null;

                // TangentCross uses the CrossXConn selection mode and five other cross styles use
                // CrossConn; any other style leaves res false and ErrorString empty.
                switch (this.fittingStyle)
                {
                    case ConnectDuctStyle.RectRtOpenCross:
                    case ConnectDuctStyle.RectRtCornerCross:
                    case ConnectDuctStyle.RectConeCross:
                    case ConnectDuctStyle.TangentCrossSingleY:
                    case ConnectDuctStyle.RectTangentCrossX:
                        res = this.SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.CrossConn, ref ducts, ref points, ref errstring);
                        break;

                    case ConnectDuctStyle.TangentCross:
                        res = this.SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.CrossXConn, ref ducts, ref points, ref errstring);
                        break;
                }

                if (res)
                {
                    // ToList copies the helper's results, replacing the lists built in the
                    // constructor.
                    this.SelectedDucts = ducts.ToList();
                    this.SelectedPoints = points.ToList();
                }
                else
                {
                    this.ErrorString = errstring;
                }
            }

            return res;
        }

        /// <summary>
        /// 执行连接四通操作.
        /// </summary>
        /// <returns>true || false.</returns>
        public override bool Connect()
        {
            bool connected = false;

            // Fewer than two ducts stops here, before any shape lookup indexes into the list.
            if (this.SelectedDucts.Count < 2)
            {
                this.ErrorString = "选中风管数目不对，请重新选择！";
                return connected;
            }

            HYDuctConnect newfitting = new HYDuctConnect();
            ConnectDuctManage ductManage = new ConnectDuctManage();
            if (!ductManage.BeSameShapeDucts(this.SelectedDucts))
            {
                this.ErrorString = "选中风管的形状不是一致！";
                return connected;
            }

            int ductShape = ductManage.GetDuctShape(this.SelectedDucts[0]);

            FamilySymbol fitting = null;
            FamilyInstance instance = null;
            string err = string.Empty;

            List<string> fittingNames = new List<string>();

            // With Flag set, the fitting family comes from the first Crosses rule of the first
            // duct's type instead of from the style's fitting names.
            if (this.ConnForm.Flag)
            {
                MEPCurveType duct = this.SelectedDucts[0].DuctType;

                fitting =
                    this.UIDoc.Document.GetElementById(duct.RoutingPreferenceManager
                        .GetRule(RoutingPreferenceRuleGroupType.Crosses, 0).MEPPartId) as FamilySymbol;
                if (fitting == null)
                {
                    this.ErrorString = "当前风管的弯头族不能获取！";
                    return connected;
                }
                // Setting fittingNames to null makes the final check report success once the
                // fitting call returns, whatever it returns.
                newfitting.NewCrossFitting(this.SelectedDucts, this.SelectedPoints, fitting);
                fittingNames = null;
            }

            else
            {
                // These shape checks repeat those in SelectDucts because the SelectConnDucts path
                // does not check shape.
                if (this.fittingStyle == ConnectDuctStyle.RectRtOpenCross
                    || this.fittingStyle == ConnectDuctStyle.RectRtCornerCross
                    || this.fittingStyle == ConnectDuctStyle.RectConeCross)
                {
                    if (ductShape != 1)
                    {
                        this.ErrorString = "当前风管不符合此种方式连接！";
                        return connected;
                    }
                }

                if (this.fittingStyle == ConnectDuctStyle.TangentCross
                   || this.fittingStyle == ConnectDuctStyle.TangentCrossSingleY
                   || this.fittingStyle == ConnectDuctStyle.RectTangentCrossX
                    )
                {
                    if (ductShape != 0)
                    {
                        this.ErrorString = "当前风管不符合此种方式连接！";
                        return connected;
                    }
                }

                // Fitting names depend only on the style and feed the two fitting-creation
                // branches; the alignment branch does not use them.
                fittingNames = ductManage.GetFittingNames(this.fittingStyle);

                switch (this.fittingStyle)
                {
                    case ConnectDuctStyle.RectRtOpenCross:
                    case ConnectDuctStyle.RectRtCornerCross:
                    case ConnectDuctStyle.RectConeCross:
                        // The alignment path sets connected directly and leaves instance null, so its
                        // result stands unless the check below overrides it.
                        ConnAlignment conn = ConnAlignmentFactory.GetConnAlignment(this.fittingStyle, this.UIDoc.Document);
                        if (conn != null)
                        {
                            connected = conn.connectAlignment(this.SelectedDucts, this.SelectedPoints);
                            this.ErrorString = conn.ErrorString;
                        }
                        break;

                    case ConnectDuctStyle.RectTangentCrossX:
                    case ConnectDuctStyle.TangentCrossSingleY:
                        // RectTangentCrossX and TangentCrossSingleY share NewCrossFitting,
                        // TangentCross uses NewCrossFittingY, and each leaves its message in err.
                        instance = newfitting.NewCrossFitting(this.SelectedDucts, this.SelectedPoints, fittingNames, ref err);
                        this.ErrorString = err;
                        break;

                    case ConnectDuctStyle.TangentCross:
                        instance = newfitting.NewCrossFittingY(this.SelectedDucts, this.SelectedPoints, fittingNames, ref err);
                        this.ErrorString = err;
                        break;
                }
            }

            // Success comes from a placed instance when fitting names were used, or
            // unconditionally on the Flag path; for example, a null instance from NewCrossFittingY
            // keeps connected false, and the alignment branch keeps its own result.
            if ((instance != null && fittingNames != null) || fittingNames == null)
            {
                connected = true;

                // Regenerating brings the model up to date with the new fitting before ConnectDucs
                // regenerates again and commits.
                this.UIDoc.Document.Regenerate();
            }

            return connected;
        }
    }
}
