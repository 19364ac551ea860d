/*
 * Lists a document's families of one category and binds them to WinForms ListView or TreeView
 * controls, with each item's Tag holding the Family or FamilySymbol. It also supplies a preview
 * image path per family, looked up under LIB.Product.FamilyImageLocation in a caller-given folder.
 * When no cached .png exists, the family is opened as its own document, stripped of reference
 * planes and dimensions, exported from a floor plan and closed unsaved. A default image path is
 * the fallback when none can be found or made.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.MEP
{
    public class HyProjectFamily
    {
        /// <summary>
        /// 按类别获得族
        /// </summary>
        /// <param name="category"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<Family> GetFamilys(BuiltInCategory category, Document doc)
        {
            // Returns null when the document holds no families at all, but an empty list when
            // families exist and none match; the binding methods treat both as nothing to show.
            IList<Element> familys = new FilteredElementCollector(doc).OfClass(typeof(Family)).ToElements();
            if (familys.Count < 1)
            {
                return null;
            }
            List<Family> fams = new List<Family>();
            foreach (Family familyItem in familys)
            {
                // Families without a category are skipped; the match compares the category's
                // integer id to the enum value.
                if (familyItem.FamilyCategory != null && familyItem.FamilyCategory.Id.IntegerValue == (int)category)
                {
                    fams.Add(familyItem);
                }
            }
            return fams;
        }


        /// <summary>
        /// 绑定到ListView
        /// </summary>
        /// <param name="familys"></param>
        /// <param name="lvwPrj"></param>
        /// <param name="doc"></param>
        public static void BingLvwFamilys(List<Family> familys, ListView lvwPrj, Document doc)
        {
            // The list is cleared before the null and empty checks, so passing null still empties
            // the control.
            lvwPrj.Items.Clear();
            if (null == familys)
            {
                return;
            }
            if (familys.Count < 1)
            {
                return;
            }
            foreach (Family item in familys)
            {
                ListViewItem lvItem = new ListViewItem(item.Name);
                lvItem.Tag = item;
                lvwPrj.Items.Add(lvItem);
            }
        }

        /// <summary>
        /// 绑定到TreeView
        /// </summary>
        /// <param name="familys"></param>
        /// <param name="tvwCurrPrj"></param>
        public static void BingTvwFamilysTwoLevel(List<Family> familys, TreeView tvwCurrPrj)
        {
            // Requires the tree to already have a root node at index 0; only that root's children
            // are replaced, giving root then one node per family.
            tvwCurrPrj.Nodes[0].Nodes.Clear();
            TreeNode root = tvwCurrPrj.Nodes[0];
            if (null == familys) return;
            if (familys.Count < 1) return;
            
            foreach (Family item in familys)
            {
                TreeNode node = new TreeNode(item.Name);
                node.Tag = item;
                root.Nodes.Add(node);
            }
            tvwCurrPrj.ExpandAll();
        }

        /// <summary>
        /// 绑定到TreeView
        /// </summary>
        /// <param name="familys"></param>
        /// <param name="tvwCurrPrj"></param>
        public static void BingTvwFamilys(List<Family> familys, TreeView tvwCurrPrj)
        {
            tvwCurrPrj.Nodes[0].Nodes.Clear();
            TreeNode root = tvwCurrPrj.Nodes[0];
            if (null == familys) return;
            if (familys.Count < 1) return;

            foreach (Family item in familys)
            {
                TreeNode node = new TreeNode(item.Name);
                node.Tag = item;
                // Adds a third level holding each family's symbols, so Tag is a Family on the
                // second level and a FamilySymbol on the third.
                BingTypes(node, item);
                root.Nodes.Add(node);
            }
            tvwCurrPrj.SelectedNode = root;
            tvwCurrPrj.ExpandAll();
        }

        private static void BingTypes(TreeNode node, Family family)
        {
            var fsyms = family.GetSymbols();
            foreach (FamilySymbol fs in fsyms)
            {
                if (null != fs)
                {
                    TreeNode nd = new TreeNode(fs.Name);
                    nd.Tag = fs;
                    node.Nodes.Add(nd);
                }
            }
        }

        public static string CreateImageByFamily(Family family, string folderName, Document doc)
        {
            string imgUrl = "";
            // The cached image is keyed by family name only, so same-named families share one file
            // within a folder.
            if (!File.Exists(Path.Combine(LIB.Product.FamilyImageLocation, folderName, family.Name + ".png")))
            {
                // EditFamily opens a separate family document; all edits below happen there, and
                // it is closed without saving, leaving the project's family untouched.
                Document fDoc = doc.EditFamily(family);
                ImageExportOptions imgOpt = new ImageExportOptions();
                imgOpt.FitDirection = Autodesk.Revit.DB.FitDirectionType.Horizontal;
                imgOpt.HLRandWFViewsFileType = ImageFileType.PNG;
                imgOpt.ImageResolution = ImageResolution.DPI_300;
                imgOpt.ShouldCreateWebSite = false;
                imgOpt.ExportRange = ExportRange.SetOfViews;
                imgOpt.ZoomType = ZoomFitType.FitToPage;
                imgOpt.Zoom = 100;
                // The path has no extension; after export the file is expected here with .png
                // appended.
                imgOpt.FilePath = Path.Combine(LIB.Product.FamilyImageLocation, folderName, family.Name);
                imgOpt.PixelSize = 640;
                Autodesk.Revit.DB.ElementId viewId = null;
                var fle = new FilteredElementCollector(fDoc);
                FilteredElementIterator it = fle.OfClass(typeof(View)).GetElementIterator();
                it.Reset();
                while (it.MoveNext())
                {
                    View eleView = it.Current as View;
                    if (null != eleView)
                    {
                        // Only a non-template floor plan with exactly this name is used; if none
                        // exists nothing is exported and the default image is returned.
                        if (!eleView.IsTemplate && eleView.ViewType == ViewType.FloorPlan && eleView.Name == "参照标高")
                        {
                            viewId = eleView.Id;
                            break;
                        }
                    }
                }

                Transaction t = new Transaction(fDoc, "大禹尺寸标注");
                t.Start();
                // Reference planes and dimensions are gathered into lists before any deletion, so
                // the collectors are not read while the document changes; removing them keeps them
                // out of the exported view.
                var qr_plane = new FilteredElementCollector(fDoc).OfClass(typeof(ReferencePlane));
                IList<Element> reference_Elements = qr_plane.ToElements().ToList();

                var qr_dim = new FilteredElementCollector(fDoc).OfClass(typeof(Dimension));
                IList<Element> qr_Elements = qr_dim.ToElements().ToList();
                foreach (Element elem in reference_Elements)
                {
                    fDoc.DeleteElement(elem);
                }
                foreach (Element elem in qr_Elements)
                {
                    fDoc.DeleteElement(elem);
                }

                fDoc.Regenerate();
                t.Commit();

                if (null != viewId)
                {
                    List<ElementId> wys = new List<ElementId>();
                    wys.Add(viewId);
                    imgOpt.SetViewsAndSheets(wys);
                    fDoc.ExportImage(imgOpt);
                    imgUrl = imgOpt.FilePath + ".png";
                }
                fDoc.Close(false);
            }
            else
            {
                imgUrl = Path.Combine(LIB.Product.FamilyImageLocation, folderName, family.Name + ".png");
            }

            // Covers a missing view, an export that produced no file, and the empty path.
            if (!File.Exists(imgUrl))
            {
                imgUrl = Path.Combine(LIB.Product.FamilyImageLocation, "DefaultFamily.PNG");
            }
            return imgUrl;
        }

        /// <summary>
        /// A .jpg named after the family takes precedence; the document is only needed when falling
        /// back to finding or generating a .png.
        /// </summary>
        public static string GetImageByFamily(Family family, string folderName, Document doc)
        {
            string imgUrl = "";
            if (File.Exists(Path.Combine(LIB.Product.FamilyImageLocation, folderName, family.Name + ".jpg")))
            {
                imgUrl = Path.Combine(LIB.Product.FamilyImageLocation, folderName, family.Name + ".jpg");
            }
            else
            {
                imgUrl = CreateImageByFamily(family, folderName, doc);
            }
            return imgUrl;
        }
    }
}
