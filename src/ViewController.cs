/*
 * Drives a window that lets the user pick one FBX file, shows its path in a label, and converts it
 * by running an AssetImporter tool beside the app bundle. The label is the shared state:
 * ClickedButton fills it through the open panel, and ExportModel or ExportAnimation read it,
 * derive an output path with a new extension, and pass mode, input and output as arguments to Run.
 * Run launches the tool as a child process and waits for it to finish.
 */
using System;

using AppKit;
using Foundation;

namespace AssetImport
{
    [Register("ViewController")]
    public class ViewController : NSViewController
    {
        #region Computed Properties
		#endregion

		#region Constructors
		public ViewController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Private Variables
        #endregion

        #region Public Variables
        [Outlet]
        private NSTextField ClickedLabel { get; set; }
        #endregion

        #region Overrides
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public override NSObject RepresentedObject
        {
            get
            {
                return base.RepresentedObject;
            }
            set
            {
                base.RepresentedObject = value;
            }
        }
        #endregion

        #region Public Methods
        [Action("ClickedButton:")]
		private void ClickedButton(NSObject sender)
		{
            // If the panel is cancelled, the label is set to an empty string.
            ClickedLabel.StringValue = ShowOpenPanel(sender);
		}

        [Export("openDocument:")]
        private string ShowOpenPanel(NSObject sender)
        {
            string result = string.Empty;

            using (NSOpenPanel openPanel = new NSOpenPanel())
            {
                openPanel.AllowsMultipleSelection = false;
                openPanel.CanChooseFiles = true;
                openPanel.CanChooseDirectories = false;

                openPanel.AllowedFileTypes = new string[] { "fbx" };

                openPanel.Prompt = "開く";
                openPanel.Title = "AssetImport";

                // RunModal returns a positive response only when the user confirms; cancelling
                // leaves result empty.
                if (openPanel.RunModal() > 0)
                {
                    result = openPanel.Url.Path;
                }
            }
            return result;
        }

        [Action("ExportModel:")]
        private void ExportModel(NSObject sender)
        {
            // Swaps the input extension, e.g. /models/hero.fbx becomes /models/hero.mdl beside the
            // source file.
            string outputPath = System.IO.Path.ChangeExtension(ClickedLabel.StringValue, ".mdl");
            var path = new NSString(Foundation.NSBundle.MainBundle.BundlePath);
            // Strips the bundle name, e.g. /Applications/AssetImport.app becomes /Applications, so
            // the tool must sit next to the app.
            var parentPath = path.DeleteLastPathComponent();
            System.Console.WriteLine(parentPath);
            Run(parentPath + "/AssetImporter", "model", ClickedLabel.StringValue, outputPath);
        }

        [Action("ExportAnimation:")]
        private void ExportAnimation(NSObject sender)
        {
            string outputPath = System.IO.Path.ChangeExtension(ClickedLabel.StringValue, ".ani");
            var path = new NSString(Foundation.NSBundle.MainBundle.BundlePath);
            var parentPath = path.DeleteLastPathComponent();
            Run(parentPath + "/AssetImporter", "anim", ClickedLabel.StringValue, outputPath);
        }
        #endregion

        #region Private Methods
        private static string Run(string launchPath, params string[] launchArgs)
        {
            string result = string.Empty;
            try
            {
                NSPipe pipe = new NSPipe();
                NSTask task = new NSTask()
                {
                    LaunchPath = launchPath,
                    Arguments = launchArgs,
                    StandardOutput = pipe
                };
                task.Launch();
                // Output is drained to end of file before waiting, so the child cannot block on a
                // full pipe while this side waits for it to exit.
                result = pipe.ReadHandle.ReadDataToEndOfFile().ToString();
                task.WaitUntilExit();
                task.Dispose();
            }
            catch (Exception ex)
            {
                // Launch failures are only logged; callers then get an empty string.
                Console.WriteLine("launchctl failed: " + ex);
            }
            return result;
        }

        private void ReleaseDesignerOutlets()
        {
            // The null check and reset make a second call do nothing.
            if (ClickedLabel != null)
            {
                ClickedLabel.Dispose();
                ClickedLabel = null;
            }
        }
        #endregion
    }
}
