/*
 * Handles app lifecycle events: launch does nothing, and at termination a new temporary file is
 * created and the current local time plus CRLF is written at its start.
 */
using System;
using Foundation;
using AppKit;
using System.IO;

namespace SampleDN
{
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		public override void DidFinishLaunching (NSNotification notification)
		{
		}

		public override void WillTerminate (NSNotification notification)
		{
			string path = Path.GetTempFileName();
			string text = File.ReadAllText(path);
			text = DateTime.Now.ToString() + "\r\n" + text;
			File.WriteAllText(path, text);		
		}
	}
}
