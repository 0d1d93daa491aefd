using System;
using System.Windows.Forms;

namespace AppVariable
{
    public static class AppVariable
    {
        public static string AppFilePath = Environment.GetEnvironmentVariable("SystemDrive") + @"\CCAssociates\発見伝Notice";
        /// <summary>
        /// Computed once when the class initializes, so later changes to AppFilePath are not picked
        /// up here.
        /// </summary>
        public static string AppDBPath = AppFilePath + @"\DB";
    }
}
