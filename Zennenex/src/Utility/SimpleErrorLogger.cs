/*
 * Appends a timestamped entry holding the message to log.txt beside the executing assembly,
 * returning true on success and false if any step throws.
 */
using System;
using System.IO;

namespace Zennenex.Utility
{
    public class SimpleErrorLogger
    {
        public static bool LogError(string message)
        {
            try
            {
                //Append error description to log file.
                string logFile = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\log.txt";
                // AppendText creates the file if it is missing, and the using block flushes and
                // closes it before true is returned.
                using (StreamWriter sw = File.AppendText(logFile))
                {
                    sw.Write("\r\nLog Entry : ");
                    sw.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    sw.WriteLine("  :");
                    sw.WriteLine("  :{0}", message);
                    sw.WriteLine("-------------------------------");
                }
                return true;
            }
            catch
            {
                // Failures such as denied write access surface only as false.
                return false;
            }
        }
    }
}
