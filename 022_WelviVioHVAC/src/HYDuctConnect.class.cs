/*
 * Copies duct sizes and angles into named parameters of duct fitting family instances, and builds
 * four-way cross fittings where ducts meet. Each private setter maps a type index to fitting
 * parameters and writes only to parameters that exist and are writable. The setters report their
 * outcome as an integer code, except ApplyBranchAngleParameters, which can throw. NewCrossFitting
 * runs inside a Revit SubTransaction: it orders the ducts, finds where the first and third cross,
 * and splits or pairs ducts so four free connectors meet at that point. It then creates the
 * fitting and commits, and rolls back whenever the commit was not reached.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接类
    /// </summary>
    public partial class HYDuctConnect
    {
        #region 设置管件尺寸
        /// <summary>
        /// 将风管尺寸复制到管件
        /// </summary>
        /// <param name="instance">管件实例</param>
        /// <param name="duct">要复制的风管</param>
        /// <param name="typeIndex">管件类型索引（1-5）</param>
        /// <param name="bCutSide">true时交换风管宽度与高度的取值顺序</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CopyDuctSizeToFitting(FamilyInstance instance, Duct duct, int typeIndex, bool bCutSide = false)
        {
            // The method returns -1 when there is no instance or no duct, and 0 when a diameter
            // was copied. It returns 1 when both rectangular sides were copied, -2 when the second
            // side could not be written, and -3 when the rectangular path never reached the second
            // side.
            if (instance == null || duct == null)
            {
                return -1;
            }
            Parameter duct1Par = null;
            Parameter duct2Par = null;
            // The diameter is tried first, and a successful diameter write returns at once. Width
            // and height are read only when the diameter path is skipped or fails.
            Parameter parDiameter = duct.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            // With bCutSide, the height becomes the first source and the width the second. For
            // example, a duct 0.8 wide and 0.4 high under type 1 sends 0.4 to W1 and 0.8 to H1.
            if (bCutSide)
            {
                duct1Par = duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                duct2Par = duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            }
            else
            {
                duct1Par = duct.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                duct2Par = duct.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            }
            Parameter target2Param = null;
            Parameter target1Param = null;
            Parameter targetAngleParam = null;
            bool bSucceed = false;
            // The source diameter must exist, be writable and hold a value. A read-only diameter
            // sends a round duct straight to the rectangular path.
            if (parDiameter != null && !parDiameter.IsReadOnly && parDiameter.HasValue)
            {
                // The type index names the parameter that receives the diameter: 角度1 for 1 and 5,
                // D1 for 2, and D for 3 and 4. An index outside 1 to 5 matches no case and leaves
                // bSucceed false.
                switch (typeIndex)
                {
                    case 1:
                        targetAngleParam = instance.GetParameter("角度1");
                        if (targetAngleParam != null && !targetAngleParam.IsReadOnly)
                        {
                            bSucceed = targetAngleParam.Set(parDiameter.AsDouble());
                        }
                        break;
                    case 2:
                        targetAngleParam = instance.GetParameter("D1");
                        if (targetAngleParam != null && !targetAngleParam.IsReadOnly)
                        {
                            bSucceed = targetAngleParam.Set(parDiameter.AsDouble());
                        }
                        break;
                    case 3:
                        targetAngleParam = instance.GetParameter("D");
                        if (targetAngleParam != null && !targetAngleParam.IsReadOnly)
                        {
                            bSucceed = targetAngleParam.Set(parDiameter.AsDouble());
                        }
                        break;
                    case 4:
                        targetAngleParam = instance.GetParameter("D");
                        if (targetAngleParam != null && !targetAngleParam.IsReadOnly)
                        {
                            bSucceed = targetAngleParam.Set(parDiameter.AsDouble());
                        }
                        break;
                    case 5:
                        targetAngleParam = instance.GetParameter("角度1");
                        if (targetAngleParam != null && !targetAngleParam.IsReadOnly)
                        {
                            bSucceed = targetAngleParam.Set(parDiameter.AsDouble());
                        }
                        break;
                }
                if (bSucceed)
                {
                    return 0;
                }
            }
            // This is reached with bSucceed false, because a true value has already returned 0.
            // Each case changes bSucceed only when its target is found and writable, so a missing
            // target keeps it false.
            if (duct1Par != null && !duct1Par.IsReadOnly && duct1Par.HasValue)
            {
                // The first side is written to W1, D2, D3, D3 and D4 for type indexes 1 to 5.
                switch (typeIndex)
                {
                    case 1:
                        target1Param = instance.GetParameter("W1");
                        if (target1Param != null && !target1Param.IsReadOnly)
                        {
                            bSucceed = target1Param.Set(duct1Par.AsDouble());
                        }
                        break;
                    case 2:
                        target1Param = instance.GetParameter("D2");
                        if (target1Param == null || target1Param.IsReadOnly)
                        {
                            break;
                        }
                        bSucceed = target1Param.Set(duct1Par.AsDouble());
                        break;
                    case 3:
                        target1Param = instance.GetParameter("D3");
                        if (target1Param == null || target1Param.IsReadOnly)
                        {
                            break;
                        }
                        bSucceed = target1Param.Set(duct1Par.AsDouble());
                        break;
                    case 4:
                        target1Param = instance.GetParameter("D3");
                        if (target1Param == null || target1Param.IsReadOnly)
                        {
                            break;
                        }
                        bSucceed = target1Param.Set(duct1Par.AsDouble());
                        break;
                    case 5:
                        target1Param = instance.GetParameter("D4");
                        if (target1Param != null && !target1Param.IsReadOnly)
                        {
                            bSucceed = target1Param.Set(duct1Par.AsDouble());
                        }
                        break;
                }
            }
            // The second side is written only after the first side succeeded; otherwise control
            // falls through to -3. Its targets are H1, D3, D4, D4 and D5 for indexes 1 to 5.
            if (duct2Par != null && !duct2Par.IsReadOnly && duct2Par.HasValue && bSucceed)
            {
                switch (typeIndex)
                {
                    case 1:
                        target2Param = instance.GetParameter("H1");
                        if (target2Param != null && !target2Param.IsReadOnly)
                        {
                            bSucceed = target2Param.Set(duct2Par.AsDouble());
                        }

                        break;
                    case 2:
                        target2Param = instance.GetParameter("D3");
                        if (target2Param != null && !target2Param.IsReadOnly)
                        {
                            bSucceed = target2Param.Set(duct2Par.AsDouble());
                        }

                        break;
                    case 3:
                        target2Param = instance.GetParameter("D4");
                        if (target2Param != null && !target2Param.IsReadOnly)
                        {
                            bSucceed = target2Param.Set(duct2Par.AsDouble());
                        }

                        break;
                    case 4:
                        target2Param = instance.GetParameter("D4");
                        if (target2Param != null && !target2Param.IsReadOnly)
                        {
                            bSucceed = target2Param.Set(duct2Par.AsDouble());
                        }

                        break;
                    case 5:
                        target2Param = instance.GetParameter("D5");
                        if (target2Param != null && !target2Param.IsReadOnly)
                        {
                            bSucceed = target2Param.Set(duct2Par.AsDouble());
                        }

                        break;
                }

                // -2 means the first side was stored but the second was missing, read-only or
                // rejected by Set, so the fitting can be left half updated.
                if (bSucceed)
                {
                    return 1;
                }
                else
                {
                    return -2;
                }
            }
            // -3 also covers a type index outside 1 to 5, a failed first side, and a height
            // parameter that is absent, read-only or empty.
            return -3;
        }
        #endregion

        #region 管件连接处角度
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int SetAngle(FamilyInstance instance, double angleValue, int typeIndex)
        {
            // A zero or negative value is refused with -1 before any parameter lookup.
            if (instance == null || angleValue <= 0)
            {
                return -1;
            }
            Parameter priAnglePar = null;
            // Indexes 1 to 6 select A1 to A6. Any other index leaves priAnglePar null and ends in
            // -2.
            switch (typeIndex)
            {
                case 1:
                    priAnglePar = instance.GetParameter("A1");
                    break;
                case 2:
                    priAnglePar = instance.GetParameter("A2");
                    break;
                case 3:
                    priAnglePar = instance.GetParameter("A3");
                    break;
                case 4:
                    priAnglePar = instance.GetParameter("A4");
                    break;
                case 5:
                    priAnglePar = instance.GetParameter("A5");
                    break;
                case 6:
                    priAnglePar = instance.GetParameter("A6");
                    break;
            }
            // 0 means Set stored the value. -2 covers a missing or read-only parameter, as well as
            // a Set call that returns false. The value is written exactly as passed.
            bool bSusceed = false;
            if (priAnglePar != null && !priAnglePar.IsReadOnly)
            {
                bSusceed = priAnglePar.Set(angleValue);
            }
            if (bSusceed)
            {
                return 0;
            }
            return -2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int SetSecondaryDimension(FamilyInstance instance, double angleValue, int typeIndex)
        {
            // The contract matches SetAngle: -1 for no instance or a non-positive value, 0 when
            // the value is stored, and -2 otherwise.
            if (instance == null || angleValue <= 0)
            {
                return -1;
            }
            Parameter priAnglePar = null;
            // Only indexes 1 to 5 map, to B1 to B5. Index 6 and above find nothing and give -2.
            switch (typeIndex)
            {
                case 1:
                    priAnglePar = instance.GetParameter("B1");
                    break;
                case 2:
                    priAnglePar = instance.GetParameter("B2");
                    break;
                case 3:
                    priAnglePar = instance.GetParameter("B3");
                    break;
                case 4:
                    priAnglePar = instance.GetParameter("B4");
                    break;
                case 5:
                    priAnglePar = instance.GetParameter("B5");
                    break;
            }
            bool bSusceed = false;
            if (priAnglePar != null && !priAnglePar.IsReadOnly)
            {
                bSusceed = priAnglePar.Set(angleValue);
            }
            if (bSusceed)
            {
                return 0;
            }
            return -2;
        }

        /// <summary>
        /// 求风管1与风管2的最大值
        /// </summary>
        /// <param name="duct1"></param>
        /// <param name="duct2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetLargerDuctSize(Duct duct1, Duct duct2)
        {
            // The wrappers supply two size readings per duct, and the result is the largest of all
            // four.
            HYPiping<Duct> pipe1 = new HYPiping<Duct>(duct1);
            HYPiping<Duct> pipe2 = new HYPiping<Duct>(duct2);
            double d1 = pipe1.GetWeightOrDiameter();
            double h1 = pipe1.GetHeightOrDiameter();
            double d2 = pipe2.GetWeightOrDiameter();
            double h2 = pipe2.GetHeightOrDiameter();
            // For example, first readings of 0.5 and 0.4 with second readings of 0.3 and 0.6 give
            // maxv1 0.5 and maxv2 0.6, so 0.6 is returned.
            double maxv1 = d1 >= d2 ? d1 : d2;
            double maxv2 = h1 >= h2 ? h1 : h2;
            return (maxv1 >= maxv2 ? maxv1 : maxv2);
        }

        /// <summary>
        /// 设置管件尺寸参数
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="angleValue"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int SetFittingHeight(FamilyInstance instance, double angleValue)
        {
            // Writes one value to 角度1 whatever the fitting type. It returns the same codes as
            // SetAngle: -1, 0 or -2.
            if (instance == null || angleValue <= 0)
            {
                return -1;
            }
            Parameter priAnglePar = null;
            priAnglePar = instance.GetParameter("角度1");
            bool bSusceed = false;
            if (priAnglePar != null && !priAnglePar.IsReadOnly)
            {
                bSusceed = priAnglePar.Set(angleValue);
            }
            if (bSusceed)
            {
                return 0;
            }
            return -2;
        }
        #endregion

        /// <summary>
        /// 设置三通支管的尺寸与角度
        /// </summary>
        /// <param name="target">管件实例</param>
        /// <param name="duct1">主管</param>
        /// <param name="duct2">支管</param>
        /// <param name="typeIndex">三通类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyBranchAngleParameters(FamilyInstance target, HYPiping<Duct> duct1, HYPiping<Duct> duct2, int typeIndex)
        {
            // Fetches the connectors of the main duct that relate to the branch duct. With fewer
            // than two, the angle stays 0 and only the sizes are written.
            IList<Connector> cons = duct1.GetAppropriateConnector(duct2.Piping);
            double angleValue = 0.0;
            if (cons != null && cons.Count > 1)
            {
                // Antiparallel BasisZ vectors, where the two connectors face each other on one
                // line, count as angle 0. Otherwise AngleTo gives radians between 0 and π from the
                // first connector to the reversed second. For example, +X and +Y give +X against
                // -Y, which is π/2.
                if (cons[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-cons[1].CoordinateSystem.BasisZ))
                {
                    angleValue = 0.0;
                }
                else
                {
                    angleValue = cons[0].CoordinateSystem.BasisZ.AngleTo(-cons[1].CoordinateSystem.BasisZ);
                }
            }
            // The branch duct's three size parameters are read once. Whether a diameter parameter
            // comes back decides between the round and the rectangular branch below.
            Parameter priDiameterPara = duct2.Piping.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            Parameter priHeightPara = duct2.Piping.GetParameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            Parameter priWeightPara = duct2.Piping.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            // Type 1 writes the branch size to D3, or to H2 and W3, and the angle to A2. Type 2
            // uses D5, H3, W5 and A3. Any other index writes nothing, and the method returns
            // without error.
            if (typeIndex == 1)
            {
                if (priDiameterPara != null)
                {
                    Parameter targetDiameterPar = target.GetParameter("D3");
                    if (targetDiameterPar != null && !targetDiameterPar.IsReadOnly)
                    {
                        targetDiameterPar.Set(priDiameterPara.AsDouble());
                    }
                }
                else
                {
                    // The branch width is stored in H2 and its height in W3. Each write is skipped
                    // when the target is missing or read-only.
                    Parameter targetDiameterPar = target.GetParameter("H2");
                    if (targetDiameterPar != null && !targetDiameterPar.IsReadOnly)
                    {
                        targetDiameterPar.Set(priWeightPara.AsDouble());
                    }
                    Parameter targetDWeightPar = target.GetParameter("W3");
                    if (targetDWeightPar != null && !targetDWeightPar.IsReadOnly)
                    {
                        targetDWeightPar.Set(priHeightPara.AsDouble());
                    }
                }
                // Angles of 0.0001 rad or less, including the facing case, are never written.
                if (angleValue > 0.0001)
                {
                    Parameter targetAnglePar = target.GetParameter("A2");
                    if (targetAnglePar != null && !targetAnglePar.IsReadOnly)
                    {
                        targetAnglePar.Set(angleValue);
                    }
                    else if (Math.Abs(angleValue - Math.PI / 2) > 0.0001)
                    {
                        // This is thrown only when A2 is missing or read-only and the angle
                        // differs from π/2 by more than 0.0001. A right-angle branch on a fitting
                        // without A2 passes silently. The message asks for the fitting to be
                        // changed to the other tee type.
                        throw new Exception("当前三通是正三通类型，连接的风管的角度不为90°，因此需要更换三通类型为斜三通类型。");
                    }
                }
            }
            else if (typeIndex == 2)
            {
                if (priDiameterPara != null)
                {
                    Parameter targetDiameterPar = target.GetParameter("D5");
                    if (targetDiameterPar != null && !targetDiameterPar.IsReadOnly)
                    {
                        targetDiameterPar.Set(priDiameterPara.AsDouble());
                    }
                }
                else
                {
                    Parameter targetDiameterPar = target.GetParameter("H3");
                    if (targetDiameterPar != null && !targetDiameterPar.IsReadOnly)
                    {
                        targetDiameterPar.Set(priWeightPara.AsDouble());
                    }
                    Parameter targetDWeightPar = target.GetParameter("W5");
                    if (targetDWeightPar != null && !targetDWeightPar.IsReadOnly)
                    {
                        targetDWeightPar.Set(priHeightPara.AsDouble());
                    }
                }
                // Mirrors the type 1 rule with A3. A non-right angle on a fitting without a
                // writable A3 throws, and the message asks for the opposite tee type.
                if (angleValue > 0.0001)
                {
                    Parameter targetAnglePar = target.GetParameter("A3");
                    if (targetAnglePar != null && !targetAnglePar.IsReadOnly)
                    {
                        targetAnglePar.Set(angleValue);
                    }
                    else if (Math.Abs(angleValue - Math.PI / 2) > 0.0001)
                    {
                        throw new Exception("当前三通是斜三通类型，连接的风管的角度不为90°，因此需要更换三通类型为正三通类型。");
                    }
                }
            }
        }

        /// <summary>
        /// 创建四通
        /// </summary>
        /// <param name="ducts">风管对象</param>
        /// <param name="direction">配合方向</param>
        /// <returns>true创建成功；false创建失败</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewCrossFitting(IList<Duct> ducts, XYZ direction = null)
        {
            // Becomes true only when a fitting is actually created, and is the return value.
            bool bConCreate = false;
            SubTransaction subCon = null;
            try
            {
                // Fewer than four ducts is rejected, but the catch block below replaces this
                // exception with the generic one. Only entries 0 to 3 of the ordered list are
                // used.
                if (ducts.Count < 4)
                {
                    throw new ArgumentNullException("ducts", "ducts 参数的管件个数必须等于 4，请检查输入的参数");
                }
                Document doc = ducts[0].Document;
                // The code below treats entries 0 and 1 of the ordered list as one run (ac, bc),
                // and entries 2 and 3 as the crossing run (c, d).
                IList<Duct> newList = OrderDuctsForTee(ducts);
                WelviVio.Revit.HYPiping<Duct> ac = new WelviVio.Revit.HYPiping<Duct>(newList[0]);
                WelviVio.Revit.HYPiping<Duct> bc = new WelviVio.Revit.HYPiping<Duct>(newList[1]);
                WelviVio.Revit.HYPiping<Duct> c = new WelviVio.Revit.HYPiping<Duct>(newList[2]);
                WelviVio.Revit.HYPiping<Duct> d = new WelviVio.Revit.HYPiping<Duct>(newList[3]);
                WelviVio.Revit.HYPiping<Duct> first, second;
                first = second = null;
                // A SubTransaction needs an open Transaction on doc. Every change from here on,
                // including duct splits, is undone by the finally block unless Commit is reached.
                subCon = new SubTransaction(doc);
                subCon.Start();
                // Finds the crossing point of the first and third ducts. If it is null, the method
                // regenerates, commits with no change and returns false.
                XYZ intersector = ac.IntersectionPoint(c.Piping);
                //如果AC相交
                if (intersector != null)
                {
                    // When ac and bc are the same duct, one duct runs through the crossing. It is
                    // split at that point, and sep[1] becomes the opposite leg. Otherwise bc is
                    // accepted only if it lies on ac's line.
                    if (ac.Piping.UniqueId == bc.Piping.UniqueId)
                    {
                        var sep = ac.Separate(intersector);
                        first = new WelviVio.Revit.HYPiping<Duct>(sep[1]);
                    }
                    else if (ac.IsPipingOnLine(bc.Piping))
                    {
                        first = new WelviVio.Revit.HYPiping<Duct>(bc.Piping);
                    }
                    // The same pairing is applied to the crossing run to produce the fourth leg.
                    if (c.Piping.UniqueId == d.Piping.UniqueId)
                    {
                        var sep = c.Separate(intersector);
                        second = new WelviVio.Revit.HYPiping<Duct>(sep[1]);
                    }
                    else if (c.IsPipingOnLine(d.Piping))
                    {
                        second = new WelviVio.Revit.HYPiping<Duct>(d.Piping);
                    }
                    // If either leg is missing, no fitting is made. Any split already done is
                    // still committed below.
                    if (first != null && second != null)
                    {
                        var connA = ac.GetAppropriateConnector(intersector);
                        var connB = first.GetAppropriateConnector(intersector);
                        var connC = c.GetAppropriateConnector(intersector);
                        var connD = second.GetAppropriateConnector(intersector);
                        // The connector each duct offers at the crossing point must exist and be
                        // unconnected. If any of the four fails this check, the method commits and
                        // returns false.
                        if ((null != connA && !connA.IsConnected) && (null != connB && !connB.IsConnected) &&
                            (null != connC && !connC.IsConnected) && (null != connD && !connD.IsConnected))
                        {

                            // With a direction, the connectors are reordered by
                            // SortConnectorsByBasisZ before creation, and ResizeFitting is not
                            // called. Without one, they are passed as a, its opposite, c, its
                            // opposite, and the new fitting is resized.
                            if (direction != null)
                            {
                                List<Connector> conns = new List<Connector> { connA, connB, connC, connD };
                                var newConns = SortConnectorsByBasisZ(conns, direction);
                                doc.Create.NewCrossFitting(newConns[0], newConns[1], newConns[2], newConns[3]);
                                bConCreate = true;
                            }
                            else
                            {
                                var con = doc.Create.NewCrossFitting(connA, connB, connC, connD);
                                ResizeFitting(con);
                                bConCreate = true;
                            }
                        }
                    }
                }
                // Regenerate runs before Commit so the model reflects the new fitting and any
                // split geometry.
                doc.Regenerate();
                subCon.Commit();
                return bConCreate;
            }
            catch (Exception)
            {
                bConCreate = false;
                // Any failure, including the count check, is replaced by a generic exception
                // saying the cross fitting could not be created. The original exception is not
                // attached, and the finally block then rolls back.
                throw new Exception("创建四通出现异常。");
            }
            finally
            {
                if (subCon != null)
                {
                    // Only a sub-transaction that is not committed is rolled back, so a successful
                    // call keeps its splits and fitting.
                    var status = subCon.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subCon.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// 创建四通
        /// </summary>
        /// <param name="ducts">风管对象</param>
        /// <param name="direction">配合方向</param>
        /// <returns>true创建成功；false创建失败</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewCrossFitting(ref IList<Duct> ducts, XYZ direction = null)
        {
            // Runs the same steps as the non-ref overload, plus the write-back of the duct list
            // below.
            bool bConCreate = false;
            SubTransaction subCon = null;
            try
            {
                if (ducts.Count < 4)
                {
                    // The count check is reported only through the generic exception from the
                    // catch block.
                    throw new ArgumentNullException("ducts", "ducts 参数的管件个数必须等于 4，请检查输入的参数");
                }
                Document doc = ducts[0].Document;
                // Entries 0 and 1 of the ordered list form the first run and entries 2 and 3 the
                // crossing run, as in the other overload.
                IList<Duct> newList = OrderDuctsForTee(ducts);
                WelviVio.Revit.HYPiping<Duct> ac = new WelviVio.Revit.HYPiping<Duct>(newList[0]);
                WelviVio.Revit.HYPiping<Duct> bc = new WelviVio.Revit.HYPiping<Duct>(newList[1]);
                WelviVio.Revit.HYPiping<Duct> c = new WelviVio.Revit.HYPiping<Duct>(newList[2]);
                WelviVio.Revit.HYPiping<Duct> d = new WelviVio.Revit.HYPiping<Duct>(newList[3]);
                WelviVio.Revit.HYPiping<Duct> first, second;
                first = second = null;
                subCon = new SubTransaction(doc);
                subCon.Start();
                // A null crossing point leaves the caller's list untouched and returns false after
                // committing.
                XYZ intersector = ac.IntersectionPoint(c.Piping);
                //如果AC相交
                if (intersector != null)
                {
                    // A through-duct split here creates a new duct, which only this overload hands
                    // back to the caller.
                    if (ac.Piping.UniqueId == bc.Piping.UniqueId)
                    {
                        var sep = ac.Separate(intersector);
                        first = new WelviVio.Revit.HYPiping<Duct>(sep[1]);
                    }
                    else if (ac.IsPipingOnLine(bc.Piping))
                    {
                        first = new WelviVio.Revit.HYPiping<Duct>(bc.Piping);
                    }
                    if (c.Piping.UniqueId == d.Piping.UniqueId)
                    {
                        var sep = c.Separate(intersector);
                        second = new WelviVio.Revit.HYPiping<Duct>(sep[1]);
                    }
                    else if (c.IsPipingOnLine(d.Piping))
                    {
                        second = new WelviVio.Revit.HYPiping<Duct>(d.Piping);
                    }
                    if (first != null && second != null)
                    {
                        var connA = ac.GetAppropriateConnector(intersector);
                        var connB = first.GetAppropriateConnector(intersector);
                        var connC = c.GetAppropriateConnector(intersector);
                        var connD = second.GetAppropriateConnector(intersector);
                        // All four connectors must exist and be free. A failure here skips
                        // creation, but the write-back below still runs.
                        if ((null != connA && !connA.IsConnected) && (null != connB && !connB.IsConnected) &&
                            (null != connC && !connC.IsConnected) && (null != connD && !connD.IsConnected))
                        {

                            if (direction != null)
                            {
                                List<Connector> conns = new List<Connector> { connA, connB, connC, connD };
                                var newConns = SortConnectorsByBasisZ(conns, direction);
                                doc.Create.NewCrossFitting(newConns[0], newConns[1], newConns[2], newConns[3]);
                                bConCreate = true;
                            }
                            else
                            {
                                var con = doc.Create.NewCrossFitting(connA, connB, connC, connD);
                                ResizeFitting(con);
                                bConCreate = true;
                            }
                        }
                    }
                }
                // Once both legs are found, the caller's list is cleared and refilled in fitting
                // order: ac, its opposite leg, c, its opposite leg. A split's new half therefore
                // replaces the repeated entry, even when the connector check failed and no fitting
                // was made. The list instance itself is modified.
                if (first != null && second != null)
                {
                    ducts.Clear();
                    ducts.Add(ac.Piping);
                    ducts.Add(first.Piping);
                    ducts.Add(c.Piping);
                    ducts.Add(second.Piping);
                }
                // Regenerate before Commit so the returned ducts reflect the split geometry.
                doc.Regenerate();
                subCon.Commit();
                return bConCreate;
            }
            catch (Exception)
            {
                bConCreate = false;
                // The original exception is replaced by the same generic message. The rollback in
                // finally also undoes splits whose ducts may already have been written into the
                // caller's list.
                throw new Exception("创建四通出现异常。");
            }
            finally
            {
                if (subCon != null)
                {
                    // Committed work is kept; any other status is rolled back.
                    var status = subCon.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        subCon.RollBack();
                    }
                }
            }
        }
    }
}
