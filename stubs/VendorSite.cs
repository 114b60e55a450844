// Stand-in for the vendor's web site, which no run here may reach: registered with WebRequest.RegisterPrefix
// for https://www.vendor.example/, it serves each path from a local folder (as a FileWebRequest).
using System;
using System.IO;
using System.Net;

namespace CryptoRegLib.Stubs
{
    public class VendorSite : IWebRequestCreate
    {
        private readonly string _strFolder;

        private VendorSite(string strFolder)
        {
            _strFolder = strFolder;
        }

        public static void Register(string strFolder)
        {
            WebRequest.RegisterPrefix("https://www.vendor.example/", new VendorSite(strFolder));
        }

        public WebRequest Create(Uri uri)
        {
            return WebRequest.Create(new Uri(Path.Combine(_strFolder, uri.AbsolutePath.TrimStart('/'))));
        }
    }
}
