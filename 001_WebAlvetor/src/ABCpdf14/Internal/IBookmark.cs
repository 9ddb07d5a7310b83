using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal;

/// <summary>
/// IBookmark interface.
/// </summary>
[Guid("27160BC2-5EE3-402B-AD18-E1B72C8C3029")]
[Category("Component")]
[Description("IBookmark interface.")]
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
[ComVisible(true)]
public interface IBookmark
{
	/// <summary>
	/// The factory for creating objects in the same application domain.
	/// </summary>
	[Category("Settings")]
	IComFactory ComFactory
	{
		// The attribute sits on the accessor, not the property, so each accessor carries its own
		// description text.
		[Description("The factory for creating objects in the same application domain.")]
		get;
	}

	/// <summary>
	/// For internal use only.
	/// </summary>
	[Category("Settings")]
	[Description("For internal use only.")]
	IntPtr GetInternalData(IntPtr p, out IntPtr outSoup);

	/// <summary>
	/// Whether the bookmark appears open or closed.
	/// </summary>
	[Category("Settings")]
	bool Open
	{
		// Get and set carry the same description so that each accessor shows the same text.
		[Description("Whether the bookmark appears open or closed.")]
		get;
		[Description("Whether the bookmark appears open or closed.")]
		set;
	}

	/// <summary>
	/// The destination Page ID associated with this bookmark.
	/// </summary>
	[Category("Settings")]
	int Page
	{
		// This is the ID of the page object, not its position in the document.
		[Description("The destination Page ID associated with this bookmark.")]
		get;
		[Description("The destination Page ID associated with this bookmark.")]
		set;
	}

	/// <summary>
	/// The bookmark title to be displayed on screen.
	/// </summary>
	[Category("Settings")]
	string Title
	{
		[Description("The bookmark title to be displayed on screen.")]
		get;
		[Description("The bookmark title to be displayed on screen.")]
		set;
	}

	/// <summary>
	/// Refresh and reload the document bookmarks.
	/// </summary>
	[Category("Settings")]
	[Description("Refresh and reload the document bookmarks.")]
	void Refresh();

	/// <summary>
	/// Adopt a specified bookmark.
	/// </summary>
	/// <param name="value">Bookmark.</param>
	[Category("Settings")]
	[Description("Adopt a specified bookmark.")]
	void Adopt(IBookmark value);

	/// <summary>
	/// The number of Bookmarks in the collection.
	/// </summary>
	[Category("Settings")]
	int Count
	{
		// Count, Add, Insert, RemoveAt and the indexer let a bookmark act as the collection of its
		// own children.
		[Description("The number of Bookmarks in the collection.")]
		get;
	}

	/// <summary>
	/// Add a new bookmark to the end of the list.
	/// </summary>
	/// <param name="title">Title.</param>
	[Category("Settings")]
	[Description("Add a new bookmark to the end of the list.")]
	Bookmark Add(string title);

	/// <summary>
	/// Inserts a Bookmark into the list at the specified position.
	/// </summary>
	/// <param name="index">Position at which to Insert the item.</param>
	/// <param name="value">Value to insert.</param>
	/// <returns>Bookmark.</returns>
	[Category("Settings")]
	[Description("Inserts a Bookmark into the list at the specified position.")]
	Bookmark Insert(int index, string value);

	/// <summary>
	/// Removes a Bookmark at a specified position.
	/// </summary>
	/// <param name="index">The item to remove.</param>
	[Category("Settings")]
	[Description("Removes a Bookmark at a specified position.")]
	void RemoveAt(int index);

	/// <summary>
	/// Gets an enumerator for the Collection.
	/// </summary>
	/// <returns>Enumerator.</returns>
	[DispId(DispIdType.NewEnum)]
	[Category("Settings")]
	[Description("Gets an enumerator for the Collection.")]
	IEnumerator GetEnumerator();

	/// <summary>
	/// The ID of the PDF object.
	/// </summary>
	[Category("Settings")]
	int ID
	{
		// The ID is read-only because it identifies the PDF object behind this bookmark.
		[Description("The ID of the PDF object.")]
		get;
	}

	/// <summary>
	/// Returns a particular bookmark referenced by name or index.
	/// </summary>
	[DispId(0)]
	[Category("Settings")]
	Bookmark this[object key]
	{
		// The key is an object so one member can take either a string name or an integer index.
		[Description("Returns a particular bookmark referenced by name or index.")]
		get;
	}
}

/// <summary>
/// useful for picking out which callers are handling an event
/// </summary>
static class DispIdType
{
	/// <summary>
	/// Member ID is unknown
	/// </summary>
	public const int Unknown = -1;
	/// <summary>
	/// Is calling the default property value
	/// </summary>
	public const int Value = 0;
	/// <summary>
	/// Used on the put/set accessor of a property
	/// </summary>
	public const int PropertyPut = -3;
	/// <summary>
	/// Gets the enumerator for the collection
	/// </summary>
	public const int NewEnum = -4;
	/// <summary>
	/// Evaluate the call to the object
	/// </summary>
	public const int Evaluate = -5;
	/// <summary>
	/// Constructor
	/// </summary>
	public const int Constructor = -6;
	/// <summary>
	/// Destructor
	/// </summary>
	public const int Destructor = -7;
	/// <summary>
	/// Collect Garbage pooled object
	/// </summary>
	public const int Collect = -8;
}
