/*
 * Computes the plan intersection points of grid lines and labels each point with its two grid
 * names. FindGridIntersections first collects grids through GetAllGridInProject. It then tests
 * each unordered pair of grids with Curve.Intersect and appends one PointSort per intersecting
 * pair to the caller's list. isContainsEnglish decides which of the two names comes first.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GridIntersections
{
    internal class GridIntersectionFinder
    {
        /// <summary>
        /// 获取项目中所有轴网
        /// </summary>
        /// <param name="allDocument"></param>
        /// <param name="gridList"></param>
        /// <returns></returns>
        private static bool GetAllGridInProject(List<Document> allDocument, ref List<Grid> gridList)
        {
            try
            {
                FilteredElementCollector collector;
                foreach (Document doc in allDocument)
                {
                    collector = new FilteredElementCollector(doc);
                    foreach (Element element in collector.OfClass(typeof(Grid)).WhereElementIsNotElementType().ToElements())
                    {
                        Grid gridElem = element as Grid;
                        if (null == gridElem) continue;
                        gridList.Add(gridElem);
                    }

                    if (gridList.Count != 0)
                    {
                        break;
                    }
                }

                return true;
            }
            catch (Exception)
            {


            }

            return false;
        }

        /// <summary>
        /// 获取项目所有轴网交点
        /// </summary>
        /// <param name="allDocument"></param>
        /// <param name="sortedPointList"></param>
        /// <returns></returns>
        public static bool FindGridIntersections(List<Document> allDocument, ref List<BraleTec.Public.PointSort> sortedPointList)
        {
            List<Grid> gridList = new List<Grid>();
            // A collection failure returns false; finding no grids at all counts as success and
            // adds nothing.
            if (false == GetAllGridInProject(allDocument, ref gridList)) return false;

            if (0 == gridList.Count) { return true; }

            #region 获取轴网交点

            int nSize = gridList.Count;
            // Each pair with i<j is tested once, so n grids give n(n-1)/2 tests; for example, 4
            // grids give 6.
            for (int i = 0; i < nSize - 1; i++)
            {
                for (int j = i + 1; j < nSize; j++)
                {
                    // 同名轴网不比较
                    if (gridList[i].Name == gridList[j].Name) { continue; }

                    // 其他轴网，取得交点
                    Curve firstCurve = gridList[i].Curve;
                    Curve secondCurve = gridList[j].Curve;
                    IntersectionResultArray intersectResultArray = null;
                    // Only the Overlap result adds a point, and only the first entry of the result
                    // array is kept, even when the curves meet more than once.
                    SetComparisonResult result = firstCurve.Intersect(secondCurve, out intersectResultArray);
                    if (result == SetComparisonResult.Overlap)
                    {
                        // 获得交点
                        BraleTec.Public.PointSort gridPoint = new BraleTec.Public.PointSort();
                        XYZ tmpPoint = intersectResultArray[0].XYZPoint;
                        // Z is forced to 0 so every point lies in one plan, whatever the grid
                        // elevation.
                        gridPoint.m_pt = new XYZ(tmpPoint.X, tmpPoint.Y, 0);

                        #region 获取交点所在的轴网编号
                        // 含字母的轴号在前
                        if (true == isContainsEnglish(gridList[i].Name))
                        {
                            // Order trace: i named "1" with j named "A" gives ["A","1"], and i "A"
                            // with j "1" also gives ["A","1"]. Two numeric names, i "1" and j "2",
                            // give ["2","1"].
                            gridPoint.m_lstGridName.Add(gridList[i].Name);
                            gridPoint.m_lstGridName.Add(gridList[j].Name);
                        }
                        else
                        {
                            gridPoint.m_lstGridName.Add(gridList[j].Name);
                            gridPoint.m_lstGridName.Add(gridList[i].Name);
                        }
                        #endregion

                        #region 添加到队列
                        // Points are appended without sorting, and the caller's list is not
                        // cleared; m_dParam stays at its constructor value of 0.
                        sortedPointList.Add(gridPoint);
                        #endregion
                    }
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 判断字符是否是英文
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static bool isContainsEnglish(string str)
        {
            try
            {
                foreach (char ch in str)
                {
                    // Only ASCII A–Z and a–z count as letters. A null name throws inside the try,
                    // so the method returns false.
                    if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z'))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

    }
}
