/*
 * Groups Revit opening elements that share one set of extension data (creation date, designer,
 * speciality) and acts on them as a unit. OpeningDataIni reads each opening's data through
 * OpeningXData and appends the opening. Equals tests whether an element carries the same three
 * values, and CompareTo orders groups by creation date. RemoveOpenings deletes each opening
 * together with the 2D elements its data points to, in one transaction with a cancellable progress
 * bar.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using SeltaZo.OpeningEX;
using WelviVio.ProgressBar;
using ZalreNor.WinForm;
using System.Windows.Forms;

namespace AlriNo
{
    /// <summary>
    /// 洞口数据类
    /// </summary>
    public class OpeningData : IComparable<OpeningData>
    {
        /// <summary>
        /// Document used to resolve related elements by unique id and to delete them; nothing here
        /// assigns it, so callers must set it before RemoveOpenings.
        /// </summary>
        public Document m_doc;

        /// <summary>
        /// 3D洞口
        /// </summary>
        public List<Element> m_ListOpening3D;

        public string m_strSpeciality;

        public string m_strUserName;

        public string m_strCreateData;

        public OpeningData()
        {
            m_ListOpening3D = new List<Element>();
        }

        /// <summary>
        /// Reloads the three header fields from the first opening in the list, because
        /// OpeningDataIni leaves them holding the last opening added; with an empty list the fields
        /// are left as they are.
        /// </summary>
        private void AssignName()
        {
            if (m_ListOpening3D.Count > 0)
            {
                Element pEle = m_ListOpening3D[0];
                OpeningXData pOpeningXData = new OpeningXData();

                if (pEle == null || pOpeningXData == null)
                {
                    return;
                }

                pOpeningXData.ReadOpeningXData(pEle);
                m_strCreateData = pOpeningXData.m_strCreateOpeningDate;
                m_strSpeciality = pOpeningXData.m_strSpeciality;
                m_strUserName = pOpeningXData.m_strDesignUser;
            }
        }

        /// <summary>
        /// 读取洞口信息
        /// </summary>
        public void OpeningDataIni(Element opening)
        {
            // Copies the opening's date, user and speciality into the header fields, replacing
            // earlier values, then appends it; a null opening changes nothing.
            OpeningXData pOpeningXData = new OpeningXData();

            if (opening == null || pOpeningXData == null)
            {
                return;
            }
            pOpeningXData.ReadOpeningXData(opening);
            m_strCreateData = pOpeningXData.m_strCreateOpeningDate;
            m_strSpeciality = pOpeningXData.m_strSpeciality;
            m_strUserName = pOpeningXData.m_strDesignUser;

            m_ListOpening3D.Add(opening);
        }

        /// <summary>
        /// Takes an Element, not another OpeningData, and any other object gives false. After
        /// AssignName, the element's stored date, designer and speciality must each equal this
        /// group's by string comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            AssignName();

            Element opening = obj as Element;
            OpeningXData pOpeningXData = new OpeningXData();

            if (opening == null || pOpeningXData == null)
            {
                return false;
            }
            pOpeningXData.ReadOpeningXData(opening);
            if (pOpeningXData.m_strCreateOpeningDate.CompareTo(this.m_strCreateData) != 0)
            {
                return false;
            }
            if (pOpeningXData.m_strDesignUser.CompareTo(this.m_strUserName) != 0)
            {
                return false;
            }
            if (pOpeningXData.m_strSpeciality.CompareTo(this.m_strSpeciality) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取关联元素
        /// </summary>
        /// <param name="ele">洞口</param>
        /// <returns>关联的元素</returns>
        private List<Element> GetRelationElement(Element ele)
        {
            // Collects the 2D element whose unique id is stored in the opening's data, plus every
            // stored line id that still resolves in m_doc; ids that no longer resolve are skipped.
            // Returns null only for a null element.
            List<Element> relationElements = new List<Autodesk.Revit.DB.Element>();
            OpeningXData openingdata = new OpeningXData();
            if (ele == null || openingdata == null)
            {
                return null;
            }
            openingdata.ReadOpeningXData(ele); //读取洞口扩展数据

            string str2DGuid = openingdata.m_str2DUniqueId;
            if (str2DGuid != null)
            {
                Element e2D = m_doc.GetElement(str2DGuid);
                if (e2D != null)
                {
                    relationElements.Add(e2D);
                }
            }

            List<string> lstGuid = openingdata.m_lstLineGuid;
            if (lstGuid != null)
            {
                foreach (string guid in lstGuid)
                {
                    Element line2D = m_doc.GetElement(guid);
                    if (line2D != null)
                    {
                        relationElements.Add(line2D);
                    }
                }
            }

            return relationElements;
        }

        /// <summary>
        /// 删除洞口
        /// </summary>
        public bool RemoveOpenings(WindowHandle m_HWndRevit)
        {
            // The bar advances one step per opening, so its maximum is the number of openings in
            // the group.
            ProgressBarForm bar = new ProgressBarForm(m_ListOpening3D.Count, ProgressBarStyle.Blocks, true);
            bar.Text = "正在删除洞口,请稍等...";
            bar.ShowInTaskbar = false;
            if (m_HWndRevit.Handle != System.IntPtr.Zero) bar.Show(m_HWndRevit); else bar.Show();
            // All deletions share this one transaction: they are committed together after the last
            // opening, or all undone on cancel or on any exception.
            Transaction transaction = new Transaction(m_doc);
            try
            {
                transaction.Start("清除洞口");
                foreach (Element element in m_ListOpening3D)
                {
                    List<Element> relationElements = GetRelationElement(element);//关联洞口
                    foreach (Element relation in relationElements)
                    {
                        m_doc.DeleteElement(relation);//删除关联元素
                    }
                    m_doc.DeleteElement(element);//删除洞口
                    bar.RefreshProgressBar();
                    // m_stopTag is checked after each opening, so a cancel takes effect only
                    // between openings and rolls back the ones already deleted before returning
                    // false.
                    if (bar.m_stopTag)
                    {
                        transaction.RollBack();
                        bar.Dispose();
                        return false;
                    }
                }
                transaction.Commit();
                bar.Dispose();
            }
            catch
            {
                transaction.RollBack();
                bar.Dispose();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sorts newest first. A date of 2020-05-02 against 2020-05-01 gives -1, so it comes first.
        /// Equal dates give 0, and a null other gives -1.
        /// </summary>
        public int CompareTo(OpeningData other)
        {
            // Parsed before the null check, so an unparsable own date throws even when other is
            // null; a null string parses to DateTime.MinValue.
            DateTime createTime = Convert.ToDateTime(m_strCreateData);
            if (other == null)
            {
                return -1;
            }
            DateTime userTime = Convert.ToDateTime(other.m_strCreateData);
            if (createTime.CompareTo(userTime) == 0)
            {
                return 0;
            }
            // Reached only when the dates differ, so this date is the earlier one; returning 1
            // places it after the newer group.
            if (createTime.CompareTo(userTime) <= 0)
            {
                return 1;
            }
            return -1;
        }
    }
}
