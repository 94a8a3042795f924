/*
 * Declares a COM dispatch interface for an HTML element with one member, its id, which is read and
 * written as a BSTR under the same dispatch id.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace mshtml
{
	[Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLElement
	{
		// Properties

		string id {
			[DispId(-2147417110)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(-2147417110)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}
