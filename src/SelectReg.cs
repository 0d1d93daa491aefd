using System;
using System.Security.Principal;
using Microsoft.Win32;

/// <summary>
/// Registry helpers. Getters open read-only and throw when the key is missing; setters create the
/// key when needed. Every key lives under HKEY_LOCAL_MACHINE except the shutdown key, which is
/// under HKEY_CURRENT_USER.
/// </summary>
public static class SelectReg
{
    #region レジストリパス（ローカルマシン定義）

    /// <summary>
    /// ローカルマシンキー配下のレジストリパスを定義する。
    /// </summary>
  

    //SelectShell情報のパス
    private const string SELECT_REG_PATH = @"SOFTWARE\ZenveTo\発見伝Notice";
    
    //豚さん（暗号化）キー
    private const string SELECT_PORK = "Pork";

    //セキュアリストシリアライズ化キー
    private const string SELECT_USB_PERMISSION_KEY = "USBPermission";

    //追加フォーム設定シリアライズ化キー
    private const string SELECT_FORMOPEN_KEY = "FormOpen";

    //作業中フラグキー
    private const string SELECT_WORK_KEY = "Work";

    //AutoRun制限情報のパス
    private const string AUTO_RUN_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer";

    //AutoRun制限キー
    private const string AUTO_RUN_REG_NO_DRIVE_TYPE_KEY = "NoDriveTypeAutoRun";

    //リムーバブル禁止情報のパス
    private const string USB_NOT_WRITE_PATH = @"System\CurrentControlSet\Control\StorageDevicePolicies";

    //リムーバブル禁止キー
    private const string USB_NOT_WRITE_KEY = "WriteProtect";

    //起動制限のパス
    private const string DEVICE_ENABLE_PATH = @"SOFTWARE\ZenveTo\発見伝Notice";        

    //ログ収集フラグパス
    private const string LOG_FLG_PATH = @"SOFTWARE\ZenveTo\発見伝Notice";	

    //ログ収集フラグキー
    private const string LOG_FLG_KEY = "Water";

    //シャットダウンパス
    private const string WIN_SHUTDOWN_PATH = @"SOFTWARE\ZenveTo\発見伝Notice";        

    //シャットダウンキー
    private const string WIN_SHUTDOWN_KEY = "notify";
    #endregion

    #region エラー

    //レジストリ未作成
    private const string NOT_REGISTRY_MSG = "レジストリが用意されていません。";
    #endregion

    

    #region メソッド（レジストリから取得処理）
    /// <summary>
    /// レジストリから豚さんを取得する
    /// </summary>
    /// <returns>レジストリデータ</returns>
    public static byte[] getPork()
    {
        RegistryKey registryKey = getRegSelectTarget();
        // GetValue returns null for an absent value, and the cast passes that through. A value
        // stored with another type throws InvalidCastException.
        return (byte[])registryKey.GetValue(SELECT_PORK);
    }

    /// <summary>
    /// レジストリからセキュアリストを取得する
    /// </summary>
    /// <returns></returns>
    public static byte[] getRegSecureList()
    {
        RegistryKey registryKey = getRegSelectTarget();
        return (byte[])registryKey.GetValue(SELECT_USB_PERMISSION_KEY);
    }

    /// <summary>
    /// レジストリからフォームオープン情報を取得する
    /// </summary>
    /// <returns></returns>
    public static byte[] getRegFormOpen()
    {
        RegistryKey registryKey = getRegSelectTarget();
        return (byte[])registryKey.GetValue(SELECT_FORMOPEN_KEY);
    }

    /// <summary>
    /// レジストリから作業中の情報を取得する
    /// </summary>
    /// <returns></returns>
    public static string getRegWork()
    {
        RegistryKey registryKey = getRegSelectTarget();
        // Throws NullReferenceException when the value is absent, because ToString is called on
        // null.
        return registryKey.GetValue(SELECT_WORK_KEY).ToString();
    }

