/*
 * Checks that Program.chkManagement starts the given executable when no process of the given name
 * is running, and starts nothing more once one is. It uses a shell script that logs its process id
 * and then loops.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace winlogsxp.Tests
{
    /// <summary>
    /// 関連プログラム監視のテスト（ライセンス確認の後の処理）
    /// </summary>
    public class ManagementTests
    {
        /// <summary>
        /// 動いていなければ起動し、自分のユーザーで動いていれば起動しない
        /// </summary>
        [Fact]
        public void chkManagement_startsCompanionOnlyWhenNotRunning()
        {
            ProgramAccess.g_inTempDir(() =>
            {
                string strLog = Path.GetFullPath("started.log");
                string strExe = Path.GetFullPath("companion.exe");
                File.WriteAllText(strExe, "#!/bin/sh\necho $$ >> '" + strLog + "'\nwhile :; do sleep 1; done\n");
                // chmod and the sh script assume a Unix-like system.
                Process.Start("chmod", "+x '" + strExe + "'").WaitForExit();
                try
                {
                    ProgramAccess.g_invoke("chkManagement", strExe, "companion");
                    // Starting is asynchronous, so the test waits up to 50 × 100 ms, 5 seconds,
                    // for the first id to appear.
                    for (int i = 0; i < 50 && File.Exists(strLog) == false; i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Single(File.ReadAllLines(strLog));

                    ProgramAccess.g_invoke("chkManagement", strExe, "companion");
                    // A second copy, if one were started, gets one second to add a second line.
                    Thread.Sleep(1000);
                    Assert.Single(File.ReadAllLines(strLog));
                }
                finally
                {
                    // Every logged id is killed, because the scripts loop forever and would
                    // outlive the test.
                    if (File.Exists(strLog))
                    {
                        foreach (string strPid in File.ReadAllLines(strLog))
                        {
                            Process.GetProcessById(int.Parse(strPid)).Kill();
                        }
                    }
                }
            });
        }
    }
}
