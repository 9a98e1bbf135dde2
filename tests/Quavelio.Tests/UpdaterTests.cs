/*
 * Checks UpdateHandler.ReadVersionData: a status 200 reply gives VersionData taken from resp, and
 * the download address is down_url followed by file_name.
 */
using Updater.Model;
using Xunit;

namespace Quavelio.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void Version_reply_is_read_into_VersionData_and_a_refusal_gives_its_message()
        {
            // var: VersionData is compiled into both Quavelio.exe and the Updater
            var data = UpdateHandler.ReadVersionData("{\"status\":\"200\",\"msg\":\"\",\"resp\":{\"has_latest_app\":true,"
                + "\"latest_app_ver\":\"1.0.1\",\"down_url\":\"http://update.test/files/\",\"file_name\":\"setup.exe\"}}", out string msg);

            Assert.True(data.has_latest_app);
            Assert.Equal("1.0.1", data.latest_app_ver);
            Assert.Equal("http://update.test/files/setup.exe", data.down_url + data.file_name);
            // A refused reply with null resp returns null, and the server's msg comes back through
            // the out parameter.
            Assert.Null(UpdateHandler.ReadVersionData("{\"status\":\"404\",\"msg\":\"없는 버전입니다\",\"resp\":null}", out msg));
            Assert.Equal("없는 버전입니다", msg);
        }
    }
}