    /// <summary>
    /// レジストリからドライブ詳細情報を取得する
    /// </summary>
    /// <returns></returns>
    public static int getRegNoDriveTypeAutoRun()
    {
        RegistryKey registryKey = getRegAutoRunTarget();
        // The unboxing cast needs a DWORD value. An absent value throws instead of returning 0.
        return (int)registryKey.GetValue(AUTO_RUN_REG_NO_DRIVE_TYPE_KEY);
    }

    /// <summary>
    /// レジストリから書き込み制御情報を取得する
    /// </summary>
    /// <returns></returns>
    public static int getRegUSBNotWrite()
    {
        RegistryKey registryKey = getRegUSBNotWriteTarget();
        return (int)registryKey.GetValue(USB_NOT_WRITE_KEY);
    }

    /// <summary>
    /// レジストリからログ収集フラグを取得する
    /// </summary>
    /// <returns></returns>
    public static byte[] getRegLogFlg()
    {
        RegistryKey registryKey = getRegLogFlgTarget();
        return (byte[])registryKey.GetValue(LOG_FLG_KEY);
    }

    /// <summary>
    /// レジストリからシャットダウン情報を取得する
    /// </summary>
    /// <returns></returns>
    public static byte[] getWinShutDownKey()
    {
        RegistryKey registryKey = getRegWinShutDownTarget();
        // Null here means the value is absent, which the caller treats as a state change, not an
        // error.
        return (byte[])registryKey.GetValue(WIN_SHUTDOWN_KEY);
    
    }
    #endregion

    #region メソッド（レジストリ設定処理）

    /// <summary>
    /// レジストリにセキュアリストを設定する
    /// </summary>
    /// <param name="bytSecureList"></param>
    public static void setRegSecureList(byte[] bytSecureList)
    {
        RegistryKey registryKey = setRegSelectTarget();
        // A byte array is stored as REG_BINARY, an int as REG_DWORD and a string as REG_SZ.
        registryKey.SetValue(SELECT_USB_PERMISSION_KEY, bytSecureList);
    }

    /// <summary>
    /// レジストリにフォーム表示名を設定する
    /// </summary>
    /// <param name="bytFormOpen"></param>
    public static void setRegFormOpen(byte[] bytFormOpen)
    {
        RegistryKey registryKey = setRegSelectTarget();
        registryKey.SetValue(SELECT_FORMOPEN_KEY, bytFormOpen);
    }


    /// <summary>
    /// レジストリに作業中情報を設定する
    /// </summary>
    /// <param name="strWork"></param>
    public static void setRegWork(string strWork)
    {
        RegistryKey registryKey = setRegSelectTarget();
        registryKey.SetValue(SELECT_WORK_KEY, strWork);
    }

    /// <summary>
    /// レジストリにドライブ詳細情報を設定する
    /// </summary>
    /// <param name="intAutoRun"></param>
    public static void setRegNoDriveTypeAutoRun(int intAutoRun)
    {
        RegistryKey registryKey = setRegAutoRunTarget();
        registryKey.SetValue(AUTO_RUN_REG_NO_DRIVE_TYPE_KEY, intAutoRun);
    }

    /// <summary>
    /// レジストリに書き込み制御情報を設定する
    /// </summary>
    /// <param name="intNotWrite"></param>
    public static void setRegUSBNotWrite(int intNotWrite)
    {
        RegistryKey registryKey = setRegUSBNotWriteTarget();
        registryKey.SetValue(USB_NOT_WRITE_KEY, intNotWrite);
    }

    /// <summary>
    /// レジストリにログ収集フラグを設定する
    /// </summary>
    /// <param name="bytLogFlg"></param>
    public static void setRegLogFlg(byte[] bytLogFlg)
    {
        RegistryKey registryKey = setRegLogFlgTarget();
        registryKey.SetValue(LOG_FLG_KEY, bytLogFlg);
    }

