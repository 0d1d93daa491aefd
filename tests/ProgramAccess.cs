/*
 * Gives the tests reach into the static Program class and the private controls of FormSplash by
 * reflection. It also runs a test body in a fresh temporary working directory that is removed
 * afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using winlogsxp.Forms;
using Xunit;

// 作業ディレクトリ・レジストリ・Program の静的状態を共有するため、並列実行しない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace winlogsxp.Tests
{
    /// <summary>
    /// Program（internal static、private メンバー）をリフレクションで呼ぶ
    /// </summary>
    internal static class ProgramAccess
    {
        private const BindingFlags FLG_STATIC = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Program is looked up by name in the assembly that holds FormSplash, since the test
        /// project cannot name it in code.
        /// </summary>
        public static readonly Type mtypProgram = typeof(FormSplash).Assembly.GetType("winlogsxp.Program");

        public static object g_invoke(string strName, params object[] args)
        {
            // A missing name gives null and a NullReferenceException here. An exception thrown
            // inside the Program method arrives wrapped in TargetInvocationException.
            return mtypProgram.GetMethod(strName, FLG_STATIC).Invoke(null, args);
        }

        public static object g_getField(string strName)
        {
            return mtypProgram.GetField(strName, FLG_STATIC).GetValue(null);
        }

        public static void g_setField(string strName, object objValue)
        {
            mtypProgram.GetField(strName, FLG_STATIC).SetValue(null, objValue);
        }

        /// <summary>
        /// フォームの部品の表示文字列
        /// </summary>
        public static string g_getText(FormSplash frm, string strName)
        {
            // strName must be the name of a private instance field holding a Control, such as a
            // label.
            return ((Control)typeof(FormSplash).GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm)).Text;
        }

        /// <summary>
        /// 一時フォルダーを作業ディレクトリにして実行する
        /// </summary>
        public static void g_inTempDir(Action act)
        {
            string strBefore = Directory.GetCurrentDirectory();
            string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            Directory.SetCurrentDirectory(strDir);
            try
            {
                act();
            }
            finally
            {
                // The old directory is restored before the delete, since Windows will not delete a
                // directory that is still a process's current directory.
                Directory.SetCurrentDirectory(strBefore);
                Directory.Delete(strDir, true);
            }
        }
    }
}
