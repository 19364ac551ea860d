/*
 * Joins three ducts, the main, the branch and a third, with one placed tee fitting.
 * connectAlignment first calls MeetFittingCondition. It then either splits a single picked duct
 * into two pieces through GetNewdDucts or uses the three ducts as given, and derives a pair of
 * alignments from them. That pair is reduced to a NineAlignments value, which GetFamilyName and
 * GetNineFamilyNames turn into a family name. The fitting is then created and rotated, and it is
 * sized and connected inside a sub-transaction. Failures return false, usually with a message in
 * ErrorString; subclasses override only GetNineFamilyNames.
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
    /// <summary>
    /// Every method here relies on fixed slots: ducts and points come as three parallel lists,
    /// indexed 0, 1 and 2.
    /// </summary>
    public class RoundAngleTeeAlignment : TeeConnAlignment
    {
        #region 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RoundAngleTeeAlignment(Document doc) : base(doc)
        {
        }
        #endregion
        /// <summary>
        /// Returns true only after ModifySizeAndConnect and Commit both complete. Every early exit
        /// and any caught exception returns false.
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

                // Remains the caller's list unless the split branch below replaces it.
                List<Duct> newDucts = ducts;


                //如果类型为主管和支管   //对齐符合坐标同向
                if (ducts[0].UniqueId == ducts[1].UniqueId)
                {
                    // Slots 0 and 1 name the same duct element, so that duct is split at
                    // points[0]. The alignments are read from the unsplit list before GetNewdDucts
                    // puts the two pieces into slots 0 and 1.
                    diffAlignments = GetAlignmentBeforeSperate(ducts);
                    newDucts = GetNewdDucts(ducts, points);
                    // A null from either call ends the run without this method setting
                    // ErrorString.
                    if (newDucts == null || diffAlignments == null)
                    {
                        return false;
                    }
                }
                else //主管与支管在一条直线上  
                {
                    // With three distinct ducts, the alignments come straight from
                    // GetAlignmentByRoundAngleTee.
                    diffAlignments = GetAlignment(newDucts);
                }

                // Exactly two alignments must come back. Any other count, zero included, is
                // rejected before any connector is read.
                if (diffAlignments == null || diffAlignments.Count != 2)
                {
                    ErrorString = Languages.BackLanguage.GetStringForName(2946);
                    return false;
                }
                HYPiping<Duct> duct1 = new HYPiping<Duct>(newDucts[0]);
                HYPiping<Duct> duct2 = new HYPiping<Duct>(newDucts[1]);
                // Only the third duct is wrapped together with its picked point; the first two are
                // wrapped without one.
                HYPiping<Duct> duct3 = new HYPiping<Duct>(newDucts[2], points[2]);

                //查看主支管是否有连接
                Connector closeConnector1 = duct1.GetCloseConnector(duct3.StartConnector.Origin,false);
                Connector closeConnector2 = duct3.GetCloseConnector(duct1.StartConnector.Origin, false);
                Connector closeConnector3 = duct2.GetCloseConnector(duct1.StartConnector.Origin, false);

                // The three ends tested are duct1's end nearest duct3's start, duct3's end nearest
                // duct1's start, and duct2's end nearest duct1's start. If any of them is already
                // connected, the message is shown through BelbeTec.Show, ErrorString is not set,
                // and no fitting is created.
                if (closeConnector1.IsConnected || closeConnector3.IsConnected || closeConnector2.IsConnected)
                {
                    BelbeTec.Show(Languages.BackLanguage.GetStringForName(2972));
                    return false;
                }

                //获取绘制族的对齐方式
                NineAlignments nineAlignments = GetOneAlignInNineAlignments(diffAlignments);

                // GetFamilyName fills this in. It stays empty if the alignment falls to that
                // method's default branch.
                string createFamliyName = string.Empty;

                //判断族名是否更换
                bool changeName = GetFamilyName(newDucts, nineAlignments, ref createFamliyName);

                //获取无连接件的族(族位置不与风管相交，转动不必须)  族名与对齐方式不符合  需更换族名   
                FamilyInstance fitting = GetFamilyInstance(Doc, newDucts, createFamliyName, changeName);



                // A null fitting stops the run before rotation, and before the sub-transaction
                // exists.
                if (fitting == null)
                {
                    ErrorString = Languages.BackLanguage.GetStringForName(3012);
                    return false;
                }

                //将族转动到与所有风管平行
                RotateElementToAlignAllDucts(fitting, closeConnector1, closeConnector3, closeConnector2, Doc);

                // Only the size change and the connection run inside this sub-transaction. The
                // fitting was already created and rotated before Start.
                subTransaction = new SubTransaction(Doc);
                subTransaction.Start();

                //所有风管和大小一直则连接，不一直则修改
                List<Connector> connectors = new List<Connector>
                {
                    closeConnector1, closeConnector3, closeConnector2
                };

                // Connectors are passed in the order duct1, duct2, duct3, the same order used in
                // the RotateElementToAlignAllDucts call above.
                ModifySizeAndConnect(connectors, fitting);
                subTransaction.Commit();
                // Set only once Commit has returned.
                b = true;
            }
            catch (Exception e)
            {
                // Stores the exception's full ToString text, stack trace included, as the message.
                ErrorString = e.ToString();
                return false;
            }
            finally
            {
                if (subTransaction != null)
                {
                    // If the run ended before the sub-transaction was created, nothing happens
                    // here. Otherwise anything left uncommitted, such as after an exception in
                    // ModifySizeAndConnect, is rolled back.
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
        /// Checks run in a fixed order, and the first failure sets ErrorString and returns false.
        /// Because of that order, the all-three-same message wins over the pairwise ones. Slots 0
        /// and 1 sharing one element is not rejected; that is the case connectAlignment splits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool MeetFittingCondition(List<Duct> ducts, List<XYZ> points)
        {
            if (ducts.Count != 3 || points.Count != 3)
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3042);
                return false;
            }
            // Each duct is wrapped together with its own picked point.
            HYPiping<Duct> hPiping1 = new HYPiping<Duct>(ducts[0], points[0]);
            HYPiping<Duct> hPiping2 = new HYPiping<Duct>(ducts[1], points[1]);
            HYPiping<Duct> hPiping3 = new HYPiping<Duct>(ducts[2], points[2]);

            //这几个风管同类型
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
            //支管和圆形连接
            if (hPiping2.Piping.Id.Equals(hPiping3.Piping.Id))
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3144);
                return false;
            }
            //主风管和圆形必须在一条竖线
            if (hPiping1.IsVertical(ducts[2]) == false)
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3186);
                return false;
            }
            //主风管和支风管必须在一条线
            if (hPiping1.IsParallel(ducts[1]) == false)
            {
                ErrorString = Languages.BackLanguage.GetStringForName(3222);
                return false;
            }
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Alignments> GetAlignment(List<Duct> ducts)
        {
            // connectAlignment reaches this only for three distinct ducts; the split case uses
            // GetAlignmentBeforeSperate instead.
            return GetAlignmentByRoundAngleTee(ducts);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Duct> GetNewdDucts(List<Duct> ducts, List<XYZ> points)
        {
            // Splits slot 0 at points[0], with the third duct passed alongside. A null result
            // makes connectAlignment stop.
            List<Duct> sperateDucts = GetDuctsBySperateDuct(ducts[0], ducts[2], points[0]);
            if (sperateDucts == null)
            {
                return null;
            }
            // The two pieces take slots 0 and 1 and the third duct stays in slot 2, keeping the
            // order every later step indexes by.
            return new List<Duct>() { sperateDucts[0], sperateDucts[1], ducts[2] };
        }

        /// <summary>
        /// Sets familyName and returns the orientation flag that connectAlignment hands to
        /// GetFamilyInstance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool GetFamilyName(List<Duct> ducts, NineAlignments na, ref string familyName)
        {
            List<string> nineFamilyNames = GetNineFamilyNames();
            HYPiping<Duct> duct1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> duct3 = new HYPiping<Duct>(ducts[2]);

            Connector connector1 = duct1.GetCloseConnector(duct3.StartConnector.Origin, false);
            Connector connector3 = duct3.GetCloseConnector(duct1.StartConnector.Origin, false);

            // True when connector3's Z basis matches connector1's X basis within IsAlmostEqualTo
            // tolerance. Both ends are chosen as in connectAlignment.
            bool changeName = connector3.CoordinateSystem.BasisZ.IsAlmostEqualTo(connector1.CoordinateSystem.BasisX);

            // Cases pair up as 0/1, 3/4 and 6/7: a set flag swaps to the partner name and returns
            // true. For example, LevelVerticleLevel (3) with the flag set gives nineFamilyNames[4]
            // and true, and with it clear gives [3] and false. Cases 2, 5 and 8 keep their own
            // index and return the flag unchanged.
            switch (na)
            {
                case NineAlignments.VerticleVerticleLevel: //0
                    if (changeName)
                    {
                        familyName = nineFamilyNames[1];
                        return true;
                    }

                    familyName = nineFamilyNames[0];
                    return false;
                case NineAlignments.VerticleVerticalHorizontal: //1
                    if (changeName)
                    {
                        familyName = nineFamilyNames[0];
                        return true;
                    }

                    familyName = nineFamilyNames[1];
                    return false;
                case NineAlignments.VerticleHorizontal: //2
                    familyName = nineFamilyNames[2];
                    return changeName;
                case NineAlignments.LevelVerticleLevel: //3
                    if (changeName)
                    {
                        familyName = nineFamilyNames[4];
                        return true;
                    }

                    familyName = nineFamilyNames[3];
                    return false;
                case NineAlignments.LevelVerticalHorizontal: //4
                    if (changeName)
                    {
                        familyName = nineFamilyNames[3];
                        return true;
                    }

                    familyName = nineFamilyNames[4];
                    return false;
                case NineAlignments.LevelHorizontal: //5
                    familyName = nineFamilyNames[5];
                    return changeName;
                case NineAlignments.HorizontalVerticleLevel: //6
                    if (changeName)
                    {
                        familyName = nineFamilyNames[7];
                        return true;
                    }

                    familyName = nineFamilyNames[6];
                    return false;
                case NineAlignments.HorizontalVerticalHorizontal: //7
                    if (changeName)
                    {
                        familyName = nineFamilyNames[6];
                        return true;
                    }

                    familyName = nineFamilyNames[7];
                    return false;
                case NineAlignments.HorizontalHorizontal: //8
                    familyName = nineFamilyNames[8];
                    return changeName;
                default:
                    // An unlisted value leaves familyName as the caller passed it and returns
                    // false.
                    return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<String> GetNineFamilyNames()
        {
            // Entry i must match NineAlignments value i as read in GetFamilyName; subclasses
            // replace only this list.
            return new List<String>()
            {
                Languages.BackLanguage.GetStringForName(3258), Languages.BackLanguage.GetStringForName(3304),
                Languages.BackLanguage.GetStringForName(3350), Languages.BackLanguage.GetStringForName(3396),
                Languages.BackLanguage.GetStringForName(3442), Languages.BackLanguage.GetStringForName(3488),
                Languages.BackLanguage.GetStringForName(3534), Languages.BackLanguage.GetStringForName(3580),
                Languages.BackLanguage.GetStringForName(3626)
            };
        }
    }
}