    /// <summary>
    /// レジストリにシャットダウン情報を設定する
    /// </summary>
    /// <param name="bytKey"></param>
    public static void setWinShutDownKey(byte[] bytKey)
    {
        RegistryKey registryKey = setRegWinShutDownTarget();
        registryKey.SetValue(WIN_SHUTDOWN_KEY, bytKey);
    }
    #endregion
    #region メソッド
    /// <summary>
    /// ローカルマシンからレジストリキーをOPENで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey getRegSelectTarget()
    {
        // 書き込み権限なしで取得する
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(SELECT_REG_PATH, false);
        if (registryKey == null) {
            // A missing key is signalled with NullReferenceException and this message, so callers
            // cannot tell it apart from a genuine null access.
            throw new NullReferenceException(NOT_REGISTRY_MSG);
        }

        return registryKey;
    }

    /// <summary>
    /// ローカルマシンのレジストリ領域を作成し、
    /// CREATEで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey setRegSelectTarget()
    {
        // レジストリ領域を作成し、書き込める形議式で取得する
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(SELECT_REG_PATH);
        return registryKey;
    }

    /// <summary>
    /// ローカルマシンのレジストリからAutoRun情報を取得するレジストリキーを
    /// OPENで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey getRegAutoRunTarget()
    {
        // 書き込み権限なしで取得する
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(AUTO_RUN_PATH, false);

        if (registryKey == null)
        {
            throw new NullReferenceException(NOT_REGISTRY_MSG);
        }

        return registryKey;
    }
    /// <summary>
    /// ローカルマシンのレジストリからAutoRun情報を取得するレジストリ領域を作成し、
    /// CREATEで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey setRegAutoRunTarget()
    {
        // レジストリ領域を作成し、書き込める形議式で取得する
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(AUTO_RUN_PATH);
        return registryKey;
    }

    /// <summary>
    /// ローカルマシンからレジストリ情報を取得するレジストリキーを
    /// OPENで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey getRegUSBNotWriteTarget()
    {
        // 書き込み権限なしで取得する
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(USB_NOT_WRITE_PATH, false);

        if (registryKey == null)
        {
            throw new NullReferenceException(NOT_REGISTRY_MSG);
        }

        return registryKey;
    }

    /// <summary>
    /// ローカルマシンのレジストリ領域を作成し、
    /// CREATEで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey setRegUSBNotWriteTarget()
    {
        // レジストリ領域を作成し、書き込める形議式で取得する
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(USB_NOT_WRITE_PATH);
        return registryKey;
    }

    /// <summary>
    /// ローカルマシンからログ収集フラグを取得するレジストリキーを
    /// OPENで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey getRegLogFlgTarget()
    {
        // 書き込み権限なしで取得する
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(LOG_FLG_PATH, false);

        if (registryKey == null)
        {
            throw new NullReferenceException(NOT_REGISTRY_MSG);
        }

        return registryKey;
    }

    /// <summary>
    /// ローカルマシンのレジストリ領域を作成し、
    /// CREATEで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey setRegLogFlgTarget()
    {
        // レジストリ領域を作成し、書き込める形議式で取得する
        RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(LOG_FLG_PATH);
        
        return registryKey;
    }

        /// <summary>
    /// カレントユーザーからシャットダウン情報を取得するレジストリキーを
    /// OPENで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey getRegWinShutDownTarget()
    {
        // 書き込み権限ありで取得する
        RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(WIN_SHUTDOWN_PATH,true);

        if (registryKey == null)
        {
            throw new NullReferenceException(NOT_REGISTRY_MSG);
        }

        return registryKey;
    }

    /// <summary>
    /// カレントユーザーのレジストリ領域を作成し、
    /// CREATEで取得する
    /// </summary>
    /// <returns></returns>
    private static RegistryKey setRegWinShutDownTarget()
    {
        // レジストリ領域を作成し、書き込める形議式で取得する
        RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(WIN_SHUTDOWN_PATH);

        return registryKey;
    }
    #endregion
}
