/*
 * Helper routines for Revit MEP work: they read and rewrite pipe and duct geometry, load family
 * types from disk, make a line pattern, and compare ducts to classify how they are aligned. Most
 * methods are static and stand alone, and the only shared state is two public static fields. The
 * family loaders all follow the same steps: look for an already loaded symbol, build or take a
 * `.rfa` path, load it inside a `SubTransaction`, and look again. Because of that, and because
 * other methods move curves, disconnect connectors or create elements, callers need an open
 * `Transaction` on the document. The instance method `getAlignmentPoint` places its points through
 * the instance method `GetLineXYZList`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;
using Autodesk.Revit.UI;

using WelviVio.Revit.RevitExtension;

namespace WelviVio.Revit
{
   public partial class BradaDor
    {

       /// <summary>
       /// This field is public, static and not readonly, so every caller shares this one value and
       /// any assignment changes it for all of them.
       /// </summary>
       public static Guid SanitaryGuid = new Guid("213e7db1-ddad-4b0e-81e2-43c9aed9c350");
       public static string HYBathroomPre = "telsato-卫浴-";


        /// <summary>
        /// 根据起点和终点重新设置元素的定位线
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="xyzStart"></param>
        /// <param name="xyzEnd"></param>
       [MethodImpl(MethodImplOptions.NoInlining)]
        public  static void WritePipingLocationCurve(Element elem, XYZ xyzStart, XYZ xyzEnd)
        {
            // Elements that have a point location, or no location, are left unchanged.
            if (elem.Location is LocationCurve)
            {
                LocationCurve locationCurve = elem.Location as LocationCurve;
                // The replacement line comes from `ObmeMexEx.HYGetBound`, and assigning it to
                // `Curve` moves the element in the model, so this needs an open transaction.
                Line line = ObmeMexEx.HYGetBound(xyzStart, xyzEnd);
                locationCurve.Curve = line;
            }
        }

       [MethodImpl(MethodImplOptions.NoInlining)]
       public static XYZ getLocationCurveDirectionfarAwayfromXYZ(Element elem, XYZ xyz)
       {
           XYZ vector=null;
           if (elem.Location is LocationCurve)
           {
               Autodesk.Revit.DB.Line line = (elem.Location as LocationCurve).Curve as Line;
               XYZ xyz1 = line.GetHYEndPoint(0);

               XYZ xyz2 = line.GetHYEndPoint(1);
               // The result points from the end nearer to `xyz` toward the end farther from it.
               // For example, if end 0 is farther, `xyz1 - xyz2` runs from end 1 to end 0.
               vector = line.GetHYEndPoint(0).DistanceTo(xyz) > line.GetHYEndPoint(1).DistanceTo(xyz) ? xyz1 - xyz2 : xyz2 - xyz1;

           }
           // `Normalize` returns a unit vector, so callers get only a direction and not the
           // element's length.
           return vector.Normalize();
       }

       /// <summary>
        /// 获取点p在平面上的投影点
       /// </summary>
       /// <param name="p"></param>
       /// <param name="faceOrigin"></param>
       /// <param name="faceXVec"></param>
       /// <param name="faceYVec"></param>
       /// <param name="faceNormal"></param>
       /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetFaceProject(XYZ p, XYZ faceOrigin, XYZ faceXVec, XYZ faceYVec, XYZ faceNormal)
        {
            
            // These lines project `p` orthogonally onto the plane through `faceOrigin` with normal
            // (a, b, c). Each coordinate is p minus ((p - origin)·n / |n|²)·n, written out term by
            // term. Example: origin (0,0,0), normal (0,0,1) and p = (1,2,3) give (1,2,0).
            double dr = faceOrigin.X;
            double ds = faceOrigin.Y;
            double dt = faceOrigin.Z;
            double a = faceNormal.X;
            double b = faceNormal.Y;
            double c = faceNormal.Z;
            double q = a * b * ds + b * b * p.X - a * b * p.Y + a * c * dt + c * c * p.X - a * c * p.Z + a * a * dr;
            // `d` is |n|², so the normal does not need to be of unit length, but a zero vector
            // would divide by zero.
            double d = a * a + b * b + c * c;
            double qk = b * c * dt + c * c * p.Y - b * c * p.Z + b * a * dr + a * a * p.Y - a * b * p.X + b * b * ds;
            double qs = a * dr * c + a * a * p.Z - a * p.X * c + b * ds * c + b * b * p.Z - b * p.Y * c + c * c * dt;
            double x = q / d;
            double y = qk / d;
            double z = qs / d;
          

            return new XYZ(x, y, z);
        }


        /// <summary>
        /// 根据实体对象获取风管的基础矩形的参数为数组的第一个值，基础矩形的长度参数为数组的第二个值
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="vector">基础矩形的长度方向</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Parameter> GetSpecificDuctParameter(Duct duct, XYZ vector)
        {
            // The list returned always has two entries. The first is the size parameter whose
            // value matches the duct edge running along `vector`, and the second is the other size
            // parameter.
            List<Parameter> parameters = new List<Parameter>();
            IList<Edge> edges = UnifiedModified.GetDuctEdges(duct);
            Edge edge =null;
            foreach (var item in edges)
            {
                XYZ startXYZ = item.Tessellate()[0];
                // Only the first two tessellation points are used, which is enough for the
                // straight edges of a rectangular duct body. The result is the edge's unit
                // direction, despite the variable name.
                XYZ endXYZ = item.Tessellate()[1].Subtract(startXYZ).Normalize();
                // Both senses of `vector` are accepted, with a per-component tolerance of 0.01.
                if (endXYZ.IsAlmostEqualTo(vector,0.01) || endXYZ.IsAlmostEqualTo(-1*vector,0.01))
                {
                   
                    edge = item;
                  
                    break;
                }
            }

            double len2 = edge.ApproximateLength;
            Parameter pa1 = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            Parameter pa2 = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            // Revit stores lengths in feet, so `3 / 304.8` is 3 mm. Example: a 500 × 300 mm duct
            // whose matched edge is 500 mm long returns [width, height], and a 300 mm edge returns
            // [height, width].
            if (Math.Abs(pa1.AsDouble() - len2) < 3 / 304.8)
            {
                parameters.Add(pa1);
                parameters.Add(pa2);
            }
            else
            {
                parameters.Add(pa2);
                parameters.Add(pa1);
            }
            return parameters;
        }



        /// <summary>
        /// 通过名称获取族类型
        /// </summary>
        /// <param name="fsName">族类型名称</param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilySymbol GetFamilySymbolByName(string FolderName, string fsName, Document doc, ref string loadMSG)
        {
            FamilySymbol fs = null;
            // An empty name returns null with a message before the document is touched.
            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "没有选择族名称";
                return fs;
            }
            fs = GetFamilySymbol(fsName, doc);
            if (fs == null)
            {
                // The file is expected at FamilyLocation/Version/FolderName/fsName.rfa, so the
                // family file must be named exactly like the type being looked up.
                string path = Path.Combine(WelviVio.LIB.Product.FamilyLocation, RevitVersion.Version, FolderName, fsName + ".rfa");

                if (!File.Exists(path))
                {
                    loadMSG = "没有找到相应的路径，请在安装文件下找到这个族";
                    return fs;
                }
                // A `SubTransaction` only starts inside an open `Transaction`, so the caller must
                // already have one running.
                SubTransaction trans = new SubTransaction(doc);
                trans.Start();
                Family family = null;
                doc.LoadFamily(path, out family);
                // When the load produces no family, the sub-transaction is rolled back and null is
                // returned without setting `loadMSG`.
                if (family == null)
                {
                    trans.RollBack();
                    return null;
                }
                // The lookup runs again after loading because `LoadFamily` returns the family, not
                // the symbol. The result can still be null if the file holds no type with that
                // name.
                fs = GetFamilySymbol(fsName, doc);
                trans.Commit();

            }
            return fs;

        }



        /// <summary>
        /// 通过名称获取族类型
        /// </summary>
        ///
        /// <param name="fsName">族类型名称</param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilySymbol GetMarkTagSymbolByName(string folderName, string familyName, string fsName, Document doc, ref string loadMSG, BuiltInCategory builtInCategory)
        {
            FamilySymbol fs = null;
            // Both the family name and the type name are required, and each has its own message.
            if (string.IsNullOrEmpty(familyName))
            {
                loadMSG = "没有指定族名称";
                return fs;
            }
            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "没有选择族名称";
                return fs;
            }
            // Lookups here use the file name with its `.rfa` extension, restricted to the given
            // category, so the family name and the type name can differ.
            fs = GetFamilySymbol(familyName + ".rfa", fsName, doc, builtInCategory);
            if (fs != null)
            {
                return fs;
            }
            SubTransaction trans = new SubTransaction(doc);
            try
            {
                string path = Path.Combine(WelviVio.LIB.Product.FamilyLocation, RevitVersion.Version, folderName, familyName + ".rfa");
                // This early return happens inside the `try` before `Start`, so no sub-transaction
                // is open at this point.
                if (!File.Exists(path))
                {
                    loadMSG = "没有找到相应的路径，请在安装文件下找到这个族";
                    return fs;
                }
                trans.Start();
                Family family = null;
                doc.LoadFamily(path, out family);
                if (family == null)
                {
                    trans.RollBack();
                    return null;
                }
                fs = GetFamilySymbol(familyName + ".rfa", fsName, doc, builtInCategory);

                trans.Commit();
                
            }
            catch (Exception ex)
            {
                // Any exception from loading or committing lands here. A started sub-transaction
                // is rolled back, and `fs` is returned as it stands: null, or the symbol found at
                // the second lookup if `Commit` threw.
                ex.ToString();
                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                {
                    trans.RollBack();
                }
                return fs;
            }
            return fs;

        }



        /// <summary>
        /// 通过名称获取族
        /// </summary>
        /// <param name="familyName">族名称</param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Family GetFamilyByName(string familyName, Document doc, BuiltInCategory builtInCategory)
        {
            Family family = null;
          // The method scans the symbols of the category, not the `Family` elements, so a family
          // that has no types in this category is not found.
          List<Element> elementList= HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), builtInCategory);
          if (elementList == null || elementList.Count < 1)
          {
              return null;
          }
          // The first symbol whose family name matches ends the scan, and null is returned when
          // none match.
          foreach (var item in elementList)
          {
              FamilySymbol f = item as FamilySymbol;
              if (f != null && f.Family.Name == familyName)
              {
                  family = f.Family;
                  break;
              }
          }
          return family;
        }
        /// <summary>
        /// 通过名称获取族类型
        /// </summary>
        /// <param name="fsName">族类型名称</param>
        /// <param name="doc"></param>
        /// <returns></returns>
        /// <summary>
        /// 通过类别和名称获取已载入的族类型 (null, with a message, when none is loaded)
        /// </summary>
        public static FamilySymbol GetFamilySymbolByName(BuiltInCategory builtInCategory, string fsName, Document doc, ref string loadMSG)
        {
            // This overload never loads anything. It only searches symbols already in the document
            // for the category, and it sets a message that names the missing type.
            FamilySymbol fs = GetFamilySymbol(doc, fsName, builtInCategory);
            if (fs == null)
            {
                loadMSG = "没有找到族类型 " + fsName;
            }
            return fs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FamilySymbol GetFamilySymbolByName(string filePath, string fsName, Document doc, BuiltInCategory builtInCategory)
        {
            FamilySymbol fs = null;
            if (string.IsNullOrEmpty(fsName))
            {
                return fs;
            }
            // The text after the last backslash, including `.rfa`, is passed as the family key, so
            // `filePath` must use backslash separators.
            fs = GetFamilySymbol(filePath.Split('\\').Last(), fsName, doc, builtInCategory);
            if (fs == null)
            {
                
                // This overload reports nothing on failure. An empty type name, a missing file or
                // a failed load each return null with no message.
                if (!File.Exists(filePath))
                {
                     return fs;
                }
                SubTransaction trans = new SubTransaction(doc);
                trans.Start();
                Family family = null;
                doc.LoadFamily(filePath, out family);
                if (family == null)
                {
                    trans.RollBack();
                    return null;
                }
                fs = GetFamilySymbol(filePath.Split('\\').Last(), fsName, doc, builtInCategory);
                trans.Commit();

            }
            return fs;

        }








        /// <summary>
        /// 判断给定的两段管道哪个高于另外一个
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
        public   static List<Pipe> judgeWhitchPipeIsHigh(List<Pipe> list)
        {
            List<Pipe> returnPipe = new List<Pipe>();
            // Adding the two endpoint Z values gives twice the pipe's mid-height, which is enough
            // for the comparison. The method reads only the first two pipes, so the list needs at
            // least two straight-located pipes.
            double temp1 = RevitDocumentExtension.GetHYEndPoint(((list.ElementAt(0) as Pipe).Location as LocationCurve).Curve, 0).Z + RevitDocumentExtension.GetHYEndPoint(((list.ElementAt(0) as Pipe).Location as LocationCurve).Curve, 1).Z;
            double temp2 = RevitDocumentExtension.GetHYEndPoint(((list.ElementAt(1) as Pipe).Location as LocationCurve).Curve, 0).Z + RevitDocumentExtension.GetHYEndPoint(((list.ElementAt(1) as Pipe).Location as LocationCurve).Curve, 1).Z;
            // The result is ordered [higher, lower]. The first pipe counts as higher only when it
            // exceeds the second by at least 1e-7. On a tie, or a smaller margin, the order is
            // [second, first]. Example: sums 6.0 and 6.0 give [list[1], list[0]].
            Pipe hieghpipe = temp1 - temp2 >= 0.0000001 ? list.ElementAt(0) : list.ElementAt(1);
            Pipe lowpipe = temp1 - temp2 < 0.0000001 ? list.ElementAt(0) : list.ElementAt(1);
            returnPipe.Add(hieghpipe);
            returnPipe.Add(lowpipe);
            return returnPipe;
        }


        /// <summary>
       
        /// 创建虚线样式文件
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
           public static LinePatternElement CreateLinePatternElement(string patternName, Document doc,bool isZiPen)
        {//创建线条--线点格式的线形 
            // The pattern repeats dot, gap, dash, gap. The lengths are in feet (Revit internal
            // units), so one repeat is 0.07 ft.
            List<LinePatternSegment> segments = new List<LinePatternSegment>();//虚线点 
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0.00));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.03));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));
            LinePattern pattren = new LinePattern(patternName);
            pattren.SetSegments(segments);
            // `LinePatternElement.Create` adds an element to the document, so it needs an open
            // transaction. Revit rejects a pattern name that is already used.
            return LinePatternElement.Create(doc, pattren);
           }







           /// <summary>
           /// 判断这个管道是否有坡度
           /// </summary>
           /// <param name="pipe"></param>
           /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
           public static  bool BeSlopePipe(Pipe pipe)
           {
               // The test is an exact comparison with zero, so any nonzero stored slope, however
               // tiny, counts as sloped.
               if (pipe.get_Parameter(BuiltInParameter.RBS_PIPE_SLOPE).AsDouble() != 0)
               {
                   return true;
               }
              
               return false;
           
           }

           /// <summary>
           /// 将管道的端点相连的部分端口 要与另外的Connector分离，并返回分离下来的Connector
           /// </summary>
           /// <param name="pipe"></param>
           /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
           public static  Connector  SeparatePipeEndPoint(Pipe pipe)
           {
               ConnectorManager connectors = pipe.ConnectorManager;
               Connector con1 = null;
               int connectNumber = 0;
               // This counts the pipe's connectors that are attached to something and remembers
               // the last one found.
               foreach (Connector item in connectors.Connectors)
               {
                   if (item.IsConnected)
                   {
                       connectNumber++;
                       con1 = item;
                   }
               }
               Connector con2 = null;
               // Only a pipe connected at exactly one end is detached. When none or both ends are
               // connected, nothing changes and null is returned.
               if (connectNumber == 1)
               {
                   // The partner is whatever `GetConnectConnector` returns for the connected end.
                   // That connector is what gets disconnected and returned, so the caller can
                   // reconnect it elsewhere.
                   con2 = GetConnectConnector(con1);
                   con1.DisconnectFrom(con2);
                   return con2;

               }
               return null;

           
           }

        /// <summary>
        /// 是创建虚线样式文件
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public static LinePatternElement CreateLinePatternElement(string patternName, Document doc)
        {//创建线条--线点格式的线形 
            // The segment sequence is the same as in the three-argument overload. Both create the
            // same dot-dash pattern under the given name.
            List<LinePatternSegment> segments = new List<LinePatternSegment>();//虚线点 
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0.00));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.03));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));
            LinePattern pattren = new LinePattern(patternName);
            pattren.SetSegments(segments);
            return LinePatternElement.Create(doc, pattren);
        }

        /// <summary>
        /// 获取已经存在的虚线的所有信息
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<LinePatternElement> Get_LinePatternElement(Document document)
        {
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
            // The method collects every line pattern element in the document, with no filtering by
            // name.
            IList<Element> lineStyles = filteredElementCollector.OfClass(typeof(LinePatternElement)).ToElements();
            List<LinePatternElement> list = new List<LinePatternElement>();
            foreach (Element item in lineStyles)
            {
                LinePatternElement lp = item as LinePatternElement;
                list.Add(lp);
            }
            return list;
        }



        /// <summary>
        /// 判断两条风管的对齐关系
        /// </summary>
        /// <param name="duct1"></param>
        /// <param name="duct2"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public static int judgeTwoDuctAlignmentModel(Duct duct1, Duct duct2)
        {
            // The result is a code from 0 to 9. 0 means no recognised alignment. 1 and 2 occur at
            // equal start heights: 1 when the ducts share a centreline, 2 when they are
            // side-flush. 9 means non-parallel at equal height. 3–8 cover different heights.
            // Tolerances are in feet.
            int alignmentWayInt = 0;

            Line line1 = (duct1.Location as LocationCurve).Curve as Line;

            Line line2 = (duct2.Location as LocationCurve).Curve as Line;

            // Heights are compared at the start points only. For a sloped duct, the result depends
            // on which end Revit holds as end 0.
            XYZ startXYZ1 = line1.GetHYEndPoint(0);

            XYZ startXYZ2 = line2.GetHYEndPoint(0);

            double z1 = startXYZ1.Z;

            double z2 = startXYZ2.Z;

            double height1 = getDuctHeight(duct1);

            double width1 = getDuctWidth(duct1);

            double height2 = getDuctHeight(duct2);

            double width2 = getDuctWidth(duct2);

            // The smaller and larger width and height are taken separately, so the flush tests
            // below do not depend on which duct is passed first.
            double width = width1 > width2 ? width2 : width1;

            double width_big = width1 < width2 ? width2 : width1;

            double height = height1 > height2 ? height2 : height1;

            double height_big = height1 < height2 ? height2 : height1;

            ObmeMex obmeMex1 = new ObmeMex(line1);

            if (Math.Abs(z1 - z2) < 0.000001)
            {
                #region 当z值相等的时候

                if (obmeMex1.IsParallel(line2, 0.0001))//平行
                {
                    if (obmeMex1.GetDistance(line2) < 0.0001)
                    {
                        alignmentWayInt = 1;
                        //中线对齐
                    }
                    else if (Math.Abs(width / 2 + obmeMex1.GetDistance(line2) - width_big / 2) < 0.0001)
                    {
                        alignmentWayInt = 2;
                    }

                }
                else if (Math.Abs(z1 - z2) < 0.0001)
                {
                    alignmentWayInt = 9;
                }
                #endregion
            }
            else
            {

                #region z值不等的时候

                if (obmeMex1.IsParallel(line2, 0.0001))//平行
                {

                    // This takes the vertical gap out of `GetDistance` Pythagoras-style, leaving
                    // the horizontal offset used in the side-flush test.
                    double distance = Math.Sqrt((obmeMex1.GetDistance(line2)) * (obmeMex1.GetDistance(line2)) - Math.Abs(z1 - z2) * Math.Abs(z1 - z2));
                    if (Math.Abs(width / 2 + distance - width_big / 2) < 0.0001)
                    {
                        // Top/bottom-flush test. Example: heights 400 and 200 mm with centres 100
                        // mm apart give 100 + 100 = 200 = 400/2.
                        if (Math.Abs(height / 2 + Math.Abs(z1 - z2) - height_big / 2) < 0.0001)
                        {
                            // Odd codes (3, 5, 7) mean the lower duct is the taller one. With
                            // centreline locations, their tops meet. Even codes (4, 6, 8) mean the
                            // lower duct is shorter, so their bottoms meet.
                            if (z1 < z2 && getDuctHeight(duct1) > getDuctHeight(duct2) || z1 > z2 && getDuctHeight(duct1) < getDuctHeight(duct2))
                                alignmentWayInt = 3;
                            else if (z1 < z2 && getDuctHeight(duct1) < getDuctHeight(duct2) || z1 > z2 && getDuctHeight(duct1) > getDuctHeight(duct2))
                                alignmentWayInt = 4;
                        }
                        else
                        {
                            // When the sides are flush but the tops and bottoms are not, the code
                            // is still 2, as in the equal-height case.
                            alignmentWayInt = 2;
                        }

                    }
                    else if (Math.Abs(height / 2 + Math.Abs(z1 - z2) - height_big / 2) < 0.0001)
                    {
                        if (z1 < z2 && getDuctHeight(duct1) > getDuctHeight(duct2) || z1 > z2 && getDuctHeight(duct1) < getDuctHeight(duct2))
                            alignmentWayInt = 5;
                        else if (z1 < z2 && getDuctHeight(duct1) < getDuctHeight(duct2) || z1 > z2 && getDuctHeight(duct1) > getDuctHeight(duct2))
                            alignmentWayInt = 6;
                    }

                }
                else//不平行
                {
                    // Non-parallel ducts at different heights are tested only vertically, using
                    // the distance from `GetDPLineDistance`.
                    if (Math.Abs(height / 2 + obmeMex1.GetDPLineDistance(line2) - height_big / 2) < 0.0001)
                    {
                        if (z1 < z2 && getDuctHeight(duct1) > getDuctHeight(duct2) || z1 > z2 && getDuctHeight(duct1) < getDuctHeight(duct2))
                            alignmentWayInt = 7;
                        else if (z1 < z2 && getDuctHeight(duct1) < getDuctHeight(duct2) || z1 > z2 && getDuctHeight(duct1) > getDuctHeight(duct2))
                            alignmentWayInt = 8;
                    }
                }
                #endregion
            }


            return alignmentWayInt;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double getDuctHeight(Duct d)
        {

            double height = 0;
            HYPiping<Duct> ductPipe = new HYPiping<Duct>(d);
            // A round duct reports its diameter as the height. Its shape is read from the start
            // connector of the wrapped duct.
            if (ductPipe.StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                height = d.Diameter;
            }
            else
            {
                height = (d as Duct).Height;
            }

            return height;

        }

           //获取宽度数据
           [MethodImpl(MethodImplOptions.NoInlining)]
        public static double getDuctWidth(Duct duct)
        {
            double width = 0;
            HYPiping<Duct> ductPipe = new HYPiping<Duct>(duct);
            // A round duct reports its diameter as the width too, so round ducts look square to
            // the alignment tests.
            if (ductPipe.StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                width = duct.Diameter;
            }
            else
            {
                width = (duct as Duct).Width;
            }
            return width;
        }



        /// <summary>
           /// 创建坡度管， xyzstart 附近生成的坡度管直接与xyzstart 相连接，整个坡度管中底部高点距离地面offfset的距离
        /// </summary>
        /// <param name="offset"></param>不带单位
        /// <param name="xyzstart"></param>不带单位
        /// <param name="xyzend"></param>不带单位
        /// <param name="diameter"></param>不带单位
        /// <param name="slope"></param>角度，带单位
        /// <param name="pst"></param>
        /// <param name="pt"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pipe createPipe(double offset, XYZ xyzstart, XYZ xyzend, double diameter, double slope, PipingSystemType pst, PipeType pt, Document doc)
        {
            // `slope` is an angle passed to `Math.Tan`, so it is in radians. The rise is
            // tan(slope) times the start–end distance. Example: 10 ft at 0.01 rad rises about 0.1
            // ft.
            double distance = xyzstart.DistanceTo(xyzend);
            double height = Math.Tan(slope) * distance;
         
            // `offset` is in millimetres and is converted to feet. Both ends are raised by it, and
            // only the end point also gets the rise, so the pipe climbs from `xyzstart`.
            XYZ xyzStart = new XYZ(xyzstart.X, xyzstart.Y, xyzstart.Z + offset / 304.8);
            XYZ xyzEnd = new XYZ(xyzend.X, xyzend.Y, xyzend.Z + offset / 304.8 + height);
         
            // The pipe is created on the level that `GenLevel` gives for the active view.
            Pipe pipe = doc.CreatHYPipe(pst, pt, doc.ActiveView.GenLevel, xyzStart, xyzEnd, diameter);

            // Regenerating makes the new pipe's geometry and connectors current before the caller
            // uses them.
            doc.Regenerate();
            return pipe;

        }

        /// <summary>
        /// 对齐管道都通过
        /// </summary>
        /// <param name="minLength">风管的单位为毫米</param>
        /// <param name="line"></param>
        /// <param name="offset">单位为米</param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> getAlignmentPoint(double minLength, double witdh, Line line, double offset)
        {
            List<XYZ> list = new List<XYZ>();
            double length = line.GetHYEndPoint(0).DistanceTo(line.GetHYEndPoint(1)); //线的总长度
            // Lines shorter than `minLength` (mm) return an empty list.
            if (length >= minLength / 304.8)
            {
            // The line is split into the fewest equal spans no longer than `witdh` mm, and only
            // interior points are produced. Example: 10 ft with a 1000 mm width gives ceil(10 /
            // 3.28) = 4 spans of 2.5 ft and points at 2.5, 5 and 7.5 ft.
            int number = (int)Math.Ceiling(length / (witdh / 304.8));  //代表有多少个
            double spanDistance = length / number;
            HYCreatePipeHelper helper = new HYCreatePipeHelper();
            for (int i = 0; i < number - 1; i++)
            {
                XYZ xyzPoint = GetLineXYZList(line.GetHYEndPoint(0), (i + 1) * spanDistance, line);
                // Each interior point is shifted by `offset` through
                // `HYCreatePipeHelper.getNewParallelPipeXYZ`, so the list follows a line parallel
                // to `line`.
                XYZ xyzPoint2 = helper.getNewParallelPipeXYZ(xyzPoint, line, offset);
                list.Add(xyzPoint2);
            }
            }
            return list;
        }

        /// <summary>
        /// 根据传入的line和距离点distance 获取其直线上点
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="distance"></param>
        /// <param name="line"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public  XYZ GetLineXYZList(XYZ globalPoint, double distance, Line line)
        {
            XYZ resul = null;
            XYZ xyz1 = null;
            XYZ xyz2 = null;
            // Two candidates lie `distance` from `globalPoint`: toward end 0 first, then toward
            // end 1.
            xyz1 = ((line.GetHYEndPoint(0) - line.GetHYEndPoint(1)).Normalize() * distance) + globalPoint;

            xyz2 = (-(line.GetHYEndPoint(0) - line.GetHYEndPoint(1)).Normalize() * distance) + globalPoint;
            ObmeMex h = new ObmeMex(line);
            // The first candidate that `ObmeMex.IsPointOnLine` accepts is returned. If it accepts
            // neither, the result is null, and callers such as `getAlignmentPoint` pass that on
            // unchecked.
            if (h.IsPointOnLine(xyz1))
            {
                resul = xyz1;

            }
            else if (h.IsPointOnLine(xyz2))
            {
                resul = xyz2;

            }

            return resul;
        }


        /// <summary>
        /// 获取两个点之间的方向
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
           [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ getNewXYZDeriction(XYZ xyz1, XYZ xyz2)
        {
            XYZ xyz = null;
            // Both branches start from the midpoint of the two points and shift it by 200 units
            // along X or Y. The result is a point beside the segment, not a unit direction.
            if (Math.Abs(xyz1.X - xyz2.X) < 0.0000001)
            {
                // When the two X values match, the segment runs along Y and the shift is in X. Its
                // sign follows which point has the larger Y. Example: (0,0,0) and (0,10,0) give
                // (-200,5,0).
                if (xyz1.Y > xyz2.Y)
                {
                    xyz = new XYZ((xyz1.X + xyz2.X) / 2 + 200, (xyz1.Y + xyz2.Y) / 2, (xyz1.Z + xyz2.Z) / 2);
                }
                else
                {
                    xyz = new XYZ((xyz1.X + xyz2.X) / 2 - 200, (xyz1.Y + xyz2.Y) / 2, (xyz1.Z + xyz2.Z) / 2);
                }
            }
            else
            {

                // In every other case the shift is in Y, and its sign follows which point has the
                // larger X. Z stays at the midpoint height.
                if (xyz1.X > xyz2.X)
                {
                    xyz = new XYZ((xyz1.X + xyz2.X) / 2, (xyz1.Y + xyz2.Y) / 2 - 200, (xyz1.Z + xyz2.Z) / 2);
                }
                else
                {
                    xyz = new XYZ((xyz1.X + xyz2.X) / 2, (xyz1.Y + xyz2.Y) / 2 + 200, (xyz1.Z + xyz2.Z) / 2);
                }
            }
            return xyz;
        }

    }
}
