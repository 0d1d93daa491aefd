using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Management;

public static class SelectCommon
{
    /// <summary>
    /// バージョンを戻す
    /// </summary>
    public static string g_GetVersion()
    {
        Assembly appAssembly;
        appAssembly = Assembly.GetExecutingAssembly();
        // The parts are joined with no separator: 1.2.3 gives "123", and both 1.12.3 and 11.2.3
        // give "1123".
        return appAssembly.GetName().Version.Major.ToString() +
               appAssembly.GetName().Version.Minor.ToString() +
               appAssembly.GetName().Version.Build.ToString();
    }

    #region メソッド（コモン処理）

    // 無効文字
    private const char INVALID_CHAR = '_';
    // 無効文字チェックパターン
    private const string STR_CHK_PATTAN = @"[,]";
    // 半角英数字チェックパターン
    private const string STR_CHK_HANKAKU = @"^[a-zA-Z0-9]+$";

    /// <summary>
    /// 無効文字列のチェック
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public static bool g_chkInvalidChars(String strValue)
    {
        // 戻り値
        bool bReturn = false;
        // 文字列をコピー
        String strWork = strValue;

        // 無効文字をINVALID_CHAR（_)に置き換える
        foreach (char c in Path.GetInvalidFileNameChars())
        {
            // The copy differs from strValue only if some character was invalid in a file name.
            strWork = strWork.Replace(c, INVALID_CHAR);
        }

        // Commas are rejected too, even though they are allowed in file names; a null strValue
        // throws here.
        if (Regex.IsMatch(strValue, STR_CHK_PATTAN))
        {
            bReturn = true;
        }


        // 置き換えたものを比較して一致しなければ無効文字列がある
        if (strValue.CompareTo(strWork) != 0)
        {
            bReturn = true;
        }

        return bReturn;
    }

    /// <summary>
    /// 半角英数字チェック
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public static bool g_chkAlphanumeric(String strValue)
    {
        // 戻り値
        bool bReturn = false;

        // パターンに合致したら半角英数字だけなのでOK
        if (Regex.IsMatch(strValue, STR_CHK_HANKAKU))
        {

            // Reached only for one or more ASCII letters or digits, so an empty string returns
            // false.
            bReturn = true;
        }

        return bReturn;

    }

    /// <summary>
    /// 暗号化実行
    /// </summary>
    /// <param name="cryptKey"></param>
    /// <param name="bytValue"></param>
    /// <returns></returns>
    public static bool g_getEncryption(byte[] cryptKey, byte[] bytValue, ref byte[] bytEncValue)
    {
        // 戻り値
        bool bReturn = true;

        int ibytEncValue;

        // The cryptIF instance lives only for this call and is released in the finally block, on
        // failure as well.
        ccaCryptIF.ccaCryptIF cryptIF = new ccaCryptIF.ccaCryptIF();

        // Any exception, including a null argument, becomes a false return. If it is thrown after
        // allocation, bytEncValue already points to the new array.
        try
        {
            #region 暗号化実行
            //鍵セット
            cryptIF.ccaLib_setKey(cryptKey);

            //暗号文バッファサイズ取得
            ibytEncValue = cryptIF.ccaLib_getEncryptionBufferSize(bytValue.Length);

            //暗号文格納変数
            bytEncValue = new byte[ibytEncValue];

            //暗号化実行
            cryptIF.ccaLib_getEncryption(bytValue, bytValue.Length, bytEncValue);	

            #endregion
            
        }
        catch (Exception)
        {
            bReturn = false;
        }
        finally
        {
            cryptIF.Dispose();
        }

        return bReturn;


    }

