/*
 * Starts the macOS app by initializing AppKit and then handing control to its main event loop.
 */
using AppKit;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;

//Foundation>接触部境界線　Cocoa>Apple製GUI
class Program
{
    static void Main(string[] args)
    {
        NSApplication.Init();
        NSApplication.Main(args);
    }
}
