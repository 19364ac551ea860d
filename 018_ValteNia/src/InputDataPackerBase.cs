/*
 * Abstract holder for one input's points, corner kind, enum-keyed parameter dictionaries and
 * family file indexes. The constructor creates every list empty, and derived packers fill them.
 * Each getter reads straight from a list by index, so any getter throws
 * ArgumentOutOfRangeException until its list has that entry. The two conversion methods turn
 * int-keyed dictionaries into the enum-keyed forms the getters return.
 */
#region 引用

using System.Collections.Generic;
using Autodesk.Revit.DB;
using UseParameters = System.Collections.Generic.Dictionary<ValteNia.UseParameterEnum, double>;
using PipeUseParameters = System.Collections.Generic.Dictionary<ValteNia.PipeUseParameterEnum, double>;

#endregion

namespace ValteNia {
  /// <summary>
  /// 数据输入抽象类
  /// </summary>
  public abstract class InputDataPackerBase {
    protected List<XYZ> lstPoints;
    public CornerKindEnum cornerKind;
    public List<UseParameters> lstInputParameter;
    public List<PipeUseParameters> lstPipeInputParameter;
    protected List<int> useFamilyFileIndexs;

    /// <summary>
    /// 相关参数
    /// </summary>
public UseParameters GetParameters(int index = 0) {
      return this.lstInputParameter[index];
    }
    /// <summary>
    /// 根据index获得管道信息
    /// </summary>
    /// <param name="index">正常为0,与principalPipe同步</param>
    /// <returns>管道信息</returns>
public PipeUseParameters GetPipeParameters(int index = 0) {
      return this.lstPipeInputParameter[index];
    }
    /// <summary>
    /// 取得Point
    /// </summary>
public XYZ GetPoint(int index) {
      return lstPoints[index];
    }
    /// <summary>
    /// 得到掐角
    /// </summary>
    public CornerKindEnum CornerKinde => cornerKind;
    /// <summary>
    /// 类型转换
    /// </summary>
public UseParameters TransDicParam(Dictionary<int, double> inputParameter) {
      UseParameters temp = new UseParameters();
      foreach (KeyValuePair<int, double> e in inputParameter) {
        // The cast does not check the key against the enum. For example, key 3 becomes
        // (UseParameterEnum)3 whether or not that member exists. Keys stay unique because the
        // source dictionary's keys are unique.
        temp.Add((UseParameterEnum)e.Key, e.Value);
      }
      return temp;
    }
    /// <summary>
    /// 跟新管道参数
    /// </summary>
public PipeUseParameters PipeTransDicParam(Dictionary<int, double> inputParameter) {
      PipeUseParameters temp = new PipeUseParameters();
      foreach (KeyValuePair<int, double> e in inputParameter) {
        temp.Add((PipeUseParameterEnum)e.Key, e.Value);
      }
      return temp;
    }
public int GetFamilyFileIndex(int index) {
      return useFamilyFileIndexs[index];
    }

/// <summary>
/// All four lists start empty, so derived classes must add to them before any getter is called.
/// </summary>
protected InputDataPackerBase() {
   this.useFamilyFileIndexs = new List<int>();
      this.lstPoints = new List<XYZ>();
      this.lstInputParameter = new List<UseParameters>();
      this.lstPipeInputParameter = new List<PipeUseParameters>();
    }
  }
}
