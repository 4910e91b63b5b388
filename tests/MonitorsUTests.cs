using System.IO;
using snapUpdateGUI;
using Xunit;

namespace Tests
{
    public class MonitorsUTests
    {
        [Fact]
        public void MonitorsURunsWithValidTokenUntilGUINeedsUpdate()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string exe = Path.Combine(dir, "MonitorsU.exe");
            File.Copy(Path.Combine(Run.Bin, "MonitorsU.exe"), exe);
            File.Copy(Path.Combine(Run.Bin, "AuthKey"), Path.Combine(dir, "AuthKey"));
            try
            {
                Assert.True(Run.Start("mono", exe).WaitForExit(5000));
                Assert.True(Run.Start("mono", exe + " " + Helper.GetAuthData().Substring(1)).WaitForExit(5000));
                Assert.True(Run.Start("mono", exe + " " + Run.UnkeyedToken()).WaitForExit(5000));

                var monitor = Run.Start("mono", exe + " " + Helper.GetAuthData());
                Assert.False(monitor.WaitForExit(3000));
                File.WriteAllText(Path.Combine(dir, "GUINeedsUpdate"), "");
                Assert.True(monitor.WaitForExit(5000));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
