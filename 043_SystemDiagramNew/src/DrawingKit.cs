/*
 * Builds a Revit drafting-view system diagram for one piping system from the nodes and pipes in a
 * PipingSystemInfo. Drawing runs the steps in a fixed order: node legends, marking which pipe in
 * each connected same-diameter run gets a diameter label, marking where each connected
 * same-elevation run gets its elevation label, drawing pipes and labels, then the title. Lines and
 * arcs collected along the way in the shared _CurveArray become detail curves in View in one call
 * at the end, and text notes and filled regions are created immediately as they are met. The
 * nested LegendInfoFileManager reads the legend and mapping files once and resolves element family
 * names to legend groups. The static entry points draw a single diameter or elevation label
 * outside a full run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using SystemDiagramNew.SystemDiagramLegend;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;

using WelviVio.Revit;
using Assist;

namespace SystemDiagramNew
{
    /// <summary>
    /// Holds the state for one diagram run: command data, legend loader, text types, scales, the
    /// pending curve list and the progress counter. View must be set before any drawing method
    /// runs, because every placement uses it.
    /// </summary>
    public class DrawingKit
    {
        /// <summary>
        /// 标注信息类型
        /// </summary>
        public enum LabelType
        {
            /// <summary>
            /// 最近内侧
            /// </summary>
            LT_NearInside = 0,
            /// <summary>
            /// 最近外侧
            /// </summary>
            LT_NearExternal,
            /// <summary>
            /// 选中点
            /// </summary>
            LT_SelectPoint,
        }
        
        /// <summary>
        /// 标签图元和标签图例的文件管理器
        /// </summary>
        public class LegendInfoFileManager
        {
            /// <summary>
            /// 读取图例文件后的类型
            /// </summary>
            private List<LegendGroup> _Legends = new List<LegendGroup>();

            /// <summary>
            /// 读取映射文件后的类型
            /// </summary>
            private List<MappingData> _Mappings = new List<MappingData>();

            /// <summary>
            /// Cache of family name to legend name, created on the first successful lookup and left
            /// null until then; misses are not stored, so an unmatched name is searched again on
            /// every call.
            /// </summary>
            private Dictionary<string, string> _MatchNameResults = default;

            /// <summary>
            /// Both files are read eagerly here, so every later lookup works only on the in-memory
            /// lists and reflects the files as they were at construction.
            /// </summary>
            public LegendInfoFileManager()
            {
                LoadMapping();
                LoadLegends();
            }

            /// <summary>
            /// 通过图元族名字获得对应的图例组名字
            /// </summary>
            /// <param name="familyName">图元族名字</param>
            /// <returns>对应的图例组,没有找到则返回空</returns>
            public LegendGroup GetLegendGroupByFamilyName(string familyName)
            {
                // A null or empty name has to stop here: the cache lookup below uses it as a
                // dictionary key, and Dictionary.TryGetValue throws ArgumentNullException for a
                // null key.
                if(string.IsNullOrEmpty(familyName))
                {
                    return null;
                }

                // 查找图例映射的名字,这里没有直接比较,而是使用包含的方式来实现
                var name = GetLegendNameByFamilyName(familyName);
                if(string.IsNullOrEmpty(name))
                {
                    return null;
                }
                // The group name must match exactly, case-sensitive and ordinal; if several groups
                // share a name, List.Find returns the first one in file order.
                var legendGroup = _Legends.Find(a => string.Compare(a.TheName, name, StringComparison.Ordinal) == 0);

                return legendGroup;
            }

            /// <summary>
            /// 通过图例族名字获取的图例组
            /// </summary>
            /// <param name="legendName">图例族名字</param>
            /// <returns>通过图例族名字获得的图例组名字</returns>
            public LegendGroup GetLegendGroupByName(string legendName)
            {
                // Unlike GetLegendGroupByFamilyName, the name is used directly as the group name
                // with no mapping or substring step.
                var name = legendName;
                if(string.IsNullOrEmpty(name))
                {
                    return null;
                }

                // Same exact ordinal match as the family-name path, returning the first group with
                // that name or null.
                var legendGroup = _Legends.Find(a => string.Compare(a.TheName, name, StringComparison.Ordinal) == 0);

                return legendGroup;
            }

            #region Local
            /// <summary>
            /// 加载图例信息
            /// </summary>
            private void LoadLegends()
            {
                // The loaded list replaces the initial empty list wholesale; whatever XMLKit
                // returns becomes the source for every group lookup.
                var filepath = LegendInfoFilePathKit.LegendDataFilePath();
                _Legends = XMLKit.ReadLegendXMLFile(filepath);
            }

            /// <summary>
            /// 加载映射信息
            /// </summary>
            private void LoadMapping()
            {
                // Read before the legends in the constructor; the mapping list is what turns a
                // family name into a legend group name.
                var filepath = LegendInfoFilePathKit.LegendMappingInfoFilePath();
                _Mappings = XMLKit.ReadMappingFile(filepath);
            }

            /// <summary>
            /// 通过图元族名字获得对应的图例名字
            /// </summary>
            /// <param name="familyName">图元族名字</param>
            /// <returns></returns>
            private string GetLegendNameByFamilyName(string familyName)
            {
                // A cache hit returns at once, so a name resolved through the substring fallback
                // keeps that answer even if the mapping list would give another on a fresh scan.
                if(_MatchNameResults != null && _MatchNameResults.TryGetValue(familyName, out string _oneRet))
                {
                    return _oneRet;
                }
                // An exact ordinal match on the family name is preferred; the substring search
                // below runs only when none exists.
                var mappingData = _Mappings.Find(a => string.Compare(a.FamilyName, familyName, StringComparison.Ordinal) == 0);
                if (mappingData != null)
                {
                    _oneRet = mappingData.LegendName;
                }
                else
                {
                    // 如果图元族名是图纸族名的子集的话,则图纸族名的长度肯定大于图元族名的长度
                    var PD1 = _Mappings.Where(a => a.FamilyName.Contains(familyName) || familyName.Contains(a.FamilyName)).Select(a => new { a.FamilyName, a.LegendName });
                    // Only the first candidate is taken; the query is lazy, so enumeration stops
                    // at the first hit.
                    var PD = PD1.FirstOrDefault();
                    // No exact or substring match: null is returned without caching, so the next
                    // call repeats the scan.
                    if(PD == null)
                    {
                        return null;
                    }
                    _oneRet = PD.LegendName;
                }
                // The cache dictionary is created only when there is a first result to store.
                if(default == _MatchNameResults)
                {
                    _MatchNameResults = new Dictionary<string, string>();
                }
                // Add cannot meet a duplicate key here: either the dictionary was just created, or
                // TryGetValue above already found no entry for this name.
                _MatchNameResults.Add(familyName, _oneRet);
                return _oneRet;
            }

            /// <summary>
            /// 最长公共子串
            /// </summary>
            /// <param name="s1"></param>
            /// <param name="s2"></param>
            /// <returns></returns>
            public static String LCS(String s1, String s2)
            {
                // Either input null or empty gives null, not an empty string.
                if (String.IsNullOrEmpty(s1) || String.IsNullOrEmpty(s2))
                {
                    return null;
                }
                // Identical strings skip the table and return s1 itself.
                if (String.Compare(s1, s2, StringComparison.Ordinal) == 0)
                {
                    return s1;
                }
                // temp[i, j] holds the length of the common run that ends at s1[i] and s2[j]; the
                // table costs s1.Length × s2.Length integers.
                Int32[,] temp = new Int32[s1.Length, s2.Length];
                Int32 maxIndex = 0;
                Int32 maxLength = 0;
                for (Int32 i = 0; i < s1.Length; i++)
                {
                    for (Int32 j = 0; j < s2.Length; j++)
                    {
                        // The diagonal cell extends a run by one; on the first row or column there
                        // is no predecessor, so the run starts from 0.
                        Int32 preLength = i - 1 >= 0 && j - 1 >= 0 ? temp[i - 1, j - 1] : 0;
                        // A mismatch resets the run to 0, which is what makes this a contiguous
                        // substring rather than a subsequence.
                        temp[i, j] = s1[i] == s2[j] ?
                             1 + preLength
                        : 0;
                        // The strict comparison keeps the earliest end position in s1 among runs
                        // of equal maximum length.
                        if (temp[i, j] > maxLength)
                        {
                            maxLength = temp[i, j];
                            maxIndex = i;
                        }
                    }
                }
                // maxIndex is where the run ends, so it starts at maxIndex - maxLength + 1.
                // Example: s1 "abcde", s2 "xcdy": the run "cd" ends at i = 3 with length 2, so
                // Substring(2, 2) gives "cd". With no common character maxLength stays 0 and the
                // result is an empty string.
                return s1.Substring(maxIndex - maxLength + 1, maxLength);
            }

            /// <summary>
            /// 最长公共子串的长度
            /// </summary>
            /// <param name="s1"></param>
            /// <param name="s2"></param>
            /// <returns></returns>
            public static int LCSLength(String s1, String s2)
            {
                // Null or empty on either side counts as no overlap and gives 0.
                if (String.IsNullOrEmpty(s1) || String.IsNullOrEmpty(s2))
                {
                    return 0;
                }
                // Containment shortcut in one direction only: when s2 lies inside s1 its whole
                // length is the answer; s1 inside s2 still goes through the table, which gives
                // s1.Length.
                if (s1.Contains(s2))
                {
                    return s2.Length;
                }
                // Same suffix-length table as LCS, but only the maximum length is tracked, not its
                // position.
                Int32[,] temp = new Int32[s1.Length, s2.Length];
                Int32 maxLength = 0;
                for (Int32 i = 0; i < s1.Length; i++)
                {
                    for (Int32 j = 0; j < s2.Length; j++)
                    {
                        Int32 preLength = i - 1 >= 0 && j - 1 >= 0 ? temp[i - 1, j - 1] : 0;
                        temp[i, j] = s1[i] == s2[j] ?
                             1 + preLength
                        : 0;
                        if (temp[i, j] > maxLength)
                        {
                            maxLength = temp[i, j];
                        }
                    }
                }
                // 0 when the strings share no character.
                return maxLength;
            }

            #endregion
        }

        /// <summary>
        /// 标注文字高度
        /// </summary>
        private static readonly double fLegendTextScale;

        /// <summary>
        /// 标注文字宽度系数
        /// </summary>
        private static readonly double fLegendScaleRatio;

        /// <summary>
        /// 标注文字与线的间距
        /// </summary>
        private static readonly double fLegendSplitDis;

        /// <summary>
        /// Source of the active UI document, the document and the active view used throughout
        /// drawing.
        /// </summary>
        private readonly ExternalCommandData m_ExternalCommandData;

        /// <summary>
        /// Built in the constructor, so both legend files are read once per DrawingKit and passed
        /// to every Node.DrawLegend call.
        /// </summary>
        private readonly LegendInfoFileManager m_LegendLoader;

        /// <summary>
        /// 待生成的详图线
        /// </summary>
        private readonly CurveArray _CurveArray;

        /// <summary>
        /// Each pair's key is used by CreateExtensibleStorage as an index into the DetailCurveArray
        /// created from _CurveArray, and its value is the pipe whose data is written onto that
        /// curve.
        /// </summary>
        private readonly List<KeyValuePair<int, Pipe>> _PipesSplitePosAndPipeKeyValuePair;

        /// <summary>
        /// 图例文字的文字类型(延迟创建)
        /// </summary>
        private TextNoteType _LegendTextNoteType;

        /// <summary>
        /// Created once in the constructor and used for the title's size parameters and for labels
        /// drawn during a full run.
        /// </summary>
        private readonly TextNoteType m_TextNoteType;

        /// <summary>
        /// Shaft side angle in radians, converted from the degrees given to the constructor; it
        /// decides which side each node legend is placed on.
        /// </summary>
        private readonly double m_fShaftsideAngle;

        /// <summary>
        /// Uniform factor for legend transforms and for the length of elevation symbols.
        /// </summary>
        private readonly double m_LegendScale;

        /// <summary>
        /// Scale of the active view captured at construction; elevation labels drawn in a run use
        /// it, while the title uses View.Scale, so the two differ if View is not the active view.
        /// </summary>
        private readonly int _nMaterScale;

        /// <summary>
        /// 进度数据
        /// </summary>
        private int _CurStep;

        /// <summary>
        /// 静态化构造
        /// </summary>
        static DrawingKit()
        {
            // Paper-space sizes in feet: 2.5 mm text height, a width factor of 0.7 on that height
            // per character, and a 1 mm gap between text and line; callers multiply them by the
            // view scale to get model lengths.
            fLegendTextScale = RevitUtils.MMtoFeet(2.5);
            fLegendScaleRatio = RevitUtils.MMtoFeet(2.5) * 0.7;
            fLegendSplitDis = AssistFunc.mmToFeet(1);
        }

        /// <summary>
        /// 打印信息,这个函数是静态的.很多类都可以调用
        /// </summary>
        /// <param name="sData">要被打印到文件的字符串</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Print(string sData)
        {
            // Appends one timestamped line to the debug file; any exception is swallowed so
            // logging never interrupts the caller.
            try
            {
                var sFilePath = DocumentPathHelper.TheDebugInfoFilePath;
                if (System.IO.File.Exists(sFilePath) == false)
                {
                    // File.Create returns an open stream, which must be closed before AppendText
                    // can open the same file.
                    System.IO.File.Create(sFilePath).Close();
                }
                // The millisecond timestamp prefix keeps entries written within the same second
                // distinguishable and in order.
                string sNow = DateTime.Now.ToString("[yyyy/MM/dd HH:mm:ss fff] ");
                StreamWriter sw = System.IO.File.AppendText(sFilePath);
                sw.WriteLine(sNow + sData);
                sw.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="shaftSideAngle"></param>
        /// <param name="legendScale"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DrawingKit(
            ExternalCommandData cmdData,
            double shaftSideAngle,
            double legendScale)
        {
            // Per-run collections start empty; _CurveArray collects curves from several drawing
            // steps until Drawing turns them into detail curves.
            _CurveArray = new CurveArray();
            _PipesSplitePosAndPipeKeyValuePair = new List<KeyValuePair<int, Pipe>>();

            // Node and PipeInfo keep the command data in static members, so constructing another
            // DrawingKit replaces the command data every node and pipe uses.
            Node.SetCommandData(cmdData);
            PipeInfo.CommandData = cmdData;
            m_ExternalCommandData = cmdData;

            // Degrees to radians before normalising; for example 45 becomes π/4.
            m_fShaftsideAngle = Geometry.formatAngle((shaftSideAngle / 180) * Math.PI);
            m_LegendScale = legendScale;
            m_LegendLoader = new LegendInfoFileManager();

            // A text note type is created in the document at construction, not per label.
            m_TextNoteType = ExternalCommandDataExtension.CreateTextNoteType(m_ExternalCommandData);

            // Read from the active view now, not from View, which is assigned later.
            _nMaterScale = m_ExternalCommandData.Application.ActiveUIDocument.ActiveView.Scale;
            // Horizontal by default; when true, legends are rotated by π/2 and always use the
            // group's left variant.
            IsVertical = false;
        }

        /// <summary>
        /// 链接文档
        /// </summary>
        public IEnumerable<LinkedDocument> LinkedDocuments { get; set; }

        /// <summary>
        /// 绘制的视图
        /// </summary>
        public View View { get; set; }

        /// <summary>
        /// 是否竖向绘制
        /// </summary>
        public bool IsVertical { get; set; }

        /// <summary>
        /// 会话进度显示接口
        /// </summary>
        public IProceeding Proceeding { get; set; }

        /// <summary>
        /// 报告进度
        /// </summary>
        /// <param name="message"></param>
        /// <param name="step"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProceeding(string message = "", int step = 1)
        {
            // Without a reporter nothing is counted, so _CurStep only advances while Proceeding is
            // set.
            if (Proceeding == null)
            {
                return;
            }
            // Steps accumulate across the whole run; even SetProceeding("") advances by the
            // default step of 1.
            _CurStep += step;
            Proceeding.Report(_CurStep, message);
        }

        /// <summary>
        /// 绘制系统图
        /// </summary>
        /// <param name="pipingSystemInfo">系统信息</param>
        /// <param name="labelPipeDiameter">是否标记了管道直径</param>
        /// <param name="labelElevation">是否标记了标高</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Drawing(
            PipingSystemInfo pipingSystemInfo,
            bool labelPipeDiameter,
            bool labelElevation)
        {
            #region 工作

            // Steps run in a fixed order: legends, diameter-label marking, elevation-label
            // marking, pipes, title, then detail curve creation; any step that does not return
            // Succeeded ends the run with its result.
            SetProceeding("开始绘制...", 1);

            // All element creation below goes into the active UI document.
            Document doc = m_ExternalCommandData.Application.ActiveUIDocument.Document;
            // Passed by ref to DrawingLegend and then on to DrawingPipe.
            List<Line> legendLineList = new List<Line>();

            //第一步，绘制图例
            SetProceeding("绘制图例", 1);
            Result rst = Result.Succeeded;
            // Legends are drawn before pipes so the curves they add to _CurveArray come first.
            rst = DrawingLegend(pipingSystemInfo, ref legendLineList);
            if (rst != Result.Succeeded)
            {
                return rst;
            }

            //确定需要标注管径的管道
            SetProceeding("");
            // Must run before DrawingPipe, which reads the DrawingPipeLabel flags set here; it
            // groups fresh lists, so the system's own pipe list is not consumed.
            SplitePipeInfo(ref pipingSystemInfo);

            //确定标高标注的位置
            SetProceeding("");
            // Sets LevelLabelPosition on horizontal pipes, grouped by elevation and connectivity.
            SplitePipeInfo2(ref pipingSystemInfo);

            //第二步，绘制管道
            SetProceeding("绘制管道", 1);
            // Pipes are drawn with their split detail lines and diameter labels.
            rst = DrawingPipe(pipingSystemInfo, legendLineList, labelPipeDiameter, labelElevation);
            if (rst != Result.Succeeded)
            {
                return rst;
            }

            //第三步，绘制标题
            SetProceeding("绘制标题", 1);
            // Also sets View.CropBox from the node extents.
            rst = DrawingTitle(pipingSystemInfo);
            if (rst != Result.Succeeded)
            {
                return rst;
            }

            SetProceeding("");

            // When nothing was collected there are no detail curves to create; text notes and
            // regions made earlier already exist as separate elements.
            if (_CurveArray.IsEmpty)
            {
                return Result.Succeeded;
            }
            //第四步，生成详图线并设置线样式
            var view = View;
            try
            {
                // One call turns every collected line and arc into detail curves in View, so View
                // must be set by now.
                DetailCurveArray arr = doc.Create.NewDetailCurveArray(view, _CurveArray);
                // Extensible storage is written on the new curves for the recorded pipe/index
                // pairs.
                rst = CreateExtensibleStorage(arr);

                // Line styles are applied to the new detail curves only while the static
                // PipeInfo.LineStyleEnabled flag is set.
                if (PipeInfo.LineStyleEnabled)
                {
                    LineTypeOperate.SetLineStyleId(m_ExternalCommandData.Application.ActiveUIDocument.Document, ref arr);
                }
                return rst;

            }
            catch (Exception ex)
            {
                // A failure in curve creation, storage or styling is logged and turns the run into
                // Failed; elements created before the failure remain in the document.
                Log.Error(ex.Message);
                return Result.Failed;
            }
            #endregion
        }

        /// <summary>
        /// 绘制图例
        /// </summary>
        /// <param name="legend"></param>
        /// <param name="ptInsert"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawingLegend(
            Legend legend,
            XYZ ptInsert)
        {
            // Places one legend at ptInsert outside a full run; the line list is local and not
            // returned.
            List<Line> legendLineList = new List<Line>();
            Transform custScaleTrans = Transform.Identity;
            // Uniform scaling by m_LegendScale about the origin; DrawLegend adds the moves around
            // it.
            custScaleTrans = custScaleTrans.ScaleBasis(m_LegendScale);

            // Adds the legend's lines and arcs to _CurveArray and creates its text and filled
            // regions at once.
            DrawLegend(legend, custScaleTrans, ptInsert, ref legendLineList);

            Document doc = m_ExternalCommandData.Application.ActiveUIDocument.Document;
            var view = View;
            DetailCurveArray arr = new DetailCurveArray();
            try
            {
                // Creates detail curves for the whole contents of _CurveArray, not only this
                // legend's curves; exceptions are ignored.
                arr = doc.Create.NewDetailCurveArray(view, _CurveArray);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 绘制管道直径
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="diameter"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="ptInsert"></param>
        /// <param name="legendScale"></param>
        /// <param name="cmdData"></param>
        /// <param name="drawView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawingPipeDiameter(
            Element elem,
            int diameter,
            XYZ ptStart,
            XYZ ptEnd,
            XYZ ptInsert,
            double legendScale,
            ExternalCommandData cmdData,
            View drawView)
        {
            // A new text note type is requested for every call, unlike a full run, which reuses
            // m_TextNoteType.
            TextNoteType tNoteType = cmdData.CreateTextNoteType();

            // The last argument is false, so the label is placed however short the pipe is; only a
            // pipe with no length in plan gets no label.
            CreatePipeDiameterCurveArray(
                elem,
                diameter,
                ptStart,
                ptEnd,
                ptInsert,
                tNoteType,
                cmdData,
                drawView,
                false);
        }

        /// <summary>
        /// 绘制管道标高
        /// </summary>
        /// <param name="startElevation"></param>
        /// <param name="endElevation"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="ptSelect"></param>
        /// <param name="legendScale"></param>
        /// <param name="labelType"></param>
        /// <param name="cmdData"></param>
        /// <param name="drawView"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawingPipeElevation(
             double startElevation,
             double endElevation,
             XYZ ptStart,
             XYZ ptEnd,
             XYZ ptSelect,
             double legendScale,
             LabelType labelType,
             ExternalCommandData cmdData,
             View drawView)
        {
            // As in DrawingPipeDiameter, a text note type is requested for each call.
            TextNoteType tNoteType = cmdData.CreateTextNoteType();

            // The symbol size follows the active view's scale even when drawView is another view.
            int nCurrentViewScaleInt = cmdData.Application.ActiveUIDocument.ActiveView.Scale;
            var newCurArry = new CurveArray();
            // LT_SelectPoint labels the elevation at the picked point; the other two types label
            // the nearer pipe end.
            if(labelType == LabelType.LT_SelectPoint)
            {
                //得到选中点位置的标高
                double dTemp = startElevation;
                // A sloped pipe has its elevation interpolated by distance from ptStart. Example:
                // start 3.0, end 3.6, length 10 and the point 2.5 from the start gives 3.0 + 0.6 ×
                // 2.5 / 10 = 3.15. The distance is measured straight from ptStart, not projected
                // onto the pipe.
                if (!Geometry.IsEqual(startElevation, endElevation))
                {
                    double fLen = (ptEnd - ptStart).GetLength();
                    double fSelectLen = (ptSelect - ptStart).GetLength();
                    dTemp = startElevation + (endElevation - startElevation) * fSelectLen / fLen;
                }

                // The symbol is aligned with the pipe direction from start to end.
                XYZ direction = (ptEnd - ptStart).Normalize();
                // Not reversed and without a base line, so the symbol is centred on the picked
                // point.
                newCurArry = CreateElevationCurveArray(
                     ptSelect
                   , direction
                   , dTemp
                   , legendScale
                   , tNoteType
                   , nCurrentViewScaleInt
                   , cmdData
                   , drawView
                   , false
                   , false);
            }
            else
            {
                //高程点默认在靠近终点的位置
                var refPoint = ptEnd;
                // Default: the end point and its elevation, with the direction pointing out past
                // the end.
                var refElevation = endElevation;
                XYZ startPoint = ptStart;
                XYZ refDir = (ptEnd - ptStart).Normalize();

                XYZ targetXYPoint = ptSelect;
                // A point closer to the start than half the pipe length switches to the start end
                // and flips the direction so it still points outwards. Example: length 10 and the
                // point 3 from the start gives 3 < 5, so the start is used.
                if (Geometry.LessThan((targetXYPoint - startPoint).GetLength(), (ptEnd - startPoint).GetLength() / 2))
                {
                    refPoint = ptStart;
                    refElevation = startElevation;
                    refDir = -refDir;
                }

                // For LT_NearExternal the symbol sits beyond the end, outside the pipe, with a
                // base line.
                bool isReverse = true;
                bool isDrawBaseLine = true;
                // For LT_NearInside the symbol is centred on the end, has no base line, and the
                // direction is flipped to point back along the pipe.
                if (labelType == LabelType.LT_NearInside)
                {
                    isReverse = false;
                    isDrawBaseLine = false;
                    refDir = -refDir;
                }
                // Text notes are created inside this call; only the returned lines still need to
                // become detail curves.
                newCurArry = CreateElevationCurveArray(
                    refPoint
                   , refDir
                   , refElevation
                   , legendScale
                   , tNoteType
                   , nCurrentViewScaleInt
                   , cmdData
                   , drawView
                   , isReverse
                   , isDrawBaseLine);

            }
            var view = drawView;
            DetailCurveArray arr = new DetailCurveArray();
            try
            {
                // Creates the symbol's lines as detail curves in drawView, then refreshes the
                // model so they show.
                cmdData.Application.ActiveUIDocument.Document.Create.NewDetailCurveArray(view, newCurArry);
                RevitUtils.UpdateModel(cmdData.Application.ActiveUIDocument, false);
            }
            catch (Exception ex)
            {
                // A failure is swallowed; the label text created earlier stays even if its lines
                // were not drawn.
                string em = ex.Message;
                return;
            }
        }

        /// <summary>
        /// 点的字符串描述
        /// </summary>
        /// <param name="pref"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToString(string pref, XYZ point)
        {
            // Example: ("P", (1, 2, 3)) gives "P(1, 2, 3)"; the numbers use the current culture's
            // formatting.
            return pref + string.Format("({0}, {1}, {2})", point.X, point.Y, point.Z);
        }

        #region Local
        /// <summary>
        /// 按管径分组,确定需要标注管径的管道
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitePipeInfo(ref PipingSystemInfo pipingSystemInfo)
        {
            // Groups every pipe by its integer diameter before splitting each group into connected
            // runs.
            var pipeInfos = pipingSystemInfo.PipeInfoList();
            // Each diameter maps to a fresh list; GetLinkedPipes empties these lists, not the
            // system's.
            Dictionary<int, List<PipeInfo>> dicDiameterPipes = new Dictionary<int, List<PipeInfo>>();
            foreach (var pipeInfo in pipeInfos)
            {
                int diameter = pipeInfo.Diameter;
                if (!dicDiameterPipes.ContainsKey(diameter))
                {
                    List<PipeInfo> lstPipes = new List<PipeInfo>();
                    lstPipes.Add(pipeInfo);
                    dicDiameterPipes.Add(diameter, lstPipes);
                }
                else
                {
                    dicDiameterPipes[diameter].Add(pipeInfo);
                }
            }
            // Every connected run of one diameter gets at most one diameter label.
            foreach (var dic in dicDiameterPipes)
            {
                var pipes = dic.Value;
                var pipeGroup = GetLinkedPipes(pipes);
                foreach (var oneGroup in pipeGroup)
                {
                    // Marks at most one pipe in the run by setting DrawingPipeLabel.
                    CalcLabelPipeDiameterFromOneGroup(oneGroup, pipingSystemInfo);
                }
            }
        }   


        /// <summary>
        /// 在相连的同管径管道中选出最长的一根标注管径
        /// </summary>
        /// <param name="lstPipeInfo"></param>
        /// <param name="pipingSystemInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcLabelPipeDiameterFromOneGroup(List<PipeInfo> lstPipeInfo, PipingSystemInfo pipingSystemInfo)
        {
            // A run of one pipe is labelled directly, unless it is a riser, which is never
            // labelled this way.
            if (lstPipeInfo.Count == 1)
            {
                //立管直接退出
                if (lstPipeInfo[0].IsStandpipe())
                {
                    return;
                }
                lstPipeInfo[0].DrawingPipeLabel = true;
                return;
            }
            // The longest eligible pipe of the run is chosen; if none is eligible, nobody in the
            // run is labelled.
            PipeInfo pipe = null;
            double fLen = 0;
            foreach (var pipeInfo in lstPipeInfo)
            {
                XYZ startPoint = pipeInfo.StartPoint;
                XYZ endPoint = pipeInfo.EndPoint;
                //连接喷头、卫生器具或设备的立管不参与选择
                if (pipeInfo.IsStandpipe())
                {
                    {
                        // A riser whose start point is at a sprinkler, plumbing fixture or
                        // mechanical equipment node is left out; other risers still compete on
                        // length.
                        Node startNode = null;
                        if (pipingSystemInfo.FindNodeByPosition(startPoint, ref startNode))
                        {
                            if (startNode.TheNodeType == Node.NodeType.NT_SPRINKLERS
                                || startNode.TheNodeType == Node.NodeType.NT_PLUMBING_FIXTURES
                                || startNode.TheNodeType == Node.NodeType.NT_MECHANICAL_EQUIPMENT)
                            {
                                continue;
                            }
                        }
                    }
                    {
                        // The same exclusion checks the end point, so a riser is left out if
                        // either end meets such a node.
                        Node endNode = null;
                        if (pipingSystemInfo.FindNodeByPosition(endPoint, ref endNode))
                        {
                            if (endNode.TheNodeType == Node.NodeType.NT_SPRINKLERS
                                || endNode.TheNodeType == Node.NodeType.NT_PLUMBING_FIXTURES
                                || endNode.TheNodeType == Node.NodeType.NT_MECHANICAL_EQUIPMENT)
                            {
                                continue;
                            }
                        }
                    }
                }
                // Length is the 3D distance between the stored end points.
                var len = startPoint.DistanceTo(endPoint);
                // The strict test keeps the first of equally long pipes, and because fLen starts
                // at 0 a zero-length pipe is never chosen.
                if (Geometry.LessThan(fLen, len))
                {
                    pipe = pipeInfo;
                    fLen = len;
                }
            }

            // All pipes excluded leaves the run without a label.
            if (pipe != null)
            {
                pipe.DrawingPipeLabel = true;
            }
        }

        /// <summary>
        /// 按标高分组,确定标高标注的位置
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SplitePipeInfo2(ref PipingSystemInfo pipingSystemInfo)
        {
            // Only pipes with equal start and end elevation take part, so sloped pipes get no
            // LevelLabelPosition here.
            var lst = pipingSystemInfo.PipeInfoList();
            Dictionary<int, List<PipeInfo>> dicElevationPipes = new Dictionary<int, List<PipeInfo>>();
            foreach (var pipeInfo in lst)
            {
                if (Geometry.IsEqual(pipeInfo.StartElevation, pipeInfo.EndElevation))
                {
                    // The elevation times 1000 is bucketed into an integer key, so pipes whose
                    // scaled elevations fall into the same bucket are treated as one level.
                    var dic = GetDicNumberInfo(pipeInfo.StartElevation * 1000);
                    if (!dicElevationPipes.ContainsKey(dic))
                    {
                        List<PipeInfo> lstPipes = new List<PipeInfo>();
                        lstPipes.Add(pipeInfo);
                        dicElevationPipes.Add(dic, lstPipes);
                    }
                    else
                    {
                        dicElevationPipes[dic].Add(pipeInfo);
                    }
                }
            }
            // Each connected run at one level gets one elevation label position.
            foreach (var dic in dicElevationPipes)
            {
                var pipes = dic.Value;
                var pipeGroup = GetLinkedPipes(pipes);
                foreach (var oneGroup in pipeGroup)
                {
                    CalcLabelPipeElevationFromOneGroup(oneGroup, pipingSystemInfo);
                }
            }
        }

        //获取数字在范围里的近似值
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetDicNumberInfo(double value)
        {
            // Pushes the value up by just under one before truncating toward zero, so positive
            // values round up and negative values round away from zero: 1234.3 gives 1235, -1234.3
            // gives -1235.
            double result = 0;
            if (value == 0)
            {
                // Zero maps to 0 directly.
                return 0;
            }
            if (value > 0)
            {
                result = value + 0.9999999999999999;
            }
            else
            {
                result = value - 0.999999999999999;
            }

            return (int)result;
        }

        /// <summary>
        /// 给相同标高的管确定标高标注的位置
        /// </summary>
        /// <param name="lstPipeInfo"></param>
        /// <param name="pipingSystemInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcLabelPipeElevationFromOneGroup(List<PipeInfo> lstPipeInfo, PipingSystemInfo pipingSystemInfo)
        {
            // A single pipe gets a label only if a node sits at its start point; otherwise no
            // position is set.
            if (lstPipeInfo.Count == 1)
            {
                PipeInfo newPipe = lstPipeInfo[0];
                HandleElevationIsNodePosition(newPipe, newPipe.StartPoint, pipingSystemInfo);
                return;
            }
            // Each endpoint is keyed by its XYZ, and endpoints that are almost equal share one key.
            // An endpoint that appears only once is a free end of the run.
            var d = new Dictionary<XYZ, List<PipeInfo>>();
            foreach (var pipeInfo in lstPipeInfo)
            {
                // Points that are almost equal to an existing key reuse that key, so the ends of
                // connected pipes meet under one dictionary entry even when their coordinates
                // differ slightly.
                XYZ startPoint = d.Keys.FirstOrDefault(k => k.IsAlmostEqualTo(pipeInfo.StartPoint)) ?? pipeInfo.StartPoint;
                XYZ endPoint = d.Keys.FirstOrDefault(k => k.IsAlmostEqualTo(pipeInfo.EndPoint)) ?? pipeInfo.EndPoint;

                // Each pipe is listed under both of its end keys; a key listing one pipe is a free
                // end of the run.
                if (!d.ContainsKey(startPoint))
                {
                    List<PipeInfo> lstPipes = new List<PipeInfo>();
                    lstPipes.Add(pipeInfo);
                    d.Add(startPoint, lstPipes);
                }
                else
                {
                    d[startPoint].Add(pipeInfo);
                }
                if (!d.ContainsKey(endPoint))
                {
                    List<PipeInfo> lstPipes = new List<PipeInfo>();
                    lstPipes.Add(pipeInfo);
                    d.Add(endPoint, lstPipes);
                }
                else
                {
                    d[endPoint].Add(pipeInfo);
                }
            }
            // Free ends are tried in turn; the first one that lies on a node receives the label.
            foreach (var dicValue in d)
            {
                var point = dicValue.Key;
                var pipes = dicValue.Value;
                if (pipes.Count == 1)
                {
                    var newStartPipe = pipes[0];
                    if (HandleElevationIsNodePosition(newStartPipe, point, pipingSystemInfo))
                    {
                        // break means at most one pipe per run is given a label position.
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// 判断是属于那个端点
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        /// <param name="pipingSystemInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HandleElevationIsNodePosition(PipeInfo pipe, XYZ point, PipingSystemInfo pipingSystemInfo)
        {
            // A position is set only when a node exists at the point; the return value tells the
            // caller whether to stop searching.
            Node node = null;
            if (pipingSystemInfo.FindNodeByPosition(point, ref node))
            {
                // The label end is Start when the point is almost the pipe's start point,
                // otherwise End.
                if (pipe.StartPoint.IsAlmostEqualTo(point))
                {
                    pipe.LevelLabelPosition = LevelLabelPosition.Start;
                }
                else
                {
                    pipe.LevelLabelPosition = LevelLabelPosition.End;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// 依据传进来的PipeInfo列表，获取连续的PipeInfo组
        /// </summary>
        /// <param name="pipes"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<List<PipeInfo>> GetLinkedPipes(List<PipeInfo> pipes)
        {
            // Consumes the input list: each outer pass takes the first remaining pipe as a seed
            // and removes everything linked to it, so pipes is empty on return.
            var fPH = new List<List<PipeInfo>>();
            while (pipes.Count > 0)
            {
                List<PipeInfo> pipeGroup = new List<PipeInfo>();
                PipeInfo pipe = pipes[0];
                pipeGroup.Add(pipe);
                pipes.RemoveAt(0);
                // Pulls in every pipe reachable through PipeInfo.IsLinked, so a group holds a
                // whole connected run, not only the seed's direct neighbours.
                RecuriseFindPipe(pipe, ref pipes, ref pipeGroup);
                fPH.Add(pipeGroup);
            }
            return fPH;
        }

        /// <summary>
        /// 递归添加管道
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="outPipes"></param>
        /// <param name="pipeGroup"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecuriseFindPipe(
            PipeInfo pipe,
            ref List<PipeInfo> outPipes,
            ref List<PipeInfo> pipeGroup)
        {
            // Depth-first: each pipe found is removed from outPipes before its own neighbours are
            // searched, so no pipe joins two groups or is visited twice.
            for (int i = 0; i < outPipes.Count; i++)
            {
                PipeInfo outPipe = outPipes[i];
                if (pipe.IsLinked(outPipe))
                {
                    pipeGroup.Add(outPipe);
                    // After removing an item and recursing, the scan restarts from the beginning,
                    // because the recursive call may have removed items anywhere in the list.
                    outPipes.RemoveAt(i);
                    RecuriseFindPipe(outPipe, ref outPipes, ref pipeGroup);
                    // Setting i to -1 makes the loop's i++ restart at 0.
                    i = -1;
                }
            }
        }

        #endregion

        /// <summary>
        /// 绘制管道
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        /// <param name="legendLineList"></param>
        /// <param name="labelPipeDiameter"></param>
        /// <param name="labelElevation"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result DrawingPipe(
            PipingSystemInfo pipingSystemInfo,
            List<Line> legendLineList,
            bool labelPipeDiameter,
            bool labelElevation)
        {
            // Pipes without a component, or whose component has an invalid id, are skipped
            // entirely.
            var lstPipeInfo = pipingSystemInfo.PipeInfoList()
                .Where(pipeInfo => pipeInfo.Component != null && ElementId.InvalidElementId != pipeInfo.Component.Id);
            foreach (var pipeInfo in lstPipeInfo)
            {
                // One progress step per pipe drawn.
                SetProceeding("", 1);
                // Each pipe creates its own split detail lines in View, apart from _CurveArray.
                pipeInfo.CreateSplitDetailLines(View);
                // Called per pipe after its lines, so labels follow the pipe order of
                // PipeInfoList.
                DrawingPipeLabel(pipingSystemInfo, pipeInfo, labelPipeDiameter, labelElevation);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 绘制管道的标注
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        /// <param name="pipeInfo"></param>
        /// <param name="labelPipeDiameter"></param>
        /// <param name="labelElevation"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawingPipeLabel(
            PipingSystemInfo pipingSystemInfo,
            PipeInfo pipeInfo,
            bool labelPipeDiameter,
            bool labelElevation)
        {
            // A diameter label is drawn only when the caller asked for diameters and
            // SplitePipeInfo marked this pipe.
            if (labelPipeDiameter && pipeInfo.DrawingPipeLabel)
            {
                InsertLabelPipeDescInfo(pipeInfo.GetPipe(), pipeInfo.StartPoint, pipeInfo.EndPoint, pipeInfo.Diameter);
            }
        }

        /// <summary>
        /// 计算管道与图例线的交点,作为管道的打断点
        /// </summary>
        /// <param name="pipeInfo"></param>
        /// <param name="legendLineList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSplitePointsByLegendLines(ref PipeInfo pipeInfo, ref List<Line> legendLineList)
        {
            // Pipe ends are flattened to XY so intersections are tested in the plane the legends
            // lie in.
            SetProceeding("", 1);
            XYZ startPoint = GetOptionXYZ(pipeInfo.StartPoint);
            XYZ endPoint = GetOptionXYZ(pipeInfo.EndPoint);
            // A pipe too short to form a line gets no split points.
            Line pipeLine = GetLineByNotExceptionEquals(startPoint, endPoint);
            if (null == pipeLine)
            {
                return;
            }
            foreach (Line legendLine in legendLineList)
            {
                IntersectionResultArray results;
                // Overlap is the result Revit returns when the two curves intersect; only the
                // first intersection point is used.
                if (pipeLine.Intersect(legendLine, out results) == SetComparisonResult.Overlap)
                {
                    XYZ crossPoint = results.get_Item(0).XYZPoint;
                    // Crossings at a pipe end or a legend line end are ignored, so only crossings
                    // through the interior of both become split points.
                    if (!crossPoint.IsAlmostEqualTo(startPoint)
                        && !crossPoint.IsAlmostEqualTo(endPoint)
                        && !crossPoint.IsAlmostEqualTo(legendLine.GetHYEndPoint(0))
                        && !crossPoint.IsAlmostEqualTo(legendLine.GetHYEndPoint(1)))
                    {
                        pipeInfo.AddSplitePoint(crossPoint);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制图例
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        /// <param name="legendLineList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result DrawingLegend(PipingSystemInfo pipingSystemInfo, ref List<Line> legendLineList)
        {
            // Node list from the system; the filters below decide which nodes get a legend.
            List<Node> lstNodeInfo = pipingSystemInfo.NodeList;
            Transform custScaleTrans = Transform.Identity;
            // Legend scale applied uniformly about the origin.
            custScaleTrans = custScaleTrans.ScaleBasis(m_LegendScale);

            //有的管道关联到同一个component上面
            //为了防止重复绘制,需要做出特定处理
            var wptDic = new Dictionary<ElementId, List<Node>>();
            // Component ids already drawn, so several nodes on one component produce one legend.
            var drawDic = new List<ElementId>();
            // First pass: nodes with at least one pipe, excluding null nodes, plain fittings and
            // transition pieces.
            foreach (var cu in lstNodeInfo.Where(a =>
            {
                return a.PipeList.Count > 0
                    && a.TheNodeType != Node.NodeType.NT_NULL
                    && a.TheNodeType != Node.NodeType.NT_PIPEFITTING
                    && a.TheNodeType != Node.NodeType.NT_PIPE_TRANSITION_PIECE;
            }))
            {
                // Trap nodes are recorded for the pair pass but still go through the normal legend
                // drawing below.
                if (cu.TheNodeType == Node.NodeType.NT_PIPEFITTING_TRAP_S || cu.TheNodeType == Node.NodeType.NT_PIPEFITTING_TRAP_P)
                {
                    if (!wptDic.ContainsKey(cu.Component.Id))
                    {
                        var lstNodes = new List<Node>();
                        lstNodes.Add(cu);
                        wptDic.Add(cu.Component.Id, lstNodes);
                    }
                    else
                    {
                        wptDic[cu.Component.Id].Add(cu);
                    }
                }
                // The first node of each component draws the legend; later nodes on the same
                // component are skipped.
                if (!drawDic.Contains(cu.Component.Id))
                {
                    cu.DrawLegend(View, m_fShaftsideAngle, m_LegendLoader, custScaleTrans);
                    drawDic.Add(cu.Component.Id);
                }
            }

            //如果是立管，这里如果不绘制图例的话，会造成立管直接消失图元 的问题
            foreach (var cu in lstNodeInfo.Where(a =>
            {
                return a.PipeList.Count == 0 && a.TheNodeType == Node.NodeType.NT_PIPEACCESSORY;
            }))
            {
                if (!drawDic.Contains(cu.Component.Id))
                {
                    CreateStandpipeAccessLegend(cu, drawDic, custScaleTrans);
                }
            }

            //处理TRAP类型的元素
            foreach (var twp in wptDic)
            {
                // Only traps with exactly two nodes get the extra trap shape; the first node's
                // type picks S or P. Transform.Identity is passed, so these shapes are not scaled
                // by m_LegendScale.
                if (twp.Value.Count == 2)
                {
                    var first = twp.Value[0];
                    var second = twp.Value[1];
                    if (first.TheNodeType == Node.NodeType.NT_PIPEFITTING_TRAP_S)
                    {
                        DrawTrapPipeLegend_XIshaped(first, second, Transform.Identity);
                    }
                    else if (first.TheNodeType == Node.NodeType.NT_PIPEFITTING_TRAP_P)
                    {
                        DrawTrapPipeLegend_PShaped(first, second, Transform.Identity);
                    }
                }
            }


            return Result.Succeeded;
        }

        /// <summary>
        /// 绘制立管上的附件图例
        /// </summary>
        /// <param name="node"></param>
        /// <param name="drawDic"></param>
        /// <param name="custScaleTrans"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStandpipeAccessLegend(Node node, List<ElementId> drawDic, Transform custScaleTrans)
        {
            // All four conditions must hold: accessory type, the literal family name
            // "StandpipeAccessory", the standpipe flag, and a component not yet drawn.
            if (node.TheNodeType == Node.NodeType.NT_PIPEACCESSORY
                && node.FamilyName == "StandpipeAccessory"
                && node.GetStandpipeFlag()
                && !drawDic.Contains(node.GetComponent().Id))
            {
                node.DrawLegend(View, m_fShaftsideAngle, m_LegendLoader, custScaleTrans);
                // Recorded so the component is not drawn again.
                drawDic.Add(node.Component.Id);
            }
        }

        /// <summary>
        /// 绘制S形存水弯图例
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="custScaleTrans"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawTrapPipeLegend_XIshaped(Node first, Node second, Transform custScaleTrans)
        {
            SetProceeding("", 1);
            if (first.PipeList.Count < 0 || second.PipeList.Count < 0)
            {
                DrawLineSet(first.Position, second.Position, custScaleTrans);
                return;
            }
            // Node positions flattened to XY before building the S shape.
            XYZ firstPoint = Geometry.GetXY(first.Position);
            XYZ secondPoint = Geometry.GetXY(second.Position);
            // The first pipe of the first node gives the reference direction; only the Y parts of
            // its ends are compared, so pipeDir points along +Y or -Y.
            PipeInfo firstPipe = first.PipeList[0];
            XYZ pipeStart = firstPipe.CurStartPoint(first.Position);
            XYZ pipeEnd = firstPipe.CurEndPoint(first.Position);
            XYZ pipeDir = (new XYZ(0, pipeEnd.Y, 0) - new XYZ(0, pipeStart.Y, 0)).Normalize();
            // Half the signed X gap between the nodes. Example: nodes at x = 0 and x = 4 give 2,
            // putting both midpoints at x = 2, joined by the segment drawn next.
            double halfWidth = (secondPoint.X - firstPoint.X) / 2;
            XYZ midFirst = firstPoint + XYZ.BasisX * halfWidth;
            XYZ midSecond = secondPoint - XYZ.BasisX * halfWidth;
            DrawLineSet(midFirst, midSecond, custScaleTrans);
            // Y direction from the first midpoint to the second, compared with the pipe direction.
            XYZ midDir = (new XYZ(0, midSecond.Y, 0) - new XYZ(0, midFirst.Y, 0)).Normalize();
            XYZ arcFirstStart = firstPoint;
            XYZ arcSecondStart = secondPoint;
            // When the midpoint direction opposes the pipe, the midpoints swap and straight stubs
            // are drawn from each node, so the arcs start on the far side.
            if (!pipeDir.IsAlmostEqualTo(midDir))
            {
                XYZ temp = midSecond;
                midSecond = midFirst;
                midFirst = temp;
                arcFirstStart = midFirst - XYZ.BasisX * halfWidth;
                DrawLineSet(arcFirstStart, firstPoint, custScaleTrans);
                arcSecondStart = midSecond + XYZ.BasisX * halfWidth;
                DrawLineSet(arcSecondStart, secondPoint, custScaleTrans);
            }
            // Each arc's middle is pushed by a quarter of the X gap, the first against pipeDir and
            // the second along it, so the two arcs bow opposite ways and form an S.
            XYZ firstArcMid = Geometry.CalculatMidPoint(arcFirstStart, midFirst);
            firstArcMid -= pipeDir * Math.Abs(halfWidth / 2);
            DrawArcSet(midFirst, arcFirstStart, firstArcMid, custScaleTrans);
            XYZ secondArcMid = Geometry.CalculatMidPoint(arcSecondStart, midSecond);
            secondArcMid += pipeDir * Math.Abs(halfWidth / 2);
            DrawArcSet(arcSecondStart, midSecond, secondArcMid, custScaleTrans);
        }

        /// <summary>
        /// 绘制P形存水弯图例
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="custScaleTrans"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawTrapPipeLegend_PShaped(Node first, Node second, Transform custScaleTrans)
        {
            SetProceeding("", 1);
            if (first.PipeList.Count < 0 || second.PipeList.Count < 0)
            {
                DrawLineSet(first.Position, second.Position, custScaleTrans);
                return;
            }
            // The first pipe of each node gives a plan direction for that node.
            PipeInfo firstPipe = first.PipeList[0];
            XYZ firstStart = firstPipe.CurStartPoint(first.Position);
            XYZ firstDir = (Geometry.GetXY(firstPipe.CurEndPoint(first.Position)) - Geometry.GetXY(firstStart)).Normalize();
            PipeInfo secondPipe = second.PipeList[0];
            XYZ secondStart = secondPipe.CurStartPoint(second.Position);
            XYZ secondEnd = secondPipe.CurEndPoint(second.Position);
            XYZ secondDir = (GetOptionXYZ(secondEnd) - GetOptionXYZ(secondStart)).Normalize();
            // Each pipe's angle is compared against π/2 through Geometry.IntersectionAngle; the
            // node whose pipe gives the smaller value becomes the start.
            double firstAngle = Geometry.getAngle(XYZ.Zero, firstDir);
            double firstIntersectAngle = Geometry.IntersectionAngle(Math.PI / 2, firstAngle);
            double secondAngle = Geometry.getAngle(XYZ.Zero, secondDir);
            double secondIntersectAngle = Geometry.IntersectionAngle(Math.PI / 2, secondAngle);
            XYZ startPoint = GetOptionXYZ(first.Position);
            XYZ endPoint = GetOptionXYZ(second.Position);
            // On a tie or a larger first value the nodes swap roles.
            if (!Geometry.LessThan(firstIntersectAngle, secondIntersectAngle))
            {
                startPoint = GetOptionXYZ(second.Position);
                endPoint = GetOptionXYZ(first.Position);
            }
            // A third of the signed X distance between the two ends.
            double step = (endPoint.X - startPoint.X) / 3;
            // When the end is lower in Y, a vertical stub drops from the start to the end's Y:
            // newStart is (start.X, end.Y), since end.X - 3 × step equals start.X.
            if (Geometry.LessThan(endPoint.Y, startPoint.Y))
            {
                XYZ newStart = endPoint - XYZ.BasisX * step * 3;
                DrawLineSet(newStart, startPoint, custScaleTrans);
                startPoint = newStart;
            }
            // The bend is one third of the way from start to end in X.
            XYZ bendPoint = startPoint + XYZ.BasisX * step;
            // Straight run from the end to the bend.
            DrawLineSet(endPoint, bendPoint, custScaleTrans);
            XYZ arcMid = Geometry.CalculatMidPoint(bendPoint, startPoint);
            // The arc's middle is moved down in Y by half a step, so the arc hangs below the line
            // from bend to start, giving the P shape.
            arcMid -= XYZ.BasisY * Math.Abs(step / 2);
            DrawArcSet(bendPoint, startPoint, arcMid, custScaleTrans);
        }

        /// <summary>
        /// 按节点方向绘制节点图例
        /// </summary>
        /// <param name="node"></param>
        /// <param name="legendGroup"></param>
        /// <param name="transform"></param>
        /// <param name="legendLineList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawNodeLegend(Node node, LegendGroup legendGroup, Transform transform, ref List<Line> legendLineList)
        {
            // The side comes from the node's orientation against the shaft side angle.
            LegendSide side = node.ResolveOrientation(m_fShaftsideAngle);
            DrawNodeLegendBySide(side, node, legendGroup, transform, ref legendLineList);
        }

        /// <summary>
        /// 按指定方向绘制节点图例
        /// </summary>
        /// <param name="side"></param>
        /// <param name="node"></param>
        /// <param name="legendGroup"></param>
        /// <param name="transform"></param>
        /// <param name="legendLineList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawNodeLegendBySide(LegendSide side, Node node, LegendGroup legendGroup, Transform transform, ref List<Line> legendLineList)
        {
            // Chooses the legend variant for the side, then draws it at the node and records its
            // curves on the node.
            SetProceeding("", 1);
            Legend legend = GetLegendBySide(side, legendGroup);
            SetProceeding("", 1);
            DrawNodeLegendGraph(legend, transform, node, ref legendLineList);
        }

        /// <summary>
        /// 添加一条经过变换的线
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="custScaleTrans"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLineSet(XYZ start, XYZ end, Transform custScaleTrans)
        {
            // Ends are flattened to XY before the transform; a line too short to create is
            // dropped.
            Line line = GetDetailLine(GetOptionXYZ(start), GetOptionXYZ(end), custScaleTrans);
            if (null != line)
            {
                _CurveArray.Append(line);
            }
        }

        /// <summary>
        /// 添加一条经过变换的弧线
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="middle"></param>
        /// <param name="custScaleTrans"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawArcSet(XYZ start, XYZ end, XYZ middle, Transform custScaleTrans)
        {
            // Points are flattened and then transformed, so the arc is built in the scaled plane.
            XYZ startPoint = Geometry.TransformPoint(GetOptionXYZ(start), custScaleTrans);
            XYZ endPoint = Geometry.TransformPoint(GetOptionXYZ(end), custScaleTrans);
            XYZ middlePoint = Geometry.TransformPoint(GetOptionXYZ(middle), custScaleTrans);
            Arc arc = null;
            try
            {
                // A failed arc is skipped, leaving no curve for this segment.
                arc = CreateArc(m_ExternalCommandData, startPoint, endPoint, middlePoint);
            }
            catch (Exception)
            {
                return;
            }
            if (null != arc)
            {
                _CurveArray.Append(arc);
            }
        }

        /// <summary>
        /// 创建填充区域
        /// </summary>
        /// <param name="fillRegion"></param>
        /// <param name="regionTypeId"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FilledRegion CreateFilledRegion(FillRegion fillRegion, ElementId regionTypeId, Transform transform)
        {
            SetProceeding("", 1);
            // Edges are chained into one loop in file order; the loop is transformed edge by edge.
            CurveLoop curveLoop = new CurveLoop();
            foreach (EdgeInfo edge in fillRegion.EdgeLoop)
            {
                Curve curve = null;
                // Arc edges are rebuilt from their bulge: the centre is computed, and the middle
                // point is taken on the side set by the bulge sign (positive uses +Z as normal).
                if (edge.IsArc)
                {
                    XYZ startPoint = edge.StartPoint;
                    XYZ endPoint = edge.EndPoint;
                    XYZ center = null;
                    Geometry.GetCenterWithBulge(startPoint, endPoint, edge.Bulge, ref center);
                    XYZ middlePoint = Geometry.CalculatMidPoint(startPoint, endPoint, center, edge.Bulge > 0 ? XYZ.BasisZ : -XYZ.BasisZ);
                    curve = CreateArc(m_ExternalCommandData, startPoint, endPoint, middlePoint);
                }
                else
                {
                    // Straight edges become bound lines; a degenerate one yields null.
                    curve = GetLineByNotExceptionEquals(edge.StartPoint, edge.EndPoint);
                }
                // Edges that could not be built are skipped, which can leave a gap in the loop.
                if (null == curve)
                {
                    continue;
                }
                // The whole curve is transformed after creation, unlike GetDetailArc, which
                // transforms the end points first.
                Curve transformed = RevitVersionFuncs.CreateTransformed(transform, curve);
                try
                {
                    curveLoop.Append(transformed);
                }
                catch (Exception)
                {
                    // The first edge that does not continue the loop ends the building; the edges
                    // appended so far are still submitted.
                    break;
                }
            }
            List<CurveLoop> curveLoops = new List<CurveLoop>();
            curveLoops.Add(curveLoop);
            try
            {
                Document doc = m_ExternalCommandData.Application.ActiveUIDocument.Document;
                // The region goes into the active view, not View; any creation failure gives null.
                return FilledRegion.Create(doc, regionTypeId, m_ExternalCommandData.Application.ActiveUIDocument.ActiveView.Id, curveLoops);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 按名称查找填充图案
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FillPatternElement GetFillPatternElement(string name)
        {
            Document doc = m_ExternalCommandData.Application.ActiveUIDocument.Document;
            // Returns the first pattern whose name matches; string.CompareTo uses the current
            // culture's comparison rules.
            foreach (Element element in new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).ToElements())
            {
                FillPatternElement pattern = element as FillPatternElement;
                if (pattern != null && pattern.Name.CompareTo(name) == 0)
                {
                    return pattern;
                }
            }
            // No pattern with that name gives null.
            return null;
        }

        /// <summary>
        /// 获取图例使用的填充区域类型,不存在时创建
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElementId GetFilledRegionTypeId()
        {
            Document doc = m_ExternalCommandData.Application.ActiveUIDocument.Document;
            IList<Element> regionTypes = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).ToElements();
            string typeName = "LegendFillType";
            // An existing "LegendFillType" is reused, so repeated runs do not create duplicate
            // types.
            foreach (Element element in regionTypes)
            {
                FilledRegionType regionType = element as FilledRegionType;
                if (regionType != null && regionType.Name.CompareTo(typeName) == 0)
                {
                    return regionType.Id;
                }
            }
            // With no filled region types in the document there is nothing to duplicate, and null
            // is returned.
            if (regionTypes.Count < 1)
            {
                return null;
            }
            // The new type starts as a copy of the first type found, then gets the legend pattern
            // and colour.
            FilledRegionType newType = (regionTypes[0] as FilledRegionType).Duplicate(typeName) as FilledRegionType;
            if (newType == null)
            {
                return null;
            }
            // The pattern is optional; without "LegendFillPattern" the duplicated type keeps its
            // copied pattern.
            FillPatternElement pattern = GetFillPatternElement("LegendFillPattern");
            if (pattern != null)
            {
                RevitVersionFuncs.SetFillPatternId(ref newType, pattern.Id);
            }
            try
            {
                // Black fill; if setting the colour throws, the type is still returned with its
                // copied colour.
                RevitVersionFuncs.SetFillRegionColor(ref newType, new Color(0, 0, 0));
            }
            catch (Exception)
            {
                return newType.Id;
            }
            return newType.Id;
        }

        /// <summary>
        /// 获取节点对应方向的图例
        /// </summary>
        /// <param name="node"></param>
        /// <param name="legendGroup"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Legend FindLegend(Node node, LegendGroup legendGroup)
        {
            SetProceeding("", 1);
            // Vertical drawing always uses the left variant, whatever the node's orientation.
            if (IsVertical)
            {
                return legendGroup.LeftLink;
            }
            // Otherwise the side comes from the node orientation against the shaft side angle.
            LegendSide side = node.ResolveOrientation(m_fShaftsideAngle);
            return legendGroup.GetLegend(side);
        }

        /// <summary>
        /// 获取指定方向的图例
        /// </summary>
        /// <param name="side"></param>
        /// <param name="legendGroup"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Legend GetLegendBySide(LegendSide side, LegendGroup legendGroup)
        {
            SetProceeding("", 1);
            // Vertical drawing always uses the left variant.
            if (IsVertical)
            {
                return legendGroup.LeftLink;
            }
            // Any side value other than left, top or right falls back to the bottom variant.
            switch (side)
            {
                case LegendSide.LEFTPUT:
                    return legendGroup.LeftLink;
                case LegendSide.TOPPUT:
                    return legendGroup.TopLink;
                case LegendSide.RIGHTPUT:
                    return legendGroup.RightLink;
                default:
                    return legendGroup.BottomLink;
            }
        }

        #region AboutLabelDrawing

        /// <summary>
        /// 绘制标题
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result DrawingTitle(PipingSystemInfo pipingSystemInfo)
        {
            SetProceeding("", 1);
            // Needs at least one node: the first position seeds the bounds, and an empty list
            // throws on the index.
            List<Node> lstNodeInfo = pipingSystemInfo.NodeList;
            XYZ firstPosition = lstNodeInfo[0].Position;
            double minX = firstPosition.X;
            double maxX = firstPosition.X;
            double minY = firstPosition.Y;
            double maxY = firstPosition.Y;
            // Bounding box of all node positions in X and Y, compared with Geometry's tolerance.
            for (int i = 1; i < lstNodeInfo.Count; i++)
            {
                XYZ position = lstNodeInfo[i].Position;
                if (Geometry.LessThan(position.X, minX))
                {
                    minX = position.X;
                }
                if (Geometry.GreaterThan(position.X, maxX))
                {
                    maxX = position.X;
                }
                if (Geometry.LessThan(position.Y, minY))
                {
                    minY = position.Y;
                }
                if (Geometry.GreaterThan(position.Y, maxY))
                {
                    maxY = position.Y;
                }
            }
            double width = maxX - minX;
            // TEXT_SIZE is the type's paper text height in feet, doubled for the title.
            double textSize = m_TextNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble();
            textSize *= 2;
            // Title width per character from the doubled height and the type's width factor.
            double textRatio = textSize * m_TextNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
            // Centred over the nodes and 1.2 doubled text heights, scaled to the model, below the
            // lowest node. Example: a 2.5 mm type doubles to about 0.0164 ft; at scale 100 the
            // title sits about 1.97 ft below minY.
            XYZ titlePosition = new XYZ(minX + width / 2, minY - 1.2 * textSize * View.Scale, 0);
            string title = pipingSystemInfo.SysName;
            // Estimated title length from its character count.
            double titleLength = textRatio * RevitUtils.GetTextNoteLength(title);
            CreateTitleText(titlePosition, titleLength, textSize, title, m_TextNoteType,
                TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_MIDDLE, m_ExternalCommandData, View);

            //标题下方的双下划线
            double lineLength = titleLength * View.Scale * 0.4;
            // The first underline sits below the title centre by half of the doubled text height
            // plus the configured draw size, scaled to the model.
            double offset = -(textSize + UnifiedModified.GetSystemDiagramDrawSize()[0]) * View.Scale / 2;
            XYZ lineStart = titlePosition + XYZ.BasisY * offset - XYZ.BasisX * lineLength / 2;
            XYZ lineEnd = titlePosition + XYZ.BasisY * offset + XYZ.BasisX * lineLength / 2;
            RevitUtils.NewDetailLine(View, lineStart, lineEnd);
            // The second underline is 0.5 mm on paper below the first.
            offset = RevitUtils.MMtoFeet(0.5 * View.Scale);
            XYZ secondLineStart = lineStart - XYZ.BasisY * offset;
            XYZ secondLineEnd = lineEnd - XYZ.BasisY * offset;
            RevitUtils.NewDetailLine(View, secondLineStart, secondLineEnd);

            // The crop box spans from the title's lower underline to the top node, across the full X
            // range of the nodes.
            View.CropBox = new BoundingBoxXYZ
            {
                Min = new XYZ(minX, secondLineStart.Y, 0),
                Max = new XYZ(maxX, maxY, 0)
            };
            // The crop box was set above, so the view shows the diagram and its title.
            return Result.Succeeded;
        }

        /// <summary>
        /// 将管道写入扩展存储
        /// </summary>
        /// <param name="arr"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result CreateExtensibleStorage(DetailCurveArray arr)
        {
            // Writes each recorded pipe onto the detail curve at its stored index; an index
            // outside the array throws, and Drawing reports that as Failed.
            foreach (var pair in _PipesSplitePosAndPipeKeyValuePair)
            {
                DetailCurve detailCurve = arr.get_Item(pair.Key);
                ExtensibleStorageManager.WritePipeExtensibleStorageToDetailCurve(pair.Value, detailCurve, m_LegendScale);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 插入管道标高标注
        /// </summary>
        /// <param name="newPipe"></param>
        /// <param name="lineBufferPoint"></param>
        /// <param name="nodeType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertLabelElevationInfoOption(
            PipeInfo newPipe,
            XYZ lineBufferPoint,
            Node.NodeType nodeType)
        {

            // Risers get no elevation label here.
            if (newPipe.IsStandpipe())
            {
                return;
            }
            // Only components that are real Pipe elements are labelled.
            var doublePipe = newPipe.Component as Pipe;
            if(null == doublePipe)
            {
                return;
            }
            // Ends flattened to XY so they can be compared with lineBufferPoint in plan.
            var xyzEndPoint = GetOptionXYZ(newPipe.EndPoint);
            var xyzStartPoint = GetOptionXYZ(newPipe.StartPoint);
            //根据实际的端点位置获得相应的方向
            XYZ dir = (xyzEndPoint - xyzStartPoint).Normalize();
            double fElevation = newPipe.StartElevation;
            // When the label point is the end, the direction is flipped and the end's own
            // elevation is used; any other point keeps the start elevation.
            if(xyzEndPoint.IsAlmostEqualTo(lineBufferPoint))
            {
                dir = -dir;
                //当端点位置重合的时候，选择描述的标高为结束点的真实标高
                fElevation = newPipe.EndElevation;
            }

            // Null nodes and plain fittings flip the direction once more. Example: a label at the
            // end next to a fitting flips twice and points from start to end again.
            if (nodeType == Node.NodeType.NT_NULL
                || nodeType == Node.NodeType.NT_PIPEFITTING)
            {
                dir = -dir;
            }
            //换算为米
            fElevation = AssistFunc.feetToMM(fElevation) / 1000;
            // The number is formatted with three decimals and an "m" suffix when the label is
            // built.
            InsertLabelElevationInfo(lineBufferPoint, dir, fElevation);
        }

        /// <summary>
        /// 插入管道标高信息
        /// </summary>
        /// <param name="target"></param>
        /// <param name="direction"></param>
        /// <param name="elevation"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertLabelElevationInfo(
            XYZ target,
            XYZ direction,
            double elevation)
        {
            SetProceeding("", 1);
            // Reversed symbol with a base line, sized with the scale captured at construction.
            var lst = CreateElevationCurveArray(
                target, 
                direction, 
                elevation, 
                m_LegendScale, 
                m_TextNoteType,
                _nMaterScale, 
                m_ExternalCommandData, 
                View, 
                true,
                true);
            // The lines go into _CurveArray, so they become detail curves only at the end of
            // Drawing; the label text already exists.
            foreach (Curve curve in lst)
            {
                _CurveArray.Append(curve);
            }
        }

        /// <summary>
        /// 插入管道直径
        /// </summary>
        /// <param name="curPipe"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="diameter"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertLabelPipeDescInfo(Pipe curPipe, XYZ startPoint, XYZ endPoint, int diameter)
        {
            //依据点来进行定位
            XYZ mid = startPoint + (endPoint - startPoint) / 2.0;
            // Length check on: pipes too short in plan to hold the text get no label.
            CreatePipeDiameterCurveArray(
                curPipe, 
                diameter, 
                startPoint, 
                endPoint, 
                mid, 
                m_TextNoteType, 
                m_ExternalCommandData,
                View,
                true);
        }

        /// <summary>
        /// 弧度转换为角度字符串
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string RadianToDegreeString(double radian)
        {
            // Convert.ToInt32 rounds to the nearest whole degree: 1.0 rad is 57.2958°, giving
            // "57"; π/4 gives "45".
            return Convert.ToInt32(radian * 180 / Math.PI).ToString();
        }

        /// <summary>
        /// 创建管道直径标注文字
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="diameter"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="ptInsert"></param>
        /// <param name="tNoteType"></param>
        /// <param name="cmdData"></param>
        /// <param name="drawView"></param>
        /// <param name="isCheckLength">管道长度不足以放下文字时不标注</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreatePipeDiameterCurveArray(
            Element elem,
            int diameter,
            XYZ ptStart,
            XYZ ptEnd,
            XYZ ptInsert,
            TextNoteType tNoteType,
            ExternalCommandData cmdData,
            View drawView,
            bool isCheckLength)
        {
            // Turns logging off globally, and it stays off after this method returns.
            Log.Enabled = false;
            // Everything is worked out in plan; Z is dropped.
            XYZ startPoint = Geometry.GetXY(ptStart);
            XYZ endPoint = Geometry.GetXY(ptEnd);
            XYZ insertPoint = Geometry.GetXY(ptInsert);
            // A pipe with no extent in plan, such as a riser, gets no diameter label.
            if (startPoint.IsAlmostEqualTo(endPoint))
            {
                return;
            }
            double fLen = startPoint.DistanceTo(endPoint);
            XYZ direction = (endPoint - startPoint).Normalize();
            // The direction is flipped so text reads left to right, and a pipe parallel to Y reads
            // upward. Example: start (5, 0) and end (0, 0) give (-1, 0), flipped to (1, 0).
            if (Geometry.LessThan(endPoint.X, startPoint.X))
            {
                direction = -direction;
            }
            else if (Geometry.IsEqual(endPoint.X, startPoint.X) && Geometry.LessThan(endPoint.Y, startPoint.Y))
            {
                direction = -direction;
            }
            // Text is the element's diameter prefix followed by the integer diameter.
            string text = string.Concat(RevitUtils.GetPipeDiameterPrefix(elem), diameter);
            // Estimated paper width of the text from its character count and the width factor.
            double textLength = fLegendScaleRatio * RevitUtils.GetTextNoteLength(text);
            int scale = cmdData.Application.ActiveUIDocument.ActiveView.Scale;
            // Paper width times view scale must fit within the pipe's plan length. Example: 0.03
            // ft of text at scale 100 needs a pipe at least 3 ft long.
            if (isCheckLength && Geometry.LessThan(fLen, textLength * scale))
            {
                return;
            }
            // The text is moved off the pipe along the perpendicular by half the text height, the
            // gap and the configured draw size, all scaled to the model.
            XYZ perpendicular = Geometry.GetPerpendicularVector(direction);
            XYZ textPosition = insertPoint
                + perpendicular * (0.5 * fLegendTextScale + fLegendSplitDis + UnifiedModified.GetSystemDiagramDrawSize()[1]) * scale;
            RevitUtils.CreateTextNote(drawView, text, textPosition, direction);
        }

        #region CreateElevationCurveArray
        /// <summary>
        /// 将Radian的角度转换为方向
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetRotateXYZToRight(double radian)
        {
            // Angle in radians to a unit vector in XY: 0 gives (1, 0, 0) and π/2 gives (0, 1, 0).
            return new XYZ(System.Math.Cos(radian), System.Math.Sin(radian), 0);
        }

        /// <summary>
        /// 创建管道标高
        /// </summary>
        /// <param name="referencePoint"></param>
        /// <param name="refDirection"></param>
        /// <param name="refElevation"></param>
        /// <param name="legendScale"></param>
        /// <param name="tNoteType"></param>
        /// <param name="DrawingMasterScale"></param>
        /// <param name="cmdData"></param>
        /// <param name="drawView"></param>
        /// <param name="isReverse"></param>
        /// <param name="isDrawBaseLine"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CurveArray CreateElevationCurveArray(XYZ referencePoint,
             XYZ refDirection,
             double refElevation,
             double legendScale,
             TextNoteType tNoteType,
             int DrawingMasterScale,
             ExternalCommandData cmdData,
             View drawView,
             bool isReverse,
             bool isDrawBaseLine)
        {
            // Collects the lines of one elevation symbol; its text note is created directly in
            // drawView.
            CurveArray curveArray = new CurveArray();
            try
            {
                // Base length of 100 mm converted to feet and scaled by legendScale; the view
                // scale is not applied to it.
                double legendLineLength = AssistFunc.mmToFeet(100) * legendScale;
                double legendLineLength2 = legendLineLength * 2;

                //确定高度线的位置
                XYZ linePointStart = referencePoint - refDirection * (legendLineLength2 / 2.0);
                XYZ linePointEnd = referencePoint + refDirection * (legendLineLength2 / 2.0);
                // Reversed: the segment runs from L to 3L beyond the reference point, leaving a
                // gap of L. Example: L = 1 gives a segment from ref + 1 to ref + 3 along the
                // direction.
                if (isReverse)
                {
                    linePointStart = referencePoint + refDirection * (legendLineLength);
                    linePointEnd = referencePoint + refDirection * (legendLineLength + legendLineLength2);
                }
                // The triangle's tip is the midpoint of the segment.
                var midPoint = linePointStart + (linePointEnd - linePointStart) / 2;

                // The segment is drawn only when a base line is asked for; the triangle uses its
                // points either way.
                if (isDrawBaseLine)
                {
                    var newHeader = GetLineByNotExceptionEquals(linePointStart, linePointEnd);
                    if (null != newHeader)
                    {
                        curveArray.Append(newHeader);
                    }
                }

                //标高符号的偏移方向,文字保持朝上
                var angle = Geometry.getAngle(XYZ.Zero, refDirection);
                var textAngle = angle;
                XYZ offsetDirection = null;
                // When the angle falls in (π/2, 3π/2], the symbol opens to the other side and the
                // text turns by π, so text on leftward pipes is not upside down.
                if (Geometry.GreaterThan(angle, Math.PI / 2) && Geometry.Lessthan_Or_Equal(angle, Math.PI * 3 / 2))
                {
                    offsetDirection = Geometry.RotateTo(refDirection, -Math.PI / 2, XYZ.BasisZ);
                    textAngle = Geometry.formatAngle(textAngle - Math.PI);
                }
                else
                {
                    offsetDirection = Geometry.RotateTo(refDirection, Math.PI / 2, XYZ.BasisZ);
                }

                // Three decimals plus "m", e.g. 3.048 gives "3.048m"; the decimal separator
                // follows the current culture.
                var labelTextNoteInfo = (refElevation.ToString("f3")) + "m";

                // The top corners of the triangle sit L to the side of each segment end.
                var line3_start = linePointStart 
                    + offsetDirection * legendLineLength2 / 2;
                var line3_end = linePointEnd 
                    + offsetDirection * legendLineLength2 / 2;
                // The top line continues past the first corner by 2L plus an allowance for the
                // text's character count times the width factor, view scale and 0.6.
                var tail_end = line3_start
                    + refDirection * (legendLineLength2 + labelTextNoteInfo.Length * fLegendScaleRatio * DrawingMasterScale * 0.6);

                {
                    // Two legs from the tip to the top corners form the triangle.
                    var line1 = GetLineByNotExceptionEquals(midPoint, line3_start);
                    if (line1 != null)
                    {
                        curveArray.Append(line1);
                    }

                    var line2 = GetLineByNotExceptionEquals(midPoint, line3_end);
                    if (line2 != null)
                    {
                        curveArray.Append(line2);
                    }

                    // The top line runs from the first corner through the second to the tail end,
                    // giving the text a line to sit on.
                    var line3 = GetLineByNotExceptionEquals(line3_start, tail_end);
                    if (line3 != null)
                    {
                        curveArray.Append(line3);
                    }
                }

                // 对文字进行定位
                var centralNoteLocation = line3_end + (tail_end - line3_end) / 2;
                var normal = offsetDirection.Normalize();

                // The text is moved further along the normal by half its height, the gap and the
                // configured draw size, scaled to the model, and rotated to the upright angle.
                CreateElevationLabel(
                    Geometry.GetXY(centralNoteLocation)
                        + normal * (0.5 * fLegendTextScale + fLegendSplitDis + UnifiedModified.GetSystemDiagramDrawSize()[1]) * DrawingMasterScale,
                    fLegendScaleRatio * RevitUtils.GetTextNoteLength(labelTextNoteInfo),
                    labelTextNoteInfo,
                    tNoteType,
                    GetRotateXYZToRight(textAngle),
                    normal,
                    cmdData,
                    drawView);
                return curveArray;
            }
            catch (Exception)
            {
                // On any exception the curves appended so far are returned; a text note created
                // before the failure stays.
                return curveArray;
            }
        }


        /// <summary>
        /// 标签高程文字绘制
        /// </summary>
        /// <param name="point"></param>
        /// <param name="textWidth"></param>
        /// <param name="text"></param>
        /// <param name="tNoteType"></param>
        /// <param name="textDirection"></param>
        /// <param name="normal"></param>
        /// <param name="cmdData"></param>
        /// <param name="drawView"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ElementId CreateElevationLabel(
            XYZ point,
            double textWidth,
            string text,
            TextNoteType tNoteType,
            XYZ textDirection,
            XYZ normal,
            ExternalCommandData cmdData,
            View drawView)
        {
            // The text is rotated to follow textDirection; its id is returned.
            var textNote = RevitUtils.CreateTextNote(drawView, text, point, textDirection);
            return textNote.Id;
        }

        #endregion
        #endregion

        #region Geometry

        /// <summary>
        /// 创建直线,失败时返回空
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Line GetLineByNotExceptionEquals(XYZ start, XYZ end)
        {
            // Line.CreateBound throws for coincident or too-short points; turning that into null
            // lets callers skip such lines.
            try
            {
                return Line.CreateBound(start, end);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 通过三点创建弧线,失败时返回空
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="middle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Arc CreateArc(ExternalCommandData cmdData, XYZ start, XYZ end, XYZ middle)
        {
            // Three-point arc through the document helper; a failure becomes null.
            try
            {
                return cmdData.Application.ActiveUIDocument.Document.CreatHYArc(start, end, middle);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 创建经过变换的直线
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Line GetDetailLine(XYZ start, XYZ end, Transform transform)
        {
            // Points are transformed before the line is made, so the short-line check applies to
            // the scaled length.
            SetProceeding("", 1);
            XYZ startPoint = Geometry.TransformPoint(start, transform);
            XYZ endPoint = Geometry.TransformPoint(end, transform);
            try
            {
                return GetLineByNotExceptionEquals(startPoint, endPoint);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 投影到XY平面
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetOptionXYZ(XYZ point)
        {
            // Drops Z so legend and label geometry lies in the plan.
            return Geometry.GetXY(point);
        }

        /// <summary>
        /// 通过凸度创建经过变换的弧线
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="bulge"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Arc GetDetailArc(XYZ start, XYZ end, double bulge, Transform transform)
        {
            // End points are transformed first, and the centre and middle point are then found in
            // transformed space.
            XYZ startPoint = Geometry.TransformPoint(start, transform);
            XYZ endPoint = Geometry.TransformPoint(end, transform);
            XYZ center = null;
            Geometry.GetCenterWithBulge(startPoint, endPoint, bulge, ref center);
            // The bulge sign picks the side of the chord the arc passes through.
            XYZ middlePoint = Geometry.CalculatMidPoint(startPoint, endPoint, center, bulge > 0 ? XYZ.BasisZ : -XYZ.BasisZ);
            try
            {
                return CreateArc(m_ExternalCommandData, startPoint, endPoint, middlePoint);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// 创建图例文字
        /// </summary>
        /// <param name="point"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="text"></param>
        /// <param name="tNoteType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ElementId CreateLegendText(XYZ point, double width, double height, string text, TextNoteType tNoteType)
        {
            // Places the text at point in View and returns its id so callers can record it on a
            // node.
            return RevitUtils.CreateTextNote(View, text, point).Id;
        }

        /// <summary>
        /// 创建标题文字
        /// </summary>
        /// <param name="point"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="text"></param>
        /// <param name="tNoteType"></param>
        /// <param name="alignFlags"></param>
        /// <param name="cmdData"></param>
        /// <param name="drawView"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ElementId CreateTitleText(
            XYZ point,
            double width,
            double height,
            string text,
            TextNoteType tNoteType,
            TextAlignFlags alignFlags,
            ExternalCommandData cmdData,
            View drawView)
        {
            // Title text placed in drawView.
            return RevitUtils.CreateTextNote(drawView, text, point).Id;
        }

        /// <summary>
        /// 获取图例文字的文字类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TextNoteType GetLegendTextNoteType()
        {
            // Created on first use and reused for every legend text after that.
            return _LegendTextNoteType ?? (_LegendTextNoteType = m_ExternalCommandData.CreateTextNoteType());
        }

        #endregion

        #region Legend

        /// <summary>
        /// 在指定位置绘制图例
        /// </summary>
        /// <param name="legend"></param>
        /// <param name="custScaleTrans"></param>
        /// <param name="ptInsert"></param>
        /// <param name="legendLineList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLegend(Legend legend, Transform custScaleTrans, XYZ ptInsert, ref List<Line> legendLineList)
        {
            SetProceeding("", 1);
            // Points are moved so the legend's own base point is at the origin, then scaled, then
            // moved to the insert point. Example: base (10, 0), edge point (12, 0), scale 2,
            // insert (100, 50): (2, 0), then (4, 0), then (104, 50).
            Transform moveToOrigin = RevitVersionFuncs.CreateTranslation(-GetOptionXYZ(legend.Position));
            Transform transform = RevitVersionFuncs.CreateTranslation(GetOptionXYZ(ptInsert)).Multiply(custScaleTrans);
            transform = transform.Multiply(moveToOrigin);
            // When vertical, a quarter-turn about the legend's base point is applied before
            // everything else.
            if (IsVertical)
            {
                Transform rotate = RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 2, legend.Position);
                transform = transform.Multiply(rotate);
            }
            foreach (CurveInfo curveInfo in legend.CurveInfoList)
            {
                EdgeInfo edge = curveInfo.CurveObj;
                // Zero bulge means a straight edge; anything else is an arc.
                if (Geometry.IsEqual(edge.Bulge, 0))
                {
                    Line line = GetDetailLine(GetOptionXYZ(edge.StartPoint), GetOptionXYZ(edge.EndPoint), transform);
                    if (null != line)
                    {
                        _CurveArray.Append(line);
                        // Legend lines are also added to legendLineList for intersection tests
                        // with pipes.
                        legendLineList.Add(line);
                    }
                }
                else
                {
                    Arc arc = GetDetailArc(GetOptionXYZ(edge.StartPoint), GetOptionXYZ(edge.EndPoint), edge.Bulge, transform);
                    if (null != arc)
                    {
                        _CurveArray.Append(arc);
                        // Arcs are added once as arcs and broken into chords for legendLineList,
                        // since the intersection tests work on lines.
                        IList<XYZ> points = arc.Tessellate();
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            Line line = GetLineByNotExceptionEquals(points[i], points[i + 1]);
                            if (null != line)
                            {
                                legendLineList.Add(line);
                            }
                        }
                    }
                }
            }
            List<TextNoteInfo> textNoteInfos = legend.TextNoteInfoList;
            TextNoteType textNoteType = GetLegendTextNoteType();
            foreach (TextNoteInfo textNoteInfo in textNoteInfos)
            {
                // Text box size from the legend's stored box, the transform's scale as millimetres
                // in feet, and a factor of 0.5.
                double width = textNoteInfo.m_BoundingBoxWidth * RevitUtils.MMtoFeet(custScaleTrans.Scale) * 0.5;
                double height = textNoteInfo.m_BoundingBoxHeight * RevitUtils.MMtoFeet(custScaleTrans.Scale) * 0.5;
                // The text centre goes through the same transform as the curves, so text stays in
                // place relative to the lines.
                XYZ center = Geometry.TransformPoint(textNoteInfo.m_Center, transform);
                CreateLegendText(center, width, height, textNoteInfo.m_Text, textNoteType);
            }
            List<FillRegion> fillRegions = legend.FillRegionList;
            // The region type is found or created once per legend, not per region.
            ElementId regionTypeId = GetFilledRegionTypeId();
            foreach (FillRegion fillRegion in fillRegions)
            {
                // Regions are created at once in the active view.
                CreateFilledRegion(fillRegion, regionTypeId, transform);
            }
        }

        /// <summary>
        /// 在节点位置绘制图例,并将生成的图元记录到节点上
        /// </summary>
        /// <param name="legend"></param>
        /// <param name="custScaleTrans"></param>
        /// <param name="node"></param>
        /// <param name="legendLineList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawNodeLegendGraph(Legend legend, Transform custScaleTrans, Node node, ref List<Line> legendLineList)
        {
            // Works like DrawLegend but records its output on the node: lines go to the node's
            // curve cache, text and region ids to its element id list.
            SetProceeding("", 1);
            XYZ position = node.Position;
            Transform moveToOrigin = RevitVersionFuncs.CreateTranslation(-GetOptionXYZ(legend.Position));
            Transform transform = RevitVersionFuncs.CreateTranslation(GetOptionXYZ(position)).Multiply(custScaleTrans);
            transform = transform.Multiply(moveToOrigin);
            // Accessories on risers are rotated by π/4 about the legend's base point.
            if (node.GetStandpipeFlag() && node.IsPipeAccessory())
            {
                Transform rotate = RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, Math.PI / 4, legend.Position);
                transform = transform.Multiply(rotate);
            }
            foreach (CurveInfo curveInfo in legend.CurveInfoList)
            {
                EdgeInfo edge = curveInfo.CurveObj;
                if (Geometry.IsEqual(edge.Bulge, 0))
                {
                    Line line = GetDetailLine(GetOptionXYZ(edge.StartPoint), GetOptionXYZ(edge.EndPoint), transform);
                    if (null != line)
                    {
                        // Straight lines go only into the node's curve cache, not into
                        // _CurveArray.
                        node.GetCurveCache().Append(line);
                    }
                }
                else
                {
                    Arc arc = GetDetailArc(GetOptionXYZ(edge.StartPoint), GetOptionXYZ(edge.EndPoint), edge.Bulge, transform);
                    if (null != arc)
                    {
                        // Arcs are added to _CurveArray, and their chords go to the node's curve
                        // cache.
                        _CurveArray.Append(arc);
                        IList<XYZ> points = arc.Tessellate();
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            Line line = GetLineByNotExceptionEquals(points[i], points[i + 1]);
                            if (null != line)
                            {
                                node.GetCurveCache().Append(line);
                            }
                        }
                    }
                }
            }
            List<TextNoteInfo> textNoteInfos = legend.TextNoteInfoList;
            TextNoteType textNoteType = GetLegendTextNoteType();
            foreach (TextNoteInfo textNoteInfo in textNoteInfos)
            {
                double width = textNoteInfo.m_BoundingBoxWidth * RevitUtils.MMtoFeet(custScaleTrans.Scale) * 0.5;
                double height = textNoteInfo.m_BoundingBoxHeight * RevitUtils.MMtoFeet(custScaleTrans.Scale) * 0.5;
                XYZ center = Geometry.TransformPoint(textNoteInfo.m_Center, transform);
                ElementId textId = CreateLegendText(center, width, height, textNoteInfo.m_Text, textNoteType);
                // Text ids are recorded so the node knows which elements belong to its legend.
                node.GetElementIds().Add(textId);
            }
            List<FillRegion> fillRegions = legend.FillRegionList;
            ElementId regionTypeId = GetFilledRegionTypeId();
            foreach (FillRegion fillRegion in fillRegions)
            {
                FilledRegion filledRegion = CreateFilledRegion(fillRegion, regionTypeId, transform);
                if (filledRegion != null)
                {
                    // Only regions that were actually created are recorded.
                    node.GetElementIds().Add(filledRegion.Id);
                }
            }
        }

        #endregion

        #region Standpipe

        /// <summary>
        /// 在立管位置按标高范围绘制
        /// </summary>
        /// <param name="pipingSystemInfo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result DrawStandpipeSpans(PipingSystemInfo pipingSystemInfo)
        {
            // Riser spans at the same plan position are merged first, then one line is drawn per
            // span.
            SetProceeding("大块绘制", 1);
            ElevationSpan.BuildSpans(pipingSystemInfo.PipeInfoList()).ToList().ForEach(DoDrawing);
            return Result.Succeeded;
        }

        /// <summary>
        /// 在标高范围的中点绘制一条水平线
        /// </summary>
        /// <param name="span"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoDrawing(ElevationSpan span)
        {
            // Legend scale applied about the origin, so the line's position is scaled as well as
            // its length.
            Transform custScaleTrans = Transform.Identity;
            custScaleTrans = custScaleTrans.ScaleBasis(m_LegendScale);

            // Z is the middle of the span's elevation range, though DrawLineSet drops Z later.
            XYZ ptInsert = new XYZ(
                span.GetLocation().X,
                span.GetLocation().Y,
                (span.GetMaxElevation() + span.GetMinElevation()) / 2.0);
            // Five model units either side in X. Example: at (10, 0) with scale 2 the ends (5, 0)
            // and (15, 0) become (10, 0) and (30, 0).
            XYZ left = ptInsert - new XYZ(5, 0, 0);
            XYZ right = ptInsert + new XYZ(5, 0, 0);

            DrawLineSet(left, right, custScaleTrans);
            return;
        }

        /// <summary>
        /// 立管在同一平面位置上的标高范围
        /// </summary>
        private class ElevationSpan
        {
            /// <summary>
            /// Lowest Z of the merged riser segments.
            /// </summary>
            private double _MinElevation;

            /// <summary>
            /// Highest Z of the merged riser segments.
            /// </summary>
            private double _MaxElevation;

            /// <summary>
            /// Plan position of the span, taken from the first riser's start point including its Z;
            /// merges compare against it.
            /// </summary>
            private XYZ _Location;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public double GetMinElevation()
            {
                return _MinElevation;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetMinElevation(double value)
            {
                _MinElevation = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public double GetMaxElevation()
            {
                return _MaxElevation;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetMaxElevation(double value)
            {
                _MaxElevation = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public XYZ GetLocation()
            {
                return _Location;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetLocation(XYZ value)
            {
                _Location = value;
            }

            /// <summary>
            /// The top of the span at its plan position.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public XYZ GetMaxPoint()
            {
                return new XYZ(GetLocation().X, GetLocation().Y, GetMaxElevation());
            }

            /// <summary>
            /// The bottom of the span at its plan position.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public XYZ GetMinPoint()
            {
                return new XYZ(GetLocation().X, GetLocation().Y, GetMinElevation());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string Describe()
            {
                // Prints the plan position, then the maximum before the minimum elevation.
                return string.Format("({0}, {1}) [{2}, {3}]", GetLocation().X, GetLocation().Y, GetMaxElevation(), GetMinElevation());
            }

            /// <summary>
            /// 由立管创建标高范围,非立管返回空
            /// </summary>
            /// <param name="pipeInfo"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static ElevationSpan FromPipe(PipeInfo pipeInfo)
            {
                // Only risers make spans; any other pipe gives null.
                if (!IsStandpipe(pipeInfo))
                {
                    return null;
                }
                ElevationSpan span = new ElevationSpan();
                span.SetLocation(pipeInfo.StartPoint);
                // Max and min of the two end Z values, so the pipe's direction does not matter.
                span.SetMaxElevation(Math.Max(pipeInfo.StartPoint.Z, pipeInfo.EndPoint.Z));
                span.SetMinElevation(Math.Min(pipeInfo.StartPoint.Z, pipeInfo.EndPoint.Z));
                return span;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool MergePipe(PipeInfo pipeInfo)
            {
                // A non-riser gives a null span, which MergeWith rejects with false.
                return MergeWith(FromPipe(pipeInfo));
            }

            /// <summary>
            /// 合并同一平面位置的标高范围
            /// </summary>
            /// <param name="other"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool MergeWith(ElevationSpan other)
            {
                if (other == null)
                {
                    return false;
                }
                // Merging needs the same plan position within 0.0001 and a different Z; spans
                // whose stored locations also share Z are not merged.
                if (!IsSameXYDifferentZ(other.GetLocation(), GetLocation()))
                {
                    return false;
                }
                // The range grows to cover both spans; the location stays this span's.
                SetMaxElevation(Math.Max(other.GetMaxElevation(), GetMaxElevation()));
                SetMinElevation(Math.Min(other.GetMinElevation(), GetMinElevation()));
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static bool IsStandpipe(PipeInfo pipeInfo)
            {
                return pipeInfo.IsStandpipe();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static bool IsSameXYDifferentZ(XYZ first, XYZ second)
            {
                // Tolerance of 0.0001 in model units on each coordinate.
                return Geometry.IsEqual(first.X, second.X, 0.0001)
                    && Geometry.IsEqual(first.Y, second.Y, 0.0001)
                    && !Geometry.IsEqual(first.Z, second.Z, 0.0001);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool HaveSameStartXY(PipeInfo first, PipeInfo second)
            {
                // Compares two pipes' start points with the same rule as span merging.
                return IsSameXYDifferentZ(first.StartPoint, second.StartPoint);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool HaveSameXY(ElevationSpan first, ElevationSpan second)
            {
                // The rule that AddOrMergeSpan uses to find a span to merge into.
                return IsSameXYDifferentZ(first.GetLocation(), second.GetLocation());
            }

            /// <summary>
            /// 由管道集合生成合并后的标高范围
            /// </summary>
            /// <param name="pipeInfos"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static IEnumerable<ElevationSpan> BuildMergedSpans(IEnumerable<PipeInfo> pipeInfos)
            {
                List<ElevationSpan> spans = new List<ElevationSpan>();
                // Null or empty input gives an empty list.
                if (pipeInfos == null || !pipeInfos.Any())
                {
                    return spans;
                }
                // Lazy query; Any and ToList below each run it.
                var standpipeSpans = pipeInfos.Where(IsStandpipe).Select(FromPipe);
                if (!standpipeSpans.Any())
                {
                    return spans;
                }
                // Each riser span joins the first existing span at its plan position, or starts a
                // new one.
                standpipeSpans.ToList().ForEach(span => AddOrMergeSpan(span, spans));
                return spans;
            }

            /// <summary>
            /// 由管道集合生成标高范围
            /// </summary>
            /// <param name="pipeInfos"></param>
            /// <returns></returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static IEnumerable<ElevationSpan> BuildSpans(IEnumerable<PipeInfo> pipeInfos)
            {
                List<ElevationSpan> spans = new List<ElevationSpan>();
                // Same steps as BuildMergedSpans: null or empty input gives an empty list.
                if (pipeInfos == null || !pipeInfos.Any())
                {
                    return spans;
                }
                var standpipeSpans = pipeInfos.Where(IsStandpipe).Select(FromPipe);
                if (!standpipeSpans.Any())
                {
                    return spans;
                }
                // Spans are merged in pipe order, so each merged span keeps the location of its
                // first riser.
                standpipeSpans.ToList().ForEach(span => AddOrMergeSpan(span, spans));
                return spans;
            }

            /// <summary>
            /// 加入列表,同一平面位置的则合并
            /// </summary>
            /// <param name="span"></param>
            /// <param name="spans"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void AddOrMergeSpan(ElevationSpan span, List<ElevationSpan> spans)
            {
                // The first span at the same plan position, by HaveSameXY, receives the merge.
                ElevationSpan existing = spans.Find(a => HaveSameXY(a, span));
                if (existing == null)
                {
                    spans.Add(span);
                    return;
                }
                // The merged span widens to cover the new one; the new span object is dropped.
                existing.MergeWith(span);
            }
        }

        #endregion
    }
}
