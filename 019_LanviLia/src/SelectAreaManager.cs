/*
 * Runs an interactive boundary-drawing session in the active Revit view. EditOutLine shows a
 * DlgAreaSelToolbar and keeps dispatching to whichever drawing, picking or deleting tool the
 * toolbar currently selects, until a tool's pick loop ends without the toolbar's PickButton flag
 * set, or fails. Each tool turns user picks into points placed on or projected onto the view plane
 * and creates detail curves. These curves are styled through CreateLineStyle with a magenta Lines
 * subcategory and an optional line-pattern override. Boundary curve ids gather in
 * m_lstDetailCurveId for callers, while temporary cross marks drawn by DrawStartPointTag are
 * tracked in m_ListEleId_Del and removed by ClearDraw. The last picked point, m_pos, is shared
 * between the line and three-point-arc tools so continuous drawing can chain from it.
 */
using AlnoVia.ControlUtility;
using Assist;
using NorvaDor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using LanviLia;
using WelviVio.Revit.RevitExtension;
using WelviVio.Revit.RevitExtension;
using WelviVio.Controls;
using WelviVio.Revit;
using System.Runtime.InteropServices;

using ZalreNor.WinForm;

namespace LanviLia
{
    /// <summary>
    /// Holds one session's state. Construct it while a document is active, set the static
    /// _hWndRevit, call EditOutLine, then read IfOk, IfClose, IfWinFormClose and
    /// m_lstDetailCurveId. The three flags stay false until EditOutLine reaches its normal end,
    /// because they are copied from the toolbar only there.
    /// </summary>
    public class SelectAreaManager
    {
        #region 成员数据
        /// <summary>
        /// 命令数据
        /// </summary>
        private ExternalCommandData m_commandData;
        /// <summary>
        /// Revit应用对象
        /// </summary>
        private UIApplication m_uiApplication;
        /// <summary>
        /// 文档对象
        /// </summary>
        private Document m_document;
        /// <summary>
        /// 传给工具栏的关闭按钮参数
        /// </summary>
        private bool _bIsCloseBtn = true;
        /// <summary>
        /// 是否选择完成
        /// </summary>
        private bool _bIsOk = false;
        /// <summary>
        /// 是否取消
        /// </summary>
        private bool _bIsClose = false;
        /// <summary>
        /// 是否点击WinForm关闭按钮
        /// </summary>
        private bool _bIsWinFormClose = false;
        /// <summary>
        /// 是否选择完成
        /// </summary>
        public bool IfOk
        {
            get
            {
                return _bIsOk;
            }
        }

        /// <summary>
        /// 是否取消
        /// </summary>
        public bool IfClose
        {
            get
            {
                return _bIsClose;
            }
        }

        /// <summary>
        /// 是否点击WinForm关闭按钮
        /// </summary>
        public bool IfWinFormClose
        {
            get
            {
                return _bIsWinFormClose;
            }
        }

        /// <summary>
        /// 获取模型的几何样式
        /// </summary>
        private static GraphicsStyle m_ModelGraphicsStyle = null;

        /// <summary>
        /// 线类型名前缀
        /// </summary>
        public static string m_StrLineNamePrefix = "SelectArea_LineStyle";
        #endregion

