/*
 * Finds or creates a dimension type in a Revit document for one of two purposes chosen by
 * DimensionTypeEnum. When the type has to be created, it is filled from settings in an XML file.
 * GetDimensionType scans the document's dimension types of one family and returns an existing type
 * with the wanted name at once. Otherwise it duplicates a suitable type and walks the XML
 * elements, each of which names a parameter in its strPara attribute and a value in its
 * strTypeName attribute. IsParameterCanSet decides which types may serve as the source of the
 * duplicate. Duplicating types and setting parameters change the document, so callers must have a
 * transaction open.
 */
using Autodesk.Revit.DB;
using ZalreNor.Math;
using ZalreNor.XmlUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace VelbeNex.RevitDimensionUtility
{
    public static class RevitDimensionUtiltyMethod
    {
        #region Private Field And Method

        /// <summary>
        /// FamilyNameParameter is compared with strxmlWanted to pick types of the wanted family;
        /// the two leader parameters are set on the element types that the special parameters below
        /// point to.
        /// </summary>
        private const BuiltInParameter FamilyNameParameter = (BuiltInParameter)(-1002002);

        private const BuiltInParameter LeaderTypeParameter = (BuiltInParameter)(-1006413);

        private const BuiltInParameter LeaderLengthParameter = (BuiltInParameter)(-1006414);

        /// <summary>
        /// Returns true when lstBldInPara is null, or when every listed parameter is either missing
        /// on inputType or read-only. A single listed parameter that is present and writable makes
        /// it return false.
        /// </summary>
        static bool IsParameterCanSet(DimensionType inputType, List<BuiltInParameter> lstBldInPara)
        {
            if (lstBldInPara == null)
            {
                return true;
            }
            foreach (BuiltInParameter bldInPara in lstBldInPara)
            {
                Parameter param = inputType.get_Parameter(bldInPara);
                if (param != null && !param.IsReadOnly)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Private Field And Method

        #region Public Field And Method

        /// <summary>
        /// lstBldInPara only affects which type is duplicated when no type of the wanted name
        /// exists, since it is checked for each candidate. Returns null when the document has no
        /// dimension type of the wanted family.
        /// </summary>
        public static DimensionType GetDimensionType(Document doc, DimensionTypeEnum inputEnum, List<BuiltInParameter> lstBldInPara = null)
        {
            #region 局部变量

            string strPara = "参数";
            string strTypeName = "类型名称";
            string strxmlWanted = "Dimension";
            string strDimensionTypeName = string.Empty;
            string strXmlPathOfGivenDimensionType = string.Empty;

            #endregion 局部变量

            #region 以下是对标注类型的一些赋值!

            // Any enum value other than AxisDimension gets the second name.
            if (inputEnum == DimensionTypeEnum.AxisDimension)
            {
                strDimensionTypeName = "HYYN_4.5mm_仿宋-GB2312_尺寸轴号";
            }
            else
            {
                strDimensionTypeName = "HYYN_4.5mm_仿宋-GB2312_尺寸标注";
            }

            // The same XML file path results whichever name was chosen above.
            strXmlPathOfGivenDimensionType = WelviVio.LIB.Product.DataLocation + string.Format(@"data\Dimension_全部标注样式.xml", strDimensionTypeName);

            DimensionType DimensionType_Result = null;

            #endregion 以下是对标注类型的一些赋值!

            //获取所有的ElementID
            FilteredElementCollector Collector = new FilteredElementCollector(doc);
            IList<Element> AlleTypeLst = Collector.OfClass(typeof(DimensionType)).ToElements();
            DimensionType GeneralDimensionType = null;
            // Types with no parameters are dropped before the family test.
            List<Element> AllDimensionTypes = AlleTypeLst.Where(a => a.ParametersMap != null && a.ParametersMap.Size != 0).ToList();
            List<DimensionType> lstSetableDimensionTypes = new List<DimensionType>();

            // GeneralDimensionType ends up as the last type of the wanted family in collector
            // order, and DimensionType_Result as the last one whose name matches exactly.
            foreach (Element e in AllDimensionTypes)
            {
                DimensionType dimText = e as DimensionType;
                if (dimText.get_Parameter(FamilyNameParameter) != null
                    && dimText.get_Parameter(FamilyNameParameter).AsString() == strxmlWanted)
                {
                    GeneralDimensionType = dimText;
                    if (e.Name == strDimensionTypeName)
                    {
                        DimensionType_Result = dimText;
                    }
                    if (IsParameterCanSet(dimText, lstBldInPara))
                    {
                        lstSetableDimensionTypes.Add(dimText);
                    }
                }
            }

            // An existing type is returned untouched; the XML settings are applied only to a type
            // duplicated below.
            if (DimensionType_Result != null)
            {
                return DimensionType_Result;
            }
            // Prefers the first type that passed IsParameterCanSet; otherwise duplicates
            // GeneralDimensionType, and returns null when no type of the wanted family exists.
            if (lstSetableDimensionTypes.Count > 0)
            {
                // The duplicate takes the wanted name, so a later call finds it by name and
                // returns it directly.
                DimensionType_Result = (lstSetableDimensionTypes.First() as ElementType).Duplicate(strDimensionTypeName) as DimensionType;
            }
            else
            {
                if (GeneralDimensionType == null)
                {
                    return null;
                }
                DimensionType_Result = GeneralDimensionType.Duplicate(strDimensionTypeName) as DimensionType;
            }

            // Each XML element is handled on its own, and one whose parameter name matches nothing
            // on the type is skipped. A value that Convert cannot parse throws and stops the loop,
            // leaving the duplicate partly set.
            List<XmlElement> lstXmlElement = new XmlHelper(
                 strXmlPathOfGivenDimensionType,
                 "Dimension").GetElements();
            foreach (XmlElement xe in lstXmlElement)
            {
                // GetParameters matches on the parameter's name, and only the first match is ever
                // used.
                IList<Parameter> lstParams = DimensionType_Result.GetParameters(xe.GetAttribute(strPara));
                if (lstParams.Count > 0 && lstParams.First() != null)
                {
                    // These two parameters hold the element id of another type, so the value here
                    // names that type instead of giving a plain value.
                    if (xe.GetAttribute(strPara) == "INSIDEFIXEDTEXTP" || xe.GetAttribute(strPara) == "ALTERNATE_PARAMETER_NAME")
                    {
                        #region INSIDEFIXEDTEXTP

                        // The value is read as space-separated tokens. The first token is a type
                        // name. The second is a length whose last two characters are cut off
                        // before the millimetres-to-feet conversion; for example, tokens Arrow and
                        // 5mm give 5 mm. A value with fewer than two tokens throws when the length
                        // is read.
                        string[] attributes = xe.GetAttribute(strTypeName).Split(' ');

                        // The type the parameter currently points to. It is null when the
                        // parameter points to nothing or to an element that is not a type.
                        Element elemType = doc.GetElement(lstParams.First().AsElementId()) as ElementType;

                        // When the current type already has the first token as its name, it is
                        // edited in place and assigned again.
                        if (elemType != null && elemType.Name.Equals(attributes[0]))//符合已有
                        {
                            //引线类型
                            Parameter param = elemType.get_Parameter(LeaderTypeParameter);
                            if (param != null && !param.IsReadOnly)
                            {
                                param.Set(attributes[0]);
                            }

                            //引线长度
                            param = elemType.get_Parameter(LeaderLengthParameter);
                            if (param != null && !param.IsReadOnly)
                            {
                                param.Set(UnitUtility.MMToFeet(Convert.ToDouble(attributes[1].Substring(0, attributes[1].Length - 2))));
                            }

                            //寻找类型编辑它！
                            lstParams.First().Set(elemType.Id);
                        }
                        else//找不到或不符合
                        {
                            // Otherwise the whole value text, not just the first token, is used as
                            // the name to look for across all element types.
                            FilteredElementCollector typeCollector = new FilteredElementCollector(doc);
                            ICollection<Element> lstAllElemTypes = typeCollector.OfClass(typeof(ElementType)).ToElements();

                            if (lstAllElemTypes.Contains(c => c.Name.Equals(xe.GetAttribute(strTypeName))))
                            {
                                foreach (Element elem in lstAllElemTypes)
                                {
                                    if (elem.Name.Equals(xe.GetAttribute(strTypeName)))
                                    {
                                        //引线类型
                                        Parameter param = elem.get_Parameter(LeaderTypeParameter);
                                        if (param != null && !param.IsReadOnly)
                                        {
                                            param.Set(attributes[0]);
                                        }

                                        //引线长度
                                        param = elem.get_Parameter(LeaderLengthParameter);
                                        if (param != null && !param.IsReadOnly)
                                        {
                                            param.Set(UnitUtility.MMToFeet(Convert.ToDouble(attributes[1].Substring(0, attributes[1].Length - 2))));
                                        }

                                        //寻找类型编辑它！
                                        lstParams.First().Set(elem.Id);
                                        break;
                                    }
                                }
                                continue;
                            }
                            else
                            {
                                // No type with that name exists, so a source is sought among types
                                // of one fixed family whose name contains a fixed fragment. The
                                // first such candidate with a different name is duplicated under
                                // the wanted name, edited and assigned. When there is no
                                // candidate, the parameter keeps its value.
                                foreach (Element elementType in lstAllElemTypes)
                                {
                                    if (elementType.get_Parameter(FamilyNameParameter) != null && elementType.get_Parameter(FamilyNameParameter).AsString() == "塌引符号"
                                        && elementType.Name.Contains("_折线上标高"))
                                    {
                                        if (elementType.Name == xe.GetAttribute(strTypeName))
                                        {
                                            //引线类型
                                            Parameter param = elementType.get_Parameter(LeaderTypeParameter);
                                            if (param != null && !param.IsReadOnly)
                                            {
                                                param.Set(attributes[0]);
                                            }

                                            //引线长度
                                            param = elementType.get_Parameter(LeaderLengthParameter);
                                            if (param != null && !param.IsReadOnly)
                                            {
                                                param.Set(UnitUtility.MMToFeet(Convert.ToDouble(attributes[1].Substring(0, attributes[1].Length - 2))));
                                            }

                                            //寻找类型编辑它！
                                            lstParams.First().Set(elementType.Id);
                                            break;
                                        }
                                        else
                                        {
                                            elemType = (elementType as ElementType).Duplicate(xe.GetAttribute(strTypeName));
                                            if (elemType != null)
                                            {
                                                //引线类型
                                                Parameter param = elemType.get_Parameter(LeaderTypeParameter);
                                                if (param != null && !param.IsReadOnly)
                                                {
                                                    param.Set(attributes[0]);
                                                }

                                                //引线长度
                                                param = elemType.get_Parameter(LeaderLengthParameter);
                                                if (param != null && !param.IsReadOnly)
                                                {
                                                    param.Set(UnitUtility.MMToFeet(Convert.ToDouble(attributes[1].Substring(0, attributes[1].Length - 2))));
                                                }

                                                //寻找类型编辑它！
                                                lstParams.First().Set(elemType.Id);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        #endregion INSIDEFIXEDTEXTP
                    }
                    else if (xe.GetAttribute(strPara) == "标题高度")//标题高度
                    {
                        // The value must be an integer string; otherwise Convert.ToInt32 throws.
                        Parameter param = lstParams.First();

                        if (param != null && !param.IsReadOnly)
                        {
                            param.Set(Convert.ToInt32(xe.GetAttribute(strTypeName)));
                        }
                    }
                    else if (xe.GetAttribute(strPara) == "GLOBALINKSTYLE")//延长线
                    {
                        #region GLOBALINKSTYLE

                        // Sets the parameter to the line pattern whose name equals the value. When
                        // no pattern matches, or the parameter is read-only, the parameter is left
                        // unchanged.
                        FilteredElementCollector patternCollector = new FilteredElementCollector(doc);
                        ICollection<Element> lstLinePatterns = patternCollector.OfClass(typeof(LinePatternElement)).ToElements();

                        Parameter param = lstParams.First();
                        if (param != null && !param.IsReadOnly && lstLinePatterns.Contains(c => c.Name.Equals(xe.GetAttribute(strTypeName))))
                        {
                            //寻找类型编辑它！
                            foreach (Element elem in lstLinePatterns)
                            {
                                if (elem.Name.Equals(xe.GetAttribute(strTypeName)))
                                {
                                    param.Set(elem.Id);
                                    break;
                                }
                            }
                        }

                        #endregion GLOBALINKSTYLE
                    }
                    else
                    {
                        Parameter param = lstParams.First();

                        if (param != null && !param.IsReadOnly)
                        {
                            // The conversion depends on the parameter's storage type. Doubles are
                            // taken as millimetres and converted to feet; for example, the value
                            // 2.5 is set as MMToFeet(2.5). Integers and strings are set directly,
                            // and any other storage type is set from the text through
                            // SetValueString.
                            switch (lstParams.First().StorageType)
                            {
                                case StorageType.Double:
                                    param.Set(UnitUtility.MMToFeet(Convert.ToDouble(xe.GetAttribute(strTypeName))));
                                    break;

                                case StorageType.Integer:
                                    param.Set(Convert.ToInt32(xe.GetAttribute(strTypeName)));
                                    break;

                                case StorageType.String:
                                    param.Set(xe.GetAttribute(strTypeName));
                                    break;

                                default:
                                    param.SetValueString(xe.GetAttribute(strTypeName));
                                    break;
                            }
                        }
                    }
                }
            }

            // The newly duplicated type, now carrying the XML settings.
            return DimensionType_Result;
        }

        #endregion Public Field And Method
    }
}
