/*
 * Declares a COM dispatch interface extending IHTMLDocument that adds the document's images
 * collection, read through dispatch id 1011.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
namespace mshtml
{
	[ComImport]
	[Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLDocument2 : IHTMLDocument
	{
		IHTMLElementCollection images {
			[DispId(1011)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
