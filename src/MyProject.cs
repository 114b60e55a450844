using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.VisualBasic.Devices;

namespace CryptoRegLib.My
{
    // VB's My objects, as the VB compiler makes them for a class library
    internal static class MyProject
    {
        public static readonly Computer Computer = new Computer();
        public static readonly User User = new User();
    }
}
