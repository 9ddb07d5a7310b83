namespace WebAlvetor.ABCpdf14.Operations;

/// <summary>
/// Defines an operation for drawing onto a virtual page.
/// </summary>
/// <seealso cref="WebAlvetor.ABCpdf14.Doc" /><seealso cref="WebAlvetor.ABCpdf14.Objects.FormXObject" />
[System.ComponentModel.Category( "Component" )]
[System.ComponentModel.Description( "Operation to for drawing onto a virtual page." )]
public 
class
VirtualPageOperation
{
#region Constructors
	private 
	VirtualPageOperation
	(
	)
	{
	}
#endregion

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Doc _doc = null;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int _page;
	/// <summary>
	/// Initializes a new instance of the <see cref="VirtualPageOperation" /> class.
	/// </summary>
	/// <remarks>
	/// To draw onto a virtual page the doc <see cref="WebAlvetor.ABCpdf14.Doc.MediaBox" /> rectangle is used as the
	/// virtual page rectangle.
	/// </remarks>
	/// <param name="doc">The doc.</param> 
	public 
	VirtualPageOperation
	(
		Doc doc
	) : this( doc, doc.MediaBox )
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="VirtualPageOperation" /> class.
	/// </summary>
	/// <param name="doc">The doc.</param>
	/// <param name="width">The width of the virtual page in points (1/72 inch).</param>
	/// <param name="height">The height of the virtual page in points (1/72 inch).</param>
	public 
	VirtualPageOperation
	(
		Doc doc,
		double width,
		double height
	) : this( doc, XRect.FromSides( 0.0, 0.0, width, height ) )
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="VirtualPageOperation" /> class.
	/// </summary>
	/// <param name="doc">The doc.</param>
	/// <param name="rect">The rectangle to use as the area of the virtual page.</param>
	public 
	VirtualPageOperation
	(
		Doc doc,
		XRect rect
	)
	{
		this._doc = doc;
		// The new object is built as a page whose box is the given rect, and its id becomes the
		// virtual page.
		this.SetPage( this._doc.AddObject( am.bkj( 1513037533 ) + rect.DirectRect.String + am.bkj( 1513037501 ) ) );
		this._doc.Page = this.Page;
		this._doc.Rect.SetRect( rect );
	}

	/// <summary>
	/// Gets the virtual page.
	/// </summary>
	/// <value>The virtual page.</value>
	public 
	int
	Page
	{
		get
		{
			return this._page;
		}
	}

	private
	void
	SetPage
	(
		int i
	)
	{
		this._page = i;
	}

	/// <summary>
	/// Gets the form XObject that represents the content of this virtual page.
	/// </summary>
	/// <returns>The form XObject that can be drawn many times onto
	/// the same page of a PDF document with very little memory overhead.</returns>
	public 
	WebAlvetor.ABCpdf14.Objects.FormXObject
	GetFormXObject
	(
	)
	{
		// The page's content bytes are copied into a new form XObject whose bounding box matches
		// the page media box.
		WebAlvetor.ABCpdf14.Objects.Page page = this._doc.ObjectSoup[ this.Page ] as WebAlvetor.ABCpdf14.Objects.Page;
		byte[] data = page.GetContentData();
		WebAlvetor.ABCpdf14.Objects.FormXObject result = new WebAlvetor.ABCpdf14.Objects.FormXObject( this._doc.ObjectSoup );
		result.SetData( data );
		result.BBox = page.MediaBox;
		// This entry is cloned from the page so the form does not share the same atom with it.
		WebAlvetor.ABCpdf14.Atoms.Atom atom = WebAlvetor.ABCpdf14.Atoms.Atom.GetItem( page.Atom, am.bkj( 1512976504 ) );
		if ( atom != null )
			WebAlvetor.ABCpdf14.Atoms.Atom.SetItem( result.Atom, am.bkj( 1512976504 ), atom.Clone() );
		// The form stream is flate-compressed before it is returned.
		result.CompressFlate();
		return result;
	}
}
