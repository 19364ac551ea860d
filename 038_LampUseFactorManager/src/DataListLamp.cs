/*
 * Holds one lamp entry shown in a list box: an id, a name, an RCR/RI type string, an EditType
 * mark, a list of DataUtilizationStruct items and a DataTable, each set by the constructor and
 * writable afterwards.
 */
using System.Collections.Generic;
using System.Data;

namespace LampUseFactorManager
{
    public class DataListLamp
    {
        /// <summary>
        /// CreateItemsForm gives a new entry the largest existing EditId plus one, so ids in a list
        /// stay unique as long as entries come through it.
        /// </summary>
        private int editId;
        public int EditId
        {
            get { return editId; }
            set { editId = value; }
        }
        private string lampName;
        public string LampName
        {
            get { return lampName; }
            set { lampName = value; }
        }

        private string rCR_RI;
        public string RCR_RI
        {
            get { return rCR_RI; }
            set { rCR_RI = value; }
        }

        private EditType isEdit;
        public EditType IsEdit
        {
            get { return isEdit; }
            set { isEdit = value; }
        }

        private List<DataUtilizationStruct> utilizationList;
        public List<DataUtilizationStruct> UtilizationList
        {
            get 
            {
                return utilizationList;
            }
            set
            {
                utilizationList = value;
            }
        }

        private DataTable dataView;
        public DataTable DataView
        {
            get { return dataView; }
            set { dataView = value; }
        }

        /// <summary>
        /// CreateItemsForm passes null for the list and the table, so code that reads a newly added
        /// entry must expect both to be null.
        /// </summary>
        public DataListLamp(int id, string lampName, string rcr_ri, List<DataUtilizationStruct> list, EditType isChanges, DataTable dv)
        {
            EditId = id;
            LampName = lampName;
            RCR_RI = rcr_ri;
            UtilizationList = list;
            IsEdit = isChanges;
            DataView = dv;
        }
    }
}
