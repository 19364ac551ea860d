/*
 * Places and manages opening annotations in the active Revit view: leader tags and generic
 * annotation symbols for single openings, and a numbered table for a list of openings. The
 * constructor fills dimList with the document's existing IndependentTags. Tags created during
 * numbering are added to dimList together with the element they mark, so later runs can find and
 * delete them by tag text or by tagged element. Family symbols are looked up by name and loaded
 * from the product family folder when missing. Each editing step runs in its own transaction, so
 * the public methods must be called while no transaction is open on the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Assist;

using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.Controls;

using SeltaZo.OpeningEX;
using SeltaZo.DataEnum;

namespace SeltaZo.OpeningDim
{
    public class OpeningDim
    {

        /// <summary>
        /// Maps each known tag to the element it was placed for. Entries gathered from the document
        /// at construction have a null value. Only tags made by CreateInstanceOfSymbol carry their
        /// element, which DeleteDimTag uses to clear that element's mark.
        /// </summary>
        private Dictionary<IndependentTag, Element> dimList;
        private Document doc;

        public OpeningDim(Document doc)
        {
            this.doc = doc;
            // dimList is always null at this point, so every new instance scans the document once.
            if (null == dimList)
            {
                dimList = new Dictionary<IndependentTag, Element>();
                GetAllDim();
            }
        }
        /// <summary>
        /// 获得所有标多
        /// </summary>
        private void GetAllDim()
        {
            foreach (var elem in HYElementFilter.GetElementByClass(typeof(IndependentTag), doc))
            {
                var IndTag = elem as IndependentTag;
                if (null == IndTag)
                {
                    continue;
                }
                // Tags with no local tagged element are left out, so DeleteDimElement can compare
                // TaggedLocalElementId on every entry.
                if (IndTag.TaggedLocalElementId == null)
                {
                    continue;
                }
                // The value is null because the tagged element is not resolved here, so
                // DeleteDimTag deletes such a tag without clearing any element's mark.
                dimList.Add(IndTag, null );
            }
        }

        /// <summary>
        /// 删除标注
        /// </summary>
        /// <param name="elemId"></param>
        private void DeleteDimElement(ElementId elemId)
        {
            foreach (var item in dimList)
            {
                var tag = item.Key;
                var elems = item.Value;
                if (tag.TaggedLocalElementId == elemId)
                {
                    // doc.Delete needs an open transaction, which the caller
                    // (InsertNumberParameter) supplies.
                    doc.Delete(tag.Id);
                    dimList.Remove(tag);
                    // Only the first tag on the element is removed. The break is required because
                    // removing from dimList while enumerating it would make the next iteration
                    // throw.
                    break;
                }
            }
        }

        /// <summary>
        /// 删除原校审的标注
        /// </summary>
        /// <param name="OpeningMark"></param>
        private void DeleteDimTag(string OpeningMark)
        {
            foreach (var item in dimList)
            {
                var tag = item.Key;
                var elem = item.Value;
                // Matches on the displayed tag text, so an existing tag that shows the mark about
                // to be reused is removed before that mark is assigned again.
                if (tag.TagText == OpeningMark)
                {
                    doc.Delete(tag.Id);
                    // When the tag was made by CreateInstanceOfSymbol its element is known, and
                    // the old mark is cleared on it: through BeamOpeningXData for an Opening,
                    // through the marking parameter for other elements.
                    if (elem != null)
                    {
                        if (elem is Opening)
                        {
                            BeamOpeningXData OpeningData = new BeamOpeningXData();
                            OpeningData.ReadOpeningXData(elem);
                            OpeningData.m_strMark = "";
                            OpeningData.WriteOpeningXData(elem);
                        }
                        else
                        {
                            elem.GetParameter(HYStr.ParameterName_Marking).Set("");
                        }
                    }
                    dimList.Remove(tag);
                    // As in DeleteDimElement, only the first match is handled, and the loop must
                    // stop after dimList.Remove.
                    break;
                }
            }
        }


        /// <summary>
        /// 开洞标注
        /// </summary>
        /// <param name="ptPos">标注位置点</param>
        /// <param name="ptDim">标注点</param>
        /// <param name="isContainCircle">是否显示引头</param>
        /// <param name="elem">洞口图元</param>
        /// <returns></returns>
        public IndependentTag CreateDim(XYZ ptPos, XYZ ptDim, bool isContainCircle, Element elem)
        {
            // The hide flag, the side of the leader and isContainCircle together pick one of eight
            // tag families. The symbol is loaded in its own transaction before the tag transaction
            // starts, because the two cannot overlap.
            bool isHide = IsHideTag(elem);
            string strFamilyName = GetOpeningTagFamilyName(elem, ptPos, ptDim, isContainCircle, isHide);

            FamilySymbol familySymbol = GetOpeningDimSymbol(strFamilyName);
            if (null == familySymbol)
            {
                return null;
            }

            // ptDim becomes the tag head and ptPos the free leader end.
            IndependentTag tag = CreateDimTag(familySymbol, elem, ptPos, ptDim);
            if (null != tag)
            {
                return tag;
            }

            return null;
        }

        public AnnotationSymbol CreateOpeningDim(XYZ ptPos, XYZ ptDim, bool isContainCircle, Element elem)
        {
            // Loading, placing and mirroring share one transaction, so a missing symbol or a
            // failure also rolls back any family loaded on the way.
            string strFamilyName = AnnotationFamilyName.m_stOpening_Symbol;
            Transaction trans = new Transaction(doc);
            trans.Start(StaticString.strTransactionName2);
            try
            {
                string strDirection = StaticString.FI_Dim_Axis_Dir_X;
                // The family type is chosen by vertical relation: the X-direction type by default,
                // the Y-direction type when the position point lies above the dimension point.
                if (ptPos.Y > ptDim.Y)
                {
                    strDirection = StaticString.FI_Dim_Axis_Dir_Y;
                }
                FamilySymbol familySymbol = BradaDor.GetFamilySymbol(strFamilyName, strDirection, doc, BuiltInCategory.OST_GenericAnnotation);
                if (null == familySymbol)
                {
                    // The family file extension is added to the file name, as in
                    // GetOpeningDimSymbol.
                    var fullFilename = Path.Combine(Product.FamilyLocation, RevitVersion.Version, RevitVersion.OpeningDimFolder, strFamilyName + ".rfa");
                    doc.LoadFamily(fullFilename);
                    familySymbol = BradaDor.GetFamilySymbol(strFamilyName, strDirection, doc, BuiltInCategory.OST_GenericAnnotation);
                }
                if (null == familySymbol)
                {
                    BelbeTec.Show(StaticString.ID_CAN_NOT_FIND_DIM_SYMBOL_InFindDim + strFamilyName +
                        StaticString.ID_CAN_NOT_FIND_DIM_SYMBOL_OutFindDim);
                    trans.RollBack();
                    return null;
                }
                var anSymbol = familySymbol as AnnotationSymbolType;
                var annoSymbol = RevitVersionFuncs.NewAnnotationSymbol(doc, ptPos, anSymbol, doc.ActiveView);
                // The symbol is placed at ptPos and then mirrored to face ptDim. It is mirrored
                // across the vertical plane through ptPos (spanned by Y and Z) when ptDim is to
                // the left, and across the horizontal plane (spanned by X and Z) when ptDim is
                // below. For ptPos (5,5) and ptDim (2,1) both mirrors apply.
                if (ptPos.X > ptDim.X)
                {
                    var mirrorPlane = RevitVersionFuncs.CreatePlanByOriginAndBasis(ptPos, XYZ.BasisY, XYZ.BasisZ);
                    annoSymbol = Transfer.CommonUnit.MirrorOperater.MirrorParasiticElement(doc, annoSymbol, mirrorPlane, false, false) as AnnotationSymbol;
                }

                if (ptPos.Y > ptDim.Y)
                {
                    var mirrorPlane = RevitVersionFuncs.CreatePlanByOriginAndBasis(ptPos, XYZ.BasisX, XYZ.BasisZ);
                    annoSymbol = Transfer.CommonUnit.MirrorOperater.MirrorParasiticElement(doc, annoSymbol, mirrorPlane, false, false) as AnnotationSymbol;
                }

                trans.Commit();
                return annoSymbol;

            }
            catch
            {
                // Any exception from loading, placing or mirroring ends here, and the caller only
                // sees null.
                trans.RollBack();
            }
            return null;
        }

        /// <summary>
        /// 是否隐藏标记
        /// </summary>
        /// <param name="elem">洞口图元</param>
        /// <returns></returns>
        private bool IsHideTag(Element elem)
        {
            // A missing size parameter counts as hidden. A null value is matched as an empty
            // string against ID_HIDE_TAG_SIZE_PATTERN, and a match also hides the tag.
            string strParameterName = StaticString.OBTiTle_Size;
            Parameter parameter = elem.GetParameter(strParameterName);
            if (null == parameter)
            {
                return true;
            }
            string strValue = parameter.AsString();
            string strPattern = StaticString.ID_HIDE_TAG_SIZE_PATTERN;
            if (Regex.IsMatch(strValue ?? "", strPattern))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置开洞标注数据
        /// </summary>
        /// <param name="dimType">标注类型</param>
        /// <param name="elem">洞口图元</param>
        public void SetOpeningDim(EDimItemType dimType, Element elem)
        {
            if (dimType == EDimItemType.eUnknown)
            {
                return;
            }
            // The enum value indexes the name table directly, so the order of EDimItemType must
            // line up with StrEdimItemType.m_strEdimItemType.
            string strParameterName = StrEdimItemType.m_strEdimItemType[(int)dimType];
            Parameter parameter = elem.GetParameter(strParameterName);
            if (null == parameter)
            {
                return;
            }
            string strValue = parameter.AsString();
            // The value chosen by the dimension type (for example the top level string for eTop)
            // is copied into the opening's dimension parameter. Nothing is written if either
            // parameter is missing.
            parameter = elem.GetParameter(StaticString.ParameterName_OpeningDim);
            if (null == parameter)
            {
                return;
            }
            Transaction trans = new Transaction(doc, StaticString.ID_SET_OPENING_DIM);
            try
            {
                trans.Start();
                parameter.Set(strValue);
                trans.Commit();
            }
            catch (Exception)
            {
                // A failed write is rolled back silently, leaving the parameter unchanged.
                trans.RollBack();
            }
        }

        /// <summary>
        /// 删除开洞标注
        /// </summary>
        /// <param name="dimUniqueId">标注UniqueId</param>
        public void DeleteOpeningDim(ref string dimUniqueId)
        {
            if (dimUniqueId == null || dimUniqueId == "")
            {
                return;
            }
            Element elem = doc.GetElement(dimUniqueId);
            if (null == elem)
            {
                return;
            }
            Transaction trans = new Transaction(doc, StaticString.ID_DELETE_OPENING_DIM);
            try
            {
                trans.Start();
                doc.DeleteElement(elem);
                trans.Commit();
                // The id is cleared only after a successful commit, so the caller keeps it when
                // deletion fails. The early returns also leave it untouched, including when no
                // element has that id.
                dimUniqueId = "";
            }
            catch (Exception)
            {
                trans.RollBack();
            }
        }
            
            /// <summary>
            /// 获得标多族族名
            /// </summary>
            private string GetOpeningTagFamilyName(Element elem, XYZ ptPos, XYZ ptDim, bool isContainCircle, bool IsHide)
            {
                // Picks one of eight family names from three choices. The side is Right when ptDim
                // lies to the right of ptPos and Left otherwise, so equal X counts as Left. Circle
                // or Tag follows isContainCircle, and a Hide variant is used when IsHide is set.
                // For ptPos (0,0), ptDim (3,1), no circle and hidden, the result is
                // m_stTag_Open_Right_Hide.
                string strFamilyName = "";
                if (ptDim.X > ptPos.X)
                {
                    if (isContainCircle)
                    {
                        if (IsHide)
                        {
                            strFamilyName = AnnotationFamilyName.m_stCircle_Open_Right_Hide;
                        }
                        else
                        {
                            strFamilyName = AnnotationFamilyName.m_stCircle_Open_Right;
                        }

                    }
                    else
                    {
                        if (IsHide)
                        {
                            strFamilyName = AnnotationFamilyName.m_stTag_Open_Right_Hide;
                        }
                        else
                        {
                            strFamilyName = AnnotationFamilyName.m_stTag_Open_Right;
                        }
                    }
                }
                else
                {
                    if (isContainCircle)
                    {
                        if (IsHide)
                        {
                            strFamilyName = AnnotationFamilyName.m_stCircle_Open_Left_Hide;
                        }
                        else
                        {
                            strFamilyName = AnnotationFamilyName.m_stCircle_Open_Left;
                        }
                    }
                    else
                    {
                        if (IsHide)
                        {
                            strFamilyName = AnnotationFamilyName.m_stTag_Open_Left_Hide;
                        }
                        else
                        {
                            strFamilyName = AnnotationFamilyName.m_stTag_Open_Left;
                        }
                    }
                }
                return strFamilyName;
            }


            /// <summary>
            /// 获得标多族符号
            /// </summary>
            /// <param name="strFamilyName"></param>
            /// <returns></returns>
            private FamilySymbol GetOpeningDimSymbol(string strFamilyName)
            {
                // A symbol already in the document is returned without opening a transaction.
                FamilySymbol familySymbol = BradaDor.GetFamilySymbol(strFamilyName, doc);
                if (null != familySymbol)
                {
                    return familySymbol;
                }

                // Loading needs its own transaction, so this method must not run while another
                // transaction on doc is open. Every caller here invokes it before starting its own
                // transaction.
                Transaction transLoadFamily = new Transaction(doc);
                transLoadFamily.Start(StaticString.strTransactionName2);

                //Load Family
                try
                {
                    // The family file is expected at
                    // FamilyLocation/Version/OpeningDimFolder/<name>.rfa.
                    var fullFilename = Path.Combine(Product.FamilyLocation, RevitVersion.Version, RevitVersion.OpeningDimFolder, strFamilyName + ".rfa");
                    doc.LoadFamily(fullFilename);
                    familySymbol = BradaDor.GetFamilySymbol(strFamilyName, doc);
                    
                    // The lookup result is returned even if it is still null. The message below is
                    // shown only when loading or the lookup throws.
                    transLoadFamily.Commit();

                    return familySymbol;
                }
                catch
                {
                    transLoadFamily.RollBack();
                }

                BelbeTec.Show(StaticString.ID_CAN_NOT_FIND_DIM_SYMBOL_InFindDim + strFamilyName +
                    StaticString.ID_CAN_NOT_FIND_DIM_SYMBOL_OutFindDim);
                return null;
            }



            /// <summary>
            /// 开洞标注
            /// </summary>
            /// <param name="familySymbol">标注族符号</param>
            /// <param name="elem">洞口</param>
            /// <param name="ptPos">引线端点</param>
            /// <param name="ptDim">放置点</param>
            /// <returns></returns>
            private IndependentTag CreateDimTag(FamilySymbol familySymbol, Element elem, XYZ ptPos, XYZ ptDim)
            {
                Transaction transCreateDim = new Transaction(doc);
                try
                {
                    transCreateDim.Start(StaticString.strTransactionName1);
                    UnifiedModified.ActivateFamilySymbol(familySymbol);
                    // The tag is first made horizontal at ptDim, without a leader, by category. It
                    // is then switched to the requested symbol and given a leader whose end is set
                    // free, which is what allows LeaderEnd to be moved to ptPos.
                    IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(elem),  false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, ptDim);
                    if (null != tag)
                    {
                        tag.ChangeTypeId(new ElementId(familySymbol.Id.IntegerValue));
                        tag.HasLeader = true;
                        tag.LeaderEndCondition = LeaderEndCondition.Free;
                        tag.LeaderEnd = ptPos;
                    }

                    // Commits even when NewTag returned null, in which case null is returned.
                    transCreateDim.Commit();
                    return tag;
                }
                catch
                {
                    transCreateDim.RollBack();
                }


                return null;
            }

            /// <summary>
            /// 获得开洞标注表格信息
            /// </summary>
            /// <param name="lstOpening">洞口集合</param>
            /// <param name="strDimPrefixItem">标注前缀</param>
            /// <param name="circleOpeningDimType">圆形洞口标注类型</param>
            /// <param name="rectOpeningDimType">矩形洞口标注类型</param>
            /// <param name="rowCount">洞口数量+1</param>
            /// <param name="columnCount">4</param>
            /// <returns>返回</returns>
            private List<TableTools.Designer.CellInfo> GetCellInfoInDimTable(List<Element> lstOpening, string strDimPrefixItem, EDimItemType circleOpeningDimType, EDimItemType rectOpeningDimType, ref int rowCount, ref int columnCount)
            {
                // Row 0 is the header and opening n goes in row n, so rowCount is one more than
                // the list size even when openings are skipped. A skipped opening leaves its row
                // empty. For 3 openings the table is 4 rows by 4 columns.
                rowCount = lstOpening.Count + 1;
                columnCount = 4;
                //变量初始化
                var lstCellInfo = new List<TableTools.Designer.CellInfo>();
                // Each CellInfo takes a row range, a column range, the text and the cell type.
                // Every cell here spans one row and one column.
                lstCellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 0, 0, StaticString.OBTiTle_Number, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                lstCellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 1, 1, StaticString.OBTiTle_Size, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                lstCellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 2, 2, StaticString.OBTiTle_Elevation, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                lstCellInfo.Add(new TableTools.Designer.CellInfo(0, 0, 3, 3, StaticString.OBTiTle_Instructions, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));

                string strNumber = string.Empty;    //编号
                string strOpeningSize = string.Empty;   //大小
                string strOpeningLevel = string.Empty;  //标高
                string strSpeciality = string.Empty;    //专业
                OpeningXData commonData = new OpeningXData();
                Parameter parameter = null;
                EDimItemType eDimType = EDimItemType.eUnknown;  //标注类型
                string strParameterName = string.Empty; //参数名称
                for (int i = 1; i <= lstOpening.Count; i++)
                {
                    var elem = lstOpening[i - 1];
                    if (elem == null)
                    {
                        continue;
                    }

                    strOpeningLevel = strOpeningSize = strSpeciality = string.Empty;
                    strParameterName = string.Empty;
                    eDimType = EDimItemType.eUnknown;
                    // The number uses the same format string, prefix and 1-based position as the
                    // mark InsertNumberParameter writes to the same element, so the table row and
                    // the label in the view agree.
                    strNumber = string.Format(StaticString.ID_INSERT_PRAMETERS, strDimPrefixItem, i);

                    commonData.ReadOpeningXData(elem);
                    strOpeningSize = commonData.m_strOpeningSize;

                    strSpeciality = commonData.m_strSpeciality;
                    // Profile value 0 selects the circular-opening dimension type and any other
                    // value the rectangular one. If the selected type is eUnknown, the opening
                    // gets no row.
                    if (commonData.m_eOpeningProfile == 0)
                        eDimType = circleOpeningDimType;
                    else
                        eDimType = rectOpeningDimType;

                    if (eDimType == EDimItemType.eUnknown)
                    {
                        continue;
                    }
                    int iIndex = (int)eDimType;
                    strParameterName = StrEdimItemType.m_strEdimItemType[iIndex];
                    // Beam openings keep their levels in stored opening data. The level is read
                    // only when the schema is present, and it stays empty for a type other than
                    // top, mid or bottom. Other elements read the level string from the parameter
                    // named for the dimension type, and are skipped when that parameter is
                    // missing.
                    if (elem is Opening)
                    {
                        BeamOpeningXData data = new BeamOpeningXData();
                        if (BeamOpeningXData.IsIncludeSchema(elem))
                        {
                            data.ReadOpeningXData(elem);

                            if (eDimType == EDimItemType.eTop)
                                strOpeningLevel = data.m_strTopLevel;
                            else if (eDimType == EDimItemType.eMid)
                                strOpeningLevel = data.m_strCenterLevel;
                            else if (eDimType == EDimItemType.eBottom)
                                strOpeningLevel = data.m_strBottomLevel;
                        }
                    }
                    else
                    {
                        parameter = elem.GetParameter(strParameterName);
                        if (null == parameter)
                        {
                            continue;
                        }
                        strOpeningLevel = parameter.AsString();
                        if (strOpeningLevel == null)
                            strOpeningLevel = "";
                    }

                    //标号
                    lstCellInfo.Add(new TableTools.Designer.CellInfo(i, i, 0, 0, strNumber, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                    //大小
                    lstCellInfo.Add(new TableTools.Designer.CellInfo(i, i, 1, 1, strOpeningSize, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                    //标多数据
                    lstCellInfo.Add(new TableTools.Designer.CellInfo(i, i, 2, 2, strOpeningLevel, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                    //专业
                    lstCellInfo.Add(new TableTools.Designer.CellInfo(i, i, 3, 3, strSpeciality, TableTools.Designer.CellInfo.CellInfoType.CIT_Text));
                }
                return lstCellInfo;

            }

            /// <summary>
            /// 开洞标注
            /// </summary>
            /// <param name="cmdData"></param>
            /// <param name="lstOpening"></param>
            /// <param name="strDimPrefixItem"></param>
            /// <param name="circleOpeningDimType"></param>
            /// <param name="rectOpeningDimType"></param>
            /// <returns></returns>
            public bool DimOpeningTable(ExternalCommandData cmdData, List<Element> lstOpening, string strDimPrefixItem, EDimItemType circleOpeningDimType, EDimItemType rectOpeningDimType)
            {
                int rowCount = 0;
                int columnCount = 0;
                List<TableTools.Designer.CellInfo> lstCellInfo = GetCellInfoInDimTable(lstOpening, strDimPrefixItem, circleOpeningDimType, rectOpeningDimType, ref rowCount, ref columnCount);
                // Four cells are the header alone, so fewer than five means no opening produced a
                // row. For example, two openings that both map to eUnknown give exactly 4 cells,
                // and the command stops with a message.
                if (lstCellInfo.Count < 5)
                {//小于等于4
                    BelbeTec.Show(StaticString.ID_CAN_NOT_FIND_DIM_COUNT);
                    return false;
                }
                View activeView = doc.ActiveView;
                // The first text type is a fallback. A type carrying the dedicated style name
                // replaces it when one exists.
                var textStyles = HYElementFilter.GetElementByClass(typeof(TextNoteType), doc).Cast<TextNoteType>().ToList();
                var textNoteStyle = textStyles.FirstOrDefault();
                foreach (TextNoteType item in textStyles)
                {
                    if (item.Name.CompareTo(StaticString.ID_EDIT_DIM_DELETE_TEXT_STYLE) == 0)
                    {
                        textNoteStyle = item;
                        break;
                    }

                }
                Transaction trans = new Transaction(doc, StaticString.ID_CREATE_OPENING_DIM);
                try
                {
                    trans.Start();
                    // When no type has that name, the fallback is duplicated under it, so later
                    // runs find and reuse the style instead of creating another.
                    if (textNoteStyle.Name.CompareTo(StaticString.ID_EDIT_DIM_DELETE_TEXT_STYLE) != 0)
                    {
                        //新增
                        textNoteStyle = textNoteStyle.Duplicate(StaticString.ID_EDIT_DIM_DELETE_TEXT_STYLE) as TextNoteType;
                        //设置 
                        Parameter parameter = textNoteStyle.GetParameter(BuiltInParameter.TEXT_SIZE);
                        if (null != parameter)
                        {
                            // The size is 0.01 ft for every 100 of scale. At a scale of 250 it
                            // gives 0.025 ft.
                            double fTextSize = 0.01 * (doc.ActiveView.Scale / 100.0);
                            parameter.Set(fTextSize);
                        }

                    }
                    trans.Commit();
                }
                catch
                {
                    trans.RollBack();
                }


                string strTableUniqueId = "";
                // The table and the numbering use the text type chosen above. Numbering runs only
                // when the table was drawn successfully.
                Result reresult = TableTools.TableInterface.DrawGeneralTable(cmdData, rowCount, columnCount, lstCellInfo, activeView, textNoteStyle, ref strTableUniqueId, null, null, true);
                if (Result.Succeeded != reresult)
                {
                    return false;
                }

                //放置参照平面和标注数据,标号
                InsertNumberParameter(lstOpening, strDimPrefixItem, textNoteStyle);

                return true;
            }
            /// <summary>
            /// 放置参照平面和标注数据,标号
            /// </summary>
            /// <param name="lstOpening"></param>
            /// <param name="strDimPrefixItem"></param>
            /// <param name="textNoteStyle"></param>
            private void InsertNumberParameter(List<Element> lstOpening, string strDimPrefixItem, TextNoteType textNoteStyle)
            {
                //点族类型
                FamilySymbol symbol = GetOpeningDimSymbol(AnnotationFamilyName.m_stScreenshot);
                // The tag symbol is fetched, and loaded if needed, before either transaction
                // below, because loading opens a transaction of its own.
                if (null == symbol)
                {
                    return;
                }

                Transaction transInsertNumberParamterAndRefPlane = new Transaction(doc, StaticString.ID_CREATE_ZBP_NUMBER_PARAMETER);
                try
                {
                    transInsertNumberParamterAndRefPlane.Start();

                    // Marks are numbered by list position starting at 1, matching the numbers in
                    // the table rows.
                    int iNumber = 1;

                    foreach (var elem in lstOpening)
                    {
                        string strMark = string.Format(StaticString.ID_INSERT_PRAMETERS, strDimPrefixItem, iNumber);
                        // Any tag already showing this mark is deleted first. If dimList knows the
                        // element that tag was made for, that element's mark is cleared before the
                        // current element takes the mark.
                        DeleteDimTag(strMark);
                        if (elem is Opening)
                        {
                            BeamOpeningXData data = new BeamOpeningXData();
                            data.ReadOpeningXData(elem);
                            data.m_strMark = strMark;
                            data.WriteOpeningXData(elem);
                        }
                        else
                        {
                            elem.GetParameter(HYStr.ParameterName_Marking).Set(strMark);
                        }
                        iNumber++;
                    }

                    // This transaction is committed before the labels are created, because
                    // CreateInstanceOfSymbol reads the mark back from an opening's stored data.
                    transInsertNumberParamterAndRefPlane.Commit();
                }
                catch (Exception)
                {
                    BelbeTec.Show(StaticString.ID_SET_OPENING_NUMBER_PARAMETER_ERROR);
                    // After rolling back a started transaction the method returns, so no labels
                    // are created for marks that were not saved.
                    if (transInsertNumberParamterAndRefPlane.HasStarted())
                    {
                        transInsertNumberParamterAndRefPlane.RollBack();
                        return;
                    }
                }

                // Text height in model units is the text type's size times the view scale. With a
                // size of 0.025 ft at scale 250 this is 6.25 ft, and it is used to push labels
                // clear of the host.
                double dTextSize = textNoteStyle.GetParameter(BuiltInParameter.TEXT_SIZE).AsDouble() * doc.ActiveView.Scale;



                Transaction transCreateAnnotationSymbol = new Transaction(doc);
                try
                {
                    transCreateAnnotationSymbol.Start(StaticString.strTransactionName1);
                    foreach (var elem in lstOpening)
                    {
                        // The first tag already on the element is removed before the new label is
                        // made, so repeated runs do not stack tags.
                        DeleteDimElement(elem.Id);
                        CreateInstanceOfSymbol(symbol, elem, dTextSize, textNoteStyle);
                    }
                    transCreateAnnotationSymbol.Commit();
                }
                catch
                {
                    BelbeTec.Show(StaticString.ID_SET_OPENING_NUMBER_PARAMETER_ERROR);
                    if (transCreateAnnotationSymbol.HasStarted())
                    {
                        transCreateAnnotationSymbol.RollBack();
                    }
                }
            }


            private XYZ GetOriginOfDimPoint(Element elem)
            {
                // BasisX is the fallback returned when the element is not an Opening, when the
                // boundary has another shape, or when an exception occurs.
                XYZ origin = XYZ.BasisX;
                try
                {
                    CurveArray boundes = (elem as Opening).BoundaryCurves;
                    // A single arc boundary marks a circular opening, and its center is used.
                    if (boundes.Size == 1 && boundes[0] is Arc) //圆形
                    {
                        origin = (boundes[0] as Arc).Center;
                    }
                    else if (boundes.Size == 4)
                    {
                        //寻找到此矩形最高的两条边，此矩形的四条边 可能有两种不同的高度，找到这两条边所在的正中心点作为主文字的添加点
                        Line line1 = boundes[0] as Line;
                        Line line2 = null;

                        // Scans the other edges for the first line whose start height differs from
                        // the first edge. A higher one becomes line1 and the first edge becomes
                        // line2; a lower one becomes line2. Example: edges bottom (start z 0),
                        // right side (start z 0), top (start z 2) give line1 = top and line2 =
                        // bottom, and the origin is the average of their midpoints, the
                        // rectangle's center.
                        for (int i = 1; i < boundes.Size; i++)
                        {
                            Line item = boundes[i] as Line;
                            if (item == null)
                                continue;
                            if (NorvaDor.Geometry.LessThan(line1.Origin.Z, item.Origin.Z))
                            {
                                line2 = line1;
                                line1 = item;
                                break;
                            }
                            else
                            {
                                if (NorvaDor.Geometry.LessThan(item.Origin.Z, line1.Origin.Z))
                                {
                                    line2 = item;
                                    break;
                                }
                            }
                        }
                        // If every edge starts at the same height, line2 stays null, the exception
                        // is caught and BasisX is returned.
                        XYZ line2Midpoint = (line2.GetEndPoint(0) + line2.GetEndPoint(1)) / 2;
                        XYZ line1Midpoint = (line1.GetEndPoint(0) + line1.GetEndPoint(1)) / 2;
                        origin = (line2Midpoint + line1Midpoint) / 2;
                    }
                }
                catch
                {
                }
                return origin;
            }

            /// <summary>
            /// 为标距符号创建标注信息
            /// </summary>
            /// <param name="symbol"></param>
            /// <param name="elem"></param>
            /// <param name="size"></param>
            /// <param name="textNoteType"></param>
            private void CreateInstanceOfSymbol(FamilySymbol symbol, Element elem, double size, TextNoteType textNoteType)
            {
                XYZ origin = XYZ.Zero;
                if (elem is Opening)
                {
                    //找到开洞第一条边的中心
                    origin = GetOriginOfDimPoint(elem);
                }
                else
                {
                    // Elements other than openings are labelled from their point location.
                    origin = (elem.Location as LocationPoint).Point;
                }
                TagOrientation orientation = TagOrientation.Horizontal;
                //调整 origin
                GetOrientationAndOrigin(elem, size, ref orientation, ref origin);
                // Openings get a plain text note with their stored mark instead of a tag. The note
                // is not recorded in dimList, so DeleteDimElement will not find it later.
                if (elem is Opening)
                {
                    BeamOpeningXData openData = new BeamOpeningXData();
                    openData.ReadOpeningXData(elem);
                    TextNote note = TextNote.Create(doc, doc.ActiveView.Id, origin, openData.m_strMark, textNoteType.Id);
                    return;
                }
                // Other elements get a tag switched to the supplied symbol and recorded with their
                // element, so a later DeleteDimTag can clear that element's mark. This runs inside
                // the caller's transaction.
                UnifiedModified.ActivateFamilySymbol(symbol);
                IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(elem), false, TagMode.TM_ADDBY_CATEGORY, orientation, origin);
                if (null != tag)
                {
                    tag.ChangeTypeId(new ElementId(symbol.Id.IntegerValue));
                    dimList.Add(tag, elem);
                }
            }

            /// <summary>
            /// 计算文字的位置
            /// </summary>
            /// <param name="elem"></param>
            /// <param name="origin"></param>
            private void GetOrientationAndOrigin(Element elem, double size, ref TagOrientation orientation, ref XYZ origin)
            {
                // originTrue keeps the unshifted point. The label is moved by High, which is the
                // text height plus half the host's width, to clear the host. For size 6.25 and
                // width 1, High is 6.75.
                XYZ originTrue = origin;
                if (elem is Opening)
                {
                    // The opening's host must have a curve location. g_BeamWidth is the default
                    // width used in High.
                    Curve locationCurve = ((((elem as Opening).Host).Location) as LocationCurve).Curve;
                    double BeamWidth = DbOpening.DbOpeningBase.g_BeamWidth;
                    if (elem is FamilyInstance)
                    {
                        Parameter param = (elem as FamilyInstance).Symbol.GetParameter(StaticString.p_Width);
                        if (param != null)
                        {
                            BeamWidth = param.AsDouble();
                        }
                    }
                    double High = size + 0.5 * BeamWidth;
                    if (locationCurve.GetType() == typeof(Line))
                    {
                        XYZ pStrart = locationCurve.GetHYEndPoint(0);
                        XYZ pEnd = locationCurve.GetHYEndPoint(1);
                        // A host line running more along X than along Y gives a horizontal label
                        // shifted +Y; otherwise the label is vertical and shifted -X. For a host
                        // from (0,0) to (10,2), 10 > 2, so the label moves up by High. A curved
                        // host leaves origin and orientation unchanged.
                        if (Math.Abs(pStrart.X - pEnd.X) > Math.Abs(pStrart.Y - pEnd.Y))
                        {
                            orientation = TagOrientation.Horizontal;
                            origin = originTrue + (XYZ.BasisY * High);

                        }
                        else
                        {
                            orientation = TagOrientation.Vertical;
                            origin = originTrue - (XYZ.BasisX * High);
                        }
                    }
                    // Openings never reach the wall and bounding-box branches below.
                    return;
                }

                // Wall-hosted instances follow the same rule, using the wall type's width.
                Element parentElem = (elem as FamilyInstance).Host;
                if (parentElem is Wall)
                {
                    Wall wallElem = parentElem as Wall;

                    Curve locationCurve = ((wallElem.Location) as LocationCurve).Curve;
                    double High = size + 0.5 * wallElem.WallType.Width;

                    if (locationCurve.GetType() == typeof(Line))
                    {
                        XYZ pStrart = locationCurve.GetHYEndPoint(0);
                        XYZ pEnd = locationCurve.GetHYEndPoint(1);
                        if (Math.Abs(pStrart.X - pEnd.X) > Math.Abs(pStrart.Y - pEnd.Y))
                        {
                            orientation = TagOrientation.Horizontal;
                            origin = originTrue + (XYZ.BasisY * High);
                        }
                        else
                        {
                            orientation = TagOrientation.Vertical;
                            origin = originTrue - (XYZ.BasisX * High);
                        }
                    }
                }
                else
                {
                    // For any other host, or none, half the element's Y extent in the active view
                    // replaces the host width, and the label is always horizontal and shifted +Y.
                    BoundingBoxXYZ elemBox = (elem as FamilyInstance).get_BoundingBox(doc.ActiveView);
                    double High = size + 0.5 * (elemBox.Max.Y - elemBox.Min.Y);
                    orientation = TagOrientation.Horizontal;
                    origin = originTrue + XYZ.BasisY * High;
                }
            }
    }

}
