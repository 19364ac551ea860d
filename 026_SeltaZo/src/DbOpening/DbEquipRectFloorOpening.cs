/*
 * Represents a floor equipment opening built on DbFamilyOpening that creates no Revit geometry.
 * Its instance and preview creation report success while returning null elements. Only the
 * specialty and size shared parameters are written, inside one transaction that rolls back on any
 * exception. XML export and import defer to the base.
 */
using System;
using Autodesk.Revit.DB;
using SeltaZo.Public;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using AlriNo.Public;
using SeltaZo.DataEnum;
using SeltaZo.OpeningProfile;
using SeltaZo.OpeningEX;
using Assist;
using System.Xml;

namespace SeltaZo.DbOpening
{
    /// <summary>
    /// 楼板设备洞口(对应当前洞口族、当前板材)
    /// </summary>
    public class DbEquipRectFloorOpening : DbFamilyOpening
    {
        /// <summary>
        /// Success is reported with both outputs null, so callers must handle a successful call
        /// that creates no element.
        /// </summary>
        public override bool CreateOpeningFamilyInstance(ViewScene ViewScene, out Element elem3D, out Element elem2D, string strFloorLevel)
        {
            elem2D = null;
            elem3D = null;
            return true;
        }

        /// <summary>
        /// Like instance creation, the preview succeeds with a null element and draws nothing.
        /// </summary>
        public override bool CreateOpeningPreviewInstance(out Element elemPreview, PreViewScene preViewScene)
        {
            elemPreview = null;
            return true;
        }
        
        public override bool IsNeedCreateFamily()
        {
            return false;
        }
        
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Unlike the wall opening, no elevation parameters are set; each parameter is written only
        /// when the element has it, and any exception rolls back everything, including the base
        /// call's writes.
        /// </summary>
        public override void AddSharedParameters(Element elem, string strFloorLevel)
        {
            Transaction tran = new Transaction(elem.Document, "添加共享参数");
            try
            {
                tran.Start();
                base.AddSharedParameters(elem, strFloorLevel);
                Parameter para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningMajor);
                if (null != para)
                {
                    para.Set(this.m_strSpecialty);
                }
                para = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningSize);
                if (null != para)
                {
                    string strSize = this.GetOpeningSize(false);
                    para.Set(strSize);
                }
                tran.Commit();
            }
            catch
            {
                tran.RollBack();
            }
        }

        public override bool Export2XmlNode(XmlElement xmlNode)
        {
            try
            {
                if (!base.Export2XmlNode(xmlNode))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                xmlNode = null;
                return false;
            }
        }

        /// <summary>
        /// The outcome is the base import's result, with any exception turned into false.
        /// </summary>
        public override bool ImportByXmlNode(XmlNode xmlNode, Document doc)
        {
            try
            {
                if (!base.ImportByXmlNode(xmlNode, doc))
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
