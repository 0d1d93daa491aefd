using System.Windows.Forms;

namespace Viewer.AppMethod
{
    /// <summary>
    /// Holds only title constants, and the information and question titles use the same text.
    /// </summary>
    class Msg
    {
        // 確認タイトル
        private const string MSG_INFO_TITLE = "確認";
        // 問合せタイトル
        private const string MSG_QUE_TITLE = "確認";
        // エラータイトル
        private const string MSG_ERR_TITLE = "エラー";
        // 警告タイトル
        private const string MSG_WAR_TITLE = "警告";
        
		#region 各種メッセージ定義

        public Msg(){}

        #endregion
    }
}
