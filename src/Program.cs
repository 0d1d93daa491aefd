/*
 * Starts a background monitor. It shows a splash with license and trial status, checks the license
 * unless the first argument is VISUALSTUDIO, and takes a named mutex so only one instance runs. It
 * then idles in a DoEvents loop while a two-second timer does the work. Each tick shows a caution
 * dialog when an alert file appears, restarts three companion executables that are not running for
 * the current user, and reads a shutdown registry value that can end the loop. One form object is
 * reused for splash and caution, guarded by mfrmOpen, and mExitFlg and bytBefUSB carry state
 * between ticks.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Management;
using System.IO;
using winlogsxp.Forms;

namespace winlogsxp
{
    static class Program
    {
        /// <summary>
        /// This file is read by getDLLdata as raw bytes: a 20-byte install date at offset 592 and a
        /// 16-byte key at offset 616. The date field ends at 612, so the two fields do not overlap.
        /// </summary>
        private const string CNS_FAKE_ENC_NAME = "CCAImageSize.dll";
        private const int CNS_INSDATE_LENGTH = 20;
        private const long CNS_INSDATE_START_COL = 592L;
        private const int CNS_CRTKEY_LENGTH = 16;
        private const long CNS_CRTKEY_START_COL = 616L;
        public const string SERVICE_PATH = "C:\\Program Files\\ZenveTo\\発見伝Notice\\Messagesupporttask.exe";
        public const string SERVICE_EXE = "Messagesupporttask";
        public const string SERVICE_PATH2 = "C:\\Program Files\\ZenveTo\\発見伝Notice\\winlogssupport.exe";
        public const string SERVICE_EXE2 = "winlogssupport";
        public const string DUMMY_PATH = "C:\\Program Files\\ZenveTo\\発見伝Notice\\winlogsvn7.exe";
        public const string DUMMY_EXE = "winlogsvn7";
        public const string MUTEX_NAME = "winlogsxp";

        /// <summary>
        /// Passed to the crypt interface in Main before any tick, so ShutDownWin can decrypt with
        /// it.
        /// </summary>
        public static byte[] cryptKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Compared only with the first decrypted byte of the shutdown value in chkShutDown.
        /// </summary>
        private static byte USB_LOCK_OFF = 0;
        private static byte USB_LOCK_ON = 1;
        /// <summary>
        /// The previous tick's decrypted shutdown value. It starts as a non-null one-byte array, so
        /// a value that is missing on the first tick is treated as having just disappeared.
        /// </summary>
        public static byte[] bytBefUSB = new byte[1];
        public static bool IsVisualStudio = false;
        private static ccaCryptIF.ccaCryptIF mcryptIF = null;
        private static FormSplash mfrm = null;
        private static CCAAuthentication.CCAAuthentication mccaAuth = null;
        private static CCALib.LicenceAvailable mla = null;
        private static bool mfrmOpen = false;
        private static System.Threading.Timer mtim = null;
        private static SynchronizationContext msync = null;
        private static bool mExitFlg = false;
        private static int mLicenseCheckCounter = 0;

        //************************************************
        //*                  メイン関数
        //************************************************
        [STAThread]
        static void Main(string[] args)
        {
            // These helpers must exist before doSplash, which reads the license data and registry
            // through mla.
            mcryptIF = new ccaCryptIF.ccaCryptIF();
            mcryptIF.ccaLib_setKey(cryptKey);
            mccaAuth = new CCAAuthentication.CCAAuthentication();
            mla = new CCALib.LicenceAvailable();

            mfrm = new FormSplash();
            // The splash closes itself through this event, which ends the blocking ShowDialog in
            // doSplash.
            mfrm.evtFinish += new FormSplash.delFinish(mfrm_evtFinish);
            // Created on the main thread; timer callbacks run on pool threads and use it to
            // marshal doCaution back here.
            msync = new WindowsFormsSynchronizationContext();
            IsVisualStudio = false;

            // ライセンス確認
            if ((args != null) && (args.Length != 0) && (args[0].ToUpper() == "VISUALSTUDIO"))
            {
                IsVisualStudio = true;
            }

            // スプラッシュ
            doSplash();

            // 設定初期化
            mtim = new System.Threading.Timer(new System.Threading.TimerCallback(mtim_Tick));
            // The timer is kept idle until the license check and the mutex have succeeded, so an
            // instance that is about to exit never starts monitoring.
            mtim.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            mExitFlg = false;
            mLicenseCheckCounter = 0;

            if (IsVisualStudio == false)
            {
                // A failed license ends the program before the mutex is taken.
                if (chkLicence() == false)
                {
                    Application.Exit();
                    return;
                }
            }

            //		多重起動防止
            Mutex mutex = new Mutex(false, MUTEX_NAME);
            try
            {
                // A zero timeout makes the check non-blocking, so a second instance returns at
                // once; the finally block still closes its handle.
                if (mutex.WaitOne(0, false) == false)
                {
                    return;
                }

                // The first tick runs after two seconds, then every two seconds.
                mtim.Change(2000, 2000);
                // DoEvents pumps this thread's messages, which lets msync.Send from the timer
                // thread and the modal dialogs complete. The loop ends only when a tick sets
                // mExitFlg.
                while (!mExitFlg)
                {
                    Application.DoEvents();
                    Thread.Sleep(1000);
                }
                mutex.ReleaseMutex();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.StackTrace.ToString(), "システム異常", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                mutex.Close();
            }
        }

        //************************************************
        //*                  共通処理
        //************************************************

        //---------------------------------------------------
        #region スプラッシュ終了
        //---------------------------------------------------
        private static void mfrm_evtFinish()
        {
            mfrm.Close();
        }
        #endregion

        //---------------------------------------------------
        #region 定期処理
        //---------------------------------------------------
        /// <summary>
        /// 定期処理
        /// </summary>
        /// <param name="o"></param>
        private static void mtim_Tick(object o)
        {
            System.GC.Collect();					//	定期的にゴミ集める

            // Stops the timer during the work, because process waits, restarts and a modal dialog
            // can take longer than two seconds; without this, ticks would overlap. It is restarted
            // at the end.
            mtim.Change(Timeout.Infinite, Timeout.Infinite);	//	一旦タイマーを止める

            // Send blocks this timer thread until the caution dialog closes. The alert files are
            // not removed here, so the dialog reappears on later ticks while a matching entry
            // exists.
            if (chkAlertEntries())
            {
                // スプラッシュは Main のスレッドで表示する
                msync.Send(delegate { doCaution(); }, null);
            }

            // Companion restarts and shutdown detection run only outside VISUALSTUDIO mode.
            if (!IsVisualStudio)
            {
                chkManagement(SERVICE_PATH, SERVICE_EXE);
                chkManagement(SERVICE_PATH2, SERVICE_EXE2);
                chkManagement(DUMMY_PATH, DUMMY_EXE);
                // A true result only sets the flag; the main loop exits after its current
                // one-second sleep.
                if (ShutDownWin())
                {
                    mExitFlg = true;
                }
            }

            mtim.Change(2000, 2000);
        }
        #endregion

        //---------------------------------------------------
        #region スプラッシュ関連処理
        //---------------------------------------------------
        /// <summary>
        /// スプラッシュ
        /// </summary>
        private static void doSplash()
        {
            // Because one form serves both modes, the flag stops a splash or caution request while
            // either is showing.
            if (mfrmOpen) { return; }
            mfrmOpen = true;

            mfrm.pMode = FormSplash.eMode.em_Splash;
            try
            {
                int trialday = 0;
                bool licencestate = false;
                // On failure, trialday stays 0 and licencestate stays false.
                getLicenceData(ref trialday, ref licencestate);
                mfrm.pLicenseState = licencestate;
                mfrm.pTrialDay = trialday;

                mla.readReg();
                double seconds;
                DateTime tm;
                // The result decides how pLicenceDay, which is a number of seconds, is derived.
                CCALib.LicenceAvailable.eArraive ea = mla.chkLapse(out seconds, out tm);
                switch (ea)
                {
                    case CCALib.LicenceAvailable.eArraive.Error:
                        mfrm.pLicenceDay = 0;
                        break;
                    case CCALib.LicenceAvailable.eArraive.Lapse:
                        // The remaining seconds are the allowed days in seconds minus the elapsed
                        // seconds. For example, AvailCount 30 gives 2,592,000, and with 86,400
                        // seconds elapsed that leaves 2,505,600.
                        mfrm.pLicenceDay = (mla.AvailCount * 24 * 60 * 60) - seconds;
                        break;
                    case CCALib.LicenceAvailable.eArraive.License:
                        mfrm.pLicenceDay = 0;
                        break;
                    case CCALib.LicenceAvailable.eArraive.NonLicense:
                        // This counts the time from now until tm plus AvailCount days. For
                        // example, tm ten days ago with AvailCount 30 leaves about 20 days, or
                        // roughly 1,728,000 seconds.
                        TimeSpan ts = tm.AddDays(mla.AvailCount).Subtract(DateTime.Now);
                        mfrm.pLicenceDay = ts.TotalSeconds;
                        break;
                }
            }
            catch
            {
            }
            finally
            {
                // The dialog is shown in finally, so it appears even if reading license data
                // fails, with whatever values were set. The call blocks until evtFinish closes the
                // form.
                mfrm.ShowDialog();
                mfrmOpen = false;
            }
        }

        /// <summary>
        /// 注意喚起概要表示
        /// </summary>
        private static void doCaution()
        {
            if (mfrmOpen) { return; }
            mfrmOpen = true;
            try
            {
                // The same form switches to caution mode with a fixed message.
                mfrm.pMode = FormSplash.eMode.em_Caution;
                mfrm.pMessage = "Caution 不正検知が行われました";
            }
            catch { }
            finally
            {
                mfrm.ShowDialog();
                mfrmOpen = false;
            }
        }
        /// <summary>
        /// 注意喚起エントリ
        /// </summary>
        private static bool chkAlertEntries()
        {
            string[] fileEntries = null;
            try
            {
                // A missing or empty folder means no alert.
                if (System.IO.Directory.Exists(@"C:\ZenveTo\発見伝Notice\alert") == false)
                {
                    return false;
                }
                fileEntries = System.IO.Directory.GetFileSystemEntries(@"C:\ZenveTo\発見伝Notice\alert");
                if (fileEntries.Length == 0)
                {
                    return false;
                }
                foreach (string eFilePath in fileEntries)
                {
                    // The pattern needs 14 digits, an underscore and one alphanumeric character at
                    // the end of the name, with any prefix allowed. "x12345678901234_7" matches,
                    // but a name ending in "_ab" does not.
                    if (System.Text.RegularExpressions.Regex.IsMatch(System.IO.Path.GetFileName(eFilePath), "[0-9]{14}_[0-9a-zA-Z]$"))
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                fileEntries = null;
            }
        }
        #endregion

        //************************************************
        //*                     独自処理
        //************************************************

        //---------------------------------------------------
        #region ライセンスチェック 015.09.03
        //---------------------------------------------------
        /// <summary>
        /// 管理者プログラム監視
        /// </summary>
        private static void chkManagement(string strPath, string strExeName)
        {
            try
            {
                // 1 means a process with that name is owned by the current user.
                int numExist = getProcessName(strExeName);
                if (numExist == 0)
                {
                    // 起動待機
                    for (int i = 1; i < 5; i++)
                    {
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    numExist = getProcessName(strExeName);
                    if (numExist == 0)
                    {
                        // Any failure, such as a missing executable, is swallowed by the empty
                        // catch, so the next tick simply tries again.
                        System.Diagnostics.Process.Start(strPath);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// ライセンスチェック
        /// </summary>
        private static bool chkLicence()
        {
            // The authentication check runs first; a false result fails the license without
            // reading the registry.
            if (mccaAuth.CCAAuthentication_Licence(
                            Application.ExecutablePath,
                            AppVariable.AppVariable.AppFilePath,
                            false
                           ).Equals(false))
            {
                return false;
            }
            mla.readReg();
            int availableCount;
            DateTime tm;
            CCALib.LicenceAvailable.eArraive ea = mla.chkLapse(out availableCount, out tm);
            // Only the Error state fails. Lapse, License and NonLicense all let the program start.
            if (ea == CCALib.LicenceAvailable.eArraive.Error)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 試用 / ライセンス / ログ
        /// </summary>
        private static void getLicenceData(ref int trialday, ref bool licencestate)
        {
            trialday = 0;
            licencestate = false;
            try
            {
                string installDate = "";
                string CRT = "";

                getDLLdata(ref installDate, ref CRT);
                //ライセンスのチェック
                licencestate = false;
                // A key field of exactly sixteen spaces counts as unlicensed; any other content
                // counts as licensed.
                if (CRT.CompareTo("                ") != 0)
                {
                    licencestate = true;
                }

                //試用期間のチェック
                DateTime dtm;
                string ins = installDate.Trim();
                // Trim removes the padding of the 20-byte field before the 14-character pattern is
                // parsed. A parse failure jumps to the catch, leaving trialday at 0 while
                // licencestate is already set.
                dtm = System.DateTime.ParseExact(ins,
                                                  "yyyyMMddHHmmss",
                                                  null,
                                                 System.Globalization.DateTimeStyles.None);
                TimeSpan now = DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
                TimeSpan ors = dtm.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
                // The trial lasts 15 days from the install date. Installed 3 days ago gives 12, 20
                // days ago gives -5, and Math.Abs makes a future install date count down as well.
                trialday = 15 - Math.Abs(now.Days - ors.Days);
            }
            catch { }
        }

        /// <summary>
        /// 管理データ日毎集計 / 試用期限 / ライセンス取得
        /// </summary>
        private static void getDLLdata(ref string installDate, ref string CRT)
        {
            try
            {
                byte[] bytData;
                // The file is opened for reading only and shared for reading, and any failure
                // leaves both outputs unchanged.
                string strBkFile = AppVariable.AppVariable.AppFilePath + "\\" + CNS_FAKE_ENC_NAME;
                System.IO.FileStream fsRead
                    = new System.IO.FileStream(strBkFile,
                                                System.IO.FileMode.Open,
                                                System.IO.FileAccess.Read,
                                                System.IO.FileShare.Read);
                bytData = new byte[CNS_INSDATE_LENGTH];
                //読み込む位置の移動
                fsRead.Seek(CNS_INSDATE_START_COL, System.IO.SeekOrigin.Begin);
                //読み込む
                fsRead.Read(bytData, 0, CNS_INSDATE_LENGTH);
                // Decoded as ASCII, so each byte becomes one character and the strings are 20 and
                // 16 characters long.
                installDate = System.Text.Encoding.ASCII.GetString(bytData);
                
                bytData = new byte[CNS_CRTKEY_LENGTH];
                
                fsRead.Seek(CNS_CRTKEY_START_COL, System.IO.SeekOrigin.Begin);
                fsRead.Read(bytData, 0, CNS_CRTKEY_LENGTH);
                CRT = System.Text.Encoding.ASCII.GetString(bytData);
                fsRead.Close();
                fsRead.Dispose();
            }
            catch
            { }
        }
        #endregion

        //---------------------------------------------------
        #region シャットダウン 015.09.03
        //---------------------------------------------------
        /// <summary>
        /// シャットダウン情報取得
        /// </summary>
        private static bool ShutDownWin()
        {
            bool bolRtn = false;
            byte[] bytValue = new byte[0];
            byte[] bytKey = new byte[1];

            try
            {
                // A null result means the registry value is absent.
                bytValue = SelectReg.getWinShutDownKey();
                if (bytValue != null)
                {
                    // The buffer size is asked for first and then filled by the decryption. Only
                    // the first decrypted byte is kept.
                    int bytOutSize = mcryptIF.ccaLib_getDecryptionBufferSize(bytValue, bytValue.Length);
                    byte[] bytOutData = new byte[bytOutSize];
                    mcryptIF.ccaLib_getDecryption(bytValue, bytValue.Length, bytOutData);

                    bytKey[0] = bytOutData[0];
                    bytOutData = null;
                }
                else
                {
                    bytKey = null;
                }
            }
            catch (Exception)
            {
                // A decryption failure is treated the same as a missing value.
                bytKey = null;
            }
            // The result is inverted: true, which ends the program, comes back exactly when
            // chkShutDown reports false.
            if (chkShutDown(bytKey).Equals(false))
            {
                bolRtn = true;
            }
            bytValue = null;
            return bolRtn;
        }
        /// <summary>
        /// シャットダウン状態チェック メモ：以前の値が空の場合にシャットダウン検出
        /// </summary>
        /// <param name="bytValue">シャットダウンの設定値</param>
        /// <returns>チェック結果</returns>
        private static bool chkShutDown(byte[] bytValue)
        {
            bool bolRtn = false;		//OSに影響を与える項目が全てOFFの時
            try
            {
                // Trace: the value is null while the previous value was present, so the result is
                // false and the program ends. Null after null gives true, so it keeps running. A
                // first byte of 1 gives false; any other first byte gives true.
                if (bytValue == null)
                {
                    if (bytBefUSB != null)
                    { return bolRtn; }
                }
                else if (bytValue[0] == USB_LOCK_ON)
                { return bolRtn; }
                bolRtn = true;
            }
            finally { bytBefUSB = bytValue; }
            return bolRtn;
        }
        #endregion

        //---------------------------------------------------
        #region プロセス チェック 015.09.03
        //---------------------------------------------------
        /// <summary>
        /// プロセスリストを取得
        /// </summary>
        /// <param name="strExeName">実行ファイル名</param>
        /// <returns>起動状態</returns>
        private static int getProcessName(string strExeName)
        {
            int numRtn = 0;
            string myName = System.Environment.UserName;
            string sUserName = "";
            object[] args = null;
            // WMIの照会オブジェクトとコマンドを作成します
            System.Management.ManagementObjectSearcher searcher = null;
            System.Management.ManagementObjectCollection objCollection = null;
            try
            {
                // Backslashes and quotes are escaped for the WQL string literal, and ".exe" is
                // appended, so callers pass the name without an extension.
                string strEscName = (strExeName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
                //------------------------------------------
                searcher = new System.Management.ManagementObjectSearcher(
                      "SELECT * FROM Win32_Process Where Name = '" + strEscName + ".exe'");
                // 結果を取得し、コレクション（複数形）の MO（単数形）の処理
                objCollection = searcher.Get();

                foreach (ManagementObject mo in objCollection)
                {
                    int.Parse(mo["ProcessId"].ToString());
                    args = new object[2];
                    // GetOwner fills args[0] with the user name and args[1] with the domain. Only
                    // the user name is compared with Environment.UserName, so the domain is
                    // ignored.
                    mo.InvokeMethod("GetOwner", args);
                    mo.Dispose();
                    sUserName = ((string)args[0]);
                    if (sUserName == myName)
                    {
                        // One matching process is enough. The result is 1 or 0, never a count.
                        numRtn = 1;
                        break;
                    }
                }
            }
            finally
            {
                args = null;
                if (searcher != null) { searcher.Dispose(); }
                searcher = null;
                if (objCollection != null) { objCollection.Dispose(); }
                objCollection = null;
            }
            return numRtn;
        }
        #endregion

        #region デバッグ用
        private static void debugprint(string msg)
        {
        }
        #endregion
    }
}
