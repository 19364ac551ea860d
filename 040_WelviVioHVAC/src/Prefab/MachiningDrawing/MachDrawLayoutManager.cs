/*
 * Works on one Revit document, held in mDoc, to get it ready for machining drawings. It loads a
 * title block family, fills combo boxes with length-increase options and reads frame sizes from a
 * comma-separated data file. It finds the frame size and insert point from a title block's
 * bounding box, and adds text project parameters read from a tab-separated data file. LoadFamily
 * and AddSharedPara each open their own transaction, so the caller must not already have one
 * running. GetUserFrameParam relies on GetDefaultFrameSize to find the title block.
 */
using WelviVio.HVAC.Prefab.Assist;
using Autodesk.Revit.DB;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public class MachDrawLayoutManager
    {
        /// <summary>
        /// Revit document that every collector, transaction and element lookup in this class uses.
        /// </summary>
        Document mDoc;

        public MachDrawLayoutManager(Document doc)
        {
            mDoc = doc;
        }

        public void LoadFamily()
        {
            //是否已经加载标题栏
     
            bool bHasBeenLoaded = false;
            // The family is treated as loaded if any Family element's name compares equal to this
            // string; otherwise the .rfa file is loaded below.
            FilteredElementCollector collector = new FilteredElementCollector(mDoc);
            ICollection<Element> collection = collector.OfClass(typeof(Family)).ToElements();
            foreach (Element e in collection)
            {
                if (e.Name.CompareTo("酸洗钝化1") == 0)
                {
                    bHasBeenLoaded = true;
                    break;
                }
            }

            if (!bHasBeenLoaded)
            {
                string fileName = "";
                string revitVersion = mDoc.Application.VersionNumber;
                // The path is built from the family folder, the running Revit version number and a
                // fixed subfolder, so each Revit version reads its own copy of the file.
                fileName = Path.Combine(Product.FamilyLocation, revitVersion, "风管标题栏", "LL酸洗钝化_明细图2.rfa");
                Transaction tr = new Transaction(mDoc, "加载族");
                tr.Start();
                mDoc.LoadFamily(fileName);
                tr.Commit();
            }
        }

        public void InitAddLengthType(ComboBox cmb, string sType)
        {
            cmb.Items.Clear();
            // A null or empty type gives 7 bare options, starting with an empty entry. Any other
            // type gives 6 entries, each prefixed with the type and a full-width comma.
            if (sType == null || sType == "")
            {
                cmb.Items.Add("");
                cmb.Items.Add("长度增加");
                cmb.Items.Add("宽度增加");
                cmb.Items.Add("高度增加");
                cmb.Items.Add("高宽增加");
                cmb.Items.Add("高长增加");
                cmb.Items.Add("宽长增加");
            }
            else
            {
                cmb.Items.Add(sType);
                cmb.Items.Add(sType + "，长度增加");
                cmb.Items.Add(sType + "，宽度增加");
                cmb.Items.Add(sType + "，高度增加");
                cmb.Items.Add(sType + "，高宽增加");
                cmb.Items.Add(sType + "，高长增加");
            }
          
            // The first entry is always selected, which is either the empty entry or the bare
            // type.
            cmb.SelectedIndex = 0;
        }

        /// <summary>
        /// 根据加高加宽方式获取图框尺寸
        /// </summary>
        /// <param name="sSheetName"></param>
        /// <param name="sAddLengthName"></param>
        /// <param name="sLength"></param>
        /// <param name="sWidth"></param>
        public void GetFrameSize(string sSheetName, string sAddLengthName,ref string sLength, ref string sWidth)
        {
            StreamReader sr = new StreamReader(Product.DataLocation + "用户自定义加长加宽管件图框尺寸.txt", Encoding.Default);
            string tContent = null;
            while ((tContent = sr.ReadLine()) != null)
            {
                // Each line is read as sheet name, increase mode, length, width. For example,
                // "A,长度增加,420,297" sets sLength to "420" and sWidth to "297" when both names
                // match.
                string[] strs = tContent.Split(',');
                if (strs[0] == sSheetName && strs[1] == sAddLengthName)
                {
                    sLength = strs[2];
                    sWidth = strs[3];
                    // The first matching line wins; if no line matches, sLength and sWidth keep
                    // the values the caller passed in.
                    return;
                }
            }
        }


        /// <summary>
        /// 用户自定义参数（图框）
        /// </summary>
        /// <param name="userFrameData"></param>
        /// <returns></returns>
        public bool GetUserFrameParam(ElementId idViewSheet, ref UserFrameData userFrameData, ref string sPromptMessage)
        {
            XYZ ptInsert = null;
            double dLength = 0;
            double dWidth = 0;
            if (!GetDefaultFrameSize(idViewSheet, ref ptInsert, ref dLength, ref dWidth))
            {
                ViewSheet oViewSheet = (mDoc.GetElement(idViewSheet) as ViewSheet);
                // On failure the message uses the sheet's number and name, and userFrameData is
                // left unchanged.
                sPromptMessage = oViewSheet.SheetNumber + " " + oViewSheet.Name + ",找不到管件图框设置族，不能导出。请尝试重命名图纸，使其图纸编号为12位数字，名称包含管件类型信息。";
              
                return false;
            }
            userFrameData.dLength = dLength;
            userFrameData.dWidth = dWidth;
            // Fixed margins of 25 mm left/right and 10 mm top/bottom are converted to feet, the
            // unit of the other frame values.
            userFrameData.dOffsetLR = AssistFunc.mmToFeet(25);
            userFrameData.dOffsetTB = AssistFunc.mmToFeet(10);
            userFrameData.ptInsert = ptInsert;
            return true;
        }

        private bool GetDefaultFrameSize(ElementId idViewSheet, ref XYZ ptInsert, ref double dLength, ref double dWidth)
        {
            FilteredElementCollector oFilteredElementCollector = new FilteredElementCollector(mDoc, idViewSheet);
            // Only title block instances owned by this sheet are collected; the first one with the
            // exact name below is used.
            List<Element> elements = oFilteredElementCollector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_TitleBlocks).ToElements().ToList();
            BoundingBoxXYZ oBoundingBoxXYZ = null;
            foreach (Element e in elements)
            {
                if (e.Name != "telneza 矩形图框")
                {
                    continue;
                }
                FamilyInstance fi = e as FamilyInstance;
                Autodesk.Revit.DB.View view = (mDoc.GetElement(e.OwnerViewId) as Autodesk.Revit.DB.View);
                oBoundingBoxXYZ = fi.get_BoundingBox(view);
                break;
            }
            if(oBoundingBoxXYZ == null)
            {
                return false;
            }
            // With Min (0,0,0) and Max (2,1,0), end is (2,0,0) and start is (0,1,0), giving
            // dLength 2 and dWidth 1. A nonzero Min.Z would add to both distances, because start
            // and end have Z set to 0.
            XYZ start = new XYZ(oBoundingBoxXYZ.Min.X, oBoundingBoxXYZ.Max.Y, 0);
            XYZ end = new XYZ(oBoundingBoxXYZ.Max.X, oBoundingBoxXYZ.Min.Y, 0);
            ptInsert = oBoundingBoxXYZ.Min;
            dLength = oBoundingBoxXYZ.Min.DistanceTo(end);
            dWidth = oBoundingBoxXYZ.Min.DistanceTo(start);

            return true;
        }

        //添加参数
        private Dictionary<string, ParameterType> GetSharedData()
        {
            Dictionary<string, ParameterType> dic = new Dictionary<string, ParameterType>();
            StreamReader tStrReader = new StreamReader(Product.DataLocation + "管件参数.txt", Encoding.Default);
            string tContent = null;
            bool bFirstLine = true;
            while ((tContent = tStrReader.ReadLine()) != null)
            {
                // The first line is a header and is skipped.
                if (bFirstLine)
                {
                    bFirstLine = false;
                    continue;
                }
                string[] splitStrs = tContent.Split('\t');
                // All parameters are text, keyed by the first tab-separated column. A duplicate
                // name makes Dictionary.Add throw, which AddSharedPara catches and rolls back.
                dic.Add(splitStrs[0], ParameterType.Text);
            }
            return dic;
        }

        public void AddSharedPara()
        {
            Transaction t = new Transaction(mDoc, "创建项目参数");
            t.Start();
            try
            {
                Dictionary<string, ParameterType> paraDic = GetSharedData();
                if (paraDic.Count > 0)
                {
                    // The parameters are bound to the project information category under the group
                    // name given here.
                    SharedParameter.InsertSharedParameter(mDoc, BuiltInCategory.OST_ProjectInformation, "瑞赛泰暖通参数", paraDic, true, true);
                }
                t.Commit();
            }
            catch(Exception)
            {
                // Any exception, including one from reading the data file, rolls back the
                // transaction and is not passed on to the caller.
                t.RollBack();
            }
        }
    }
}
