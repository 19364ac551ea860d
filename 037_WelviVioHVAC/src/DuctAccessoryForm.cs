using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>How the accessory chosen in DuctAccessoryForm is placed (its callers only pass it on).</summary>
    public enum FamilyPlaceType
    {
    }

    /// <summary>
    /// Picks an accessory family from a tree of the family data file (nodes tagged with its
    /// ListItem: name, picture, id): on OK, strFamilyName is the family's name and fs its type in
    /// the document (the family there of that name, else loaded from the family folder).
    /// </summary>
    public class DuctAccessoryForm : Form
    {
        public FamilySymbol fs;
        public string strFamilyName = "";

        private readonly TreeView treeView;
        private readonly Document doc;
        private readonly BuiltInCategory category = BuiltInCategory.OST_PipeAccessory;
        private Button btnOk;
        private Button btnCancel;

        public DuctAccessoryForm(TreeView tv, Document doc, string title)
        {
            this.treeView = tv;
            this.doc = doc;
            InitializeComponent();
            this.Text = title;
        }

        public DuctAccessoryForm(TreeView tv, Document doc, string title, string groupName, string categoryName)
            : this(tv, doc, title)
        {
        }

        public DuctAccessoryForm(TreeView tv, Document doc, BuiltInCategory category, FamilyPlaceType placeType, BuiltInCategory tagCategory)
            : this(tv, doc, "")
        {
            this.category = category;
        }

        private void InitializeComponent()
        {
            this.btnOk = new Button { Text = "确定", Dock = DockStyle.Bottom };
            this.btnCancel = new Button { Text = "取消", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            this.treeView.Dock = DockStyle.Fill;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.treeView.NodeMouseDoubleClick += (sender, e) => this.btnOk_Click(sender, e);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 420);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Icon = Resource.WelviVioIcon;
            new HYProcessTools().ShowInTaskbarChange(this);
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            ListItem item = this.treeView.SelectedNode == null ? null : this.treeView.SelectedNode.Tag as ListItem;
            if (item == null)
            {
                BelbeTec.Information("请选择族！");
                return;
            }
            this.strFamilyName = item.Name;
            this.fs = this.doc == null ? null : new SpaceFamilyDataReader().GetFamilySymbolByNameSubTran(item.Name, null, this.doc, this.category);
            this.DialogResult = DialogResult.OK;
        }
    }
}
