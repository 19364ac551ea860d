using System;
using System.Collections.Generic;

namespace BraleTec.ConfigFormData
{
    /// <summary>
    /// 设置套管数据实体
    /// </summary>
    public class CasingPipeDataConfig
    {
        /// <summary>The form's position file and its last choices file (under the user data folder), and their element names.</summary>
        public const string m_strPath = "CasingPipeAddForm.xml";
        public const string m_strPathLastClickData = "CasingPipeAddFormData.xml";
        public const string m_strFormBaseInfoPath = "FormBaseInfo";
        public const string m_strCasingPipeInfoName = "CasingPipeInfo";
        public const string SelectedPipeType = "SelectedPipeType";
        public const string SelectedDirectionType = "SelectedDirectionType";

        /// <summary>
        /// 默认套管名
        /// </summary>
        public string m_strCasingPipeName;
        /// <summary>
        /// 全部可选套管系列
        /// </summary>
        public List<string> m_lstPipeDiaType;

        /// <summary>
        /// 默认套管系列
        /// </summary>
        public string m_strDefaultPipeDiaType;

        public CasingPipeDataConfig()
        {
            m_lstPipeDiaType = new List<string>();
        }

        /// <summary>
        /// 获取首选管夹系列的字符串
        /// </summary>
        /// <returns></returns>
        public string GetPipeDiaTypeString()
        {
            // Joins the items with "_", for example "A", "B" and "C" become "A_B_C". An empty list
            // gives an empty string.
            string temp = string.Empty;
            for (int i = 0; i < m_lstPipeDiaType.Count; i++)
            {
                if (i != 0)
                {
                    temp += "_";
                }
                temp += m_lstPipeDiaType[i];
            }
            return temp;
        }

        /// <summary>
        /// 设置首选管夹
        /// </summary>
        /// <param name="strPipeDiaType"></param>
        public void SetPipeDiaTypeString(string strPipeDiaType)
        {
            // Replaces the list rather than merging. Passing null throws at Split, after the list
            // has already been cleared.
            m_lstPipeDiaType.Clear();

            // An item that contains "_" comes back as several items. An empty string gives a list
            // with one empty item, not an empty list.
            m_lstPipeDiaType.AddRange(strPipeDiaType.Split('_'));
        }
    }
}
