/*
 * Collects a line of points one at a time, checks each new point, and builds pair and triple data
 * packers from consecutive points. It also keeps Revit detail curves in the active view in step
 * with that data. AddOnePoint runs the checks, then appends to inputPoints and onePackers. It adds
 * a pair for each point after the first and a triple for each point after the second, then calls
 * RefreshCurves. Each drawn outline is one list in boundaryCurves with matching elements in
 * boundaryDetailCurves. A temporary tail outline runs from the last triple's GetRegisartPoint to
 * the last point. Every document change happens inside its own Transaction.
 */
#region 引用

using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

#endregion

namespace ValteNia {

  /// <summary>
  /// 输入数据栈,用于描述要生成的建筑构件信息
  /// </summary>
  public class InputDataStack {
    /// <summary>
    /// Document in which every detail curve is created and deleted; new curves go into its
    /// ActiveView.
    /// </summary>
    private Document doc;
      /// <summary>
    /// 输入栈的顺序线管点
    /// </summary>
    private List<XYZ> inputPoints;
    /// <summary>
    /// 输入栈的顺序单段管数据
    /// </summary>
    private List<OneInputDataPacker> onePackers;
    /// <summary>
    /// 输入栈的顺序两段管数据
    /// </summary>
    private List<TwoInputDataPakcer> twoPackers;
     /// <summary>
    /// 输入栈的顺序三段管数据
    /// </summary>
    private List<ThreeInputDataPacker> threePackers;
    /// <summary>
    /// 输入栈中每一个数据包对应生成的边界线。
    /// </summary>
    private List<List<Curve>> boundaryCurves;
    /// <summary>
    /// 输入栈中每一个数据包对应生成的边界线。
    /// </summary>
    private List<List<DetailCurve>> boundaryDetailCurves;
    /// <summary>
    /// 尾部临时边界线
    /// </summary>
    private List<Curve> tailCurves;
    /// <summary>
    /// 尾部临时边界线
    /// </summary>
    private List<DetailCurve> tailDetailCurves;
    /// <summary>
    /// 管段起始点
    /// </summary>
    private XYZ startPoint;
    /// <summary>
    /// 堆栈的顶部
    /// </summary>
    private int top;
    private IChecker checker;

public InputDataStack(Document m_doc) {
   this.inputPoints = new List<XYZ>();
      this.onePackers = new List<OneInputDataPacker>();
      this.twoPackers = new List<TwoInputDataPakcer>();
      this.threePackers = new List<ThreeInputDataPacker>();
      this.boundaryCurves = new List<List<Curve>>();
      this.boundaryDetailCurves = new List<List<DetailCurve>>();
      this.tailCurves = new List<Curve>();
      this.tailDetailCurves = new List<DetailCurve>();
      // top is the index of the last accepted point, and -1 when empty. inputPoints and onePackers
      // hold top+1 entries, twoPackers holds top and threePackers holds top-1 once these are
      // positive. For example, 4 points give top 3, 3 pairs and 2 triples.
      this.top = -1;
      this.checker = new DistanceChecker();
      this.doc = m_doc;
      // ClearAll runs last because it deletes curves through doc and touches every list, so all
      // fields must already be set. On a fresh stack it only opens and commits empty transactions.
      this.ClearAll();
    }
    /// <summary>
    /// 获得数据栈中存储的数据堆栈
    /// </summary>
    /// <returns></returns>
public List<ThreeInputDataPacker> GetResult() {
      // Returns the list itself, not a copy, so changes made by the caller change the stack's own
      // triples.
      return this.threePackers;
    }
    /// <summary>
    /// 获得指定索引的对象
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
public TwoInputDataPakcer GetTwoInputDataPacker(int index = 0) {
      // An index past the end gives null; a negative index still reaches the list indexer and
      // throws.
      if (this.twoPackers.Count - 1 >= index) {
        return this.twoPackers[index];
      }
      return null;
    }
    /// <summary>
    /// 清空过程
    /// </summary>
internal void ClearAll() {
      // Curves are deleted from the document first, while boundaryDetailCurves still lists them;
      // clearing the lists first would leave the elements in the view. startPoint is left
      // unchanged.
      DeleteDetailCurves(true);  // 删除正常线
      this.inputPoints.Clear();
      this.onePackers.Clear();
      this.twoPackers.Clear();
      this.threePackers.Clear();
      this.boundaryCurves.Clear();
      this.boundaryDetailCurves.Clear();
      this.top = -1;
    }
    /// <summary>
    /// 获得最后一个点
    /// </summary>
    /// <returns></returns>
public XYZ GetEndPoint() {
      // An empty stack returns null instead of throwing.
      if (0 >= this.inputPoints.Count) {
        return null;
      }
      return this.inputPoints[this.inputPoints.Count - 1];
    }
    /// <summary>
    /// 增加一个点
    /// </summary>
    /// <param name="onePoint"></param>
public void AddOnePoint(OneInputDataPacker onePoint) {
      if (null == onePoint) {
        return;
      }

      // 重复的点,给予忽略.
      if (0 < this.inputPoints.Count
          && onePoint.GetPoint(0).IsAlmostEqualTo(this.inputPoints[this.inputPoints.Count - 1])
      ) {
        return;
      }

      // Checks run as bend point, then distance, then corner trial. A rejected point changes
      // nothing, except in the distance case, where RemoveLastPoint also drops the last accepted
      // point and its outline.
      if (!CheckBendPoints(onePoint)) {  // 以上两点不符合。
        return; 
      }

      if (!CheckDistance(onePoint)) {  // 以上新点不符合这段边界线。
        WelviVio.Controls.BelbeTec.Show(StaticRescource.StrMessage_InputNear);
        RemoveLastPoint();
        return; 
      }

      if (!CheckCorner(onePoint)) {  // 与前面两点相与,不符合生成规则。
        WelviVio.Controls.BelbeTec.Show(StaticRescource.StrMessage_WrongInput);
        return;
      }

      // top is incremented only after the point is stored, so it always indexes the point just
      // added.
      inputPoints.Add(onePoint.GetPoint(0));
      onePackers.Add(onePoint);
      top++;
      if (0 == top) {
        startPoint = onePoint.GetPoint(0);
      }
      if (1 <= top) {
        // Each pair joins the previous point's packer with the new one, so twoPackers[i] covers
        // points i and i+1.
        this.twoPackers.Add(new TwoInputDataPakcer(onePackers[top - 1], onePoint));
      }

      // The first triple has no previous point; each later one is chained to the previous triple's
      // GetRegisartPoint value.
      if (2 == top) {
        threePackers.Add(new ThreeInputDataPacker(this.twoPackers[0], this.twoPackers[1], null, false));
      } else if (2 < top) {
        // 在添加新点后,添加一段输入边界。
        int s0 = this.twoPackers.Count;
        int s1 = this.threePackers.Count;
        // s0-2 and s0-1 are the last two pairs, which share the point before the new one. For
        // example, with top 3, pairs 1 and 2 and the point from triple 0 build triple 1.
        threePackers.Add(new ThreeInputDataPacker(this.twoPackers[s0 - 2], this.twoPackers[s0 - 1], this.threePackers[s1 - 1].GetRegisartPoint(), false));
      }
      // Only the newest outline and the tail are drawn here; earlier outlines stay as they are.
      RefreshCurves();
    }
    /// <summary>
    /// 设置一个点是起始点还是终点
    /// </summary>
    /// <param name="ifEnd"></param>
public void SetEnd(bool ifEnd) {
      // With fewer than three points there is no triple, and the call does nothing.
      if (0 >= threePackers.Count) {
        ;
      } else {
        threePackers[this.threePackers.Count - 1].SetIfEnd(ifEnd);
        // The last triple's outline is taken down first, so the refresh replaces it instead of
        // drawing a second one beside it.
        DeleteDetailCurves(false);
        // With exactly three points, DeleteDetailCurves briefly redraws the first straight outline
        // and this call deletes it again, leaving only the rebuilt triple outline.
        RefreshCurves();
      }
    }
    /// <summary>
    /// 删除所有细线
    /// </summary>
public void DeleteAllDetailCurves() {
      DeleteDetailCurves(true);
    }
    /// <summary>
    /// 删除最后一个点与之前的所有相关联的属性
    /// </summary>
private void RemoveLastPoint() {
      // The tail depends on the last point, so it comes down first and is redrawn from the new
      // last point at the end.
      DeleteTailCurves();
      // 没有数据
      if (-1 == top) {
        return;
      }
      // This runs before top is decremented, so DeleteDetailCurves still sees the point count from
      // before the removal.
      DeleteDetailCurves(false);  // 删除最后一段线
      // 大于两段数据
      if (2 <= top) {
        // With three or more points, the last point, its pair and its triple all go. At 1 == top
        // there is no triple, and at 0 == top there is no pair.
        inputPoints.RemoveAt(top);
        onePackers.RemoveAt(top);
        twoPackers.RemoveAt(twoPackers.Count - 1);
        threePackers.RemoveAt(this.threePackers.Count - 1);
      }
      // 只有两段数据
      else if (1 == top) {
        inputPoints.RemoveAt(top);
        this.onePackers.RemoveAt(top);
        this.twoPackers.RemoveAt(this.twoPackers.Count - 1);
      }
      // 只有一段数据或是没有数据
      else {
        // top is 0 here, so the only point is removed and top becomes -1.
        this.inputPoints.RemoveAt(top);
        this.onePackers.RemoveAt(top);
      }
      top--;
      // DrawTailCurves does nothing while no triple remains, for example after stepping back to
      // two points.
      DrawTailCurves();
    }
    /// <summary>
    /// 根据当前数据生成边界细线
    /// </summary>
    /// <param name="refresh">未使用</param>
    /// <param name="redrawLast">是否先删除最后一段线再重绘</param>
    /// <param name="skipTail">是否不再绘制尾部临时线</param>
private void RefreshCurves(bool refresh = true, bool redrawLast = false, bool skipTail = false) {
      // The tail is drawn after the new outline, so any old tail comes down first.
      DeleteTailCurves();
      // 没有数据
      if (0 >= top) {
        // With one point or none there is no outline yet.
        return;
      } 
      // 只有一段数据
      else if (1 == top) {
        List<Curve> p = new List<Curve>();
        // With two points, a straight outline between them, using the second packer's parameters,
        // becomes entry 0 of boundaryCurves.
        p.AddRange(Utiltiy.GetNormalLineBoundryCurves(twoPackers[0].GetPoint(0),
                                     twoPackers[0].GetPoint(1),
                                     twoPackers[0].GetParameters(1)));
        boundaryCurves.Add(p);
        /*生成细线开始*/
        List<DetailCurve> DetailCurs = new List<DetailCurve>();
        // Revit only allows NewDetailCurve inside an open transaction. Each outline gets its own
        // transaction, committed once all of its curves exist.
        Transaction transaction = new Transaction(doc, "生成细线");
        transaction.Start();
        foreach (Curve curve in p) {
          DetailCurve detailCurve = doc.Create.NewDetailCurve(doc.ActiveView, curve);
          DetailCurs.Add(detailCurve);
        }
        transaction.Commit();
        /*生成细线*/
        boundaryDetailCurves.Add(DetailCurs);
      }
      // 两段以上数据
      else if (1 < top) {
        // 第一步,一个新数据进来。
        if (!redrawLast) {
          // 先操作及其子功能
          if (2 == top) {  // 只有两个数据
            /*把第一要删除*/
            Transaction delTrans = new Transaction(this.doc, "删除首段细线");
            // At the third point the straight first outline leaves the view, because the first
            // triple's outline replaces it. Its Curve list stays in boundaryCurves[0] so
            // DeleteDetailCurves can redraw it on a step back.
            delTrans.Start();
            foreach (DetailCurve e in this.boundaryDetailCurves[0]) {
              doc.Delete(e.Id);
            }
            delTrans.Commit();
            /*删除第一条线*/
            boundaryDetailCurves[0] = new List<DetailCurve>();
          }

          // 第二步,把边界线计算并刷新出来
          int index = threePackers.Count - 1;  // 最后一个数据包
          // The newest triple's outline is the union of the curves from all of its boundary curve
          // packers.
          List<Curve> p = new List<Curve>();
          foreach (BoundryCurvePakcer e in threePackers[index].GetLstBoundryCurvePacker()) {
            p.AddRange(e.LstBoundryCurves); 
          }
          // boundaryCurves and boundaryDetailCurves each get one entry per outline at the same
          // index, so boundaryCurves.Count equals top once top is at least 1.
          boundaryCurves.Add(p);

          /*生成细线开始*/
          List<DetailCurve> DetailCurs = new List<DetailCurve>();
          Transaction transaction = new Transaction(this.doc, "生成细线");
          transaction.Start();
          foreach (Curve curve in p) {
            DetailCurve detailCurve = doc.Create.NewDetailCurve(this.doc.ActiveView, curve);
            DetailCurs.Add(detailCurve);
          }
          transaction.Commit();
          /*生成细线*/
          boundaryDetailCurves.Add(DetailCurs);

          // 第三步,绘制尾部临时线。
          if (!skipTail) {
            DrawTailCurves();
          }
        } else {  // 程序由于某数据被删除而第重绘。
          DeleteDetailCurves(false);  //先删除最后一段线

          // The last outline has just been removed, and the normal path now rebuilds it with
          // skipTail true, so no tail is drawn.
          RefreshCurves(true, false, true);  //*重绘个新东西*
        }
      }
    }
    /// <summary>
    /// 删除边界细线
    /// </summary>
    /// <param name="clearAll">是否全部清空,否则只删除最后一段</param>
private void DeleteDetailCurves(bool clearAll = true) {
      // The tail is drawn past the last outline, so it is removed in every case.
      DeleteTailCurves();
      // With clearAll false and fewer than two points, nothing but the tail is removed.
      if (!clearAll && 1 <= top) {  //不清空且有数据,牵扯到两个数据点的删除,包含output数据
        boundaryCurves.RemoveAt(boundaryCurves.Count - 1);
        /*删除细线开始*/
        Transaction trans = new Transaction(this.doc, "删除细线");
        trans.Start();
        foreach (DetailCurve detailCurve in boundaryDetailCurves[boundaryDetailCurves.Count - 1]) {
          doc.Delete(detailCurve.Id);
        }
        trans.Commit();
        /*删除细线*/
        this.boundaryDetailCurves.RemoveAt(boundaryDetailCurves.Count - 1);
        // top still holds the count before removal. At 2, stepping back to two points, the
        // straight outline kept in boundaryCurves[0] is drawn again.
        if (2 == top) {
          /*生成细线开始*/
          List<DetailCurve> DetailCurs = new List<DetailCurve>();
          Transaction transaction = new Transaction(this.doc, "生成细线");
          transaction.Start();
          foreach (Curve curve in boundaryCurves[0]) {
            DetailCurve detailCurve = doc.Create.NewDetailCurve(doc.ActiveView, curve);
            DetailCurs.Add(detailCurve);
          }
          transaction.Commit();
          /*生成细线*/
          boundaryDetailCurves[0] = DetailCurs;
        }
      } else if (clearAll) {  //清空所有线相关的属性
        // Clearing everything also resets boundaryCurves, so the Curve lists and their elements
        // stay in step.
        boundaryCurves.Clear();
        /*删除细线开始*/
        Transaction trans = new Transaction(this.doc, "删除细线");
        trans.Start();
        foreach (List<DetailCurve> Detailcurves in boundaryDetailCurves) {
          foreach (DetailCurve detailCurve in Detailcurves) {
            doc.Delete(detailCurve.Id);
          }
        }
        trans.Commit();
        /*删除细线*/
        boundaryDetailCurves.Clear();
      }
    }
    /// <summary>
    /// 根据已经生成的输入数据,生成从最后一个数据包到最后输入点的边界线。
    /// </summary>
private void DrawTailCurves() {
      // No triple means fewer than three points, and no tail is drawn.
      if (0 >= threePackers.Count) {
        return;
      }
      int index = this.threePackers.Count - 1;  //数据包的总数
      List<Curve> p = new List<Curve>();
      // When the last triple's point already sits on the last input point, the tail list stays
      // empty and only an empty transaction runs.
      if (!this.threePackers[index].GetRegisartPoint().IsAlmostEqualTo(inputPoints[top])) {
        p.AddRange(Utiltiy.GetNormalLineBoundryCurves(threePackers[index].GetRegisartPoint(),
                                     inputPoints[top],
                                     threePackers[index].GetParameters(1)));
      }
      // tailCurves is replaced, but tailDetailCurves is appended to. Both callers run
      // DeleteTailCurves beforehand, so that list starts empty.
      tailCurves = p;
      Transaction trans = new Transaction(this.doc, "生成细线");
      trans.Start();
      foreach (Curve detail in tailCurves) {
        this.tailDetailCurves.Add(doc.Create.NewDetailCurve(doc.ActiveView, detail));
      }
      trans.Commit();
    }
    /// <summary>
    /// 删除尾部临时线
    /// </summary>
private void DeleteTailCurves() {
      tailCurves.Clear();

      // A transaction opens on every call, even with nothing to delete.
      Transaction trans = new Transaction(this.doc, "删除细线");
      trans.Start();
      foreach (DetailCurve curve in tailDetailCurves) {
        doc.Delete(curve.Id);
      }
      trans.Commit();

      tailDetailCurves.Clear(); 
    }
    /// <summary>
    /// 如果只有一个点,永远可以生成;否则新点与已有点之间需要满足距离的限制。
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
private bool CheckDistance(OneInputDataPacker m) {
      bool q = true;
      // With one point or none there is nothing to be too close to.
      if (0 >= top) {
        return true;
      }

      List<XYZ> p = new List<XYZ>();
      // From three points on, only the new point and the last point are compared. With two points,
      // the new point is measured against both.
      if (2 <= top) {
        p = new List<XYZ>();
        p.Add(m.GetPoint(0));
        p.Add(inputPoints[top]);
        // The limit comes from the new packer's corner kind and its first parameter set.
        q = checker.IfCanUse(p, m.CornerKinde, m.GetParameters(0));
      } else {
        p = new List<XYZ>();
        p.Add(m.GetPoint(0));
        p.AddRange(inputPoints);
        q = checker.IfCanUse(p, m.CornerKinde, m.GetParameters(0));
      }

      return q;
    }

