/*
 * Builds a raised detour in a single cable tray around a beam. The tray is cut at two picked
 * points and the piece between them is deleted. Three new trays then rise by offSet, run level and
 * drop back, and four elbows join them to the two remaining pieces. SetNewElementValue copies
 * parameter values from a remaining piece onto each new tray. All edits run in a SubTransaction
 * that is rolled back unless it commits, so the caller must already hold an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Linq;
namespace WelviVio.HVAC
{
    /// <summary>
    /// 绕梁
    /// </summary>
    public partial class HYCableTrayRoundBeam
    {
        /// <summary>
        /// 线槽绕梁
        /// </summary>
        /// <param name="cableTrays">线槽元素</param>
        /// <param name="xyzs">绕梁的线上的点</param>
        /// <param name="offSet">偏移值</param>
        /// <param name="angle">绕梁的角度</param>
        /// <returns>绕梁成功与否</returns>
        public bool CableTrayRoundBeam(IList<CableTray> cableTrays, IList<XYZ> xyzs, double offSet, double angle)
        {
            SubTransaction submit = null;
            try
            {
                // Only the first two trays and the first two points are used.
                if (cableTrays.Count < 2 || xyzs.Count < 2)
                {
                    throw new ArgumentNullException("线槽对象或线槽上的选择点位个数不为2个");
                }
                // Both list entries must be the same element, so the two picks lie on one tray.
                if (cableTrays[0].Id != cableTrays[1].Id) //选择的线槽对象要相同
                {
                    throw new Exception("创建时请选择同一个线槽对象");
                }
                // A zero offset needs no detour, so it returns true without editing the model.
                if (0 == offSet)
                {
                    return true;
                }

                // angle is in radians. d2 is the horizontal length each slope takes to climb
                // offSet. For example, offSet 2 at π/4 gives tan 1 and d2 2. At π/2 the tangent is
                // huge, so d2 falls below 0.0001 and is set to 0, which makes the slopes vertical.
                double tan = Math.Tan(angle);
                if (tan < 0.0001)
                {
                    tan = 0;
                }
                double d2 = 0;
                if (0 != tan)
                {
                    d2 = Math.Abs(offSet / tan);
                }

                if (Math.Abs(d2) < 0.0001)
                {
                    d2 = 0;
                }

                // The two slopes together take 2·d2 along the run. If that reaches the distance
                // between the picks, the detour cannot fit and false is returned before any edit.
                // With d2 2, the picks must be more than 4 apart.
                if ((d2 * 2) >= xyzs[0].DistanceTo(xyzs[1]))  //计算的偏移量*2已经超出本身的管道长度差值，则退出
                {
                    return false;
                }

                Document doc = cableTrays[0].Document;
                HYCableTray hyCableTray = new HYCableTray(cableTrays[0]);
                // The start level of the original tray is reused for all three new trays.
                ElementId levelId = cableTrays[0].get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId();

               // 并且两点都在风管上和风管是L字形的状态
                if (!hyCableTray.IsPointOnDuctCurve(hyCableTray.GetProject(xyzs[0], true)) ||
                    !hyCableTray.IsPointOnDuctCurve(hyCableTray.GetProject(xyzs[1], true)))
                {
                    throw new Exception("绕梁选择的点位 不在线槽上！");
                }
                // The rest of the routine relies on CheckFirstElbow passing.
                if (!hyCableTray.CheckFirstElbow())
                {
                    throw new Exception("仅支持线槽处在L形状态才能绕梁！");
                }

                // The sub-transaction starts only after all validation, so the earlier throws and
                // returns have nothing to undo.
                submit = new SubTransaction(doc);
                submit.Start();

                // The original connector positions are captured before splitting. The checks below
                // use them to tell which piece still reaches an original end.
                var start = hyCableTray.CustomConnectorStart.XYZ;
                var end = hyCableTray.CustomConnectorEnd.XYZ;
                var typeId = hyCableTray.CableTray.GetTypeId();

                XYZ startPoint = hyCableTray.GetGlobalOnCenterLinePoint(xyzs[0]);
                XYZ endPoint = hyCableTray.GetGlobalOnCenterLinePoint(xyzs[1]);
                // The detour runs from the first pick toward the second, both projected onto the
                // centre line.
                XYZ direction = (endPoint - startPoint).Normalize();


                XYZ oneGlobaEndPoint = new XYZ();
                XYZ twoGlobalStartPoint = new XYZ();

                // For example, with startPoint (0,0,0), endPoint (10,0,0), d2 1 and offSet 2, the
                // top of the rise is (1,0,2) and the start of the drop is (9,0,2).
                oneGlobaEndPoint = startPoint + direction * d2 + offSet * XYZ.BasisZ;
                twoGlobalStartPoint = endPoint - direction * d2 + offSet * XYZ.BasisZ;

                IList<CableTray> cTrays = hyCableTray.Separate(startPoint);
                doc.Regenerate();

                HYCableTray one = null;
                HYCableTray two = null;
                HYCableTray three = null;
                // The first split leaves endPoint on one of the two pieces. If it is on the tray
                // still wrapped by hyCableTray, cTrays[1] becomes one and hyCableTray is split
                // again. Otherwise cTrays[0] becomes one and cTrays[1] is split at endPoint.
                if (hyCableTray.IsPointOnCableTrayCurve(endPoint))
                {
                    one = new HYCableTray(cTrays[1]);
                    IList<CableTray> cTrays0 = hyCableTray.Separate(endPoint);
                    doc.Regenerate();
                    // If the wrapped tray still ends at one of the original connector positions,
                    // cTrays0[0] is kept as two and cTrays0[1] becomes three. Otherwise the roles
                    // swap. three is the piece removed below.
                    if (hyCableTray.CustomConnectorStart.XYZ.IsAlmostEqualTo(start)
                        || hyCableTray.CustomConnectorStart.XYZ.IsAlmostEqualTo(end)
                        || hyCableTray.CustomConnectorEnd.XYZ.IsAlmostEqualTo(start)
                        || hyCableTray.CustomConnectorEnd.XYZ.IsAlmostEqualTo(end))
                    {
                        two = new HYCableTray(cTrays0[0]);
                        three = new HYCableTray(cTrays0[1]);
                    }
                    else
                    {
                        two = new HYCableTray(cTrays0[1]);
                        three = new HYCableTray(cTrays0[0]);
                    }
                }
                else
                {
                    HYCableTray hyCableTray1 = new HYCableTray(cTrays[1]);
                    one = new HYCableTray(cTrays[0]);
                    IList<CableTray> cTrays0 = hyCableTray1.Separate(endPoint);
                    doc.Regenerate();
                    // This is the same choice between the two pieces, made for the tray split in
                    // this branch.
                    if (hyCableTray1.CustomConnectorStart.XYZ.IsAlmostEqualTo(start)
                        || hyCableTray1.CustomConnectorStart.XYZ.IsAlmostEqualTo(end)
                        || hyCableTray1.CustomConnectorEnd.XYZ.IsAlmostEqualTo(start)
                        || hyCableTray1.CustomConnectorEnd.XYZ.IsAlmostEqualTo(end))
                    {
                        two = new HYCableTray(cTrays0[0]);
                        three = new HYCableTray(cTrays0[1]);
                    }
                    else
                    {
                        two = new HYCableTray(cTrays0[1]);
                        three = new HYCableTray(cTrays0[0]);
                    }
                }
                // Removing three leaves a gap between startPoint and endPoint, which the three new
                // trays fill.
                doc.Delete(three.CableTray.Id);
                doc.Regenerate();


                // These values are assigned back as the end points of the first and third new
                // trays after regeneration.
                var original_startPoint = startPoint;
                var original_oneGlobaEndPoint = oneGlobaEndPoint;
                var original_twoGlobalStartPoint = twoGlobalStartPoint;
                var original_endPoint = endPoint;

                // The new trays form the rise, the level run and the drop. Each uses the original
                // tray type and level.
                var newCableTray1 = CableTray.Create(doc, typeId, startPoint, oneGlobaEndPoint, levelId);
                var newCableTray2 = CableTray.Create(doc, typeId, oneGlobaEndPoint, twoGlobalStartPoint, levelId);
                var newCableTray3 = CableTray.Create(doc, typeId, twoGlobalStartPoint, endPoint, levelId);
                // Every new tray takes its parameter values from one, the piece kept on the
                // startPoint side.
                SetNewElementValue(one.CableTray, newCableTray1, doc);
                SetNewElementValue(one.CableTray, newCableTray2, doc);
                SetNewElementValue(one.CableTray, newCableTray3, doc);

                doc.Regenerate();

                HYCableTray newOne = new HYCableTray(newCableTray1);
                newOne.StartXYZ = original_startPoint;
                newOne.EndXYZ = original_oneGlobaEndPoint;

                HYCableTray newTwo = new HYCableTray(newCableTray2);

                HYCableTray newThree = new HYCableTray(newCableTray3);
                newThree.StartXYZ = original_twoGlobalStartPoint;
                newThree.EndXYZ = original_endPoint;

                //连接件自动旋转至垂直情况下
                if (newOne.IsZAxis() && newTwo.IsXAxis())
                {
                    // When newOne reports IsZAxis and the run reports IsXAxis, both sloped trays
                    // are turned a quarter turn.
                    newOne.Rotate90();
                    newThree.Rotate90();
                }
                else if (newOne.IsZAxis() && !newTwo.IsYAxis())
                {
                    // For a run at another heading, the sloped trays turn by π/2 minus the run's
                    // angle from X. For example, a run at π/6 gives a turn of π/3.
                    var angleRotate = newTwo.GetXAxisAngle();
                    newOne.Rotate(Math.PI / 2 - angleRotate);
                    newThree.Rotate(Math.PI / 2 - angleRotate);
                }

                if(newOne.IsZAxis())
                {
                    // If the facing connectors of newOne and the run have BasisY equal to BasisZ,
                    // newOne is turned half a turn. newThree gets the same check below.
                    var conns = newOne.GetAppropriateConnector(newTwo.CableTray);
                    if (null != conns && conns.Count > 1
                        && conns[0].CoordinateSystem.BasisY.IsAlmostEqualTo(conns[1].CoordinateSystem.BasisZ))
                    {
                        newOne.Rotate(Math.PI);
                    }

                    var conns1 = newThree.GetAppropriateConnector(newTwo.CableTray);
                    if (null != conns1 && conns1.Count > 1
                        && conns1[0].CoordinateSystem.BasisY.IsAlmostEqualTo(conns1[1].CoordinateSystem.BasisZ))
                    {
                        newThree.Rotate(Math.PI);
                    }
                }

                // Regeneration first makes the rotations visible to the connector lookups that the
                // elbow joins use.
                doc.Regenerate();

                // Four elbows chain one, rise, run, drop and two in order. Their boolean results
                // are not checked, so a join that makes no fitting does not stop the commit.
                HYCableTrayConnect hyCableTrayConnect = new HYCableTrayConnect();
                hyCableTrayConnect.NewElbowFitting(new List<CableTray> { one.CableTray, newCableTray1 });
                hyCableTrayConnect.NewElbowFitting(new List<CableTray> { newCableTray1, newCableTray2 });
                hyCableTrayConnect.NewElbowFitting(new List<CableTray> { newCableTray2, newCableTray3 });
                hyCableTrayConnect.NewElbowFitting(new List<CableTray> { newCableTray3, two.CableTray });
                doc.Regenerate();

                submit.Commit();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Any exception after Start leaves the sub-transaction uncommitted, so it is
                // rolled back here.
                if (null != submit && submit.GetStatus() != TransactionStatus.Committed)
                {
                    submit.RollBack();
                }

            }
        }

        /// <summary>
        /// 设置新元素的参数值
        /// </summary>
        /// <param name="oldElement">旧元素</param>
        /// <param name="newElement">新元素</param>
        /// <param name="doc">新元素对应的文档</param>
        private void SetNewElementValue(Element oldElement, Element newElement, Document doc)
        {
            // This opens a second SubTransaction, nested inside the caller's, so each copy pass
            // can commit or roll back on its own.
            SubTransaction st = new SubTransaction(doc);
            st.Start();

            // Each writable parameter of the new element is filled from the old element's
            // parameter with the same definition.
            foreach (Parameter parameter in newElement.Parameters)
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        // A double parameter with this id is never copied.
                        if (-1114132 != parameter.Id.IntegerValue)
                        {
                            if (!parameter.IsReadOnly)
                            {
                                parameter.Set(oldElement.get_Parameter(parameter.Definition).AsDouble());
                            }
                        }
                        break;
                    case StorageType.ElementId:
                        var id = parameter.AsElementId();
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(oldElement.get_Parameter(parameter.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(oldElement.get_Parameter(parameter.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        if (!parameter.IsReadOnly)
                        {
                            // Among string parameters, only shared ones are copied.
                            if (parameter.IsShared)
                            {
                                parameter.Set(oldElement.get_Parameter(parameter.Definition).AsString());
                            }
                        }
                        break;
                    default:
                        break;
                }

            }

            // If the commit reports Error, the copied values are rolled back.
            if (TransactionStatus.Error == st.Commit())
            {
                st.RollBack();
            }
        }

    }
}
