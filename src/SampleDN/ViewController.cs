/*
 * Drives the main window. On load it connects a table to a MyTableDataSource and MyTableDelegate
 * pair, shows the .NET runtime description, and writes a timestamp into a new temporary file.
 * Button actions cycle the table through three fixed data sets, save or load the text view's
 * contents through file panels, show a confirmation alert, and open a website. The data source,
 * the delegate and the count field are shared between ViewDidLoad and button1, which rebuilds the
 * pair on each click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Diagnostics;
using AppKit;
using Foundation;
using ObjCRuntime;
using UniformTypeIdentifiers;

namespace SampleDN
{
	[Register ("ViewController")]
	public class ViewController : NSViewController
	{
		/// <summary>
		/// The table delegate keeps its own reference to this instance, so whenever this field is
		/// replaced the delegate must be rebuilt too.
		/// </summary>
		private   MyTableDataSource dataSource; 
		/// <summary>
		/// Selects which data set button1 shows next; it moves through 1, 2 and 3, and resets to 0
		/// on the third set.
		/// </summary>
		private int count=0;

	    protected ViewController (NativeHandle handle) : base (handle)
	    {
	        // This constructor is required if the view controller is loaded from a xib or a storyboard.
	        // Do not put any initialization here, use ViewDidLoad instead.
	    }

	    // Do not use field initializers for this class. They should be placed in the ViewDidLoad

	    public override void ViewDidLoad ()
	    {
	        base.ViewDidLoad();
            // Initialize and set the data source
            dataSource = new MyTableDataSource();
            // The table gets its row count from the data source, and the delegate reads each cell
            // from Items by row index and column identifier.
            table1.DataSource = dataSource;

            // Initialize and set the custom table view delegate
            table1.Delegate = new MyTableDelegate(dataSource);

            // Add some example data
	    	dataSource.Items.Add(new MyRowData { Col1 = "猫", Col2 = "Cat", Col3 = "餌" });
	    	dataSource.Items.Add(new MyRowData { Col1 = "野鳥", Col2 = "Bird", Col3 = "鳥の餌" });
	    	dataSource.Items.Add(new MyRowData { Col1 = "雀", Col2 = "Bird", Col3 = "鳥の餌" });
	    	dataSource.Items.Add(new MyRowData { Col1 = "鳩", Col2 = "Bird", Col3 = "鳥の餌" });
	    	dataSource.Items.Add(new MyRowData { Col1 = "カラス", Col2 = "Bird", Col3 = "鳥の餌" });
            // Reload the table view to show the new data
            table1.ReloadData();
	    
			// Do any additional setup after loading the view.
			label1.StringValue = RuntimeInformation.FrameworkDescription;
			// 一時ファイルのパスを取得
			string path = Path.GetTempFileName();
			// ファイルから文字列を取得
			string text = File.ReadAllText(path);
			// GetTempFileName creates a new empty file, so the text written is just the timestamp
			// followed by CRLF.
			text =  DateTime.Now.ToString() + "\r\n" + text;
			File.WriteAllText(path, text);
			textfield1.StringValue = path;
			label2.StringValue = DateTime.Now.ToString();
	    }

		/// <summary>
		/// Appends only to the caller's list; the table reads dataSource.Items, so this does not
		/// change what is shown.
		/// </summary>
		static void AddRow(string newItem, List<string> tableData)
		{
			tableData.Add(newItem);
		}

		// #r"nuget:AppKit, 0.1.132902" を使用後、ビルドするとエラーとなるのでAppKit.NSSavePanel()を使用する。
 		static void ShowSavePanelAndSave(string text) {
 		    // The panel is restricted to the txt extension and suggests a default file name.
 		    NSSavePanel savePanel = new NSSavePanel {
 		        Title = "Save Text File",
 		        AllowedFileTypes = new[] { "txt" },
 		        NameFieldStringValue = "Untitled.txt"
 		    };

 		    // RunModal returns 1 when the user confirms; on cancel nothing is written and no alert
 		    // appears.
 		    if (savePanel.RunModal() == 1) { // 1 = "OK"
 		        try {
 		            // WriteAllText overwrites an existing file. Any exception here is shown to the
 		            // user as a critical alert that includes its message.
 		            System.IO.File.WriteAllText(savePanel.Url.Path, text);
 		            NSAlert alert = new NSAlert {
 		                MessageText = "File saved successfully!",
 		                AlertStyle = NSAlertStyle.Informational
 		            };
 		            alert.RunModal();
 		        } catch (Exception ex) {
 		            NSAlert alert = new NSAlert {
 		                MessageText = "Error saving file",
 		                InformativeText = ex.Message,
 		                AlertStyle = NSAlertStyle.Critical
 		            };
 		            alert.RunModal();
 		        }
 		    }
		}

		public override NSObject RepresentedObject {
	        get {
	            return base.RepresentedObject;
	        }
	        set {
	            base.RepresentedObject = value;
	            // Update the view, if already loaded.
	        }
	    }
 
		[Outlet]
		AppKit.NSTextField label1 { get; set; }
	    
		[Outlet]
		AppKit.NSTextField label2 { get; set; }
	    
	    [Outlet]
	    AppKit.NSTableView table1 { get; set; }

		[Outlet]
		AppKit.NSTextField textfield1 { get; set; }

		[Outlet]
		AppKit.NSTextView textview1 { get; set; }

		/// <summary>
		/// Reports the selected cell, then replaces the table contents with the next of three fixed
		/// data sets.
		/// </summary>
		[Action ("button1_clicked:")]
		private void button1_clicked(NSObject sender)
		{
			// 選択された行を取得（rowIndex が -1 なら未選択）
			int rowIndex = (int)table1.SelectedRow;
			int colIndex = (int)table1.SelectedColumn; // 必要なら selectedColumn も取得可能

			// SelectedRow is -1 when no row is selected.
			if (rowIndex >= 0)
			{
				Console.WriteLine($"Cell clicked: Row {rowIndex}, Column {colIndex}");
				textfield1.StringValue = $"Cell clicked: Row {rowIndex}, Column {colIndex}";
			}
			else{
				// With no selection, the text field's current text plus CRLF is copied into
				// label1.
				label1.StringValue = (textfield1.StringValue + "\r\n");
			}
        	// Initialize and set the data source
			dataSource = new MyTableDataSource();
			// A new data source is installed, and a new delegate is built from it so cells are
			// read from the new list.
			table1.DataSource = dataSource;
        	// Initialize and set the custom table view delegate
			table1.Delegate = new MyTableDelegate(dataSource);
        	// Clear the data
			dataSource.Items.Clear();
			// Trace: clicks 1, 2 and 3 set count to 1, 2 and 3 and show the animal, food and
			// supplies sets. The third click resets count to 0, so click 4 shows the animal set
			// again.
			count = count + 1;
        	// Add example data
			if (count == 1)
            {
				dataSource.Items.Add(new MyRowData { Col1 = "猫", Col2 = "Cat", Col3 = "餌" });
				dataSource.Items.Add(new MyRowData { Col1 = "雀", Col2 = "Bird", Col3 = "鳥の餌" });
				dataSource.Items.Add(new MyRowData { Col1 = "鳩", Col2 = "Bird", Col3 = "鳥の餌" });
				dataSource.Items.Add(new MyRowData { Col1 = "カラス", Col2 = "Bird", Col3 = "鳥の餌" });
				dataSource.Items.Add(new MyRowData { Col1 = "野鳥", Col2 = "Bird", Col3 = "鳥の餌" });
            }
			else if (count == 2)
            {
				dataSource.Items.Add(new MyRowData { Col1 = "パン", Col2 = "小麦", Col3 = "1" });
				dataSource.Items.Add(new MyRowData { Col1 = "おにぎり", Col2 = "米", Col3 = "0" });
				dataSource.Items.Add(new MyRowData { Col1 = "お菓子", Col2 = "小麦", Col3 = "1" });
				dataSource.Items.Add(new MyRowData { Col1 = "乾物", Col2 = "乾物", Col3 = "1" });
            }
			else if (count == 3)
            {
            	count = 0;
				dataSource.Items.Add(new MyRowData { Col1 = "リュック", Col2 = "カバン", Col3 = "1" });
				// An empty Col2 value appears as an empty cell.
				dataSource.Items.Add(new MyRowData { Col1 = "電灯", Col2 = "", Col3 = "1" });
				dataSource.Items.Add(new MyRowData { Col1 = "ラジオ", Col2 = "", Col3 = "1" });
				dataSource.Items.Add(new MyRowData { Col1 = "衣類", Col2 = "", Col3 = "1" });
				dataSource.Items.Add(new MyRowData { Col1 = "食糧", Col2 = "", Col3 = "1" });
            }
            // Reload the table view to show the new data
            table1.ReloadData();
		}
		
		[Action ("button2_clicked:")]
		private void button2_clicked(NSObject sender)
		{
			// Passes the whole text view contents to the save panel helper.
			ShowSavePanelAndSave(textview1.Value);
		}

		[Action ("button3_clicked:")]
		private void button3_clicked(NSObject sender)
		{
// Lets the user pick a single file with a txt, cs or md extension.
NSOpenPanel openPanel = new NSOpenPanel {
    Title = "ファイルを選択",
    AllowedFileTypes = new[] { "txt", "cs", "md" },
    AllowsMultipleSelection = false,
    CanChooseDirectories = false
};

if (openPanel.RunModal() == 1) {
    string filePath = openPanel.Url.Path;
    try {
        // Reads the entire file into the text view. A read failure is only written to the console,
        // and the text view keeps its old contents.
        string fileContent = System.IO.File.ReadAllText(filePath);
        textview1.Value = fileContent;
    } catch (Exception ex) {
        Console.WriteLine("ファイル読み込みエラー: " + ex.Message);
    }
}
		}

		[Action ("button4_clicked:")]
		private void button4_clicked(NSObject sender)
		{
var alert = new NSAlert {
    MessageText = "Confirm Action",
    InformativeText = "Do you want to proceed?",
    AlertStyle = NSAlertStyle.Warning
};

alert.AddButton("OK");
alert.AddButton("Cancel");
// The result of RunModal is not read, so either button just closes the alert.
alert.RunModal();
		}

	[Action("button5_clicked:")]
	private void button5_clicked(NSObject sender)
	{
	    // The URL is a fixed value, so the empty check and scheme prefixing below only take effect
	    // if this assignment changes.
	    string url = "http://www.vector.co.jp";
	    
	    if (string.IsNullOrEmpty(url))
	    {
	        Console.WriteLine("URL cannot be empty.");
	        return;
	    }
	    
	    // Ensure the URL has a proper scheme (http:// or https://)
	    if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
	        !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
	    {
	        url = "https://" + url;  // Default to https:// if no scheme is provided
	    }
	    
	    // Runs the macOS open command with -a Safari and the URL in quotes. Process.Start does not
	    // wait for Safari, and failures to start are only logged to the console.
	    try
	    {
	        // Open the URL in Safari using the 'open' command
	        Process.Start("open", "-a Safari \"" + url + "\"");
	        Console.WriteLine("Opening " + url + " in Safari...");
	    }
	    catch (Exception ex)
	    {
	        Console.WriteLine("Failed to open URL: " + ex.Message);
	    }
	}

	    [Action ("showHelp:")]
    void ShowHelp (NSObject sender){
        // Unlike button5, this opens the page in the default browser through NSWorkspace rather
        // than forcing Safari.
        var url = new Foundation.NSUrl("https://www.vector.co.jp");
        AppKit.NSWorkspace.SharedWorkspace.OpenUrl(url);
    }

	    /// <summary>
	    /// Each outlet is disposed and then set to null. The null checks make repeated calls skip
	    /// outlets that were already released.
	    /// </summary>
	    private void ReleaseDesignerOutlets ()
	    {
	        if (label1 != null) {
	            label1.Dispose ();
	            label1 = null;
	        }


	        if (label2 != null) {
	            label2.Dispose ();
	            label2 = null;
	        }


	        if (table1 != null) {
	            table1.Dispose ();
	            table1 = null;
	        }

	        if (textfield1 != null) {
	            textfield1.Dispose ();
	            textfield1 = null;
	        }

	        if (textview1 != null) {
	            textview1.Dispose ();
	            textview1 = null;
	        }
	    }
	}
}
