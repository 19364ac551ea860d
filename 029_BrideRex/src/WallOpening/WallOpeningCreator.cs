/*
 * Places text labels beside a family instance in a plan view inside one transaction. CreateOpening
 * sets the document and wraps PlaceOpening. PlaceOpening finds the instance point, mapped into
 * host coordinates for linked elements, reads two texts through ReadLabelTexts, and passes them
 * with an offset point to DrawOpeningLabels.
 */
using System;
using System.Runtime.CompilerServices;
using WelviVio.LIB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Windows.Forms;
using BrideRex;
using ResourceStrings;
using ElementModels;
using OpeningAnnotation;
namespace WallOpening
{
    internal class WallOpeningCreator : Annotation.OpeningAnnotator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateOpening(HostElementLink detail, ViewPlan viewPlan, Dictionary<XYZ, DataWall> range, Dictionary<XYZ, List<Curve>> levelCurve, Document doc, int type)
        {
            // Set before the transaction is created, because the transaction is opened on
            // RevitDocument.
            RevitDocument = doc;
            Transaction transaction = new Transaction(RevitDocument, "名称标注");
            try
            {
                transaction.Start();
                PlaceOpening(detail, viewPlan, type);
                transaction.Commit();
            }
            catch (Exception)
            {
                // Any exception undoes the changes and is then swallowed, so the caller gets no
                // signal that placement failed.
                transaction.RollBack();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool PlaceOpening(HostElementLink detail, ViewPlan plan, int iFrom5To3d)
        {
            XYZ xYZ = null;
            FamilyInstance familyInstance = detail.HostElement as FamilyInstance;
            LocationPoint locationPoint = familyInstance.Location as LocationPoint;
            if (detail.LinkInstance != null)
            {
                // A linked element's point is in the link's own coordinates; the link transform
                // moves it into the host model's coordinates.
                xYZ = detail.LinkInstance.GetTransform().OfPoint(locationPoint.Point);
            }
            else
            {
                xYZ = locationPoint.Point;
            }
            string str = null;
            string str2 = null;
            ReadLabelTexts(familyInstance, iFrom5To3d, out str, out str2);
            XYZ xYZ2 = xYZ;
            // The second point lies 800 mm toward +X and 400 mm toward -Y of the first, at the
            // same Z, with both offsets passed through mmToFeet.
            XYZ xYZ3 = new XYZ(xYZ2.X + NumbericTools.mmToFeet(800.0), xYZ2.Y - NumbericTools.mmToFeet(400.0), xYZ2.Z);
            DrawOpeningLabels(xYZ2, xYZ3, str2, str, plan);
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadLabelTexts(FamilyInstance doorWindow, int iFrom5To3d, out string mark, out string cs)
        {
            string str = null;
            string str2 = null;
            if (FindParameter(doorWindow, ResourceStrings.StringLookup.GetString(1268)) is Parameter parameter)
            {
                str = parameter.AsString();
            }
            if (FindParameter(doorWindow, ResourceStrings.StringLookup.GetString(1280)) is Parameter parameter2)
            {
                str2 = parameter2.AsString();
            }
            string value = doorWindow.Symbol.Family.Name;
            // If the second parameter is missing, str2 stays null, and C# string concatenation
            // then yields just the family name.
            cs = value + str2;
            mark = str;
        }
    }
}
