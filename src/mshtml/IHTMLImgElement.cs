using System.Runtime.InteropServices;

namespace mshtml
{
	/// <summary>
	/// Same pattern: an empty IDispatch interop declaration identified by its GUID.
	/// </summary>
	[ComImport]
	[Guid("3050F240-98B5-11CF-BB82-00AA00BDCE0B")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IHTMLImgElement
	{
	}
}
