/*
 * Builds an .xls opening-statistics workbook with libxl from the static opening list and lookup
 * dictionaries, saves it under the user data folder and opens it with the associated program.
 * ExportIntoExcel drives the sequence: a merged title row, a header row, one data row per exported
 * opening, then a merged project-time row, while reporting cumulative progress to an optional
 * BackgroundWorker. The static fields are read directly by the writers; lstAllDbOpening,
 * strProjectName and dicPipeRemark are dereferenced without null checks, so they must be assigned
 * before export. The current row index is passed through the helpers as a ref int, and each helper
 * advances it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WelviVio.LIB;
using SeltaZo.OpeningProfile;
using SeltaZo.DbOpening;
using SeltaZo.DataEnum;
using System.Text.RegularExpressions;

using libxl;
using Assist;
using System.ComponentModel;
using System.Diagnostics;

namespace BraleTec.Cmd
{
    public class ExportIntoExcelTool
    {
        /// <summary>
        /// 进度条计数
        /// </summary>
        private int m_i = 0;
        /// <summary>
        /// The workbook and its single sheet are created in ExportIntoExcel and used by every
        /// drawing helper and by Path_footer, so those helpers only work after that setup.
        /// </summary>
        Book m_book;
        Sheet m_sheet;
        /// <summary>
        /// 后台线程
        /// </summary>
        BackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// 结果数据
        /// </summary>
        public static LinkedList<DbOpeningBase> lstAllDbOpening;

        /// <summary>
        /// 项目名称
        /// </summary>
        public static string strProjectName;
        /// <summary>
        /// 项目时间
        /// </summary>
        public static string strProjectTime;
        /// <summary>
        /// 不输出的行
        /// </summary>
        public static Dictionary<string, string> dicRowsMark;

        /// <summary>
        /// 导出的洞口编号
        /// </summary>
        public static Dictionary<int, string> dicPipeMark;

        /// <summary>
        /// 洞口位置
        /// </summary>
        public static Dictionary<string, string> dicPipeRemark;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ExportIntoExcelTool()
        {
        }

        /// <summary>
        /// Runs the whole export straight from the constructor and discards its success flag;
        /// callers that need the result should use the default constructor and call ExportIntoExcel
        /// themselves.
        /// </summary>
        public ExportIntoExcelTool(BackgroundWorker bkWorker)
        {
            this.ExportIntoExcel(bkWorker);
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public bool ExportIntoExcel(BackgroundWorker bkWorker)
        {
            bool bResult = true;
            m_BackgroundWorker = bkWorker;

            try
            {

                // Keeps the text before the first dot, e.g. "Tower.model" gives "Tower"; a name of
                // length 0 or 1 falls back to the default title.
                string sname = strProjectName.Length > 1 ? strProjectName.Split(new char[] { '.' })[0] : "应预留洞口";

                // The steps 0, 10, 2, 2 and 11 add up to 25 before rows are written; no further
                // progress is reported after that.
                progress(0, "准备输出");

                m_book = new BinBook();
                m_book.setKey("Example User", "YOUR-LIBXL-LICENSE-KEY");
                progress(10, "写入表格数据...");

                sname += "_洞口统计表";
                m_sheet = m_book.addSheet(sname);

                // Row index; it is 3 after the title and header, because addSecondRow leaves row 1
                // blank and writes the headers in row 2.
                int i = 0;

                progress(2, "进度中...");
                progress(2, "进度中...");

                Add_ProName(ref i, m_sheet, 0, 8, sname);

                addSecondRow(ref i);

                progress(11, "导出构件数据...");
                CreateContent(ref i, lstAllDbOpening);

                // Leaves one blank row between the last data row and the project-time row.
                i++;
                draw_last_info(i, m_sheet, 0, 8);

                // Path_footer saves the book and returns the path actually written, which may
                // carry a numeric suffix; Process.Start opens that path with the shell's
                // associated program.
                Process.Start(Path_footer(ref sname));   //调用外部程序打开文件
            }
            catch (System.Exception)
            {
                // Any failure while building the sheet, a missing dictionary key, a save error or
                // a launch error ends here and shows up only as the false return.
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// 进度条处理
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="tips"></param>
        void progress(int progress, string tips = "")
        {
            // Without a worker this is a no-op, so the export runs with no progress reporting.
            if (m_BackgroundWorker == null)
            {
                return;
            }
            m_i += progress;

            if (m_i > 100)
            {
                m_i = 100;
            }
            // A blank tip reports only the percentage, without user state.
            if (string.IsNullOrEmpty(tips))
            {
                m_BackgroundWorker.ReportProgress(m_i);
            }
            else
            {
                m_BackgroundWorker.ReportProgress(m_i, tips);
            }
        }

        /// <summary>
        /// 绘制项目信息
        /// </summary>
        void draw_last_info(int i, Sheet ws, int j, int t)
        {
            try
            {
                // Merges columns j to t of row i, which is 0 to 8 from the caller, so the project
                // time spans the table width.
                ws.setMerge(i, i, j, t);

                Format boderFormat = getBlackBorderFormat();

                ws.writeStr(i, j, strProjectTime, boderFormat);
            }
            catch (Exception ex)
            {

            }

        }


        /// <summary>
        /// 绘制首行
        /// </summary>
        void Add_ProName(ref int i, Sheet ws, int j, int t, string sName)
        {
            // Title row merged across the same columns; i moves to the next row afterwards.
            ws.setMerge(i, i, j, t);

            ws.writeStr(i, j, sName, getCenterBorderFormat());

            i++;
        }

        /// <summary>
        /// 获得单元格格式
        /// </summary>
        /// <returns></returns>
        Format getBlackBorderFormat()
        {
            // Each call adds a new font and format to the book; no border is set here, so callers
            // that want one call setBorder on the returned format.
            Font fontTimesNewRoman12 = m_book.addFont();
            fontTimesNewRoman12.size = 12;
            Format format = m_book.addFormat();

            try
            {
                format.alignH = AlignH.ALIGNH_LEFT;
                format.alignV = AlignV.ALIGNV_CENTER;
                format.font = fontTimesNewRoman12;
            }
            catch (Exception ex)
            { }

            return format;
        }

        /// <summary>
        /// 获得居中单元格格式
        /// </summary>
        /// <returns></returns>
        Format getCenterBorderFormat()
        {
            // Same 12-point font as the left-aligned format but centred both ways; used for the
            // title row.
            Font fontTimesNewRoman12 = m_book.addFont();
            fontTimesNewRoman12.size = 12;

            Format format = m_book.addFormat();

            format.alignH = AlignH.ALIGNH_CENTER;
            format.alignV = AlignV.ALIGNV_CENTER;
            format.font = fontTimesNewRoman12;

            return format;
        }

        /// <summary>
        /// 绘制第二行
        /// </summary>
        void addSecondRow(ref int i)
        {

            Format boderFormat = getBlackBorderFormat();
            // Skips row 1, so the headers land in row 2 when this runs right after Add_ProName.
            i++;

            // 设置表格宽度
            m_sheet.setRow(0, 30);//行高
            m_sheet.setCol(0, 9);//列宽
            m_sheet.setCol(1, 5);
            m_sheet.setCol(2, 5);
            m_sheet.setCol(3, 9);
            m_sheet.setCol(4, 9);
            m_sheet.setCol(5, 9);
            m_sheet.setCol(6, 11);
            m_sheet.setCol(7, 11);
            m_sheet.setCol(8, 8);
            int j = 0;
            boderFormat.setBorder(BorderStyle.BORDERSTYLE_THIN);

            m_sheet.writeStr(i, j, "编号", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "轴线X", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "轴线Y", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "放置主体", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "切割图元", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "所在楼层", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "洞口尺寸", boderFormat);
            // Sets column 6, the size column, to width 12, replacing the 11 set above.
            m_sheet.setCol(j, 12);
            j++;
            m_sheet.writeStr(i, j, "实际洞口尺寸", boderFormat);
            j++;
            m_sheet.writeStr(i, j, "位置简图", boderFormat);

            i++;
        }

        /// <summary>
        /// 绘制管线数据
        /// </summary>
        /// <param name="i">行号</param>
        /// <param name="result">数据集</param>
        void CreateContent(ref int i, LinkedList<DbOpeningBase> result)
        {

            // Copies the list so that position a gives both the default label and the 1-based
            // dictionary key a+1; ToList throws on a null list, which makes the export return
            // false.
            List<DbOpeningBase> vList = result.ToList();
            for (int a = 0; a < vList.Count; a++)
            {
                DbOpeningBase Dbb = vList[a];

                // Default label is the pole-type prefix plus the 1-based position, e.g. the prefix
                // followed by "3" for the third opening.
                string strGuanXian = OpeningProfileBase.PublicPageData.strPoleType + (a + 1).ToString();

                if (dicRowsMark != null)
                {
                    // With a mark table, openings beyond its count are not exported; e.g. 5 marks
                    // and 8 openings stops after the fifth.
                    if (a + 1 > dicRowsMark.Count)
                    {
                        break;
                    }
                    if (dicPipeMark != null)
                    {
                        // dicPipeMark is keyed by 1-based position; a missing key throws and
                        // aborts the whole export.
                        strGuanXian = dicPipeMark[a + 1];
                    }

                    // The label must be a key of dicRowsMark; a value of "否" skips the opening
                    // without advancing i, so no blank row is left.
                    if (dicRowsMark[strGuanXian] == "否")
                    {
                        continue;
                    }
                }
                int j = 0;
                // Builds a fresh thin-bordered format for each data row.
                Format boderFormat = getBlackBorderFormat();
                boderFormat.setBorder(BorderStyle.BORDERSTYLE_THIN);

                //编号
                m_sheet.writeStr(i, j, strGuanXian, boderFormat);
                j++;

                //轴线
                if (Dbb.m_strAxisX == null)
                {
                    // Null text fields are replaced with empty strings on the opening object
                    // itself, so the change stays on the shared list items.
                    Dbb.m_strAxisX = "";
                }
                if (Dbb.m_strAxisX == null)
                {
                    Dbb.m_strAxisX = "";
                }
                m_sheet.writeStr(i, j, Dbb.m_strAxisX, boderFormat);
                j++;

                if (Dbb.m_strAxisY == null)
                {
                    Dbb.m_strAxisY = "";
                }
                m_sheet.writeStr(i, j, Dbb.m_strAxisY, boderFormat);
                j++;

                //放置主体
                if (Dbb.m_eHostObject.Equals(string.Empty))
                {
                    Dbb.m_eHostObject = EHostObject.eUnKnown;
                }
                int intHost = (int)Dbb.m_eHostObject;
                // The enum's integer value indexes the display-text table, so the table order must
                // follow the enum values.
                string strHostObj = StrHostObj.m_strHostObj[intHost];
                m_sheet.writeStr(i, j, strHostObj, boderFormat);
                j++;


                //切割图元
                if (Dbb.m_eCutObject.Equals(string.Empty))
                {
                    Dbb.m_eCutObject = ECutObject.eUnKnow;
                }
                intHost = (int)Dbb.m_eCutObject;
                // Cut-object text is looked up the same way, by the enum's integer value.
                string strCutObj = StrCutObj.m_strCutObj[intHost];
                m_sheet.writeStr(i, j, strCutObj, boderFormat);
                j++;

                //所在楼层
                if (Dbb.m_strFloorPlan == null)
                {
                    Dbb.m_strFloorPlan = "";
                }
                m_sheet.writeStr(i, j, Dbb.m_strFloorPlan, boderFormat);
                j++;

                //洞口尺寸
                string strSize = string.Empty;
                //工程师洞独立成行，附加墙高
                if (Dbb.m_eCutObject == ECutObject.eCableTray || Dbb.m_eCutObject == ECutObject.eDuct || Dbb.m_eCutObject == ECutObject.eMulti)
                {
                    if (Dbb is DbRectWallOpening)
                    {
                        // For rectangular wall openings cut by cable trays, ducts or multiple
                        // services, the size column shows the extra cut height converted from feet
                        // to millimetres with no decimals, e.g. a converted 450.4 prints as "450".
                        strSize = AssistFunc.feetToMM((Dbb.m_profile as OpeningProfileRect).m_cutHeight).ToString("0");  //工程师洞为附加高度
                    }
                    else
                    {
                        strSize = Dbb.GetCutSize(false);
                    }
                }
                else
                {
                    strSize = Dbb.GetCutSize(false);
                }
                string strSizeTmp = Dbb.GetOpeningSize(false);


                // Digits with an optional decimal part, such as "300" or "300.5", are written as
                // numbers so the spreadsheet can calculate with them; forms like "300x200" stay
                // text.
                if (Regex.IsMatch(strSize, @"^\d+\.?\d*$")) //为数字
                {
                    m_sheet.writeNum(i, j, Convert.ToDouble(strSize), boderFormat);
                }
                else
                {
                    m_sheet.writeStr(i, j, strSize, boderFormat);
                }
                j++;

                //转换成数值
                if (Regex.IsMatch(strSizeTmp, @"^\d+\.?\d*$")) //为数字
                {
                    m_sheet.writeNum(i, j, Convert.ToDouble(strSizeTmp), boderFormat);
                }
                else
                {
                    m_sheet.writeStr(i, j, strSizeTmp, boderFormat);
                }
                j++;

                if (Dbb.m_strRemark == null)
                {
                    Dbb.m_strRemark = "";
                }
                // A remark in dicPipeRemark for this label overrides the stored one and is written
                // back onto the opening.
                if (dicPipeRemark.Keys.Contains(strGuanXian))
                {
                    Dbb.m_strRemark = dicPipeRemark[strGuanXian];
                }
                m_sheet.writeStr(i, j, Dbb.m_strRemark, boderFormat);
                // Only written openings advance the row.
                i++;
            }

        }

        /// <summary>
        /// 设置路径
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        string Path_footer(ref string sName)
        {
            // The file goes into Product.UserDataLocation, named after the sheet title.
            string strFileName = Path.Combine(Product.UserDataLocation, sName + ".xls");
            FileInfo file = new FileInfo(strFileName);

            int aa = 0;

            string bb = file.Attributes.ToString();
            if (file.Exists)//判断文件是否存在
            {
                // Unless the attribute set reads exactly "Archive,ReadOnly", the attributes are
                // reset to Archive alone before saving over the existing file.
                if (bb != "Archive,ReadOnly")
                {
                    file.Attributes = FileAttributes.Archive;//取消文件的只读属性
                }
                try
                {
                    // Tries to overwrite the existing file first.
                    m_book.save(strFileName);
                }
                catch (Exception ex)
                {
                    //判断文件是否存在，不存在创建文件
                    while (file.Exists)
                    {
                        // If overwriting fails, tries suffixes 1, 2 and so on until a free name is
                        // found, e.g. Name_洞口统计表1.xls, and saves there; a second failure
                        // propagates to ExportIntoExcel.
                        aa = aa + 1;
                        strFileName = Path.Combine(Product.UserDataLocation, sName + aa + ".xls");
                        file = new FileInfo(strFileName);
                    }
                    m_book.save(strFileName);
                    return strFileName;
                }
            }
            else
            {
                // No file exists yet, so the book is saved straight to the base name.
                m_book.save(strFileName);
            }
            return strFileName;
        }
    }
}
