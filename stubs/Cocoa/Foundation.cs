// Stand-in for macOS's Foundation, ObjCRuntime and UniformTypeIdentifiers: only the members that src/ uses.
using System;

namespace Foundation
{
	public class NSObject : IDisposable
	{
		/// <summary>
		/// Releases nothing in this stub, whereas in .NET for macOS Dispose releases the native
		/// object.
		/// </summary>
		public void Dispose ()
		{
		}
	}

	public class NSNotification : NSObject
	{
	}

	public class NSUrl : NSObject
	{
		readonly string text;

		public NSUrl (string text)
		{
			this.text = text;
		}

		public string Path => text;

		public override string ToString () => text;
	}

	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class OutletAttribute : Attribute
	{
	}

	public class ActionAttribute : Attribute
	{
		public ActionAttribute (string selector)
		{
			Selector = selector;
		}

		public string Selector { get; }
	}
}

namespace ObjCRuntime
{
	public struct NativeHandle
	{
	}
}

namespace UniformTypeIdentifiers
{
	public class UTType
	{
	}
}
