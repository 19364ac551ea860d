/*
 * Holds the shared state and behaviour of an opening record: identity, host and cut element ids,
 * enum classifications, axis and drawing labels, and a profile object that owns the geometry. The
 * XML export writes the record's attributes onto an element and then lets the profile add its own;
 * the import reads the same attribute names back. The XData copy and the shared-parameter step
 * carry fields into other objects and onto a Revit element. Static fields are set once by the
 * static constructor or from outside and are shared by every instance, so they must be ready
 * before any instance uses them.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;
using SeltaZo.DataEnum;
using SeltaZo.OpeningEX;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

namespace SeltaZo.DbOpening {
  /// <summary>
  /// Subclasses must supply the preview creation and may override family creation, XML handling,
  /// size text and outline queries; the defaults here mostly return empty results or true.
  /// </summary>
  public abstract class DbOpeningBase {
    /// <summary>
    /// Set to 0.6 by the static constructor; shared by all instances.
    /// </summary>
    public static double g_BeamWidth;

    /// <summary>
    /// Names of the seven text shared parameters that AddSharedParameters checks for and adds to an
    /// element; all are assigned by the static constructor.
    /// </summary>
    public static string m_strSharedParaOpeningMajor;

    public static string m_strSharedParaOpeningElevTop;

    public static string m_strSharedParaOpeningElevCenter;

    public static string m_strSharedParaOpeningElevBottom;

    public static string m_strSharedParaOpeningElev;

    public static string m_strSharedParaOpeningSize;

    public static string m_strSharedParaOpeningNumber;

    /// <summary>
    /// Level list that TransformElev2Relative hands to CommonInterface; nothing here assigns it, so
    /// it must be filled before that method runs.
    /// </summary>
    public static List<Level> m_lstLevel;

    /// <summary>
    /// The element name a composite opening writes each of its part openings under.
    /// </summary>
    public static string m_xmlDbFamilyOpeningNode = "DbFamilyOpening";

    public string m_strSelectModel;

    public string m_strSpecialty;

    public string m_strOpeningName;

    public string m_strOpeningNumber;

    public ElementId m_idModelGroup;

    public ECutObject m_eCutObject;

    public EHostObject m_eHostObject;

    public ESpeciality m_eSpeciality;

    public EOpeningState m_eOpeningState;

    /// <summary>
    /// Geometry holder used for sizes, direction, position and its part of the XML; many methods
    /// dereference it without a null check.
    /// </summary>
    public OpeningProfileBase m_profile;

    public string m_strCutUniqueId;

    /// <summary>
    /// Sole basis of Equals and GetHashCode, so two records with the same GUID count as the same
    /// opening.
    /// </summary>
    public string m_strGuid;

    public string m_strHostUniqueId;

    /// <summary>
    /// 设计日期
    /// </summary>
    public string m_strDesignDate;

    /// <summary>
    /// 设计人员
    /// </summary>
    public string m_strDesignUser;

    /// <summary>
    /// 轴号X
    /// </summary>
    public string m_strAxisX;

    /// <summary>
    /// 轴号Y
    /// </summary>
    public string m_strAxisY;

    /// <summary>
    /// 主体宽度
    /// </summary>
    public double m_dHostWidth;

    /// <summary>
    /// 图纸
    /// </summary>
    public string m_strFloorPlan;

    /// <summary>
    /// 备注
    /// </summary>
    public string m_strRemark;

    /// <summary>
    /// 开洞中记录的开洞埋件创建日期
    /// </summary>
    public string m_strCreateOpeningDate;

    /// <summary>
    /// 协同过程中被剪切对象被删除后重新创建，记录被剪切的对象的ElementID以备查错
    /// </summary>
    public string m_strCutElementId;

    /// <summary>
    /// Each subclass builds the element shown for a preview scene and reports success through the
    /// return value.
    /// </summary>
    public abstract bool CreateOpeningPreviewInstance(
        out Element elemPreview,
        PreViewScene preViewScene);

    /// <summary>
    /// 创建任意的开洞埋件族实例
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool CreateOpeningFamilyInstance(
        ViewScene ViewScene,
        out Element elem3D,
        out Element elem2D,
        string strFloorLevel) {
      // The base version creates nothing yet reports success, so callers must check the out
      // elements for null.
      elem3D = null;
      elem2D = null;
      return true;
    }

    /// <summary>
    /// Copies record fields into a caller-owned XData object, taking direction and position from
    /// the profile; always returns true.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetOpeningXDataBase(ref OpeningXData objXData) {
      objXData.m_strDesignUser = this.m_strDesignUser;
      objXData.m_strCreateOpeningDate = this.m_strCreateOpeningDate;
      // The enum value is used as an index, and the speciality text is copied only when that index
      // falls inside the speciality table.
      int index = (int) this.m_eSpeciality;
      if (SeltaZo.DataEnum.StrSpecialityObj.m_strSpecialityObj.GetLength(0) > index)
        objXData.m_strSpeciality = this.m_strSpecialty;
      // Host object text comes from the host table by enum index; for example a value of 2 copies
      // entry 2 when the table has at least three rows.
      index = (int) this.m_eHostObject;
      if (SeltaZo.DataEnum.StrHostObj.m_strHostObj.GetLength(0) > index)
        objXData.m_strHostObject = SeltaZo.DataEnum.StrHostObj.m_strHostObj[index];
      objXData.m_directionProfile = this.m_profile.m_directionProfile;
      objXData.m_dHostWidth = this.m_dHostWidth;
      objXData.m_position = this.m_profile.m_position;
      objXData.m_strAxisX = this.m_strAxisX;
      objXData.m_strAxisY = this.m_strAxisY;
      objXData.m_strHostUniqueId = this.m_strHostUniqueId;
      objXData.m_strOpeningName = this.m_strOpeningName;
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetCreateOpeningDate(string strCreateOpeningDate) => this.m_strCreateOpeningDate = strCreateOpeningDate;

    /// <summary>
    /// Adds any of the seven opening parameters the element lacks as text shared parameters on its
    /// category, then writes the opening number.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void AddSharedParameters(Element elem, string strFloorLevel) {
      Document document = elem.Document;
      List<string> stringList = new List<string>();
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningMajor);
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningSize);
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningElevTop);
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningElevCenter);
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningElevBottom);
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningElev);
      stringList.Add(DbOpeningBase.m_strSharedParaOpeningNumber);
      // The category id is cast to a built-in category so the insert binds the parameters to that
      // whole category.
      BuiltInCategory num = (BuiltInCategory) elem.Category.Id.IntegerValue;
      Dictionary<string, ParameterType> dictionary = new Dictionary<string, ParameterType>();
      // Only names the element cannot resolve go into the dictionary, so a repeat call adds
      // nothing once all seven exist.
      foreach (string key in stringList) {
        Parameter sharedParameter = elem.GetParameter(key);
        if (sharedParameter == null)
          dictionary.Add(key, ParameterType.Text);
      }
      if (dictionary.Count > 0)
        Assist.SharedParameter.InsertSharedParameter(document, num, "HY_16_体量建族", dictionary, false, true);
      // Looked up again after the insert, because the number parameter may have just been created;
      // if it still cannot be found, the number is not written.
      Parameter sharedParameter1 = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningNumber);
      if (sharedParameter1 == null)
        return;
      sharedParameter1.Set(this.m_strOpeningNumber);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool Equals(object obj) => this.m_strGuid.CompareTo(((DbOpeningBase) obj).m_strGuid) == 0;

    /// <summary>
    /// Hashes the same GUID that Equals compares, keeping the two consistent for use as a
    /// dictionary key or in a set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetHashCode() => this.m_strGuid.GetHashCode();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string GetCutSize(bool bIsFeet) => this.m_profile.GetCutSize(bIsFeet);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string GetOpeningSize(bool bIsFeet) => this.m_profile.GetOpeningSize(bIsFeet);

    /// <summary>
    /// The base record reports that no family is needed; subclasses that create families override
    /// this.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool IsNeedCreateFamily() => false;

    /// <summary>
    /// Writes the record as attributes on the given element and returns the profile's result; any
    /// exception while writing yields false.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool Export2XmlNode(XmlElement xmlNode) {
      try {
        xmlNode.SetAttribute("OpeningType", this.GetType().Name);
        xmlNode.SetAttribute("Specialty", this.m_strSpecialty);
        xmlNode.SetAttribute("GUID", this.m_strGuid);
        xmlNode.SetAttribute("HostUniqueId", this.m_strHostUniqueId);
        xmlNode.SetAttribute("CutUniqueId", this.m_strCutUniqueId);
        xmlNode.SetAttribute("CutElementId", this.m_strCutElementId);
        // Enums are written as their integer values, which ImportByXmlNode casts straight back.
        xmlNode.SetAttribute("HostObject", System.Convert.ToInt32((object) this.m_eHostObject).ToString());
        xmlNode.SetAttribute("CutObject", System.Convert.ToInt32((object) this.m_eCutObject).ToString());
        xmlNode.SetAttribute("Speciality", System.Convert.ToInt32((object) this.m_eSpeciality).ToString());
        xmlNode.SetAttribute("OpeningState", System.Convert.ToInt32((object) this.m_eOpeningState).ToString());
        xmlNode.SetAttribute("AxisX", this.m_strAxisX);
        xmlNode.SetAttribute("AxisY", this.m_strAxisY);
        xmlNode.SetAttribute("HostWidth", this.m_dHostWidth.ToString());
        xmlNode.SetAttribute("FloorPlan", this.m_strFloorPlan);
        xmlNode.SetAttribute("DesignDate", this.m_strDesignDate);
        xmlNode.SetAttribute("Remark", this.m_strRemark);
        // The profile appends its own attributes to the same element after the base ones.
        return this.m_profile.Export2XmlNode(xmlNode);
      } catch {
        return false;
      }
    }

    /// <summary>
    /// Defaults give an unknown-speciality label and empty name and number, so these strings start
    /// out non-null.
    /// </summary>
    protected DbOpeningBase() {
      this.m_strSpecialty = "未知专业";
      this.m_strOpeningName = "";
      this.m_strOpeningNumber = "";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetDesignDate(string strDesignDate) => this.m_strDesignDate = strDesignDate;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetDesignUser(string strDesignUser) => this.m_strDesignUser = strDesignUser;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetSelectModel(string strSelectModel) => this.m_strSelectModel = strSelectModel;

    /// <summary>
    /// Reads back the attributes Export2XmlNode writes except OpeningType; profile data is not read
    /// here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual bool ImportByXmlNode(XmlNode xmlNode, Document doc) {
      try {
        // A missing attribute makes the indexer return null, the exception is caught and false is
        // returned, and fields already assigned keep their new values.
        this.m_strGuid = xmlNode.Attributes["GUID"].Value;
        this.m_strHostUniqueId = xmlNode.Attributes["HostUniqueId"].Value;
        this.m_strCutUniqueId = xmlNode.Attributes["CutUniqueId"].Value;
        this.m_strCutElementId = xmlNode.Attributes["CutElementId"].Value;
        this.m_eHostObject = (EHostObject) System.Convert.ToInt32(xmlNode.Attributes["HostObject"].Value);
        this.m_eCutObject = (ECutObject) System.Convert.ToInt32(xmlNode.Attributes["CutObject"].Value);
        this.m_eSpeciality = (ESpeciality) System.Convert.ToInt32(xmlNode.Attributes["Speciality"].Value);
        this.m_eOpeningState = (EOpeningState) System.Convert.ToInt32(xmlNode.Attributes["OpeningState"].Value);
        this.m_strAxisX = xmlNode.Attributes["AxisX"].Value;
        this.m_strAxisY = xmlNode.Attributes["AxisY"].Value;
        this.m_dHostWidth = System.Convert.ToDouble(xmlNode.Attributes["HostWidth"].Value);
        this.m_strFloorPlan = xmlNode.Attributes["FloorPlan"].Value;
        this.m_strDesignDate = xmlNode.Attributes["DesignDate"].Value;
        this.m_strRemark = xmlNode.Attributes["Remark"].Value;
        this.m_strSpecialty = xmlNode.Attributes["Specialty"].Value;
      } catch {
        return false;
      }
      return true;
    }

    /// <summary>
    /// The base version gives an empty label for every item type and floor level.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual string GetDimLabelItem(EDimItemType eDimItemTyppe, string strFloorLevel) => string.Empty;

    /// <summary>
    /// The base version leaves the point list and transform unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void GetProfileOutLine3D(
      ref List<XYZ> lstOutLineView3DPt,
      ref Transform transform,
      bool isAddExtend,
      XYZ location = null) {
    }

    /// <summary>
    /// Converts the centre, top and bottom elevations in place, relative to the named floor, using
    /// the shared level list.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void TransformElev2Relative(
      ref double dElev,
      ref double dElevTop,
      ref double dElevBottom,
      string strFloorLevel) {
      CommonInterface.TransformElev2Relative(DbOpeningBase.m_lstLevel, ref dElev, strFloorLevel);
      CommonInterface.TransformElev2Relative(DbOpeningBase.m_lstLevel, ref dElevTop, strFloorLevel);
      CommonInterface.TransformElev2Relative(DbOpeningBase.m_lstLevel, ref dElevBottom, strFloorLevel);
    }

    /// <summary>
    /// Runs once before first use of the type, filling the beam width and the seven parameter names
    /// that AddSharedParameters depends on.
    /// </summary>
    static DbOpeningBase() {
      DbOpeningBase.g_BeamWidth = 0.6;
      DbOpeningBase.m_strSharedParaOpeningMajor = "开洞-专业";
      DbOpeningBase.m_strSharedParaOpeningElevTop = "开洞-顶标高";
      DbOpeningBase.m_strSharedParaOpeningElevCenter = "开洞-中心标高";
      DbOpeningBase.m_strSharedParaOpeningElevBottom = "开洞-底标高";
      DbOpeningBase.m_strSharedParaOpeningElev = "开洞-标高";
      DbOpeningBase.m_strSharedParaOpeningSize = "开洞-尺寸标注";
      DbOpeningBase.m_strSharedParaOpeningNumber = "开洞-序号";
    }
  }
}
