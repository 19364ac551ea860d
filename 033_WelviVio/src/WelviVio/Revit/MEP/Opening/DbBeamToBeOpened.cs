using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using DataBase;
using DBService;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Planned opening in a beam for a pipe, duct or cable tray. It keeps only the shared opening data
    /// (the opening file's BeamOpening records hold no orientation or width).
    /// </summary>
    public class DbBeamToBeOpened : DbOpeningBase, IDbObject
    {
        public DbBeamToBeOpened(int projectId, XYZ basePt, int beamId, int pipeId, SectionParameter sp, BoxParameter bp, CutType cType, HostType hType, string level)
        {
            mGuid = System.Guid.NewGuid();
            mProjectId = projectId;
            mHostId = beamId;
            mPt = basePt;
            mParameter = sp;
            BoxParameter = bp;
            CutType = cType;
            HostType = hType;
            Level = level;
            Date = System.DateTime.Now;
            IsCurrentProject = true;
            mPipeId = pipeId;
        }

        public override void WirteToXML(string fileName)
        {
            XmlUtils.AddBeamOpening(fileName, this);
        }

        public override void UpdateToXML(string fileName)
        {
            XmlUtils.UpdateBeamOpeningToXML(fileName, this);
        }

        public static List<DbBeamToBeOpened> ReadFromXML(string fileName)
        {
            return XmlUtils.ReadBeamOpening(fileName);
        }

        public static DbBeamToBeOpened ReadFromXML(System.Guid id, string fileName)
        {
            return XmlUtils.ReadBeamOpening(id, fileName);
        }

        /// <summary>
        /// The project's beam openings: the opening table's rows read as for walls, those whose host is a beam.
        /// </summary>
        public static List<DbBeamToBeOpened> GetByProject(DbProject project)
        {
            List<DbWallToBeOpened> rows = DbWallToBeOpened.GetByProject(project);
            if (rows == null)
            {
                return null;
            }
            return rows.Where(o => o.HostType == HostType.eBeam).Select(o => new DbBeamToBeOpened(project.Id, o.Location, o.HostId, o.PipeId, o.SectionParameter, o.BoxParameter, o.CutType, o.HostType, o.Level)
            {
                Remark = o.Remark,
                mGuid = o.Guid,
                mDatabase = project.Database,
                Status = o.Status
            }).ToList();
        }
    }
}
