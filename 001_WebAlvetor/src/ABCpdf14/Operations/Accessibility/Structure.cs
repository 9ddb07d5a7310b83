/*
 * Wraps the logical structure tree of a PDF document, which is the catalog's StructTreeRoot, and
 * runs operations over it. These create the required catalog entries, remove tagging, find
 * elements by type, write the tree as tag text, draw it onto the pages, rebuild ActualText, purge
 * dead content references and replace the content behind chosen elements. Several operations walk
 * the tree with a StructureScanner subclass. Its Scan visits elements depth-first and calls Start,
 * then PageItem, StreamItem or Object for each content kid, then End. Scanners reach content
 * through StructParent, which parses an owner's content once and maps each MCID to an
 * operator-index range. The root fields are set only when the catalog already has a tree or after
 * CreateAsRequired, and the tree-reading operations throw while the root is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Linq;
using System.Net;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Operations.Accessibility
{
	public sealed partial class Structure
	{
		/// <summary>
		/// The owning document, used for page lookup, font creation, metadata, drawing and object
		/// deletion.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private Doc _doc;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private Catalog _catalog;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private ParentTree _parentTree;
		/// <summary>
		/// Cache from page object ID to zero-based page index. GetPageIndexes builds it on first
		/// use and then keeps it, so later page changes are not reflected in it.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private Dictionary<int, int> _pageIndexes;
		/// <summary>
		/// _root and _rootTree are two views over the same StructTreeRoot dictionary. _root treats
		/// it as a structure element so scanners can walk its K array, and _rootTree exposes the
		/// tree-root entries such as ParentTree, RoleMap and ClassMap.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private StructureElementElement _root;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		private StructureTreeRootElement _rootTree;
		private Structure()
		{
		}
		
		/// <summary>
		/// Picks up an existing StructTreeRoot from the catalog. When there is none, the root views
		/// and the parent tree stay null until CreateAsRequired builds them.
		/// </summary>
		public Structure( Doc doc )
		{
			this._doc = doc;
			this._catalog = doc.ObjectSoup.Catalog;
			Atom item = Atom.GetItem( this._catalog.Atom, "StructTreeRoot" );
			if ( item != null )
			{
				this._root = new StructureElementElement( item, this._catalog );
				this._rootTree = new StructureTreeRootElement( item, this._catalog );
				this._parentTree = new ParentTree( this );
			}
		}
		
		public Catalog Catalog
		{
			get
			{
				return this._catalog;
			}
		}
		
		public StructureElementElement Root
		{
			get
			{
				return this._root;
			}
		}
		
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		internal StructureTreeRootElement RootTree
		{
			get
			{
				return this._rootTree;
			}
			
		}
		
		public ParentTree ParentTree
		{
			get
			{
				return this._parentTree;
			}
		}

		/// <summary>
		/// Makes the catalog ready for tagged content. It sets DisplayDocTitle in ViewerPreferences
		/// and Marked in MarkInfo, and it ensures a StructTreeRoot that has K, ParentTree with
		/// Nums, RoleMap, ClassMap and a valid ParentTreeNextKey. Entries that already exist are
		/// kept, so a repeat call leaves a complete tree unchanged.
		/// </summary>
		public void CreateAsRequired()
		{
			CatalogElement catalog = new CatalogElement( this._catalog );
			if ( catalog.EntryViewerPreferences == null )
			{
				catalog.EntryViewerPreferences = new ViewerPreferencesElement( catalog, CreationOptions.Default );
			}
			catalog.EntryViewerPreferences.EntryDisplayDocTitle = new bool?( true );
			if ( catalog.EntryMarkInfo == null )
			{
				catalog.EntryMarkInfo = new MarkInformationElement( catalog, CreationOptions.Default );
			}
			catalog.EntryMarkInfo.EntryMarked = new bool?( true );
			// With no tree object, a new StructTreeRoot is created with ParentTreeNextKey 0 and
			// linked from the catalog. Both root views and the parent tree are then rebuilt over
			// it.
			if ( this._root?.Object == null )
			{
				StructureTreeRootElement child = new StructureTreeRootElement( catalog, CreationOptions.Default );
				child.EntryType = "StructTreeRoot";
				child.EntryParentTreeNextKey = new int?( 0 );
				catalog.EntryStructTreeRoot = child;
				this._root = new StructureElementElement( child.Object );
				this._rootTree = new StructureTreeRootElement( child.Object );
				this._parentTree = new ParentTree( this );
			}
			if ( this._rootTree.EntryK == null )
			{
				this._rootTree.EntryK = new ArrayElement<StructureElementElement>( this._rootTree, CreationOptions.Default );
			}
			if ( this._rootTree.EntryParentTree == null )
			{
				this._rootTree.EntryParentTree = new NumberTreeNodeElement<Element>( this._rootTree, CreationOptions.Default );
			}
			if ( this._rootTree.EntryParentTree.EntryNums == null )
			{
				this._rootTree.EntryParentTree.EntryNums = new ArrayElement<Element>( this._rootTree, CreationOptions.Default );
			}
			// A RoleMap or ClassMap that exists but is not a dictionary is replaced by an empty
			// one rather than patched.
			if ( this._rootTree.EntryRoleMap == null || !(this._rootTree.EntryRoleMap.Atom is DictAtom) )
			{
				this._rootTree.EntryRoleMap = new Element( new DictAtom(), this._rootTree.Host );
			}
			if ( this._rootTree.EntryClassMap == null || !(this._rootTree.EntryClassMap.Atom is DictAtom) )
			{
				this._rootTree.EntryClassMap = new DictElement<ArrayElement<AttributesElement>>( this._rootTree, CreationOptions.Default );
			}
			// ParentTreeNextKey must exceed every key already in the parent tree, so that new
			// StructParent or StructParents values do not collide with existing ones.
			NumberTree<Element> tree = new NumberTree<Element>( this._rootTree.EntryParentTree );
			int valueOrDefault = this._rootTree.EntryParentTreeNextKey.GetValueOrDefault();
			int lhs = -1;
			foreach ( int num2 in tree.Keys )
			{
				lhs = Math.Max( lhs, num2 );
			}
			// Takes the larger of the stored value and the highest key plus one. With keys 0, 3
			// and 7 and a stored value of 5 the result is 8. With no keys lhs stays -1, so the
			// stored value is kept, or 0 when it is absent.
			this._rootTree.EntryParentTreeNextKey = new int?( Math.Max( valueOrDefault, lhs + 1 ) );
		}
		
		/// <summary>
		/// Removes tagging in three steps. AutoTagOperation.ScanAndDetag runs over the document
		/// first, then the catalog loses its StructTreeRoot entry, and then every element object of
		/// the old tree is deleted. All three tree fields end null, so the tree-reading operations
		/// throw until CreateAsRequired runs again.
		/// </summary>
		public void Detag( HashSet<string> detagTypes = null )
		{
			HashSet<int> ids = new HashSet<int>();
			AutoTagOperation.ScanAndDetag( this._doc, ids, detagTypes, true );
			Atom.RemoveItem( this._doc.ObjectSoup.Catalog.Atom, "StructTreeRoot" );
			// The old tree is still reachable through _root after the catalog entry is gone, and
			// DetagScanner walks it from there.
			if ( this._root != null )
			{
				DetagScanner.Detag( this._doc, this._root );
			}
			this._parentTree = null;
			this._root = null;
			this._rootTree = null;
		}
		
		/// <summary>
		/// The document title is kept in the catalog metadata. The getter returns null when there
		/// is no metadata, while the setter creates the metadata first. CreateAsRequired turns on
		/// DisplayDocTitle, which tells viewers to show this title.
		/// </summary>
		public string Title
		{
			get
			{
				Metadata metadata = this._doc.ObjectSoup.Catalog.Metadata;
				if ( metadata == null )
				{
					return null;
				}
				return metadata.InfoTitle;
			}
			set
			{
				if ( this._doc.ObjectSoup.Catalog.Metadata == null )
				{
					this._doc.ObjectSoup.Catalog.Metadata = new Metadata( this._doc.ObjectSoup );
				}
				this._doc.ObjectSoup.Catalog.Metadata.InfoTitle = value;
			}
		}

		/// <summary>
		/// Returns every structure element whose S equals type, using an exact case-sensitive
		/// comparison with no RoleMap lookup. The list is in depth-first pre-order and includes the
		/// root if it matches, and an unmatched type gives an empty list.
		/// </summary>
		public List<StructureElementElement> FindElementsByType( string type )
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			List<StructureElementElement> list = new List<StructureElementElement>();
			this.CollectByType( this._root, list, type );
			return list;
		}
		
		/// <summary>
		/// Only kids that are structure elements are followed. Marked-content references, object
		/// references and bare MCIDs are neither matched nor descended into.
		/// </summary>
		private void CollectByType( StructureElementElement element, List<StructureElementElement> found, string type )
		{
			if ( element == null )
			{
				return;
			}
			if ( element.EntryS == type )
			{
				found.Add( element );
			}
			if ( element.EntryK != null )
			{
				for ( int i = 0; i < element.EntryK.Count; i++ )
				{
					if ( element.EntryK[i] is StructureElementElement )
					{
						this.CollectByType( (StructureElementElement)element.EntryK[i], found, type );
					}
				}
			}
		}

		/// <summary>
		/// Flattens the subtree under item in pre-order: the item, each structure element below it,
		/// and each other kid such as a bare MCID number or a reference, in K order. GetMCIDsByPage
		/// reads the MCIDs from this list.
		/// </summary>
		internal List<Element> FindAll( StructureElementElement item )
		{
			List<Element> list = new List<Element>();
			this.CollectAll( item, list );
			return list;
		}
		
		/// <summary>
		/// A null element adds nothing. Non-element kids are added as leaves, without looking
		/// inside them.
		/// </summary>
		private void CollectAll( StructureElementElement element, List<Element> found )
		{
			if ( element == null )
			{
				return;
			}
			found.Add( element );
			if ( element.EntryK != null )
			{
				for ( int i = 0; i < element.EntryK.Count; i++ )
				{
					Element kid = element.EntryK[i];
					StructureElementElement child = kid as StructureElementElement;
					if ( child == null )
					{
						found.Add( kid );
					}
					else
					{
						this.CollectAll( child, found );
					}
				}
			}
		}
		
		/// <summary>
		/// The public form never shows parent-tree targets.
		/// </summary>
		public StringBuilder ExtractStructure( bool noIDs = false )
		{
			return this.ExtractStructure( false, noIDs );
		}
		
		/// <summary>
		/// When showParentTree is set, each element also names the object whose parent-tree entry
		/// points at it. noIDs leaves out the object numbers.
		/// </summary>
		internal StringBuilder ExtractStructure( bool showParentTree, bool noIDs )
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			return StructureExtractor.Extract( this.GetPageIndexes(), this._root, showParentTree, noIDs );
		}

		/// <summary>
		/// Draws frames, labels and reading-order lines onto the pages of this document, so the
		/// document itself is changed.
		/// </summary>
		public void MarkupStructure()
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			MarkupScanner.MarkupStructure( this._doc, this._root );
		}
		
		/// <summary>
		/// erase clears every element's ActualText, and regenerate rebuilds it from the text that
		/// the element's own content draws, joined by separator. With both false the call only
		/// checks that the tree exists.
		/// </summary>
		public void UpdateActualText( bool erase, bool regenerate, string separator = "" )
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			if (erase || regenerate)
			{
				ActualTextScanner.UpdateActualText( this._doc, this._root, erase, regenerate, separator );
			}
		}
		
		/// <summary>
		/// Drops marked-content kids whose MCID is no longer marked in the content. Elements left
		/// with no kids are then removed if their S is in removeEmptyTagsOfType. A null array still
		/// drops the dead kids but removes no elements.
		/// </summary>
		public void Purge( string[] removeEmptyTagsOfType )
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			var removeTagTypes = null == removeEmptyTagsOfType ? null : new HashSet<string>( removeEmptyTagsOfType );
			PurgeScanner.Purge( this._doc, this._root, removeTagTypes );
		}

		/// <summary>
		/// Makes each image drawn inside the marked content of the given elements show pm instead.
		/// pm is added once per page as an XObject resource. The name operand of each Do inside the
		/// elements' MCID ranges is renamed to it, and the content is written back.
		/// </summary>
		public void ReplaceImages( List<StructureElementElement> images, PixMap pm )
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			foreach ( KeyValuePair<Page, HashSet<int>> keyValuePair in this.GetMCIDsByPage( images ) )
			{
				Page key = keyValuePair.Key;
				StructParent structParent = new StructParent( key, key );
				structParent.LoadMCIDs();
				// The name handed back by AddResource is the one written into the Do operands. The
				// suggested name is built from pm's ID, so ID 42 gives the suffix 42.
				string name = key.AddResource( pm, "XObject", "mat__abcpdfimg" + pm.ID.ToString() );
				HashSet<string> hashSet = new HashSet<string>();
				// ReSharper disable once ForeachCanBePartlyConvertedToQueryUsingAnotherGetEnumerator
				foreach ( int mcid in keyValuePair.Value )
				{
					StructParent.Range range;
					if ( structParent.MCIDs.TryGetValue( mcid, out range ) )
					{
						// Ranges are inclusive: Start is the index of the opening BDC and End the
						// index of its matching EMC.
						for ( int i = range.Start; i <= range.End; i++ )
						{
							var operation = structParent.Contents[i] as OpAtom;
							// The XObject name is the operand just before Do, which is why an
							// operator at index 0 is skipped.
							if ( operation != null && operation.Text == "Do" && i != 0 )
							{
								var nameAtom = structParent.Contents[i - 1] as NameAtom;
								if ( nameAtom != null )
								{
									// Each replaced name is remembered so that its resource can be
									// dropped later if nothing else draws it.
									hashSet.Add( nameAtom.Text );
									nameAtom.Text = name;
								}
							}
						}
					}
				}
				byte[] data = structParent.Contents.GetData();
				// The serialized array is written back without its first and last byte, which are
				// the array's enclosing brackets.
				StructUtils.SetContentData( key, data, 1, data.Length - 2 );
				OpAtom.Find( structParent.Contents, "Do" );
				// Scans the whole rewritten content. A collected name that a Do outside the
				// replaced ranges still uses is struck from the removal set, so its resource
				// stays.
				var allHits = OpAtom.Find( structParent.Contents, "Do" );
				for ( var j = 0; j < allHits.Count; j++ )
				{
					var index = allHits[j].Item2 - 1;
					if ( index >= 0 )
					{
						var itemName = Atom.GetName( structParent.Contents[index] );
						if ( itemName != null )
						{
							hashSet.Remove( itemName );
						}
					}
				}
				foreach ( string oldOne in hashSet )
				{
					StructUtils.RemoveResource( key, "XObject", oldOne );
				}
			}
		}

		/// <summary>
		/// Groups the MCIDs under the given elements by page. The page comes from the element, or
		/// failing that from the first descendant element that has one. Kids met before any page is
		/// known are skipped. Once found, the page is not changed, so every later MCID of that
		/// element goes to it even if a descendant names another page.
		/// </summary>
		private Dictionary<Page, HashSet<int>> GetMCIDsByPage( List<StructureElementElement> elements )
		{
			Dictionary<Page, HashSet<int>> dictionary = new Dictionary<Page, HashSet<int>>();
			foreach ( StructureElementElement current in elements )
			{
				Page page = Extension.GetPage( current, this );
				foreach ( Element current2 in this.FindAll( current ) )
				{
					if ( page == null && current2 is StructureElementElement )
					{
						page = Extension.GetPage( (StructureElementElement)current2, this );
					}
					if ( page != null )
					{
						// Only kids stored as plain numbers are MCIDs. Anything else maps to -1
						// and is ignored, so a kid 3 adds MCID 3 while a reference dictionary adds
						// nothing.
						int num = current2.Atom is NumAtom ? ((NumAtom)current2.Atom).Num : -1;
						// ReSharper disable once InvertIf
						if ( num >= 0 )
						{
							HashSet<int> hashSet = null;
							if (!dictionary.TryGetValue(page, out hashSet))
							{
								hashSet = new HashSet<int>();
								dictionary[page] = hashSet;
							}
							hashSet.Add( num );
						}
					}
				}
			}
			return dictionary;
		}
		
		/// <summary>
		/// Replaces the text shown inside the given elements' marked content with text. For each
		/// text operator in the MCID ranges, the nearest earlier Tf gives the font. A font that is
		/// not a subset is used as it is. For a subset font, a full font with the same BaseFont is
		/// added and the operand is renamed to it.
		/// </summary>
		public void ReplaceText( List<StructureElementElement> items, string text )
		{
			if ( this._root == null )
			{
				throw new Exception( "Structure is not initialized. Try tagging first." );
			}
			foreach ( KeyValuePair<Page, HashSet<int>> keyValuePair in this.GetMCIDsByPage( items ) )
			{
				Page key = keyValuePair.Key;
				StructParent structParent = new StructParent( key, key );
				structParent.LoadMCIDs();
				// Maps each original font resource name to the name to use on this page. Null
				// means the text is left as it is, so each font is resolved or added at most once
				// per page.
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				global::System.Collections.Generic.IDictionary<string,Atom> resourceMap = key.GetResourceMap( key.ID, "Font" );
				foreach ( int mcid in keyValuePair.Value )
				{
					StructParent.Range range;
					if ( structParent.MCIDs.TryGetValue(mcid, out range) )
					{
						for ( int i = range.Start; i <= range.End; i++ )
						{
							OpAtom operation = structParent.Contents[i] as OpAtom;
							if ( operation != null && i != 0 )
							{
								StringAtom stringAtom = null;
								// In a TJ array every kerning number becomes 0 and every string is
								// emptied. The last string is the one that may then receive text,
								// so [(Hel) -20 (lo)] becomes [() 0 (text)] when the font can be
								// used.
								if ( operation.Text == "TJ" )
								{
									ArrayAtom arrayAtom = structParent.Contents[i - 1] as ArrayAtom;
									int num2 = arrayAtom != null ? arrayAtom.Count : 0;
									for ( int j = 0; j < num2; j++ )
									{
										var atom = arrayAtom[j];
										var nAtom = atom as NumAtom;
										if (nAtom is not null)
										{
											nAtom.Num = 0;
											continue;
										}
										var sAtom = atom as StringAtom;
										if (sAtom is not null)
										{
											stringAtom = sAtom;
											stringAtom.Text = string.Empty;
										}
									}
								}
								else if ( operation.Text == "Tj" || operation.Text == "'" || operation.Text == "\"" || operation.Text == "T*" )
								{
									// For Tj, ' and " the string is the operand just before the
									// operator.
									stringAtom = structParent.Contents[i - 1] as StringAtom;
								}
								if ( stringAtom != null )
								{
									NameAtom nameAtom = null;
									// Walks back to the nearest Tf that has a name two places
									// before it, since Tf takes the name and then the size. The
									// loop stops at k = 2 so that k - 2 stays a valid index.
									for ( int k = i - 2; k >= 2; k-- )
									{
										operation = structParent.Contents[k] as OpAtom;
										if ( operation != null && operation.Text == "Tf" )
										{
											nameAtom = structParent.Contents[k - 2] as NameAtom;
											if ( nameAtom != null )
											{
												break;
											}
										}
									}
									if ( nameAtom != null )
									{
										string text2 = nameAtom.Text;
										if (!dictionary.ContainsKey(text2))
										{
											string text3 = null;
											Atom atom = null;
											if ( resourceMap.TryGetValue(text2, out atom ) )
											{
												// The font resource may be indirect, so it is
												// resolved before the type check. Anything that is
												// not a FontObject leaves the cached name null.
												FontObject fontObject = key.ResolveObj( atom ) as FontObject;
												if ( fontObject != null )
												{
													if ( !fontObject.IsSubset )
													{
														text3 = text2;
													}
													else
													{
														// Adding additional font
														int fid = this._doc.AddFont( fontObject.BaseFont, LanguageType.Latin, false );
														// A zero ID means no font was added, so the cache
														// keeps null and strings in this font keep their old
														// text.
														if ( fid != 0 )
														{
															text3 = key.AddResource( _doc.ObjectSoup[fid], "Font", "mat__abcpdffont" + fid.ToString() );
														}
													}
												}
											}
											// A null result is cached too, so a font that cannot
											// be used is not looked up again on this page.
											dictionary[text2] = text3;
										}
										if ( dictionary[text2] != null )
										{
											// The Tf operand is rewritten only when a new font
											// resource was added.
											if ( text2 != dictionary[text2] )
											{
												nameAtom.Text = dictionary[text2];
											}
											stringAtom.Text = text;
										}
									}
								}
							}
						}
					}
				}
				// The content is written back in the same way as in ReplaceImages, without the
				// array's enclosing brackets.
				byte[] data = structParent.Contents.GetData();
				StructUtils.SetContentData( key, data, 1, data.Length - 2 );
			}
		}
		
		/// <summary>
		/// Builds the map by moving the document's current page through every page and recording
		/// each page object's ID against its zero-based index. For pages with IDs 5, 9 and 14 the
		/// map is {5:0, 9:1, 14:2}. The current page is set back afterwards.
		/// </summary>
		private Dictionary<int, int> GetPageIndexes()
		{
			if (this._pageIndexes == null)
			{
				var pageCurrent = this._doc.Page;
				this._pageIndexes = new Dictionary<int, int>();
				for ( int i = 0; i < this._doc.PageCount; i++ )
				{
					this._doc.PageNumber = i + 1;
					Page page = this._doc.ObjectSoup[this._doc.Page] as Page;
					this._pageIndexes[page.ID] = i;
				}
				this._doc.Page = pageCurrent;
			}
			return this._pageIndexes;
		}

		/// <summary>
		/// Lets the parent tree assign pages first. Only when it reports that it did are pages then
		/// pushed up the element tree, starting at the root with depth 0.
		/// </summary>
		internal bool AssignPagesToStructItems()
		{
			if ( this._parentTree.AssignPagesToStructItems() )
			{
				this.PropagatePages( this._root, 0 );
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns the single page that an element's content lies on, or null when that is unknown
		/// or spans pages. An element with its own page returns it at once. Otherwise the first
		/// child that reports a page sets it, and any later child that reports none or a different
		/// page gives null straight away, leaving the remaining children unvisited.
		/// </summary>
		private Page PropagatePages( StructureElementElement element, int depth )
		{
			Page page = Extension.GetPage( element );
			if ( page != null )
			{
				return page;
			}
			if ( page == null && element.EntryK != null )
			{
				int numChildren = element.EntryK.Count;
				for ( int i = 0; i < numChildren; i++ )
				{
					StructureElementElement child = element.EntryK[i] as StructureElementElement;
					if ( child != null )
					{
						Page page2 = this.PropagatePages(child, depth + 1);
						if ( page == null )
						{
							page = page2;
						}
						else if ( page2 == null || page2.ID != page.ID )
						{
							return null;
						}
					}
				}
				// When all children agree, every element except the root takes the page itself and
				// its element children lose theirs. Children on A and A give the parent A and
				// clear both children, while children on A and B give null and change nothing at
				// this level.
				if ( page != null && depth != 0 )
				{
					Extension.SetPage( element, page );
					for ( int i = 0; i < numChildren; i++ )
					{
						StructureElementElement child = element.EntryK[i] as StructureElementElement;
						if ( child != null )
						{
							child.EntryPg = null;
						}
					}
				}
			}
			return page;
		}
		
		/// <summary>
		/// Gives one-based page numbers. A page missing from the cached map makes the dictionary
		/// indexer throw KeyNotFoundException.
		/// </summary>
		public int GetPageNumber( Page page )
		{
			return this.GetPageNumber( page.ID );
		}
		
		public int GetPageNumber( int pageID )
		{
			Dictionary<int, int> dictionary = this.GetPageIndexes();
			return dictionary[pageID] + 1;
		}
		
		private sealed partial class PurgeScanner : StructureScanner
		{
			/// <summary>
			/// _keep holds one flag list per open element, each flag recording whether a kid
			/// survives, in the same order as that element's K. _mcids holds, for each open
			/// element, the MCIDs marked in the content of that element's own page.
			/// </summary>
			private Doc _doc;
			private HashSet<string> _removeTypes;
			private Stack<List<bool>> _keep = new Stack<List<bool>>();
			private Stack<HashSet<int>> _mcids = new Stack<HashSet<int>>();
			public PurgeScanner()
			{
			}

			/// <summary>
			/// Drops the references to content that is no longer there, and the emptied elements
			/// of the given types. The root's flag goes into a list of its own.
			/// </summary>
			public static void Purge( Doc doc, StructureElementElement root, HashSet<string> removeTypes )
			{
				PurgeScanner scanner = new PurgeScanner();
				scanner._doc = doc;
				scanner._removeTypes = removeTypes;
				// Nothing reads this bottom list afterwards, so the root is never removed.
				scanner._keep.Push( new List<bool>() );
				scanner.ForAll( root );
			}

			/// <summary>
			/// The MCIDs marked in the owner's content; none without an owner.
			/// </summary>
			private HashSet<int> GetMcids( StructParent owner )
			{
				// Copies the keys, so later changes to the owner's MCID map do not affect this
				// set.
				return ( owner != null && owner.MCIDs != null ) ? new HashSet<int>( owner.MCIDs.Keys ) : new HashSet<int>();
			}

			/// <summary>
			/// Marks the element as kept in its parent's list, where End may flip the flag later.
			/// It then opens a list for the element's own kids and loads the MCIDs of the page that
			/// Extension.GetPage reports for the element, rather than the inherited page. When that
			/// page is null the set is empty, and every bare MCID kid of the element is dropped.
			/// </summary>
			public override void Start(StructureElementElement item, Page page)
			{
				StructParent owner = this.GetOwner( Extension.GetPage( item ) );
				this._keep.Peek().Add( true );
				this._keep.Push( new List<bool>() );
				this._mcids.Push( this.GetMcids( owner ) );
			}
			
			public override void PageItem( Page page, int mcid )
			{
				this.GetOwner( page );
				// A bare MCID kid is kept only if that MCID is marked in the element's page
				// content.
				this._keep.Peek().Add( this._mcids.Peek().Contains( mcid ) );
			}
			
			public override void StreamItem( StreamObject stm, IndirectObject owner, int mcid, Page page )
			{
				StructParent structParent = this.GetOwner( stm, owner );
				// A marked-content reference is kept only if its MCID is marked in the stream it
				// names or in the page's single stream.
				this._keep.Peek().Add( this.GetMcids(structParent).Contains(mcid) );
			}
			
			public override void Object( IndirectObject io )
			{
				StructParent owner = this.GetOwner( io );
				// An object reference is kept whenever GetOwner returns an owner for the object.
				this._keep.Peek().Add( owner != null );
			}
			
			/// <summary>
			/// Kids are removed from the back so that the earlier indices stay valid: flags [true,
			/// false, false] remove index 2 and then index 1. An element that is then empty and has
			/// a listed S flips its own flag, the last one in the parent's list, so the parent's
			/// End removes it. Emptiness can therefore climb one level per End.
			/// </summary>
			public override void End( StructureElementElement item, Page page )
			{
				List<bool> list = this._keep.Pop();
				this._mcids.Pop();
				for ( int i = list.Count - 1; i >= 0; i-- )
				{
					if ( !list[i] )
					{
						item.EntryK.RemoveAt( i );
					}
				}
				if ( this._removeTypes != null )
				{
					if ( item.EntryK == null || item.EntryK.Count == 0 )
					{
						if ( this._removeTypes.Contains( item.EntryS ) )
						{
							List<bool> list2 = this._keep.Peek();
							list2[list2.Count - 1] = false;
						}
					}
				}
			}
		}

		private sealed partial class ActualTextScanner : StructureScanner
		{
			/// <summary>
			/// _entries holds one accumulator per open element while regenerating. Content goes
			/// only to the innermost element, so a parent's ActualText holds its own direct content
			/// and not that of its child elements.
			/// </summary>
			private bool _erase;
			private bool _regenerate;
			private string _separator = string.Empty;
			private Stack<Entry> _entries = new Stack<Entry>();
			public ActualTextScanner()
			{
			}

			public static void UpdateActualText( Doc doc, StructureElementElement root, bool erase, bool regenerate, string separator )
			{
				ActualTextScanner scanner = new ActualTextScanner();
				scanner._erase = erase;
				scanner._regenerate = regenerate;
				// A null separator counts as empty, so the pieces are joined with nothing between
				// them.
				scanner._separator = separator ?? string.Empty;
				scanner.ForAll( root );
			}

			/// <summary>
			/// Adds the text and bounds drawn by the operators of one marked content sequence to
			/// the element being regenerated.
			/// </summary>
			private void AddContent( StructParent owner, int mcid )
			{
				// Does nothing when the owner has no MCID map or the MCID is not marked in it.
				if ( owner == null || owner.MCIDs == null || !owner.MCIDs.TryGetValue( mcid, out Structure.StructParent.Range range ) )
				{
					return;
				}
				owner.LoadText();
				this.Add( owner, range.Start, range.End );
			}

			/// <summary>
			/// Adds all the text and bounds of an object's content, as for an annotation.
			/// </summary>
			private void AddContent( StructParent owner )
			{
				if ( owner == null )
				{
					return;
				}
				owner.LoadText();
				// The whole content counts, so every text and rect index passes the range test in
				// Add.
				this.Add( owner, int.MinValue, int.MaxValue );
			}

			/// <summary>
			/// Appends each non-empty text whose operator index lies within [start, end], in index
			/// order, with the separator between pieces, including pieces from different kids.
			/// Texts "Hello" at 12, "" at 14 and "World" at 15 with separator " " give "Hello
			/// World".
			/// </summary>
			private void Add( StructParent owner, int start, int end )
			{
				Entry entry = this._entries.Peek();
				foreach ( KeyValuePair<int, string> text in owner.Texts )
				{
					if ( text.Key < start || text.Key > end || string.IsNullOrEmpty( text.Value ) )
					{
						continue;
					}
					if ( entry.Text.Length > 0 )
					{
						entry.Text.Append( this._separator );
					}
					entry.Text.Append( text.Value );
				}
				if ( owner.Rects == null )
				{
					return;
				}
				foreach ( KeyValuePair<int, XRect> rect in owner.Rects )
				{
					if ( rect.Key < start || rect.Key > end )
					{
						continue;
					}
					if ( entry.Bounds == null )
					{
						// The first rect is cloned, so later unions enlarge the copy and not the
						// owner's cached rect.
						entry.Bounds = rect.Value.Clone();
					}
					else
					{
						entry.Bounds.Union( rect.Value, true );
					}
				}
			}

			/// <summary>
			/// Erasing happens on entry, before End may write a new value. With both flags set,
			/// elements whose content yields no text end up with no ActualText.
			/// </summary>
			public override void Start(StructureElementElement item, Page page)
			{
				if ( this._erase )
				{
					item.EntryActualText = null;
				}
				if ( this._regenerate )
				{
					this._entries.Push( new Entry() );
				}
			}
			
			public override void PageItem( Page page, int mcid )
			{
				if ( this._regenerate )
				{
					this.AddContent( this.GetOwner( page ), mcid );
				}
			}
			
			public override void StreamItem( StreamObject stm, IndirectObject owner, int mcid, Page page )
			{
				if ( this._regenerate )
				{
					this.AddContent( this.GetOwner( stm, owner ), mcid );
				}
			}
			
			public override void Object( IndirectObject io )
			{
				if ( this._regenerate )
				{
					// A failure on one object is reported through Error and skipped. The element
					// keeps whatever it collected from its other kids.
					try
					{
						this.AddContent( this.GetOwner( io ) );
					}
					catch ( Exception ex )
					{
						this.Error( $"Error on object={io.ID}:{ex.Message}", null );
					}
				}
			}
			
			public override void End( StructureElementElement item, Page page )
			{
				if ( this._regenerate )
				{
					Entry entry = this._entries.Pop();
					string text = entry.Text.ToString();
					// Only non-empty text is written, together with the combined bounds as BBox. A
					// missing Pg is filled with the page in effect for the element.
					if (!string.IsNullOrEmpty(text))
					{
						item.EntryActualText = text;
						Extension.SetBBox( item, entry.Bounds );
						if ( item.EntryPg == null )
						{
							item.EntryPg = new PageObjectElement( page );
						}
					}
				}
			}
			
			internal sealed class Entry
			{
				/// <summary>
				/// Bounds stays null until the first matching rect arrives.
				/// </summary>
				public XRect Bounds;
				public StringBuilder Text = new StringBuilder();
			}
		}

		private sealed partial class MarkupScanner : StructureScanner
		{
			/// <summary>
			/// _previous is the last element that was framed from its own BBox. _bounds holds the
			/// per-page fallback boxes from BoundsScanner. _index numbers the frames in drawing
			/// order.
			/// </summary>
			private Doc _doc;
			private MarkupItem _previous;
			private Dictionary<StructureElementElement, Dictionary<Page, XRect>> _bounds;
			private Stack<List<MarkupItem>> _items = new Stack<List<MarkupItem>>();
			private int _index = -1;
			public MarkupScanner()
			{
			}

			/// <summary>
			/// Draws the structure on the pages: a frame round each element, labelled with its type,
			/// and a line joining consecutive elements in reading order.
			/// </summary>
			public static void MarkupStructure( Doc doc, StructureElementElement root )
			{
				// The first pass gives an element that has no BBox of its own a box for each page,
				// which is the union of its direct children's BBoxes.
				BoundsScanner bounds = new BoundsScanner();
				bounds.ForAll( root );
				MarkupScanner scanner = new MarkupScanner();
				scanner._doc = doc;
				scanner._bounds = bounds.Bounds;
				scanner._items.Push( new List<MarkupItem>() );
				scanner.ForAll( root );
			}

			private void DrawFrame( StructureElementElement item, XRect rect, int depth )
			{
				// The counter is raised first, so the first frame is labelled 0, then 1, and so
				// on, for example "0 Document" and then "1 P".
				this._index++;
				// Draws on whatever page is current in the document; callers set the page before
				// calling.
				this._doc.Rect.SetRect( rect );
				this._doc.FrameRect();
				this._doc.AddText( this._index + " " + item.EntryS );
			}

			private void DrawLink( MarkupItem from, MarkupItem to )
			{
				// Only elements on the same page can be joined by a line.
				if ( from.Page == null || to.Page == null || from.Page.ID != to.Page.ID )
				{
					return;
				}
				// The line runs from the lower-left corner of the previous box to the upper-left
				// corner of the next box.
				this._doc.AddLine( from.Rect.Left, from.Rect.Bottom, to.Rect.Left, to.Rect.Top );
			}

			/// <summary>
			/// depth is 0 at the root, because the stack starts with one list. An element that has
			/// a page and its own BBox is framed, and it is linked to the previous such element.
			/// Any other element is framed on each page from the first pass's union, inset by depth
			/// - 10, which is -10 at the root and -7 at depth 3.
			/// </summary>
			public override void Start(StructureElementElement item, Page page)
			{
				int depth = this._items.Count - 1;
				XRect xRect = null;
				if ( page != null )
				{
					xRect = Extension.GetBBox(item);
					if ( xRect != null )
					{
						// The document's current page is switched before drawing and is not
						// restored afterwards.
						this._doc.Page = page.ID;
						this.DrawFrame( item, xRect, depth );
						MarkupItem markupItem = new MarkupItem( page, xRect );
						if ( this._previous != null )
						{
							this.DrawLink( this._previous, markupItem );
						}
						this._previous = markupItem;
					}
				}
				if ( xRect == null )
				{
					Dictionary<Page, XRect> dictionary;
					this._bounds.TryGetValue( item, out dictionary );
					if ( dictionary != null )
					{
						foreach ( KeyValuePair<Page, XRect> current in dictionary )
						{
							this._doc.Page = current.Key.ID;
							XRect xRect2 = current.Value.Clone();
							xRect2.Inset( depth - 10, depth - 10 );
							this.DrawFrame( item, xRect2, depth );
						}
					}
				}
				// Here the stack only tracks depth. The items pushed onto it are not read again.
				this._items.Peek().Add( new MarkupItem( page, xRect ) );
				this._items.Push( new List<MarkupItem>() );
			}
			
			public override void End( StructureElementElement item, Page page )
			{
				this._items.Pop();
			}
			
			/// <summary>
			/// A box together with the page it belongs on; either can be null.
			/// </summary>
			internal sealed class MarkupItem
			{
				public Page Page;
				public XRect Rect;
				public MarkupItem( Page host, XRect bound )
				{
					this.Page = host;
					this.Rect = bound;
				}
			}
		}

		private sealed partial class DetagScanner : StructureScanner
		{
			private Doc _doc;
			/// <summary>
			/// Collected in pre-order while walking, with the root first.
			/// </summary>
			private List<StructureElementElement> _elements = new List<StructureElementElement>();
			public DetagScanner()
			{
			}

			/// <summary>
			/// Deletes the objects of every element of the old structure tree.
			/// </summary>
			public static void Detag( Doc doc, StructureElementElement root )
			{
				DetagScanner scanner = new DetagScanner();
				scanner._doc = doc;
				scanner.ForAll( root );
				// Deletion waits until the walk has finished, so the scan never reads an element
				// whose object has already been deleted.
				foreach ( StructureElementElement element in scanner._elements )
				{
					if ( element.Object != null )
					{
						doc.Delete( element.Object.ID );
					}
				}
			}
			/// <summary>
			/// Every element visited is recorded, the root included.
			/// </summary>
			public override void Start( StructureElementElement item, Page page )
			{
				this._elements.Add( item );
			}
		}

		/// <summary>
		/// Works out, for each element and each page, the union of the BBoxes of its direct
		/// children. Only the children's own BBox entries count, so deeper descendants do not add
		/// to it.
		/// </summary>
		private sealed class BoundsScanner : StructureScanner
		{
			private Doc _doc;
			private Stack<List<BoundsItem>> _items = new Stack<List<BoundsItem>>();
			private Dictionary<StructureElementElement, Dictionary<Page, XRect>> _bounds = new Dictionary<StructureElementElement, Dictionary<Page, XRect>>();
			public BoundsScanner()
			{
				// The bottom list receives the root's own item, which no element reads.
				this._items.Push( new List<BoundsItem>() );
			}

			public Dictionary<StructureElementElement, Dictionary<Page, XRect>> Bounds { get { return this._bounds; } }

			public override void Start(StructureElementElement item, Page page)
			{
				XRect bBox = Extension.GetBBox(item);
				this._items.Peek().Add( new BoundsItem( page, bBox ) );
				this._items.Push( new List<BoundsItem>() );
			}
			
			/// <summary>
			/// Children that lack a page or a BBox are skipped. The first rect on a page is stored
			/// and later ones are unioned into it. An element gets an entry only when at least one
			/// child contributed.
			/// </summary>
			public override void End( StructureElementElement item, Page page )
			{
				Dictionary<Page, XRect> dictionary = new Dictionary<Page, XRect>();
				foreach ( BoundsItem current in this._items.Peek() )
				{
					if ( current.Page != null && current.Rect != null )
					{
						XRect xRect;
						dictionary.TryGetValue( current.Page, out xRect );
						if ( xRect == null )
						{
							dictionary[current.Page] = current.Rect;
						}
						else
						{
							xRect.Union( current.Rect );
						}
					}
				}
				if ( dictionary.Count > 0 )
				{
					this._bounds[item] = dictionary;
				}
				this._items.Pop();
			}
			
			internal sealed class BoundsItem
			{
				public Page Page;
				public XRect Rect;
				public BoundsItem( Page host, XRect bound )
				{
					this.Page = host;
					this.Rect = bound;
				}
			}
		}
		
		public partial class StructParent
		{
			/// <summary>
			/// Owner is the object whose StructParent or StructParents key is read and whose
			/// content is parsed. Container is the stream or object through which the content was
			/// reached.
			/// </summary>
			public readonly IndirectObject Owner;
			
			public readonly IndirectObject Container;
			
			/// <summary>
			/// Under PDF rules StructParent marks an object that is itself one content item, and
			/// StructParents marks content that holds marked sequences.
			/// </summary>
			public readonly NumAtom StructParentID;
			
			public readonly NumAtom StructParentsID;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private ArrayAtom _contents;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private IList<int> _offsets;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private SortedDictionary<int, Structure.StructParent.Range> _mcids;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private SortedDictionary<int, string> _texts;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private SortedDictionary<int, XRect> _rects;
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private ParentTree _tree;
			/// <summary>
			/// The elements that the parent tree gives for this owner, resolved lazily by Structs.
			/// </summary>
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			private List<IndirectObject> _structs;
			
			private StructParent()
			{
			}
			
			public StructParent( IndirectObject owner, IndirectObject container )
			{
				this.Owner = owner;
				this.Container = container;
				// The values may be indirect, so they are resolved before the NumAtom check. A
				// missing value or a non-number leaves the field null.
				this.StructParentID = (owner.Resolve( Atom.GetItem( owner.Atom, "StructParent" ) ) as NumAtom);
				this.StructParentsID = (owner.Resolve( Atom.GetItem( owner.Atom, "StructParents" ) ) as NumAtom);
			}
			
			internal StructParent( IndirectObject owner, IndirectObject container, ParentTree tree ) : this( owner, container )
			{
				this._tree = tree;
			}
			
			public ArrayAtom Contents
			{
				get
				{
					return this._contents;
				}
			}

			private void SetContents( ArrayAtom contents )
			{
				this._contents = contents;
			}

			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			internal IList<int> Offsets
			{
				get
				{
					return this._offsets;
				}
			}
	
			private void SetOffsets( IList<int> offsets )
			{
				this._offsets = offsets;
			}
			
			public SortedDictionary<int, Structure.StructParent.Range> MCIDs
			{
				get
				{
					return this._mcids;
				}
			}
	
			private void SetMCIDs( SortedDictionary<int, Structure.StructParent.Range> mcids )
			{
				this._mcids = mcids;
			}
			
			public SortedDictionary<int, string> Texts
			{
				get
				{
					return this._texts;
				}
			}

			private void SetTexts( SortedDictionary<int, string> texts )
			{
				this._texts = texts;
			}
			
			public SortedDictionary<int, XRect> Rects
			{
				get
				{
					return this._rects;
				}
			}

			private void SetRects( SortedDictionary<int, XRect> rects )
			{
				this._rects = rects;
			}
			
			public bool IsParent
			{
				get
				{
					return this.StructParentID != null || this.StructParentsID != null;
				}
			}
			
			/// <summary>
			/// Having both keys at once is the only invalid case.
			/// </summary>
			public bool IsValid
			{
				get
				{
					return this.StructParentID == null || this.StructParentsID == null;
				}
			}
			
			/// <summary>
			/// Gives the parent-tree key: StructParent 4 gives 4, and having no key, or both keys,
			/// gives null.
			/// </summary>
			public int? StructID
			{
				get
				{
					if (!this.IsValid || !this.IsParent)
					{
						return null;
					}
					return new int?(( this.StructParentID != null) ? this.StructParentID.Num : this.StructParentsID.Num);
				}
			}
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			internal List<IndirectObject> Structs
			{
				get
				{
					lock ( this )
					{
						if ( this._structs == null && this._tree != null && this.Owner != null )
						{
							this._structs = new List<IndirectObject>();
							if ( this.StructParentID != null )
							{
								Atom atom = null;
								this._tree.Tree.TryGetValue( this.StructParentID.Num, out atom );
								IndirectObject indirectObject = this.Owner.ResolveObj( atom );
								if ( indirectObject != null )
								{
									this._structs.Add( indirectObject );
								}
							}
							if ( this.StructParentsID != null)
							{
								Atom atom2 = null;
								this._tree.Tree.TryGetValue( this.StructParentsID.Num, out atom2 );
								ArrayAtom arrayAtom = this.Owner.Resolve( atom2 ) as ArrayAtom;
								if ( arrayAtom != null )
								{
									foreach ( Atom atom3 in arrayAtom )
									{
										IndirectObject indirectObject2 = this.Owner.ResolveObj( atom3 );
										if ( indirectObject2 != null )
										{
											this._structs.Add( indirectObject2 );
										}
									}
								}
							}
							
						}
					}
					return this._structs;
				}
			}
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
			internal IndirectObject Struct
			{
				get
				{
					// The first resolved element, or null when there is none.
					if ( this.Structs == null || this.Structs.Count <= 0 )
					{
						return null;
					}
					return this.Structs[0];
				}
			}
		
			
			/// <summary>
			/// Parses the owner's content once. A page is de-inlined and flattened before its
			/// content is read, which rewrites the page. Throws when no content data can be read.
			/// </summary>
			public void LoadContents()
			{
				if (this.Contents != null)
				{
					return;
				}
				IndirectObject owner = this.Owner;
				if ( owner is Page )
				{
					((Page)owner).DeInline( false );
					((Page)owner).Flatten( true, false );
				}
				byte[] contentData = StructUtils.GetContentData( owner );
				IList<int> offsets = null;
				ArrayAtom contents = (contentData != null) ? ArrayAtom.FromContentStream( contentData, out offsets ) : null;
				this.SetContents( contents );
				this.SetOffsets( offsets );
				if ( this.Contents == null )
				{
					throw new Exception( "Could not load operations." );
				}
			}
			
			/// <summary>
			/// Records, for every BDC whose property dictionary has an MCID, the inclusive range
			/// from that BDC to its matching EMC. For /P &lt;&lt;/MCID 0&gt;&gt; BDC at index 2 and
			/// EMC at 9, MCIDs[0] becomes Range(2, 9). A later BDC with the same MCID overwrites
			/// the earlier range, and BMC sequences get no entry.
			/// </summary>
			public void LoadMCIDs()
			{
				if ( this.MCIDs != null )
				{
					return;
				}
				this.LoadContents();
				this.SetMCIDs( new SortedDictionary<int, Range>() );
				// Each tuple holds the operator name and its index in Contents, in stream order.
				IList<Tuple<string, int>> all = OpAtom.Find( this.Contents, "BDC", "BMC", "EMC" );
				for ( int beginOpIndex = 0; beginOpIndex < all.Count; beginOpIndex++ )
				{
					Tuple<string, int> tuple = all[beginOpIndex];
					if ( tuple.Item1 == "BDC" )
					{
						// The property dictionary is the operand just before the operator. A BDC
						// at index 0 has no operand slot, so it is skipped.
						DictAtom dictAtom = (tuple.Item2 > 0) ? (this.Contents[tuple.Item2 - 1] as DictAtom) : null;
						if ( dictAtom != null )
						{
							NumAtom numAtom = Atom.GetItem( dictAtom, "MCID" ) as NumAtom;
							if ( numAtom != null )
							{
								// Tracks nesting from this BDC. Each later BDC or BMC adds one and each
								// EMC subtracts one, so the range closes at the matching EMC. For
								// BDC(a) BMC EMC EMC, the range of a ends at the second EMC. A BDC
								// with no matching EMC gets no entry.
								int num = 1;
								for (var nopIndex = beginOpIndex + 1; nopIndex < all.Count; nopIndex++)
								{
									var nop = all[nopIndex];
									if ( nop.Item1 == "BMC" || nop.Item1 == "BDC" )
									{
										num++;
									}
									else if ( nop.Item1 == "EMC" )
									{
										num--;
									}
									if ( num == 0 )
									{
										this.MCIDs[numAtom.Num] = new Range( tuple.Item2, nop.Item2 );
										break;
									}
								}
							}
						}
					}
				}
			}
			
			/// <summary>
			/// Runs a TextScanner once over the parsed content. It keeps each operator's shown text
			/// as a string and its bounds, both keyed by the same operator indices that the MCID
			/// ranges use.
			/// </summary>
			public void LoadText()
			{
				if ( this.Texts != null )
				{
					return;
				}
				this.LoadContents();
				var scanner = new TextScanner();
				scanner.Scan( this.Owner, this.Contents, true, true );
				this.SetTexts( new SortedDictionary<int, string>() );
				foreach ( KeyValuePair<int, StringBuilder> keyValuePair in scanner.TextMap )
				{
					this.Texts[keyValuePair.Key] = keyValuePair.Value.ToString();
				}
				this.SetRects( scanner.RectMap );
			}

			internal sealed partial class TextScanner : ContentStreamScanner
			{
				/// <summary>
				/// Keyed by operator index. A Do of a form holds the combined text and bounds of
				/// everything inside the form.
				/// </summary>
				[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
				public SortedDictionary<int, StringBuilder> TextMap;
				[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
				public SortedDictionary<int, XRect> RectMap;
				/// <summary>
				/// The index of the operator being processed. It is set before base processing so
				/// that ShowText, which runs during that processing, files its output under the
				/// right key.
				/// </summary>
				[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
				private int _index;
				/// <summary>
				/// Limits processing to the graphics-state, text and XObject operators, which are
				/// the ones needed to place text and to follow Do into forms.
				/// </summary>
				public TextScanner()
				{
					var opAtomCategories = new List<string>();
					opAtomCategories.AddRange( ContentStreamScanner.OperatorCategories.SpecialGraphicsState );
					opAtomCategories.AddRange( ContentStreamScanner.OperatorCategories.TextObjects );
					opAtomCategories.AddRange( ContentStreamScanner.OperatorCategories.TextPositioning );
					opAtomCategories.AddRange( ContentStreamScanner.OperatorCategories.TextShowing );
					opAtomCategories.AddRange( ContentStreamScanner.OperatorCategories.TextState );
					opAtomCategories.AddRange( ContentStreamScanner.OperatorCategories.XObjects );
					this.Operators = new HashSet<string>(opAtomCategories);
				}
				
				/// <summary>
				/// Shares the operator set, and the base state, with the outer scanner.
				/// </summary>
				public TextScanner( TextScanner prev ) : base( prev )
				{
					this.Operators = prev.Operators;
				}

				/// <summary>
				/// Scans the contents, gathering the text and the bounds drawn by each operator, as
				/// asked.
				/// </summary>
				public void Scan( IndirectObject owner, ArrayAtom contents, bool text, bool rects )
				{
					// Null maps turn off collecting that kind of output.
					this.TextMap = text ? new SortedDictionary<int, StringBuilder>() : null;
					this.RectMap = rects ? new SortedDictionary<int, XRect>() : null;
					this.Process( owner, contents );
				}
	
				public override void ProcessItem( IndirectObject owner, ArrayAtom operands, string op, int index )
				{
					// The form's own indices are local to the form, so everything found inside it
					// is filed under this Do's index.
					this._index = index;
					base.ProcessItem( owner, operands, op, index );
					if ( op == "Do" )
					{
						// Only form XObjects are scanned. Images and names that cannot be resolved
						// add nothing.
						NameAtom nameAtom = (NameAtom)operands[index - 1];
						AtomAndObject atomAndObject = this.FindResource( owner, ResourceType.XObject, nameAtom.Text );
						FormXObject formXObject = (atomAndObject != null) ? (atomAndObject.Object as FormXObject) : null;
						if ( formXObject == null )
						{
							return;
						}
						// The first call, with a null buffer, returns the decompressed length, and
						// the second copies the bytes.
						byte[] array = new byte[formXObject.CopyDecompressedData( null, 0, int.MaxValue )];
						formXObject.CopyDecompressedData( array, 0, int.MaxValue );
						ArrayAtom operands2 = ArrayAtom.FromContentStream( array );
						TextScanner inner = new TextScanner( this );
						if ( this.TextMap != null )
						{
							inner.TextMap = new SortedDictionary<int, StringBuilder>();
						}
						if ( this.RectMap != null )
						{
							inner.RectMap = new SortedDictionary<int, XRect>();
						}
						// The inner scan starts from the current CTM with the form's Matrix
						// post-multiplied, so the form's rects land in the same space as the outer
						// ones.
						inner.State.CTM.SetTransform( this.State.CTM );
						if ( formXObject.Matrix != null )
						{
							inner.State.CTM.PostMultiply( formXObject.Matrix );
						}
						// Stack.ToArray lists the top item first, and the Stack constructor pushes
						// in order, so reversing the array keeps the same top.
						IndirectObject[] array2 = this.Owners.ToArray();
						Array.Reverse( array2 );
						inner.Owners = new Stack<IndirectObject>( array2 );
						inner.Process( formXObject, operands2 );
						// The Do index then holds every text entry found in the form, joined by
						// single spaces. For example, "Hello" and "World" become "Hello World".
						if ( this.TextMap != null )
						{
							StringBuilder stringBuilder = new StringBuilder();
							foreach ( KeyValuePair<int, StringBuilder> keyValuePair in inner.TextMap )
							{
								if ( stringBuilder.Length > 0 )
								{
									stringBuilder.Append( ' ' );
								}
								stringBuilder.Append( keyValuePair.Value );
							}
							this.TextMap[index] = stringBuilder;
						}
						if ( this.RectMap != null )
						{
							// Likewise, the Do index gets the union of every rectangle found
							// in the form.
							XRect xRect = new XRect();
							foreach ( KeyValuePair<int, XRect> keyValuePair2 in inner.RectMap )
							{
								xRect.Union( keyValuePair2.Value, true );
							}
							this.RectMap[index] = xRect;
						}
					}
				}
				
				/// <summary>
				/// Text from several show calls at the same index is concatenated. The rect is a
				/// box the advance width long and one unit high, or one unit wide when vertical,
				/// mapped through the text rendering matrix and bounded by its four corners. Width
				/// 20 gives (0,0)-(20,1) before mapping, and boxes at the same index are unioned.
				/// </summary>
				public override void ShowText( List<int> range, List<int> utfRange, List<double> offsets, double width, StringBuilder sb, List<string> utf, bool vertical )
				{
					if ( this.TextMap != null )
					{
						StringBuilder stringBuilder = null;
						this.TextMap.TryGetValue( this._index, out stringBuilder );
						if ( stringBuilder == null )
						{
							stringBuilder = new StringBuilder();
							this.TextMap[this._index] = stringBuilder;
						}
						stringBuilder.Append( sb.ToString() );
					}
					if ( this.RectMap != null )
					{
						XRect xRect = (!vertical) ? XRect.FromSides( 0.0, 0.0, width, 1.0 ) : XRect.FromSides( 0.0, 0.0, 1.0, width );
						XRect xRect2 = XRect.FromPoints( Text.GetTextRenderingMatrix( this.State ).TransformPoints( xRect.GetCorners() ) );
						XRect xRect3 = null;
						this.RectMap.TryGetValue( this._index, out xRect3 );
						if ( xRect3 == null )
						{
							this.RectMap[this._index] = xRect2;
							return;
						}
						xRect3.Union( xRect2 );
					}
				}
			}

			/// <summary>
			/// An inclusive operator-index range: Range(3, 7) contains both 3 and 7.
			/// </summary>
			[DebuggerDisplay( "\\{ {Start} to {End} \\}" )]
			public class Range
			{
				[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
				private int _start;
				[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
				private int _end;
				public Range( int start, int end )
				{
					this.Start = start;
					this.End = end;
				}

				public int Start
				{
					get
					{
						return this._start;
					}
					set
					{
						this._start = value;
					}
				}

				public int End
				{
					get
					{
						return this._end;
					}
					set
					{
						this._end = value;
					}
				}

				internal bool Contains(int pos)
				{
					return pos >= this.Start && pos <= this.End;
				}
			}
		}
		
		internal class StructureExtractor : StructureScanner
		{
			/// <summary>
			/// Output buffer and pending errors. Errors are written after the closing tag of the
			/// next element that ends, and then cleared.
			/// </summary>
			public StringBuilder _sb = new StringBuilder();
			public List<string> _errs = new List<string>();
			/// <summary>
			/// Maps page object IDs to zero-based indices from GetPageIndexes, and is printed as
			/// one-based PageNum.
			/// </summary>
			private Dictionary<int, int> _pages;
			private int _depth;
			/// <summary>
			/// Maps each element object to the owner whose parent-tree entry points at it. It is
			/// null unless the parent tree is shown.
			/// </summary>
			private Dictionary<IndirectObject, IndirectObject> _targets;
			public bool _noIDs;
			public StructureExtractor()
			{
			}
			
			/// <summary>
			/// Targets are mapped before the walk, so Start can print TargetNum.
			/// </summary>
			public static StringBuilder Extract( Dictionary<int, int> pages, StructureElementElement root, bool showParentTree, bool noIDs )
			{
				Structure.StructureExtractor structureExtractor = new Structure.StructureExtractor();
				structureExtractor._pages = pages;
				structureExtractor._noIDs = noIDs;
				if ( showParentTree )
				{
					structureExtractor.MapTargets( root );
				}
				structureExtractor.ForAll( root );
				return structureExtractor._sb;
			}
			
			/// <summary>
			/// Reads the parent tree through a fresh Structure over the same document, and maps
			/// each element listed in a parent-tree entry to that entry's owner. An array value
			/// maps every element it lists, and a reference maps one element. Keys with no known
			/// owner and unresolvable items are recorded as errors, and any other value is ignored.
			/// </summary>
			private void MapTargets( StructureElementElement root )
			{
				_targets = new Dictionary<IndirectObject, IndirectObject>();
				Structure structure = new Structure( root.Host.Doc );
				// ReSharper disable once ForeachCanBePartlyConvertedToQueryUsingAnotherGetEnumerator
				foreach ( KeyValuePair<int, Atom> keyValuePair in structure.ParentTree.Tree )
				{
					StructParent structParent = null;
					structure.ParentTree.Parents.TryGetValue( keyValuePair.Key, out structParent );
					if ( structParent == null )
					{
						// ReSharper disable once UseStringInterpolation
						this.Error( "Missing parent " + keyValuePair.Key.ToString() + " in parent tree.", root );
					}
					else
					{
						Atom atom = root.Host.Resolve( keyValuePair.Value );
						if ( atom is ArrayAtom )
						{
							// ReSharper disable once SuggestVarOrType_SimpleTypes
							foreach ( Atom atom2 in (ArrayAtom)atom )
							{
								IndirectObject key = root.Host.ResolveObj( atom2 );
								if ( key == null )
								{
									this.Error( "Cannot resolve target " + atom.ToString() + " for mapping.", root );
								}
								else
								{
									this._targets[key] = structParent.Owner;
								}
							}
						}
						else if ( atom is RefAtom )
						{
							IndirectObject key2 = root.Host.ResolveObj( atom );
							if ( key2 == null )
							{
								this.Error( "Cannot resolve target " + atom.ToString() + " for mapping.", root );
							}
							else
							{
								this._targets[key2] = structParent.Owner;
							}
						}
					}
				}
			}
			
			/// <summary>
			/// Writes an opening tag indented by one tab per depth, such as &lt;P PageNum="2"
			/// StructNum="41"&gt;. The root has no S, so it is written as StructTreeRootWrapper. No
			/// line breaks are appended, so the tags run together with only tabs between them.
			/// </summary>
			public override void Start( StructureElementElement item, Page page )
			{
				string value = new string( '\t', this._depth );
				string str = (item.EntryType == "StructTreeRoot") ? "StructTreeRootWrapper" : item.EntryS;
				this._sb.Append( value + "<" + str );
				if ( item.EntryPg != null )
				{
					int value2 = 0;
					if ( item.EntryPg.Object == null )
					{
						this.Error( "No page object.", item );
					}
					else if ( !this._pages.TryGetValue( item.EntryPg.Object.ID, out value2 ) )
					{
						this.Error( "Could not resolve page number.", item );
					}
					else
					{
						this._sb.Append( $" PageNum=\"{value2 + 1}\"" );
					}
				}
				if ( item.Object != null )
				{
					if ( !this._noIDs )
					{
						this._sb.Append( $" StructNum=\"{item.Object.ID}\"" );
					}
					if ( this._targets != null )
					{
						IndirectObject value3 = null;
						this._targets.TryGetValue( item.Object, out value3 );
						if ( value3 != null )
						{
							this._sb.Append( $" TargetNum=\"{value3.GetType().Name}:{value3.ID}\"" );
						}
					}
				}
				this._sb.Append( ">" );
				if (item.EntryActualText != null)
				{
					// The text is HTML-encoded and split on CR and LF, giving one tag per
					// non-empty line, so "a\r\nb" yields two ActualText tags.
					string[] array = WebUtility.HtmlEncode( item.EntryActualText ).Split( new char[]
					{
						'\r',
						'\n'
					}, StringSplitOptions.RemoveEmptyEntries );
					foreach (var text in array)
					{
						this._sb.Append( value + "<ActualText>" + text + "</ActualText>" );
					}
				}
				if (item.EntryAlt != null)
				{
					string[] array = WebUtility.HtmlEncode( item.EntryAlt ).Split( new char[]
					{
						'\r',
						'\n'
					}, StringSplitOptions.RemoveEmptyEntries );
					foreach (var text in array)
					{
						this._sb.Append( value + "<Alt>" + text + "</Alt>" );
					}
				}
				// The depth is raised after the element's own tags are written, so its kids indent
				// one level deeper.
				this._depth++;
			}
			
			public override void PageItem( Page page, int mcid )
			{
				// _depth already counts the open element, so depth - 1 puts the item at the
				// element's own indent, for example <Item MCID="3" />.
				string text = new string( '\t', this._depth - 1 );
				this._sb.Append( $"{text}<Item MCID=\"{mcid}\" />" );
			}
			
			public override void StreamItem( StreamObject stm, IndirectObject owner, int mcid, Page page )
			{
				string text = new string( '\t', this._depth - 1 );
				this._sb.Append( $"{text}<Item MCID=\"{mcid}\"" );
				if ( !this._noIDs )
				{
					this._sb.Append( $" Num=\"{stm.ID}\"" );
				}
				if (page != null)
				{
					var pageNumber = 0;
					if (!this._pages.TryGetValue(page.ID, out pageNumber))
					{
						this.Error("Missing PageNum mapping", null);
					}
					else
					{
						this._sb.Append( $" PageNum=\"{(pageNumber + 1)}\"");
					}
				}
				this._sb.Append( "</Item>" );
			}
			
			public override void Object( IndirectObject io )
			{
				string text = new string( '\t', this._depth - 1 );
				this._sb.Append( text + "<ObjRef" );
				if ( !this._noIDs )
				{
					this._sb.Append( $" Num=\"{io.ID}\"" );
				}
				// The object's class name becomes an inner tag marked as an annotation, for
				// example <ObjRef Num="12"><Annotation MCID="Annot" /></ObjRef> when IDs are
				// shown.
				this._sb.Append( $"<{io.GetType().Name} MCID=\"Annot\" /></ObjRef>" );
			}
			
			public override void End( StructureElementElement item, Page page )
			{
				// The pre-decrement undoes the increment in Start, so the closing tag lines up
				// with its opening tag.
				string value = new string( '\t', --this._depth );
				string text = (item.EntryType == "StructTreeRoot") ? "StructTreeRootWrapper" : item.EntryS;
				this._sb.Append( value + "</" + text + ">" );
				foreach (var err in this._errs)
				{
					this._sb.Append( value + "<Error>" + err + "</Error>" );
				}
				this._errs.Clear();
			}
			
			public override void Error( string message, Element element )
			{
				// The element is ignored; only the message is kept, until the next End writes it
				// out.
				this._errs.Add( message );
			}
		}

		/// <summary>
		/// Base for the tree walks. Subclasses override only the callbacks they need, and Scan
		/// calls them in a fixed order for each element: Start, then one callback per kid in K
		/// order with nested elements scanned in place, then End.
		/// </summary>
		internal abstract class StructureScanner
		{
			/// <summary>
			/// Caches one StructParent per content stream or object, so each one is parsed at most
			/// once per scanner.
			/// </summary>
			private Dictionary<IndirectObject, StructParent> _owners = new Dictionary<IndirectObject, StructParent>();
			/// <summary>
			/// Maps content streams to their page or annotation. It is built on first need by
			/// FindContainer.
			/// </summary>
			private Dictionary<IndirectObject, IndirectObject> _containers;
			protected StructureScanner()
			{
			}
			public virtual void Start(StructureElementElement item, Page page) { }
			public virtual void PageItem(Page page, int mcid) { }
			public virtual void StreamItem(StreamObject stm, IndirectObject owner, int mcid, Page page) { }
			public virtual void Object(IndirectObject io) { }
			public virtual void End(StructureElementElement item, Page page) { }
			public virtual void Error(string message, Element element) { }
			public void ForAll(StructureElementElement root)
			{
				// The walk starts with no inherited page.
				Scan( root, null );
			}
			
			/// <summary>
			/// The page in effect is the nearest Pg on this element or its ancestors. A reference
			/// kid's own Pg also replaces it for the later kids of this element and for its End. A
			/// child element's changes do not flow back to the parent.
			/// </summary>
			private void Scan( StructureElementElement element, Page currentPage )
			{
				Page page = (element.EntryPg != null) ? (element.EntryPg.Object as Page) : null;
				if ( page != null )
				{
					currentPage = page;
				}
				this.Start( element, currentPage );
				{
					int numKidsAtom = (element.EntryK != null) ? element.EntryK.Count : 0;
					for ( int indexOfKidAtom = 0; indexOfKidAtom < numKidsAtom; indexOfKidAtom++ )
					{
						var kid = element.EntryK[indexOfKidAtom];
						if ( kid != null )
						{
							if ( kid is StructureElementElement )
							{
								StructureElementElement structureElementElement = kid as StructureElementElement;
								// Repairs parent links while walking. A child with no P, or one
								// whose P names a different object than this element, has P set to
								// this element, which writes to the document.
								if ( structureElementElement.EntryP == null || structureElementElement.EntryP.Object == null )
								{
									structureElementElement.EntryP = element;
								}
								else if ( element.Object != null && structureElementElement.EntryP.Object.ID != element.Object.ID )
								{
									structureElementElement.EntryP = element;
								}
								this.Scan( structureElementElement, currentPage );
							}
							else if ( kid is ObjectReferenceElement )
							{
								ObjectReferenceElement objectReferenceElement = kid as ObjectReferenceElement;
								page = ((objectReferenceElement.EntryPg != null) ? (objectReferenceElement.EntryPg.Object as Page) : null);
								if ( page != null )
								{
									currentPage = page;
								}
								if ( currentPage == null )
								{
									this.Error( "Missing page for element.", objectReferenceElement );
								}
								IndirectObject indirectObject = (objectReferenceElement.EntryObj != null) ? objectReferenceElement.EntryObj.Object : null;
								if ( indirectObject == null )
								{
									this.Error( "Missing object.", objectReferenceElement );
								}
								else
								{
									this.Object( indirectObject );
								}
							}
							else if ( kid is MarkedContentReferenceElement )
							{
								MarkedContentReferenceElement markedContentReferenceElement = kid as MarkedContentReferenceElement;
								page = ((markedContentReferenceElement.EntryPg != null) ? (markedContentReferenceElement.EntryPg.Object as Page) : null);
								if ( page != null )
								{
									currentPage = page;
								}
								IndirectObject indirectObject2 = (markedContentReferenceElement.EntryStmOwn != null) ? markedContentReferenceElement.EntryStmOwn.Object : null;
								int? num3 = markedContentReferenceElement.EntryMCID;
								StreamObject streamObject = (markedContentReferenceElement.EntryStm != null) ? (markedContentReferenceElement.EntryStm.Object as StreamObject) : null;
								
								// A marked-content reference without Stm refers to the page's
								// content. A page with several content streams is flattened to
								// one, which rewrites the page, and that stream is used with the
								// page as owner.
								if ( streamObject == null && currentPage != null)
								{
									var streamArray = currentPage.GetLayers();
									if (streamArray.Length > 1)
									{
										currentPage.Flatten(true);
										streamArray = currentPage.GetLayers();
									}
									streamObject = (streamArray.Length == 1) ? streamArray[0] : null;
									if ( streamObject == null)
									{
										this.Error("Missing stream and inline media or stream is not single stream.", markedContentReferenceElement);
									}
									indirectObject2 = currentPage;
								}
								if (streamObject == null) 
								{
									this.Error("Missing css stream for inline media", markedContentReferenceElement);
								}
								// The page passed on is the reference's own Pg, or null, and not
								// the inherited page.
								if ( num3.HasValue && streamObject != null)
								{
									this.StreamItem(streamObject, indirectObject2, num3.Value, page);
								}
							}
							else
							{
								// Any other kid that is a number is a bare MCID on the page in
								// effect. It is skipped without an error when no page is known.
								if ( kid.NumAtom != null )
								{
									int num4 = kid.NumAtom.Num;
									if ( currentPage != null )
									{
										this.PageItem( currentPage, num4 );
									}
								}
							}
						}
					}
					
				}
				this.End( element, currentPage );
			}
			
			public StructParent GetOwner( IndirectObject io )
			{
				// The object acts as both the stream and the owner.
				return this.GetOwner( io, io );
			}
			
			/// <summary>
			/// Looks up the cache by stm. The given owner is tried first. If it has neither
			/// StructParent nor StructParents, the stream's container is used instead, which is its
			/// page or annotation or else the stream itself. MCIDs are loaded before caching, so
			/// content parse failures surface here.
			/// </summary>
			public StructParent GetOwner( IndirectObject stm, IndirectObject owner )
			{
				if ( stm == null )
				{
					return null;
				}
				StructParent structParent;
				this._owners.TryGetValue( stm, out structParent );
				if ( structParent == null )
				{
					structParent = new StructParent((owner != null) ? owner : stm, stm);
					if ( !structParent.IsParent )
					{
						structParent = new StructParent(this.FindContainer(stm), stm);
					}
					structParent.LoadMCIDs();
					this._owners[stm] = structParent;
				}
				return structParent;
			}
			
			private IndirectObject FindContainer( IndirectObject io )
			{
				if ( this._containers == null )
				{
					// Built from the soup of the first object looked up, and reused for every
					// later lookup.
					this.MapContainers( io.Soup );
				}
				IndirectObject indirectObject;
				this._containers.TryGetValue( io, out indirectObject );
				if ( indirectObject == null )
				{
					return io;
				}
				return indirectObject;
			}
			
			/// <summary>
			/// Maps every content stream of every page to that page, and the appearance streams
			/// under each annotation's AP entry to that annotation.
			/// </summary>
			private void MapContainers( ObjectSoup soup )
			{
				this._containers = new Dictionary<IndirectObject, IndirectObject>();
				foreach ( Page page in soup.Catalog.Pages.GetPageArrayAll() )
				{
					foreach ( Annotation io in page.GetAnnotations() )
					{
						this.MapStreams( io, Atom.GetItem(io.Atom, "AP"), 3);
					}
					foreach ( StreamObject stm in page.GetLayers() )
					{
						this._containers[stm] = page;
					}
				}
			}
			
			/// <summary>
			/// Descends at most three levels from AP. For example, AP/N as a stream is mapped at
			/// depth 2, and AP/N/On as a stream is mapped at depth 1. A dictionary at depth 1 would
			/// recurse with depth 0, which adds nothing.
			/// </summary>
			private void MapStreams( IndirectObject container, Atom atom, int depth )
			{
				if ( depth > 0 )
				{
					StreamObject stm = container.ResolveObj( atom ) as StreamObject;
					if (null != stm )
					{
						this._containers[stm] = container;
						return;
					}
					DictAtom dictAtom = container.Resolve( atom ) as DictAtom;
					if ( dictAtom != null )
					{
						// ReSharper disable once ForeachCanBeConvertedToQueryUsingAnotherGetEnumerator
						foreach ( Atom atom2 in dictAtom.Values )
						{
							this.MapStreams( container, atom2, depth - 1 );
						}
					}
				}
			}
		}
	}
}
