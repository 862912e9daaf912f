// Stand-in for Xamarin.Mac's Foundation, which no registry serves and which does not run on Linux.
using System;
using System.Diagnostics;
using System.IO;

namespace Foundation
{
    public class RegisterAttribute(string name) : Attribute
    {
        public string Name => name;
    }

    public class ExportAttribute(string selector) : Attribute
    {
        public string Selector => selector;
    }

    public class ActionAttribute(string selector) : ExportAttribute(selector);

    public class OutletAttribute : Attribute;

    public class NSObject : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub, unlike Xamarin.Mac, where Dispose releases the native object
        /// the wrapper holds.
        /// </summary>
        public void Dispose() { }
    }

    public class NSNotification : NSObject;

    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();
        /// <summary>
        /// Gives the program's base directory here, not an application bundle as on macOS.
        /// </summary>
        public string BundlePath => AppContext.BaseDirectory.TrimEnd('/');
    }

    public class NSString(string str) : NSObject
    {
        public NSString DeleteLastPathComponent() => new NSString(Path.GetDirectoryName(str));
        public override string ToString() => str;
    }

    public class NSUrl : NSObject
    {
        public string Path;
    }

    // Runs a real process of this machine, its standard output into the pipe.
    public class NSTask : NSObject
    {
        Process process;
        public string LaunchPath;
        public string[] Arguments;
        public NSPipe StandardOutput;

        public void Launch()
        {
            process = Process.Start(new ProcessStartInfo(LaunchPath, Arguments) { RedirectStandardOutput = true });
            StandardOutput.ReadHandle.Reader = process.StandardOutput;
        }

        public void WaitUntilExit() => process.WaitForExit();
    }

    public class NSPipe : NSObject
    {
        public NSFileHandle ReadHandle = new NSFileHandle();
    }

    public class NSFileHandle : NSObject
    {
        internal TextReader Reader;
        public NSData ReadDataToEndOfFile() => new NSData(Reader.ReadToEnd());
    }

    public class NSData(string text) : NSObject
    {
        public override string ToString() => text;
    }
}
