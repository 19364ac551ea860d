/*
 * Snaps, offsets and groups Revit lines that meet end to end. Most public methods wrap each
 * ILineGeter in a CurveGeterBean through FunHandleInput, let CurveGroupManger work on the curves,
 * and map the results back through the bean-to-geter dictionary. OffsetLinesWithLink offsets each
 * line and then calls ProjectGroupLine. ProjectGroupLine pairs each line with the nearest
 * parallel, overlapping base line and moves shared endpoints onto the base lines of the lines
 * meeting there, so joints stay connected. Several methods replace the UseLine of the geters they
 * are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalreNor.Math;
using VelbeNex.CurveUtility.CurveGroupSuite;
using VelbeNex.RevitObjectCompareUtility;
using VelbeNex.XYZUtility;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using LineProviders;
namespace VelbeNex.CurveUtility.LineGroupSuite
{ public static class LineGroupManger
    { [MethodImpl(MethodImplOptions.NoInlining)]
public static List<Line> OffsetLinesWithLink(List<Line> lstInptLines, double offsetValue, uint inputUsePrecision = 4,bool ifRemoveReturnNull=false)
{
List<Line> lstRes = new List<Line>();

            // Null lines are dropped here, so the result can be shorter than the input even when
            // ifRemoveReturnNull is false.
            IEnumerable<Line> geterInputs = lstInptLines.Where(p => null != p);
  List<ILineGeter> copiedLines=new List<ILineGeter>();
  geterInputs.ForEach(p=>copiedLines.Add(new OffsetLineProvider(){ UseLine= p}));

 List<Line> copiedOffsetLine = new List<Line>();
// Each offset line becomes a base line for projection, while copiedLines keeps the original lines
// so their shared endpoints can still be grouped.
copiedLines.ForEach(p=>copiedOffsetLine.Add( (p as OffsetLineProvider).OffsetLine(offsetValue)));

// With no distance limit, each line pairs with the nearest parallel overlapping offset line; the
// sign of offsetValue picks which side of the original line, left for zero or more, that offset
// line must lie on.
ProjectGroupLine(ref copiedLines,inputUsePrecision, copiedOffsetLine, double.MaxValue, null, MathUtility.Greaterthan_Or_Equal(offsetValue, 0));

             // ProjectGroupLine leaves UseLine null where the moved endpoints can't form a line;
             // this flag drops those entries instead of returning nulls.
             if(ifRemoveReturnNull) { lstRes = copiedLines.Where(p => null != p.UseLine).Select(p => p.UseLine).ToList(); }
            else
{ lstRes = copiedLines.Select(p => p.UseLine).ToList(); }

return lstRes;
}
        /// <summary>
        /// Moves free line ends to meet other free-ended lines. Each pair of unconnected ends is
        /// tested, and when their lines intersect, the matching end of each line is moved to the
        /// first intersection point through FunAjustOneLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AdjustToLinkedLine(ref List<ILineGeter> lstInputLineGeter, uint inputUsePrecision)
{ Dictionary<XYZ, ILineGeter> dicNonLinkEnd = CalculateNoneLinkEnd(lstInputLineGeter, inputUsePrecision);
  IntersectionResultArray res;
  XYZEqualityComparer comparer = new XYZEqualityComparer();
  comparer.SetPrecision(inputUsePrecision);
  // Keyed by the original free end, holding where that end now lies, so a later pair uses the
  // moved position when deciding which end of the line to move.
  Dictionary<XYZ, XYZ> dicMovedEnd = new Dictionary<XYZ, XYZ>();

  for(int i=0;i<dicNonLinkEnd.Count;i++)
{var first = dicNonLinkEnd.ElementAt(i);
  XYZ firstKey = first.Key;
    for(int j=i+1;j<dicNonLinkEnd.Count;j++)
{  var second=dicNonLinkEnd.ElementAt(j);
   XYZ secondKey = second.Key;
   if(dicMovedEnd.TryGetValue(firstKey, out XYZ firstEnd)) { first = new KeyValuePair<XYZ, ILineGeter>(firstEnd, first.Value); }
   if(dicMovedEnd.TryGetValue(secondKey, out XYZ secondEnd)) { second = new KeyValuePair<XYZ, ILineGeter>(secondEnd, second.Value); }


 if(SetComparisonResult.Overlap ==first.Value.UseLine.Intersect(second.Value.UseLine,out res))
{ XYZ oInterSectionPoint=res[0].XYZPoint;
  Line firstAdjusted=FunAjustOneLine(comparer,ref first,oInterSectionPoint);
  // FunAjustOneLine returns the same Line object when nothing moved, so reference equality tells
  // whether a new end position must be recorded.
  if(!ReferenceEquals(firstAdjusted, first.Value.UseLine)) { dicMovedEnd[firstKey]=oInterSectionPoint; }
  first.Value.UseLine=firstAdjusted;
    Line secondAdjusted=FunAjustOneLine(comparer,ref second,oInterSectionPoint);
    if(!ReferenceEquals(secondAdjusted, second.Value.UseLine)) { dicMovedEnd[secondKey]=oInterSectionPoint; }
    second.Value.UseLine=secondAdjusted;
 }
}
}

}


        /// <summary>
        /// Moves line endpoints onto base lines while keeping shared ends together. Both inputs are
        /// deduplicated, and the ref list is replaced by the deduplicated one. Each geter is paired
        /// with a base line, endpoints are grouped at inputUsePrecision, and every UseLine is
        /// rebuilt from the projected group points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ProjectGroupLine(ref List<ILineGeter> lstInputLineGeter,uint inputUsePrecision,List<Line> lstInputBaseLine,double usePairDistance,double? directionTolerance=null, bool? ifLimitProjectDirection=null)
{

        List<Line> baseLines = lstInputBaseLine.Distinct().ToList();
 lstInputLineGeter = lstInputLineGeter.Distinct().ToList();

            Dictionary<Line, Line> projectDic = null;

            Dictionary<ILineGeter, Line> projectInputToBase=LineGroupManger.FunPairLinesToBase(baseLines, lstInputLineGeter,usePairDistance, out projectDic, directionTolerance, ifLimitProjectDirection);
      Dictionary<XYZ, List<ILineGeter>> group= LineGroupManger.GroupLines(lstInputLineGeter, inputUsePrecision);

     XYZEqualityComparer comparer=new XYZEqualityComparer();
                comparer.SetPrecision(inputUsePrecision);
     // The precision comparer lets an endpoint read from a line find its group key even when the
     // coordinates differ slightly.
     Dictionary<XYZ, XYZ> dicGroupKeyProject = 
         new Dictionary<XYZ,XYZ>(comparer);
     Line pointTemplate = null;

            #region GetEvaluateResult

     foreach(var groupKV in group)
{ if (false == dicGroupKeyProject.ContainsKey(groupKV.Key))
      {
          dicGroupKeyProject.Add(groupKV.Key, null);
      }
 // Each group point starts mapped to itself; ends of unpaired lines keep this position unless a
 // paired line shares them.
 dicGroupKeyProject[groupKV.Key]=groupKV.Key;

}

     foreach (KeyValuePair<ILineGeter, Line> kv in projectInputToBase)
     {
         ILineGeter geter = kv.Key;
         Line baseLine = kv.Value;
         Line baseLineProject = projectDic[baseLine];


         // A shared end is projected once for each paired line that touches it, each time starting
         // from the previous result. Example: a corner at (0,0) joining a line along X paired with
         // y=1 and a line along Y paired with x=1 goes to (0,1), then to (1,1), where the two base
         // lines meet.
         for (int i = 0; i <= 1; i++)
         {
             XYZ groupKey = geter.UseLine.GetEndPoint(i);
             XYZ baseTemplate = dicGroupKeyProject[groupKey];
             baseTemplate = baseLineProject.Project(baseTemplate).XYZPoint;
             dicGroupKeyProject[groupKey] = baseTemplate;
         }

     }
#endregion
     #region Evaluate
     foreach (var geter in lstInputLineGeter)
     {
         // A missing key, or two points too close for Line.CreateBound, lands in the catch and
         // leaves this geter with a null UseLine.
         try { XYZ point1 = dicGroupKeyProject[geter.UseLine.GetEndPoint(0)];
         XYZ point2 = dicGroupKeyProject[geter.UseLine.GetEndPoint(1)];
         pointTemplate = Line.CreateBound(point1, point2);

         }
         catch(Exception)
         { pointTemplate = null; }
         geter.UseLine=pointTemplate;
     }
    #endregion

}
        /// <summary>
        /// Asks CurveGroupManger whether the wrapped lines form a polygon at the given precision.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfInputIsLinePolygon(List<ILineGeter> lstInputLineGeter, uint inputUsePrecision)
{ Dictionary<ICurveGeter, ILineGeter> dic;
 return CurveGroupManger.IfInputIsCurvePolygon(FunHandleInput(lstInputLineGeter, out dic), inputUsePrecision);
}
        /// <summary>
        /// Asks CurveGroupManger whether the wrapped lines link into a chain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IfInputIsLinkLine(List<ILineGeter> lstInputLineGeter, uint inputUsePrecision)
{Dictionary<ICurveGeter, ILineGeter> dic;
 return CurveGroupManger.IfInputIsLinkCurve(FunHandleInput(lstInputLineGeter, out dic), inputUsePrecision);
}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryOrderLineByLink(List<ILineGeter> lstInputLineGeter,uint inputUsePrecision, out List<KeyValuePair<ILineGeter, bool>> lstOrederValue)
{Dictionary<ICurveGeter, ILineGeter> dic;
 List<KeyValuePair<ICurveGeter, bool>> res=null;
 var bL= CurveGroupManger.TryOrderCurveByLink(FunHandleInput(lstInputLineGeter, out dic), inputUsePrecision, out res);

 if(bL)
{ lstOrederValue=res.Select(p=>new KeyValuePair<ILineGeter,bool>(dic[p.Key],p.Value)).ToList();
  return bL;
 }
 lstOrederValue=null;
 return bL;
}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<XYZ, ILineGeter> CalculateNoneLinkEnd(List<ILineGeter> lstInputLineGeter, uint inputUsePrecision)
{
Dictionary<ICurveGeter, ILineGeter> dic;
 var oCurveRes = CurveGroupManger.CalculateNoneLinkEnd(FunHandleInput(lstInputLineGeter, out dic), inputUsePrecision);
// Each unconnected end point maps to the geter whose line owns it.
return oCurveRes.ToDictionary(p => p.Key, p => dic[p.Value]);

}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<XYZ,List<ILineGeter>> GroupLines(List<ILineGeter> inputLines, uint inputUsePrecision)
{
Dictionary<ICurveGeter,ILineGeter> dic;
 Dictionary<XYZ,List<ICurveGeter>> oCurveGroup=CurveGroupManger.GroupCurves(FunHandleInput(inputLines, out dic), inputUsePrecision);

 // The returned dictionary has no tolerance comparer, unlike the one ProjectGroupLine builds for
 // lookups.
 Dictionary<XYZ, List<ILineGeter>> oLineResult = new Dictionary<XYZ, List<ILineGeter>>() ;
 foreach(var kvGroup in oCurveGroup)
{ List<ILineGeter> oLines = new List<ILineGeter>();
  oLineResult.Add(kvGroup.Key, oLines);
  foreach(var curveGeter in kvGroup.Value)
{ oLines.Add(dic[curveGeter]);
 
}
}

 return oLineResult;
}
        /// <summary>
        /// Snaps ends that coincide within inputUsePrecision to one shared point and returns new
        /// lines without changing the geters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Line> GroupLinesAndLink(List<ILineGeter> inputLines, uint inputUsePrecision)
{XYZEqualityComparer comparer=new XYZEqualityComparer();
         comparer.SetPrecision(inputUsePrecision);
            // The first endpoint inserted for a cluster of nearby points becomes its key, and
            // every line ending near it is snapped to that exact point.
            Dictionary<XYZ, List<ILineGeter>> outputDic = new Dictionary<XYZ, List<ILineGeter>>(comparer);
 
 Line oLine;
foreach(ILineGeter input in inputLines)
{ oLine = input.UseLine;
                SetDicKeyList(outputDic, oLine, input, 0);
                SetDicKeyList(outputDic, oLine, input, 1);


}

Dictionary<ILineGeter, List<XYZ>> oSetPoint = new Dictionary<ILineGeter, List<XYZ>>();



 foreach(var kvBase in outputDic)
{ foreach(ILineGeter geter in kvBase.Value)
{ if(false==oSetPoint.ContainsKey(geter))
   { oSetPoint.Add(geter, new List<XYZ>() { null, null });
   }
  Line oCurrLine=geter.UseLine;
 int iCurIndex=0;
  // The key goes into the slot of the nearer end, so each line has one slot per end; on a tie,
  // slot 0 is used.
  if(MathUtility.LessThan(kvBase.Key.DistanceTo(oCurrLine.GetEndPoint(1)),
        kvBase.Key.DistanceTo(oCurrLine.GetEndPoint(0))))
{ iCurIndex=1;
 }
  oSetPoint[geter][iCurIndex] = kvBase.Key;
}}

 List<Line> oRes = new List<Line>();

 foreach(var kvGeter in oSetPoint)
{ Line oLineRes=kvGeter.Key.UseLine;
  foreach(var oPoint in kvGeter.Value)
{ if(null !=oPoint)
{ oLineRes=CurveUtilityMethod.AdjustLineToNearPoint(oLineRes,oPoint);
}
}
  oRes.Add(oLineRes);
}
 return oRes;
}
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetDicKeyList(Dictionary<XYZ, List<ILineGeter>> outputResult, Line input, ILineGeter inputGeter, int endIndex)
{ if(false==outputResult.ContainsKey(input.GetEndPoint(endIndex)))
   { outputResult.Add(input.GetEndPoint(endIndex), new List<ILineGeter>());
   }
   outputResult[input.GetEndPoint(endIndex)].Add(inputGeter);
}
        /// <summary>
        /// Groups lines first by direction, then by distance. The direction key is the comparer's
        /// hash of the component-wise absolute direction, so a line and its reverse fall together.
        /// Each direction group is then split by FunGetGroupSet using the absolute value of
        /// distanceEps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<List<ILineGeter>> GroupLines(List<ILineGeter> inputLines, uint directionPrecision, double distanceEps)
{List<List<ILineGeter>> outputGroup = new List<List<ILineGeter>>();

           XYZEqualityComparer comparer=new XYZEqualityComparer();
        comparer.SetPrecision(directionPrecision);
  foreach(var kvGroup in inputLines.GroupBy(p=>comparer.GetHashCode(XYZUtilityMethod.Abs(p.UseLine.Direction))))
{ outputGroup.AddRange(FunGetGroupSet(kvGroup.ToList(), Math.Abs(distanceEps)));
}



 return outputGroup;
}


#region Function/Method
        /// <summary>
        /// Moves the end matched by the key to comparePoint. When the key is the start, the start
        /// is replaced, unless comparePoint hashes equal to the end point, which would leave no
        /// length; the end case mirrors this. If Line.CreateBound throws, the line comes back
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Line FunAjustOneLine(XYZEqualityComparer comparer, ref KeyValuePair<XYZ, ILineGeter> keyValue, XYZ comparePoint)
{
 try {
if(CurveGroupManger.IfInputPointIsStartPoint(comparer,keyValue.Key,keyValue.Value.UseLine))
{ if(comparer.GetHashCode(comparePoint)==comparer.GetHashCode(keyValue.Value.UseLine.GetEndPoint(1)))
{ return keyValue.Value.UseLine;
}
else
{ return Line.CreateBound(comparePoint,keyValue.Value.UseLine.GetEndPoint(1));
}

}
        else
{ if(comparer.GetHashCode(comparePoint)==comparer.GetHashCode(keyValue.Value.UseLine.GetEndPoint(0)))
{ return keyValue.Value.UseLine;
}
else
{ return Line.CreateBound(keyValue.Value.UseLine.GetEndPoint(0),comparePoint);
}

}

        }
        catch(Exception)
{ return keyValue.Value.UseLine;}}
        /// <summary>
        /// Clusters greedily on a copy, so the caller's list is untouched. Each remaining line
        /// seeds a group, and each later line within distanceEps on average joins it and is
        /// removed. Example with parallel lines at offsets 0, 0.5 and 5 and eps 1: 0.5 joins the
        /// first group, while 5 averages 4.75 and seeds a second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<List<ILineGeter>> FunGetGroupSet(List<ILineGeter> inputLines,double distanceEps)
{List<List<ILineGeter>> outputRes = new List<List<ILineGeter>>();
List<ILineGeter> input=new List<ILineGeter>();
 input.AddRange(inputLines);
 
List<ILineGeter> templateGroup=new List<ILineGeter>();

for(int i=0;i<input.Count;i++)
{  templateGroup=new List<ILineGeter>();
                templateGroup.Add(input[i]);

 for(int j=i+1;j<input.Count;j++)
{  
if(true==MathUtility.Lessthan_Or_Equal( FunGetAverageDistanceFromLineToLines(input[j],templateGroup), distanceEps))

{ templateGroup.Add(input[j]);
       // Stepping j back is needed because the removal shifts the next line into index j.
       input.RemoveAt(j);
 j--;
}
}

 outputRes.Add(templateGroup);
}


 return outputRes;
}
        /// <summary>
        /// Averages the distances from the test line's midpoint to unbounded copies of the group's
        /// lines, so position along the lines doesn't matter; an empty group gives double.MaxValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double FunGetAverageDistanceFromLineToLines(ILineGeter testLine,List<ILineGeter> lstInputLines)
{
 List<Line> lstMultiLine=new List<Line>();
 foreach(ILineGeter geter in lstInputLines)
{ var cloned= geter.UseLine.Clone() as Line;
  lstMultiLine.Add(cloned);
}
 foreach(var line in lstMultiLine)
{ line.MakeUnbound();
}
 XYZ evaluate=testLine.UseLine.Evaluate(0.5,true);
 List<double> lstDistance=new List<double>();
 foreach(Line multiLine in lstMultiLine)
{ lstDistance.Add(multiLine.Project(evaluate).Distance);
           
}
double oReturn=double.MaxValue;

 if(lstDistance.Count>0)
{ oReturn=lstDistance.Average();
   
}


 return oReturn;}
        /// <summary>
        /// For each geter, finds the closest base line that passes IfInputLineCanProject, keeping
        /// the first one on a tie, and pairs the two only within usePairDistance. baseProject maps
        /// each base line to its unbounded clone, stored after its first successful check and
        /// reused afterwards; until then the entry is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Dictionary<ILineGeter,Line> FunPairLinesToBase(List<Line> inputBaseLines, List<ILineGeter> projectLines,double usePairDistance, out Dictionary<Line,Line> baseProject,double? directionTolerance=null, bool? ifLimitProjectDirection=null)
{

  Dictionary<ILineGeter, Line> projectGeterToLine = new Dictionary<ILineGeter, Line>();
 baseProject=new Dictionary<Line,Line>();
 foreach(Line line in inputBaseLines)
{  baseProject.Add(line,null);
}

 foreach(ILineGeter geter in projectLines)
{ int minIndex = -1;
  double minDistance=double.MaxValue;
  for(int i=0;i<inputBaseLines.Count;i++)
{ Line baseLine=inputBaseLines[i];
  Line oUsedOutput=baseProject[baseLine];

if(LineGroupManger.IfInputLineCanProject(geter.UseLine,baseLine,ref oUsedOutput,out double distance,directionTolerance,ifLimitProjectDirection) == true)
  {
     baseProject[baseLine] = oUsedOutput;

if(true==MathUtility.LessThan(distance,minDistance))
{  minDistance=distance;
 minIndex=i;
}
}

}

  if(-1!=minIndex&&true==MathUtility.Lessthan_Or_Equal(minDistance,usePairDistance))
{  projectGeterToLine.Add(geter,inputBaseLines[minIndex]);
}
}

 return projectGeterToLine;
}
        /// <summary>
        /// Each call creates new beans holding the line each geter has at that moment, so the
        /// dictionary never receives a duplicate key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<ICurveGeter> FunHandleInput(List<ILineGeter> inputLineGeter, out Dictionary<ICurveGeter, ILineGeter> output)
{
output = new Dictionary<ICurveGeter, ILineGeter>();
 List<ICurveGeter> curveRes = new List<ICurveGeter>();

 foreach(var geter in inputLineGeter)
{var curveBean=new CurveGeterBean(){ UseCurve=geter.UseLine};
 curveRes.Add(curveBean);

 output.Add(curveBean, geter);
}

 return curveRes;
}
        /// <summary>
        /// Accepts a pair only if the lines are parallel or reversed, overlap along the receiver,
        /// and, when ifLimitProjectDirection is set, have the receiver on the required side.
        /// distance is measured from the midpoint of toProject to the unbounded receiver.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IfInputLineCanProject(Line toProject, Line projectReceiver, ref Line oEvaluate, out double distance,double? directionTolerance=null, bool? ifLimitProjectDirection=null)
{distance=0;

 if(!directionTolerance.HasValue)
{ if(false==XYZUtilityMethod.Abs(toProject.Direction).IsAlmostEqualTo(XYZUtilityMethod.Abs(projectReceiver.Direction))) { return false;}
}
 else
{ if(false==XYZUtilityMethod.Abs(toProject.Direction).IsAlmostEqualTo(XYZUtilityMethod.Abs(projectReceiver.Direction),directionTolerance.Value)) { return false;}
}

 // The unbounded receiver is created once; the caller stores it, so later calls skip the clone.
 if(null==oEvaluate) { oEvaluate=projectReceiver.Clone() as Line;
   oEvaluate.MakeUnbound(); }

double[] evaluateValueReceiver = new double[2];
 double[] evaluateValueToProject=new double[2];


 // The endpoints of both lines become parameters on the unbounded receiver, giving two intervals
 // on one axis.
 for(int i=0;i<=1;i++)
{ evaluateValueReceiver[i] = oEvaluate.Project(toProject.GetEndPoint(i)).Parameter;
 evaluateValueToProject[i] = oEvaluate.Project(projectReceiver.GetEndPoint(i)).Parameter;
}

 // Disjoint intervals mean no overlap. Example: parameters 0..2 and 3..5 are rejected, while 0..2
 // and 1..5 pass.
 if(true==MathUtility.GreaterThan(evaluateValueReceiver.Min(),evaluateValueToProject.Max()) || true==MathUtility.GreaterThan(evaluateValueToProject.Min(),evaluateValueReceiver.Max()))
{ return false;}

XYZ oMidPoint=toProject.Evaluate(0.5, true);
 var oEvaluateResult=oEvaluate.Project(oMidPoint);
 XYZ oProjectPoint=oEvaluateResult.XYZPoint;

 if(ifLimitProjectDirection.HasValue)
{ XYZ normalize = (oProjectPoint - oMidPoint).Normalize();
var fD= toProject.Direction;
// Rotates the direction's plan part a quarter turn about Z to get the left-hand side in plan,
// level and of unit length.
var leftD=new XYZ(-(fD).Y, (fD).X, 0).Normalize();

  // With true, the unit vector from the midpoint to its projection must equal leftD; with false,
  // it must equal the opposite.
  if(ifLimitProjectDirection.Value == true && false==normalize.IsAlmostEqualTo( leftD))

{ return false;
}

   if(ifLimitProjectDirection.Value == false && false==normalize.IsAlmostEqualTo( (-leftD)))
{ return false;
}

 
}
   
distance=oProjectPoint.DistanceTo(oMidPoint);
 return true;
}
#endregion

    }
}
