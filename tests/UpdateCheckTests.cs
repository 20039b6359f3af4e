/*
 * Checks UpdateCheck against update descriptions written to temp files. A version one above
 * AppInfos.AppVersionName is reported as newer, with its alert and website. One below is not
 * reported as newer, and a missing file makes the constructor throw.
 */
using System;
using System.IO;
using DrawingLib;
using updatecheck;
using Xunit;

namespace lorlarel.Tests
{
    public class UpdateCheckTests
    {
        private static string Description(int version)
        {
            // Each version number gets its own file, overwritten on each run, so the newer and
            // older descriptions don't clash.
            string path = Path.Combine(Path.GetTempPath(), "lorlarel_update_" + version + ".xml");
            File.WriteAllText(path, "<update><version>" + version + "</version><alert>New " + version + "</alert><website>http://www.updates.example/</website></update>");
            return path;
        }

        [Fact]
        public void TellsANewerVersionFromAnOlderOne()
        {
            // AppVersionName must parse as an integer for the versions one above and one below to
            // be built.
            int current = int.Parse(AppInfos.AppVersionName);

            var newer = new UpdateCheck(Description(current + 1));
            Assert.True(newer.NewerAvailable);
            Assert.Equal("New " + (current + 1), newer.Alert);
            Assert.Equal("http://www.updates.example/", newer.Website);

            Assert.False(new UpdateCheck(Description(current - 1)).NewerAvailable);
            Assert.ThrowsAny<Exception>(() => new UpdateCheck(Path.Combine(Path.GetTempPath(), "lorlarel_no_such_file.xml")));
        }
    }
}
