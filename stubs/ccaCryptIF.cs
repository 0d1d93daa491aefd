// 代替（stand-in）: メーカー製暗号ライブラリ ccaCryptIF の代わり。入手できないため、
// 呼ばれるメンバーだけを .NET の AES（CBC / PKCS7 / IV 0）で実装する。
using System;
using System.Security.Cryptography;

namespace ccaCryptIF
{
    /// <summary>
    /// 16バイト鍵による共通鍵暗号
    /// </summary>
    public class ccaCryptIF : IDisposable
    {
        private Aes maes = Aes.Create();

        /// <summary>
        /// 鍵セット
        /// </summary>
        public void ccaLib_setKey(byte[] key)
        {
            maes.Key = key;
            maes.IV = new byte[16];
        }

        /// <summary>
        /// 暗号文バッファサイズ取得
        /// </summary>
        public int ccaLib_getEncryptionBufferSize(int length)
        {
            return (length / 16 + 1) * 16;
        }

        /// <summary>
        /// 暗号化実行
        /// </summary>
        public void ccaLib_getEncryption(byte[] data, int length, byte[] output)
        {
            g_transform(maes.CreateEncryptor(), data, length).CopyTo(output, 0);
        }

        /// <summary>
        /// 平文バッファサイズ取得
        /// </summary>
        public int ccaLib_getDecryptionBufferSize(byte[] data, int length)
        {
            return g_transform(maes.CreateDecryptor(), data, length).Length;
        }

        /// <summary>
        /// 復号化実行
        /// </summary>
        public void ccaLib_getDecryption(byte[] data, int length, byte[] output)
        {
            g_transform(maes.CreateDecryptor(), data, length).CopyTo(output, 0);
        }

        public void Dispose()
        {
            maes.Dispose();
        }

        private static byte[] g_transform(ICryptoTransform transform, byte[] data, int length)
        {
            using (transform)
            {
                return transform.TransformFinalBlock(data, 0, length);
            }
        }
    }
}
