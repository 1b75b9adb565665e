/*
 * Sends a delivery item's files by FTP, one upload request per file, and tests the connection by
 * listing the configured folder. Every request is built by createRequest, which reads the
 * credentials and the passive flag from the plug-in settings. Test uses the FTPServer and MainPath
 * settings, while Send uses the server and path carried by the FTP_Template item.
 */
using System;
using System.IO;
using System.Net;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns
{
    /// <summary>Uploads the files of an item to the folder MainPath on the FTP server FTPServer (host or host:port).</summary>
    public class FTPPlugIn : DeliveryPlugIn
    {
        public FTPPlugIn() : base("PlugInFTP", "FTPServer", "MainPath", "UserName", "Password", "UsePassive")
        {
        }

        public string FTPServer
        {
            get { return GetSetting("FTPServer"); }
        }

        public string MainPath
        {
            get { return GetSetting("MainPath"); }
        }

        private FtpWebRequest createRequest(string server, string path, string method)
        {
            var request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + server + "/" + path.Trim('/')));
            request.Method = method;
            // Passive mode stays on unless the setting is exactly "false"; an empty or missing
            // setting keeps it on.
            request.UsePassive = GetSetting("UsePassive") != "false";
            request.Timeout = 30000;
            if (GetSetting("UserName") != "")
                request.Credentials = new NetworkCredential(GetSetting("UserName"), GetSetting("Password"));
            return request;
        }

        public override void Test()
        {
            using (createRequest(FTPServer, MainPath + "/", WebRequestMethods.Ftp.ListDirectory).GetResponse())
            {
            }
        }

        public override void Send(TemplateClass item, string[] files)
        {
            var ftpItem = (FTP_Template)item;
            foreach (string file in files)
            {
                FtpWebRequest request = createRequest(ftpItem.FTPServer, ftpItem.MainPath + "/" + Path.GetFileName(file), WebRequestMethods.Ftp.UploadFile);
                // The whole file is read into memory so that ContentLength can be set before the
                // request stream opens.
                byte[] content = File.ReadAllBytes(file);
                request.ContentLength = content.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(content, 0, content.Length);
                // Getting the response completes the upload and throws on a failed one, so the
                // files after it are not sent.
                using (request.GetResponse())
                {
                }
            }
        }
    }
}
