/*
 * Starts the app: initializes the Cocoa runtime, then runs the main event loop.
 */
using AppKit;

namespace AssetImport
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
