// 代替（stand-in）: Windows の WMI（System.Management）の代わり。WMI はこのマシンにないため、
// プログラムが発行する唯一の照会 "SELECT * FROM Win32_Process Where Name = 'X.exe'" だけに、
// このマシンで動いているプロセス（/proc）から答える。
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// WMI 照会
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private string mstrName;

        public ManagementObjectSearcher(string query)
        {
            // Only this one Win32_Process name query is accepted, and any other query throws
            // NotSupportedException, unlike WMI, which runs any valid WQL.
            Match match = Regex.Match(query, @"^SELECT \* FROM Win32_Process Where Name = '((?:[^'\\]|\\.)*)'$", RegexOptions.IgnoreCase);
            if (match.Success == false)
            {
                throw new NotSupportedException(query);
            }
            mstrName = Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1");
        }

        /// <summary>
        /// 名前が一致するプロセスを取得する
        /// </summary>
        public ManagementObjectCollection Get()
        {
            List<ManagementObject> lstObject = new List<ManagementObject>();
            foreach (string strDir in Directory.GetDirectories("/proc"))
            {
                uint numPid;
                if (uint.TryParse(Path.GetFileName(strDir), out numPid) == false)
                {
                    continue;
                }
                try
                {
                    // プログラム、またはそれが実行するスクリプト（最初のオプション以外の引数）
                    string[] strArgs = File.ReadAllText(strDir + "/cmdline").Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                    // Unlike WMI, which matches the image name only, a process here also matches
                    // on its first non-option argument, such as a script.
                    IEnumerable<string> strNames = strArgs.Take(1).Concat(strArgs.Skip(1).Where(s => !s.StartsWith("-")).Take(1));
                    if (strNames.Any(s => string.Equals(g_getExeName(s), mstrName, StringComparison.OrdinalIgnoreCase)))
                    {
                        lstObject.Add(new ManagementObject(numPid, File.ReadAllLines(strDir + "/status")));
                    }
                }
                catch (IOException)
                {
                    // 照会中に終了したプロセス
                }
            }
            return new ManagementObjectCollection(lstObject);
        }

        public void Dispose()
        {
        }

        private static string g_getExeName(string strPath)
        {
            return strPath.Substring(strPath.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }
    }

    /// <summary>
    /// 照会結果
    /// </summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private List<ManagementObject> mlstObject;

        internal ManagementObjectCollection(List<ManagementObject> lstObject)
        {
            mlstObject = lstObject;
        }

        public IEnumerator GetEnumerator()
        {
            return mlstObject.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Win32_Process の1件
    /// </summary>
    public class ManagementObject : IDisposable
    {
        private uint mnumPid;
        private string mstrUid;

        internal ManagementObject(uint numPid, string[] strStatus)
        {
            mnumPid = numPid;
            mstrUid = strStatus.First(s => s.StartsWith("Uid:")).Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
        }

        public object this[string propertyName]
        {
            get
            {
                // Only ProcessId is served, while WMI serves every Win32_Process property.
                if (propertyName != "ProcessId")
                {
                    throw new NotSupportedException(propertyName);
                }
                return mnumPid;
            }
        }

        /// <summary>
        /// GetOwner: args[0] に所有者のユーザー名（/etc/passwd）を入れる
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "GetOwner")
            {
                throw new NotSupportedException(methodName);
            }
            // Only args[0] is set, whereas WMI also returns the domain in args[1], and 0 comes
            // back even when no user matches.
            args[0] = File.ReadAllLines("/etc/passwd").Select(s => s.Split(':'))
                          .Where(s => s.Length > 2 && s[2] == mstrUid).Select(s => s[0]).FirstOrDefault();
            return 0u;
        }

        public void Dispose()
        {
        }
    }
}
