/*
 * Drives the splash form and Program's startup through ProgramAccess. Main runs against a prepared
 * install file and returns at the licence check, and its splash is then read from the mfrm field.
 * A theory shows FormSplash directly with set licence and trial values and checks two labels. The
 * last test checks the alert-entry scan and that a caution raised from a timer thread is shown on
 * the calling thread.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using winlogsxp.Forms;
using Xunit;

namespace winlogsxp.Tests
{
    /// <summary>
    /// スプラッシュ（起動時）と注意喚起のテスト
    /// </summary>
    public class FormSplashTests
    {
        // 作業ディレクトリ内のインストールファイル・警告フォルダー（README）
        private const string STR_INSTALL_FILE = @"\CCAssociates\発見伝Notice\CCAImageSize.dll";
        private const string STR_ALERT_DIR = @"C:\ZenveTo\発見伝Notice\alert";

        /// <summary>
        /// 起動: 3日前のインストールで試用表示、ライセンス拒否で終了
        /// </summary>
        [Fact]
        public void Main_showsTrialSplash_andEndsAtLicenceCheck()
        {
            ProgramAccess.g_inTempDir(() =>
            {
                byte[] bytData = new byte[632];
                // The 632-byte install file gets a timestamp three days before now, padded to 20
                // ASCII bytes at offset 592, and 16 spaces at offset 616. With it the test expects
                // 12 trial days left.
                Encoding.ASCII.GetBytes(DateTime.Now.AddDays(-3).ToString("yyyyMMddHHmmss").PadRight(20)).CopyTo(bytData, 592);
                Encoding.ASCII.GetBytes(new string(' ', 16)).CopyTo(bytData, 616);
                File.WriteAllBytes(STR_INSTALL_FILE, bytData);

                ProgramAccess.g_invoke("Main", new object[] { new string[0] });

                FormSplash frm = (FormSplash)ProgramAccess.g_getField("mfrm");
                Assert.Equal("試用期限: あと 12日間試用できます", ProgramAccess.g_getText(frm, "lblMessage"));
            });
        }

        /// <summary>
        /// ライセンス・試用期限ごとの表示（有効期限が null のときは日付表示）
        /// </summary>
        [Theory]
        [InlineData(true, 40 * 86400.0, 0, "ライセンス認証されています", null)]
        [InlineData(true, 10 * 86400.0, 0, "あと 10日までにライセンスを\nアップデートしてください", null)]
        [InlineData(true, 5 * 3600.0 + 60, 0, "あと 5時間以内にライセンスを\nアップデートしてください", "有効期限 あと 5時間")]
        [InlineData(true, 0.0, 0, "失効しました。アンインストールしてください", "")]
        [InlineData(false, 0.0, -1, "失効しました。アンインストールしてください", "")]
        public void FormSplash_Load_showsLicenceState(bool bolLicense, double dblLicenceDay, int intTrialDay, string strMessage, string strExpiration)
        {
            FormSplash frm = new FormSplash();
            // Closing on evtFinish lets ShowDialog return; without it the modal form would block
            // the test.
            frm.evtFinish += () => frm.Close();
            frm.pMode = FormSplash.eMode.em_Splash;
            frm.pLicenseState = bolLicense;
            frm.pLicenceDay = dblLicenceDay;
            frm.pTrialDay = intTrialDay;

            frm.ShowDialog();

            Assert.Equal(strMessage, ProgramAccess.g_getText(frm, "lblMessage"));
            // When a case gives null, the expected text is the date now plus the licence seconds,
            // for example 40 days ahead. In the 5-hour case, 5*3600+60 = 18060 seconds is expected
            // to read as 5 hours instead.
            Assert.Equal(strExpiration ?? DateTime.Now.AddSeconds(dblLicenceDay).ToString("有効期限 yyyy年MM月dd日"),
                         ProgramAccess.g_getText(frm, "lblExpiration"));
        }

        /// <summary>
        /// 注意喚起: 警告エントリの判定と表示
        /// </summary>
        [Fact]
        public void chkAlertEntries_findsAlertEntry_andDoCautionShowsMessage()
        {
            ProgramAccess.g_inTempDir(() =>
            {
                // The scan finds nothing without the alert folder, nothing in an empty folder and
                // nothing for a file with the _ab suffix. It reports an entry only once a file
                // with the _a suffix is added.
                Assert.False((bool)ProgramAccess.g_invoke("chkAlertEntries"));
                Directory.CreateDirectory(STR_ALERT_DIR);
                Assert.False((bool)ProgramAccess.g_invoke("chkAlertEntries"));
                File.WriteAllText(Path.Combine(STR_ALERT_DIR, "20261210120000_ab"), "");
                Assert.False((bool)ProgramAccess.g_invoke("chkAlertEntries"));
                File.WriteAllText(Path.Combine(STR_ALERT_DIR, "20261210120000_a"), "");
                Assert.True((bool)ProgramAccess.g_invoke("chkAlertEntries"));

                // 起動（ライセンス拒否で戻る）が用意したスプラッシュに、開発モードの定期処理をタイマーのスレッドから
                ProgramAccess.g_invoke("Main", new object[] { new string[0] });
                ProgramAccess.g_setField("IsVisualStudio", true);
                FormSplash frm = (FormSplash)ProgramAccess.g_getField("mfrm");
                int intThreadId = 0;
                // Records which thread raises evtFinish, so the final assertion can compare it
                // with this one.
                frm.evtFinish += () => intThreadId = Thread.CurrentThread.ManagedThreadId;
                // A timer built with only a callback never fires; it just fills mtim for
                // mtim_Tick.
                using (System.Threading.Timer tim = new System.Threading.Timer(o => { }))
                {
                    ProgramAccess.g_setField("mtim", tim);
                    // mtim_Tick runs on a pool thread, as a real tick would.
                    Task tsk = Task.Run(() => ProgramAccess.g_invoke("mtim_Tick", new object[] { null }));
                    // Main の常駐ループと同じくメッセージを処理する
                    while (!tsk.IsCompleted)
                    {
                        // A plain Wait would block any call the tick marshals onto this thread, so
                        // messages keep being pumped until the task ends.
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    // Wait rethrows anything mtim_Tick threw, wrapped in AggregateException.
                    tsk.Wait();
                }

                // 注意喚起は Main のスレッドで表示する
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, intThreadId);
                Assert.Equal("Caution 不正検知が行われました", ProgramAccess.g_getText(frm, "lblMessage"));
            });
        }
    }
}
