/*
 * Represents a floor opening that takes all its behaviour from DbFamilyOpening; the equality and
 * hash overrides only forward to the base, so the two stay consistent.
 */
using System;
using Autodesk.Revit.DB;
using SeltaZo.Public;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using AlriNo.Public;
using SeltaZo.DataEnum;
using SeltaZo.OpeningProfile;
using SeltaZo.OpeningEX;
using Assist;

namespace SeltaZo.DbOpening
{
    /// <summary>
    /// 替换排水沟洞口
    /// </summary>
    public class DbDrainageDitchFloorOpening : DbFamilyOpening
    {
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
