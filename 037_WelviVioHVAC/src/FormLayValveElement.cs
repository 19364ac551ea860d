/*
 * Shows a Windows Forms dialog that lets the user pick a duct-accessory or pipe-accessory
 * FamilySymbol from the open Revit document, either from a paged grid of thumbnails or from a tree
 * of families already in the project. The constructor picks the mode from valveType. It reads the
 * category groups from ValveFamilyType.xml, gets the thumbnail source tree from dataReader and
 * fills tvFamilyTree with family and symbol nodes. On Load, the saved user settings restore the
 * tab, the category and the last selected thumbnail, and the page that holds it is worked out from
 * familyFaceContents, currentPage, pageSize and pageCount, which all paging handlers share. A
 * double-click on a thumbnail or on a level-2 tree node sets fs and closes with DialogResult.OK
 * only when fs is non-null. setProduct saves the UI state on each attempt and again on closing.
 */
using Assist;
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.Plumbing;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The caller reads the public field fs after the dialog returns OK; it is the only result the
    /// form hands back.
    /// </summary>
    public class FormLayValveElement : HYBaseForm
    {
        /// <summary>
        /// 传入族类型
        /// 管件为pipefitting 管件一般都以此为类型
        /// 管道 类型为 pipeaccessory
        /// 软管 类型为 flexpipe
        /// </summary>
        string pFamilyType = Ops.ColDuct;

        /// <summary>
        /// 当前族的值
        /// 获取外部返回的阀门族类型
        /// </summary>
        public FamilySymbol fs;

        /// <summary>
        /// Set only by the four-argument constructor; every FilteredElementCollector and GetElement
        /// call in the form needs it.
        /// </summary>
        private Document document;

        /// <summary>
        /// Points to the same tree as valveTypeTv. Its top-level nodes carry ListItem tags whose
        /// Name is the thumbnail key, whose Value is an image file path passed to Image.FromFile,
        /// and whose Tag becomes the id string that MobilizeValveDevice converts to an int.
        /// </summary>
        TreeView m_ValveTree;

        /// <summary>
        /// 按类别读取的族名称和图片
        /// </summary>
        TreeView valveTypeTv;

        /// <summary>
        /// 已加载族的树
        /// </summary>
        TreeView treeView1;

        /// <summary>
        /// Used only in pipe mode, where true routes selection through GetFamilySymbolByFamilyId
        /// instead of GetFamilySymbolById; duct mode ignores it.
        /// </summary>
        bool isEditFamily;

        /// <summary>
        /// Sets up the paging state and helpers but leaves document, valveTypeTv and m_ValveTree
        /// null and adds no root node to tvFamilyTree, so only the paging fields are ready after
        /// this constructor.
        /// </summary>
        public FormLayValveElement()
        {           
            InitializeComponent();                      
            allFamilyNames = new Dictionary<string, List<string>>();

            familyFaceContents = new List<string>();
            currentPage = 1;
            // Thumbnails per page. With 40 names in a category, pageCount becomes ceil(40/16) = 3.
            pageSize = 16;
            dataReader = new SpaceFamilyDataReader();
            product = new HVACUserSetting();
            treeView1 = new TreeView();
            selectContent = "";
            this.Icon = LIB.Resource.WelviVioIcon;
        }

        /// <summary>
        /// Any valveType equal to Ops.ColDuct gives duct mode (XML category 0, OST_DuctAccessory);
        /// every other value gives pipe mode (category 1, OST_PipeAccessory). GetCategoryData
        /// restores saved settings in pipe mode only when the value equals Ops.ColAccessory.
        /// </summary>
        public FormLayValveElement(string valveType, Document document, bool flag, string LayName)
        {            
            InitializeComponent();
            allFamilyNames = new Dictionary<string, List<string>>();

            familyFaceContents = new List<string>();
            currentPage = 1;
            pageSize = 16;
            dataReader = new SpaceFamilyDataReader();
            product = new HVACUserSetting();
            treeView1 = new TreeView();
            selectContent = "";
            this.Icon = LIB.Resource.WelviVioIcon;
            pFamilyType = valveType;
            this.document = document;
            isEditFamily = flag;

            if (pFamilyType == Ops.ColDuct)
            {
                this.Text = "风阀";
                this.hyGroupBoxTree.Text = "已载入族";

                //获取单个族下面所有的类型的名称和图片
                valveTypeTv = dataReader.GetAllNameAndImage2DByCategory(Ops.ColDuct, 0);

                //界面 左边显示所有族类型
                allFamilyNames = GetAllValveFamilyNameByXml(0);

                // The root node has to exist before LoadFamilyTree runs, because that method works
                // on Nodes[0] and hangs every family under it.
                tvFamilyTree.Nodes.Add("载入族");

                // Each call runs its own collector pass over the document. LoadFamilyList fills
                // treeView1 with the same family/symbol structure that LoadFamilyTree puts on
                // screen.
                LoadFamilyTree(GetAllLoadFamily(BuiltInCategory.OST_DuctAccessory));
                LoadFamilyList(GetAllLoadFamily(BuiltInCategory.OST_DuctAccessory));
                // 获取风阀 Load 族

            }
            else
            {
                this.Text = "阀门";
                this.hyGroupBoxTree.Text = "已启用族";
                valveTypeTv = dataReader.GetAllNameAndImage2DByCategory(Ops.ColAccessory, 0);
                allFamilyNames = GetAllValveFamilyNameByXml(1);
                tvFamilyTree.Nodes.Add("启用族");

                LoadFamilyTree(GetAllLoadFamily(BuiltInCategory.OST_PipeAccessory));
                LoadFamilyList(GetAllLoadFamily(BuiltInCategory.OST_PipeAccessory));

                // In pipe mode the caller's LayName becomes the preferred thumbnail.
                // GetCategoryData replaces it with the saved one only when it is empty, while duct
                // mode always uses the saved value.
                this.selectContent = LayName;
            }
            // From here on GetPageImage, GetSelectedNode and the hover handler all read this tree
            // through m_ValveTree.
            m_ValveTree = valveTypeTv;
        }

        /// <summary>
        /// Rebuilds treeView1 as level-0 family nodes tagged with the Family, each holding one
        /// child per symbol.
        /// </summary>
        private void LoadFamilyList(List<Family> loadfamilies)
        {
            this.treeView1.Nodes.Clear();
            foreach (Family loadfamily in loadfamilies)
            {
                TreeNode tn1 = new TreeNode(loadfamily.Name);
                tn1.Tag = loadfamily;
                DrawChildNodeidDuct(tn1, loadfamily);
                this.treeView1.Nodes.Add(tn1);
            }
        }

        /// <summary>
        /// Collects every Family element in the document and keeps those whose category id matches
        /// the requested built-in category; it returns an empty list when none match.
        /// </summary>
        private List<Family> GetAllLoadFamily(BuiltInCategory cates)
        {
            //1.获取当前文档下所有的族 
            var ids = new FilteredElementCollector(document).OfClass(typeof(Family)).ToElements();

            List<Family> fs1 = new List<Family>();
            foreach (Family item in ids)
            {
                // Built-in category element ids carry the enum's integer value, so comparing
                // IntegerValue with the cast enum finds the category without looking up a Category
                // object.
                if (item.FamilyCategory.Id.IntegerValue == (int)cates)
                {
                    fs1.Add(item);
                }
            }
            return fs1;
        }

        /// <summary>
        /// Produces three levels: the root at level 0, families at level 1 and symbols at level 2.
        /// TreeViewSetting and the tree double-click handler choose what to do by these level
        /// numbers.
        /// </summary>
        private void LoadFamilyTree(List<Family> loadfamilies)
        {
            this.tvFamilyTree.Nodes[0].Nodes.Clear();
            TreeNode tn = this.tvFamilyTree.Nodes[0];
            foreach (Family loadfamily in loadfamilies)
            {
                TreeNode tn1 = new TreeNode(loadfamily.Name);

                tn1.Tag = loadfamily;
                DrawChildNodeidDuct(tn1, loadfamily);
                tn.Nodes.Add(tn1);
            }
            // Setting SelectedNode raises BeforeSelect and AfterSelect, so the root gets the
            // highlight colours and any earlier highlighted node is reset.
            this.tvFamilyTree.SelectedNode = tn;
            this.tvFamilyTree.ExpandAll();

        }

        /// <summary>
        /// Adds one child per symbol id of the family, named after the symbol and tagged with the
        /// FamilySymbol itself, so later code reads the symbol straight from the tag.
        /// </summary>
        private void DrawChildNodeidDuct(TreeNode tn1, Family loadfamily)
        {
            IList<ElementId> symbolIds = loadfamily.GetSymbolIds();
            // 从一个族查找到当前族的所有类型
            foreach (ElementId symbolId in symbolIds)
            {
                //根据族类型id获取族类型
                FamilySymbol fs = document.GetElement(symbolId) as FamilySymbol;
                TreeNode tn = new TreeNode(fs.Name);
                tn.Tag = fs;
                tn1.Nodes.Add(tn);
            }
        }

        /// <summary>
        /// 窗体加载函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLayValveElement_Load(object sender, EventArgs e)
        {
            //加载当前风阀分类已载入的阀门类型数据
            GetCategoryData();

            //加载图片数据
            GetImageData();

            // GetImageData may already have set the buttons; they are set again from the final
            // currentPage and pageCount so the arrows match what is on screen. OperateImage then
            // swaps their images to match.
            hyBtnPre.Enabled = currentPage > 1;
            hyBtnNext.Enabled = pageCount > 1 && currentPage < pageCount;

            OperateImage();
        }
     
        /// <summary>
        /// 设置风阀类型
        /// </summary>
        private void GetCategoryData()
        {
            // 读取配置文件 xml  不然  点击 cmb时 相当于 改变了文字值 重新 加载
            if (pFamilyType == Ops.ColDuct)
            {
                // The array has the layout setProduct writes: [0] category key, [1] tab marker,
                // [2] selected thumbnail name.
                string[] strings = product.GetDuctcmbValveTypeText();
                string type = "";
                // An empty marker, as on first use, opens the thumbnail tab just as "载入族" does;
                // any other marker opens the tree tab.
                if (strings[1] == "载入族" || strings[1] == "")
                {
                    tabControl1.SelectedIndex = 0;
                }
                else
                {
                    tabControl1.SelectedIndex = 1;
                }
                // When no key is saved, the first dictionary key becomes the default.
                // familyFaceContents takes the list of the matching key; if the saved key is no
                // longer in the XML, it stays at its earlier value.
                type = strings[0]; //储存值
                foreach (var item in allFamilyNames)
                {
                    cmbFilterType.Items.Add(item.Key);

                    if (type == "")
                    {
                        type = item.Key;
                    }
                    if (item.Key == type)
                    {
                        familyFaceContents = item.Value;
                    }
                }
                // Setting Text to a listed key selects that item, which raises
                // cmbFilterType_SelectedIndexChanged and renders page 1 before GetImageData runs.
                cmbFilterType.Text = type;

                // In duct mode the saved thumbnail always becomes the selection target.
                selectContent = strings[2];
            }
            else
           if (pFamilyType == Ops.ColAccessory)
            {
                string[] strings = product.GetPipecmbValveTypeText();
                string type = "";
                if (strings[1] == "载入族" || strings[1] == "")
                {
                    tabControl1.SelectedIndex = 0;
                }
                else
                {
                    tabControl1.SelectedIndex = 1;
                }
                type = strings[0];
                foreach (var item in allFamilyNames)
                {
                    cmbFilterType.Items.Add(item.Key);

                    if (type == "")
                    {
                        type = item.Key;
                    }
                    if (item.Key == type)
                    {
                        familyFaceContents = item.Value;
                    }
                }
                cmbFilterType.Text = type;
                // Only fills selectContent when the constructor's LayName left it empty, so a
                // caller-supplied name takes precedence.
                if (selectContent == "")
                {
                    selectContent = strings[2];
                }
            }
        }

        /// <summary>
        /// 显示层码图片
        /// </summary>
        /// <param name="pageIndex"></param>
        private void GetPageImage(int pageIndex, string name)
        {
            // Only the items are cleared. Images keep accumulating in LargeImageList under their
            // name keys.
            lvFamilyImages.Items.Clear();
            // Callers must set pageCount before this call, because a count of zero leaves the grid
            // empty.
            if (pageCount <= 0)
            {
                return;
            }

            // Unfiltered branch: takes the slice by list index first, then looks each name up in
            // the tree, so thumbnails appear in XML order. For page 2 the kept indices are 16 to
            // 31.
            if (name == "")
            {
                //储存当前页的层码名称
                List<string> srcContents = new List<string>();
                for (int i = 0; i < familyFaceContents.Count; i++)
                {
                    if (i < pageIndex * pageSize && i >= (pageIndex - 1) * pageSize)
                    {
                        srcContents.Add(familyFaceContents[i]);
                    }
                }

                foreach (string sr in srcContents)
                {
                    foreach (TreeNode what in m_ValveTree.Nodes)
                    {
                        if (what.Tag is ListItem)
                        {
                            ListItem item = what.Tag as ListItem;


                            // With name empty here, Contains(name) is always true, so only the
                            // exact name comparison decides. A name that matches several tree
                            // nodes adds one item per node.
                            if (item.Name == sr && item.Name.Contains(name))
                            {
                                // The image is stored under item.Name, and lvi.ImageKey uses the
                                // same string; that key later drives selection restore and the
                                // hover label.
                                lvFamilyImages.LargeImageList.Images.Add(item.Name, Image.FromFile(item.Value));
                                ListViewItem lvi = new ListViewItem();
                                lvi.Tag = item;
                                lvi.ImageKey = item.Name;
                                lvFamilyImages.Items.Add(lvi);
                                SetListViewSpacing(lvFamilyImages, lvFamilyImages.LargeImageList.ImageSize.Width,
                                    lvFamilyImages.LargeImageList.ImageSize.Height);
                            }

                        }
                    }
                }
            }
            else
            {
                // Filtered branch: count numbers the matches in tree order, not XML order, and a
                // match is shown when its 1-based count falls inside the page. For page 2 that is
                // counts 17 to 32.
                int count = 0;
                foreach (TreeNode what in m_ValveTree.Nodes)
                {
                    if (what.Tag is ListItem)
                    {
                        ListItem item = what.Tag as ListItem;

                        if (familyFaceContents.Contains(item.Name) && item.Name.Contains(name))
                        {
                            count++;
                            if (count <= pageIndex * pageSize && count > (pageIndex - 1) * pageSize)
                            {

                                lvFamilyImages.LargeImageList.Images.Add(item.Name, Image.FromFile(item.Value));
                                ListViewItem lvi = new ListViewItem();
                                lvi.Tag = item;
                                lvi.ImageKey = item.Name;
                                lvFamilyImages.Items.Add(lvi);
                                SetListViewSpacing(lvFamilyImages, lvFamilyImages.LargeImageList.ImageSize.Width,
                                    lvFamilyImages.LargeImageList.ImageSize.Height);
                            }
                        }
                    }
                }
            }

            // Restores the selection on the first item whose key equals selectContent, scrolls it
            // into view and updates the label; if no item matches, nothing is selected.
            foreach (ListViewItem item in lvFamilyImages.Items)
            {
                if (item.ImageKey == selectContent)
                {
                    this.lvFamilyImages.Select();
                    this.lvFamilyImages.Focus();
                    lvFamilyImages.FocusedItem = item;
                    lblSelectImage.Text = item.ImageKey;
                    this.lvFamilyImages.Items[item.Index].Selected = true;
                    this.lvFamilyImages.Items[item.Index].EnsureVisible();
                    return;
                }
            }
        }

        /// <summary>
        /// 设置图片数据
        /// </summary>
        private void GetImageData()
        {
            // Finds the category that holds the remembered thumbnail. The loop does not break, so
            // if several groups contain the name, the last one wins.
            if (selectContent != "")
            {
                foreach (var item in allFamilyNames)
                {
                    if (item.Value.Contains(selectContent))
                    {
                        // Changing the combo text may raise SelectedIndexChanged, which resets
                        // currentPage to 1; the page is worked out again below, after that reset.
                        cmbFilterType.Text = item.Key;
                        familyFaceContents = item.Value;
                    }
                }
                for (int i = 0; i < familyFaceContents.Count; i++)
                {
                    //如果查找到就跳出循环
                    if (familyFaceContents[i] == selectContent)
                    {
                        // The 0-based index becomes a 1-based page. Index 20 with pageSize 16
                        // gives ceil(21/16) = 2, and 40 names give pageCount ceil(40/16) = 3.
                        currentPage = (int)Math.Ceiling((double)(i + 1) / pageSize);
                        pageCount = (int)Math.Ceiling((double)familyFaceContents.Count / pageSize);

                        hyBtnPre.Enabled = currentPage > 1;
                        hyBtnNext.Enabled = pageCount > 1 && currentPage < pageCount;

                        OperateImage();
                        break;
                    }

                }

                // Runs whether or not the name was found. When it was not found, currentPage and
                // pageCount keep the values from the last category change.
                GetPageImage(currentPage, "");
            }
            else
            {
                GetPageImage(currentPage, "");
            }
        }

  
        /// <summary>
        /// 读取文件数据
        /// </summary>
        /// <param name="Index">阀门分类</param>
        /// <returns></returns>
        private Dictionary<string, List<string>> GetAllValveFamilyNameByXml(int Index)
        {
            //储存所有风阀名称
            Dictionary<string, List<string>> allValveFamilyNames = new Dictionary<string, List<string>>();

            //使用 System.Xml 名称空间中的辅助信息，完全在内存将 xml 载入 XmlDocuemnt 对象内：
            System.Xml.XmlDocument xmlnodes = WelviVio.LIB.XMLOperating.LoadXml(System.IO.Path.Combine(WelviVio.LIB.Product.DataLocation, "ValveFamilyType.xml"));

            //获取valveCate/*   这个下面的所有的子节点
            System.Xml.XmlNodeList nodelist = WelviVio.LIB.XMLOperating.GetXmlNodeByAttribute(xmlnodes, "ValveType", "Category", Index.ToString()).ChildNodes;
            // Each child of the ValveType element whose Category attribute equals Index becomes
            // one combo entry. Its Name attribute is the key, and its comma-separated LayFamily
            // attribute is the list of thumbnail names.
            foreach (System.Xml.XmlNode nodelists in nodelist)
            {
                //获取属性名
                string strname = (nodelists as System.Xml.XmlElement).GetAttribute("Name");

                //获取族类型名LayFamily
                List<string> strfamilytype = (nodelists as System.Xml.XmlElement).GetAttribute("LayFamily").Split(',').ToList();

                // Dictionary.Add throws ArgumentException on a repeated Name. A LayFamily value of
                // "a,b" becomes ["a", "b"], and an empty attribute becomes a list with one empty
                // string.
                allValveFamilyNames.Add(strname, strfamilytype);
            }
            return allValveFamilyNames;
        }

        /// <summary>
        /// 双击图片 关闭窗体 获取值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvFamilyImages_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // HitTest returns a null Item when the double-click lands on empty space, and that
            // click is ignored.
            ListViewItem hitItem = lvFamilyImages.HitTest(e.X, e.Y).Item;
            if (hitItem == null)
            {
                return;
            }
            ListItem item = hitItem.Tag as ListItem;
            // The ListItem's Tag is passed on as a string; MobilizeValveDevice turns it into an
            // integer id.
            HmiFamilyRunVoid((item.Tag).ToString());
        }

        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="id">图元加载的TreeView子节点Tag绑定</param>
        private void HmiFamilyRunVoid(string id = "")
        {
            // Settings are saved before the selection is tried, so the tab, category and thumbnail
            // are remembered even when no symbol is found.
            setProduct();
            try
            {
                //执行添加风阀方法 当前选择的风阀适配器 
                AddValve(id);

                //窗体关闭
                if (fs != null)
                {
                    // The dialog closes only when a symbol was found; on failure it stays open for
                    // another choice.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提 醒", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 设置当前界面配置文件参数
        /// </summary>
        private void setProduct()
        {
            try
            {

                // Builds the same three-slot layout that GetCategoryData reads back, and tab 0 is
                // stored as "载入族" to match that check. Any exception while writing is swallowed,
                // so closing goes on regardless.
                string[] str = new string[3];
                str[0] = this.cmbFilterType.Text;
                if (this.tabControl1.SelectedIndex == 0)
                {
                    str[1] = "载入族";
                }
                else
                {
                    str[1] = "启用族";
                }

                // No selected thumbnail stores an empty name, and the next opening then restores
                // no selection.
                if (lvFamilyImages.SelectedItems.Count == 0)
                {
                    str[2] = "";
                }
                else
                {
                    str[2] = lvFamilyImages.SelectedItems[0].ImageKey;
                }

                if (pFamilyType == Ops.ColDuct)
                {
                    product.WriteDuctcmbValveTypeText(str);
                }
                else if (pFamilyType == Ops.ColAccessory)
                {
                    product.WritePipecmbValveTypeText(str);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 在TreeView控件中是否存在的节点中根据名称查找对应的Node
        /// </summary>
        /// <param name="tv">要查找的TreeView控件</param>
        /// <param name="name">要查找Node的名称</param>
        /// <returns></returns>
        public static TreeNode GetSelectedNode(TreeView tv, string name)
        {
            // Searches each root depth-first with the node overload and returns the first hit, or
            // null when nothing matches.
            TreeNode tnSelect = null;

            foreach (TreeNode tn in tv.Nodes)
            {
                if (tn != null)
                {
                    tnSelect = GetSelectedNode(tn, name);

                    if (tnSelect != null)
                    {
                        break;

                    }
                }
            }



            return tnSelect;
        }

        /// <summary>
        /// tree 遍历
        /// </summary>
        /// <param name="tn"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static TreeNode GetSelectedNode(TreeNode tn, string name)
        {
            // A node returns itself only when its text matches and it has no descendants at all. A
            // direct child whose text matches is returned even if it has children. Otherwise the
            // search recurses child by child and stops at the first non-null result.
            TreeNode tnSelect = null;

            if (tn != null)
            {
                //当前节点是否满足条件并且没有子节点
                if (tn.Text == name && tn.GetNodeCount(true) == 0)
                {
                    return tn;
                }

                foreach (TreeNode tnSub in tn.Nodes)
                {
                    if (tnSub.Text == name)
                    {
                        tnSelect = tnSub;
                        break;

                    }

                    tnSelect = GetSelectedNode(tnSub, name);

                    if (tnSelect != null)
                    {
                        break;
                    }
                }
            }



            return tnSelect;
        }

        /// <summary>
        /// 风阀缩略图鼠标悬浮样式 风阀选择后TreeView进行定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvFamilyImages_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            // Hovering selects the item, so the thumbnail that setProduct saves is the last one
            // hovered or clicked.
            this.lvFamilyImages.Focus();
            lvFamilyImages.FocusedItem = e.Item;
            this.lvFamilyImages.Items[e.Item.Index].Selected = true;
            lblSelectImage.Text = e.Item.ImageKey;
            this.lvFamilyImages.Items[e.Item.Index].EnsureVisible();
            // Selects the node in the thumbnail source tree whose text equals the hovered key;
            // SelectedNode becomes null when no node matches.
            TreeNode tnSelect = GetSelectedNode(m_ValveTree, lblSelectImage.Text);
            m_ValveTree.SelectedNode = tnSelect;


        }

        /// <summary>
        /// 执行添加风阀方法
        /// </summary>
        /// <param name="id">文档加载族的类型id</param>
        private void AddValve(string id = "")
        {
            // Tab 0 resolves the symbol from the thumbnail id; tab 1 takes it from the tree
            // selection and ignores id.
            if (tabControl1.SelectedIndex == 0)
            {
                MobilizeValveDevice(id);
            }
            else
            {
                TreeViewSetting();
            }
        }

        /// <summary>
        /// 族添加方法
        /// </summary>
        /// <param name="id">文档加载族的类型id</param>
        private void MobilizeValveDevice(string id = "")
        {
            // Every failure, including Convert.ToInt32 on an empty or non-numeric id, ends in the
            // catch, which clears fs and shows the same information message.
            try
            {
                if (pFamilyType == Ops.ColDuct)
                {
                    // Duct mode always goes through GetFamilySymbolById, whatever isEditFamily is.
                    fs = dataReader.GetFamilySymbolById(Convert.ToInt32(id), Ops.ColDuct, document, BuiltInCategory.OST_DuctAccessory);
                }
                else if (isEditFamily == true)
                {
                    // 载入族  
                    SubTransaction st = null;
                    int valueId = Convert.ToInt32(id);
                    fs = dataReader.GetFamilySymbolByFamilyId(valueId, Ops.ColAccessory, document, st, BuiltInCategory.OST_PipeAccessory);

                }
                else
                {
                    // 载入族  
                    int valueId = Convert.ToInt32(id);

                    fs = dataReader.GetFamilySymbolById(valueId, Ops.ColAccessory, document, BuiltInCategory.OST_PipeAccessory);


                }
                // A null result is turned into an exception so that the same catch block handles
                // it.
                if (fs == null)
                {
                    throw new Exception("选择的阀门族类型失败");
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                fs = null;
                MessageBox.Show("没有族在当前项目中！", "提 醒", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 节点选中方法
        /// </summary>
        private void TreeViewSetting()
        {
            //点击已载入族，注载入到TreeView里面的FamilySymbol类型的值返回，无需跟new Family()一样获取SymbolId
            //二级节点可点击 选择族
            if (tvFamilyTree.SelectedNode.Level == 2)
            {
                // A level-2 node is a symbol node built by DrawChildNodeidDuct, so its tag is the
                // FamilySymbol.
                fs = tvFamilyTree.SelectedNode.Tag as FamilySymbol;
            }
            //一级节点可点击 选择族类型
            else if (tvFamilyTree.SelectedNode.Level == 1)
            {
                // A level-1 family node gives its first symbol. A family with no symbols makes
                // Nodes[0] throw, and HmiFamilyRunVoid's catch shows that message. At level 0, fs
                // keeps its earlier value.
                fs = tvFamilyTree.SelectedNode.Nodes[0].Tag as FamilySymbol;
            }
        }


        /// <summary>
        /// 风阀分类下拉框选中事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbFilterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Dictionary keys are unique, so at most one entry matches the combo text.
            foreach (var item in allFamilyNames)
            {
                if (item.Key == cmbFilterType.Text)
                {
                    familyFaceContents = item.Value;
                }
            }


            // Clearing the search box may raise its TextChanged handler, which renders page 1
            // unfiltered; the lines below then render the same state again.
            tbImageTypeName.Text = "";
            currentPage = 1;
            // Paging starts from the full category list, since the filter has just been cleared.
            pageCount = GetPageCount("");
            GetPageImage(currentPage, "");
            hyBtnPre.Enabled = currentPage > 1;
            hyBtnNext.Enabled = pageCount > 1 && currentPage < pageCount;
            OperateImage();
        }

        /// <summary>
        /// 选中节点高亮显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFamilyTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // AfterSelect colours the new node, and BeforeSelect has already reset the old one, so
            // only one node is highlighted at a time.
            tvFamilyTree.SelectedNode.BackColor = System.Drawing.Color.DodgerBlue;
            tvFamilyTree.SelectedNode.ForeColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// 取消之前选中节点的高亮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFamilyTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // SelectedNode is still the old node inside BeforeSelect; it is null only before the
            // first selection.
            if (tvFamilyTree.SelectedNode != null)
            {
                tvFamilyTree.SelectedNode.BackColor = System.Drawing.Color.White;
                tvFamilyTree.SelectedNode.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// 双击族类型节点 选择并关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvFamilyTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only symbol nodes commit a choice by double-click. The tree lives on the second tab,
            // so AddValve takes the tree path.
            if (e.Node.Level != 2)
            {
                return;
            }
            HmiFamilyRunVoid("");
        }

        /// <summary>
        /// 窗体关闭时保存界面设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLayValveElement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves again on every close, including after OK, so what is stored is the state at
            // closing.
            setProduct();
        }


        /// <summary>
        /// 全局变量
        /// </summary>
        string selectContent;

        /// <summary>
        /// 查询所有风阀类型的已加载族
        /// </summary>
        SpaceFamilyDataReader dataReader;

        /// <summary>
        /// 读取文件的设置
        /// </summary>
        HVACUserSetting product;

        /// <summary>
        /// 储存所有相关风阀分类的数据
        /// </summary>
        Dictionary<string, List<string>> allFamilyNames;

        /// <summary>
        /// 储存所有层码名称
        /// </summary>
        List<string> familyFaceContents;

        /// <summary>
        /// 当前页码
        /// </summary>
        int currentPage;

        /// <summary>
        /// 页数大小 行数
        /// </summary>
        int pageSize;

        /// <summary>
        /// 页容量=总行数/每页的行数
        /// </summary>
        int pageCount;



        /// <summary>
        /// 上一页点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hyBtnPre_Click(object sender, EventArgs e)
        {
            // Re-renders with the current search text, so moving back stays inside the filtered
            // set that pageCount was computed from.
            if (currentPage > 0)
            {
                currentPage--;
                GetPageImage(currentPage, tbImageTypeName.Text.Trim());
                hyBtnPre.Enabled = currentPage > 1;
                hyBtnNext.Enabled = pageCount > 1 && currentPage < pageCount;

                OperateImage();
            }
        }

        /// <summary>
        /// 下一页点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hyBtnNext_Click(object sender, EventArgs e)
        {
            // Stops at pageCount. With 3 pages the button works from pages 1 and 2 only.
            if (currentPage < pageCount)
            {               
                currentPage++;
                GetPageImage(currentPage, tbImageTypeName.Text.Trim());
                hyBtnPre.Enabled = currentPage > 1;
                hyBtnNext.Enabled = pageCount > 1 && currentPage < pageCount;
                OperateImage();
            }      
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 按层码进行查询并展示出来
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbImageTypeName_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke restarts at page 1. If 5 of 40 names contain the text, pageCount
            // becomes 1 and both arrows turn off.
            string value = tbImageTypeName.Text.Trim();
            currentPage = 1;
            pageCount = GetPageCount(value);
            GetPageImage(currentPage, value);
            hyBtnPre.Enabled = currentPage > 1;
            hyBtnNext.Enabled = pageCount > 1 && currentPage < pageCount;
            OperateImage();
        }

        /// <summary>    
        /// 设置操作图片事件
        /// </summary>    
        private void OperateImage()
        {
            // Picks each arrow image from the file set for the button's Enabled state, so it must
            // run after every change to Enabled; the files are read from disk on each call.
            string leftUrl = System.IO.Path.Combine(WelviVio.LIB.Product.ResLocation, "left01.png");
            string rightUrl = System.IO.Path.Combine(WelviVio.LIB.Product.ResLocation, "right02.png");
            string leftClick = System.IO.Path.Combine(WelviVio.LIB.Product.ResLocation, "left02.png");
            string rightClick = System.IO.Path.Combine(WelviVio.LIB.Product.ResLocation, "right01.png");
            if (hyBtnPre.Enabled)
            {
                hyBtnPre.BackgroundImage = Image.FromFile(leftUrl);               
            }
            else
            {
                hyBtnPre.BackgroundImage = Image.FromFile(leftClick);
            }
            if (hyBtnNext.Enabled)
            {
                hyBtnNext.BackgroundImage = Image.FromFile(rightUrl);
            }
            else
            {
                hyBtnNext.BackgroundImage = Image.FromFile(rightClick);
            }
        }
        #region left_code              
        /// <summary>
        /// Win32 SendMessage declared with an int window handle; SetListViewSpacing passes the
        /// ListView handle converted with ToInt32.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, int lParam);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetListViewSpacing(ListView lst, int x, int y)
        {
            const int LVM_SETICONSPACING = 0x1000 + 53;
            // Packs the width into the high word and the height into the low word. For 55×55
            // thumbnails: 55·65536 + 55 = 3604535.
            int iSpacing = (x * 0x10000) + (y);
            SendMessage(lst.Handle.ToInt32() , LVM_SETICONSPACING, 0, iSpacing);
        }

        #endregion
        /// <summary>
        /// 普通查询方法
        /// </summary>
        /// <param name="txtValueValveName">查询值</param>
        /// <returns>返回页码数</returns>
        private int GetPageCount(string txtValueValveName = "")
        {
            // A null or empty list gives zero pages, and GetPageImage then shows nothing.
            if (familyFaceContents == null || familyFaceContents.Count <= 0)
            {
                return 0;
            }

            //  风管 风阀对应的层码名称
            IList<string> pageContents = null;
            if (string.IsNullOrEmpty(txtValueValveName))
            {
                pageContents = familyFaceContents;
            }
            else
            {
                // Keeps names that contain the text as a substring, with case counted. Empty text
                // is handled above and keeps the whole list.
                pageContents = familyFaceContents.Where(fn => fn.Contains(txtValueValveName)).ToList();
            }

            // Rounds up so a partial last page counts: 33 names give ceil(33/16) = 3.
            return (int)Math.Ceiling((double)pageContents.Count / pageSize);
        }

      
        /// <summary>
        /// 族筛选方法 族类型获取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hyBtnFamilyTypeQuery_Click(object sender, EventArgs e)
        {
            // Wired to the query box's TextChanged event, so the document is queried again and the
            // tree rebuilt on every edit. Empty text matches every family, because Contains("") is
            // true.
            string aValue = eyhtxtQueryName.Text.Trim();
            List<Family> aFamily = null;

            //过滤风阀
            if (Ops.ColDuct == pFamilyType)
            {
                aFamily = GetAllLoadFamily(BuiltInCategory.OST_DuctAccessory);
            }
            else
            {
                aFamily = GetAllLoadFamily(BuiltInCategory.OST_PipeAccessory);
            }

            // 按名称关键字过滤
            List<Family> polyesters = (from ps in aFamily where ((ps.Name).Contains(aValue)) select ps).ToList();

            // Only tvFamilyTree is refiltered; treeView1 keeps the list built in the constructor.
            LoadFamilyTree(polyesters);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the two image lists and the tooltip
            // created with it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The thumbnail grid is 224×224 with scrolling off and 55×55 images. With spacing set to
        /// the image size, a 16-item page fits as 4×4, since 4·55 = 220. Tab 0 holds the thumbnails
        /// and tab 1 the tree; setProduct and GetCategoryData rely on these two indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tbImageTypeName = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSelectImage = new System.Windows.Forms.Label();
            this.lvFamilyImages = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.hyBtnNext = new System.Windows.Forms.Button();
            this.hyBtnPre = new System.Windows.Forms.Button();
            this.cmbFilterType = new Assist.HYComboBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.eyhtxtQueryName = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.hyGroupBoxTree = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tvFamilyTree = new System.Windows.Forms.TreeView();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.hyGroupBoxTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(3, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(245, 339);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tbImageTypeName);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.lblSelectImage);
            this.tabPage1.Controls.Add(this.lvFamilyImages);
            this.tabPage1.Controls.Add(this.hyBtnNext);
            this.tabPage1.Controls.Add(this.hyBtnPre);
            this.tabPage1.Controls.Add(this.cmbFilterType);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(237, 313);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "载入族";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tbImageTypeName
            // 
            this.tbImageTypeName.DecimalPlaces = -1;
            this.tbImageTypeName.Efficacious = -1;
            this.tbImageTypeName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tbImageTypeName.IsEmpty = true;
            this.tbImageTypeName.IsInputMinus = true;
            this.tbImageTypeName.IsInputPlus = false;
            this.tbImageTypeName.IsInt = WelviVio.Controls.NumberType.none;
            this.tbImageTypeName.IsNumber = WelviVio.Controls.InputSelection.character;
            this.tbImageTypeName.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.tbImageTypeName.IsRecord = false;
            this.tbImageTypeName.IsRemoveZero = false;
            this.tbImageTypeName.Location = new System.Drawing.Point(77, 284);
            this.tbImageTypeName.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.tbImageTypeName.Name = "tbImageTypeName";
            this.tbImageTypeName.Prefix = null;
            this.tbImageTypeName.Size = new System.Drawing.Size(150, 21);
            this.tbImageTypeName.TabIndex = 6;
            this.tbImageTypeName.TextChanged += new System.EventHandler(this.tbImageTypeName_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 288);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "名称查询：";
            // 
            // lblSelectImage
            // 
            this.lblSelectImage.AutoSize = true;
            this.lblSelectImage.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSelectImage.Location = new System.Drawing.Point(3, 264);
            this.lblSelectImage.Name = "lblSelectImage";
            this.lblSelectImage.Size = new System.Drawing.Size(78, 12);
            this.lblSelectImage.TabIndex = 4;
            this.lblSelectImage.Text = "未选择";
            this.lblSelectImage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lvFamilyImages
            // 
            this.lvFamilyImages.LargeImageList = this.imageList1;
            this.lvFamilyImages.Location = new System.Drawing.Point(3, 37);
            this.lvFamilyImages.MultiSelect = false;
            this.lvFamilyImages.Name = "lvFamilyImages";
            this.lvFamilyImages.Scrollable = false;
            this.lvFamilyImages.Size = new System.Drawing.Size(224, 224);
            this.lvFamilyImages.TabIndex = 0;
            this.toolTip1.SetToolTip(this.lvFamilyImages, "双击选择");
            this.lvFamilyImages.UseCompatibleStateImageBehavior = false;
            this.lvFamilyImages.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.lvFamilyImages_ItemMouseHover);
            this.lvFamilyImages.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFamilyImages_MouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(55, 55);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // hyBtnNext
            // 
            this.hyBtnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hyBtnNext.Location = new System.Drawing.Point(37, 6);
            this.hyBtnNext.Name = "hyBtnNext";
            this.hyBtnNext.Size = new System.Drawing.Size(25, 25);
            this.hyBtnNext.TabIndex = 2;
            this.hyBtnNext.UseVisualStyleBackColor = true;
            this.hyBtnNext.Click += new System.EventHandler(this.hyBtnNext_Click);
            // 
            // hyBtnPre
            // 
            this.hyBtnPre.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.hyBtnPre.Location = new System.Drawing.Point(6, 6);
            this.hyBtnPre.Name = "hyBtnPre";
            this.hyBtnPre.Size = new System.Drawing.Size(25, 25);
            this.hyBtnPre.TabIndex = 1;
            this.hyBtnPre.UseVisualStyleBackColor = true;
            this.hyBtnPre.Click += new System.EventHandler(this.hyBtnPre_Click);
            // 
            // cmbFilterType
            // 
            this.cmbFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFilterType.FormattingEnabled = true;
            this.cmbFilterType.Location = new System.Drawing.Point(68, 8);
            this.cmbFilterType.Name = "cmbFilterType";
            this.cmbFilterType.Size = new System.Drawing.Size(159, 20);
            this.cmbFilterType.TabIndex = 0;
            this.cmbFilterType.SelectedIndexChanged += new System.EventHandler(this.cmbFilterType_SelectedIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.eyhtxtQueryName);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.hyGroupBoxTree);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(237, 313);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "启用族";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // eyhtxtQueryName
            // 
            this.eyhtxtQueryName.DecimalPlaces = -1;
            this.eyhtxtQueryName.Efficacious = -1;
            this.eyhtxtQueryName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.eyhtxtQueryName.IsEmpty = true;
            this.eyhtxtQueryName.IsInputMinus = true;
            this.eyhtxtQueryName.IsInputPlus = false;
            this.eyhtxtQueryName.IsInt = WelviVio.Controls.NumberType.none;
            this.eyhtxtQueryName.IsNumber = WelviVio.Controls.InputSelection.character;
            this.eyhtxtQueryName.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.eyhtxtQueryName.IsRecord = false;
            this.eyhtxtQueryName.IsRemoveZero = false;
            this.eyhtxtQueryName.Location = new System.Drawing.Point(93, 286);
            this.eyhtxtQueryName.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.eyhtxtQueryName.Name = "eyhtxtQueryName";
            this.eyhtxtQueryName.Prefix = null;
            this.eyhtxtQueryName.Size = new System.Drawing.Size(132, 21);
            this.eyhtxtQueryName.TabIndex = 8;
            this.eyhtxtQueryName.TextChanged += new System.EventHandler(this.hyBtnFamilyTypeQuery_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 290);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "名称查询：";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // hyGroupBoxTree
            // 
            this.hyGroupBoxTree.Controls.Add(this.tvFamilyTree);
            this.hyGroupBoxTree.Location = new System.Drawing.Point(6, 6);
            this.hyGroupBoxTree.Name = "hyGroupBoxTree";
            this.hyGroupBoxTree.Size = new System.Drawing.Size(225, 274);
            this.hyGroupBoxTree.TabIndex = 0;
            this.hyGroupBoxTree.TabStop = false;
            this.hyGroupBoxTree.Text = "已载入族";
            // 
            // tvFamilyTree
            // 
            this.tvFamilyTree.Location = new System.Drawing.Point(7, 18);
            this.tvFamilyTree.Name = "tvFamilyTree";
            this.tvFamilyTree.Size = new System.Drawing.Size(212, 250);
            this.tvFamilyTree.TabIndex = 0;
            this.tvFamilyTree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFamilyTree_BeforeSelect);
            this.tvFamilyTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFamilyTree_AfterSelect);
            this.tvFamilyTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvFamilyTree_NodeMouseDoubleClick);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(55, 55);
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTip1
            // 
            this.toolTip1.Tag = "";
            // 
            // FormLayValveElement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(252, 350);
            this.Controls.Add(this.tabControl1);
            this.Name = "FormLayValveElement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "风阀";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLayValveElement_FormClosing);
            this.Load += new System.EventHandler(this.FormLayValveElement_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.hyGroupBoxTree.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Created in InitializeComponent and given to the ImageList and ToolTip constructors, so
        /// Dispose releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button hyBtnPre;
        private System.Windows.Forms.ComboBox cmbFilterType;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button hyBtnNext;
        /// <summary>
        /// Its LargeImageList is imageList1; GetPageImage adds to that list, and its ImageSize sets
        /// the grid spacing.
        /// </summary>
        private System.Windows.Forms.ListView lvFamilyImages;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBoxTree;
        /// <summary>
        /// The tree shown on the second tab: the root at level 0, families at level 1 and symbols
        /// at level 2.
        /// </summary>
        private System.Windows.Forms.TreeView tvFamilyTree;
        private System.Windows.Forms.Label lblSelectImage;
        private WelviVio.Controls.HYTextBox tbImageTypeName;
        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox eyhtxtQueryName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
