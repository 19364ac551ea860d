/*
 * Helpers for opening data in a Revit model. GetLevelElevations lists level heights.
 * TryConvertCircleToRect turns a circular wall opening around a pipe or round duct into a square
 * rectangular wall opening. It is driven by string settings in a dictionary and copies the profile
 * placement and record fields from the source opening.
 */
using System;
using System.Collections.Generic;
using Assist;
using Autodesk.Revit.DB;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;
using SeltaZo.OpeningProfile;


namespace OpeningUtilities
{
    internal class OpeningHelper
    {
        /// <summary>
        /// 获取项目所有标高
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<double> GetLevelElevations(Document doc)
        {
            List<double> lst = new List<double>();

            FilteredElementCollector fec = new FilteredElementCollector(doc);
            // Only level instances are collected, and the null check in the loop skips anything
            // that is not a Level.
            fec.OfCategory(BuiltInCategory.OST_Levels).WhereElementIsNotElementType();
            foreach (Element e in fec)
            {
                Level level = e as Level;
                if (null != level)
                {
                    lst.Add(level.Elevation);
                }
            }

            // Elevations are sorted ascending in Revit internal length units; equal elevations
            // stay as separate entries.
            lst.Sort();
            return lst;
        }

        /// <summary>
        /// 圆形洞口转为矩形
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="dbOpeningBase"></param>
        /// <param name="dbWallOpening"></param>
        /// <returns></returns>
        public static bool TryConvertCircleToRect(DbOpeningBase dbOpeningBase, Dictionary<string, string> parameters, ref DbOpeningBase dbWallOpening)
        {
            int iOperation = 0;
            // The dictionary indexer throws KeyNotFoundException when a key is missing, so all
            // three keys used here must be present. A value of "1" proceeds, "2" returns false,
            // and a non-integer value skips this check and proceeds.
            if (int.TryParse(parameters["转变类型"], out iOperation))
            {
                if (1 != iOperation)
                {
                    return false;
                }
            }

            // Only wall openings around a pipe or round duct are converted.
            if ((dbOpeningBase.m_eHostObject != EHostObject.eArchWall && dbOpeningBase.m_eHostObject != EHostObject.eStruWall) ||
                (dbOpeningBase.m_eCutObject != ECutObject.eWaterPipe &&
                 dbOpeningBase.m_eCutObject != ECutObject.eRoundDuct &&
                 dbOpeningBase.m_eCutObject != ECutObject.eHvPipe))
            {
                // Returning here leaves dbWallOpening unchanged.
                return false;
            }

            OpeningProfileBase profileBase = dbOpeningBase.m_profile;
            OpeningProfileBase profileBaseBass = null;

            OpeningProfileCircle circle = dbOpeningBase.m_profile as OpeningProfileCircle;
            // A non-circular profile also returns false before dbWallOpening is replaced. From the
            // next line on, the method always returns true.
            if (circle == null) {return  false;}
            dbWallOpening = new DbRectWallOpening();
            profileBaseBass = new OpeningProfileRect();
            OpeningProfileRect rect = profileBaseBass as OpeningProfileRect;
            if (rect != null)
            {
                // The side of the square equals the circle diameter; for example, a diameter of
                // 100 gives a 100 by 100 cut.
                rect.m_cutHeight = rect.m_cutWidth = circle.m_dCutDiameter;
            }

            dbWallOpening.m_profile = profileBaseBass;
            // Extension and tolerance are read as whole millimetres and converted by
            // AssistFunc.mmToFeet. A value such as "12.5" fails int.TryParse and leaves the
            // rectangle's default.
            if (int.TryParse(parameters["两侧延伸"], out iOperation))
            {
                rect.m_dTwoSideExtendDist = AssistFunc.mmToFeet(iOperation);
            }

            if (int.TryParse(parameters["公差"], out iOperation))
            {
                rect.m_dTolerance = AssistFunc.mmToFeet(iOperation);
            }

            // Directions, penetration thickness and positions come from the source profile, so the
            // new opening sits in the same place.
            profileBaseBass.m_directionCutObj = profileBase.m_directionCutObj;
            profileBaseBass.m_directionProfile = profileBase.m_directionProfile;
            profileBaseBass.m_dPenetrationThickness = profileBase.m_dPenetrationThickness;
            profileBaseBass.m_position = profileBase.m_position;
            profileBaseBass.m_HitPosition = profileBase.m_HitPosition;


            dbWallOpening.m_dHostWidth = dbOpeningBase.m_dHostWidth;
            dbWallOpening.m_eCutObject = dbOpeningBase.m_eCutObject;
            dbWallOpening.m_eHostObject = dbOpeningBase.m_eHostObject;
            dbWallOpening.m_strSpecialty = dbOpeningBase.m_strSpecialty;
            dbWallOpening.m_strAxisX = dbOpeningBase.m_strAxisX;
            dbWallOpening.m_strAxisY = dbOpeningBase.m_strAxisY;
            dbWallOpening.m_strCreateOpeningDate = dbOpeningBase.m_strCreateOpeningDate;
            dbWallOpening.m_strCutUniqueId = dbOpeningBase.m_strCutUniqueId;
            dbWallOpening.m_strCutElementId = dbOpeningBase.m_strCutElementId;
            dbWallOpening.m_strDesignDate = dbOpeningBase.m_strDesignDate;
            dbWallOpening.m_strDesignUser = dbOpeningBase.m_strDesignUser;
            dbWallOpening.m_strFloorPlan = dbOpeningBase.m_strFloorPlan;
            // The guid is not copied from the source; the new record gets the string of
            // Guid.Empty.
            dbWallOpening.m_strGuid = Guid.Empty.ToString();
            dbWallOpening.m_strHostUniqueId = dbOpeningBase.m_strHostUniqueId;
            dbWallOpening.m_strRemark = dbOpeningBase.m_strRemark;

            return true;

        }
    }
}
