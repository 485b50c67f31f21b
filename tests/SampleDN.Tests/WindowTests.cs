/*
 * Runs the whole app through the console stub. Each test joins its input lines into standard
 * input, invokes the program's entry point, and then checks what the window, alerts and panels
 * print, along with any files left on disk. xUnit makes a new instance for each test, so each test
 * gets its own temporary directory. Run points TMPDIR at that directory, so files the app writes
 * to the Unix temp path land where the test can find them.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class WindowTests
{
	readonly string temp = Directory.CreateTempSubdirectory ().FullName;

	string Run (params string[] lines)
	{
		Environment.SetEnvironmentVariable ("TMPDIR", temp);
		var output = new StringWriter ();
		// Once the last line has been read, ReadLine returns null, which ends the stub's input
		// loop the same way "quit" does.
		Console.SetIn (new StringReader (string.Join ("\n", lines)));
		Console.SetOut (output);
		typeof (SampleDN.AppDelegate).Assembly.EntryPoint.Invoke (null, new object[] { new string[0] });
		return output.ToString ();
	}

	static string[] Rows (string window) => window.Split ('\n').Where (l => l.StartsWith ("table1 ")).ToArray ();

	static void AssertOneTimestamp (string path) => Assert.True (DateTime.TryParse (File.ReadAllLines (path).Single (), out _));

	[Fact]
	public void LaunchShowsVersionTempFileAndFiveRows ()
	{
		var window = Run ().Split ('\n');
		Assert.Equal ("label1: " + System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription, window[0]);
		// The third printed line is textfield1, and at launch it holds the path of a temp file.
		AssertOneTimestamp (window[2].Substring ("textfield1: ".Length));
		Assert.Equal (new[] { "table1 0: 猫 | Cat | 餌", "table1 1: 野鳥 | Bird | 鳥の餌", "table1 2: 雀 | Bird | 鳥の餌", "table1 3: 鳩 | Bird | 鳥の餌", "table1 4: カラス | Bird | 鳥の餌" }, Rows (string.Join ("\n", window)));
	}

	[Fact]
	public void Button1ReportsTheCellOrCopiesTheTextAndCyclesThreeLists ()
	{
		// Splitting on "label1: " gives one chunk per printed window. After Skip(1), windows[0] is
		// the launch window and windows[i] is the window printed after input line i.
		var windows = Run ("select table1 1 2", "click button1", "select table1 -1 -1", "type textfield1 hello", "click button1", "click button1", "click button1").Split ("label1: ").Skip (1).ToArray ();
		Assert.Contains ("textfield1: Cell clicked: Row 1, Column 2\n", windows[2]);
		Assert.Equal ("table1 4: 野鳥 | Bird | 鳥の餌", Rows (windows[2]).Last ());
		// A chunk begins with label1's value. Print escapes CR and LF, so "hello" followed by CRLF
		// shows up as a literal \r\n.
		Assert.StartsWith ("hello\\r\\n\n", windows[5]);
		// These are the row counts after each of the first three button1 clicks.
		Assert.Equal (new[] { 5, 4, 5 }, new[] { 2, 5, 6 }.Select (i => Rows (windows[i]).Length));
		Assert.Equal ("table1 0: 猫 | Cat | 餌", Rows (windows[7])[0]);
		Assert.Equal ("table1 1: 雀 | Bird | 鳥の餌", Rows (windows[7])[1]);
	}

	[Fact]
	public void QuitLeavesAFreshTempFileWithOneTimestamp ()
	{
		// The launch file's path is read first, so the file written at quit can be told apart from
		// it.
		var launchFile = Run ("quit").Split ('\n')[2].Substring ("textfield1: ".Length);
		AssertOneTimestamp (Directory.GetFiles (temp).Single (f => f != launchFile));
	}

	[Fact]
	public void Button2SavesTheTextOrAlertsTheErrorAndCancelWritesNothing ()
	{
		var path = Path.Combine (temp, "saved.txt");
		// Each line after a button2 click answers the save panel. A path is saved to, and an empty
		// line cancels because RunModal returns 0. Handle turns the escaped \n into a real
		// newline.
		var output = Run ("type textview1 one\\ntwo", "click button2", path, "click button2", "/missing/x.txt", "click button2", "");
		Assert.Equal ("one\ntwo", File.ReadAllText (path));
		Assert.Contains ("Informational alert: File saved successfully!", output);
		Assert.Contains ("Critical alert: Error saving file / ", output);
		// Three parts means exactly two alerts were shown, so the cancel showed none.
		Assert.Equal (3, output.Split (" alert: ").Length);
	}

	[Fact]
	public void Button3ReadsTheFileOrPrintsTheErrorAndKeepsTheText ()
	{
		var path = Path.Combine (temp, "notes.md");
		File.WriteAllText (path, "a\nb");
		var output = Run ("type textview1 kept", "click button3", path + ".missing", "click button3", path);
		Assert.Contains ("ファイル読み込みエラー: ", output);
		// Three parts means "kept" is printed twice: after typing, and again after the failed
		// open.
		Assert.Equal (3, output.Split ("textview1: kept\n").Length);
		// The file's newline is printed escaped.
		Assert.EndsWith ("textview1: a\\nb\n", output);
	}

	[Theory]
	[InlineData ("button4", "Warning alert: Confirm Action / Do you want to proceed? [OK] [Cancel]")]
	[InlineData ("button5", "Opening http://www.vector.co.jp in Safari...")]
	[InlineData ("help", "Default browser opens https://www.vector.co.jp")]
	public void ButtonsAndHelpAlertOrOpenTheSite (string id, string expected)
	{
		var output = Run ("click " + id);
		Assert.Contains (expected, output);
		Assert.DoesNotContain ("Failed to open URL", output);
	}
}
