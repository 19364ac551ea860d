/*
 * Builds machining-drawing sheets in a Revit document and then lays out viewports inside their
 * frames. It generates a rectangular frame family from a frame template sized from
 * DrawingFrameData, loads it with optional title-bar and sign families, places all three on a
 * sheet and groups them. CreateViewSheet goes through a temporary .rfa file on disk and a newly
 * created sheet. CreateViewFrame builds the family in memory and reuses the supplied sheet, the
 * active sheet or a fresh empty one. Each placed instance is tagged through two extensible-storage
 * schemas with a role string and its host sheet id, and LayoutViewPort reads these tags back to
 * find a sheet's frame. The size fields start in millimetres and a build method converts them to
 * feet in place, so each instance is meant for a single build call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Revit.FamilyBase;
using WelviVio.Revit.FamilySymbolDB;
using Assist;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    /// <summary>
    /// Holds the settings of one drawing, or a list of existing sheets for layout, and runs each
    /// Revit change in its own Transaction, reporting failure through bool results, a null sheet or
    /// m_strPromptMessage.
    /// </summary>
    public class MachDrawViewSheetCreator
    {
        #region 字段
        /// <summary>
        /// Every collector, transaction and family load in this class runs against this document,
        /// including the one CreatFrameTmpDoc opens from the frame template.
        /// </summary>
        Document m_document = null;

        /// <summary>
        /// Folder-style path of the frame family template, passed to NewFamilyDocument without a
        /// file extension; an empty value makes both build methods return false at once.
        /// </summary>
        string m_frameTemplate = "";//族样板名
        /// <summary>
        /// Full .rfa paths of the title bar and sign families; they are loaded only when no family
        /// of that name is in the document yet and the file exists.
        /// </summary>
        string m_titleBarTemplate = "";//族样板名
        string m_drawSignTemplate = "";//族样板名

        /// <summary>
        /// Outer frame size, in millimetres until SaveTargetFrameDrawing or CreateViewFrame
        /// converts it to feet; 594 by 420 stay in place when the first constructor receives no
        /// positive size.
        /// </summary>
        double m_frameLength = 594;
        double m_frameWidth = 420;

        /// <summary>
        /// Inset of the inner frame from the left outer edge; the inner frame's top, bottom and
        /// right sides all use m_viewFrameWidth instead.
        /// </summary>
        double m_viewFrameLength = 0.0; //内框距左外框的加长距离
        double m_viewFrameWidth = 0.0; //上下间距

        /// <summary>
        /// Family names of the sign bar and title bar; existing families with these exact names are
        /// reused instead of loading the template files.
        /// </summary>
        string m_frameSignName = "";
        string m_frameTitleName = "";
        /// <summary>
        /// The drawing type selects the insets, and the size name becomes part of the frame family
        /// name and of the temporary file name.
        /// </summary>
        string m_frameDrawingType = "";
        string m_frameDrawingSize = "";

        /// <summary>
        /// True when the drawing style is "横向"; false makes InsertFamilyIntoViewSheet rotate the
        /// frame and sign into portrait.
        /// </summary>
        bool m_bDrawLandScape = true;

        /// <summary>
        /// Sheet given to the second constructor, or the empty sheet CreateViewFrame creates;
        /// CreateViewFrame prefers it to the active view.
        /// </summary>
        ViewSheet m_pDefaultViewSheet = null;

        /// <summary>
        /// Written to the SHEET_NAME and SHEET_NUMBER parameters of the sheet CreateViewSheet
        /// creates.
        /// </summary>
        string m_strViewSheetName = "";//视图名
        string m_strViewSheetNumber = "";//视图编号

        /// <summary>
        /// Sheet the frame instances are placed on; CreateViewSheet(FamilySymbol) sets it back to
        /// null when sheet creation fails, which makes CreateViewSheet return false.
        /// </summary>
        public ViewSheet m_viewSheet = null;
        /// <summary>
        /// Set only by the third constructor; LayoutViewPort walks it and returns false with a
        /// prompt when it is null.
        /// </summary>
        List<FrameData> m_lstFrameData = null;

        public string ViewSheetNum => m_strViewSheetNumber;
        /// <summary>
        /// Collects error text from LayoutViewPort; nothing here resets it, so text left from an
        /// earlier call also makes a later call on the same instance return false.
        /// </summary>
        public string m_strPromptMessage = "";

        #endregion

        private DrawingFrameData m_singleFrameData = null;

        #region models
        /// <summary>
        /// Prepares a fresh build: copies names and sizes from the frame data and builds the
        /// template paths under Product.FamilyLocation, in a folder named after the running Revit
        /// version.
        /// </summary>
        public MachDrawViewSheetCreator(Document doc, DrawingFrameData frameData)
        {
            //初始化
            m_document = doc;

            m_singleFrameData = frameData;

            m_frameDrawingType = frameData.sDrawingType;
            m_frameDrawingSize = frameData.sDrawingSizeName;
            // The size name becomes part of a temporary .rfa path and of a family name, so a '/'
            // in it would be read as a directory separator; for example "A2/1" becomes "A2-1".
            m_frameDrawingSize = m_frameDrawingSize.Replace('/', '-');

            m_frameSignName = frameData.sDrawSignBarName;
            m_frameTitleName = frameData.sTitleBarName;
            m_strViewSheetName = frameData.sDrawingName;
            m_strViewSheetNumber = frameData.sDrawingNum;

            // Revit reports its version as a string such as the year number, which picks the
            // matching template folder so families are loaded from a folder for the same Revit
            // release.
            string sVersion = m_document.Application.VersionNumber;

            m_frameTemplate = Product.FamilyLocation + "\\" + sVersion + "\\" + "MF" + "\\" + "国标图框";

            m_drawSignTemplate = Product.FamilyLocation + "\\" + sVersion + "\\" + "MF" + "\\" + "通用标注" + "\\" + m_frameSignName + ".rfa";
            m_titleBarTemplate = Product.FamilyLocation + "\\" + sVersion + "\\" + "MF" + "\\" + "标题栏" + "\\" + m_frameTitleName + ".rfa";

            // Only positive sizes replace the 594 by 420 defaults, so a zero or negative length or
            // width from the frame data keeps the default.
            if (frameData.dDrawingLength > 0)
            {
                m_frameLength = frameData.dDrawingLength;
            }
            if (frameData.dDrawingWidth > 0)
            {
                m_frameWidth = frameData.dDrawingWidth;
            }

            // The three named drawing types all use a 25 by 10 inset; every other type keeps the
            // 25 left inset but narrows the other sides to 5.
            if (m_frameDrawingType == "零件图")
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 10;
            }
            else if (m_frameDrawingType == "部件图")
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 10;
            }
            else if (m_frameDrawingType == "总装图")
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 10;
            }
            else
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 5;
            }

            // Any style other than exactly "横向", including null, gives portrait.
            m_bDrawLandScape = (frameData.sDrawingStyle == "横向" ? true : false);
        }

        /// <summary>
        /// Same setup as the first constructor, plus a target sheet that CreateViewFrame will use;
        /// here the frame size is copied without the positivity check, so a zero size reaches the
        /// geometry unchanged.
        /// </summary>
        public MachDrawViewSheetCreator(Document doc, DrawingFrameData frameData, ViewSheet inputViewSheet)
        {
            //初始化
            m_document = doc;
            m_singleFrameData = frameData;
            m_pDefaultViewSheet = inputViewSheet;

            m_frameDrawingType = frameData.sDrawingType;
            m_frameDrawingSize = frameData.sDrawingSizeName;
            m_frameDrawingSize = m_frameDrawingSize.Replace('/', '-');

            m_frameSignName = frameData.sDrawSignBarName;
            m_frameTitleName = frameData.sTitleBarName;
            m_strViewSheetName = frameData.sDrawingName;
            m_strViewSheetNumber = frameData.sDrawingNum;

            string sVersion = m_document.Application.VersionNumber;

            m_frameTemplate = Product.FamilyLocation + "\\" + sVersion + "\\" + "MF" + "\\" + "国标图框";


            m_drawSignTemplate = Product.FamilyLocation + "\\" + sVersion + "\\" + "MF" + "\\" + "通用标注" + "\\" + m_frameSignName + ".rfa";
            m_titleBarTemplate = Product.FamilyLocation + "\\" + sVersion + "\\" + "MF" + "\\" + "标题栏" + "\\" + m_frameTitleName + ".rfa";

            // No fallback to the 594 by 420 defaults in this constructor.
            m_frameLength = frameData.dDrawingLength;
            m_frameWidth = frameData.dDrawingWidth;

            if (m_frameDrawingType == "零件图")
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 10;
            }
            else if (m_frameDrawingType == "部件图")
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 10;
            }
            else if (m_frameDrawingType == "总装图")
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 10;
            }
            else
            {
                m_viewFrameLength = 25;
                m_viewFrameWidth = 5;
            }

            m_bDrawLandScape = (frameData.sDrawingStyle == "横向" ? true : false);
        }

        /// <summary>
        /// Layout-only setup: the template paths stay empty, so CreateViewSheet and CreateViewFrame
        /// return false on an instance built this way, and only LayoutViewPort is meant to run.
        /// </summary>
        public MachDrawViewSheetCreator(Document doc, List<FrameData> lstFrameData)
        {
            //初始化
            m_document = doc;
            m_lstFrameData = lstFrameData;
        }



        #endregion

        #region public function
        /// <summary>
        /// Builds a new sheet: writes the sized frame family to a temp .rfa, loads it and the
        /// optional families, deletes the file, creates a sheet with the frame's first type, clears
        /// that sheet's title blocks and annotations, then places and groups the frame, sign and
        /// title bar at the origin.
        /// </summary>
        public bool CreateViewSheet()
        {
            // Empty only for an instance made by the third constructor.
            if (m_frameTemplate == "")
            {
                return false;
            }

            //先把族保存到本地，再重新加载
            string sFrameDrawSaveFamil = "";
            // This call also converts the size fields from millimetres to feet, which every
            // placement step after it relies on.
            if (!SaveTargetFrameDrawing(out sFrameDrawSaveFamil))
            {
                return false;
            }

            Family frameFamilyCur = null;//当前图框族
            Family frameFamilyTitle = null;//当前族
            Family frameFamilySign = null;//当前族

            // A frame family already in the document under the same size name is reused, so the
            // saved file is only loaded when that family is missing.
            if (!LoadFamilyAndType(sFrameDrawSaveFamil, ref frameFamilyCur, ref frameFamilyTitle, ref frameFamilySign))
            {
                return false;
            }

            // The temp file is removed once loaded because SaveTargetFrameDrawing reuses any file
            // already at that path; leaving it would freeze the first sizes for every later
            // drawing of the same size name.
            File.Delete(sFrameDrawSaveFamil);

            FamilySymbol symFrameCur = null;
            FamilySymbol symTitleBar = null;
            FamilySymbol symDrawSign = null;

            // Each family contributes its first type only; a family with no types leaves that
            // symbol null.
            GetFamilySymbol(frameFamilyCur, frameFamilyTitle, frameFamilySign, ref symFrameCur, ref symTitleBar, ref symDrawSign);

            // The title bar and sign are optional, but without a frame type no sheet can be made.
            if (symFrameCur == null)
            {
                return false;
            }

            // Sets m_viewSheet, or leaves it null when ViewSheet.Create or the number and name
            // parameters fail, for example on a duplicate sheet number.
            CreateViewSheet(symFrameCur);

            if (m_viewSheet == null)
            {
                return false;
            }
            // ViewSheet.Create may already have placed a title block; this clears title blocks,
            // text notes, generic annotations and detail groups so the frame instances placed next
            // are the only ones on the sheet.
            RemoveOldViewInViewSheet();

            XYZ ptInsert = new XYZ(0, 0, 0);

            InsertFamilyIntoViewSheet(symFrameCur, symTitleBar, symDrawSign, ptInsert);

            return true;
        }

        /// <summary>
        /// For each sheet in the frame list that still exists and has viewports, finds the top-left
        /// corner of the frame's inner drawing area and stacks the viewports from there. The corner
        /// is computed three ways depending on the frame type. Each sheet runs in its own
        /// transaction, so one failing sheet adds a line to m_strPromptMessage without undoing the
        /// others.
        /// </summary>
        public bool LayoutViewPort()
        {
            if (m_lstFrameData == null)
            {
                m_strPromptMessage = "No FrameData";
                return false;
            }


            // Sheets whose id no longer resolves, and sheets with an empty viewport list, are
            // skipped without any message.
            foreach (var oneFrameData in m_lstFrameData)
            {
                var idViewSheet = oneFrameData.idViewSheet;
                var viewSheet = this.m_document.GetElement(idViewSheet);

                //视口
                if (viewSheet != null)
                {
                    var lstIdViewPort = oneFrameData.listIdViewPort;
                    if (lstIdViewPort.Count > 0)
                    {

                        try
                        {
                            // Both lookups scan every family instance in the document for the role
                            // tag and host sheet id written by InsertFamilyIntoViewSheet, and they
                            // return null when the sheet was not built by this class.
                            FamilyInstance frameInst = FindFrameInstByHostAndSign(idViewSheet.IntegerValue, "FrameIn");//内框族
                            FamilyInstance titleInst = FindFrameInstByHostAndSign(idViewSheet.IntegerValue, "TitleBar");//标题栏族

                            XYZ ptBaseInsert = null;    //图纸起始点
                            double dWidthViewOutFrame = 0.0;//外框宽度
                            double dHeightViewOutFrame = 0.0;//外框高度


                            #region 计算视口起始点
                            // Every branch below sets ptBaseInsert to the top-left corner of the
                            // inner frame in sheet coordinates.
                            FrameType frameType = oneFrameData.type;
                            if (frameType == FrameType.FT_REVIT)//默认图框
                            {
                                double dOffsetX = 0.0;
                                double dOffsetY = 0.0;

                                #region 计算图框起始点
                                // The first title block owned by the sheet is taken as the frame,
                                // so a sheet without one throws below and falls into the outer
                                // catch.
                                var filterDetailLine = new FilteredElementCollector(m_document);
                                filterDetailLine.OfCategory(BuiltInCategory.OST_TitleBlocks);
                                filterDetailLine.OwnedByView(idViewSheet);
                                var frameDetailLine = filterDetailLine.FirstElement();

                                // The offsets and sizes are read from the title block's type, so
                                // the type must carry the FrameOffsetLR, FrameOffsetTB,
                                // FrameLength and FrameHeight parameters; a missing one also ends
                                // in the outer catch.
                                ElementId idFrameType = frameDetailLine.GetParameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId();
                                ptBaseInsert = (frameDetailLine.Location as LocationPoint).Point;

                                FamilySymbol frameType1 = viewSheet.Document.GetElementById(idFrameType) as FamilySymbol;

                                dOffsetX = frameType1.GetParameter("FrameOffsetLR").AsDouble();
                                dOffsetY = frameType1.GetParameter("FrameOffsetTB").AsDouble();
                                double dFrameLength = frameType1.GetParameter("FrameLength").AsDouble();
                                double dFrameHight = frameType1.GetParameter("FrameHeight").AsDouble();

                                dWidthViewOutFrame = dFrameLength - dOffsetX - dOffsetY - Assist.AssistFunc.mmToFeet(80);
                                dHeightViewOutFrame = dFrameHight - dOffsetY * 2;

                                // Moves from the title block origin right by the left inset and up
                                // to the inner top edge; for example, with FrameHeight 420 mm and
                                // FrameOffsetTB 10 mm the base sits 410 mm above the origin.
                                ptBaseInsert = ptBaseInsert + XYZ.BasisX * dOffsetX + XYZ.BasisY * (dFrameHight - dOffsetY);
                                #endregion
                            }
                            else if (frameType == FrameType.FT_SYSTEM) //系统族图框
                            {
                                // Uses the instance tagged "FrameIn" on this sheet; when none is
                                // found the method returns without touching ptBaseInsert, which
                                // stays null.
                                CalculateSystemFramePosAndSize(frameInst, titleInst,
                                    ref ptBaseInsert, ref dWidthViewOutFrame, ref dHeightViewOutFrame);
                            }
                            else //用户自定义
                            {
                                var frameManager = new MachDrawLayoutManager(this.m_document);
                                UserFrameData userData = new UserFrameData();
                                string sUserFrameData = "";

                                // Any message returned for a user-defined frame is appended to the
                                // prompt, which by itself makes LayoutViewPort return false.
                                frameManager.GetUserFrameParam(idViewSheet, ref userData, ref sUserFrameData);
                                if ("" != sUserFrameData)
                                {
                                    m_strPromptMessage += sUserFrameData;
                                }

                                XYZ ptInsert = userData.ptInsert;
                                dWidthViewOutFrame = userData.dLength;
                                dHeightViewOutFrame = userData.dWidth;
                                double dOffsetX = userData.dOffsetLR;
                                double dOffsetY = userData.dOffsetTB;

                                // Same corner as the other branches: up by the frame height less
                                // the top inset and right by the left inset from the user frame's
                                // insert point.
                                ptBaseInsert = ptInsert + XYZ.BasisY * (dHeightViewOutFrame - dOffsetY) + XYZ.BasisX * dOffsetX;
                            }
                            #endregion

                            Transaction layoutViewFrame = new Transaction(this.m_document, "LayoutViewPort");
                            try
                            {
                                layoutViewFrame.Start();
                                // All viewport moves for one sheet commit or roll back together.
                                LayoutViewPortByFrame(lstIdViewPort, ptBaseInsert);
                                layoutViewFrame.Commit();
                            }
                            catch
                            {
                                // After the rollback the sheet's number and name are added to the
                                // prompt so the user can tell which sheet failed.
                                layoutViewFrame.RollBack();
                                var viewSheetTemp = this.m_document.GetElement(idViewSheet) as ViewSheet;
                                string strViewSheetTemp = viewSheetTemp.SheetNumber + "_" + viewSheetTemp.Name;
                                m_strPromptMessage += (strViewSheetTemp + ":"  + " view布置失败." + "\n");
                            }
                        }
                        catch
                        {
                            // This catch covers failures while finding the frame, before the sheet
                            // can be named, so the message carries no sheet name.
                            m_strPromptMessage += (":" + " view布置失败." + "\n");
                        }
                    }
                }
            }

            // Success means no message at all, including messages for user-defined frames and any
            // text left from earlier calls.
            if ("" != m_strPromptMessage)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Puts viewports into two columns by view name, front, top and bottom views on the left
        /// and left or right side views on the right, then stacks each column downward from basePt.
        /// Columns are 20 mm apart and centred on their widest viewport, and rows are 15 mm apart.
        /// Views whose names match neither group are left where they are. Must run inside an open
        /// transaction, because SetBoxCenter changes the model.
        /// </summary>
        private void LayoutViewPortByFrame(List<ElementId> lstViewPortId, XYZ basePt)
        {
            //视口分左右
            Dictionary<int, List<Viewport>> dictViewPort = new Dictionary<int, List<Viewport>>();
            dictViewPort.Add(0, new List<Viewport>());//左(主视图)
            dictViewPort.Add(1, new List<Viewport>());//右(侧视图)

            foreach (var idVp in lstViewPortId)
            {
                // Each id is expected to be a Viewport whose view exists; any other element ends
                // in an exception that the caller's catch turns into a prompt.
                var viewPort = m_document.GetElement(idVp) as Viewport;

                var viewTemp = m_document.GetElement(viewPort.ViewId) as View;
                // The first matching group wins, so a view name holding both a left-column and a
                // right-column keyword goes to the left column.
                if (viewTemp.Name.Contains("主视图") || viewTemp.Name.Contains("俯视图") || viewTemp.Name.Contains("仰视图"))
                {
                    dictViewPort[0].Add(viewPort);
                }
                else if (viewTemp.Name.Contains("左视图") || viewTemp.Name.Contains("右视图"))
                {
                    dictViewPort[1].Add(viewPort);
                }
            }

            // Running x offset of the next column, set after each non-empty column to that
            // column's gap plus width; an empty left column lets the right column start at the
            // left edge.
            double nMaxHeightLR_LastLR = 0;
            foreach (var item in dictViewPort)
            {
                if (item.Value.Count>=1)
                { 
                    double dWidthLR = CalculateMaxWidthLR(item.Value);
                    double dOffsetX = Assist.AssistFunc.mmToFeet(20);//左右边距
                    double dOffsetY = Assist.AssistFunc.mmToFeet(15);//上下边距

                    // Column centre x: for a left column 200 mm wide the centre is 20 + 100 = 120
                    // mm right of basePt; a 100 mm wide right column then centres at 220 + 20 + 50
                    // = 290 mm.
                    XYZ ptBaseViewPort = XYZ.BasisX.Multiply(dOffsetX + dWidthLR / 2)
                        + XYZ.BasisX.Multiply(nMaxHeightLR_LastLR);
                    double nLenY = 0;
                    foreach (var viewPort in item.Value)
                    {
                        double nHeightViewPort = CalculateViewPortHeight(viewPort);
                        // Each viewport centre sits below the previous ones: with heights 80 and
                        // 60 mm, the first centre is 15 + 40 = 55 mm below basePt and the second
                        // is 95 + 15 + 30 = 140 mm below.
                        var ptViewPort = -XYZ.BasisY.Multiply(dOffsetY + nHeightViewPort / 2) - XYZ.BasisY.Multiply(nLenY);
                        var viewPort_pos = basePt + ptBaseViewPort + ptViewPort;
                        viewPort.SetBoxCenter(viewPort_pos);
                        // Adds the gap and this viewport's height so the next viewport starts 15
                        // mm under this one's bottom edge.
                        nLenY += dOffsetY + nHeightViewPort;
                    }
                    nMaxHeightLR_LastLR = dOffsetX + dWidthLR;
                }
            }

        }

        /// <summary>
        /// Returns the largest outline width in the list, or 0 for an empty list; the caller only
        /// calls it for non-empty columns.
        /// </summary>
        private double CalculateMaxWidthLR(List<Viewport> lstViewPort)
        {
            double nMaxWidth = 0;
            foreach (var item in lstViewPort)
            {
                XYZ ptMin = XYZ.Zero;
                XYZ ptMax = XYZ.Zero;

                CalculateViewPortMinAndMax(item, ref ptMin, ref ptMax);
                double ntempWidth = ptMax.X - ptMin.X;
                if (ntempWidth > nMaxWidth)
                {
                    nMaxWidth = ntempWidth;
                }
            }
            return nMaxWidth;
        }

        /// <summary>
        /// Reads the viewport's box outline on the sheet, which includes its label and is given in
        /// sheet coordinates.
        /// </summary>
        void CalculateViewPortMinAndMax(Viewport viewPort, ref XYZ ptMin, ref XYZ ptMax)
        {
            //视口外框
            Outline boxOutline = viewPort.GetBoxOutline();
            ptMax = boxOutline.MaximumPoint;
            ptMin = boxOutline.MinimumPoint;
        }

        //返回视口外框宽度
        double CalculateViewPortWidth(Viewport viewPort)
        {
            XYZ ptMin = XYZ.Zero;
            XYZ ptMax = XYZ.Zero;

            CalculateViewPortMinAndMax(viewPort, ref ptMin, ref ptMax);

            return ptMax.X - ptMin.X;
        }

        /// <summary>
        /// Height of the viewport outline, used both to centre the viewport vertically and to
        /// advance the stacking offset.
        /// </summary>
        double CalculateViewPortHeight(Viewport viewPort)
        {
            XYZ ptMin = XYZ.Zero;
            XYZ ptMax = XYZ.Zero;

            CalculateViewPortMinAndMax(viewPort, ref ptMin, ref ptMax);

            return ptMax.Y - ptMin.Y;
        }



        /// <summary>
        /// Builds the frame family in memory instead of via a temp file and places it on an
        /// existing sheet. Unlike CreateViewSheet it neither creates a numbered sheet nor clears
        /// the target sheet, so anything already on it stays.
        /// </summary>
        public bool CreateViewFrame()
        {

            if (m_frameTemplate == "")
            {
                return false;
            }


            // Converts the sizes to feet in place; CreateFrameAndLoad and
            // InsertFamilyIntoViewSheet expect feet from here on.
            m_frameLength = AssistFunc.mmToFeet(m_frameLength);
            m_frameWidth = AssistFunc.mmToFeet(m_frameWidth);

            m_viewFrameLength = AssistFunc.mmToFeet(m_viewFrameLength);
            m_viewFrameWidth = AssistFunc.mmToFeet(m_viewFrameWidth);

            Family frameFamilyCur = null;
            Family frameFamilyTitle = null;
            Family frameFamilySign = null;

            // Reuses a family already named after this size, otherwise creates one from the
            // template, loads it and renames it.
            if (!CreateFrameAndLoad(ref frameFamilyCur, ref frameFamilyTitle, ref frameFamilySign))
            {
                return false;
            }

            FamilySymbol symFrameCur = null;
            FamilySymbol symTitleBar = null;
            FamilySymbol symDrawSign = null;

            GetFamilySymbol(frameFamilyCur, frameFamilyTitle, frameFamilySign, ref symFrameCur, ref symTitleBar, ref symDrawSign);

            if (symFrameCur == null)
            {
                return false;
            }

            //再检查有没有图纸
            FamilySymbol symFrame = null;
            symFrame = symFrameCur;

            // The active view counts only when it is a sheet; a sheet given to the second
            // constructor overrides it.
            m_viewSheet = m_document.ActiveView as ViewSheet;
            if (m_pDefaultViewSheet != null)
            {
                m_viewSheet = m_pDefaultViewSheet;
            }

            if (m_viewSheet == null)
            {
                // Falls back to a new sheet without a title block, and keeps it in
                // m_pDefaultViewSheet as well.
                m_viewSheet = m_pDefaultViewSheet = CreateNullViewSheet();
            }

            if (m_viewSheet == null)
            {
                return false;
            }


            // The frame is always placed at the sheet origin; the sign and title bar positions are
            // derived from it.
            XYZ ptInsert = new XYZ(0, 0, 0);

            InsertFamilyIntoViewSheet(symFrame, symTitleBar, symDrawSign, ptInsert);

            return true;
        }

        #endregion

        #region private function



        //元素tmp保存族  
        bool SaveTargetFrameDrawing(out string sSaveFamilyFilePath)
        {
            // Writes the frame family to "%temp%\图框样式<size>.rfa" and, only if that file is not
            // already there, creates it from the frame template. The template must hold exactly
            // four curve elements in the order left, top, right and bottom; they are reshaped into
            // the outer rectangle, and four detail lines for the inner frame are drawn in the view
            // named "图框线视图". The size fields are converted to feet first, whether or not the file
            // already exists.
            string tempPath = Environment.GetEnvironmentVariable("temp");
            string sFamilyName = ("图框样式" + m_frameDrawingSize);

            sSaveFamilyFilePath = tempPath + "\\" + sFamilyName + ".rfa";

            m_frameLength = AssistFunc.mmToFeet(m_frameLength);
            m_frameWidth = AssistFunc.mmToFeet(m_frameWidth);

            m_viewFrameLength = AssistFunc.mmToFeet(m_viewFrameLength);
            m_viewFrameWidth = AssistFunc.mmToFeet(m_viewFrameWidth);

            //判断原本位置是否存在文件
            if (!File.Exists(sSaveFamilyFilePath))
            {
                var famDoc = m_document.Application.NewFamilyDocument(m_frameTemplate);
                if (famDoc == null)
                {
                    return false;
                }

                Transaction tranFamImport = new Transaction(famDoc, "建立族");
                tranFamImport.Start();
                try
                {
                    var famManager = famDoc.FamilyManager;

                    // Adds a family type named after the size; the parameter values below go to
                    // the family manager's current type.
                    var familyTypeCur = famManager.NewType(sFamilyName);

                    // The insets are stored as length parameters so LayoutViewPort and
                    // CalculateSystemFramePosAndSize can read them back from the placed type; a
                    // value is written only when this step creates the parameter.
                    var parameterLengthOff = famManager.get_Parameter("FrameOffsetLR");
                    if (parameterLengthOff == null)
                    {
                        parameterLengthOff = famManager.AddParameter("FrameOffsetLR", BuiltInParameterGroup.PG_DATA,
                            ParameterType.Length, false);
                        famManager.Set(parameterLengthOff, m_viewFrameLength);
                    }

                    var parameterWidthOff = famManager.get_Parameter("FrameOffsetTB");

                    if (parameterWidthOff == null)
                    {
                        parameterWidthOff = famManager.AddParameter("FrameOffsetTB", BuiltInParameterGroup.PG_DATA,
                            ParameterType.Length, false);
                        famManager.Set(parameterWidthOff, m_viewFrameWidth);
                    }

                    // Yes/No flag read back as orientation; it starts at 1, and
                    // InsertFamilyIntoViewSheet later sets it to 0 for portrait sheets.
                    var field = famManager.get_Parameter("横向");
                    if (field == null)
                    {
                        field = famManager.AddParameter("横向", BuiltInParameterGroup.PG_DATA,
                            ParameterType.YesNo, false);
                        famManager.Set(field, 1);
                    }

                    //获取直线
                    FilteredElementCollector collector = new FilteredElementCollector(famDoc);
                    IList<Element> lines = collector.OfClass(typeof(CurveElement)).ToElements();

                    if (lines.Count != 4)
                    {
                        tranFamImport.RollBack();
                        return false;
                    }

                    XYZ offset = null;
                    XYZ topLeftPos = new XYZ(0, m_frameWidth, 0);
                    XYZ topRightPos = new XYZ(m_frameLength, m_frameWidth, 0);
                    XYZ bottomRightPos = new XYZ(m_frameLength, 0, 0);

                    //左边线
                    LocationCurve locJoinLeft = (((DetailLine)lines[0]).Location as LocationCurve);
                    // Keeps the y of the left line's start point but forces x to 0; this point is
                    // the bottom-left corner shared by the new left and bottom edges.
                    offset = locJoinLeft.Curve.GetEndPoint(0);
                    offset = new XYZ(0, offset.Y, 0);
                    Line lineNewLeft = Line.CreateBound(offset, topLeftPos);
                    locJoinLeft.Curve = lineNewLeft;

                    //上边线
                    LocationCurve locJoinTop = (((DetailLine)lines[1]).Location as LocationCurve);
                    Line lineNewTop = Line.CreateBound(topLeftPos, topRightPos);
                    locJoinTop.Curve = lineNewTop;

                    //右边线
                    LocationCurve locJoinRight = (((DetailLine)lines[2]).Location as LocationCurve);
                    Line lineNewRight = Line.CreateBound(topRightPos, bottomRightPos);
                    locJoinRight.Curve = lineNewRight;

                    //下边线
                    LocationCurve locJoinBottom = (((DetailLine)lines[3]).Location as LocationCurve);
                    Line lineNewBottom = Line.CreateBound(offset, bottomRightPos);
                    locJoinBottom.Curve = lineNewBottom;

                    //创建矩形
                    View viewFrame = GetElementByName(typeof(View), "图框线视图", famDoc) as View;
                    if (viewFrame == null)
                    {
                        tranFamImport.RollBack();
                        return false;
                    }

                    // Inner rectangle corners are inset by m_viewFrameLength on the left and
                    // m_viewFrameWidth on the other sides; for 594 by 420 with insets 25 and 10,
                    // and the left line starting at y 0, the corners are (25,10), (25,410),
                    // (584,410) and (584,10) in millimetres.
                    XYZ ptLeftTop = offset + XYZ.BasisX * m_viewFrameLength + XYZ.BasisY * m_viewFrameWidth;
                    XYZ ptLeftBottom = topLeftPos + XYZ.BasisX * m_viewFrameLength - XYZ.BasisY * m_viewFrameWidth;
                    XYZ ptRightTop = topRightPos - XYZ.BasisX * m_viewFrameWidth - XYZ.BasisY * m_viewFrameWidth;
                    XYZ ptRightBottom = bottomRightPos - XYZ.BasisX * m_viewFrameWidth + XYZ.BasisY * m_viewFrameWidth;

                    Line dLineLeft = Line.CreateBound(ptLeftTop, ptLeftBottom);
                    Line dLineTop = Line.CreateBound(ptLeftBottom, ptRightTop);
                    Line dLineRight = Line.CreateBound(ptRightBottom, ptRightTop);
                    Line dLineBottom = Line.CreateBound(ptRightBottom, ptLeftTop);

                    // The inner frame lines are new detail curves in the frame view, while the
                    // outer edges reuse the template's own curves.
                    famDoc.FamilyCreate.NewDetailCurve(viewFrame, dLineLeft);
                    famDoc.FamilyCreate.NewDetailCurve(viewFrame, dLineTop);
                    famDoc.FamilyCreate.NewDetailCurve(viewFrame, dLineRight);
                    famDoc.FamilyCreate.NewDetailCurve(viewFrame, dLineBottom);

                    tranFamImport.Commit();
                    // SaveAs needs the transaction committed first, and the family document is
                    // then closed without saving again, so only the saved file is left.
                    famDoc.SaveAs(sSaveFamilyFilePath); //默认以族名当作产品族名
                    famDoc.Close(false);
                }
                catch
                {
                    // A failure after the template opened rolls back and returns false without
                    // saving; the opened family document is not closed on this path.
                    tranFamImport.RollBack();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the same frame family as SaveTargetFrameDrawing but leaves it open in memory for
        /// the caller, which must load it and close it; on a false return with a non-null document
        /// it stays open.
        /// </summary>
        bool CreatFrameTmpDoc(out Document docFrameTmp)
        {
            docFrameTmp = null;
            string sFamilyName = ("图框样式" + m_frameDrawingSize);
            // The template path and the size fields are used as they stand, so the caller must
            // already have converted the sizes to feet.
            docFrameTmp = m_document.Application.NewFamilyDocument(m_frameTemplate);
            if (docFrameTmp == null)
            {
                return false;
            }

            Transaction tranFamImport = new Transaction(docFrameTmp, "建立族");
            tranFamImport.Start();
            try
            {
                var famManager = docFrameTmp.FamilyManager;
                FamilyType familyTypeCur = famManager.NewType(sFamilyName);

                FamilyParameter paramterLengthOff = famManager.get_Parameter("FrameOffsetLR");
                if (paramterLengthOff == null)
                {
                    paramterLengthOff = famManager.AddParameter("FrameOffsetLR", BuiltInParameterGroup.PG_DATA, ParameterType.Length, false);
                    famManager.Set(paramterLengthOff, m_viewFrameLength);
                }

                FamilyParameter paramterWidthOff = famManager.get_Parameter("FrameOffsetTB");
                if (paramterWidthOff == null)
                {
                    paramterWidthOff = famManager.AddParameter("FrameOffsetTB", BuiltInParameterGroup.PG_DATA, ParameterType.Length, false);
                    famManager.Set(paramterWidthOff, m_viewFrameWidth);
                }

                var field = famManager.get_Parameter("横向");
                if (field == null)
                {
                    field = famManager.AddParameter("横向", BuiltInParameterGroup.PG_DATA, ParameterType.YesNo, false);
                    famManager.Set(field, 1);
                }

                //获取直线
                FilteredElementCollector collector = new FilteredElementCollector(docFrameTmp);
                IList<Element> lines = collector.OfClass(typeof(CurveElement)).ToElements();

                // Same four-curve requirement as SaveTargetFrameDrawing.
                if (lines.Count != 4)
                {
                    tranFamImport.RollBack();
                    return false;
                }

                var offset = XYZ.Zero;
                XYZ topLeftPos = new XYZ(0, m_frameWidth, 0);
                XYZ topRightPos = new XYZ(m_frameLength, m_frameWidth, 0);
                XYZ bottomRightPos = new XYZ(m_frameLength, 0, 0);

                //左边线
                LocationCurve locJoinLeft = (lines[0] as DetailLine).Location as LocationCurve;
                offset = locJoinLeft.Curve.GetEndPoint(0);
                offset = new XYZ(0, offset.Y, 0);
                Line lineNewLeft = Line.CreateBound(offset, topLeftPos);
                locJoinLeft.Curve = lineNewLeft;

                //上边线
                LocationCurve locJoinTop = (lines[1] as DetailLine).Location as LocationCurve;
                Line lineNewTop = Line.CreateBound(topLeftPos, topRightPos);
                locJoinTop.Curve = lineNewTop;

                //右边线
                LocationCurve locJoinRight = (lines[2] as DetailLine).Location as LocationCurve;
                Line lineNewRight = Line.CreateBound(topRightPos, bottomRightPos);
                locJoinRight.Curve = lineNewRight;

                //下边线
                LocationCurve locJoinBottom = (lines[3] as DetailLine).Location as LocationCurve;
                Line lineNewBottom = Line.CreateBound(offset, bottomRightPos);
                locJoinBottom.Curve = lineNewBottom;

                //创建矩形
                View viewFrame = GetElementByName(typeof(View), "图框线视图", docFrameTmp) as View;
                if (viewFrame == null)
                {
                    tranFamImport.RollBack();
                    return false;
                }
                XYZ ptLeftTop = offset + XYZ.BasisX * m_viewFrameLength + XYZ.BasisY * m_viewFrameWidth;
                XYZ ptLeftBottom = topLeftPos + XYZ.BasisX * m_viewFrameLength - XYZ.BasisY * m_viewFrameWidth;
                XYZ ptRightTop = topRightPos - XYZ.BasisX * m_viewFrameWidth - XYZ.BasisY * m_viewFrameWidth;
                XYZ ptRightBottom = bottomRightPos - XYZ.BasisX * m_viewFrameWidth + XYZ.BasisY * m_viewFrameWidth;

                Line dLineLeft = Line.CreateBound(ptLeftTop, ptLeftBottom);
                Line dLineTop = Line.CreateBound(ptLeftBottom, ptRightTop);
                Line dLineRight = Line.CreateBound(ptRightBottom, ptRightTop);
                Line dLineBottom = Line.CreateBound(ptRightBottom, ptLeftTop);

                docFrameTmp.FamilyCreate.NewDetailCurve(viewFrame, dLineLeft);
                docFrameTmp.FamilyCreate.NewDetailCurve(viewFrame, dLineTop);
                docFrameTmp.FamilyCreate.NewDetailCurve(viewFrame, dLineRight);
                docFrameTmp.FamilyCreate.NewDetailCurve(viewFrame, dLineBottom);

                // Regenerates inside the transaction so the reshaped and new curves are up to date
                // before the family is loaded into the project.
                docFrameTmp.Regenerate();//刷新文档
                tranFamImport.Commit();
            }
            catch
            {
                tranFamImport.RollBack();
                return false;
            }
            return true;

        }

        /// <summary>
        /// 从当前文件加载族文件
        /// </summary>
        /// <param name="frameFamilyFileCreat"></param>
        /// <param name="frameFamilyCur"></param>
        /// <param name="frameFamilyTiTle"></param>
        /// <param name="frameFamilySign"></param>
        /// <returns></returns>
        bool LoadFamilyAndType(string frameFamilyFileCreat, ref Family frameFamilyCur,
            ref Family frameFamilyTiTle, ref Family frameFamilySign)
        {
            // Scans all families in the document once and reuses those whose names match the
            // frame, sign or title family, then loads only the missing ones in one transaction.
            // The else-if order means a family named after the frame size is never taken as sign
            // or title, and an empty or null sign or title name never matches.
            string sFamilyNameNonSuffix = "图框样式" + m_frameDrawingSize;

            var frameCollector = new FilteredElementCollector(m_document);
            frameCollector.OfClass(typeof(Family));
            if (frameCollector != null)
            {
                //按族名区分图框族、标注族与标题栏族
                foreach (Element item in frameCollector.ToElements())
                {
                    var family = item as Family;
                    if (family.Name == sFamilyNameNonSuffix)
                    {
                        frameFamilyCur = item as Family;
                    }
                    else if (m_frameSignName != null && m_frameSignName != "" && family.Name == m_frameSignName)
                    {
                        frameFamilySign = item as Family;
                    }
                    else if (m_frameTitleName != null && m_frameTitleName != "" && family.Name == m_frameTitleName)
                    {
                        frameFamilyTiTle = item as Family;
                    }
                }
            }

            //加载族文件-------------------
            Transaction LoadFrameFamily = new Transaction(m_document, "LoadFrameFamily");
            try
            {
                LoadFrameFamily.Start();

                if (frameFamilyCur == null)
                {
                    //加载到文档
                    m_document.LoadFamily(frameFamilyFileCreat, out frameFamilyCur);
                }

                // A title or sign template that is missing on disk is skipped silently and leaves
                // its family null, which later means that part is simply not placed.
                if (frameFamilyTiTle == null && m_frameTitleName != "" && File.Exists(m_titleBarTemplate))
                {
                    m_document.LoadFamily(m_titleBarTemplate, out frameFamilyTiTle);
                }

                if (frameFamilySign == null && m_frameSignName != "" && File.Exists(m_drawSignTemplate))
                {
                    m_document.LoadFamily(m_drawSignTemplate, out frameFamilySign);
                }
                LoadFrameFamily.Commit();
            }
            catch
            {
                // A failing load rolls back every load in this transaction, including the frame
                // family.
                LoadFrameFamily.RollBack();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same reuse-then-load logic as LoadFamilyAndType, except a missing frame family is built
        /// in memory by CreatFrameTmpDoc, loaded directly from that open document and then renamed
        /// to the size-based name.
        /// </summary>
        bool CreateFrameAndLoad(ref Family frameFamilyCur,
        ref Family frameFamilyTiTle,  ref Family frameFamilySign)
        {
            string sFamilyNameNonSuffix = "图框样式" + m_frameDrawingSize;

            var frameCollector = new FilteredElementCollector(m_document);
            frameCollector.OfClass(typeof(Family));
            if (frameCollector != null)
            {
                //按族名区分图框族、标注族与标题栏族
                foreach (Element item in frameCollector.ToElements())
                {
                    var family = item as Family;
                    if (family.Name == sFamilyNameNonSuffix)
                    {
                        frameFamilyCur = item as Family;
                    }
                    else if (m_frameSignName != null && m_frameSignName != "" && family.Name == m_frameSignName)
                    {
                        frameFamilySign = item as Family;
                    }
                    else if (m_frameTitleName != null && m_frameTitleName != "" && family.Name == m_frameTitleName)
                    {
                        frameFamilyTiTle = item as Family;
                    }
                }
            }

            //加载族文件---------
            if (frameFamilyCur == null)
            {
                Document docCreat = null;
                if (!CreatFrameTmpDoc(out docCreat))
                {
                    return false;
                }
                if (!docCreat.IsReadOnly)
                {
                    // Loads the in-memory family into the project through the MyFamilyLoader
                    // options and then closes the temporary family document without saving.
                    frameFamilyCur = docCreat.LoadFamily(m_document, new MyFamilyLoader());
                    docCreat.Close(false);
                    docCreat.Dispose();
                }

                // Renaming to "图框样式<size>" lets later calls find and reuse this family instead of
                // building it again.
                Transaction tranRename = new Transaction(m_document, "创建族");
                try
                {
                    tranRename.Start();
                    frameFamilyCur.Name = sFamilyNameNonSuffix;
                    tranRename.Commit();
                }
                catch (System.Exception)
                {
                    tranRename.RollBack();
                    return false;
                }
            }

            // 导入族类型
            Transaction tranLoadFrameFamily = new Transaction(m_document, "LoadFrameFamily");
            try
            {
                tranLoadFrameFamily.Start();
                if (frameFamilyTiTle == null && m_frameTitleName != "" && File.Exists(m_titleBarTemplate))
                {
                    m_document.LoadFamily(m_titleBarTemplate, out frameFamilyTiTle);
                }

                if (frameFamilySign == null && m_frameSignName != "" && File.Exists(m_drawSignTemplate))
                {
                    m_document.LoadFamily(m_drawSignTemplate, out frameFamilySign);
                }
                tranLoadFrameFamily.Commit();
            }
            catch
            {
                tranLoadFrameFamily.RollBack();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks the first type of each family given; a null family or a family without types
        /// leaves the matching ref argument as it was, which callers pass in as null.
        /// </summary>
        void GetFamilySymbol(Family frameFamily,
            Family frameFamilyTitle, Family frameFamilySign, ref FamilySymbol symFrameCur,
            ref FamilySymbol symTitleBar, ref FamilySymbol symDrawSign)
        {
            if (frameFamily != null)
            {
                var frameFamilySymList = frameFamily.GetSymbols();
                if (frameFamilySymList.Count > 0)
                {
                    symFrameCur = frameFamilySymList[0];
                }
            }
            if (frameFamilyTitle != null)
            {
                var frameFamilySymList = frameFamilyTitle.GetSymbols();
                if (frameFamilySymList.Count > 0)
                {
                    symTitleBar = frameFamilySymList[0];
                }
            }
            if (frameFamilySign != null)
            {
                var frameFamilySymList = frameFamilySign.GetSymbols();
                if (frameFamilySymList.Count > 0)
                {
                    symDrawSign = frameFamilySymList[0];
                }
            }
        }

        /// <summary>
        /// Creates the sheet with the frame type as its title block and writes number and name; any
        /// failure, such as a sheet number already in use, rolls back and leaves m_viewSheet null.
        /// </summary>
        void CreateViewSheet(FamilySymbol frameFamilySym)
        {
            Transaction tranCreateSheet = new Transaction(m_document, "CreateViewSheet");

            tranCreateSheet.Start();
            try
            {
                m_viewSheet = ViewSheet.Create(m_document, frameFamilySym.Id);
                m_viewSheet.GetParameter(BuiltInParameter.SHEET_NUMBER).Set(m_strViewSheetNumber);
                m_viewSheet.GetParameter(BuiltInParameter.SHEET_NAME).Set(m_strViewSheetName);
                tranCreateSheet.Commit();
            }
            catch
            {
                tranCreateSheet.RollBack();
                m_viewSheet = null;
            }
        }
        /// <summary>
        /// Collects the title blocks, text notes, generic annotations and detail groups owned by
        /// m_viewSheet and deletes them in one transaction. Groups are listed first, so when a
        /// group is deleted its members may already be gone; the IsValidObject check skips such
        /// elements. Returns false after a rollback.
        /// </summary>
        private bool RemoveOldViewInViewSheet()
        {

            FilteredElementCollector viewFilter = new FilteredElementCollector(m_document, m_viewSheet.Id);
            var familyInstancelt = viewFilter.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_TitleBlocks).ToElements();
            var textNoteList = new FilteredElementCollector(m_document, m_viewSheet.Id)
                .OfCategory(BuiltInCategory.OST_TextNotes).ToElements();
            var annotationList = new FilteredElementCollector(m_document, m_viewSheet.Id)
                .OfCategory(BuiltInCategory.OST_GenericAnnotation).ToElements();
            var groupList = new FilteredElementCollector(m_document, m_viewSheet.Id)
                .OfCategory(BuiltInCategory.OST_IOSDetailGroups).ToElements();
            var elemList = new List<Element>();
            if (groupList != null && groupList.Count > 0)
            {
                elemList.AddRange(groupList);
            }
            if (familyInstancelt != null && familyInstancelt.Count > 0)
            {
                elemList.AddRange(familyInstancelt);
            }
            if (textNoteList != null && textNoteList.Count > 0)
            {
                elemList.AddRange(textNoteList);
            }
            if (annotationList != null && annotationList.Count > 0)
            {
                elemList.AddRange(annotationList);
            }

            Transaction tranViewSheetTran = new Transaction(m_document, "RemoveOldViewInViewSheet");
            try
            {
                tranViewSheetTran.Start();
                foreach (var item in elemList)
                {
                    if (item.IsValidObject)
                    {
                        m_document.Delete(item.Id);
                    }
                }
                tranViewSheetTran.Commit();
                return true;
            }
            catch
            {
                tranViewSheetTran.RollBack();
            }
            return false;
        }

        /// <summary>
        /// Places the frame at ptInsert, the sign bar at the inner frame's top-left corner and the
        /// title bar at its bottom-right corner, tags each with its role and host sheet, turns
        /// frame and sign into portrait when needed and groups them all. Warnings raised while this
        /// transaction runs are deleted through FailuresProcessingCallback. Does nothing when
        /// m_viewSheet is null.
        /// </summary>
        private void InsertFamilyIntoViewSheet(FamilySymbol frameCurSym,
            FamilySymbol titleSym, FamilySymbol signsSym, XYZ ptInsert)
        {
            if (m_viewSheet == null)
            {
                return;
            }

            Transaction tranAddFam = new Transaction(m_document, "InsertFamilyIntoViewSheet");
            try
            {
                tranAddFam.Start();

                //加入正常情况下提示删除的提示取消
                m_document.Application.FailuresProcessing += new EventHandler<Autodesk.Revit.DB.Events.FailuresProcessingEventArgs>(FailuresProcessingCallback);

                //族实例，元素组
                ElementSet elementSet = new ElementSet();

                //创建实例，将族添加到视图
                FamilyInstance frameCurInst = m_document.Create.NewFamilyInstance(ptInsert, frameCurSym, m_viewSheet);
                // The "FrameIn" tag and host sheet id are what FindFrameInstByHostAndSign later
                // searches for.
                AddEntityForFamilyInstance(frameCurInst, "FrameIn", frameCurSym.Family.Name);//内框族
                SaveHostViewSheetId(frameCurInst, m_viewSheet.Id.IntegerValue);
                elementSet.Insert(frameCurInst);
                

                //标题栏和图标
                FamilyInstance signInst = null;
                if (signsSym != null)
                {
                    // Sign bar at the inner top-left corner: with a 420 mm frame width and insets
                    // 25 and 10 it goes to (25, 410) mm from ptInsert.
                    XYZ ptTemp = ptInsert + XYZ.BasisX * m_viewFrameLength + XYZ.BasisY * (m_frameWidth - m_viewFrameWidth);
                    signInst = m_document.Create.NewFamilyInstance(ptTemp, signsSym, m_viewSheet);
                    AddEntityForFamilyInstance(signInst, "SignBar", signsSym.Family.Name);//标注栏族
                    SaveHostViewSheetId(signInst, m_viewSheet.Id.IntegerValue);
                    elementSet.Insert(signInst);
                }

                FamilyInstance titleInst = null;
                if (titleSym != null)
                {
                    // Title bar at the inner bottom-right corner, (584, 10) mm for 594 by 420 with
                    // a 10 mm inset; in portrait the frame width replaces the length, giving (410,
                    // 10) mm, since the title bar is not rotated.
                    XYZ ptTitleInst = ptInsert + XYZ.BasisX * (m_frameLength - m_viewFrameWidth) + XYZ.BasisY * m_viewFrameWidth;
                    if (!m_bDrawLandScape)
                    {
                        ptTitleInst = ptInsert + XYZ.BasisX * (m_frameWidth - m_viewFrameWidth) + XYZ.BasisY * m_viewFrameWidth;
                    }
                    titleInst = m_document.Create.NewFamilyInstance(ptTitleInst, titleSym, m_viewSheet);
                    // The title bar instance needs a FrameHeightNows parameter; it gets the inner
                    // frame height, 420 − 2 × 10 = 400 mm in the example, and a title family
                    // without it throws into the catch.
                    titleInst.GetParameter("FrameHeightNows").Set(m_frameWidth - m_viewFrameWidth * 2);
                    AddEntityForFamilyInstance(titleInst, "TitleBar", titleSym.Family.Name);//标题栏族
                    SaveHostViewSheetId(titleInst, m_viewSheet.Id.IntegerValue);
                    elementSet.Insert(titleInst);
                }

                // Portrait: frame and sign are rotated by −90 degrees about a vertical axis
                // through ptInsert and then moved up by the frame length. A 594 by 420 rectangle
                // at the origin first spans x 0..420 and y −594..0, and ends at x 0..420, y
                // 0..594.
                if (!m_bDrawLandScape)
                {
                    List<ElementId> lstId = new List<ElementId>();
                    lstId.Add(frameCurInst.Id);
                    if (signInst != null)
                    {
                        lstId.Add(signInst.Id);
                    }

                    Line LineViewSheet = Line.CreateBound(ptInsert, (ptInsert + XYZ.BasisZ * 10));
                    ElementTransformUtils.RotateElements(m_document, lstId, LineViewSheet, -90 * (Math.PI / 180));

                    XYZ xyzMove = ptInsert + XYZ.BasisY * m_frameLength;
                    // MoveElements takes a translation vector, so ptInsert is added to it; with
                    // the origin insert point used by both callers the shift is just the frame
                    // length upward.
                    ElementTransformUtils.MoveElements(m_document, lstId, xyzMove);
                    // The orientation flag is a type parameter, so it changes every instance of
                    // this frame type; CalculateSystemFramePosAndSize reads it back.
                    frameCurInst.Symbol.GetParameter("横向").Set(0);
                }
                else
                {
                    frameCurInst.Symbol.GetParameter("横向").Set(1);
                }

                // Groups the placed instances through the CreatHYGroup extension, which the frame
                // always makes non-empty when placement succeeds.
                if (elementSet.Size > 0)
                {
                    //创建组别
                    m_document.CreatHYGroup(elementSet);
                }
                tranAddFam.Commit();
            }
            catch
            {
                // Any placement failure shows a message and rolls back, so none of the frame, sign
                // or title bar stays on the sheet.
                BelbeTec.Show("图纸创建失败：error with 【InsertFamilyIntoViewSheet】");
                tranAddFam.RollBack();
            }
            m_document.Application.FailuresProcessing -= new EventHandler<Autodesk.Revit.DB.Events.FailuresProcessingEventArgs>(FailuresProcessingCallback);

        }

        /// <summary>
        /// 加入正常情况下提示删除的提示取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FailuresProcessingCallback(object sender, Autodesk.Revit.DB.Events.FailuresProcessingEventArgs e)
        {
            // Deletes every warning in the failure batch so the commit goes through without a
            // prompt; errors are not touched.
            e.GetFailuresAccessor().DeleteAllWarnings();
        }


        /// <summary>
        /// 计算图框坐标
        /// </summary>
        /// <param name="innerFrameInst">内框实例</param>
        /// <param name="outerFrameInst">外框实例</param>
        /// <param name="ptInsert">返回图框坐标</param>
        /// <param name="dHorzDistance">返回可视区域宽度</param>
        /// <param name="dVertDistance">返回可视区域高度</param>
        void CalculateSystemFramePosAndSize(FamilyInstance innerFrameInst, FamilyInstance outerFrameInst,
            ref XYZ ptInsert, ref double dHorzDistance, ref double dVertDistance)
        {
            // Finds the top-left corner of the inner drawing area of a frame placed by
            // InsertFamilyIntoViewSheet, together with its horizontal and vertical extent, from
            // the sheet size and inset parameters. The orientation flag on the frame type decides
            // whether width and height swap. The title bar height is fixed at 0, so it takes
            // nothing off the usable width.
            if (innerFrameInst == null)
            {
                return;
            }
            int nLandScape = innerFrameInst.Symbol.GetParameter("横向").AsInteger() == 1 ? 1 : 0;

            //外框宽度 高度
            double dFrameWidth = innerFrameInst.GetParameter(BuiltInParameter.SHEET_WIDTH).AsDouble();
            double dFrameHeight = innerFrameInst.GetParameter(BuiltInParameter.SHEET_HEIGHT).AsDouble();

            //内框偏置值
            double dOffsetLR = innerFrameInst.Symbol.GetParameter("FrameOffsetLR").AsDouble();
            double dOffsetTB = innerFrameInst.Symbol.GetParameter("FrameOffsetTB").AsDouble();

            //内框族原点
            XYZ ptInnerFrame = (innerFrameInst.Location as LocationPoint).Point;

            //标题栏高度
            double dTitleBarHeight = 0;

            if (nLandScape != 0)
            {
                // Landscape: for a 594 by 420 sheet with insets 25 and 10, the corner is (25, 410)
                // mm from the frame origin, the area is 594 − 25 − 10 = 559 mm wide and 420 − 20 =
                // 400 mm tall.
                ptInsert = ptInnerFrame + XYZ.BasisX * dOffsetLR + XYZ.BasisY * (dFrameHeight - dOffsetTB);
                dHorzDistance = dFrameWidth - dOffsetLR - dOffsetTB - dTitleBarHeight;
                dVertDistance = dFrameHeight - dOffsetTB * 2;
            }
            else
            {
                // Portrait: the frame was rotated, so the corner moves right by the top-bottom
                // inset and down by the left inset, and the two extents swap.
                ptInsert = ptInnerFrame + XYZ.BasisX * dOffsetTB - XYZ.BasisY * dOffsetLR;
                dHorzDistance = dFrameHeight - dOffsetTB * 2;
                dVertDistance = dFrameWidth - dOffsetLR - dOffsetTB - dTitleBarHeight;
            }
        }


        /// <summary>
        /// 按类型和名称查找元素
        /// </summary>
        /// <param name="type">类型类别</param>
        /// <param name="sName">元素名</param>
        /// <param name="docSource">文档</param>
        /// <returns>第一个匹配的元素</returns>
        private Element GetElementByName(Type type, string sName, Document docSource)
        {
            // Returns the first element of the given class whose name equals sName exactly,
            // comparing case by case, or null when none matches.
            FilteredElementCollector colView = new FilteredElementCollector(docSource);
            ElementClassFilter classFilter = new ElementClassFilter(type);

            colView.WherePasses(classFilter);
            List<Element> elevationViews = colView.Where(x => x.Name.Equals(sName)).ToList<Element>();

            if (elevationViews.Count > 0)
            {
                return elevationViews.First();
            }
            return null;
        }


        /// <summary>
        /// Stores the role string and family name on the element in the schema with this fixed
        /// GUID, building and registering the schema on first use. Setting it again replaces the
        /// element's earlier entity of this schema; an empty role or null element is ignored. Must
        /// run inside a transaction, as InsertFamilyIntoViewSheet does.
        /// </summary>
        void AddEntityForFamilyInstance(Element elem, string strSign, string strFamilyName)
        {
            if (elem == null || strSign == "")
            {
                return;
            }

            //用guid唯一区分
            Guid guidSign = new Guid("9BCCA071-D04B-45b3-B259-EE52BE2F3ED5");

            // Lookup finds a schema registered earlier in this session or saved in a document, so
            // both writer and reader must use the same GUID and field names.
            Schema schemaHost = Schema.Lookup(guidSign);
            if (schemaHost == null)
            {
                SchemaBuilder sbForHost = new SchemaBuilder(guidSign);
                sbForHost.SetSchemaName("FrameSign");

                sbForHost.AddSimpleField("strSign", typeof(string));
                sbForHost.AddSimpleField("FrameName", typeof(string));
                schemaHost = sbForHost.Finish();
            }

            Entity entityHost = new Entity(schemaHost);
            Field fieldSign = schemaHost.GetField("strSign");
            entityHost.Set<string>(fieldSign, strSign);

            Field fieldFrameName = schemaHost.GetField("FrameName");
            entityHost.Set<string>(fieldFrameName, strFamilyName);

            elem.SetEntity(entityHost);
        }

        /// <summary>
        /// Stores the host sheet's integer id in a second schema so FindFrameInstByHostAndSign can
        /// match a frame to its sheet without relying on the element's owner view.
        /// </summary>
        void SaveHostViewSheetId(Element elem, int nId)
        {
            if (elem == null)
            {
                return;
            }
            Guid guidHostId = new Guid("2CC9B747-047B-4485-8A29-A6F36F1DA273");

            Schema schemaHostId = Schema.Lookup(guidHostId);
            if (schemaHostId == null)
            {
                SchemaBuilder sbForHost = new SchemaBuilder(guidHostId);
                sbForHost.SetSchemaName("HostSheetRefId");
                sbForHost.AddSimpleField("HostSheetRefId", typeof(int));
                schemaHostId = sbForHost.Finish();
            }

            Entity entityHost = new Entity(schemaHostId);
            Field fieldHostSheetId = schemaHostId.GetField("HostSheetRefId");
            entityHost.Set<int>(fieldHostSheetId, nId);

            elem.SetEntity(entityHost);
        }

        /// <summary>
        /// Reads back the role string and family name written by AddEntityForFamilyInstance; when
        /// the schema is not registered or the element has no such entity, both ref arguments keep
        /// the values the caller passed in.
        /// </summary>
        public static void GetBodySign(Element elem, ref string strSign, ref string strFamilyName)
        {
            if (elem == null)
            {
                return;
            }

            Guid id = new Guid("9BCCA071-D04B-45b3-B259-EE52BE2F3ED5");

            Schema schemaHost = Schema.Lookup(id);
            if (schemaHost == null)
            {
                return;
            }

            Entity e = elem.GetEntity(schemaHost);
            if (e == null)
            {
                return;
            }

            if (e.Schema == null)
            {
                return;
            }

            //获取标注
            Field fieldValue = schemaHost.GetField("strSign");
            strSign = e.Get<string>(fieldValue);
            //获取族名字
            Field fieldFamilyName = schemaHost.GetField("FrameName");
            strFamilyName = e.Get<string>(fieldFamilyName);
        }

        /// <summary>
        /// Reads back the sheet id written by SaveHostViewSheetId, returning −1 when the element,
        /// the schema or its entity is missing, so an untagged element never matches a real sheet
        /// id.
        /// </summary>
        public static int GetBodyHost(Element elem)
        {
            int nHostID = -1;
            if (elem == null)
            {
                return nHostID;
            }

            Guid id = new Guid("2CC9B747-047B-4485-8A29-A6F36F1DA273");

            Schema schemaHost = Schema.Lookup(id);
            if (schemaHost == null)
            {
                return nHostID;
            }

            Entity e = elem.GetEntity(schemaHost);
            if (e == null)
            {
                return nHostID;
            }
            if (e.Schema == null)
            {
                return nHostID;
            }

            Field fieldHostId = schemaHost.GetField("HostSheetRefId");
            nHostID = e.Get<int>(fieldHostId);
            return nHostID;
        }

        /// <summary>
        /// 查找图纸族实例框
        /// </summary>
        /// <param name="nViewSheetId">图纸ID</param>
        /// <param name="sName">族实例名称</param>
        /// <returns></returns>
        FamilyInstance FindFrameInstByHostAndSign(int nViewSheetId, string sName)
        {
            // Linear scan over every family instance in the document; the first one tagged with
            // sName and the given sheet id is returned, or null when none is.
            var fieldTypeCol = new FilteredElementCollector(m_document);

            foreach (var oneFieldType in fieldTypeCol.OfClass(typeof(FamilyInstance)).ToElements())
            {
                FamilyInstance inst = oneFieldType as FamilyInstance;

                string strSign = "";
                string strFamilyName = "";
                GetBodySign(inst, ref strSign, ref strFamilyName);
                if (strSign == sName && GetBodyHost(inst) == nViewSheetId)
                {
                    return inst;
                }
            }
            return null;
        }

        #endregion

        #region static function
        /// <summary>
        /// Returns every sheet in the document, in collector order; an empty document gives an
        /// empty list.
        /// </summary>
        public static List<ViewSheet> GetTolSheet(Document doc)
        {
            List<ViewSheet> lstViewSheet = new List<ViewSheet>();

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            foreach (var item in collector.OfClass(typeof(ViewSheet)).ToElements())
            {
                ViewSheet viewSheet = item as ViewSheet;
                if (viewSheet != null)
                {
                    lstViewSheet.Add(viewSheet);
                }
            }
            return lstViewSheet;
        }

        #endregion

        #region other function

        /// <summary>
        /// Deletes every viewport on the sheet in one transaction and rolls all of them back if any
        /// deletion fails; a null sheet or a sheet without viewports does nothing.
        /// </summary>
        void RemoveViewPort_Tran(ViewSheet viewSheet)
        {
            if (viewSheet == null)
            {
                return;
            }

            var viewPortCollector = viewSheet.GetAllViewports();
            var viewPortIterator = viewPortCollector.GetEnumerator();
            //判断替换视图内是否有视口
            if (viewPortCollector.Count <= 0)
            {
                return;
            }
            Transaction tran = new Transaction(m_document, "RemoveOldViewPort");
            try
            {
                tran.Start();
                while (viewPortIterator.MoveNext())
                {
                    ElementId id = viewPortIterator.Current;
                    Viewport viewPortInCurSheet = m_document.GetElement(id) as Viewport;
                    viewSheet.DeleteViewport(viewPortInCurSheet);
                }
                tran.Commit();
            }
            catch
            {
                tran.RollBack();
            }
        }

        /// <summary>
        /// Creates a sheet without a title block by passing an invalid type id; returns null when
        /// creation fails.
        /// </summary>
        ViewSheet CreateNullViewSheet()
        {
            ViewSheet newViewSheet = null;
            Transaction tranSheet = new Transaction(m_document, "CreateNullViewSheet");
            try
            {
                tranSheet.Start();
                newViewSheet = ViewSheet.Create(m_document, new ElementId(BuiltInCategory.INVALID));
                tranSheet.Commit();
            }
            catch
            {
                tranSheet.RollBack();
            }
            return newViewSheet;
        }
        #endregion

    }

}
