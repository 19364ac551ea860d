/*
 * Groups MachiningData items two ways for display and export. GetSysPrefixGroup nests items by
 * prefix, then by number plus display text. GetExcelGroup splits ducts from pipes and, through
 * DispatchExcelGroup, merges items whose row fields match into one list under a sorted key.
 * MachiningGroupData runs both on the same list at construction and exposes the results, along
 * with flags for which kinds were found.
 */
using System.Collections.Generic;

namespace WelviVio.HVAC.Prefab.MachiningCount
{
    public class MachiningDataGroupper
    {        
        /// <summary>
        /// Outer key is Prefix; inner key joins Number and ShowText with a dash, so number 01 and
        /// text 500x320 give "01-500x320". Items sharing both keys land in one list in input order.
        /// Dictionary rejects null keys, so an item with a null Prefix throws
        /// ArgumentNullException.
        /// </summary>
        public static Dictionary<string, Dictionary<string, List<MachiningData>>> GetSysPrefixGroup(List<MachiningData> lstMachData)
        {
            Dictionary<string, Dictionary<string, List<MachiningData>>> dicGroup = new Dictionary<string, Dictionary<string, List<MachiningData>>>();
            foreach (var item in lstMachData)
            {
                string strPrefix = item.Prefix;
                string strTagName = item.Number + "-" + item.ShowText;
                if (!dicGroup.ContainsKey(strPrefix))
                {
                    Dictionary<string, List<MachiningData>> tempdic = new Dictionary<string, List<MachiningData>>();
                    List<MachiningData> tempLst = new List<MachiningData>();
                    tempLst.Add(item);
                    tempdic.Add(strTagName, tempLst);
                    dicGroup.Add(strPrefix, tempdic);
                }
                else
                {
                    if (!dicGroup[strPrefix].ContainsKey(strTagName))
                    {
                        List<MachiningData> tempLst = new List<MachiningData>();
                        tempLst.Add(item);
                        dicGroup[strPrefix].Add(strTagName, tempLst);
                    }
                    else
                    {
                        dicGroup[strPrefix][strTagName].Add(item);
                    }
                }
            }
            return dicGroup;
        }



        /// <summary>
        /// Items that are neither duct nor pipe are left out, so a list with neither kind yields an
        /// empty dictionary.
        /// </summary>
        public static Dictionary<string, SortedDictionary<string, List<MachiningData>>> GetExcelGroup(List<MachiningData> lstMachData)
        {
            Dictionary<string, SortedDictionary<string, List<MachiningData>>> dicGroup = new Dictionary<string, SortedDictionary<string, List<MachiningData>>>();
            foreach (var item in lstMachData)
            {
                if (item.IsDuct)
                {
                    // Duct key concatenates the fields shown in a duct row, with area rounded to
                    // two decimals. Areas such as 1.234 and 1.2349 therefore fall into the same
                    // group and are counted together.
                    string itemKey = item.FullNumber + item.Material + item.Spec + item.ShowText + item.Area.ToString("0.00");
                    DispatchExcelGroup("风管", item, itemKey, ref dicGroup);
                }
                else if (item.IsPipe)
                {
                    // Pipe key adds system type and omits area, matching the pipe row's columns.
                    string itemKey = item.FullNumber + item.SytemType + item.Material + item.Spec + item.ShowText;
                    DispatchExcelGroup("管道", item, itemKey, ref dicGroup);
                }
            }
            return dicGroup;
        }
        /// <summary>
        /// Creates the outer entry and inner list the first time a key is seen, otherwise appends
        /// to the existing list. The inner SortedDictionary keeps its keys in the default string
        /// order.
        /// </summary>
        private static void DispatchExcelGroup(string outKey, MachiningData item, string itemKey,
            ref Dictionary<string, SortedDictionary<string, List<MachiningData>>> tempdicOut)
        {
            if (!tempdicOut.ContainsKey(outKey))
            {
                SortedDictionary<string, List<MachiningData>> tempdicFengxiang = new SortedDictionary<string, List<MachiningData>>();
                List<MachiningData> tempLst = new List<MachiningData>();
                tempLst.Add(item);
                tempdicFengxiang.Add(itemKey, tempLst);
                tempdicOut.Add(outKey, tempdicFengxiang);
            }
            else
            {
                if (!tempdicOut[outKey].ContainsKey(itemKey))
                {
                    List<MachiningData> tempLst = new List<MachiningData>();
                    tempLst.Add(item);
                    tempdicOut[outKey].Add(itemKey, tempLst);
                }
                else
                {
                    tempdicOut[outKey][itemKey].Add(item);
                }
            }
        }
    }

    public class MachiningGroupData
    {
        Dictionary<string, Dictionary<string, List<MachiningData>>> dicSysPrefix;
        Dictionary<string, SortedDictionary<string, List<MachiningData>>> dicExcelGroup;

        /// <summary>
        /// Both groupings hold the same MachiningData instances, built once from this list.
        /// </summary>
        public MachiningGroupData(List<MachiningData> lstMachData)
        {
            dicSysPrefix = MachiningDataGroupper.GetSysPrefixGroup(lstMachData);
            dicExcelGroup = MachiningDataGroupper.GetExcelGroup(lstMachData);
        }
        /// <summary>
        /// Returns the internal dictionary itself, so changes made through it affect this object.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<MachiningData>>> FormData
        {
            get { return dicSysPrefix; }
        }
        public Dictionary<string, SortedDictionary<string, List<MachiningData>>> ExcelData
        {
            get { return dicExcelGroup; }
        }
        /// <summary>
        /// True when GetExcelGroup classified at least one item as a pipe; HasDuct does the same
        /// for ducts.
        /// </summary>
        public bool HasPipe
        {
            get { return dicExcelGroup.ContainsKey("管道"); }
        }
        public bool HasDuct
        {
            get { return dicExcelGroup.ContainsKey("风管"); }
        }
    }
}