    /// <summary>
    /// 復号化実行
    /// </summary>
    /// <param name="cryptKey"></param>
    /// <param name="bytValue"></param>
    /// <returns></returns>
    public static bool g_getDecryption(byte[] cryptKey, byte[] bytValue, ref byte[] bytDecValue)
    {
        // 戻り値
        bool bReturn = true;

        int ibytDecValue;

        ccaCryptIF.ccaCryptIF cryptIF = new ccaCryptIF.ccaCryptIF();

        try
        {
            #region 復号化実行
            //鍵セット
            cryptIF.ccaLib_setKey(cryptKey);

            //平文バッファサイズ取得
            ibytDecValue = cryptIF.ccaLib_getDecryptionBufferSize(bytValue, bytValue.Length);								

            //平文格納変数
            bytDecValue = new byte[ibytDecValue];

            //平文戻す
            cryptIF.ccaLib_getDecryption(bytValue, bytValue.Length,bytDecValue);

            #endregion
            
        }
        catch (Exception)
        {
            // As with encryption, a failure after allocation leaves bytDecValue pointing to the
            // newly allocated array.
            bReturn = false;
        }
        finally
        {
            cryptIF.Dispose();
        }

        return bReturn;


    }
    /// <summary>
    /// Values start at 1. Any other value reaches the default branches below.
    /// </summary>
    public enum CONV_CHR
    {
        CONV_ASCII = 1,
        CONV_SHIFT_JIS = 2,
        CONV_EUC = 3,
        CONV_UNICODE = 4,
        CONV_UTF8 = 5,
    }

    /// <summary>
    /// 文字列をbyte配列に変換する
    /// </summary>
    /// <param name="strValue"></param>
    /// <returns></returns>
    public static byte[] g_getStrToByte(string strValue, CONV_CHR cnv)
    {
        byte[] bytReturn = null;

        // An unlisted CONV_CHR, such as 0, returns this empty array rather than null.
        bytReturn = new byte[0];

        switch (cnv)
        {
            case CONV_CHR.CONV_ASCII:
                bytReturn = System.Text.Encoding.ASCII.GetBytes(strValue);
                break;
            case CONV_CHR.CONV_SHIFT_JIS:
                bytReturn = System.Text.Encoding.GetEncoding("shift_jis").GetBytes(strValue);
                break;
            case CONV_CHR.CONV_EUC:
                bytReturn = System.Text.Encoding.GetEncoding("euc-jp").GetBytes(strValue);
                break;
            case CONV_CHR.CONV_UNICODE:
                // UTF-16 little-endian, two bytes per char, with no byte order mark.
                bytReturn = System.Text.Encoding.Unicode.GetBytes(strValue);
                break;
            case CONV_CHR.CONV_UTF8:
                bytReturn = System.Text.Encoding.UTF8.GetBytes(strValue);
                break;
            default:
                break;

        }

        return bytReturn;
    }

    /// <summary>
    /// bet配列を文字列に変換する
    /// </summary>
    /// <param name="bytValue"></param>
    /// <returns></returns>
    public static char[] g_getBytToChr(byte[] bytValue, CONV_CHR cnv)
    {
        char[] chrReturn = null;

        chrReturn = new char[0];

        switch (cnv)
        {
            case CONV_CHR.CONV_ASCII:
                chrReturn = System.Text.Encoding.ASCII.GetChars(bytValue);
                break;
            case CONV_CHR.CONV_SHIFT_JIS:
                chrReturn = System.Text.Encoding.GetEncoding("shift_jis").GetChars(bytValue);

                break;
            case CONV_CHR.CONV_EUC:
                chrReturn = System.Text.Encoding.GetEncoding("euc-jp").GetChars(bytValue);

                break;
            case CONV_CHR.CONV_UNICODE:
                chrReturn = System.Text.Encoding.Unicode.GetChars(bytValue);
                break;
            case CONV_CHR.CONV_UTF8:
                chrReturn = System.Text.Encoding.UTF8.GetChars(bytValue);
                break;
            default:
                break;

        }

        return chrReturn;
    }

    ///<summary>
    ///オブジェクトをIntに変換する
    ///</summary>
    public static int g_IntNull(Object obj, int intOptional)
    {
        int value = intOptional;
        if (obj != null)
        {
            // Only null falls back to intOptional. Any other value must format as an integer such
            // as "12", or int.Parse throws.
            value = int.Parse(obj.ToString());
        }

        return value;
    }

    ///<summary>
    ///オブジェクトをStringに変換する
    ///</summary>
    public static String g_StrNull(Object obj, String strOptional)
    {
        String value = strOptional;
        if (obj != null)
        {
            // Only null falls back to strOptional. Any other object, including an empty value,
            // returns its own ToString text.
            value = obj.ToString();
        }

        return value;
    }

    #endregion
 
}
