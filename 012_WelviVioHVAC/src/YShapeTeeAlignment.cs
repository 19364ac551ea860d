/*
 * Joins a main duct to two further ducts through one placed tee, following the same route as
 * RoundAngleTeeAlignment but with different slot rules. Here slots 1 and 2 may name one duct
 * element, and GetNewdDucts splits it at points[1] so the main duct keeps slot 0.
 * MeetFittingCondition requires both other slots to pass IsVertical against slot 0. GetFamilyName
 * maps each NineAlignments value straight to a name, with no orientation swap. The fitting is
 * rotated, then sized and connected inside a sub-transaction that is rolled back unless committed.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using WelviVio.Public;
using WelviVio.Revit;
using System;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class YShapeTeeAlignment : TeeConnAlignment
    {
        #region 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YShapeTeeAlignment(Document doc) : base (doc)
        {
        }
        #endregion
        /// <summary>
        /// Same flow as the round-angle variant. The differences are which pair of slots triggers
        /// the split and which duct carries its picked point. Returns true only after Commit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool connectAlignment(List<Duct> ducts, List<XYZ> points)
        {
            bool b = false;
            SubTransaction subTransaction = null;
            try
            {
                bool bol = MeetFittingCondition(ducts, points);

                if (!bol)
                {
                    return false;
                }

                List<Alignments> diffAlignments;

                List<Duct> newDucts = ducts;


                //如果类型为主管和支管   //对齐符合坐标同向
                if (ducts[1].UniqueId == ducts[2].UniqueId)
                {
                    // Slots 1 and 2 are one duct element. The alignments are read before the
                    // split, and then GetNewdDucts swaps in the two pieces.
                    diffAlignments = GetAlignmentBeforeSperate(ducts);
                    newDucts = GetNewdDucts(ducts, points);
                    if (newDucts == null || diffAlignments == null)
                    {
                        return false;
                    }
                }
                else //主管与支管在一条直线上  
                {
                    // Three distinct ducts go straight to GetAlignmentByYShapeTee.
                    diffAlignments = GetAlignment(newDucts);
                }

                // Exactly two alignments are required; any other count is rejected.
                if (diffAlignments == null || diffAlignments.Count != 2)
                {
                    ErrorString = Languages.BackLanguage.GetStringForName(2946);
                    return false;
                }
                // Here it is the main duct that is wrapped with its picked point; the other two
                // are wrapped without one.
                HYPiping<Duct> duct1 = new HYPiping<Duct>(newDucts[0], points[0]);
                HYPiping<Duct> duct2 = new HYPiping<Duct>(newDucts[1]);
                HYPiping<Duct> duct3 = new HYPiping<Duct>(newDucts[2]);

                //查看主支管是否有连接
                Connector closeConnector1 = duct1.GetCloseConnector(duct3.StartConnector.Origin, false);
                Connector closeConnector2 = duct3.GetCloseConnector(duct1.StartConnector.Origin, false);
                Connector closeConnector3 = duct2.GetCloseConnector(duct1.StartConnector.Origin, false);

                // Any end that is already connected is reported through BelbeTec.Show, and the run
                // aborts before a fitting is made.
                if (closeConnector1.IsConnected || closeConnector3.IsConnected || closeConnector2.IsConnected)
                {
                    BelbeTec.Show(Languages.BackLanguage.GetStringForName(2972));
                    return false;
                }

                //获取绘制族的对齐方式
                NineAlignments nineAlignments = GetOneAlignInNineAlignments(diffAlignments);

                string createFamliyName = string.Empty;

                //判断族名是否更换
                bool changeName = GetFamilyName(newDucts, nineAlignments, ref createFamliyName);

                //获取无连接件的族(族位置不与风管相交，转动不必须)  族名与对齐方式不符合  需更换族名   
                FamilyInstance fitting = GetFamilyInstance(Doc, newDucts, createFamliyName, changeName);



                // changeName is always false here, because this class's GetFamilyName never
                // returns true. A null fitting aborts before rotation.
                if (fitting == null)
                {
                    ErrorString = Languages.BackLanguage.GetStringForName(3012);
                    return false;
                }

                //将族转动到与所有风管平行
                RotateElementToAlignAllDucts(fitting, closeConnector1, closeConnector3, closeConnector2, Doc);

                // Only sizing and connecting are wrapped here; creation and rotation already
                // happened.
                subTransaction = new SubTransaction(Doc);
                subTransaction.Start();

                //所有风管和大小一直则连接，不一直则修改
                List<Connector> connectors = new List<Connector>
                {
                    closeConnector1, closeConnector3, closeConnector2
                };

                // Connector order matches the rotation call: the ends of slot 0, slot 1 and slot
                // 2.
                ModifySizeAndConnect(connectors, fitting);
                subTransaction.Commit();
                b = true;
            }
            catch (Exception e)
            {
                // Any exception becomes a false result carrying its full text.
                ErrorString = e.ToString();
                return false;
            }
            finally
            {
                if (subTransaction != null)
                {
                    // Rolls back anything left uncommitted. It does nothing if the run ended
                    // before the sub-transaction was created.
                    TransactionStatus transactionStatus = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != transactionStatus)
                    {
                        subTransaction.RollBack();
                    }
                }
            }

            return b;
        }
        /// <summary>
        /// The first failing check sets ErrorString and returns false. Slot 0 may share an element
        /// with neither other slot, so the only shared pair left is slots 1 and 2, which is the
        /// split case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool MeetFittingCondition(List<Duct> ducts, List<XYZ> points)
        {
            if (ducts.Count != 3 || points.Count != 3)
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3042);
                return false;
            }
            HYPiping<Duct> hPiping1 = new HYPiping<Duct>(ducts[0], points[0]);
            HYPiping<Duct> hPiping2 = new HYPiping<Duct>(ducts[1], points[1]);
            HYPiping<Duct> hPiping3 = new HYPiping<Duct>(ducts[2], points[2]);

            //这几个管道同类型
            if (hPiping1.Piping.Id.Equals(hPiping2.Piping.Id) &&
                hPiping1.Piping.Id.Equals(hPiping3.Piping.Id))
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3070);
                return false;
            }

            //主管与圆形连接
            if (hPiping1.Piping.Id.Equals(hPiping3.Piping.Id))
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3102);
                return false;
            }
            //主管和支管连接
            if (hPiping1.Piping.Id.Equals(hPiping2.Piping.Id))
            {
                ErrorString = Languages.BackLanguage.GetStringForName(4500);
                return false;
            }
            //主风管和圆形必须在一条竖线
            if (hPiping1.IsVertical(ducts[2]) == false)
            {
                // Both slot 2 and slot 1 must pass IsVertical against slot 0; the round-angle
                // variant instead requires slot 1 to be parallel.
                ErrorString = Languages.BackLanguage.GetStringForName(3186);
                return false;
            }
            //主风管和支风管必须在一条竖线
            if (hPiping1.IsVertical(ducts[1]) == false)
            {
                ErrorString = Languages.BackLanguage.GetStringForName(4542);
                return false;
            }
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Alignments> GetAlignment(List<Duct> ducts)
        {
            return GetAlignmentByYShapeTee(ducts);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Duct> GetNewdDucts(List<Duct> ducts, List<XYZ> points)
        {
            // Splits slot 2 at points[1], with slot 0 passed alongside. In the split case slot 1
            // is the same element as slot 2, so its picked point lies on the duct being split.
            List<Duct> sperateDucts = GetDuctsBySperateDuct(ducts[2], ducts[0], points[1]);
            if (sperateDucts == null)
            {
                return null;
            }

            // The main duct stays in slot 0 and the two pieces fill slots 1 and 2.
            return new List<Duct> { ducts[0], sperateDucts[0], sperateDucts[1] };
        }
        /// <summary>
        /// Direct lookup: NineAlignments value i gives nineFamilyNames[i], so LevelHorizontal (5)
        /// gives entry 5. ducts is never read, and false is returned for every value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool GetFamilyName(List<Duct> ducts, NineAlignments na, ref string familyName)
        {
            List<string> nineFamilyNames = GetNineFamilyNames();

            switch (na)
            {
                case NineAlignments.VerticleVerticleLevel: //0
                    familyName = nineFamilyNames[0];
                    break;
                case NineAlignments.VerticleVerticalHorizontal: //1
                    familyName = nineFamilyNames[1];
                    break;
                case NineAlignments.VerticleHorizontal: //2
                    familyName = nineFamilyNames[2];
                    break;
                case NineAlignments.LevelVerticleLevel: //3
                    familyName = nineFamilyNames[3];
                    break;
                case NineAlignments.LevelVerticalHorizontal: //4
                    familyName = nineFamilyNames[4];
                    break;
                case NineAlignments.LevelHorizontal: //5
                    familyName = nineFamilyNames[5];
                    break;
                case NineAlignments.HorizontalVerticleLevel: //6
                    familyName = nineFamilyNames[6];
                    break;
                case NineAlignments.HorizontalVerticalHorizontal: //7
                    familyName = nineFamilyNames[7];
                    break;
                case NineAlignments.HorizontalHorizontal: //8
                    familyName = nineFamilyNames[8];
                    break;
            }

            // An unlisted value leaves familyName as the caller passed it.
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<String> GetNineFamilyNames()
        {
            // List position must match the NineAlignments value; TShapeTeeAlignment overrides only
            // this list.
            return new List<String>()
            {
                Languages.BackLanguage.GetStringForName(4578), Languages.BackLanguage.GetStringForName(4620),
                Languages.BackLanguage.GetStringForName(4662), Languages.BackLanguage.GetStringForName(4704),
                Languages.BackLanguage.GetStringForName(4746), Languages.BackLanguage.GetStringForName(4788),
                Languages.BackLanguage.GetStringForName(4830), Languages.BackLanguage.GetStringForName(4872),
                Languages.BackLanguage.GetStringForName(4914)
            };
        }
    }
}
