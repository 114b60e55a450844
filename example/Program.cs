/*
 * Sets up a clsReg for this program from up to three optional arguments. It runs the registration
 * check once, prints the result with the trial value left, and shows the stored registration only
 * when the check passes.
 */
using System;
using System.IO;
using System.Reflection;
using CryptoRegLib;
using CryptoRegLib.Stubs;

namespace Example
{
    // A protected desktop program's start: Example.exe [RegAppName] [ProtectionType] [Protectionvalue]
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            VendorSite.Register(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vendor"));
            var objReg = new clsReg();
            // With no arguments, the defaults are app cialot4, mode Attempts and a value of 3.
            objReg.ApplicationName = args.Length > 0 ? args[0] : "cialot4";
            objReg.RegAppName = objReg.ApplicationName;
            objReg.RegSectionName = "Example";
            objReg.Passwordcode = 2468;
            objReg.Pathname = Assembly.GetExecutingAssembly().Location;
            // Enum.Parse takes a member name, matched case-sensitively, and throws on an unknown
            // one, which ends the program before any check.
            objReg.ProtectionType = args.Length > 1 ? Enum.Parse(typeof(ProtectionType), args[1]) : ProtectionType.Attempts;
            objReg.Protectionvalue = args.Length > 2 ? args[2] : "3";
            objReg.MaxAttempt = 3;
            bool blnRegistered = objReg.CheckReg();
            Console.WriteLine("CheckReg: " + blnRegistered + ", Protectionvalue: " + objReg.Protectionvalue);
            if (blnRegistered)
            {
                objReg.ShowReg();
            }
        }
    }
}
