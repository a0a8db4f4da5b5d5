using System.IO;
using Xunit;

namespace Game.Tests
{
    // A downloaded dance file is accepted only when its MD5 matches the one the server lists.
    public class DownloadCheckTests
    {
        [Fact]
        public void FileHashIsLowercaseHexOfItsContent()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Utils.GetMD5HashFromFile(path));
            File.WriteAllText(path, "abd");
            Assert.NotEqual("900150983cd24fb0d6963f7d28e17f72", MD5Utils.GetMD5HashFromFile(path));
        }
    }
}
