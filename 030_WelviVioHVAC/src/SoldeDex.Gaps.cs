using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// SoldeDex members its pieces call and none of them holds: the sprinkler branch fitting's hidden
    /// family and type name parts, duct sizes, the settings a new pipe takes from the piece it was made
    /// from, and turning a unit to face its pipe.
    /// </summary>
    public partial class SoldeDex
    {
        // Hidden name parts of the sprinkler branch fitting: each answers with its key as text.
        private const string ELSEPT = "ELSEPT";
        private const string BRANCH = "BRANCH";
        private const string DN = "DN";

        /// <summary>The duct's width, or its diameter when round (feet).</summary>
        private double GetDuctWidth(Duct duct)
        {
            return BradaDor.GetDuctWidthorDiameter(duct);
        }

        /// <summary>The duct's height, or its diameter when round (feet).</summary>
        private double GetDuctHeight(Duct duct)
        {
            return BradaDor.GetDuctHeightorDiameter(duct);
        }

        /// <summary>Gives the new pipe the pipe segment (schedule) of the pipe it was made from.</summary>
        private void SetScheduleTypeID(Pipe sourcePipe, Pipe newPipe, Document doc)
        {
            Parameter segment = newPipe.get_Parameter(BuiltInParameter.RBS_PIPE_SEGMENT_PARAM);
            Parameter source = sourcePipe.get_Parameter(BuiltInParameter.RBS_PIPE_SEGMENT_PARAM);
            if (segment != null && source != null && !segment.IsReadOnly)
            {
                segment.Set(source.AsElementId());
            }
        }

        /// <summary>Copies the writable parameters of the pipe it was made from onto the new pipe (strings only when shared).</summary>
        private void CopyPipeProperties(Pipe sourcePipe, Pipe newPipe, Document doc)
        {
            foreach (Parameter parameter in newPipe.Parameters)
            {
                Parameter source = sourcePipe.get_Parameter(parameter.Definition);
                if (parameter.IsReadOnly || source == null)
                {
                    continue;
                }
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        parameter.Set(source.AsDouble());
                        break;
                    case StorageType.ElementId:
                        parameter.Set(source.AsElementId());
                        break;
                    case StorageType.Integer:
                        parameter.Set(source.AsInteger());
                        break;
                    case StorageType.String:
                        if (parameter.IsShared)
                        {
                            parameter.Set(source.AsString());
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the unit about the vertical through its location point until it faces across to the first
        /// pipe, seen from above; returns it.
        /// </summary>
        private FamilyInstance RotatePackageHeatExchanger(FamilyInstance familyInstance, IList<Pipe> pipes)
        {
            XYZ origin = (familyInstance.Location as LocationPoint).Point;
            XYZ toPipe = new HYPiping<Pipe>(pipes[0]).GetXYVectorPointToPiping(origin);
            XYZ facing = new XYZ(familyInstance.FacingOrientation.X, familyInstance.FacingOrientation.Y, 0);
            if (toPipe != null && !facing.IsZeroLength())
            {
                double angle = facing.Normalize().AngleOnPlaneTo(toPipe, XYZ.BasisZ);
                if (Math.Abs(angle) > 0.0001)
                {
                    ElementTransformUtils.RotateElement(familyInstance.Document, familyInstance.Id, Line.CreateUnbound(origin, XYZ.BasisZ), angle);
                    familyInstance.Document.Regenerate();
                }
            }
            return familyInstance;
        }
    }

    /// <summary>
    /// How PipeConnectHSprinklersByRectangle joins the heads: LeftAndRight, heads on both sides of the
    /// branch, by tees (its connection mode 1).
    /// </summary>
    public enum ConnectionType
    {
        LeftAndRight = 1
    }
}