    /// <summary>
    /// 试生成掐角,不能生成则不符合规则
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
private bool CheckCorner(OneInputDataPacker m) {
      // Builds the same pair and triple AddOnePoint would build, then discards them. Only a
      // CornerMakerException counts as failure; any other exception passes to the caller.
      try {
        if (inputPoints.Count >= 2) {
          TwoInputDataPakcer two = new TwoInputDataPakcer(onePackers[onePackers.Count - 1], m);
          // Two existing points match the top == 2 case, where the first triple has no previous
          // point.
          if (inputPoints.Count == 2) {
            ThreeInputDataPacker ntemp = new ThreeInputDataPacker(twoPackers[twoPackers.Count - 1], two, null, false);
          } else {
            ThreeInputDataPacker ntemp = new ThreeInputDataPacker(twoPackers[twoPackers.Count - 1],
                                                                  two, threePackers[threePackers.Count - 1].GetRegisartPoint(), false);
          }
        }
      } catch (CornerMakerException) {
        return false;
      }
      return true;
    }
    /// <summary>
    /// 只需要考虑弯曲点,即最后两个点
    /// 1. 不能和弯曲点同点
    /// 2. 掐角正常工作。(这段逻辑放到其他判断中去。)
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
private bool CheckBendPoints(OneInputDataPacker m) {
      // With fewer than two points there is no pair, so there is no bend to compare.
      if (0 >= twoPackers.Count) {
        return true;
      }
      Curve p1 = twoPackers[twoPackers.Count - 1].GetLine(0);
      Curve p2 = twoPackers[twoPackers.Count - 1].GetLine(1);
      XYZ p11 = p1.GetEndPoint(1);
      XYZ p22 = p2.GetEndPoint(1);
      // IsAlmostEqualTo compares within Revit's tolerance, so a point barely off either line's end
      // point is also rejected.
      if (m.GetPoint(0).IsAlmostEqualTo(p11) ||
          m.GetPoint(0).IsAlmostEqualTo(p22)) {
        return false;
      }
      return true;
    }
  }
}

