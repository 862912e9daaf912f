/*
 * Registers the Cocoa application delegate as AppDelegate; its launch and termination hooks are
 * empty, so no setup or cleanup runs.
 */
using AppKit;
using Foundation;

namespace AssetImport
{
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        public AppDelegate()
        {
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
        }

        public override void WillTerminate(NSNotification notification)
        {
        }
    }
}
