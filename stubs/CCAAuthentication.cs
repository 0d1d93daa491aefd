// 代替（stand-in）: メーカー製ライセンス認証ライブラリ CCAAuthentication の代わり。
// 入手できないため、ライセンス認証は常に拒否する。
namespace CCAAuthentication
{
    /// <summary>
    /// ライセンス認証
    /// </summary>
    public class CCAAuthentication
    {
        /// <summary>
        /// ライセンス認証（常に拒否）
        /// </summary>
        public bool CCAAuthentication_Licence(string exePath, string appFolder, bool flag)
        {
            return false;
        }
    }
}
