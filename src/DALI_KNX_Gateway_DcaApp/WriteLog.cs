/*
 * Appends timestamped lines to a text log kept per project and device. The instance method
 * forwards to the static one. The static one holds a shared lock, builds a folder path from
 * MainWindowVm's directory, the project id and the device's individual address, creates the folder
 * and file if missing, then appends one line.
 */
using DALI_KNX_Gateway_DcaApp.ViewModel;
using Knx.Ets.Sdk;
using System;
using System.IO;
using System.Text;

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// 日志打印类
    /// </summary>
    public class WriteLog
    {
        /// <summary>
        /// Static, so writers from every instance and thread share one lock and their lines never
        /// interleave.
        /// </summary>
        static readonly object obj = new object();
        /// <summary>
        /// 日志打印
        /// </summary>
        /// <param name="title">日志标题</param>
        /// <param name="content">日志内容</param>
        public void WritingLog(string title,string content)
        {
            WriteLogs(title, content);
        }

        /// <summary>
        /// 日志打印
        /// </summary>
        /// <param name="title">日志标题</param>
        /// <param name="content">日志内容</param>
        public static void WriteLogs(string title, string content)
        {
            lock (obj)
            {
                string basePath = AppDomain.CurrentDomain.BaseDirectory;//当前应用程序所在的目录
                // This value only gates the write; the next line replaces it.
                if (!string.IsNullOrEmpty(basePath))//不为空
                {

                    // Needs MainWindowVm._project and DeviceWrapper._device to be set before the
                    // first call.
                    basePath = MainWindowVm.DirectoryPath + "\\MelmeMex_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + "_log";//日志存放路径

                    //不存在文件夹，则创建
                    if (!Directory.Exists(basePath))
                    {
                        Directory.CreateDirectory(basePath);
                    }

                    //必须具有操作权限，否则会报未经授权拒绝该路径的操作
                    basePath += "\\Log.txt";//文件绝对路径    

                    //文件不存在，则创建
                    if (!File.Exists(basePath))
                    {
                        FileStream fileStream = File.Create(basePath);//不存在，则创建

                        // Closing the new file releases its handle before the StreamWriter below
                        // reopens it.
                        fileStream.Close();
                    }

                    if (File.Exists(basePath))
                    {
                        // Opens in append mode with the platform default encoding.
                        StreamWriter streamWriter = new StreamWriter(basePath, true, Encoding.Default);//为true是追加

                        // The timestamp follows the current culture's date format.
                        streamWriter.WriteLine($"{DateTime.Now}  {title}  Content：{content}");

                        streamWriter.Close();
                    }
                }
            }

        }
    }
}
