// Stand-in for Xamarin.Mac's AppKit, which no registry serves and which does not run on Linux:
// it loads Main.storyboard and clicks a button for each of its titles typed on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSApplication : NSObject
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;

        public NSApplicationDelegate Delegate { get; set; }

        /// <summary>
        /// Does nothing in this stub, unlike Xamarin.Mac, where Init sets up the native runtime
        /// before any other AppKit use.
        /// </summary>
        public static void Init() { }

        /// <summary>
        /// This stub returns once standard input ends, after calling WillTerminate, unlike
        /// Xamarin.Mac, where Main hands control to the Cocoa event loop.
        /// </summary>
        public static void Main(string[] args)
        {
            var storyboard = XDocument.Load(Path.Combine(NSBundle.MainBundle.BundlePath, "Main.storyboard"));
            var objects = new Dictionary<string, object>();
            foreach (var e in storyboard.Descendants())
            {
                var name = (string)e.Attribute("customClass");
                if (name != null)
                    objects[(string)e.Attribute("id")] = Activator.CreateInstance(Assembly.GetEntryAssembly().GetTypes().Single(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == name),
                        e.Name == "viewController" ? new object[] { IntPtr.Zero } : null);
                else if (e.Name == "textField" || e.Name == "application")
                    objects[(string)e.Attribute("id")] = e.Name == "textField" ? new NSTextField() : new NSApplication();
            }
            foreach (var outlet in storyboard.Descendants("outlet"))
            {
                var owner = objects[(string)outlet.Parent.Parent.Attribute("id")];
                owner.GetType().GetProperty((string)outlet.Attribute("property"), Members).SetValue(owner, objects[(string)outlet.Attribute("destination")]);
            }
            foreach (var controller in objects.Values.OfType<NSViewController>())
                controller.ViewDidLoad();
            var app = objects.Values.OfType<NSApplication>().Single();
            app.Delegate.DidFinishLaunching(new NSNotification());
            var actions = storyboard.Descendants("button").ToDictionary(b => (string)b.Element("buttonCell").Attribute("title"), b => b.Descendants("action").Single());
            Console.WriteLine("Buttons: " + string.Join(", ", actions.Keys));
            for (string line; (line = Console.ReadLine()) != null;)
            {
                if (actions.TryGetValue(line, out var action))
                {
                    var target = objects[(string)action.Attribute("target")];
                    target.GetType().GetMethods(Members).Single(m => m.GetCustomAttribute<ExportAttribute>()?.Selector == (string)action.Attribute("selector"))
                        .Invoke(target, new object[] { new NSObject() });
                    Console.WriteLine("Label: " + objects.Values.OfType<NSTextField>().Single().StringValue);
                }
                else
                    Console.WriteLine("No such button: " + line);
            }
            app.Delegate.WillTerminate(new NSNotification());
        }
    }

    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification) { }
        public virtual void WillTerminate(NSNotification notification) { }
    }

    public class NSViewController : NSObject
    {
        /// <summary>
        /// The handle is ignored here, unlike Xamarin.Mac, where it binds the managed object to an
        /// existing native view controller.
        /// </summary>
        public NSViewController(IntPtr handle) { }
        public virtual void ViewDidLoad() { }
        public virtual NSObject RepresentedObject { get; set; }
    }

    public class NSTextField : NSObject
    {
        public string StringValue { get; set; } = string.Empty;
    }

    public class NSOpenPanel : NSObject
    {
        public bool AllowsMultipleSelection, CanChooseFiles, CanChooseDirectories;
        public string[] AllowedFileTypes;
        public string Prompt, Title;
        public NSUrl Url;

        // Reads a path: an existing file of an allowed type confirms it, anything else cancels.
        public nint RunModal()
        {
            Console.WriteLine(Title + ": " + Prompt + " (" + string.Join(", ", AllowedFileTypes) + ")");
            var path = Console.ReadLine();
            if (!File.Exists(path) || !AllowedFileTypes.Contains(Path.GetExtension(path).TrimStart('.')))
                return 0;
            Url = new NSUrl { Path = path };
            return 1;
        }
    }
}