namespace ValteNia {
  /// <summary>
  /// 检查输入点之间的距离是否足够
  /// </summary>
  internal class DistanceChecker : IChecker {
    /// <summary>
    /// Multiplier on the clearance, set to 1.2 in the constructor.
    /// </summary>
    private double factor;
public bool IfCanUse(List<XYZ> points, CornerKindEnum cornerKind, Dictionary<UseParameterEnum,
                                                                                                double> parameters) {
      // Starts from the width and takes the larger of it and the corner's own size. For example,
      // Chamfer with Width 100 and Distance 150 gives 150, times 1.2 is 180, so points 170 apart
      // fail. A missing key throws KeyNotFoundException.
      double ac = parameters[UseParameterEnum.Width];
      switch (cornerKind) {
  //管道的直径。
      case CornerKindEnum.SingleChamfer:
          ac = Math.Max(ac, parameters[UseParameterEnum.Distance]);
        break;
      case CornerKindEnum.Chamfer:
          ac = Math.Max(ac, parameters[UseParameterEnum.Distance]);
        break;
      case CornerKindEnum.ArcAngle:
        ac = Math.Max(ac, parameters[UseParameterEnum.Radius]);
        break;
      // RightAngle, like any kind not listed, keeps the width alone.
      case CornerKindEnum.RightAngle:
        break;
      }
      ac = factor * ac;
      // Abs keeps a negative parameter from producing a negative limit that every distance would
      // pass.
      ac = Math.Abs(ac);
      return AllPointsFarEnough(points, ac);
    }
/// <summary>
/// Tests each unordered pair once. The test is strict, so a distance equal to o passes, and fewer
/// than two points always pass.
/// </summary>
private bool AllPointsFarEnough(List<XYZ> m, double o) {
      for (int ab = 0; ab < m.Count; ab++) {
        for (int ac = ab; ac < m.Count; ac++) {
          if (ab == ac) {
            ;
          } else {
            if (m[ab].DistanceTo(m[ac]) < o) {
              return false;
            }
          }
        }
      }
      return true;
    }
public DistanceChecker() {
   factor = 1.2;
    }
  }
}
