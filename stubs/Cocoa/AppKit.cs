// Stand-in for macOS's AppKit: only the members that src/ uses. Panels and alerts talk on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSView : NSObject
	{
	}

	public class NSButton : NSView
	{
	}

	public class NSMenuItem : NSObject
	{
	}

	public class NSTextField : NSView
	{
		public string StringValue { get; set; } = "";
	}

	public class NSTextView : NSView
	{
		public string Value { get; set; } = "";
	}

	public class NSTableCellView : NSView
	{
		public NSTextField TextField { get; set; }
	}

	public class NSTableColumn : NSObject
	{
		public string Identifier { get; set; }
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount (NSTableView tableView) => 0;
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem (NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	public class NSTableView : NSView
	{
		readonly XElement element;
		readonly NSTableColumn[] columns;
		internal List<string[]> Rows = new ();

		internal NSTableView (XElement element)
		{
			this.element = element;
			columns = element.Descendants ("tableColumn").Select (c => new NSTableColumn { Identifier = (string) c.Attribute ("identifier") }).ToArray ();
		}

		public NSTableViewDataSource DataSource { get; set; }

		public NSTableViewDelegate Delegate { get; set; }

		public nint SelectedRow { get; internal set; } = -1;

		public nint SelectedColumn { get; internal set; } = -1;

		public void ReloadData ()
		{
			// Builds every row's text at once from each cell's text field, leaving null where the
			// delegate returns no table cell view. The real NSTableView asks its delegate only for
			// the rows it shows.
			Rows = Enumerable.Range (0, (int) DataSource.GetRowCount (this))
				.Select (r => columns.Select (c => (Delegate.GetViewForItem (this, c, r) as NSTableCellView)?.TextField?.StringValue).ToArray ())
				.ToList ();
		}

		public NSView MakeView (string identifier, NSObject owner)
		{
			var prototype = element.Descendants ("tableCellView").FirstOrDefault (c => (string) c.Attribute ("identifier") == identifier);
			return prototype == null ? null : (NSView) Storyboard.Load (prototype, null).Objects[(string) prototype.Attribute ("id")];
		}
	}

	public class NSViewController : NSObject
	{
		protected NSViewController (NativeHandle handle)
		{
		}

		public virtual void ViewDidLoad ()
		{
		}

		public virtual NSObject RepresentedObject { get; set; }
	}

	public class NSApplicationDelegate : NSObject
	{
		public virtual void DidFinishLaunching (NSNotification notification)
		{
		}

		public virtual void WillTerminate (NSNotification notification)
		{
		}
	}

	public class NSSavePanel : NSObject
	{
		public string Title { get; set; }
		public string[] AllowedFileTypes { get; set; }
		public string NameFieldStringValue { get; set; }
		public NSUrl Url { get; private set; }

		public nint RunModal ()
		{
			Console.WriteLine ($"{GetType ().Name}: {Title} [{string.Join (", ", AllowedFileTypes)}] {NameFieldStringValue}");
			var path = Console.ReadLine ();
			Url = string.IsNullOrEmpty (path) ? null : new NSUrl (path);
			return Url == null ? 0 : 1;
		}
	}

	public class NSOpenPanel : NSSavePanel
	{
		public bool AllowsMultipleSelection { get; set; }
		public bool CanChooseDirectories { get; set; }
	}

	public enum NSAlertStyle
	{
		Warning,
		Informational,
		Critical
	}

	public class NSAlert : NSObject
	{
		readonly List<string> buttons = new ();
		public string MessageText { get; set; }
		public string InformativeText { get; set; }
		public NSAlertStyle AlertStyle { get; set; }

		public void AddButton (string title)
		{
			buttons.Add (title);
		}

		public nint RunModal ()
		{
			Console.WriteLine ($"{AlertStyle} alert: {MessageText} / {InformativeText} [{string.Join ("] [", buttons.DefaultIfEmpty ("OK"))}]");
			// Always returns 1000 immediately, which is AppKit's response for the first button.
			// The real alert waits and returns the response of whichever button the user clicks.
			return 1000;
		}
	}

	public class NSWorkspace : NSObject
	{
		public static NSWorkspace SharedWorkspace { get; } = new ();

		public bool OpenUrl (NSUrl url)
		{
			Console.WriteLine ("Default browser opens " + url);
			return true;
		}
	}
}