        #region 属性数据
        /// <summary>
        /// Ids of the boundary detail curves drawn during the session. DrawSelAreaBoundaries adds
        /// them without duplicates, DrawRebarOutLine adds them when its flag is true, and
        /// DeleteCurve removes the ids it deletes. EditOutLine never resets the list, so a second
        /// call on the same instance appends to the earlier ids.
        /// </summary>
        public List<ElementId> m_lstDetailCurveId = new List<ElementId>();
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData"></param>
        public SelectAreaManager( ExternalCommandData commandData )
        {
            // Transactions below use this captured document, while picks go through the UI
            // application's current active UI document.
            m_commandData = commandData;
            m_uiApplication = m_commandData.Application;
            m_document = m_uiApplication.ActiveUIDocument.Document;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputUIApplication"></param>
        public SelectAreaManager( UIApplication inputUIApplication )
        {
            // This overload leaves m_commandData null; nothing outside the constructors reads that
            // field, so the instance behaves like the other overloads.
            m_uiApplication = inputUIApplication;
            m_document = m_uiApplication.ActiveUIDocument.Document;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="bIsCloseBtn"></param>
        public SelectAreaManager( ExternalCommandData commandData , bool bIsCloseBtn )
        {
            m_commandData = commandData;
            m_uiApplication = m_commandData.Application;
            m_document = m_uiApplication.ActiveUIDocument.Document;
            // Passed to the DlgAreaSelToolbar constructor in EditOutLine; the other constructors
            // keep the default of true.
            _bIsCloseBtn = bIsCloseBtn;
        }

        #region 主功能函数

        /// <summary>
        /// 编辑轮廓数据
        /// </summary>
        /// <returns></returns>
        public Result EditOutLine()
        {
            //如果视图没有草图平面就创建草图平面
            if( m_document.ActiveView.SketchPlane == null )
            {
                // A missing sketch plane is created first, in its own transaction, so the point
                // picks below have a work plane in this view. If creating it throws, the command
                // returns Failed before any toolbar is shown, and an existing sketch plane is left
                // alone.
                Transaction trans = null;
                try
                {
                    trans = new Transaction( m_document );

                    trans.Start( "创建草图平面" );
                    // The plane has the view direction as normal and passes through the view
                    // origin, the same frame the rectangle and reference tools later use when they
                    // set local Z to 0.
                    Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin( m_document.ActiveView.ViewDirection , m_document.ActiveView.Origin );
                    SketchPlane sketchplane = SketchPlane.Create( m_document , plane );
                    m_document.ActiveView.SketchPlane = sketchplane;
                    trans.Commit();
                }
                catch( Exception exp )
                {
                    if( trans != null )
                    {
                        trans.RollBack();
                    }
                    return Result.Failed;
                }
            }

            // The toolbar gets the close-button flag chosen at construction and is shown against
            // the static _hWndRevit. That handle must be assigned before this call, since its
            // Handle is read on the next lines outside any try block.
            DlgAreaSelToolbar dlgToolbar = new DlgAreaSelToolbar( _bIsCloseBtn );
            dlgToolbar.Show( _hWndRevit );
            const int WM_ACTIVATE = 0x7;
            // SendMessage is synchronous: it returns only after the Revit main window has handled
            // the message, so this happens before the first pick starts.
            SendMessage(_hWndRevit.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
            Result result = Result.Cancelled;
            try
            {
                // Each pass runs one tool until its own pick loop ends. Every tool returns
                // Cancelled when its picking stops and Failed when it catches an exception, so the
                // checks after the switch decide whether the session goes on.
                while ( true )
                {
                    // The operation type is read again on every pass, so a different toolbar
                    // choice takes effect on the next pass. A value matching no case leaves result
                    // as it was.
                    switch ( dlgToolbar.CurrentOperateType )
                    {
                        case DlgAreaSelToolbar.OperateType.OT_DrawLine:
                            {
                                result = DrawLine( dlgToolbar.IsContinuous );
                                break;
                            }
                        case DlgAreaSelToolbar.OperateType.OT_DrawRect:
                            {
                                result = DrawRect();
                                break;
                            }
                        case DlgAreaSelToolbar.OperateType.OT_DrawArc3Pt:
                            {
                                result = DrawArc3Pt( dlgToolbar.IsContinuous );
                                break;
                            }
                        case DlgAreaSelToolbar.OperateType.OT_DrawArcCenter:
                            {
                                result = DrawArcCenter();
                                break;
                            }
                        case DlgAreaSelToolbar.OperateType.OT_SelectRefCurve:
                            {
                                result = SelectRefCurvel();
                                break;
                            }
                        case DlgAreaSelToolbar.OperateType.OT_SelectRef:
                            {
                                result = SelectRef();
                                break;
                            }
                        case DlgAreaSelToolbar.OperateType.OT_Delete:
                            {
                                result = DeleteCurve();
                                break;
                            }
                    }

                    // Cancelled with the toolbar's PickButton flag set only resets that flag and
                    // starts another pass with the current tool choice. Cancelled without the
                    // flag, or Failed, leaves the loop.
                    if( result == Result.Cancelled )
                    {
                        if( dlgToolbar.PickButton )
                        {
                            dlgToolbar.PickButton = false;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if( result == Result.Failed )
                    {
                        break;
                    }
                }

                // Removes any start-point mark still shown, such as the mark left at the open end
                // of a continuous line chain, before the toolbar closes.
                ClearDraw();
            }
            catch( Exception exp )
            {
                // An exception escaping a tool, for example one thrown while building a view
                // transform before a tool's own try block, ends the session with Failed. Marks are
                // cleared and the toolbar closed first, and the result flags keep their previous
                // values.
                exp.ToString();

                ClearDraw();
                dlgToolbar.Close();
                return Result.Failed;
            }

            dlgToolbar.Close();
            // The outcome flags are read from the toolbar after it has been closed, so they report
            // its final state.
            _bIsOk = dlgToolbar.IfOk;
            _bIsClose = dlgToolbar.IfClose;
            _bIsWinFormClose = dlgToolbar.IfWinFormClose;

            return Result.Succeeded;
        }
        #endregion

        #region 辅助成员函数
        /// <summary>
        /// 根据序列号获取线类型名称
        /// </summary>
        string GetLineName( int index )
        {
            // Chooses the PickPoint prompt by parity: an even index gets the first text and an odd
            // index the second. DrawLine passes 0 while waiting for a segment's first point and 1
            // while a start point is held.
            string strLineName = "实线";
            if( index % 2 == 1 )
            {
                strLineName = "虚线";
            }
            return strLineName;
        }

        /// <summary>
        /// 判断绘制点坐标不为空
        /// </summary>
        bool IsPointNotNull( bool bIsContinue )
        {
            // True only when continuous drawing is on and an earlier pick left m_pos set; the line
            // and three-point-arc tools then start the next segment at m_pos instead of asking for
            // a fresh start. m_pos survives between tool runs and is reset only by the rectangle,
            // center-arc and reference tools.
            if( bIsContinue && m_pos != null )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 绘制直线
        /// </summary>
        /// <param name="bIsContinue"></param>
        /// <returns></returns>
        Result DrawLine( bool bIsContinue )
        {
            try
            {
                // nIndex counts picks and sets the prompt. Starting it at 1 when chaining from
                // m_pos selects the end-point prompt before the first pick.
                int nIndex = 0;
                if( IsPointNotNull( bIsContinue ) )
                {
                    ++nIndex;
                }
                string strLineName = GetLineName( nIndex );
                XYZ start = null;
                XYZ end = null;
                // Each pick fills start. PickPoint returns false when the pick throws, as it does
                // when the user presses Esc, which ends the loop with Cancelled. Non-continuous
                // trace: pick 1 (nIndex 1, odd) becomes the held start and is marked; pick 2
                // (nIndex 2) draws the segment, then drops end and the mark; pick 3 begins a
                // separate segment.
                while( PickPoint( strLineName , ref start ) )
                {
                    ++nIndex;
                    // In continuous mode every pick after the first draws, because m_pos is set.
                    // The previous point replaces end and is marked again, and the segment runs
                    // between it and the new pick, so segments chain end to end. Example: picks A,
                    // B, C give A–B, then B–C.
                    if( end != null || IsPointNotNull( bIsContinue ) )
                    {
                        if( IsPointNotNull( bIsContinue ) )
                        {
                            ClearDraw();

                            end = m_pos;
                            //绘制起点标记
                            DrawStartPointTag( end );
                            ++nIndex;

                            strLineName = GetLineName( 1 );
                        }
                        else
                        {
                            strLineName = GetLineName( 0 );
                        }

                        List<SelAreaEdgeInfo> lstSelAreaEdgeInfo = new List<SelAreaEdgeInfo>();
                        // The edge runs from the held start to the newly picked point.
                        SelAreaEdgeInfo info = new SelAreaEdgeInfo( end , start , 0 );
                        lstSelAreaEdgeInfo.Add( info );
                        DrawSelAreaBoundaries( lstSelAreaEdgeInfo );

                        end = null;

                        // In continuous mode the mark drawn at this segment's start stays until
                        // the next pick's ClearDraw; otherwise marks are removed as soon as the
                        // segment exists.
                        if( IsPointNotNull( bIsContinue ) == false )
                        {
                            ClearDraw();
                        }
                    }
                    else
                    {
                        // Without a held start, only an odd pick count begins a segment: the point
                        // is marked and the prompt switches to the end-point text.
                        if( nIndex % 2 == 1 )
                        {
                            strLineName = GetLineName( 1 );
                            end = start;
                            //绘制起点标记
                            DrawStartPointTag( end );
                        }
                    }

                    // Every accepted pick is stored in m_pos. This lets continuous mode, or a
                    // later DrawLine or DrawArc3Pt run, chain from that point.
                    m_pos = start;
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 获取线类型名称
        /// </summary>
        string GetLineName1( int index )
        {
            // Same parity rule as GetLineName with the two texts swapped: even index gets the
            // second text and odd index the first. DrawRect passes the count of corners picked so
            // far.
            string strLineName = "虚线";
            if( index % 2 == 1 )
            {
                strLineName = "实线";
            }
            return strLineName;
        }

        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <returns></returns>
        Result DrawRect()
        {
            // Clearing m_pos ends any continuous chain from the line or arc tools, so they start
            // fresh after a rectangle.
            m_pos = null;

            // Maps view-local coordinates (X along RightDirection, Y along UpDirection, Z along
            // ViewDirection, origin at the view origin) to model coordinates. The inverse brings
            // picks into that frame so the rectangle's sides follow the screen axes.
            Transform trans = Transform.Identity;
            trans.Origin = m_document.ActiveView.Origin;
            trans.BasisX = m_document.ActiveView.RightDirection;
            trans.BasisY = m_document.ActiveView.UpDirection;
            trans.BasisZ = m_document.ActiveView.ViewDirection;
            Transform transInverse = trans.Inverse;
            try
            {
                int nIndex = 0;
                string strLineName = GetLineName1( nIndex );
                XYZ start = null;
                XYZ end = null;
                while( PickPoint( strLineName , ref start ) )
                {
                    ++nIndex;
                    strLineName = GetLineName1( nIndex );
                    // Odd pick counts hold the first corner; an even count with a held corner
                    // builds the rectangle, so every two picks give one independent rectangle.
                    if( nIndex % 2 == 1 )
                    {
                        end = start;
                        //绘制起点标记
                        DrawStartPointTag( end );
                    }
                    else if( end != null )
                    {
                        // Both corners go into view-local coordinates. Their local Z is dropped
                        // when the corners are rebuilt with Z = 0, which puts the rectangle on the
                        // plane through the view origin.
                        XYZ boxStart = transInverse.OfPoint( end );
                        XYZ boxEnd = transInverse.OfPoint( start );

                        //将起始点和结束点变为正位
                        double xPointMin = boxStart.X;
                        double xPointMax = boxEnd.X;
                        double yPointMin = boxStart.Y;
                        double yPointMax = boxEnd.Y;

                        // Each axis is ordered separately, so the result does not depend on which
                        // corner came first. Example: a first corner at (5, 1) and a second at (2,
                        // 4) in view-local units give x from 2 to 5 and y from 1 to 4.
                        if( Geometry.LessThan( xPointMax , xPointMin ) )
                        {
                            xPointMin = boxEnd.X;
                            xPointMax = boxStart.X;
                        }
                        if( Geometry.LessThan( yPointMax , yPointMin ) )
                        {
                            yPointMin = boxEnd.Y;
                            yPointMax = boxStart.Y;
                        }

                        // The corners go (xmin, ymin), (xmax, ymin), (xmax, ymax), (xmin, ymax) in
                        // view-local terms, for the example (2,1), (5,1), (5,4), (2,4), and each
                        // is then mapped back to model space.
                        XYZ pointMin = new XYZ( xPointMin , yPointMin , 0 );
                        XYZ pointMax = new XYZ( xPointMax , yPointMin , 0 );
                        XYZ pointCross = new XYZ( xPointMax , yPointMax , 0 );
                        XYZ pointMin2 = new XYZ( xPointMin , yPointMax , 0 );

                        pointMin = trans.OfPoint( pointMin );
                        pointMax = trans.OfPoint( pointMax );
                        pointCross = trans.OfPoint( pointCross );
                        pointMin2 = trans.OfPoint( pointMin2 );

                        // The four edges close back to the first corner and are drawn in one call,
                        // so all four ids join m_lstDetailCurveId as boundary curves.
                        List<SelAreaEdgeInfo> lstSelAreaEdgeInfo = new List<SelAreaEdgeInfo>();
                        SelAreaEdgeInfo tmpInfo = new SelAreaEdgeInfo( pointMin , pointMax , 0 );
                        lstSelAreaEdgeInfo.Add( tmpInfo );

                        SelAreaEdgeInfo tmpInfo2 = new SelAreaEdgeInfo( pointMax , pointCross , 0 );
                        lstSelAreaEdgeInfo.Add( tmpInfo2 );

                        SelAreaEdgeInfo tmpInfo3 = new SelAreaEdgeInfo( pointCross , pointMin2 , 0 );
                        lstSelAreaEdgeInfo.Add( tmpInfo3 );

                        SelAreaEdgeInfo tmpInfo4 = new SelAreaEdgeInfo( pointMin2 , pointMin , 0 );
                        lstSelAreaEdgeInfo.Add( tmpInfo4 );
                        DrawSelAreaBoundaries( lstSelAreaEdgeInfo );

                        end = null;

                        // ClearDraw removes the first-corner mark, and end was reset, so the next
                        // pick starts a new rectangle.
                        ClearDraw();
                    }
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 获取线类型名称
        /// </summary>
        string GetLineName12( int index )
        {
            // Cycles through three prompt texts by index mod 3. DrawArc3Pt passes the pick count,
            // so the prompt follows the phases: first endpoint, second endpoint, then the point on
            // the arc.
            string strLineName = "实线";
            if( index % 3 == 1 )
            {
                strLineName = "虚线";
            }
            else if( index % 3 == 2 )
            {
                strLineName = "包括半径虚线";
            }
            return strLineName;
        }

        /// <summary>
        /// 绘制弧线(三点式)
        /// </summary>
        /// <param name="bIsContinue"></param>
        /// <returns></returns>
        Result DrawArc3Pt( bool bIsContinue )
        {
            try
            {
                // Three picks make one arc. The first and second picks are the arc's endpoints
                // (end and point) and the third is a point the arc passes through, matching
                // Revit's Arc.Create(end0, end1, pointOnArc). nIndex counts picks mod 3 so each
                // pick fills the right phase.
                int nIndex = 0;
                if( IsPointNotNull( bIsContinue ) )
                {
                    ++nIndex;
                }
                string strLineName = GetLineName12( nIndex );
                XYZ start = null;
                XYZ end = null;
                XYZ point = null;
                while( PickPoint( strLineName , ref start ) )
                {
                    ++nIndex;
                    strLineName = GetLineName12( nIndex );
                    // With both endpoints held, this pick is the through point. Collinear points
                    // cannot define an arc, so the user is told and nIndex is stepped back; the
                    // next pick is then read again as the through point, and both endpoints are
                    // kept.
                    if( end != null && point != null )
                    {
                        bool bIsCollinear = Geometry.Is_Points_Collinear( end , point , start );
                        if( bIsCollinear )
                        {
                            BelbeTec.Show( "画圆弧的三个点在同一直线上,请重新绘制" );
                            --nIndex;
                            strLineName = GetLineName12( nIndex );
                        }
                        else
                        {
                            List<Curve> m_linkCommonType = new List<Curve>();
                            m_linkCommonType.Add( Arc.Create( end , point , start ) );
                            // Passing true records the arc's id in m_lstDetailCurveId; the held
                            // points are then dropped and the marks cleared for the next arc.
                            DrawRebarOutLine( m_linkCommonType , true );

                            end = null;
                            point = null;

                            ClearDraw();
                        }
                    }
                    else if( nIndex % 3 == 2 || IsPointNotNull( bIsContinue ) )
                    {
                        if( IsPointNotNull( bIsContinue ) )
                        {
                            ClearDraw();

                            end = m_pos;
                            //绘制起点标记
                            DrawStartPointTag( end );

                            nIndex++;
                        }

                        point = start;
                        //绘制起点标记
                        DrawStartPointTag( point );
                        m_pos = start;
                    }
                    else if( nIndex % 3 == 1 )
                    {
                        end = start;
                        //绘制起点标记
                        DrawStartPointTag( end );
                        m_pos = start;
                    }
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 获取线类型名称
        /// </summary>
        string GetLineName123( int index )
        {
            // Index 0 and index 2 give the same text and index 1 the other. DrawArcCenter passes
            // the pick count, so the center phase and the second-endpoint phase share a prompt.
            string strLineName = "虚线";
            if( index % 3 == 1 )
            {
                strLineName = "实线";
            }
            else if( index % 3 == 2 )
            {
                strLineName = "虚线";
            }
            return strLineName;
        }

        /// <summary>
        /// 绘制弧线(区域中心)
        /// </summary>
        /// <returns></returns>
        Result DrawArcCenter()
        {
            // Clearing m_pos ends any continuous chain. Three picks make one arc: the center, the
            // first endpoint (which fixes the radius), and a direction point for the second
            // endpoint.
            m_pos = null;

            try
            {
                int nIndex = 0;
                string strLineName = GetLineName123( nIndex );
                XYZ start = null;
                XYZ center = null;
                XYZ end = null;
                while( PickPoint( strLineName , ref start ) )
                {
                    ++nIndex;
                    strLineName = GetLineName123( nIndex );
                    // Phases follow the pick count mod 3: 1 is the center, 2 the first endpoint,
                    // and 0, with both held, completes the arc.
                    if( nIndex % 3 == 1 )
                    {
                        center = start;
                        //绘制起点标记
                        DrawStartPointTag( center );
                    }
                    else if( nIndex % 3 == 2 )
                    {
                        end = start;
                        //绘制起点标记
                        DrawStartPointTag( end );
                    }
                    else if( center != null && end != null )
                    {
                        // The third pick only gives a direction: endPt2 lies on the circle at the
                        // same radius along center→pick. Example: center (0,0,0), end (2,0,0) and
                        // pick (0,5,0) give radius 2 and endPt2 (0,2,0).
                        double radius = center.DistanceTo( end );
                        XYZ endPt2 = center + ( start - center ).Normalize() * radius;

                        // Both endpoints are measured as angles about the view direction from the
                        // view's right direction, and Geometry.BetweenTheAngles gives their
                        // difference. A difference within 0.0001 of zero means the endpoints
                        // coincide on the circle; that arc is refused and nIndex is stepped back
                        // so the third pick is asked for again.
                        double capAngle_end = Geometry.getAngle( center , end , m_document.ActiveView.RightDirection , m_document.ActiveView.ViewDirection );
                        double capAngle_end2 = Geometry.getAngle( center , endPt2 , m_document.ActiveView.RightDirection , m_document.ActiveView.ViewDirection );
                        double capAngle_endDiff = Geometry.BetweenTheAngles( capAngle_end , capAngle_end2 , true );

                        if( Geometry.IsEqual( capAngle_endDiff , 0 , 0.0001 ) )
                        {
                            BelbeTec.Show( "画圆弧的点不能重叠,请重新绘制" );
                            --nIndex;
                            strLineName = GetLineName123( nIndex );
                        }
                        else
                        {
                            // Rotating the first endpoint's radius vector by half the angular
                            // difference about the view direction gives a point on the arc between
                            // the two endpoints, used as Arc.Create's through point. Example: a
                            // 90° difference puts it 45° from end, still at radius 2.
                            XYZ arcCenterOffset = Geometry.RotateTo( end - center , capAngle_endDiff / 2 , m_document.ActiveView.ViewDirection );
                            XYZ arcCenterPt = center + arcCenterOffset;

                            List<Curve> m_linkCommonType = new List<Curve>();
                            m_linkCommonType.Add( Arc.Create( end , endPt2 , arcCenterPt ) );
                            // The false flag means DrawRebarOutLine does not add this arc's id to
                            // m_lstDetailCurveId.
                            DrawRebarOutLine( m_linkCommonType , false );

                            center = null;
                            end = null;

                            ClearDraw();
                        }
                    }
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 参照导入边界线数据
        /// </summary>
        /// <returns></returns>
        Result SelectRefCurvel()
        {
            // Clearing m_pos ends any continuous chain. Each picked detail curve is copied as a
            // new detail curve flattened onto the plane through the view origin, until the pick
            // throws, for example on Esc.
            m_pos = null;

            Transform trans = Transform.Identity;
            trans.Origin = m_document.ActiveView.Origin;
            trans.BasisX = m_document.ActiveView.RightDirection;
            trans.BasisY = m_document.ActiveView.UpDirection;
            trans.BasisZ = m_document.ActiveView.ViewDirection;
            Transform transInverse = trans.Inverse;
            try
            {
                Curve crv = null;
                while( PickDetailCurve( ref crv ) )
                {
                    // Each endpoint goes into view-local coordinates, gets local Z 0 and is mapped
                    // back, which projects it along the view direction onto the plane through the
                    // view origin. A curve whose projected endpoints meet, such as a line running
                    // along the view direction, is skipped.
                    XYZ start = crv.GetEndPoint( 0 );
                    start = transInverse.OfPoint( start );
                    start = trans.OfPoint( new XYZ( start.X , start.Y , 0 ) );
                    XYZ end = crv.GetEndPoint( 1 );
                    end = transInverse.OfPoint( end );
                    end = trans.OfPoint( new XYZ( end.X , end.Y , 0 ) );

                    //判断两个点是否重合
                    if( Geometry.IsEqual( start.DistanceTo( end ) , 0.0 ) )
                    {
                        continue;
                    }

                    // Only exact Line and Arc types are copied; other curve types are read and
                    // then ignored. A line is rebuilt straight between the projected endpoints.
                    if( crv.GetType() == typeof( Line ) )
                    {
                        List<Curve> m_linkCommonType = new List<Curve>();
                        m_linkCommonType.Add( Line.CreateBound( start , end ) );
                        DrawRebarOutLine( m_linkCommonType , true );
                    }
                    else if( crv.GetType() == typeof( Arc ) )
                    {
                        Arc arc = crv as Arc;
                        XYZ center = arc.Center;
                        center = transInverse.OfPoint( center );
                        center = trans.OfPoint( new XYZ( center.X , center.Y , 0 ) );

                        // When the arc's normal differs from the view direction, as for an arc
                        // facing the other way, the endpoints are swapped so start to end runs the
                        // same way about the view direction as for an arc whose normal matches it.
                        if( !Geometry.IsEqual( arc.Normal , m_document.ActiveView.ViewDirection ) )
                        {
                            XYZ temp = start;
                            start = end;
                            end = temp;
                        }

                        // As in DrawArcCenter, the through point sits at half the angular
                        // difference from start, rotated about the view direction around the
                        // projected center. The arc is then rebuilt from the projected endpoints
                        // and that point.
                        double start_angle = Geometry.getAngle( center , start , m_document.ActiveView.RightDirection , m_document.ActiveView.ViewDirection );
                        double end_angle = Geometry.getAngle( center , end , m_document.ActiveView.RightDirection , m_document.ActiveView.ViewDirection );

                        double angleDiff = Geometry.BetweenTheAngles( start_angle , end_angle , true );
                        XYZ arcCenterOffset = Geometry.RotateTo( start - center , angleDiff / 2 , m_document.ActiveView.ViewDirection );
                        XYZ arcCenterPt = center + arcCenterOffset;

                        List<Curve> m_linkCommonType = new List<Curve>();
                        m_linkCommonType.Add( Arc.Create( start , end , arcCenterPt ) );
                        DrawRebarOutLine( m_linkCommonType , true );
                    }
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 参照边界线参数数据
        /// </summary>
        /// <returns></returns>
        Result SelectRef()
        {
            // Same flow as SelectRefCurvel, but each curve is the edge of a picked face that lies
            // nearest the click, as chosen by PickFaceEdge.
            m_pos = null;

            Transform trans = Transform.Identity;
            trans.Origin = m_document.ActiveView.Origin;
            trans.BasisX = m_document.ActiveView.RightDirection;
            trans.BasisY = m_document.ActiveView.UpDirection;
            trans.BasisZ = m_document.ActiveView.ViewDirection;
            Transform transInverse = trans.Inverse;
            try
            {
                Curve crv = null;
                while( PickFaceEdge( ref crv ) )
                {
                    XYZ start = crv.GetEndPoint( 0 );
                    start = transInverse.OfPoint( start );
                    start = trans.OfPoint( new XYZ( start.X , start.Y , 0 ) );
                    XYZ end = crv.GetEndPoint( 1 );
                    end = transInverse.OfPoint( end );
                    end = trans.OfPoint( new XYZ( end.X , end.Y , 0 ) );

                    //判断两个点是否重合
                    if( Geometry.IsEqual( start.DistanceTo( end ) , 0.0 ) )
                    {
                        continue;
                    }

                    if( crv.GetType() == typeof( Line ) )
                    {
                        List<Curve> m_linkCommonType = new List<Curve>();
                        m_linkCommonType.Add( Line.CreateBound( start , end ) );
                        DrawRebarOutLine( m_linkCommonType , true );
                    }
                    else if( crv.GetType() == typeof( Arc ) )
                    {
                        Arc arc = crv as Arc;
                        XYZ center = arc.Center;
                        center = transInverse.OfPoint( center );
                        center = trans.OfPoint( new XYZ( center.X , center.Y , 0 ) );

                        if( !Geometry.IsEqual( arc.Normal , m_document.ActiveView.ViewDirection ) )
                        {
                            XYZ temp = start;
                            start = end;
                            end = temp;
                        }

                        double start_angle = Geometry.getAngle( center , start , m_document.ActiveView.RightDirection , m_document.ActiveView.ViewDirection );
                        double end_angle = Geometry.getAngle( center , end , m_document.ActiveView.RightDirection , m_document.ActiveView.ViewDirection );

                        double angleDiff = Geometry.BetweenTheAngles( start_angle , end_angle , true );
                        XYZ arcCenterOffset = Geometry.RotateTo( start - center , angleDiff / 2 , m_document.ActiveView.ViewDirection );
                        XYZ arcCenterPt = center + arcCenterOffset;

                        List<Curve> m_linkCommonType = new List<Curve>();
                        m_linkCommonType.Add( Arc.Create( start , end , arcCenterPt ) );
                        DrawRebarOutLine( m_linkCommonType , true );
                    }
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 清除前次绘制
        /// </summary>
        void ClearDraw()
        {
            // Deletes the temporary mark lines in one transaction. The id list is cleared only
            // after a successful commit, so on failure the transaction is rolled back and the same
            // ids are tried again on the next call. An empty list returns without opening a
            // transaction.
            if( m_ListEleId_Del.Count == 0 )
            {
                return;
            }

            Transaction trans = new Transaction( m_document );
            try
            {
                trans.Start( "删除标签" );
                m_document.Delete( m_ListEleId_Del );
                trans.Commit();
                m_ListEleId_Del.Clear();
            }
            catch( Exception exp )
            {
                string strExp = exp.Message;
                // Rolls back only when the transaction has started and is still open, since Start
                // itself may be what threw.
                if( trans != null && trans.HasStarted() && !trans.HasEnded() )
                {
                    trans.RollBack();
                }
            }
        }

        /// <summary>
        /// 删除边界线
        /// </summary>
        /// <returns></returns>
        Result DeleteCurve()
        {
            try
            {
                List<Element> eles = new List<Element>();
                // Each rectangle pick deletes its elements in one transaction, one Delete per
                // element. An element whose deletion throws is skipped and the rest still commit.
                // Picking stops with Cancelled when the rectangle pick throws, as on Esc.
                while( PickElements( ref eles ) )
                {
                    Transaction trans = new Transaction( m_document );
                    trans.Start( "Delete Ele" );

                    foreach( Element item in eles )
                    {
                        try
                        {
                            ElementId id = item.Id;
                            m_document.Delete( id );
                            // Keeps the boundary list in step with the document, so deleted ids
                            // are not reported as boundaries (the id is read before the element
                            // is deleted, as a deleted element can no longer be read).
                            m_lstDetailCurveId.Remove( id );
                        }
                        catch( Exception exp )
                        {
                            continue;
                        }
                    }

                    trans.Commit();
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 拾取模型线
        /// </summary>
        bool PickDetailCurve( ref Curve crv )
        {
            Reference pickRef = null;
            Selection sel = m_uiApplication.ActiveUIDocument.Selection;

            try
            {
                //创建模型线筛选器
                RefCurveFilter filter = new RefCurveFilter();
                // The pick is limited by RefCurveFilter, and the element is read as a DetailCurve
                // whose GeometryCurve is returned. Any exception, including a cancelled pick or a
                // null from the cast, gives false, which ends the calling loop.
                pickRef = sel.PickObject( ObjectType.Element , filter , "选择模型线" );
                DetailCurve curve = m_document.GetElement( pickRef ) as DetailCurve;
                crv = curve.GeometryCurve;
            }
            catch( Exception exp )
            {
                exp.ToString();

                return false;
            }

            return true;
        }

        /// <summary>
        /// 拾取窗口元素
        /// </summary>
        bool PickElements( ref List<Element> elements )
        {
            Selection sel = m_uiApplication.ActiveUIDocument.Selection;
            try
            {
                // Elements from the rectangle that pass OutLineFilter are added through an as-cast
                // to DetailCurve. The caller's list is only appended to here, never cleared.
                OutLineFilter filter = new OutLineFilter( false );
                IList<Element> eles = sel.PickElementsByRectangle( filter , "拾取元素" );
                foreach( Element item in eles )
                {
                    DetailCurve curve = item as DetailCurve;
                    elements.Add( curve );
                }
            }
            catch( Exception exp )
            {
                exp.ToString();

                return false;
            }

            return true;
        }

        /// <summary>
        /// 拾取点
        /// </summary>
        bool PickPoint( string strLineName , ref XYZ pos )
        {
            try
            {
                // Revit's PickPoint shows strLineName as the prompt and returns a point on the
                // active view's work plane. It throws when the user cancels, which becomes false
                // here.
                pos = m_uiApplication.ActiveUIDocument.Selection.PickPoint( strLineName );
            }
            catch( Exception exp )
            {
                exp.ToString();

                return false;
            }

            return true;
        }

        /// <summary>
        /// 拾取参照面边界线
        /// </summary>
        bool PickFaceEdge( ref Curve crv )
        {
            Reference pickRef = null;
            Selection sel = m_uiApplication.ActiveUIDocument.Selection;

            try
            {
                //创建Edges筛选器
                EdgeFilter edgeFilter = new EdgeFilter( m_document );
                // The user selects an edge by clicking a face that passes EdgeFilter; the face
                // edge nearest the clicked spot is chosen below.
                pickRef = sel.PickObject( ObjectType.Face , edgeFilter , "选择参考面边界线" );
            }
            catch( Exception e )
            {
                return false;
            }

            if( null == pickRef )
            {
                return false;
            }

            // 将元素转换为可编辑的面
            Face face = m_document.GetElement( pickRef ).GetGeometryObjectFromReference( pickRef ) as Face;
            if( null == face )
            {
                return false;
            }

            // GlobalPoint is the clicked spot on the face, in model coordinates.
            XYZ eleXYZ = pickRef.GlobalPoint;

            // 计算最近距离
            double dmin = double.MaxValue;
            Curve crvmin = null;

            // 循环面的边界
            foreach( EdgeArray ea in face.EdgeLoops )
            {
                // 循环边界的每一条边
                foreach( Edge edge in ea )
                {
                    Curve crvTemp = edge.AsCurve();

                    XYZ startTemp = crvTemp.GetEndPoint( 0 );
                    XYZ endTemp = crvTemp.GetEndPoint( 1 );

                    // Only edges whose endpoints share a Z are considered, and the click point is
                    // moved to that Z before measuring, so the choice goes by plan distance.
                    // Example: on a vertical wall face the top and bottom edges qualify and the
                    // vertical side edges do not.
                    if( Geometry.IsEqual( startTemp.Z , endTemp.Z ) )
                    {
                        double d = crvTemp.Distance( new XYZ( eleXYZ.X , eleXYZ.Y , startTemp.Z ) );
                        //如果点到边界线的距离小于最近距离
                        if( Geometry.LessThan( d , dmin ) )
                        {
                            // The strictly-less test keeps the first of several equally near
                            // edges.
                            dmin = d;
                            crvmin = crvTemp;
                        }
                    }
                }
            }

            // No qualifying edge, as on a face whose edges all rise or fall in Z, returns false
            // and ends the calling loop.
            if( crvmin == null )
            {
                return false;
            }

            crv = crvmin;
            return true;
        }

        /// <summary>
        /// 绘制起点标记
        /// </summary>
        public void DrawStartPointTag( XYZ pos )
        {
            //清除标签
            ClearDraw();

            // Because ClearDraw runs first, a new mark normally replaces the previous one. The
            // mark is an X of two diagonal detail lines centred on pos.
            CurveArray arrCurve = new CurveArray();
            //标记线长
            double tagLineLen = AssistFunc.mmToFeet( 300 );
            Autodesk.Revit.DB.View view = m_document.ActiveView;
            // Each corner is offset by tagLineLen along both the view's right and up directions.
            // With length L, the diagonals run from (−L, +L) to (+L, −L) and from (−L, −L) to (+L,
            // +L) in view terms.
            XYZ vLeft = pos + -1.0 * tagLineLen * view.RightDirection + 1.0 * tagLineLen * view.UpDirection;
            XYZ vRight = pos + 1.0 * tagLineLen * view.RightDirection + -1.0 * tagLineLen * view.UpDirection;
            XYZ vLeft2 = pos + -1.0 * tagLineLen * view.RightDirection + -1.0 * tagLineLen * view.UpDirection;
            XYZ vRight2 = pos + 1.0 * tagLineLen * view.RightDirection + 1.0 * tagLineLen * view.UpDirection;

            Line vLine = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound( vLeft , vRight );
            arrCurve.Append( vLine );
            Line vLine2 = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound( vLeft2 , vRight2 );
            arrCurve.Append( vLine2 );

            Transaction m_TransSave = new Transaction( m_document );
            try
            {
                m_TransSave.Start( "创建标记线" );

                // The new lines' ids go only to m_ListEleId_Del, the list ClearDraw deletes, so
                // marks never appear in m_lstDetailCurveId.
                foreach( DetailCurve cur in m_document.Create.NewDetailCurveArray( m_document.ActiveView , arrCurve ) )
                {
                    m_ListEleId_Del.Add( cur.Id );
                }

                m_TransSave.Commit();
            }
            catch( Exception exp )
            {
                string strExp = exp.Message;
                if( (m_TransSave != null) && m_TransSave.HasStarted() && ( !m_TransSave.HasEnded() ) )
                {
                    m_TransSave.RollBack();
                }
            }
        }

        /// <summary>
        /// 绘制选择区域边界
        /// </summary>
        /// <param name="m_linkCommonType"></param>
        private void DrawSelAreaBoundaries( List<SelAreaEdgeInfo> m_linkCommonType )
        {
            // Boundary edges become styled detail lines through SetupLinePattern_BasicID. Each one
            // returned is added to m_lstDetailCurveId unless its id is already there.
            List<Autodesk.Revit.DB.Element> lstDetailCurveRet = new List<Element>();
            SetupLinePattern_BasicID( m_linkCommonType , ref lstDetailCurveRet );

            foreach( var item in lstDetailCurveRet )
            {
                Autodesk.Revit.DB.DetailCurve curLine = item as Autodesk.Revit.DB.DetailCurve;
                if( curLine != null )
                {
                    AddDetailCurveList( curLine );
                }
            }
        }

        /// <summary>
        /// 创建详图线
        /// </summary>
        /// <param name="m_linkCommonType"></param>
        /// <param name="outRetEles"></param>
        private void SetupLinePattern_BasicID( List<SelAreaEdgeInfo> m_linkCommonType , ref List<Element> outRetEles )
        {
            // Builds one detail line per edge in a single transaction, skipping zero-length edges,
            // then styles them when CreateLineStyle succeeds. Elements reach outRetEles only in
            // that case, so a style failure leaves the lines drawn but none recorded. Any
            // exception rolls back the whole transaction, so nothing is created.
            if( m_linkCommonType.Count == 0 )
            {
                return;
            }

            Transaction Trans = null;
            try
            {
                Trans = new Transaction( m_document );

                Trans.Start( "创建绘制线" );

                CurveArray arrCurve = new CurveArray();
                foreach( var item in m_linkCommonType )
                {
                    XYZ pos = item.StartPoint;
                    // Points are kept as they are, so they stay on the view plane.
                    XYZ pos2 = item.EndPoint;

                    if( !Geometry.IsEqual( pos.DistanceTo( pos2 ) , 0.0 ) )
                    {
                        arrCurve.Append( Line.CreateBound( pos , pos2 ) );
                    }
                }

                DetailCurveArray detailCurveArray = m_document.Create.NewDetailCurveArray( m_document.ActiveView , arrCurve );

                // CreateLineStyle runs inside this open transaction because it may create or
                // change a Lines subcategory.
                if( CreateLineStyle() )
                {
                    List<ElementId> lstDetailCurveId = new List<ElementId>();
                    foreach( DetailCurve detailCurve in detailCurveArray )
                    {
                        detailCurve.LineStyle = m_ModelGraphicsStyle;
                        outRetEles.Add( detailCurve );
                        lstDetailCurveId.Add( detailCurve.Id );
                    }

                    // The pattern named by m_LinePatternName is applied as a per-element
                    // projection override in the active view only when the document has a pattern
                    // of that name; otherwise no override is set.
                    LinePatternElement linePatternElement = LinePatternElement.GetLinePatternElementByName( m_document , m_LinePatternName );
                    if( linePatternElement != null )
                    {
                        m_document.ActiveView.SetHYProjLinePatternOverrideByElement( lstDetailCurveId , linePatternElement );
                    }
                }

                Trans.Commit();
            }
            catch( Exception exp )
            {
                if( Trans != null )
                {
                    Trans.RollBack();
                }
            }
        }

        /// <summary>
        /// 创建详图线
        /// </summary>
        /// <param name="m_linkCommonType"></param>
        /// <param name="clearDraw"></param>
        private void DrawRebarOutLine( List<Curve> m_linkCommonType , bool clearDraw = false )
        {
            // Like SetupLinePattern_BasicID but takes ready-made curves, so it can draw arcs. With
            // clearDraw true the new ids are appended to m_lstDetailCurveId without a duplicate
            // check, and only when CreateLineStyle succeeded; with false the curves are drawn and
            // styled but not recorded. An empty list returns before a transaction starts.
            if( m_linkCommonType.Count == 0 )
            {
                return;
            }

            Transaction Trans = null;
            try
            {
                Trans = new Transaction( m_document );

                Trans.Start( "创建绘制线" );

                CurveArray arrCurve = new CurveArray();
                foreach( Curve curve in m_linkCommonType )
                {
                    arrCurve.Append( curve );
                }

                DetailCurveArray detailCurveArray = m_document.Create.NewDetailCurveArray( m_document.ActiveView , arrCurve );

                if( CreateLineStyle() )
                {
                    List<ElementId> lstDetailCurveId = new List<ElementId>();
                    foreach( DetailCurve detailCurve in detailCurveArray )
                    {
                        detailCurve.LineStyle = m_ModelGraphicsStyle;
                        lstDetailCurveId.Add( detailCurve.Id );
                    }

                    LinePatternElement linePatternElement = LinePatternElement.GetLinePatternElementByName( m_document , m_LinePatternName );
                    if( linePatternElement != null )
                    {
                        m_document.ActiveView.SetHYProjLinePatternOverrideByElement( lstDetailCurveId , linePatternElement );
                    }

                    if( clearDraw )
                    {
                        m_lstDetailCurveId.AddRange( lstDetailCurveId );
                    }
                }

                Trans.Commit();
            }
            catch( Exception exp )
            {
                if( Trans != null )
                {
                    Trans.RollBack();
                }
            }
        }

        /// <summary>
        /// 创建线样式
        /// </summary>
        /// <returns></returns>
        private bool CreateLineStyle()
        {
            // Finds or creates a Lines subcategory named from m_StrLineNamePrefix and
            // m_StrLineWeight (prefix plus 3 gives "SelectArea_LineStyle3"), with projection line
            // weight 3 and magenta (255, 0, 255). An existing subcategory has its color and weight
            // set again on each call. It must run inside an open transaction, as both callers do.
            Category BoundaryCategory = m_document.Settings.Categories.get_Item( BuiltInCategory.OST_Lines );
            if( BoundaryCategory == null )
            {
                return false;
            }

            int index = m_StrLineWeight;
            string strLineName = m_StrLineNamePrefix + index;
            Color color = new Color( 255 , 0 , 255 );
            if( !BoundaryCategory.SubCategories.Contains( strLineName ) )
            {
                if( !CreateSubCategory( index , strLineName , color , ref BoundaryCategory ) )
                {
                    return false;
                }
            }
            else
            {
                Category Subcategory = BoundaryCategory.SubCategories.get_Item( strLineName );
                Subcategory.LineColor = color;
                Subcategory.SetLineWeight( index , GraphicsStyleType.Projection );
            }

            // Scans every GraphicsStyle in the document for one whose Name equals the subcategory
            // name. The last match is kept in the static m_ModelGraphicsStyle, which both drawing
            // methods assign as LineStyle.
            FilteredElementCollector filter = new FilteredElementCollector( m_document ).OfClass( typeof( GraphicsStyle ) );
            foreach( Element ele in filter )
            {
                GraphicsStyle linestyle = ele as GraphicsStyle;
                if( linestyle != null && ( ele.Name.CompareTo( strLineName ) == 0 ) )
                {
                    m_ModelGraphicsStyle = linestyle;
                }
            }

            if( m_ModelGraphicsStyle == null )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 创建子类别
        /// </summary>
        private bool CreateSubCategory( int nLineWeigth , string strLineName , Color color , ref Category BoundaryCategory )
        {
            try
            {
                // Any exception while creating or setting up the subcategory returns false, so
                // CreateLineStyle reports no style.
                Category Subcategory = m_document.Settings.Categories.NewSubcategory( BoundaryCategory , strLineName );
                Subcategory.LineColor = color;
                Subcategory.SetLineWeight( nLineWeigth , GraphicsStyleType.Projection );
                return true;
            }
            catch( Exception exp )
            {
                return false;
            }
        }

        /// <summary>
        /// 添加到边界线列表
        /// </summary>
        private void AddDetailCurveList( DetailCurve detailCurve )
        {
            // Keeps the boundary id list free of duplicates.
            if( !m_lstDetailCurveId.Contains( detailCurve.Id ) )
            {
                m_lstDetailCurveId.Add( detailCurve.Id );
            }
        }

        #endregion

        #region 成员字段以及常量
        /// <summary>
        /// Owner window for the toolbar and target of the message sent in EditOutLine. It is
        /// static, shared by every instance, and null until a caller sets it.
        /// </summary>
        public static WindowHandle _hWndRevit = null;

        /// <summary>
        /// Win32 SendMessage bound to its ANSI entry point; it blocks until the target window has
        /// processed the message.
        /// </summary>
        [DllImport( "user32.dll" , EntryPoint = "SendMessageA" )]
        public static extern int SendMessage( IntPtr hwnd , int wMsg , IntPtr wParam , IntPtr lParam );
        /// <summary>
        /// 线类型名称
        /// </summary>
        private static string m_LinePatternName = "C-RING C";
        /// <summary>
        /// 线宽
        /// </summary>
        private static int m_StrLineWeight = 3;
        /// <summary>
        /// 拾取点缓存
        /// </summary>
        private XYZ m_pos = null;
        /// <summary>
        /// 标记线缓存
        /// </summary>
        private List<ElementId> m_ListEleId_Del = new List<ElementId>();
        #endregion
    }
}
