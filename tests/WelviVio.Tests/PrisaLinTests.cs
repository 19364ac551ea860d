/*
 * Writes a server choice and then a local choice to a fresh temp file through ConfigUtils, and
 * checks that each reads back as the type written. A file that does not exist yet reads as null.
 */
using System.IO;
using WeldeRex;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>034 PrisaLin: the standard-room library's saved choice of database, which its main screen reads at start.</summary>
    public class PrisaLinTests
    {
        [Fact]
        public void TheStandardRoomDatabaseChoiceIsReadBackAsSaved()
        {
            // A new GUID per run makes sure the file does not exist before the first read.
            string file = Path.Combine(Path.GetTempPath(), "prisalin-" + System.Guid.NewGuid() + ".config");
            Assert.Null(ConfigUtils.ReadStandardRoomXmlFile(file));
            ConfigUtils.WriteStandardRoomXmlFile(file, new ServerDbData("db.example", "reader", "secret"));
            var server = Assert.IsType<ServerDbData>(ConfigUtils.ReadStandardRoomXmlFile(file));
            Assert.Equal("reader", server.ConnectData.UserName);
            ConfigUtils.WriteStandardRoomXmlFile(file, new LocalDbData(""));
            Assert.IsType<LocalDbData>(ConfigUtils.ReadStandardRoomXmlFile(file));
            File.Delete(file);
        }
    }
}
