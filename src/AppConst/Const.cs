/*
 * Holds the shared literals: the dialog title, folder and file-name fragments, result and on/off
 * code values, form offsets, log-output key names and the INI section and entry for the filter
 * path. The folder, INI, database and DB-directory fragments begin with a backslash, so they are
 * appended straight onto a base directory without adding a separator. There is no state and
 * nothing to initialise.
 */
namespace AppConst
{
    public static class AppConst
    {
        //===============================================検討用
        public const string MSGBOX_TITLE = "発見伝Notice";
        public const string CNS_APP_FOLDER = "\\ZenveTo\\発見伝Notice";
        public const string CNS_INI_FILE = @"\DirectoryWatcher.ini";
        public const string CNS_DB_NAME = @"\ManagerDB.sdf";
        public const string CNS_DB_DIR = @"\DB";

        public const string strFileActionCode = "002";
        public const string strApliCode = "001";
        /// <summary>
        /// Error result value, kept negative so it cannot collide with the 1 and 2 codes below.
        /// </summary>
        public const int iErroCode = -1;
        public const int controlEffectiveCode = 2; //有効を意味する用コード値
        public const int controlInvalidityCode = 1; //無効を意味する用コード値

        public const int CNS_FORM_SETTING_X = 25; //X方向表示途中からの(縁は除外)
        public const int CNS_FORM_SETTING_Y = 25; //Y方向表示途中からの(縁は除外)

        /// <summary>
        /// Button states reuse the same pairing as the control codes above: 1 is off or invalid, 2
        /// is on or effective.
        /// </summary>
        public const int CNS_BUTTON_OFF = 1; //ボタンが取る値OFF
        public const int CNS_BUTTON_ON = 2; //ボタンが取る値ON

        public const string CNS_WARNING_ALLLOG = "全警告ログ";

        /// <summary>
        /// The default output directory is empty, so only the file name out.csv is set by default.
        /// </summary>
        public const string CNS_DEFAULT_DIRECTORY = "";
        public const string CNS_DEFAULT_FILE_NAME = "out.csv";
        // ログファイル出力用
        public const string CNS_FILEACTION_TIMESTART = "fileActionTimeStart";
        public const string CNS_FILEACTION_TIMEEND = "fileActionTimeEnd";
        public const string CNS_FILEACTION_LST = "fileActionLst";
        public const string CNS_USERID = "userID";
        // ログファイル出力用
        public const string CNS_ACTIONTIMESTART = "actionTimeStart";
        public const string CNS_ACTIONTIMEEND = "actionTimeEnd";
        public const string CNS_ACTIONNAMELST = "actionName";

        //-----------------------------------------
        public const string CNS_INI_SECTION_FILTER = "FILTER";
        public const string CNS_INI_ENTRY_FILTER = "FPATH";
        //-----------------------------------------
        //======================================

    }
}
