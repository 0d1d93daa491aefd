/*
 * Exercises SelectCommon's encryption, character checks and text conversion, and the SelectReg
 * work value, by calling the static members directly. The registry case runs inside RegistryScope,
 * so the value it writes is restored afterwards.
 */
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace winlogsxp.Tests
{
    /// <summary>
    /// 共通処理（SelectCommon / SelectReg）のテスト
    /// </summary>
    public class BaseObjTests
    {
        /// <summary>
        /// 暗号化したものは同じ鍵で元に戻り、別の鍵では戻らない
        /// </summary>
        [Fact]
        public void g_getDecryption_returnsInputOnlyWithSameKey()
        {
            // The two keys are 1 to 16 and 2 to 17, so they differ in every byte.
            byte[] bytKey = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            byte[] bytOtherKey = Enumerable.Range(2, 16).Select(i => (byte)i).ToArray();
            byte[] bytValue = SelectCommon.g_getStrToByte("発見伝Notice 暗号化テスト", SelectCommon.CONV_CHR.CONV_UTF8);
            byte[] bytEnc = null;
            byte[] bytDec = null;

            Assert.True(SelectCommon.g_getEncryption(bytKey, bytValue, ref bytEnc));
            // Only the first bytValue.Length bytes are compared, since the encrypted array can be
            // longer than the input.
            Assert.NotEqual(bytValue, bytEnc.Take(bytValue.Length));
            Assert.True(SelectCommon.g_getDecryption(bytKey, bytEnc, ref bytDec));
            Assert.Equal(bytValue, bytDec);

            bytDec = null;
            bool bolRtn = SelectCommon.g_getDecryption(bytOtherKey, bytEnc, ref bytDec);
            // Decrypting with the wrong key may either report failure or return other bytes. The
            // test accepts both and fails only on a true return that gives back the original text.
            Assert.False(bolRtn && bytValue.SequenceEqual(bytDec));
        }

        /// <summary>
        /// 無効文字・半角英数字のチェック
        /// </summary>
        [Fact]
        public void g_chkInvalidChars_and_g_chkAlphanumeric_flagWhatTheyShould()
        {
            Assert.False(SelectCommon.g_chkInvalidChars("発見伝Notice_01.txt"));
            Assert.True(SelectCommon.g_chkInvalidChars("a,b"));
            Assert.True(SelectCommon.g_chkInvalidChars("a/b"));
            Assert.True(SelectCommon.g_chkInvalidChars("a\0b"));

            Assert.True(SelectCommon.g_chkAlphanumeric("Abc123"));
            Assert.False(SelectCommon.g_chkAlphanumeric("Abc-123"));
            // The first letter here is a full-width A, which is rejected even though it is a
            // letter.
            Assert.False(SelectCommon.g_chkAlphanumeric("Ａbc"));
            Assert.False(SelectCommon.g_chkAlphanumeric(""));
        }

        /// <summary>
        /// shift_jis / euc-jp で変換して元の文字列に戻る
        /// </summary>
        [Theory]
        [InlineData(SelectCommon.CONV_CHR.CONV_SHIFT_JIS, new byte[] { 0x94, 0xAD })]
        [InlineData(SelectCommon.CONV_CHR.CONV_EUC, new byte[] { 0xC8, 0xAF })]
        public void g_getBytToChr_returnsTextOfg_getStrToByte(SelectCommon.CONV_CHR cnv, byte[] bytFirstChar)
        {
            string strValue = "発見伝Notice ｶﾅ";
            byte[] bytValue = SelectCommon.g_getStrToByte(strValue, cnv);

            // The expected first two bytes prove that the chosen encoding was used, not only that
            // the round trip works.
            Assert.Equal(bytFirstChar, bytValue.Take(2));
            Assert.Equal(strValue, new string(SelectCommon.g_getBytToChr(bytValue, cnv)));
        }

        /// <summary>
        /// 設定した値が取得で読み戻せる（HKLM）
        /// </summary>
        [Fact]
        public void SelectReg_getterReadsBackSetter()
        {
            // Writing under HKLM needs administrator rights on Windows. RegistryScope puts the
            // Work value back as it was before the test.
            RegistryScope.g_use(Registry.LocalMachine, "Work", () =>
            {
                SelectReg.setRegWork("作業中");
                Assert.Equal("作業中", SelectReg.getRegWork());
            });
        }
    }
}
