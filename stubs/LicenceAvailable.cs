// 代替（stand-in）: メーカー製ライブラリ CCALib の LicenceAvailable の代わり。
// 入手できないため、ライセンス期限の確認はレジストリや日付によらず常に Error を返す。
using System;

namespace CCALib
{
    /// <summary>
    /// ライセンス期限
    /// </summary>
    public class LicenceAvailable
    {
        public enum eArraive
        {
            Error,
            Lapse,
            License,
            NonLicense,
        }

        public int AvailCount = 0;

        /// <summary>
        /// レジストリ読込（何も読まない）
        /// </summary>
        public void readReg()
        {
        }

        /// <summary>
        /// 期限確認（常に Error）
        /// </summary>
        public eArraive chkLapse(out double seconds, out DateTime start)
        {
            seconds = 0;
            start = DateTime.MinValue;
            return eArraive.Error;
        }

        /// <summary>
        /// 期限確認（常に Error）
        /// </summary>
        public eArraive chkLapse(out int availableCount, out DateTime start)
        {
            availableCount = 0;
            start = DateTime.MinValue;
            return eArraive.Error;
        }
    }
}
