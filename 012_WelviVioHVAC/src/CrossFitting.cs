/*
 * Joins four selected ducts with a cross fitting: two parallel ducts on one axis and two on a
 * perpendicular axis. connectAlignment first runs MeetFittingCondition. If a pair of picks lies on
 * one duct, it takes the alignment from the original ducts (GetAlignmentBeforeSperate) and splits
 * them (GetNewdDucts); otherwise GetAlignment checks the four ducts directly. The two alignments
 * found are reduced to one of nine cases, and GetFamilyName picks a family from the list each
 * subclass gives in GetNineFamilyNames. The instance is placed and rotated, then resized and
 * connected inside a sub-transaction that is rolled back unless it commits; failures return false
 * and set ErrorString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Public;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 对正类
    /// </summary>
    public class CrossConnAlignment : ConnAlignment
    {
        #region 构造函数

        public CrossConnAlignment(Document doc) : base(doc) { }

        #endregion

        #region 基类重写方法

        //对正实现
        public override bool connectAlignment(List<Duct> ducts, List<XYZ> points)
        {
            // Declared outside the try so the finally block can roll it back after an early return
            // or an exception.
            SubTransaction subTrans = null;
            bool ret = false;
            try
            {
                //判断是否完全符合对正条件
                if (!MeetFittingCondition(ducts,points))
                {
                    // MeetFittingCondition has already set ErrorString for the rule that failed.
                    return false;
                }
                List<Alignments> alignList;
                //是否需要分隔风管，若需要则执行分隔风管对正，否则执行常规分支
                List<Duct> newDucts = ducts;
                // Equal UniqueIds at indices 0 and 1, or at 2 and 3, mean two points were picked
                // on one duct, which must be split into two ducts before a fitting can sit between
                // them.
                if (ducts[0].UniqueId == ducts[1].UniqueId || ducts[2].UniqueId == ducts[3].UniqueId)
                {
                    // The alignment is read from the ducts as selected, before GetNewdDucts
                    // replaces them.
                    alignList = GetAlignmentBeforeSperate(ducts);
                    //生成新风管，否则无法对正
                    newDucts = GetNewdDucts(ducts, points);
                    if (newDucts == null || alignList == null)
                    {
                        return false;
                    }
                }
                else
                {
                    //检查两风管是否存在可对正情形
                    alignList = GetAlignment(newDucts);
                }

                // The following steps need exactly two alignments; on the GetAlignment path these
                // are one vertical and one horizontal.
                if (alignList == null || alignList.Count != 2)
                {
                    ErrorString = "风管对正形式错误";
                    return false;
                }
              
                //获取风管信息
                HYPiping<Duct> hybranchDuct = new HYPiping<Duct>(newDucts[0]);
                HYPiping<Duct> hymainDuct = new HYPiping<Duct>(newDucts[1]);
                HYPiping<Duct> hyCurrentDuct = new HYPiping<Duct>(newDucts[2]);
                HYPiping<Duct> hyOtherMainDuct = new HYPiping<Duct>(newDucts[3]);
                // Each duct's connector is the one nearest the branch duct's start; the branch
                // itself uses the connector nearest the current duct's start. This picks the ends
                // that face the fitting.
                Connector branchDuctConnector =  hybranchDuct.GetCloseConnector(hyCurrentDuct.StartConnector.Origin);
                Connector currentDuctConnector = hyCurrentDuct.GetCloseConnector(hybranchDuct.StartConnector.Origin);
                Connector mainDuctConnector = hymainDuct.GetCloseConnector(hybranchDuct.StartConnector.Origin);
                Connector otherMainDuctConnector = hyOtherMainDuct.GetCloseConnector(hybranchDuct.StartConnector.Origin);
                //判断是否存在一处已经连接
                if (branchDuctConnector.IsConnected || mainDuctConnector.IsConnected
                    || currentDuctConnector.IsConnected || otherMainDuctConnector.IsConnected)
                {
                    BelbeTec.Show("当前连接状态正确，不需此对正操作。");
                    return false;
                }

                NineAlignments nineAlignment = GetOneAlignInNineAlignments(alignList);
                String familyName = "";
                //获取对应对正编号的族名字
                GetFamilyName(newDucts, nineAlignment, ref familyName);
                FamilyInstance crossFamilyInstance = GetFamilyInstance(Doc, newDucts, familyName, false);
                if (crossFamilyInstance == null)
                {
                    ErrorString = "族名字不存在，无法创建变径";
                    return false;
                }
                // Rotation runs before the sub-transaction starts, so a rollback below does not
                // undo it.
                RotateElementToAlignAllDucts(crossFamilyInstance, branchDuctConnector, mainDuctConnector, currentDuctConnector, Doc);

                subTrans = new SubTransaction(Doc);
                subTrans.Start();
                // Connector order matches the duct roles 0 to 3.
                List<Connector> connectors = new List<Connector>() { branchDuctConnector, mainDuctConnector, currentDuctConnector, otherMainDuctConnector};
                ModifySizeAndConnect(connectors, crossFamilyInstance);
                subTrans.Commit();

                ret = true;
            }
            catch (Exception exc)
            {
                // Stores the full exception text, including the stack trace; the finally block
                // still runs.
                ErrorString = exc.ToString();
                return false;
            }
            finally
            {
                if (subTrans != null)
                {
                    // Rolls back only when Commit was not reached, for example when
                    // ModifySizeAndConnect throws.
                    TransactionStatus ts = subTrans.GetStatus();
                    if (TransactionStatus.Committed != ts)
                    {
                        subTrans.RollBack();
                    }
                }
            }

            return ret;
        }
       
        #endregion

        //检查风管选择是否满足对正的必须条件
        public override bool MeetFittingCondition(List<Duct> ducts, List<XYZ> points)
        {
            // Every duct needs a pick point at the same index, and there must be exactly four of
            // each.
            if (ducts.Count != 4 || points.Count != 4)
            {
                ErrorString = "数量不满足对正规则";
                return false;
            }
            HYPiping<Duct> hyFirstDuct = new HYPiping<Duct>(ducts[0], points[0]);
            HYPiping<Duct> hySecondDuct = new HYPiping<Duct>(ducts[1], points[1]);
            HYPiping<Duct> hyThirdDuct = new HYPiping<Duct>(ducts[2], points[2]);
            HYPiping<Duct> hyFourthDuct = new HYPiping<Duct>(ducts[3], points[3]);

            // All four picks on one duct leave nothing to join.
            if (hyFirstDuct.Piping.Id.Equals(hySecondDuct.Piping.Id) && hyFirstDuct.Piping.Id.Equals(hyThirdDuct.Piping.Id)
                    && hyFirstDuct.Piping.Id.Equals(hyFourthDuct.Piping.Id))
            {
                ErrorString = "所选风管属于同一个管道";
                return false;
            }

            // Only ducts 0 and 1, or ducts 2 and 3, may be the same element, which is the split
            // case in connectAlignment; each cross pairing (0-2, 0-3, 1-2, 1-3) must use different
            // ducts.
            if (hyFirstDuct.Piping.Id.Equals(hyThirdDuct.Piping.Id))
            {
                ErrorString = "对正风管不能相交";
                return false;
            }

            if (hyFirstDuct.Piping.Id.Equals(hyFourthDuct.Piping.Id))
            {
                ErrorString = "对正风管不能相邻";
                return false;
            }

            if (hySecondDuct.Piping.Id.Equals(hyThirdDuct.Piping.Id))
            {
                ErrorString = "对正风管不能相交";
                return false;
            }

            if (hySecondDuct.Piping.Id.Equals(hyFourthDuct.Piping.Id))
            {
                ErrorString = "对正风管不能相邻";
                return false;
            }

            #region 新的判断条件
            // Required layout: ducts 2 and 3 perpendicular to duct 0, duct 1 parallel to duct 0,
            // and duct 3 parallel to duct 2. For example, ducts 0 and 1 run along X while ducts 2
            // and 3 run along Y.
            if (!hyFirstDuct.IsVertical(ducts[2]))
            {
                ErrorString = "第三根风管需要与第一根垂直";
                return false;
            }
            if (!hyFirstDuct.IsVertical(ducts[3]))
            {
                ErrorString = "第四根风管需要与第一根垂直";
                return false;
            }
            if (!hyFirstDuct.IsParallel(ducts[1]))
            {
                ErrorString = "第二根风管需要与第一根平行";
                return false;
            }
            if (!hyThirdDuct.IsParallel(ducts[3]))
            {
                ErrorString = "第四根风管需要与第三根平行";
                return false;
            }
            #endregion
            return true;
        }

        //获取对正情形(选择的风管含两种或两种以上管道类型)
        public override List<Alignments> GetAlignmentBeforeSperate(List<Duct> ducts)
        {
            //对正第四根风管和第四根风管的第四根分支风管时（新生成的第一根风管），
            //第一第二根风管(两者Piping相同)与第四第五根（两者Piping相同）风管可能类型不一样
            //检查第一第二根风管和第四根风管是否有可对正情形
            if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                // Both pairs share an element, so three ducts are passed (0, 1 and 3), where ducts
                // 0 and 1 are the same element.
                List<Duct> twoDucts = new List<Duct> { ducts[0], ducts[1], ducts[3] };
                return GetAlignmentTeeBeforeSperate(twoDucts);
            }
            //检查第一第二根风管和第四根第三根风管是否有可对正情形情形
            else if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId != ducts[3].UniqueId)
            {
                // Only the first pair shares an element; duct 0 stands for it and is checked
                // against both separate ducts 2 and 3.
                List<Duct> twoDucts = new List<Duct> { ducts[0], ducts[2], ducts[3] };
                return GetAlignmentByYShapeTee(twoDucts);
            }
            //检查第一第二根第四根风管和第三风管是否有可对正情形
            else if (ducts[0].UniqueId != ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                // Only the second pair shares an element; duct 3 stands for it alongside the
                // separate ducts 0 and 1.
                List<Duct> twoDucts = new List<Duct> { ducts[0], ducts[1], ducts[3] };
                return GetAlignmentByRoundAngleTee(twoDucts);
            }
            // connectAlignment calls this only when at least one pair shares an element, so it
            // never receives this null.
            return null;
        }

        //获取新生成风管
        public override List<Duct> GetNewdDucts(List<Duct> ducts, List<XYZ> points)
        {
            //第一第二根风管(第一第二根风管Piping相同)与第四第五根风管（两者Piping相同）风管可能类型不一样
            //需要修改第一根风管
            if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                //第一第二根风管类型不一样，那么由第一第二根风管生成第三第四根新风管
                List<Duct> duct1And3 = GetDuctsBySperateDuct(ducts[0], ducts[3], points[0]);
                // The call above splits ducts[0] near points[0], with ducts[3] as its second
                // argument; a null result aborts the whole operation.
                if (duct1And3 == null)
                {
                    return null;
                }
                //第四第五根风管类型不一样，那么由duct1生成duct3和duct4新风管
                List<Duct> duct3And4 = GetDuctsBySperateDuct(ducts[3],duct1And3[0], points[2]);
                // The second split must follow the first, because it takes the first new duct,
                // duct1And3[0], as its second argument.
                if (duct3And4 == null)
                {
                    return null;
                }
                // Results are returned in the same role order as the selection, so the connector
                // lookup in connectAlignment still applies.
                return new List<Duct> { duct1And3[0], duct1And3[1], duct3And4[0], duct3And4[1] };
            }

            else if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId != ducts[3].UniqueId)
            {
                //第一第二根风管类型不一样，那么由第一第二根风管生成第三第四根新风管
                List<Duct> duct1And3 = GetDuctsBySperateDuct(ducts[0], ducts[3], points[0]);
                if (duct1And3 == null)
                {
                    return null;
                }
                // Only the first pair is replaced; ducts 2 and 3 were already separate.
                return new List<Duct> { duct1And3[0], duct1And3[1], ducts[2], ducts[3] };
            }

            else if (ducts[0].UniqueId != ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                //第一第二根风管类型不一样，那么由第三第四根风管生成第一第二根新风管
                List<Duct> duct3And1 = GetDuctsBySperateDuct(ducts[3],ducts[0], points[2]);
                // The call above splits ducts[3] near points[2] with ducts[0] as its second
                // argument; the first pair is kept as selected.
                if (duct3And1 == null)
                {
                    return null;
                }
                return new List<Duct> { ducts[0], ducts[1], duct3And1[0], duct3And1[1] };
            }
            // points[1] and points[3] are not read by any branch.
            return null;
        }

       
        //获取可行的对正情形
        public override List<Alignments> GetAlignment(List<Duct> ducts)
        {
            // Both vertical checks and the first horizontal check use the Z axis of duct 0's
            // connector nearest duct 1's start as their reference direction.
            HYPiping<Duct> hyMainDuct = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyBranchDuct = new HYPiping<Duct>(ducts[1]);
            Connector mainDuctConnector = hyMainDuct.GetCloseConnector(hyBranchDuct.StartConnector.Origin);
            DetermineTwoDuctsAlignment detTwoAlignVer = new DetermineTwoDuctsAlignment(mainDuctConnector.CoordinateSystem.BasisZ, ducts[0], ducts[1]);
            List<Alignments> ducltAligmentVer = detTwoAlignVer.GetVerticalAlignmentsByTwoDucts();
            if (ducltAligmentVer.Count <= 0)
            {
                ErrorString = "没找到支风管主风管对正情形";
                return null;
            }
            //判断第二根风管和第三风管是否能对正
            List<Alignments> ducltAligmentVer2 = new DetermineTwoDuctsAlignment(mainDuctConnector.CoordinateSystem.BasisZ, ducts[0], ducts[2]).GetVerticalAlignmentsByTwoDucts();
            if (ducltAligmentVer2.Count <= 0)
            {
                ErrorString = "没找到支风管和对正支风管对正情形";
                return null;
            }
            List<Alignments> ducltAlignmentCirVer = ducltAligmentVer.Intersect(ducltAligmentVer2).ToList();
            if (ducltAlignmentCirVer.Count <= 0)
            {
                ErrorString = "没有可行情形";
                return null;
            }
            //判断第三第四根风管是否能对正
            DetermineTwoDuctsAlignment detTwoAlignVerBo = new DetermineTwoDuctsAlignment(-mainDuctConnector.CoordinateSystem.BasisX, ducts[2], ducts[3]);
            List<Alignments> ducltAligmentVerBo = detTwoAlignVerBo.GetVerticalAlignmentsByTwoDucts();
            if (ducltAligmentVerBo.Count <= 0)
            {
                ErrorString = "没找到主风管对正支风管对正情形";
                return null;
            }
            ducltAlignmentCirVer = ducltAlignmentCirVer.Intersect(ducltAligmentVerBo).ToList();
            if (ducltAlignmentCirVer.Count <= 0)
            {
                ErrorString = "没有可行情形";
                return null;
            }
            else if (ducltAlignmentCirVer.Count > 1)
            {
                ducltAlignmentCirVer.Clear();
                ducltAlignmentCirVer.Add(Alignments.LF);
            }


            // The horizontal checks use only pairs 0-1 and 2-3; pair 0-2 is not checked
            // horizontally.
            List<Alignments> ducltAligmentHor = detTwoAlignVer.GetHorizontalAlignmentsByTwoDucts();
            if (ducltAligmentHor.Count <= 0)
            {
                ErrorString = "没找到支风管主风管对正情形";
                return null;
            }
            List<Alignments> ducltAligmentHorBo = detTwoAlignVerBo.GetHorizontalAlignmentsByTwoDucts();
            if (ducltAligmentHorBo.Count <= 0)
            {
                ErrorString = "没找到主风管对正支风管对正情形";
                return null;
            }
            List<Alignments> ducltAlignmentCirHor = ducltAligmentHor.Intersect(ducltAligmentHorBo).ToList();
            if (ducltAlignmentCirHor.Count <= 0)
            {
                ErrorString = "没有可行情形";
                return null;
            }
            else if (ducltAlignmentCirHor.Count > 1)
            {
                ducltAlignmentCirHor.Clear();
                ducltAlignmentCirHor.Add(Alignments.CT);
            }
            // The union gives the vertical entry first and the horizontal entry second; it has one
            // entry if both are the same value, which connectAlignment rejects.
            ducltAlignmentCirVer = ducltAlignmentCirVer.Union(ducltAlignmentCirHor).ToList();
            return ducltAlignmentCirVer;
        }

        //获取族名字接口
        public override bool GetFamilyName(List<Duct> ducts, NineAlignments na, ref String familyName)
        {
            // Each case takes the name at its index in enum-case order: VerticleVerticleLevel
            // takes 0 and HorizontalHorizontal takes 8. The method always returns false and
            // reports only through familyName.
            List<String> familyNames = GetNineFamilyNames();
            switch (na)
            {
                case NineAlignments.VerticleVerticleLevel:
                    familyName = familyNames[0];
                    break;
                case NineAlignments.VerticleVerticalHorizontal:
                    familyName = familyNames[1];
                    break;
                case NineAlignments.VerticleHorizontal:
                    familyName = familyNames[2];
                    break;
                case NineAlignments.LevelVerticleLevel:
                    familyName = familyNames[3];
                    break;
                case NineAlignments.LevelVerticalHorizontal:
                    familyName = familyNames[4];
                    break;
                case NineAlignments.LevelHorizontal:
                    familyName = familyNames[5];
                    break;
                case NineAlignments.HorizontalVerticleLevel:
                    familyName = familyNames[6];
                    break;
                case NineAlignments.HorizontalVerticalHorizontal:
                    familyName = familyNames[7];
                    break;
                case NineAlignments.HorizontalHorizontal:
                    familyName = familyNames[8];
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// 弧形跨接类
    /// </summary>
    public class RoundAngleCrossAlignment:CrossConnAlignment
    {
        #region 构造函数

        public RoundAngleCrossAlignment(Document doc) : base(doc) { }

        #endregion

        #region 基类重写方法

        //九个不同族的名字，必须与实际族名字一致
        public override List<String> GetNineFamilyNames()
        {
            // Order matters: GetFamilyName takes entry 0 for VerticleVerticleLevel through entry 8
            // for HorizontalHorizontal, so reordering changes which family each case loads.
            return new List<String>()
            {
                "LF_L0_L1 弧形跨接",
                "LF_L0_R1 弧形跨接",
                "LF_R0_L1 弧形跨接",
                "LF_R0_R1 弧形跨接",
                "CT_L0_L1 弧形跨接",
                "CT_L0_R1 弧形跨接",
                "CT_R0_L1 弧形跨接",
                "CT_R0_R1 弧形跨接",
                "CT_C0_C1 弧形跨接"
            };
        }

        #endregion
    }

    /// <summary>
    /// 直角跨接类
    /// </summary>
    public class RightAngleCrossAlignment : CrossConnAlignment
    {
        #region 构造函数

        public RightAngleCrossAlignment(Document doc) : base(doc) { }

        #endregion

        #region 基类重写方法

        //九个不同族的名字，必须与实际族名字一致
        public override List<String> GetNineFamilyNames()
        {
            // Same index order as the arc-shaped list, so each case maps to the same position
            // here.
            return new List<String>()
            {
                "LF_L0_L1 直角跨接",
                "LF_L0_R1 直角跨接",
                "LF_R0_L1 直角跨接",
                "LF_R0_R1 直角跨接",
                "CT_L0_L1 直角跨接",
                "CT_L0_R1 直角跨接",
                "CT_R0_L1 直角跨接",
                "CT_R0_R1 直角跨接",
                "CT_C0_C1 直角跨接"
            };
        }

        #endregion
    }

    /// <summary>
    /// 旋流插接式跨接类
    /// </summary>
    public class IntubationCrossAlignment : CrossConnAlignment
    {
        #region 构造函数

        public IntubationCrossAlignment(Document doc) : base(doc) { }

        #endregion

        #region 基类重写方法

        //九个不同族的名字，必须与实际族名字一致
        public override List<String> GetNineFamilyNames()
        {
            // Same index order as the other two lists; GetFamilyName reads them by position only.
            return new List<String>()
            {
                "LF_L0_L1 旋流插接式跨接",
                "LF_L0_R1 旋流插接式跨接",
                "LF_R0_L1 旋流插接式跨接",
                "LF_R0_R1 旋流插接式跨接",
                "CT_L0_L1 旋流插接式跨接",
                "CT_L0_R1 旋流插接式跨接",
                "CT_R0_L1 旋流插接式跨接",
                "CT_R0_R1 旋流插接式跨接",
                "CT_C0_C1 旋流插接式跨接"
            };
        }

        #endregion
    }
}
