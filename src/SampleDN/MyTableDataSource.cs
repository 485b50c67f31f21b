using AppKit;
using Foundation;
using System.Collections.Generic;

namespace SampleDN
{
    // This class will hold each row's data
    public class MyRowData
    {
        public string Col1 { get; set; }
        public string Col2 { get; set; }
        public string Col3 { get; set; }
    }

    // This class is responsible for providing data to the table view
    public class MyTableDataSource : NSTableViewDataSource
    {
        public List<MyRowData> Items = new List<MyRowData>();

	/// <summary>
	/// The row count comes straight from Items, so ReloadData must follow any change to the list or
	/// the table asks for rows that no longer exist.
	/// </summary>
	public override nint GetRowCount(NSTableView tableView)
	{
	    return Items.Count;
	}
    }

    // This class is responsible for providing cell views for the table view
    public class MyTableDelegate : NSTableViewDelegate
    {
        private MyTableDataSource dataSource;

        public MyTableDelegate(MyTableDataSource source)
        {
            dataSource = source;
        }

        /// <summary>
        /// The column identifier doubles as the cell view identifier for MakeView, so each column
        /// in the layout needs a matching cell view with a text field. An unknown identifier gives
        /// an empty string.
        /// </summary>
        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // Fetch the value from the data source based on the column identifier
            string cellValue;
            switch (tableColumn.Identifier)
            {
                case "col1":
                    // The row is cast to int to index the list. It must be below Items.Count,
                    // which holds while the table was reloaded after the list last changed.
                    cellValue = dataSource.Items[(int)row].Col1;
                    break;
                case "col2":
                    cellValue = dataSource.Items[(int)row].Col2;
                    break;
                case "col3":
                    cellValue = dataSource.Items[(int)row].Col3;
                    break;
                default:
                    cellValue = "";
                    break;
            }

            // Make a cell view and set the value
            var cellView = tableView.MakeView(tableColumn.Identifier, this) as NSTableCellView;
            cellView.TextField.StringValue = cellValue;
            return cellView;
        }
    }
}
