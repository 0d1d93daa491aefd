/*
 * Checks Program's shutdown handling. The notify value is written encrypted with Program's own
 * key, then ShutDownWin and mtim_Tick are called after the static fields that Main would set have
 * been filled by reflection.
 */
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace winlogsxp.Tests
{
    /// <summary>
    /// シャットダウン指示のテスト（ライセンス確認の後の処理）
    /// </summary>
    public class ShutDownTests
    {
        /// <summary>
        /// Read once from Program.cryptKey, the same key given to mcryptIF below, so the values the
        /// test encrypts match what Program decrypts.
        /// </summary>
        private static readonly byte[] mbytCryptKey = (byte[])ProgramAccess.g_getField("cryptKey");

        /// <summary>
        /// notify を暗号化して設定する
        /// </summary>
        private static void g_setNotify(byte bytValue)
        {
            byte[] bytEnc = null;
            Assert.True(SelectCommon.g_getEncryption(mbytCryptKey, new byte[] { bytValue }, ref bytEnc));
            SelectReg.setWinShutDownKey(bytEnc);
        }

        /// <summary>
        /// USB_LOCK_ON で定期処理が終了フラグを立て、設定値が消えたときもシャットダウンと判定する
        /// </summary>
        [Fact]
        public void mtim_Tick_endsOnLockOn_andShutDownWinOnRemovedValue()
        {
            RegistryScope.g_use(Registry.CurrentUser, "notify", () =>
            {
                // Main と同じく暗号 IF・タイマーを用意する
                ccaCryptIF.ccaCryptIF cryptIF = new ccaCryptIF.ccaCryptIF();
                cryptIF.ccaLib_setKey(mbytCryptKey);
                ProgramAccess.g_setField("mcryptIF", cryptIF);
                ProgramAccess.g_setField("IsVisualStudio", false);
                ProgramAccess.g_setField("mExitFlg", false);
                // A timer with only a callback never fires, so the tick below runs only when
                // invoked.
                using (Timer tim = new Timer(o => { }))
                {
                    ProgramAccess.g_setField("mtim", tim);

                    g_setNotify(0);
                    Assert.False((bool)ProgramAccess.g_invoke("ShutDownWin"));
                    g_setNotify(1);
                    // With notify set to 1 the tick is expected to set mExitFlg, which is cleared
                    // again afterwards.
                    ProgramAccess.g_invoke("mtim_Tick", new object[] { null });
                    Assert.True((bool)ProgramAccess.g_getField("mExitFlg"));
                    ProgramAccess.g_setField("mExitFlg", false);
                }

                g_setNotify(0);
                Assert.False((bool)ProgramAccess.g_invoke("ShutDownWin"));
                // Removing notify outright must also make ShutDownWin return true.
                Registry.CurrentUser.OpenSubKey(RegistryScope.STR_REG_PATH, true).DeleteValue("notify");
                Assert.True((bool)ProgramAccess.g_invoke("ShutDownWin"));
            });
        }
    }
}
