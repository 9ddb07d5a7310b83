/*
 * Turns one HTML string or URL into a PDF Doc and then tidies the result. Properties collect the
 * options. ReadHtml and ReadUrl each call PrepareHtmlOptions, which copies the options into
 * Doc.HtmlOptions and derives margins from the gap between MediaBox and Rect; they then add the
 * content and call PostProcess. PostProcess uses the stored margins and flags to add structure
 * bounding boxes, merge nested elements of one type, repair bookmark parents and pass header and
 * footer bands on every page to an Artifacter. An instance allows one read only.
 */
namespace WebAlvetor.ABCpdf14.Operations;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

public 
class
WebPageOperation
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Doc _doc = null;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _tagged = false;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _outline = false;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string _headerHtml = String.Empty;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string _footerHtml = String.Empty;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _fixBBoxes = true;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _fixFigures = true;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Margins _margins = null;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool _used = false;

	public WebPageOperation
	( 
	)
	{
		// Each instance starts with its own Doc. Set MediaBox and Rect on it, or replace it,
		// before reading, because margins are taken from them at that point.
		this.Doc = new Doc();
    }

    public Doc Doc
    {
        get { return _doc; }
        set { _doc = value; } 
    }

    public bool Tagged
    {
        get { return _tagged; }
        set { _tagged = value; }
    }

    public bool Outline
    {
        get { return _outline; }
        set { _outline = value; }
    }

    public string HeaderHtml
    {
        get { return _headerHtml; }
        set { _headerHtml = value; }
    }

    public string FooterHtml
    {
        get { return _footerHtml; }
        set { _footerHtml = value; }
    }

	public bool FixBBoxes
	{
        get { return _fixBBoxes; }
        set { _fixBBoxes = value; }
    }

	public bool FixFigures
	{
        get { return _fixFigures; }
        set { _fixFigures = value; }
    }

	public 
	void
	ReadHtml
	(
		string html
	)
	{
		// Options must be in place before AddImageHtml renders, and post-processing needs the
		// rendered pages, so this order is fixed.
		this.PrepareHtmlOptions();
		this.Doc.AddImageHtml( html );
		this.PostProcess();
	}

	public 
	void
	ReadUrl
	(
		string url
	)
	{
		this.PrepareHtmlOptions();
		this.Doc.AddImageUrl( url );
		this.PostProcess();
	}

	private
	void
	PrepareHtmlOptions
	(
	)
	{
		if ( this._used )
		{
			throw new Exception( am.bkj( 1513045711 ) );
		}
		
		this._used = true;

		// Reset first, so a check that throws below leaves no margins and all-pages mode off.
		this.Doc.HtmlOptions.Margins = null;
		this.Doc.HtmlOptions.AllPages = false;

		bool hasHeaderHtml;
		bool hasFooterHtml;

		Margins margins;

		// The listed engines are refused; only engine types not named here get through.
		switch( this.Doc.HtmlOptions.Engine )
        {
			case EngineType.Chrome65: case EngineType.Chrome86: case EngineType.Chrome117: case EngineType.Chrome123: case EngineType.Chrome146:
			case EngineType.Gecko:
			case EngineType.WebKit:
			{
				throw new Exception( am.bkj( 1513045642 ) + this.Doc.HtmlOptions.Engine + am.bkj( 1513045607 ) );
			}
		}

		hasFooterHtml = !String.IsNullOrWhiteSpace( this.FooterHtml );
		hasHeaderHtml = !String.IsNullOrWhiteSpace( this.HeaderHtml );
		margins = new Margins();
		// Each margin is the gap between MediaBox and Rect. Example: MediaBox 0,0,612,792 and Rect
		// 36,72,576,720 give Top 72, Bottom 72, Left 36, Right 36.
		margins.Top = this.Doc.MediaBox.Top - this.Doc.Rect.Top;
		margins.Bottom = this.Doc.Rect.Bottom - this.Doc.MediaBox.Bottom;
		margins.Left = this.Doc.Rect.Left - this.Doc.MediaBox.Left;
		margins.Right = this.Doc.MediaBox.Right - this.Doc.Rect.Right;
		// A header or footer needs a band to be drawn in, and a margin below HalfEpsilon counts as
		// none.
		if ( hasFooterHtml && ( margins.Bottom < PDFLimits.HalfEpsilon ) )
		{
			throw new Exception( am.bkj( 1513045579 ) );
		}
		if ( hasHeaderHtml && ( margins.Top < PDFLimits.HalfEpsilon ) )
		{
			throw new Exception( am.bkj( 1513045992 ) );
		}
		// A negative margin means Rect extends past MediaBox on that side.
		if( margins.Top < 0.0)
		{
			throw new Exception( am.bkj( 1513045898 ) );
        }
		if( margins.Left < 0.0)
		{
			throw new Exception( am.bkj( 1513045879 ) );
        }
		if( margins.Bottom < 0.0)
		{
			throw new Exception( am.bkj( 1513045809 ) );
        }
		if( margins.Right < 0.0)
		{
			throw new Exception( am.bkj( 1513045233 ) );
        }
		// All-zero margins are stored as null, which also skips the header and footer pass in
		// PostProcess.
		if( margins.AreZero )
		{
			margins = null;
		}

		this._margins = margins;
		this.Doc.HtmlOptions.Margins = margins;
		// AllPages is switched on only after every check has passed.
		this.Doc.HtmlOptions.AllPages = true;
		this.Doc.HtmlOptions.Tagged = this.Tagged;
		this.Doc.HtmlOptions.Outline = this.Outline;
		this.Doc.HtmlOptions.Header = this.HeaderHtml;
		this.Doc.HtmlOptions.Footer = this.FooterHtml;
		// A fixed browser width of 800 is applied on every read and overrides any value set
		// before.
		this.Doc.HtmlOptions.BrowserWidth = 800;
	}

	private
	void
	PostProcess
	(
	)
	{
		// Both structure fixes are skipped when Tagged is false, whatever FixBBoxes and FixFigures
		// say.
		if ( this.Tagged && this.FixBBoxes )
		{
			Figurizer.AddBBoxes( this.Doc );
		}

		if ( this.Tagged && this.FixFigures )
		{
			this.FixFigureElements();
		}

		if ( this.Outline )
		{
			// The visited set is shared across the recursion, so a bookmark reached twice is
			// handled once.
			this.FixBookmarkParents( this.Doc, this.Doc.Bookmark, new HashSet<int>() );
		}

		if ( this._margins != null )
		{
			XRect restrictHeader = null;
			XRect restrictFooter = null;
			if ( !String.IsNullOrWhiteSpace( this.HeaderHtml ) )
			{
				restrictHeader = this.Doc.MediaBox.Clone();
				// Example: MediaBox top 792 with top margin 72 gives a header band from 720 to
				// 792; with bottom 0 and bottom margin 72, the footer band runs from 0 to 72.
				restrictHeader.Bottom = restrictHeader.Top - this._margins.Top;
			}
			if ( !String.IsNullOrWhiteSpace( this.FooterHtml ) )
			{
				restrictFooter = this.Doc.MediaBox.Clone();
				restrictFooter.Top = restrictFooter.Bottom + this._margins.Bottom;
			}

			// Only bands for HTML that was supplied are built; the other is passed to Scan as
			// null.
			if ( ( restrictHeader != null ) || ( restrictFooter != null ) )
			{
				Artifacter artifa = new Artifacter();

				for ( int i = 0; i < this.Doc.PageCount; i++ )
				{
					// Pages are reached by moving Doc.PageNumber, which ends on page 1 rather than
					// on the page that was current before.
					this.Doc.PageNumber = i + 1;
					Page page = (Page) this.Doc.ObjectSoup[ this.Doc.Page ];
					artifa.Scan( page, restrictHeader, restrictFooter );
				}
				this.Doc.PageNumber = 1;
			}
		}
	}

	private 
	void
	FixFigureElements
	(
	)
	{
		Structure structure = new Structure( this.Doc );

		List <StructureElementElement> imgs = structure.FindElementsByType( am.bkj( 1513031217 ) );
		StructureElementElement img;
		StructureElementElement parent;
		string parentAlt;
		XRect parentRect;
		List <StructureElementElement> kids;

		bool same;

		for ( int i = 0; i < imgs.Count; i++ )
		{
			img = imgs[ i ];
			// Each result is checked against the type again, and only elements whose parent has
			// the same type go on.
			if ( img.EntryS != am.bkj( 1513031217 ) )
			{
				continue;
			}

			parent = img.EntryP as StructureElementElement;
			if ( parent == null )
			{
				continue;
			}

			if ( parent.EntryS != am.bkj( 1513031217 ) )
			{
				continue;
			}

			var totalKids = parent.EntryK;

			if ( totalKids == null )
			{
				continue;
			}

			parentRect = new XRect();
			same = true;
			parentAlt = null;
			kids = new List<StructureElementElement>();
			// Only structure-element children are kept; other kinds of kid count for neither the
			// box nor the alt text.
			foreach( Element kid in totalKids )
			{
				StructureElementElement childKid = kid as StructureElementElement;
        
        		if( childKid != null )
				{
					kids.Add( childKid );
				}
			}
			foreach (StructureElementElement kid in kids)
			{
				// The union of all kept kids' boxes becomes the candidate box for the parent.
				parentRect.Union( Extension.GetBBox( kid ) );
				// Same becomes false when two children carry differing alt text, and the last non-null
				// alt text is kept.
				if (kid.EntryAlt != null)
				{
					if ((parentAlt != null) && (kid.EntryAlt != parentAlt))
					{
						same = false;
					}
					parentAlt = kid.EntryAlt;
				}
			}

			// A merge needs a box with area, consistent alt text and at least one alt. Example:
			// kids with alt A and A merge under alt A; kids with A and B, or with no alt at all,
			// get the parent retyped instead.
			if (parentRect.HasArea && same && (parentAlt != null))
			{
				// Sets the parent's box and sets a placement entry on the element that call
				// returns; the alt text moves up from the kids.
				Extension.SetBBox( parent, parentRect )
				.EntryPlacement = am.bkj( 1513019026 );
				parent.EntryAlt = parentAlt;

				foreach (StructureElementElement kid in kids)
				{
					kid.EntryAlt = null;
					// Kids move one type down: a kid of the parent's type takes the second type
					// and a kid of the second type takes the third, so no kid keeps the parent's
					// type.
					if (kid.EntryS == am.bkj( 1513031217 ))
					{
						kid.EntryS = am.bkj( 1513045168 );
					}
					else
					if (kid.EntryS == am.bkj( 1513045168 ))
					{
						kid.EntryS = am.bkj( 1513020214 );
					}
				}
			}
			else
			{
				// When no merge is possible, only the parent is retyped to the second type and its
				// kids keep their types.
				parent.EntryS = am.bkj( 1513045168 );
			}
		}
	}

	private
	void
	FixBookmarkParents
	(
		Doc doc,
		Bookmark bm,
		HashSet<int> ids
	)
	{
		if ( bm != null )
		{
			// The visited IDs stop the recursion from looping when the bookmark tree refers back
			// to itself.
			if( !ids.Contains( bm.ID ) )
            {
				ids.Add( bm.ID );
				foreach ( Bookmark child in bm )
				{
					// When a child's Parent does not match the bookmark it was listed under, a
					// RefAtom to bm is written into the child's atom under a fixed key.
					if ( child.Parent != bm )
					{
						Atom.SetItem( child.Atom, am.bkj( 1512976456 ), new RefAtom( bm ) );
					}

					FixBookmarkParents( doc, child, ids );
				}
			}
		}
	}
}
