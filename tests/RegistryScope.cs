/*
 * Runs a test body and then puts one registry value, and the key above it, back to how they were
 * before.
 */
using System;
using Microsoft.Win32;

namespace winlogsxp.Tests
{
    /// <summary>
    /// 試験の間だけ発見伝Notice のレジストリ値を使い、試験前の状態に戻す
    /// </summary>
    internal static class RegistryScope
    {
        private const string STR_TOP_PATH = @"SOFTWARE\ZenveTo";
        public const string STR_REG_PATH = STR_TOP_PATH + @"\発見伝Notice";

        public static void g_use(RegistryKey root, string strName, Action act)
        {
            bool bolTopExisted = root.OpenSubKey(STR_TOP_PATH) != null;
            RegistryKey registryKey = root.OpenSubKey(STR_REG_PATH);
            // objBefore is null both when the key was absent and when only the value was absent.
            object objBefore = registryKey == null ? null : registryKey.GetValue(strName);
            try
            {
                act();
            }
            finally
            {
                if (bolTopExisted == false)
                {
                    // If the top key did not exist, the whole tree created during the test is
                    // removed.
                    root.DeleteSubKeyTree(STR_TOP_PATH);
                }
                else if (objBefore == null)
                {
                    // DeleteValue with false does not throw when the value is already gone.
                    root.CreateSubKey(STR_REG_PATH).DeleteValue(strName, false);
                }
                else
                {
                    root.CreateSubKey(STR_REG_PATH).SetValue(strName, objBefore);
                }
            }
        }
    }
}
