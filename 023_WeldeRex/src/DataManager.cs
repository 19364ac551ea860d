/*
 * Declares the abstract set of operations a data backend must supply for a library of family files
 * and related tables scoped to an mLampProject. Most tables come as a pair: a Get method that
 * fills an out list and returns a bool, and an Update method that takes a list back. Queries take
 * either a Where filter or parallel lists of values and field names. Rows come back either as
 * typed objects or as dictionaries from field name to value. Nothing is implemented here, so each
 * subclass decides how a call maps to a data source.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using DBService;
using DBService.CommonService;
using LampUseFactorManager;

namespace WeldeRex
{
    /// <summary>
    /// The Revit attributes set manual transaction and regeneration mode on this base type.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public abstract class DataManager
    {


        /// <summary>
        /// Takes no input and reports success as a bool; the shown code puts no call order on it.
        /// </summary>
        public abstract bool LinkBaseSource();

        public abstract bool GetProjectNamePathQuery(out List<mLampProject> list);

        /// <summary>
        /// C# requires every implementation to assign the out list on each return path, including a
        /// false result.
        /// </summary>
        public abstract bool GetCustomerDataWithoutService(List<string> listValue, mLampProject project, List<string> listField, out List<Dictionary<string, object>> listResult);

  
    

        #region  GetLibraryDB
      
        public abstract bool GetCategoryData(List<string> listValue, mLampProject project, List<string> listField, out List<mLampFamilyLibCategory> categorylist);

        /// <summary>
        /// Takes Category objects while GetCategoryData returns mLampFamilyLibCategory, so callers
        /// convert between the two types.
        /// </summary>
        public abstract bool UpdateCategory(List<Category> categorylist);

        public abstract bool GetFamilyPartDataByWhere(Where under_where, mLampProject project, out List<mLampFamilyFileData> list);

        public abstract bool UpdateFamilyPart(List<mLampFamilyFileData> familyFileDataList);

        /// <summary>
        /// Besides the rows, takes two integer indexes whose meaning is defined by the implementing
        /// class.
        /// </summary>
        public abstract bool RegistComponentMarkCodeFamilyPart(List<mLampFamilyFileData> familyFileDataList, int historyVersionIndex, int reserveCountIndex);

        public abstract bool GetOtherDataByWhere(Where under_where, mLampProject project, out List<mLampFamilyFileData> list);

        public abstract bool UpdateOther(List<mLampFamilyFileData> familyFileDataList);

        public abstract bool GetMaterialDataByWhere(Where under_where, mLampProject project, out List<mLampFamilyFileData> list);

        public abstract bool UpdateMaterial(List<mLampFamilyFileData> familyFileDataList);

        public abstract bool GetLineTypeDataByWhere(Where under_where, mLampProject project, out List<mLampFamilyFileData> list);

        public abstract bool UpdateLineType(List<mLampFamilyFileData> familyFileDataList);

        public abstract bool GetFilledRegionTypeByWhere(Where under_where, mLampProject project, out List<mLampFamilyFileData> list);

       

        public abstract bool UpdateFilledRegionType(List<mLampFamilyFileData> familyFileDataList);

        public abstract bool GetFamilyHostData(List<string> listValue, mLampProject project, List<string> listField, out List<Dictionary<string, object>> data);

        public abstract bool UpdateFamilyHost(List<Dictionary<string, object>> familyHostList);

        public abstract bool GetFamilyRfaData(List<string> listValue, mLampProject project, List<string> listField, out List<Dictionary<string, object>> data);

        public abstract bool UpdateFamilyRfa(List<Dictionary<string, object>> familyRfaList);

        public abstract bool GetFamilyRteData(List<string> listValue, mLampProject project, List<string> listField, out List<Dictionary<string, object>> data);

        public abstract bool UpdateFamilyRte(List<Dictionary<string, object>> familyRteList);

        /// <summary>
        /// Several Get/Update pairs from here on share mFamilyTopCat as their row type, so one
        /// class carries top categories, product types, component marks, model materials and config
        /// sheets.
        /// </summary>
        public abstract bool GetFamilyTopCatByWhere(Where under_where, mLampProject project, out List<mFamilyTopCat> list);

        public abstract bool UpdateFamilyTopCat(List<mFamilyTopCat> familyFileDataList);

        public abstract bool GetFamilyProductTypeByWhere(Where under_where, mLampProject project, out List<mFamilyTopCat> list);

        public abstract bool UpdateFamilyProductType(List<mFamilyTopCat> familyFileDataList);

 
        public abstract bool GetComponentMarkDataByWhere(Where under_where, mLampProject project, out List<mFamilyTopCat> list);

        public abstract bool UpdateComponentMark(List<mFamilyTopCat> familyFileDataList);

       
        /// <summary>
        /// Color and special parameter data use the dictionary row form in both directions.
        /// </summary>
        public abstract bool GetColorData(List<string> listValue, mLampProject project, List<string> listField, out List<Dictionary<string, object>> list);

        public abstract bool UpdateColorTable(List<Dictionary<string, object>> serverdatalist);

        public abstract bool GetModelMaterialDataByWhere(Where under_where, mLampProject project, out List<mFamilyTopCat> list);

        public abstract bool UpdateModelMaterial(List<mFamilyTopCat> familyFileDataList);

        public abstract bool GetConfigSheetDataByWhere(Where under_where, mLampProject project, out List<mFamilyTopCat> list);

        public abstract bool UpdateConfigSheet(List<mFamilyTopCat> familyFileDataList);

        public abstract bool GetSpecialParamData(List<string> listValue, mLampProject project, List<string> listField, out List<Dictionary<string, object>> list);

        public abstract bool UpdateSpecialParam(List<Dictionary<string, object>> serverdatalist);

    


        #endregion

    }
}
