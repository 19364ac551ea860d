using System;
using System.IO;
using NorbeBex;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>Part 015 (NorbeBex): the stair standards, written to a standards file of their own and read back, and checks they rest on.</summary>
    public class NorbeBexTests
    {
        /// <summary>A standards file holding only a root, to which StairArchStd writes its standard.</summary>
        private static string NewStandardsFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "norbebex-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Root/>");
            return path;
        }

        [Fact]
        public void StairStandardIsWrittenOnceAndReadBack()
        {
            string path = NewStandardsFile();
            try
            {
                StairArchStd std = StairArchStd.GetInstance("S_STR_STANDARD", path);
                Assert.True(std.WriteFile("S_STR_STANDARD", path));
                Assert.False(std.WriteFile("S_STR_STANDARD", path));
                Assert.True(StairArchStd.GetInstance("S_STR_STANDARD", path).LoadFile("S_STR_STANDARD", path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ARampStandardsFileThatCannotBeReadFailsTheLoad()
        {
            // A missing file: the ramp standards were handed out without rows, and each check then threw.
            Assert.Throws<System.Xml.XmlException>(() => RampArchStd.GetInstance("0", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml")));
        }

        [Theory]
        [InlineData(3, true)]
        [InlineData(18, true)]
        [InlineData(2, false)]
        [InlineData(18.5, false)]
        public void ARunHasThreeToEighteenTreads(double treads, bool passes)
        {
            string path = NewStandardsFile();
            try
            {
                string message = "";
                Assert.Equal(passes, StairArchStd.GetInstance("S_STR_STANDARD", path).CheckStairsSingleRunTreadNum(treads, ref message));
                Assert.Equal(passes ? "" : "S_Msg_ErrestThanTHZS", message);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
