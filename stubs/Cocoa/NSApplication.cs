// Stand-in for macOS's NSApplication: loads Main.storyboard, makes and joins its objects as Cocoa would,
// then takes the user's clicks and typing from standard input and prints the window after each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSApplication : NSObject
	{
		public NSApplicationDelegate Delegate { get; set; }

		/// <summary>
		/// Does nothing here. In .NET for macOS it must run before any AppKit use, to set up the
		/// native runtime.
		/// </summary>
		public static void Init ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void Main (string[] args)
		{
			var app = new NSApplication ();
			var root = XDocument.Load (Path.Combine (AppContext.BaseDirectory, "Main.storyboard")).Root;
			var board = Storyboard.Load (root, app, Assembly.GetCallingAssembly ());
			board.ViewController.ViewDidLoad ();
			app.Delegate.DidFinishLaunching (new NSNotification ());
			board.Print ();
			string line;
			while ((line = Console.ReadLine ()) != null && line != "quit")
			{
				if (board.Handle (line.Split (' ')))
					board.Print ();
				else
					Console.WriteLine ("Input: click ID | type ID TEXT | select ID ROW COLUMN | quit");
			}
			app.Delegate.WillTerminate (new NSNotification ());
		}
	}

	class Storyboard
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
		internal readonly Dictionary<string, NSObject> Objects = new ();
		readonly Dictionary<string, Action> actions = new ();
		XElement root;
		NSApplication app;

		internal static Storyboard Load (XElement root, NSApplication app, Assembly program = null)
		{
			var board = new Storyboard { root = root, app = app };
			foreach (var e in root.DescendantsAndSelf ())
			{
				var o = Make (e, app, program);
				if (o != null)
					board.Objects[(string) e.Attribute ("id")] = o;
			}
			foreach (var outlet in root.Descendants ("outlet"))
			{
				var source = board.Objects[Owner (outlet)];
				source.GetType ().GetProperty ((string) outlet.Attribute ("property"), Members).SetValue (source, board.Objects[(string) outlet.Attribute ("destination")]);
			}
			foreach (var action in root.Descendants ("action"))
			{
				var sender = board.Objects[Owner (action)];
				board.actions[Owner (action)] = () => board.Send ((string) action.Attribute ("selector"), (string) action.Attribute ("target"), sender);
			}
			return board;
		}

		internal NSViewController ViewController => Objects.Values.OfType<NSViewController> ().First ();

		static string Owner (XElement connection) => (string) connection.Parent.Parent.Attribute ("id");

		static NSObject Make (XElement e, NSApplication app, Assembly program)
		{
			var name = (string) e.Attribute ("customClass");
			var type = name == null ? null : program?.GetTypes ().FirstOrDefault (t => t.GetCustomAttribute<RegisterAttribute> ()?.Name == name);
			if (type != null)
				return (NSObject) Activator.CreateInstance (type, Members, null, type.IsSubclassOf (typeof (NSViewController)) ? new object[] { new NativeHandle () } : null, null);
			return e.Name.LocalName switch
			{
				"application" => app,
				"textField" => new NSTextField (),
				"textView" => new NSTextView (),
				"button" => new NSButton (),
				"menuItem" => new NSMenuItem (),
				"tableView" => new NSTableView (e),
				"tableCellView" => new NSTableCellView (),
				_ => null,
			};
		}

		void Send (string selector, string target, NSObject sender)
		{
			// A target that is no storyboard object, such as the first responder placeholder,
			// reaches only the view controller and then the app delegate, whichever first has a
			// method with a matching Action selector. Cocoa instead walks the whole responder
			// chain.
			var receivers = Objects.TryGetValue (target, out var receiver) ? new[] { receiver } : new NSObject[] { ViewController, app.Delegate };
			foreach (var r in receivers)
			{
				var method = r.GetType ().GetMethods (Members).FirstOrDefault (m => m.GetCustomAttribute<ActionAttribute> ()?.Selector == selector);
				if (method != null)
				{
					method.Invoke (r, new object[] { sender });
					return;
				}
			}
		}

		internal bool Handle (string[] w)
		{
			var text = string.Join (" ", w.Skip (2)).Replace ("\\n", "\n");
			switch (w[0], w.Length > 1 ? Objects.GetValueOrDefault (w[1]) : null)
			{
				case ("click", _) when w.Length == 2 && actions.TryGetValue (w[1], out var click):
					click ();
					return true;
				case ("type", NSTextField field):
					field.StringValue = text;
					return true;
				case ("type", NSTextView view):
					view.Value = text;
					return true;
				case ("select", NSTableView table) when w.Length == 4 && int.TryParse (w[2], out var row) && int.TryParse (w[3], out var column):
					table.SelectedRow = row;
					table.SelectedColumn = column;
					return true;
			}
			return false;
		}

		internal void Print ()
		{
			foreach (var e in root.Descendants ("viewController").Elements ("view").Descendants ().Where (e => !e.Ancestors ("tableColumn").Any ()))
			{
				var id = (string) e.Attribute ("id") ?? "";
				switch (Objects.GetValueOrDefault (id))
				{
					case NSTextField field:
						Console.WriteLine ($"{id}: {Escape (field.StringValue)}");
						break;
					case NSTextView view:
						Console.WriteLine ($"{id}: {Escape (view.Value)}");
						break;
					case NSTableView table:
						for (var r = 0; r < table.Rows.Count; r++)
							Console.WriteLine ($"{id} {r}: {string.Join (" | ", table.Rows[r])}");
						break;
				}
			}
		}

		static string Escape (string text) => text.Replace ("\r", "\\r").Replace ("\n", "\\n");
	}
}
