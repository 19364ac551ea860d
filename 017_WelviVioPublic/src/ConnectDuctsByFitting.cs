/*
 * Connects three or four Revit ducts through one placed fitting: a tee whose branch is
 * perpendicular to a straight run, a Y-shaped tee, or a cross. Each public IsConnecteddBy...
 * method first checks the selection. If one duct was picked on both sides of the junction, it
 * splits that duct at the junction. It then works out where the branch sits relative to the run as
 * one vertical and one horizontal alignment, and merges them into one of nine positions that picks
 * a type name from the caller's list. Next it places the family, rotates and moves it onto the
 * duct axes, and finally sizes and connects every fitting connector inside a SubTransaction, so
 * the caller must already have a Transaction open on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Windows.Forms;
using WelviVio.Controls;
using System.IO;
using Autodesk.Revit.DB.Structure;
using System.Windows;
using WelviVio.LIB;
using Autodesk.Revit.DB.Mechanical;
using System.Runtime.CompilerServices;

namespace WelviVio.Public
{
    /// <summary>
    /// 通过管件连接风管
    /// </summary>
    public class ConnectDuctsByFitting
    {
        /// <summary>
        /// Expects exactly three ducts and three picked points: ducts[0] and ducts[1] are the
        /// parallel run and ducts[2] is the perpendicular branch. listName must hold nine type
        /// names indexed top 0-2, bottom 3-5, middle 6-8, each row left, right, middle. The method
        /// returns true only after all three connectors are joined. Any exception is caught and
        /// reported only as false, with connMsg left as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnecteddByRoundAngleTee(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMsg)
        {
            // Declared outside the try so the finally block can roll back a sub-transaction that
            // was started but never committed.
            SubTransaction sub = null;

            try
            {
                Document doc = null;
                if (!IsLegalDucts(ducts, xyzs, ref doc, ref connMsg))
                {
                    return false;
                }
                List<Alignments> listAlignments;

                // Keeps the caller's order unless one duct was picked twice and had to be split
                // below.
                IList<Duct> sortDucts = ducts;
                //有相同的风管
                // A B C
                // 0 1 2
                // A A C
                if (ducts[0].UniqueId == ducts[1].UniqueId)
                {
                    // Alignment is measured only between A and C here, with horizontal fixed to
                    // middle. The split then replaces A with its two pieces, ordered so the piece
                    // nearer xyzs[0] comes first, and C stays third.
                    listAlignments = GetTwoShapeAlignmentsDefaultAndById(ducts, ref connMsg);
                    sortDucts = Get3DuctsResultDefaultAndById(ducts, doc, xyzs, ref connMsg);
                    if (sortDucts == null)
                    {
                        return false;
                    }
                }
                else
                {
                    listAlignments = GetTwoShapeAlignmentsDefault(sortDucts, ref connMsg);
                }

                // VerticalAndHorizonAlignmentsCombine needs exactly two entries, vertical at index
                // 0 and horizontal at index 1.
                if (listAlignments.Count != 2)
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(0);
                    return false;
                }

                HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(sortDucts[0]);
                HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(sortDucts[1]);
                HYPiping<Duct> hyDuctThird = new HYPiping<Duct>(sortDucts[2]);//图形竖向的那根管

                // connFirst is the end of run piece 0 chosen against the branch start, connSec is
                // the branch end chosen against piece 0's start, and connThird is the end of run
                // piece 1 chosen against piece 0's start. The names do not follow the duct
                // indexes.
                Connector connFirst = hyDuctFirst.GetCloseConnector(hyDuctThird.StartConnector.Origin, false);
                Connector connSec = hyDuctThird.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                Connector connThird = hyDuctSec.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                // An end that already has a connection stops the whole operation. The message goes
                // through BelbeTec.Show, so connMsg is not set on this path.
                if (connFirst.IsConnected || connThird.IsConnected || connSec.IsConnected)
                {
                    BelbeTec.Show(MessageTable.EncryptionHelper.GetEncryStr(26));//修改风管错误，管件已经连接风管！
                    return false;
                }
                NineAlignments ninthAligments = VerticalAndHorizonAlignmentsCombine(listAlignments);

                //判断管件方向
                string typeName = "";
                bool isNeedMirrorVal;
                // 判断水平方向  正反方向的问题
                isNeedMirrorVal = IsNeedMirror(sortDucts, listName, ninthAligments, ref typeName);

                FamilyInstance fi = CreateFamilyInstance(doc, sortDucts, typeName, isNeedMirrorVal, ref connMsg);
                if (fi == null)
                {
                    // Whatever message CreateFamilyInstance stored in connMsg is replaced here by
                    // this fixed message.
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(66);//风管连接错误，创建管件失败！
                    return false;
                }
                //使管件和风管垂直
                RotateElementToAlignAllDucts(fi, connFirst, connThird, connSec, doc);

                //修改管径，连接风管
                sub = new SubTransaction(doc);
                sub.Start();
                // Order matters: only the first connector's axis is used to move the fitting, so
                // run piece 0 sets the final position.
                List<Connector> listConn = new List<Connector>() { connFirst, connThird, connSec };
                ModifySizeAndConnect(listConn, fi);
                sub.Commit();

                return true;
            }
            catch (Exception ee)
            {
                // The exception text is built and discarded; the only result is false.
                ee.ToString();
                return false;
            }
            finally
            {
                // After a normal commit nothing happens here. If ModifySizeAndConnect throws after
                // Start, the sizing and connecting steps are rolled back.
                if (sub != null)
                {
                    TransactionStatus subStatus = sub.GetStatus();
                    if (TransactionStatus.Committed != subStatus)
                    {
                        sub.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the run-and-branch tee, but ducts[0] must be perpendicular to both ducts[1]
        /// and ducts[2]. The fitting is never mirrored, and the type name comes straight from the
        /// nine-position index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnecteddByYShapeTee(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMsg)
        {
            //变成正Y型三通
            SubTransaction sub = null;

            try
            {
                Document doc = null;
                if (!IsLegalDucts2(ducts, xyzs, ref doc, ref connMsg))
                {
                    return false;
                }

                List<Alignments> listAlignments;

                IList<Duct> sortDucts = ducts;

                //有相同的风管
                //                A B C
                //                0 1 2
                //yAC  ACB  CBA   A C C
                //cBC  BCA  CAB   C C A
                //bCB  CBA  BAC   B C B
                // C  A B      C
                // |     C     |  
                //B|  A  |     A|
                //  \    /    /      \
                //     B        BA
                if (sortDucts[1].UniqueId == sortDucts[2].UniqueId)
                {
                    // When ducts[1] and ducts[2] are the same duct, alignment is taken from
                    // ducts[0] against ducts[2] before the split. The split cuts ducts[2] where it
                    // meets ducts[0] and orders the pieces by xyzs[1].
                    listAlignments = GetTwoShapeAlignmentsDefaultAndById(ducts, ref connMsg);
                    // The result is ducts[0] followed by the two pieces, the one nearer xyzs[1]
                    // first.
                    sortDucts = Get3DuctsResultCYShape(ducts, doc, xyzs, ref connMsg);
                    if (sortDucts == null)
                    {
                        return false;
                    }
                }
                else
                {
                    // Vertical alignment combines A–B along the connector's BasisZ with B–C along
                    // its negated BasisX. Horizontal alignment comes from B–C.
                    listAlignments = GetTwoShapeAlignmentsCYShape(sortDucts, ref connMsg);

                }

                if (listAlignments.Count != 2)
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(0);
                    return false;
                }

                HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(sortDucts[0]);
                HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(sortDucts[1]);
                HYPiping<Duct> hyDuctThird = new HYPiping<Duct>(sortDucts[2]);
                Connector connFirst = hyDuctFirst.GetCloseConnector(hyDuctThird.StartConnector.Origin, false);
                Connector connSec = hyDuctThird.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                Connector connThird = hyDuctSec.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                if (connFirst.IsConnected || connThird.IsConnected || connSec.IsConnected)
                {
                    BelbeTec.Show(MessageTable.EncryptionHelper.GetEncryStr(26));//修改风管错误，管件已经连接风管！
                    return false;
                }

                NineAlignments ninthAligments = VerticalAndHorizonAlignmentsCombine(listAlignments);

                //判断管件方向
                string typeName;
                typeName = GetTypeNameYShape(listName, ninthAligments);

                // Passes false, so Y tees skip the mirror-and-replace step in GetMirrorTee.
                FamilyInstance fi = CreateFamilyInstance(doc, sortDucts, typeName, false, ref connMsg);
                if (fi == null)
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(66);//风管连接错误，创建管件失败！
                    return false;
                }
                //使管件和风管垂直
                RotateElementToAlignAllDucts(fi, connFirst, connThird, connSec, doc);

                //修改管径，连接风管
                sub = new SubTransaction(doc);
                sub.Start();
                List<Connector> listConn = new List<Connector>() { connFirst, connThird, connSec };
                ModifySizeAndConnect(listConn, fi);
                sub.Commit();
                return true;
            }
            catch (Exception ee)
            {
                ee.ToString();
                return false;
            }
            finally
            {
                if (sub != null)
                {
                    TransactionStatus subStatus = sub.GetStatus();
                    if (TransactionStatus.Committed != subStatus)
                    {
                        sub.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Expects four ducts and four points. ducts[0] and ducts[1] are parallel, ducts[2] and
        /// ducts[3] are parallel, and ducts[0] is perpendicular to both of the latter. Either pair
        /// may be the same duct picked twice and is then split at the junction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnecteddByCross(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMsg)
        {
            //变成四通
            SubTransaction sub = null;

            try
            {
                Document doc = null;
                if (!IsLegalDucts3(ducts, xyzs, ref doc, ref connMsg))
                {
                    return false;
                }
                List<Alignments> listAlignments;

                IList<Duct> sortDucts = ducts;

                //0   1   2    3
                //yAC  ACB   CAD  CBD           
                //cBC  BCA   BCA   CAB
                //bCB  CBA   DAC   DAC
                //yAC  ACB   CAB  CBA
                //cBD  BCD   BCA  BCA
                //bCD  CBD   DAC  DAC
                if (ducts[0].UniqueId == ducts[1].UniqueId || ducts[2].UniqueId == ducts[3].UniqueId)
                {
                    // A B C D E  F
                    // 0 1 2 3 4  5 
                    // A A C A A  C
                    //result  A A C D A
                    //result  A A C A F
                    //result  A A C D F                   

                    //获取方向
                    listAlignments = GetCrossAlignmentsDefaultAndById(ducts, ref connMsg);
                    // The condition above guarantees at least one pair is the same duct, so one of
                    // the three branches inside Get4DuctsResultDefaultAndById always applies.
                    sortDucts = Get4DuctsResultDefaultAndById(ducts, doc, xyzs, ref connMsg);
                    if (sortDucts == null)
                    {
                        return false;
                    }
                }
                else
                {
                    // With four distinct ducts, vertical alignment must agree across A–B, A–C and
                    // C–D, and horizontal alignment across A–B and C–D.
                    listAlignments = GetTwoShapeAlignments(sortDucts, ref connMsg);
                }

                if (listAlignments.Count != 2)
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(0);
                    return false;
                }

                HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(sortDucts[0]);
                HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(sortDucts[1]);
                HYPiping<Duct> hyDuctThird = new HYPiping<Duct>(sortDucts[2]);
                HYPiping<Duct> hyDruct4 = new HYPiping<Duct>(sortDucts[3]);
                Connector connFirst = hyDuctFirst.GetCloseConnector(hyDuctThird.StartConnector.Origin, false);
                Connector connSec = hyDuctThird.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                Connector connThird = hyDuctSec.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                // conn4 belongs to the fourth duct and is chosen against the first duct's start,
                // like the other connectors.
                Connector conn4 = hyDruct4.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);
                if (connFirst.IsConnected || connThird.IsConnected || connSec.IsConnected || conn4.IsConnected)
                {
                    BelbeTec.Show(MessageTable.EncryptionHelper.GetEncryStr(26));//修改风管错误，管件已经连接风管！
                    return false;
                }

                NineAlignments ninthAligments = VerticalAndHorizonAlignmentsCombine(listAlignments);
                string typeName;

                // The cross reuses the Y-tee lookup, so listName is indexed the same way.
                typeName = GetTypeNameYShape(listName, ninthAligments);

                FamilyInstance fi = CreateFamilyInstance(doc, sortDucts, typeName, false, ref connMsg);
                if (fi == null)
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(66);//风管连接错误，创建管件失败！
                    return false;
                }

                //使管件和风管垂直
                RotateElementToAlignAllDucts(fi, connFirst, connThird, connSec, doc);

                //修改管径，连接风管
                sub = new SubTransaction(doc);
                sub.Start();
                // conn4 is last, so it gets sized and connected but never drives the move.
                List<Connector> listConn = new List<Connector>() { connFirst, connThird, connSec, conn4 };
                ModifySizeAndConnect(listConn, fi);
                sub.Commit();
                return true;
            }
            catch (Exception ee)
            {
                ee.ToString();
                return false;
            }
            finally
            {
                if (sub != null)
                {
                    TransactionStatus subStatus = sub.GetStatus();
                    if (TransactionStatus.Committed != subStatus)
                    {
                        sub.RollBack();
                    }
                }
            }
        }

        //修改管线的最小横纵尺寸，和风管连接
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ModifySizeAndConnect(List<Connector> listConn, FamilyInstance fi)
        {
            // For each duct connector, finds the fitting connector whose BasisZ points exactly
            // back at it, copies Width and Height onto it, and connects the two. If no fitting
            // connector matches, cFi is null and the exception reaches the caller's catch.
            int i = 0;
            foreach (var c in listConn)
            {
                //设置fi的横纵
                Connector cFi = GetConnectorByTheSameVector(fi, -c.CoordinateSystem.BasisZ);
                cFi.Width = c.Width;
                cFi.Height = c.Height;
                if (i == 0)
                {
                    //移动fi
                    ObmeMex xLine = new ObmeMex(Line.CreateUnbound(c.Origin, c.CoordinateSystem.BasisZ));
                    // Projects the fitting connector onto the unbounded duct axis and moves by the
                    // difference. For an axis through (0,0,0) along (1,0,0) and a connector at
                    // (2,0.5,0), the projection is (2,0,0) and the move is (0,-0.5,0).
                    XYZ pp = xLine.GetProject(cFi.Origin) - cFi.Origin;
                    ElementTransformUtils.MoveElement(fi.Document, fi.Id, pp);
                    // Incrementing only here limits the move to the first connector in the list.
                    i++;
                }
                c.ConnectTo(cFi);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetConnectorByTheSameVector(FamilyInstance fi, XYZ vector)
        {
            ConnectorSetIterator csIterator = null;
            Connector connFi = null;
            if (fi != null)
            {
                csIterator = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (csIterator.MoveNext())
                {
                    Connector temp = csIterator.Current as Connector;
                    if (temp != null)
                    {
                        if (temp.CoordinateSystem.BasisZ.IsAlmostEqualTo(vector))
                        {
                            connFi = temp;
                        }
                    }
                }
            }
            return connFi;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsLegalDucts(IList<Duct> pipes, IList<XYZ> ps, ref Document doc, ref string connMsg)
        {
            // Both lists must hold exactly three items, and each HYPiping below pairs a duct with
            // the point at the same index.
            if (pipes.Count != 3 || ps.Count != 3)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(96);//参数错误
                return false;
            }
            // doc is set before the identity checks, so it is filled even when validation fails.
            doc = pipes[0].Document;
            HYPiping<Duct> a = new HYPiping<Duct>(pipes[0], ps[0]);
            HYPiping<Duct> b = new HYPiping<Duct>(pipes[1], ps[1]);
            HYPiping<Duct> c = new HYPiping<Duct>(pipes[2], ps[2]);
            // A equal to B with a different C is allowed on purpose: that is the single run picked
            // on both sides, handled by the split path.
            if (a.Piping.Id.Equals(b.Piping.Id) && a.Piping.Id.Equals(c.Piping.Id))
            {
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(124);//选中了同一根风管，请重新操作
                    return false;
                }
            }
            if (a.Piping.Id.Equals(c.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(156);//Piping1和Piping3不应该是同一根管！
                return false;
            }
            if (b.Piping.Id.Equals(c.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(198);//Piping3和Piping2不应该是同一根管！
                return false;
            }

            // The branch must be perpendicular to A and the run pieces parallel. When A and B are
            // the same duct, the parallel test compares A with itself.
            if (!a.IsVertical(pipes[2]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(240);//风管未垂直
                return false;
            }
            if (!a.IsParallel(pipes[1]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(276);//风管未平行
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsLegalDucts2(IList<Duct> pipes, IList<XYZ> ps, ref Document doc, ref string connMsg)
        {
            // The same checks as IsLegalDucts, except that A must differ from B while B may equal
            // C, and A must be perpendicular to both B and C.
            if (pipes.Count != 3 || ps.Count != 3)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(96);//参数错误
                return false;
            }
            doc = pipes[0].Document;
            HYPiping<Duct> a = new HYPiping<Duct>(pipes[0], ps[0]);
            HYPiping<Duct> b = new HYPiping<Duct>(pipes[1], ps[1]);
            HYPiping<Duct> c = new HYPiping<Duct>(pipes[2], ps[2]);
            if (a.Piping.Id.Equals(b.Piping.Id) && a.Piping.Id.Equals(c.Piping.Id))
            {
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(124);//选中了同一根风管，请重新操作
                    return false;
                }
            }
            if (a.Piping.Id.Equals(c.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(156);//Piping1和Piping3不应该是同一根管！
                return false;
            }
            if (a.Piping.Id.Equals(b.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(312);
                return false;
            }
            if (!a.IsVertical(pipes[2]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(240);//风管未垂直
                return false;
            }
            if (!a.IsVertical(pipes[1]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(354);//风管未垂直
                return false;
            }
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsLegalDucts3(IList<Duct> pipes, IList<XYZ> ps, ref Document doc, ref string connMsg)
        {
            // Allows A equal to B and C equal to D, the two split cases. Forbids any run duct
            // matching any cross duct. Checks perpendicularity of A to C and D, and parallelism
            // within each pair.
            if (pipes.Count != 4 || ps.Count != 4)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(390);//参数错误
                return false;
            }
            doc = pipes[0].Document;
            HYPiping<Duct> a = new HYPiping<Duct>(pipes[0], ps[0]);
            HYPiping<Duct> b = new HYPiping<Duct>(pipes[1], ps[1]);
            HYPiping<Duct> c = new HYPiping<Duct>(pipes[2], ps[2]);
            HYPiping<Duct> d = new HYPiping<Duct>(pipes[3], ps[3]);
            if (a.Piping.Id.Equals(b.Piping.Id) && a.Piping.Id.Equals(c.Piping.Id) && a.Piping.Id.Equals(d.Piping.Id))
            {
                {
                    connMsg = MessageTable.EncryptionHelper.GetEncryStr(418);//有重复的风管，再次确认点击点
                    return false;
                }
            }
            if (a.Piping.Id.Equals(c.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(156);//Piping1和Piping3不应该是同一根管！
                return false;
            }
            if (a.Piping.Id.Equals(d.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(450);//Piping1和Piping4不应该是同一根管！
                return false;
            }
            if (b.Piping.Id.Equals(c.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(198);//Piping3和Piping2不应该是同一根管！
                return false;
            }
            if (b.Piping.Id.Equals(d.Piping.Id))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(492);//Piping4和Piping2不应该是同一根管！
                return false;
            }
            if (!a.IsVertical(pipes[2]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(240);//垂直点击的风管未垂直
                return false;
            }
            if (!a.IsVertical(pipes[3]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(534);//垂直点击的风管未垂直
                return false;
            }
            if (!a.IsParallel(pipes[1]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(276);//风管未平行
                return false;
            }
            if (!c.IsParallel(pipes[3]))
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(570);//风管未平行
                return false;
            }
            return true;
        }

        #region
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> Get3DuctsResultDefaultAndById(IList<Duct> ducts, Document doc, IList<XYZ> xyzs, ref string connMsg)
        {
            // Splits the run ducts[0] where it meets the branch ducts[2], ordering the pieces by
            // the point picked on the run.
            IList<Duct> third = set2ShapeTo3Shape(ducts[0], ducts[2], xyzs[0], doc, ref connMsg);
            if (third == null)
            {
                return null;
            }
            //A B ain B C 
            //0 1 2 3 4
            IList<Duct> ducts2 = new List<Duct>();
            // The result is the nearer piece, the other piece, then the unchanged branch, matching
            // the run-run-branch order used by the caller.
            ducts2.Add(third[0]);
            ducts2.Add(third[1]);
            ducts2.Add(ducts[2]);
            return ducts2;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> Get3DuctsResultCYShape(IList<Duct> ducts, Document doc, IList<XYZ> xyzs, ref string connMsg)
        {
            //　A   B C
            //  0   1 2
            // A AIN C B
            //A B ain C b
            IList<Duct> third = set2ShapeTo3Shape(ducts[2], ducts[0], xyzs[1], doc, ref connMsg);
            if (third == null)
            {
                return null;
            }
            //A B ain B C 
            //0 1 2 3 4
            IList<Duct> ducts2 = new List<Duct>();
            // The result is ducts[0] followed by the two pieces, the one nearer xyzs[1] first.
            ducts2.Add(ducts[0]);
            ducts2.Add(third[0]);
            ducts2.Add(third[1]);
            return ducts2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> Get4DuctsResultDefaultAndById(IList<Duct> ducts, Document doc, IList<XYZ> xyzs, ref string connMsg)
        {
            // A B    C
            // 0 1 2 3 4
            //1  A A B C
            //2  A A C B
            if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                // 0th 2th point determines the line a 2 COMBINE
                IList<Duct> third = set2ShapeTo3Shape(ducts[0], ducts[3], xyzs[0], doc, ref connMsg);
                if (third == null)
                {
                    return null;
                }
                // 1th 3th point determines the line b 2 COMBINE
                IList<Duct> third2 = set2ShapeTo3Shape(ducts[3], third[0], xyzs[2], doc, ref connMsg);
                if (third2 == null)
                {
                    return null;
                }
                List<Duct> newDucts = new List<Duct>();

                newDucts.Add(third[0]);
                newDucts.Add(third[1]);
                newDucts.Add(third2[0]);
                newDucts.Add(third2[1]);

                return newDucts;
            }
            //以第一个为轴
            else if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId != ducts[3].UniqueId)
            {
                // Only the run was picked twice: it is split where it meets ducts[3], and ducts[2]
                // and ducts[3] are kept as given.
                IList<Duct> third = set2ShapeTo3Shape(ducts[0], ducts[3], xyzs[0], doc, ref connMsg);
                if (third == null)
                {
                    return null;
                }
                List<Duct> newDucts = new List<Duct>();
                //        A B   A C
                //        0 1   0 2
                //        0 1   3 3
                //(AI N(B A    ain A)B
                //  I)AN                            
                newDucts.Add(third[0]);
                newDucts.Add(third[1]);
                newDucts.Add(ducts[2]);
                newDucts.Add(ducts[3]);


                return newDucts;
            }
            else if (ducts[0].UniqueId != ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                // Only the cross duct was picked twice: ducts[3] is split where it meets ducts[0]
                // and ordered by xyzs[2].
                IList<Duct> third = set2ShapeTo3Shape(ducts[3], ducts[0], xyzs[2], doc, ref connMsg);
                if (third == null)
                {
                    return null;
                }

                List<Duct> newDucts = new List<Duct>();
                //        A B   C A
                //        0 1   2 0
                //        0 1   2 2
                //(A)INAain A    ain    A
                //  B A)N     N(AI
                newDucts.Add(ducts[0]);
                newDucts.Add(ducts[1]);
                newDucts.Add(third[0]);
                newDucts.Add(third[1]);


                return newDucts;
            }
            // Reached only when neither pair is a duplicate, which IsConnecteddByCross never
            // passes in.
            return null;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> set2ShapeTo3Shape(Duct ductA, Duct ductB, XYZ xyz, Document doc, ref string connMsg)
        {

            // Splits ductA at the point where the lines through the end connectors of both ducts
            // meet. Returns its two pieces, with the one nearer xyz first, or null with connMsg
            // set when there is no intersection.
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ductA);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ductB);

            //返回AB的交点
            XYZ intersectionPosition = BradaDor.GetDLineP(hyDuctSec.StartConnector.Origin, hyDuctSec.EndConnector.Origin,
                                         hyDuctFirst.StartConnector.Origin, hyDuctFirst.EndConnector.Origin);
            if (intersectionPosition == null)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(606);//计算线线交点异常
                return null;
            }


            HYRotateFamilyInstance hyRotate = new HYRotateFamilyInstance();
            IList<Duct> newDucts = new List<Duct>();
            //分割成AINA ,AINO
            newDucts = hyDuctFirst.Separate(intersectionPosition);
            //不能删除原始分割线
            hyRotate.MovePiping(newDucts[0]);
            hyRotate.MovePiping(newDucts[1]);


            return GetIndexOfDucts(newDucts, xyz);
        }

        //方位判断
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Alignments> GetTwoShapeAlignmentsDefault(IList<Duct> ducts, ref string connMsg)
        {
            // The reference direction for every comparison is the BasisZ of ducts[0]'s connector
            // chosen against ducts[1]'s start.
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ducts[1]);
            Connector closeConnector = hyDuctFirst.GetCloseConnector(hyDuctSec.StartConnector.Origin, false);
            DetermineTwoDuctsAlignment vDl = new DetermineTwoDuctsAlignment(closeConnector.CoordinateSystem.BasisZ, ducts[0], ducts[1]);
            List<Alignments> vSample = vDl.GetVerticalAlignmentsByTwoDucts();
            if (vSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(636);//竖向方向检测结果异常
                return null;
            }
            DetermineTwoDuctsAlignment vDl2 = new DetermineTwoDuctsAlignment(closeConnector.CoordinateSystem.BasisZ, ducts[0], ducts[2]);
            List<Alignments> vSample2 = vDl2.GetVerticalAlignmentsByTwoDucts();
            if (vSample2.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(676);
                return null;
            }

            // Vertical candidates must agree for both A–B and A–C. For example, {Top,
            // VerticalMiddle} and {Top} leave {Top}.
            List<Alignments> AlignMentCombined = vSample.Intersect(vSample2).ToList();
            if (AlignMentCombined.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(716);//双向方向检测结果异常
                return null;
            }

            // Several surviving candidates, such as {Top, Bottom}, collapse to VerticalMiddle so
            // that exactly one vertical value remains.
            if (AlignMentCombined.Count > 1)
            {
                AlignMentCombined.Clear();
                AlignMentCombined.Add(Alignments.VerticalMiddle);
            }

            // Horizontal alignment is taken only from the A–B pair and likewise collapses to
            // HorizontalMiddle when ambiguous.
            List<Alignments> hSample = vDl.GetHorizontalAlignmentsByTwoDucts();
            if (hSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(636);//横向方向检测结果异常
                return null;
            }

            if (hSample.Count > 1)
            {
                hSample.Clear();
                hSample.Add(Alignments.HorizontalMiddle);
            }

            // Union keeps the vertical value first and the horizontal second, which is the order
            // VerticalAndHorizonAlignmentsCombine reads.
            AlignMentCombined = AlignMentCombined.Union(hSample).ToList();
            return AlignMentCombined;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Alignments> GetTwoShapeAlignmentsCYShape(IList<Duct> ducts, ref string connMsg)
        {
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ducts[1]);
            Connector closeConnector = hyDuctFirst.GetCloseConnector(hyDuctSec.StartConnector.Origin, false);
            DetermineTwoDuctsAlignment vDl = new DetermineTwoDuctsAlignment(closeConnector.CoordinateSystem.BasisZ, ducts[0], ducts[1]);
            List<Alignments> vSample = vDl.GetVerticalAlignmentsByTwoDucts();
            if (vSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(636);//竖向方向检测结果异常
                return null;
            }
            // The second comparison uses the negated BasisX of the same connector, so B–C is
            // measured across rather than along A's end direction.
            DetermineTwoDuctsAlignment vDl2 = new DetermineTwoDuctsAlignment(-closeConnector.CoordinateSystem.BasisX, ducts[1], ducts[2]);
            List<Alignments> vSample2 = vDl2.GetVerticalAlignmentsByTwoDucts();
            if (vSample2.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(744);
                return null;
            }

            List<Alignments> AlignMentCombined = vSample.Intersect(vSample2).ToList();//AC  CB
            if (AlignMentCombined.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(716);
                return null;
            }

            if (AlignMentCombined.Count > 1)
            {
                AlignMentCombined.Clear();
                AlignMentCombined.Add(Alignments.VerticalMiddle);
            }

            // Horizontal alignment here comes from the B–C comparison, not from A–B as in the
            // default tee.
            List<Alignments> hSample = vDl2.GetHorizontalAlignmentsByTwoDucts();
            if (hSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(636);
                return null;
            }

            if (hSample.Count > 1)
            {
                hSample.Clear();
                hSample.Add(Alignments.HorizontalMiddle);
            }
            AlignMentCombined = AlignMentCombined.Union(hSample).ToList();
            return AlignMentCombined;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Alignments> GetTwoShapeAlignmentsDefaultAndById(IList<Duct> ducts, ref string connMsg)
        {
            //竖向判断以AC为准，多于一个结果时取中间
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ducts[2]);
            Connector closeConnector = hyDuctFirst.GetCloseConnector(hyDuctSec.StartConnector.Origin, false);
            DetermineTwoDuctsAlignment vDl = new DetermineTwoDuctsAlignment(closeConnector.CoordinateSystem.BasisZ, ducts[0], ducts[2]);
            List<Alignments> vSample = vDl.GetVerticalAlignmentsByTwoDucts();
            if (vSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(676);
                return null;
            }
            if (vSample.Count > 1)
            {
                vSample.Clear();
                vSample.Add(Alignments.VerticalMiddle);
            }

            List<Alignments> hSample = new List<Alignments>() { Alignments.HorizontalMiddle };

            return vSample.Union(hSample).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Alignments> GetCrossAlignmentsDefaultAndById(IList<Duct> ducts, ref string connMsg)
        {
            // Uses the same duplicate tests as Get4DuctsResultDefaultAndById and hands a
            // three-duct list to the matching tee helper. In the first and third cases, ducts[3]
            // takes index 2 of that list.
            if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                List<Duct> threeDucts = new List<Duct>() { ducts[0], ducts[1], ducts[3] };
                return GetTwoShapeAlignmentsDefaultAndById(threeDucts, ref connMsg);
            }
            else if (ducts[0].UniqueId == ducts[1].UniqueId && ducts[2].UniqueId != ducts[3].UniqueId)
            {
                List<Duct> threeDucts = new List<Duct>() { ducts[0], ducts[2], ducts[3] };
                return GetTwoShapeAlignmentsCYShape(threeDucts, ref connMsg);
            }
            else if (ducts[0].UniqueId != ducts[1].UniqueId && ducts[2].UniqueId == ducts[3].UniqueId)
            {
                List<Duct> threeDucts = new List<Duct>() { ducts[0], ducts[1], ducts[3] };
                return GetTwoShapeAlignmentsDefault(threeDucts, ref connMsg);
            }
            // Returns null only when no pair is duplicated, a case IsConnecteddByCross never sends
            // here.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Alignments> GetTwoShapeAlignments(IList<Duct> ducts, ref string connMsg)
        {
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ducts[1]);
            Connector closeConnector = hyDuctFirst.GetCloseConnector(hyDuctSec.StartConnector.Origin, false);
            //横向判断为AB和CD平行
            DetermineTwoDuctsAlignment vDl = new DetermineTwoDuctsAlignment(closeConnector.CoordinateSystem.BasisZ, ducts[0], ducts[1]);
            List<Alignments> vSample = vDl.GetVerticalAlignmentsByTwoDucts();
            if (vSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(636);//竖向方向检测结果异常
                return null;
            }
            DetermineTwoDuctsAlignment vDl2 = new DetermineTwoDuctsAlignment(closeConnector.CoordinateSystem.BasisZ, ducts[0], ducts[2]);
            List<Alignments> vSample2 = vDl2.GetVerticalAlignmentsByTwoDucts();
            if (vSample2.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(676);//横向方向检测结果异常
                return null;
            }
            //竖向去AB和AC的交集
            List<Alignments> AlignMentCombined = vSample.Intersect(vSample2).ToList();
            if (AlignMentCombined.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(784);//竖向方向检测结果异常
                return null;
            }

            // C–D is compared along the negated BasisX of A's connector and must also agree with
            // the A–B and A–C vertical candidates.
            DetermineTwoDuctsAlignment vDl3 = new DetermineTwoDuctsAlignment(-closeConnector.CoordinateSystem.BasisX, ducts[2], ducts[3]);
            List<Alignments> vSample3 = vDl3.GetVerticalAlignmentsByTwoDucts();
            if (vSample3.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(812);//横向方向检测结果异常
                return null;
            }
            AlignMentCombined = AlignMentCombined.Intersect(vSample3).ToList();
            if (AlignMentCombined.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(784);//竖向方向检测结果异常
                return null;
            }

            if (AlignMentCombined.Count > 1)
            {
                AlignMentCombined.Clear();
                AlignMentCombined.Add(Alignments.VerticalMiddle);
            }


            //处理横向

            List<Alignments> hSample = vDl.GetHorizontalAlignmentsByTwoDucts();
            if (hSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(636);//横向方向检测结果异常
                return null;
            }
            List<Alignments> hSample2 = vDl3.GetHorizontalAlignmentsByTwoDucts();
            if (hSample2.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(812);//横向方向检测结果异常
                return null;
            }

            // Horizontal must agree between A–B and C–D. Several survivors collapse to
            // HorizontalMiddle.
            hSample = hSample.Intersect(hSample2).ToList();
            if (hSample.Count <= 0)
            {
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(852);//横向方向检测结果异常
                return null;
            }
            if (hSample.Count > 1)
            {
                hSample.Clear();
                hSample.Add(Alignments.HorizontalMiddle);
            }
            AlignMentCombined = AlignMentCombined.Union(hSample).ToList();
            return AlignMentCombined;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NineAlignments VerticalAndHorizonAlignmentsCombine(List<Alignments> listAlignments)
        {
            // Maps a vertical value at index 0 and a horizontal value at index 1 onto the 3×3
            // grid. A wrong count, reversed order or unmatched value gives None.
            if (listAlignments.Count != 2)
            {
                return NineAlignments.None;
            }
            Alignments v = listAlignments[0];
            Alignments h = listAlignments[1];

            if (v == Alignments.Top)
            {
                if (h == Alignments.Left)
                {
                    return NineAlignments.TopLeft;
                }
                else if (h == Alignments.Right)
                {
                    return NineAlignments.TopRight;
                }
                else if (h == Alignments.HorizontalMiddle)
                {
                    return NineAlignments.TopMiddle;
                }
            }
            else if (v == Alignments.Bottom)
            {
                if (h == Alignments.Left)
                {
                    return NineAlignments.BottomLeft;
                }
                else if (h == Alignments.Right)
                {
                    return NineAlignments.BottomRight;
                }
                else if (h == Alignments.HorizontalMiddle)
                {
                    return NineAlignments.BottomMiddle;
                }
            }
            else if (v == Alignments.VerticalMiddle)
            {
                if (h == Alignments.Left)
                {
                    return NineAlignments.MiddleLeft;
                }
                else if (h == Alignments.Right)
                {
                    return NineAlignments.MiddleRight;
                }
                else if (h == Alignments.HorizontalMiddle)
                {
                    return NineAlignments.MiddleMiddle;
                }
            }

            return NineAlignments.None;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsNeedMirror(IList<Duct> ducts, List<string> listName, NineAlignments nAlignments, ref string typeName)
        {
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ducts[2]);
            Connector closeConnector = hyDuctFirst.GetCloseConnector(hyDuctSec.StartConnector.Origin, false);
            Connector closeConnector2 = hyDuctSec.GetCloseConnector(hyDuctFirst.StartConnector.Origin, false);

            // The flag is true when the branch connector's BasisZ matches the BasisX of the run
            // connector nearest the branch, meaning the branch lies on the side that needs a
            // mirrored fitting.
            bool isThirdDuctPositive = closeConnector2.CoordinateSystem.BasisZ.IsAlmostEqualTo(closeConnector.CoordinateSystem.BasisX);
            // For a left or right position with the flag set, the opposite side's type is used and
            // mirrored. For example, TopLeft becomes listName[1] with mirror true. Middle
            // positions keep their own type and mirror exactly when the flag is set.
            switch (nAlignments)
            {
                //注意点击风管的位置，用来确定3段风管的位置
                case NineAlignments.TopLeft: //竖水平混合方位
                    if (isThirdDuctPositive)//点击风管是否需要镜像
                    {
                        typeName = listName[1];
                        return true;
                    }
                    typeName = listName[0];
                    return false;
                case NineAlignments.TopRight:
                    if (isThirdDuctPositive)
                    {
                        typeName = listName[0];
                        return true;
                    }
                    typeName = listName[1];
                    return false;
                case NineAlignments.TopMiddle:
                    typeName = listName[2];
                    return isThirdDuctPositive;
                case NineAlignments.BottomLeft:
                    if (isThirdDuctPositive)
                    {
                        typeName = listName[4];
                        return true;
                    }
                    typeName = listName[3];
                    return false;
                case NineAlignments.BottomRight:
                    if (isThirdDuctPositive)
                    {
                        typeName = listName[3];
                        return true;
                    }
                    typeName = listName[4];
                    return false;
                case NineAlignments.BottomMiddle:
                    typeName = listName[5];
                    return isThirdDuctPositive;
                case NineAlignments.MiddleLeft:
                    if (isThirdDuctPositive)
                    {
                        typeName = listName[7];
                        return true;
                    }
                    typeName = listName[6];
                    return false;
                case NineAlignments.MiddleRight:
                    if (isThirdDuctPositive)
                    {
                        typeName = listName[6];
                        return true;
                    }
                    typeName = listName[7];
                    return false;
                case NineAlignments.MiddleMiddle:
                    typeName = listName[8];
                    return isThirdDuctPositive;
                default:

                    // For None, typeName is left untouched and no mirror is requested.
                    return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetTypeNameYShape(List<string> listName, NineAlignments nAlignments)
        {
            // Straight lookup from the nine positions to indexes 0–8; None returns an empty
            // string.
            string typeName = "";
            switch (nAlignments)
            {
                case NineAlignments.TopLeft: //上左
                    typeName = listName[0];
                    break;

                case NineAlignments.TopRight://上 右
                    typeName = listName[1];
                    break;
                case NineAlignments.TopMiddle://上 中
                    typeName = listName[2];
                    break;
                case NineAlignments.BottomLeft://下 左
                    typeName = listName[3];
                    break;
                case NineAlignments.BottomRight:
                    typeName = listName[4];
                    break;
                case NineAlignments.BottomMiddle:
                    typeName = listName[5];
                    break;
                case NineAlignments.MiddleLeft:
                    typeName = listName[6];
                    break;
                case NineAlignments.MiddleRight:
                    typeName = listName[7];
                    break;
                case NineAlignments.MiddleMiddle:
                    typeName = listName[8];
                    break;
            }
            return typeName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilyInstance CreateFamilyInstance(Document doc, IList<Duct> ducts, string typeName, bool isNeedMirror, ref string connMsg)
        {
            string loadMsg = "";

            // An empty or unloadable name yields null. A message from GetFamilySymbol takes
            // priority over the fixed fallback message.
            FamilySymbol fs = GetFamilySymbol(typeName, doc, ref loadMsg);
            if (fs == null)
            {
                if (!string.IsNullOrEmpty(loadMsg))
                {
                    connMsg = loadMsg;
                    return null;
                }
                connMsg = MessageTable.EncryptionHelper.GetEncryStr(880);//没找到所需的管件,且无法加载
                return null;
            }
            HYPiping<Duct> hyDuct = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hy = new HYPiping<Duct>(ducts[2]);
            // The placement point is the end of ducts[0] nearest the start of ducts[2], the
            // junction the fitting is later rotated and moved around.
            Connector closeConnector = hyDuct.GetCloseConnector(hy.StartConnector.Origin, false);

            FamilyInstance fi;

            SubTransaction sub = new SubTransaction(doc);
            sub.Start();
            // The symbol is activated before placement and the document is regenerated after it,
            // so the mirror step reads up-to-date connector geometry.
            UnifiedModified.ActivateFamilySymbol(fs);
            //结果点默认和正三通连接位置
            fi = doc.Create.NewFamilyInstance(closeConnector.Origin, fs, StructuralType.NonStructural);
            doc.Regenerate();
            if (isNeedMirror)
            {
                // Mirroring yields a different element and deletes the original, so fi must be
                // reassigned.
                fi = GetMirrorTee(fi);

            }

            sub.Commit();
            return fi;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance GetMirrorTee(FamilyInstance teeFi)
        {
            // Finds the mirrored copy by listing all duct fittings before and after
            // MirrorFamilyInstance and taking the new one, then deletes the original tee. Callers
            // must use the returned instance.
            Document doc = teeFi.Document;
            HYSystemElementFilter hyDuctFilter = new HYSystemElementFilter(doc);

            HYRotateFamilyInstance hyRotate = new HYRotateFamilyInstance();
            IList<Element> oldDuts = hyDuctFilter.GetAllDuctFitting();

            Connector connector = new ConnectHelper().GetTeeMainConnector(teeFi);
            // The main connector's BasisZ, BasisY and origin define the mirror. The Regenerate
            // call makes the new fitting visible to the second GetAllDuctFitting.
            hyRotate.MirrorFamilyInstance(teeFi, connector.CoordinateSystem.BasisZ, connector.CoordinateSystem.BasisY, connector.Origin);
            doc.Regenerate();

            IList<Element> newDucts = hyDuctFilter.GetAllDuctFitting();
            // setA *(this)* setB ==> setB
            FamilyInstance newtee = hyDuctFilter.GetNewDuctFitting(oldDuts, newDucts) as FamilyInstance;
            doc.DeleteElement(teeFi);

            return newtee;


        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RotateElementByBaseVactor(Connector connDuct, Element ele, Connector connTee)
        {
            // Rotates ele so that connTee's direction turns to face the duct, that is, opposite
            // the duct connector's BasisZ. The axis is their cross product, and world Z is used
            // when that product is zero.
            XYZ baseOne = -connDuct.CoordinateSystem.BasisZ;
            XYZ baseTwo = connTee.CoordinateSystem.BasisZ;
            XYZ baseThree = baseTwo.CrossProduct(baseOne).Normalize();
            if (baseThree.IsAlmostEqualTo(new XYZ(0, 0, 0)))
            {
                baseThree = new XYZ(0, 0, 1);
            }
            double angle = BradaDor.GetAngleOnPlaneTo(baseTwo, baseOne, baseThree);
            // The rotation axis passes through the fitting's location point, so the fitting turns
            // in place.
            XYZ teeOrigin = (ele.Location as LocationPoint).Point;
            Line axis = Line.CreateBound(teeOrigin, teeOrigin.Add(baseThree));
            ElementTransformUtils.RotateElement(ele.Document, ele.Id, axis, angle);

            //转过方向的管件主体要落在风管延长线上
            HYRotateFamilyInstance hyRotate = new HYRotateFamilyInstance();
            hyRotate.MoveFamilyInstance(ele as FamilyInstance, new XYZ(0, 1, 0));
            // After rotating, the fitting connector facing along the duct direction is looked up
            // again and moved onto the duct's unbounded axis if it lies off it.
            connTee = new ConnectHelper().GetTeeOutConnector(ele as FamilyInstance, -baseOne);
            ObmeMex obmeMex = new ObmeMex(Line.CreateUnbound(connDuct.Origin, -baseOne));
            if (!obmeMex.IsPointOnLine(connTee.Origin))
            {
                XYZ disM = obmeMex.GetProject(connTee.Origin) - connTee.Origin;
                ElementTransformUtils.MoveElement(ele.Document, ele.Id, disM);
            }


        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RotateElementToAlignAllDucts(FamilyInstance teeFi, Connector connA, Connector connB, Connector connC, Document doc)
        {
            //管件转到和A垂直
            ConnectHelper mConnHelper = new ConnectHelper();
            // First turns the main connector to face connA, then snaps the outlet facing along
            // connC's BasisZ onto connC's axis.
            Connector tMainConn = mConnHelper.GetTeeMainConnector(teeFi);
            RotateElementByBaseVactor(connA, teeFi, tMainConn);
            Connector connTeeOut = mConnHelper.GetTeeOutConnector(teeFi, connC.CoordinateSystem.BasisZ);
            if (connTeeOut == null)
            {
                // When no outlet faces that way, the fitting is turned about its main axis so its
                // side connector faces connC, and that connector is used for the snap.
                connTeeOut = RotateFiForNull(teeFi, connC, mConnHelper, tMainConn);
            }
            if (connTeeOut != null)
            {
                ObmeMex obmeMex = new ObmeMex(Line.CreateUnbound(connC.Origin, connC.CoordinateSystem.BasisZ));
                if (!obmeMex.IsPointOnLine(connTeeOut.Origin))
                {
                    XYZ disM = obmeMex.GetProject(connTeeOut.Origin) - connTeeOut.Origin;
                    ElementTransformUtils.MoveElement(doc, teeFi.Id, disM);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector RotateFiForNull(FamilyInstance teeFi, Connector connC, ConnectHelper mConnHelper, Connector tMainConn)
        {
            // The angle between the side connector and the reversed connC direction is measured
            // about the main connector's axis. It is converted from radians to degrees for
            // RotateElem, so a half-turn of π becomes 180.
            XYZ baseOne = tMainConn.CoordinateSystem.BasisZ;//tee主接口的方向
            Connector sideConn = mConnHelper.GetTeeSideConnector(teeFi, baseOne);//tee侧向的接口
            XYZ baseTwo = sideConn.CoordinateSystem.BasisZ;
            XYZ baseThree = connC.CoordinateSystem.BasisZ * -1;
            double angle = BradaDor.GetTwoVectorAngle(baseTwo, baseThree, baseOne);

            HYRotateFamilyInstance hyRotate = new HYRotateFamilyInstance();
            hyRotate.RotateElem(teeFi, tMainConn.Origin, baseOne, angle * 180 / Math.PI);
            return sideConn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilySymbol GetFamilySymbol(string fsName, Document doc, ref string loadMsg)
        {
            FamilySymbol fs = null;

            // An empty name is rejected with a message before any lookup, which is how an
            // unresolved alignment surfaces.
            if (string.IsNullOrEmpty(fsName))
            {
                loadMsg = MessageTable.EncryptionHelper.GetEncryStr(896);//产品族为空，请检查config文件是否已经被修改
                return fs;
            }
            fs = BradaDor.GetFamilySymbol(fsName, doc);
            if (fs == null)//先去加载族
            {
                // When the symbol is not in the document, the path is built from
                // Product.FamilyLocation, RevitVersion.Version, a fixed subfolder and the name
                // plus extension.
                string familyPath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, MessageTable.EncryptionHelper.GetEncryStr(914),//Connect
                                             fsName + MessageTable.EncryptionHelper.GetEncryStr(932));//".rfa"

                if (!File.Exists(familyPath))
                {
                    loadMsg = MessageTable.EncryptionHelper.GetEncryStr(944);//族文件未加载
                    return fs;
                }
                // Loading runs in its own sub-transaction. A failed load rolls back and returns
                // null with loadMsg unset, so the caller shows its fallback message.
                SubTransaction sub = new SubTransaction(doc);
                sub.Start();
                Family selectedFamily = null;
                doc.LoadFamily(familyPath, out selectedFamily);
                if (selectedFamily == null)
                {
                    sub.RollBack();
                    return null;
                }
                // Looks the symbol up again after loading, since LoadFamily returns the Family,
                // not the symbol.
                fs = BradaDor.GetFamilySymbol(fsName, doc);
                sub.Commit();
            }
            return fs;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> GetIndexOfDucts(IList<Duct> ducts, XYZ posotion)
        {
            //调整ducts的顺序，posotion在ducts第一根上，如果posotion没有与第一根线相交，与第二根线相交则交换ducts顺序
            //第一根管道上，则不交换

            IList<Duct> newDucts = new List<Duct>();
            // Measures the distance from the picked point to its projection on each piece and puts
            // the nearer piece first. For example, 0.3 against 0 swaps them, and a tie keeps the
            // input order.
            HYPiping<Duct> hyDuctFirst = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> hyDuctSec = new HYPiping<Duct>(ducts[1]);
            double dFi = hyDuctFirst.GetProject(posotion).DistanceTo(posotion);
            double dSec = hyDuctSec.GetProject(posotion).DistanceTo(posotion);
            if (dFi > dSec)
            {
                newDucts.Add(ducts[1]);
                newDucts.Add(ducts[0]);
            }
            else
            {
                newDucts.Add(ducts[0]);
                newDucts.Add(ducts[1]);
            }

            return newDucts;
        }

        #endregion


    }
}
