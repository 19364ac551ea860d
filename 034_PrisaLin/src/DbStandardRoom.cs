using System.IO;
using Autodesk.Revit.DB;
using LevelDatabase;

namespace PrisaLin
{
    /// <summary>
    /// A standard room of the level database (no part held it): its record and its family file
    /// (.rfa), which Open loads into Revit.
    /// </summary>
    public class DbStandardRoom
    {
        public LevelDatabase.DbObject DbObject { get; private set; }

        public FileInfo File { get; private set; }

        public DbStandardRoom(string name, string filePath)
        {
            DbObject = new LevelDatabase.DbObject(name, null);
            File = new FileInfo(filePath);
        }

        public DbStandardRoom(LevelDatabase.DbObject dbObject)
        {
            DbObject = dbObject;
        }

        public Document Open(Autodesk.Revit.ApplicationServices.Application application)
        {
            FileInfo file = File ?? DbObject.GetObjectFile("rfa");
            return application.OpenDocumentFile(file.FullName);
        }
    }
}
