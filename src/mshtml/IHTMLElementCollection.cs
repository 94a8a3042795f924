/*
 * Declares an enumerable COM dispatch collection of HTML elements with a length property and an
 * item lookup that is the default member.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

namespace mshtml
{
	[Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport]
	[DefaultMember("item")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLElementCollection : IEnumerable
	{
		int length {
			[DispId(1500)]
			get;
			[DispId(1500)]
			[param: In]
			set;
		}
		
		/// <summary>
		/// Dispatch id 0 makes item the default; name and index are both optional variants.
		/// </summary>
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object item(
			[Optional] // [opt] value
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object name, /* [optional][in] */
			[Optional] // [opt] value
			[In]
			[MarshalAs(UnmanagedType.Struct)]
			object index /* [optional][in] */
		);
	}
}
