/*
 * Static helpers that drive a native PDF document wrapper (NDoc) from managed code: saving to
 * streams, files and exporters, copying native results into managed arrays, reading PDF data,
 * looking up and following object references, printing through a '|'-separated command string,
 * rendering into a GDI+ Bitmap, sniffing file formats from leading bytes, and turning font info
 * strings into maps that CheckGlyphs prunes. Most native calls report failure through an out error
 * string, which is turned into a PDFException; other exceptions are transcoded and existing
 * PDFExceptions rethrown unchanged. Native handles such as NMem, NRender, NRect and
 * NIndirectObject are deleted in finally blocks, so they are released even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.FlashEngine;
using WebAlvetor.TaskGarden;
using WebAlvetor.MineVio12.Exporters;
using WebAlvetor.MineVio12.Internal.ManagedResource;
using WebAlvetor.MineVio12.Internal.SVG;
using WebAlvetor.MineVio12.Source;
namespace WebAlvetor.MineVio12.Internal {
	internal static partial class XUtils {
		public const String FieldUniquenessToken = "_page";
		public const int DocumentTypeTestLength = 100000;
        public const string MSXpsDocWriter = "Microsoft XPS Document Writer";
		public const String LoadColorBooks = "LoadColorBooks";
		public const String ConfigFile = "ConfigFile";
		/// <summary>
		/// Alias table that LanguageNameToType hands to Utilities.TryParseEnum; several aliases can
		/// give one language, e.g. "China", "Simplified_China" and "PRC" all give ChineseS.
		/// </summary>
		public static readonly KeyValuePair<string, LanguageType>[] LanguageAliases = new KeyValuePair<String, LanguageType>[] {
				new KeyValuePair<String, LanguageType>( "Japan", LanguageType.Japanese ),
				new KeyValuePair<String, LanguageType>( "China", LanguageType.ChineseS ),
				new KeyValuePair<String, LanguageType>( "Simplified_China", LanguageType.ChineseS ),
				new KeyValuePair<String, LanguageType>( "PRC", LanguageType.ChineseS ),
				new KeyValuePair<String, LanguageType>( "Taiwan", LanguageType.ChineseT ),
				new KeyValuePair<String, LanguageType>( "Traditional_China", LanguageType.ChineseT ),
				new KeyValuePair<String, LanguageType>( "Korea", LanguageType.Korean ),
			};

		/// <summary>
		/// Returns value unchanged while keeping keep reachable until this call, so keep cannot be
		/// collected before value has been computed from it.
		/// </summary>
		public static T KeepAlive<T>( Object keep, T value ) {
			GC.KeepAlive( keep );
			return value;
		}
		/// <summary>
		/// Sets two flags on object 0 of the document and turns kerning off for the given text
		/// style.
		/// </summary>
		public static void SetV9InitialInfo( NDoc doc, NTextStyle text ) {
			doc.SetInfoBool( 0, "_extendPageTreeInformation", false );
			doc.SetInfoBool( 0, "_deadTreesAreV7", true );
			text.Kerning = 0;
		}
		/// <summary>
		/// The native call can fail in two ways, by throwing or by setting error; both end as
		/// PDFException, so callers only need to handle that one type.
		/// </summary>
		public static void MakeConformant( NDoc self, ManagedResourceManager.InvokeDelegate prepareCallback ) {
			String error = null;
			try {
				self.MakeConformant( prepareCallback, out error );
			}
			catch ( PDFException ) {
				throw;
			}
			catch ( Exception x ) {
				throw PDFException.Transcode( x );
			}
			if ( error != null )
				throw PDFException.Create( error );
		}
        /// <summary>
        /// Saves the document to s, choosing between a direct write through the file's OS handle
        /// and a copy through a native memory buffer; errors always surface as PDFException.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static void SaveToStream( NDoc self, ManagedResourceManager.InvokeDelegate prepareCallback, Stream s ) {
            String error = null;
            // The fast path applies only to an exact FileStream (not a subclass) that is writable,
            // seekable and at position 0, because the native save writes through the OS handle
            // from the start of the file.
            if ( s.GetType() == typeof(FileStream) && s.CanWrite && s.CanSeek && s.Position == 0 ) {
                Microsoft.Win32.SafeHandles.SafeFileHandle h;
                h = FileUtils.GetSafeFileHandleNoThrow( (FileStream)s );
                if ( h != null && !h.IsInvalid ) {
                    self.Save( h, prepareCallback, out error );
                    if ( error != null )
                        throw PDFException.Create( error );
                    long? position;
                    // The native write moves the OS file pointer but not the FileStream's own
                    // position, so Position is set from the handle's current pointer; later
                    // managed writes then continue after the saved data.
                    position = SafePInvoke.SetFilePtr( h, 0, SafePInvoke.MoveType.Current );
                    if ( position.HasValue )
                        s.Position = position.Value;
                    return;
                }
            }
            // Fallback for any other stream: the document is built in a native buffer and copied
            // into s, and the buffer is deleted in finally, even after an error.
            NMem m;
            m = new NMem();
            long length;
            length = 0;
            try {
                self.GetData( prepareCallback, null, out m, out length, out error );
                if ( error != null )
                    throw PDFException.Create( error );
                if ( !m.IsNull )
                    FileUtils.WriteDataToStream( s, m.P, length );
            } catch ( PDFException ) {
                throw;
            } catch ( Exception x ) {
                throw PDFException.Transcode( x );
            } finally {
                m.Delete();
            }
        }

		/// <summary>
		/// Creates or truncates the file at path, then hands it to the stream overload; the file is
		/// closed when that returns, and export errors arrive through error rather than as
		/// exceptions.
		/// </summary>
		public static void SaveWithExporter( Doc doc, NDoc self, NSaveOptions options, String path, out String error ) {
			using ( FileStream f = new FileStream( path, FileMode.Create, FileAccess.ReadWrite ) ) {
				SaveWithExporter( doc, self, options, f, path, out error, null );
			}
		}

		/// <summary>
		/// Same as the path overload above, but with a caller-supplied exporter, which the stream
		/// overload disposes at the end.
		/// </summary>
		public static void SaveWithExporter( Doc doc, NDoc self, NSaveOptions options, IExporter exporter, String path, out String error ) {
			using ( FileStream f = new FileStream( path, FileMode.Create, FileAccess.ReadWrite ) ) {
				SaveWithExporter( doc, self, options, f, path, out error, exporter );
			}
		}

		/// <summary>
		/// Drives an exporter page by page: for every page with a media box, the crop box is set to
		/// that box and the page content is enumerated into the exporter through one shared page
		/// renderer. Exceptions are caught and turned into error rather than thrown. The renderer,
		/// the exporter (including one passed in), the crop box and any temporary document are
		/// released in finally.
		/// </summary>
		public static void SaveWithExporter( Doc doc, NDoc self, NSaveOptions options, Stream s, String path, out String error, IExporter exporter=null ) {
			IExporter e = exporter;
			ReincarnatedDoc rs = null;
			NRect cropBox;
			cropBox = new NRect();
			NRender nr;
			nr = new NRender();
			try {
				// With no managed Doc, a temporary ReincarnatedDoc is built from the native
				// document so StartDoc still gets a Doc; it carries the save options and is
				// disposed in finally.
				if ( doc == null && !self.IsNull ) {
					rs = new ReincarnatedDoc();
					rs.Reincarnate( self );
					rs.SaveOptions.mOptions = options;
					doc = rs;
				}
				nr = self.CreatePageRender( out error );
				if ( error != null )
					return;
				if ( nr.IsNull ) {
					error = "Rendering module not available.";
					return;
				}
				// Without an explicit exporter, ExporterFactory picks one from path and options.
				if ( e == null )
					e = ExporterFactory.MakeExporter( path, options );
				bool fullCollect;
				// Collection is forced once before export, and again before each page, only when
				// the _collectEveryClip info value is 0.
				fullCollect = self.GetInfoInt( 0, "_collectEveryClip" ) == 0;
				if ( fullCollect ) {
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				NRenderOpts ro;
				ro = nr.Options;
				e.StartDoc( doc, s );
				// Exporter flags are mapped onto the renderer: RequiresPageLayout turns on text
				// layout, and TransferPageData becomes an enumeration flag.
				if ( 0 != ( e.RenderingFlags & ExporterFlags.RequiresPageLayout ) )
					ro.TextLayout = true;
				EnumerateContentFlags flags;
				flags = 0;
				if ( 0 != ( e.RenderingFlags & ExporterFlags.TransferPageData ) )
					flags |= EnumerateContentFlags.TransferPageData;
				NSoup t;
				t = self.Soup;
				// One native rectangle is reused for every page: get_MediaBox fills it and
				// SetCropBox hands it to the renderer.
				cropBox = NRect.New();
				// Pages are numbered 1 to PageCount inclusive. A page that is missing, is not of
				// type Page, or has no media box is skipped without error.
				for ( int i = 1, n = self.PageCount; i <= n; i++ )
				{
					NIndirectObject page;
					page = new NIndirectObject();
					try
					{
						page = GetObject( t, self.GetPageByNumber( i ), false, null );
						if ( !page.IsNull && page.Type == ObjectType.Page && page.get_MediaBox( cropBox ) )
						{
							ro.SetCropBox( cropBox );
							if ( fullCollect )
								GC.Collect();
							error = ObjectUtils.EnumerateContent( page, e, nr, (int)flags );
							// A page error ends the export before EndDoc is called; the finally
							// blocks still free this page and the shared objects.
							if ( error != null )
								return;
						}
					}
					finally
					{
						if ( !page.IsNull )
							page.Delete();
					}
				}
				e.EndDoc();
			} catch ( Exception x ) {
				error = x.Message;
			} finally {
				if ( !nr.IsNull )
					nr.Delete();
				if ( e != null )
					e.Dispose();
				if ( !cropBox.IsNull )
					cropBox.Delete();
				if ( rs != null )
					rs.Dispose();
			}
		}

		/// <summary>
		/// Returns the native buffer itself, so the caller must Delete the NMem. When error is set,
		/// no buffer is returned and a PDFException carries the message.
		/// </summary>
		public static NMem GetData( NDoc self, ManagedResourceManager.InvokeDelegate prepareCallback, int[] prepareIndexes, out Int64 length ) {
			String error = null;
			try {
				NMem r;
				self.GetData( prepareCallback, prepareIndexes, out r, out length, out error );
				if ( error == null )
					return r;
			}
			catch ( PDFException ) {
				throw;
			}
			catch ( Exception x ) {
				throw PDFException.Transcode( x );
			}
            throw PDFException.Create( error );
		}

		/// <summary>
		/// Copies the native result into a managed array and deletes the native buffer in finally
		/// in every case.
		/// </summary>
		public static Byte[] GetData( NDoc self, ManagedResourceManager.InvokeDelegate prepareCallback ) {
			long rLen;
			String error = null;
			NMem m;
			m = new NMem();
			rLen = 0;
			Int32 notional;
			Byte[] e, r;
			try {
				self.GetData( prepareCallback, null, out m, out rLen, out error );
				if ( error != null )
					throw PDFException.Create( error );
				// Lengths that Utilities.ExceedsClrLimit rejects cannot fit in one managed array,
				// so the caller is told to use a file or stream instead.
				if ( Utilities.ExceedsClrLimit( rLen ) )
					throw PDFException.Create( "Result larger than 0x3FFFFFC7 bytes. You must work with the file or stream directly." );
				// A length of 0 or less gives an empty array; a null buffer also leaves the array
				// zero-filled.
				notional = rLen <= 0 ? 0 : (int)rLen;
				e = new Byte[notional];
				if ( !m.IsNull )
					SafeUtils.Marshal_Copy( m.P, e, 0, notional );
				r = e;
			} catch ( PDFException ) {
				throw;
			} catch ( Exception x ) {
				throw PDFException.Transcode( x );
			} finally {
				m.Delete();
			}
			return r;
		}

        /// <summary>
        /// Converts text to bytes in native code. Reported lengths of 10 or fewer are treated as no
        /// output: a length of 8 yields an empty array and copies nothing, while 11 copies all 11
        /// bytes. The native block is deleted in finally.
        /// </summary>
        public static byte[] ConvertTextToData( NDoc doc, int type, int flags, String value, bool optionA, bool optionS, bool optionW ) {
            NMem locator;
            int length=0;
            string error = null;
            doc.ConvertTextToData( type, flags, value, value.Length, optionA, optionS, optionW, out locator, out length, out error );
            if ( error != null )
                throw PDFException.Create( error );
            if ( length <= 10 )
                length = 0;
            try {
				byte[] v;
                v = new byte[length];
                if ( !locator.IsNull )
                    SafeUtils.Marshal_Copy( locator.P, v, 0, length );
				return v;
            } catch ( PDFException ) {
                throw;
            } catch ( Exception x ) {
                throw PDFException.Transcode( x );
            } finally {
                locator.Delete();
            }
        }

		/// <summary>
		/// Byte-input twin of the string overload, calling ConvertATextToData; the 10-byte cut-off
		/// and the cleanup work the same way.
		/// </summary>
		public static byte[] ConvertTextToData( NDoc doc, int type, int flags, Byte[] value, bool optionA, bool optionS, bool optionW ) {
			NMem locator;
			int length = 0;
			string error = null;
            doc.ConvertATextToData( type, flags, value, value.Length, optionA, optionS, optionW, out locator, out length, out error );
			if ( error != null )
				throw PDFException.Create( error );
			if ( length <= 10 )
				length = 0;
			try {
				byte[] v;
				v = new byte[length];
				if ( !locator.IsNull )
					SafeUtils.Marshal_Copy( locator.P, v, 0, length );
				return v;
			} catch ( PDFException ) {
				throw;
			} catch ( Exception x ) {
				throw PDFException.Transcode( x );
			} finally {
				locator.Delete();
			}
		}

		/// <summary>
		/// The options are set before ToPDF draws into doc. A non-zero _svgInvisibles turns on
		/// DrawInvisible, and scale, font and dpi override the SVG defaults only when not null.
		/// </summary>
		public static void ReadSVGDoc( Doc doc, String data, String scale, Boolean shrink, String font, Double? dpi ) {
			try {
				SVGDoc svg = new SVGDoc( data );
				svg.SVGOptions.DrawInvisible = doc.GetInfoInt( 0, "_svgInvisibles" ) != 0;
				if ( scale != null )
					svg.SVGOptions.DefaultDocumentRect.String = scale;
				svg.SVGOptions.ShrinkToFit = shrink;
				if ( font != null )
					svg.SVGOptions.DefaultFont = font;
				if ( dpi != null )
					svg.SVGOptions.DefaultDpi = dpi.Value;
				svg.ToPDF( doc );
			} catch ( PDFException ) {
				throw;
			} catch ( Exception x ) {
				throw PDFException.Transcode( x );
			}
		}

		/// <summary>
		/// Reads with no revisions skipped; SkipRevsToStart turns that 0 into 1.
		/// </summary>
		public static String ReadPDFDoc( NDoc d, Byte[] data, String password, Boolean creating ) {
			return ReadPDFDoc( d, data, password, creating, 0 );
		}
		
		public static String ReadPDFDoc( NDoc d, MemStream data, Boolean thirdParty, String password, Boolean creating ) {
			return ReadPDFDoc( d,data,thirdParty,password,creating,0 );
		}
		
		/// <summary>
		/// Bit 1 of the flags means creating. preReadRevs passes through SkipRevsToStart, so 0
		/// reaches the reader as 1.
		/// </summary>
		public static String ReadPDFDoc( NDoc d, Byte[] data, String password, Boolean creating, Int32 preReadRevs ) {
			String e = null;
			Int32 mFlags = creating ? 1 : 0;
			d.ReadData( data, password, mFlags, SkipRevsToStart( preReadRevs ), null, out e );
			return e;
		}
		
		/// <summary>
		/// Bit 2 is added when thirdParty is set. The stream's buffer pointer is passed by ref to
		/// ReadDataAdopt and written back into data.P in finally, so the MemStream holds whatever
		/// pointer the reader leaves, even if the read throws. GC.KeepAlive keeps data reachable
		/// until the call has returned.
		/// </summary>
		public static String ReadPDFDoc( NDoc d, MemStream data, Boolean thirdParty, String password, Boolean creating, Int32 preReadRevs ) {
			String e = null;
			Int32 mFlags = creating ? 1 : 0;
			if ( thirdParty )
				mFlags |= 2;
			nint m = data.P;
			try {
				d.ReadDataAdopt( ref m, data.Position, data.Length, password, mFlags, SkipRevsToStart( preReadRevs ), null, out e );
				GC.KeepAlive( data );
			} finally {
				data.P = m;
			}
			return e;
		}

		/// <summary>
		/// Converts a caller's revision count into the reader's value by adding 1, e.g. 2 becomes
		/// 3.
		/// </summary>
		public static int SkipRevsToStart( int val ) {
			return val + 1;
		}

		/// <summary>
		/// A null string sends a null array with count 0; otherwise every parsed number is sent.
		/// </summary>
		public static int AddPoly( NDoc d, String data, Boolean replace ) {
			double[] a = data == null ? null : Utilities.StringParamToDoubleArray( data );
			return d.AddPolyDoubleArray( a, 0, a == null ? 0 : a.Length, replace );
		}
		
		/// <summary>
		/// Like AddPoly: a null string sends a null array with count 0, and the final argument is
		/// always false.
		/// </summary>
		public static void RemapPages( NDoc d, String data ) {
			int[] a = data == null ? null : Utilities.StringParamToIntArray( data );
			d.RemapPagesIntArray( a, 0, a == null ? 0 : a.Length, false );
		}

		/// <summary>
		/// A Form object is only marked with a DeviceRGB transparency color space. If it has a
		/// resource dictionary that does not already report DeviceRGB, that dictionary's color
		/// space string is first copied into the group's CS entry; if it already reports DeviceRGB,
		/// nothing changes. Any other object first gets an empty CS, Type Group and Subtype Form,
		/// and then gets the same marking.
		/// </summary>
		public static void SetTransparencyGroupToDeviceRGB( NDoc self, int group ) {
			if ( self.GetInfo( group, "Subtype" ) == "Form" ) {
				int resourceDib = self.GetInfoInt( group, "_resourceDictionary" );
				if ( resourceDib == 0 ) {
					self.SetInfo( group, "_transparencyColorSpace", "/DeviceRGB" );
				} else {
					String x = self.GetInfo( resourceDib, "_hasDeviceRGB" );
					if ( x != "/DeviceRGB" ) {
						x = self.GetInfo( resourceDib, "_colorSpaceString" );
						self.SetInfo( group, "_group[CS]", x );
						self.SetInfo( group, "_transparencyColorSpace", "/DeviceRGB" );
					}
				}
			} else {
				self.SetInfo( group, "CS", String.Empty );
				self.SetInfo( group, "Type", "Group" );
				self.SetInfo( group, "Subtype", "Form" );
				self.SetInfo( group, "_transparencyColorSpace", "/DeviceRGB" );
			}
		}
		
		/// <summary>
		/// The native document keeps a key for a managed IFormatProvider. With null, the current
		/// key is fetched, the managed resource under it is released, and only then is the native
		/// entry cleared, so the key is still known at release time. Otherwise Set creates a key
		/// and the provider is registered under it. Each reply must parse as an address, or a
		/// PDFException is raised.
		/// </summary>
		public static void SetFormDateTimeFormat( NDoc self, IFormatProvider formatProvider ) {
			String result;
			String error = null;
			nint i;
			if ( formatProvider == null ) {
				result = self.InvokeMethod( XMethod.ManageResourceKeyPtr, 0, (int)ResourceType.FormatProvider, null, out error );
				if ( error != null )
					throw PDFException.Create( error );
				if ( !Utilities.ParseAddress( result, 0, result.Length, out i ) )
					throw PDFException.Create( "ABCFXBridge Cannot understand reply.");
				ManagedResourceManager.Instance.InvokeDelete( ResourceType.FormatProvider, i );
				result = self.InvokeMethod( XMethod.ManageResourceKeyPtr, 0, (int)MResourceMethod.Clear, null, out error );
				if ( error != null )
					throw PDFException.Create( error );
			} else {
				result = self.InvokeMethod( XMethod.ManageResourceKeyPtr, 0, (int)MResourceMethod.Set, null, out error );
				if ( error != null )
					throw PDFException.Create( error );
				if ( !Utilities.ParseAddress( result, 0, result.Length, out i ) )
					throw PDFException.Create( "ABCFXBridge Cannot understand reply.");
				ManagedResourceManager.Instance.SetResource( ResourceType.FormatProvider, i, formatProvider );
			}
		}

		/// <summary>
		/// Uses printer type 0, empty progress and output, and completion -1, and turns a returned
		/// error into a PDFException.
		/// </summary>
		public static void PrintToXps( NDoc self, int type, String printerName, String username, String password, String documentName, bool completionMessage ) {
			String error = null;
			PrintToXps( self, 0, type, printerName, username, password, String.Empty, documentName, String.Empty, -1, completionMessage, out error );
			if ( error != null )
				throw PDFException.Create( error );
		}

		/// <summary>
		/// Packs every argument into one '|'-separated string, which is why printer name, username,
		/// password and document name may not contain '|'. Field order is renderer type, printer,
		/// user, password, document, progress, output and completion, with the completionMessage
		/// digit appended directly after completion. For example, completion -1 with
		/// completionMessage true ends the string with "|-11".
		/// </summary>
		public static String PrintToXps( NDoc self, int printerType, int rendererType, String printerName, String username, String password, String documentName, String progress, String output, int completion, bool completionMessage, out String error ) {
			if ( printerName.IndexOf( '|' ) >= 0 || username.IndexOf( '|' ) >= 0 )
				throw PDFException.Create( "Username and printer name cannot include the '|' character." );
			if ( password.IndexOf( '|' ) >= 0 )
				throw PDFException.Create( "Password cannot include the '|' character." );
			if ( documentName.IndexOf( '|' ) >= 0 )
				throw PDFException.Create("Document name cannot include the '|' character." );
			StringBuilder v = new StringBuilder();
			v.Append(rendererType.ToString( NumberFormatInfo.InvariantInfo ) );
			v.Append( '|' ).Append( printerName );
			v.Append( '|' ).Append( username );
			v.Append( '|' ).Append( password );
			v.Append( '|' ).Append( documentName );
			v.Append( '|' );
			// In progress, "||" is reduced to "|", and a backspace character becomes the two
			// characters backslash and b.
			if ( !String.IsNullOrEmpty( progress ) )
				v.Append(progress.Replace( "||", "|" ).Replace( "\b", "\\b" ));
			v.Append( '|' ).Append( output );
			v.Append( '|' ).Append( completion.ToString( NumberFormatInfo.InvariantInfo ) );
			v.Append( completionMessage ? "1" : "0" );
			return self.InvokeMethod( XMethod.PrintToXps, 0, printerType, v.ToString(), out error );
		}

		public static void CloseXpsPrintApp( String name ) {
			String error = null;
			NDoc.InvokeStaticMethod( XMethod.CloseXpsApp, 0, 0, name, out error );
			if ( error != null )
				throw PDFException.Create( error );
		}

		/// <summary>
		/// A negative number, or a lookup that returns the minus-one marker, either throws
		/// ArgumentOutOfRangeException (when raise is set) or gives an empty NIndirectObject that
		/// callers test with IsNull.
		/// </summary>
		public static NIndirectObject GetObject( NSoup self, int number, Boolean raise, ManagedResourceManager.InvokeDelegate cb ) {
			if ( number < 0 ) {
				if ( raise )
					throw new ArgumentOutOfRangeException("Object number out of range." );
				return new NIndirectObject();
			}
			NIndirectObject v = self[number, cb];
			if ( v.IsMinusOne ) {
				if ( raise )
					throw new ArgumentOutOfRangeException("Cannot retrieve referenced object." );
				return new NIndirectObject();
			}
			return v;
		}

		/// <summary>
		/// Same rules as GetObject, but the lookup goes through GetOfType with the uncompress,
		/// backtrack and history arguments.
		/// </summary>
		public static NIndirectObject GetObjectOfType( NSoup self, int number, Boolean raise, Boolean uncompress, ObjectType[] backtrack, int history ) {
			if ( number < 0 ) {
				if ( raise )
					throw new ArgumentOutOfRangeException( "Object number out of range." );
				return new NIndirectObject();
			}
			NIndirectObject v;
			v = self.GetOfType( number, uncompress, backtrack, history );
			if ( v.IsMinusOne ) {
				if ( raise )
					throw new ArgumentOutOfRangeException( "Cannot retrieve referenced object." );
				return new NIndirectObject();
			}
			return v;
		}

		/// <summary>
		/// Index -1 on the soup yields the trailer; a minus-one result becomes an empty object.
		/// </summary>
		public static NIndirectObject GetTrailer( NSoup self, ManagedResourceManager.InvokeDelegate cb ) {
			NIndirectObject v = self[-1, cb];
			return v.IsMinusOne ? new NIndirectObject() : v;
		}
		
		/// <summary>
		/// Follows references from atom until an object whose atom is not a reference. At most 20
		/// lookups are made (the first plus 19 more); a longer chain, a missing object or a
		/// non-reference start returns an empty object and an empty last. On success, atom holds
		/// the final non-reference atom and last holds the reference that led to it. The returned
		/// object is not deleted here.
		/// </summary>
		public static NIndirectObject ResolveObject( NSoup self, ref NAtom atom, out NAtom last ) {
			const int mRecurseMax = 19; //no more than 20 references (include first)
			if ( atom.Type != AtomType.Ref ) {
				last = new NAtom();
				return new NIndirectObject();
			}
			bool fail;
			fail = false;
			NAtom gold;
			gold = new NAtom();
			NIndirectObject v;
			v = new NIndirectObject();
			bool deleteGold;
			deleteGold = false;
			try {
				Int32 mRecurse = 0;
				do {
					// Trace: reference A leads to an object whose atom is reference B, which leads
					// to an object with a dictionary atom. That takes two lookups, then the loop
					// breaks with v as the second object, atom as its dictionary atom, and last as
					// B.
					Int32 num = atom.get_PropInt32( AtomMethod.RefID, 0 );
					if ( !v.IsNull ) {
						v.Delete();
						v = new NIndirectObject();
					}
					v = GetObject( self, num, false, null );
					// From the second step on, gold was taken from an earlier fetched object, so
					// it is deleted before being replaced. The caller's own atom from the first
					// step is never deleted here, because deleteGold is set only once mRecurse is
					// above 0.
					if ( deleteGold && !gold.IsNull )
						//catches case where our second or later GetObject fails
						gold.Delete();
					gold = atom;
					atom = new NAtom();
					if ( mRecurse > 0 )
						deleteGold = true;
					if ( !v.IsNull )
						atom = v.Atom;
					if ( !atom.IsNull && atom.Type != AtomType.Ref )
						break;
					if ( atom.IsNull || mRecurse >= mRecurseMax ) {
						fail = true;
						atom = new NAtom();
						last = new NAtom();
						return new NIndirectObject();
					}
					mRecurse++;
				} while ( true );
				last = gold;
				return v;
			} catch {
				fail = true;
				throw;
			} finally {
				// On a failed chain or an exception, the intermediate reference atom and any
				// fetched object are deleted; on success they are handed to the caller.
				if ( fail ) {
					if ( deleteGold && !gold.IsNull )
						gold.Delete();
					if ( !v.IsNull )
						v.Delete();
				}
			}
		}
		
		/// <summary>
		/// Returns a pointer offset bytes into the document's underlying data. It returns zero when
		/// either argument is negative, when there is no data, or when offset + length passes the
		/// end. With 100 bytes, offset 90 with length 10 is accepted, while offset 91 with length
		/// 10 is not.
		/// </summary>
		public static nint GetUnderlyingStreamData( NDoc doc, Int64 offset, Int32 length ) {
			if ( offset < 0 || length < 0 )
				return IntPtr.Zero;
			nint data = IntPtr.Zero;
			UInt64 dLen = 0;
			doc.GetUnderlyingStreamData( out data, out dLen );
			if ( data == IntPtr.Zero )
				return IntPtr.Zero;
			if ( (UInt64)( offset + length ) > dLen )
				return IntPtr.Zero;
			return StaticMath.Offset( data, offset );
		}
		
		public static Exception NewInvalidHtmlEngineException() {
			return PDFException.Create( "HTML rendering unavailable. Confirm an engine is installed. Please refer to the online Developer's Guide for additional information." );
		}

		/// <summary>
		/// Joins the distinct messages of the inner exceptions after pre, separated by ", ", and
		/// appends post only to RemoteProcessTerminatedException messages. A message is new when
		/// adding it grows the dictionary, so messages "a", "b", "a" give pre + "a, b". mainEx ends
		/// as the last inner exception, or as x when there are none.
		/// </summary>
		public static String GetTaskCollectiveExceptionMessage( String pre, String post, CollectiveException x, out Exception mainEx ) {
			StringBuilder v = new StringBuilder( pre );
			Dictionary<String, bool> dup = new Dictionary<string, bool>();
			mainEx = x;
			foreach ( Exception y in x.Exceptions ) {
				mainEx = y;
				String s;
				if ( post != null && y is RemoteProcessTerminatedException )
					s = y.Message + post;
				else
					s = y.Message;
				int l = dup.Count;
				dup[s] = true;
				if ( dup.Count > l ) {
					if ( l > 0 )
						v.Append( ", " );
					v.Append( s );
				}
			}
			return v.ToString();
		}

		/// <summary>
		/// A TargetInvocationException with an inner exception is unwrapped and post is ignored;
		/// otherwise post goes between pre and the message.
		/// </summary>
		public static String GetTaskExceptionMessage( String pre, String post, Exception x, out Exception mainEx ) {
			if ( x is TargetInvocationException && x.InnerException != null ) {
				mainEx = x.InnerException;
				return pre + x.InnerException.Message;
			}
			else {
				mainEx = x;
				if ( post != null )
					return pre + post + x.Message;
				return pre + x.Message;
			}
		}

		/// <summary>
		/// Sends the source numbers separated by spaces, and when dst is a different object, a ';'
		/// followed by the destination numbers; src {1, 2} with dst {5} gives "1 2;5". The check is
		/// by reference, so passing the same enumerable twice sends only the source list. The reply
		/// is parsed as an integer.
		/// </summary>
		public static int LinkDestinations( NDoc self, IEnumerable<int> src, IEnumerable<int> dst, bool mirror ) {
			StringBuilder v = new StringBuilder();
			Boolean mSpace = false;
			foreach ( int v2 in src ) {
				if ( mSpace )
					v.Append( ' ' );
				v.Append( v2.ToString( NumberFormatInfo.InvariantInfo ) );
				mSpace = true;
			}
			if ( src != dst ) {
				mSpace = false;
				v.Append( ';' );
				foreach ( int v2 in dst ) {
					if ( mSpace )
						v.Append( ' ' );
					v.Append( v2.ToString( NumberFormatInfo.InvariantInfo ) );
					mSpace = true;
				}
			}
			String error = null;
			String r = self.InvokeMethod( XMethod.LinkDests, 0, mirror ? 1 : 0, v.ToString(), out error );
			if ( error != null )
				throw PDFException.Create( error );
			Int32 ret;
			Utilities.TryParseInt32( r, out ret );
			return ret;
		}

		/// <summary>
		/// DemandWrite gets path by ref before the native RenderSave uses it; a native error
		/// becomes a PDFException.
		/// </summary>
		private static void DemandedSave( NDoc self, String path, ManagedDelegate pCallback ) {
			XPath.DemandWrite( ref path );
			String error = null;
			self.RenderSave( path, pCallback, out error );
			if ( error != null )
				throw PDFException.Create( error );
		}

		/// <summary>
		/// The prepare callback is passed only when SaveAppend is set, and then it is
		/// PrepareAlways, which only sets the prepared flag.
		/// </summary>
		public static void RenderSave( NDoc self, String path ) {
			DemandedSave( self, path, !self.SaveAppend ? null : RenderPreparer.PrepareAlwaysMethod );
		}

		/// <summary>
		/// For 8-bit indexed bitmaps the palette is rebuilt as an inverted gray ramp. For 256
		/// entries the steps are 255; entry 0 is 255 and the last entry is 0, within the 0 to 255
		/// that Color.FromArgb takes per channel.
		/// </summary>
		internal static void RenderUpdatePalette( Bitmap bmp ) {
			if ( bmp.PixelFormat == PixelFormat.Format8bppIndexed )
			{
				ColorPalette p = bmp.Palette;
				int max = p.Entries.Length - 1;
				int notionSteps=max;
				int i;
				int notional;
				for ( i = 0; i <= max; i++ )
				{
					notional = ( notionSteps - i ) * 255 / max;
					p.Entries[i] = Color.FromArgb( notional, notional, notional );
				}
				// Bitmap.Palette returns a copy, so the edited palette takes effect only once it
				// is assigned back.
				bmp.Palette = p;
			}
		}
		
		/// <summary>
		/// Renders the document's current rect into a new GDI+ bitmap. Its size comes from the rect
		/// in points (72 per inch) at the render DPI, rounded to the nearest pixel; a 612 by 792
		/// point rect at 150 dpi gives 1275 by 1650 pixels.
		/// </summary>
		public static Bitmap RenderGetBitmap( NDoc self ) {
			Bitmap r;
			BitmapData lockedBits;
			Int32 bmpWidth;
			Int32 bmpHeight;
			PixelFormat pixelFormat;

			NRenderOpts opts = self.RenderOpts;
			Double ppuX = opts.DotsPerInchX;
			Double ppuY = opts.DotsPerInchY;

			NRect.D box=new NRect.D(self.Rect);
			bmpWidth = (Int32)( ( box.Width * ppuX ) / 72.0 + 0.5 );
			bmpHeight = (Int32)( ( box.Height * ppuY ) / 72.0 + 0.5 );
			// Width and height are swapped when AutoRotate is on and the rotation is an odd
			// multiple of 90; for -270, -270 % 180 is -90, whose absolute value 90 matches.
			if ( Math.Abs( ( self.GetInfoInt( self.Page, "_currentChainRotate" ) ) % 180 ) == 90 && opts.AutoRotate ) {
				Int32 tmp;
				tmp = bmpWidth;
				bmpWidth = bmpHeight;
				bmpHeight = tmp;
			}
			
			String error;
			error = null;
			r = null;
			String colorSpace;
			Int32 bitsPerChannel;
			colorSpace = opts.ColorSpaceString;
			bitsPerChannel = opts.BitsPerChannel;
			pixelFormat = PixelFormat.Format8bppIndexed;
			try {
				lockedBits = null;
				try {
					// Only 1-bit Gray stays as an 8-bit indexed bitmap. Any other combination
					// renders as 8-bit RGB, with alpha when SaveAlpha is set; the changed options
					// are restored in finally, so the document's settings are left as they were.
					if ( bitsPerChannel != 1 || String.Compare( colorSpace, XRendering.ColorSpaceType.Gray.ToString(), StringComparison.OrdinalIgnoreCase ) != 0 ) {
						opts.ColorSpaceString = XRendering.ColorSpaceType.Rgb.ToString();
						opts.BitsPerChannel = 8;
						pixelFormat = ( opts.SaveAlpha ) ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
					}
					opts.ApplyMetadata();
					r = new Bitmap( bmpWidth, bmpHeight, pixelFormat );
					lockedBits = r.LockBits( new Rectangle( 0, 0, bmpWidth, bmpHeight ), ImageLockMode.WriteOnly, pixelFormat );
					// The native renderer writes straight into the locked pixel buffer, using its
					// format, width, height and stride.
					self.RenderGetBitmap( (Int32)lockedBits.PixelFormat, lockedBits.Width, lockedBits.Height, lockedBits.Stride, lockedBits.Scan0, out error );
				} finally {
					if ( lockedBits != null )
						r.UnlockBits( lockedBits );
					if ( pixelFormat != PixelFormat.Format8bppIndexed ) {
						opts.ColorSpaceString = colorSpace;
						opts.BitsPerChannel = bitsPerChannel;
					}
				}
				// The inverted gray palette is set only after a successful render, and
				// RenderUpdatePalette changes only the indexed format.
				if ( error == null )
					RenderUpdatePalette( r );
			} catch ( Exception x ) {
				if ( r != null )
					r.Dispose();
				if ( x is PDFException )
					throw;
				throw PDFException.Transcode( x );
			}
			// A native error disposes the bitmap before the PDFException is thrown, so a failed
			// render never returns a bitmap.
			if ( error != null ) {
				r.Dispose();
                throw PDFException.Create( error );
			}

			// The bitmap's resolution is set to the render DPI, so its physical size matches the
			// rect.
			r.SetResolution( (Single)ppuX, (Single)ppuY );
            
            return r;
		}

		/// <summary>
		/// True when the data begins with a PDF or an FDF header.
		/// </summary>
		public static bool StartsWithPdf( Byte[] data ) {
			return Utilities.StartsWith( data, "%PDF" ) || Utilities.StartsWith( data, "%FDF" );
		}

		/// <summary>
		/// Accepts either a "%!PS" text start or a fixed four-byte binary start.
		/// </summary>
		public static bool StartsWithEps( Byte[] data ) {
			return Utilities.StartsWith( data, "%!PS" ) || (
				data[0] == 0xC5 && data[1] == 0xD0 && data[2] == 0xD3 && data[3] == 0xC6
			);
		}

		public static bool StartsWithRtf( Byte[] data ) {
			return Utilities.StartsWith( data, "{\\rtf" );
		}

		public static bool StartsWithJpeg( Byte[] data ) {
			// Also requires an SOS marker somewhere in the data.
			return Utilities.StartsWith( data, "\xFF\xD8\xFF" ) && Utilities.IndexOf( data, "\xFF\xDA" ) >= 0;
		}

		/// <summary>
		/// Needs at least 20 bytes, one of six two-letter starts, and a value read with
		/// BitConverter at offset 14 that is in the fixed accepted set.
		/// </summary>
		public static bool StartsWithBmp( Byte[] data ) {
			if ( data.Length < 20 )
				return false;
			if ( !Utilities.StartsWith( data, "BM" ) && !Utilities.StartsWith( data, "BA" )
					&& !Utilities.StartsWith( data, "CI" ) && !Utilities.StartsWith( data, "CP" )
					&& !Utilities.StartsWith( data, "IC" ) && !Utilities.StartsWith( data, "PT" ) )
				return false;
			switch ( BitConverter.ToInt32( data, 14 ) ) {
				case 12: return true;
				case 16: return true;
				case 40: return true;
				case 52: return true;
				case 56: return true;
				case 64: return true;
				case 108: return true;
				case 124: return true;
			}
			return false;
		}

		/// <summary>
		/// Requires a PDF or FDF marker plus both /Linearized and /Order anywhere in the data; a
		/// marker alone returns false.
		/// </summary>
		public static bool ContainsPdf( Byte[] data ) {
			if ( Utilities.IndexOf( data, "%PDF" ) >= 0 || Utilities.IndexOf( data, "%FDF" ) >= 0 ) {
				if ( Utilities.IndexOf( data, "/Linearized" ) >= 0 )
					return Utilities.IndexOf( data, "/Order" ) >= 0;
			}
			return false;
		}

		/// <summary>
		/// All three markers must appear somewhere, in any order.
		/// </summary>
		public static bool ContainsEps( Byte[] data ) {
			return Utilities.IndexOf( data, "%!PS" ) >= 0
				&& Utilities.IndexOf( data, "%%BeginProlog" ) >= 0
				&& Utilities.IndexOf( data, "%%BoundingBox" ) >= 0;
		}

		/// <summary>
		/// The signature must be found at index 0 while searching the first 20 bytes; a match
		/// further in gives a non-zero index and fails.
		/// </summary>
		public static bool StartsWithPsd( Byte[] data ) {
			return Utilities.IndexOf( data, "8BPS", 0, Math.Min( 20, data.Length ) ) == 0;
		}

		public static bool StartsWithPng( Byte[] data ) {
			return Utilities.IndexOf( data, "\x89PNG", 0, Math.Min( 20, data.Length ) ) == 0;
		}

		/// <summary>
		/// Requires at least 20 bytes, then accepts either the codestream signature or either
		/// spelling of the JP2 signature.
		/// </summary>
		public static bool StartsWithJpeg2000( Byte[] data ) {
			if ( data.Length < 20 )
				return false;
			return Utilities.StartsWith( data, "\xFF\x4F\xFF\x51" ) //codestream
				|| Utilities.StartsWith( data, "\x00\x00\x00\x0CjP\x20\x20" ) //jp2
				|| Utilities.StartsWith( data, "\x00\x00\x00\x0C\x6A\x50\x20\x20" ); //jp2
		}

		/// <summary>
		/// The GIF89a or GIF87a tag must start at index 0 while searching the first 10 bytes.
		/// </summary>
		public static bool StartsWithGif( Byte[] data ) {
			Int32 len = Math.Min( 10, data.Length );
			return Utilities.IndexOf( data, "GIF89a", 0, len ) == 0 || Utilities.IndexOf( data, "GIF87a", 0, len ) == 0;
		}

		/// <summary>
		/// More than 4 bytes are needed. II and MM select the byte order, so the 16-bit version
		/// field is read with its high byte (data[3] for II, data[2] for MM) required to be 0 and
		/// its low byte 42 or 43; the bytes I, I, 42, 0 pass.
		/// </summary>
		public static bool StartsWithTiff( Byte[] data ) {
			bool mII = data.Length > 4 && data[0] == 'I' && data[1] == 'I';
			bool mMM = data.Length > 4 && data[0] == 'M' && data[1] == 'M';
			if ( !mII && !mMM )
				return false;
			if ( data[mII?3:2] != 0 )
				return false;
			Byte e = data[mII?2:3];
			return e == 42 || e == 43; //42=TIFF, 43=BigTIFF (>4GiB)
		}

		/// <summary>
		/// Requires RIFF at 0, WEBP at 8 and the tag "VP8 " (ending in a space) at 12; any other
		/// tag at offset 12 returns false.
		/// </summary>
		public static bool StartsWithWebP( Byte[] data ) {
			if ( data.Length < 20 )
				return false;
			if ( Utilities.IndexOf( data, "RIFF", 0, 4 ) != 0 )
				return false;
			if ( Utilities.IndexOf( data, "WEBP", 8, 4 ) != 8 )
				return false;
			if ( Utilities.IndexOf( data, "VP8 ", 12, 4 ) != 12 )
				return false;
			return true;
		}

		/// <summary>
		/// Decodes all of the data as ASCII, trims it and lowercases it, then skips one XML
		/// declaration and one DOCTYPE, each up to its first '&gt;', before testing for "&lt;svg".
		/// For example, "&lt;?xml version='1.0'?&gt;" followed by a newline and "&lt;svg ..."
		/// passes.
		/// </summary>
		public static bool StartsWithSvg( Byte[] data ) {
			String a = Encoding.ASCII.GetString( data ).Trim().ToLowerInvariant();
			if ( a.StartsWith( "<?xml" ) ) {
				Int32 pos = a.IndexOf( '>' );
				if ( pos > 0 ) {
					++pos;
					a = a.Substring( pos ).TrimStart();
				}
			}
			if ( a.StartsWith( "<!doctype" ) ) {
				Int32 pos = a.IndexOf( '>' );
				if ( pos > 0 ) {
					++pos;
					a = a.Substring( pos ).TrimStart();
				}
			}
			return a.StartsWith( "<svg" );
		}

		/// <summary>
		/// Both the RTF header and \objupdate must appear somewhere in the data.
		/// </summary>
		public static bool ContainsRtf( Byte[] data ) {
			return Utilities.IndexOf( data, "{\\rtf" ) >= 0 && Utilities.IndexOf( data, "\\objupdate" ) >= 0;
		}

		public static bool LanguageNameToType( String languageName, ref LanguageType languageType ) {
			return Utilities.TryParseEnum( languageName, LanguageAliases, ref languageType );
		}

		/// <summary>
		/// Splits on commas and, in order, yields each part that LanguageNameToType accepts,
		/// skipping the rest; "Japan,xx,Korea" yields Japanese, then Korean. A trailing comma ends
		/// the loop, and an empty string yields nothing. As an iterator, it parses nothing until it
		/// is enumerated.
		/// </summary>
		public static IEnumerable<LanguageType> StringToLanguages( String languageNames ) {
			LanguageType mLanguage = LanguageType.Latin;
			Int32 commaLocation;
			for ( int index = 0; index < languageNames.Length; index = commaLocation + 1 ) {
				commaLocation = languageNames.IndexOf( ',', index );
				if ( LanguageNameToType( commaLocation < 0 ? languageNames.Substring( index ) : languageNames.Substring( index, commaLocation - index ), ref mLanguage ) )
					yield return mLanguage;
				if ( commaLocation < 0 )
					break;
			}
		}

		/// <summary>
		/// A null color gives null; otherwise the ARGB value and alpha are passed through a
		/// temporary XColor, which is disposed once its string has been read.
		/// </summary>
		public static String ToXColorString( Argb? color ) {
			if ( color == null )
				return null;
			XColor xColor = new XColor();
			xColor.Color = Color.FromArgb( color.Value.ToArgb() );
			xColor.Alpha = color.Value.A;
			String value = xColor.String;
			xColor.Dispose();
			return value;
		}

		/// <summary>
		/// Scales both coordinates by ppi and narrows them to float.
		/// </summary>
		public static PointF ToGdiplusPointF( PointD pd, double ppi )
		{
			return new PointF( (float)( pd.X * ppi ), (float)( pd.Y * ppi ) );
		}

		/// <summary>
		/// Per-glyph metrics that CheckGlyphs uses to decide whether a glyph is usable.
		/// </summary>
		[StructLayout( LayoutKind.Auto )]
		[DebuggerDisplay( "Width {Width} Contours {Contours} Points {Points}" )]
		internal struct GlyphMetric {
			public Int32 Width;
			public Int32 Contours;
			public Int32 Points;
			public GlyphMetric( Int32 width, Int32 contours, Int32 points ) {
				Width = width;
				Contours = contours;
				Points = points;
			}
			public bool IsOK() {
				return Points > 0;
			}
			/// <summary>
			/// A glyph with no points is acceptable only for whitespace; a glyph with points needs
			/// a non-zero width, unless c is one of the five listed code points.
			/// </summary>
			public bool IsOK( char c ) {
				return Points == 0 ? Char.IsWhiteSpace( c ) : Width != 0 || c == 0x200B || c == 0x200C || c == 0x200D || c == 0x2060 || c == 0xFEFF;
			}
		}

		/// <summary>
		/// Parses _glyphMetrics into integers taken three at a time, as width, contours and points;
		/// six numbers give two metrics, and seven still give two, dropping the leftover. A
		/// non-empty string that does not start with a digit gives an empty array.
		/// </summary>
		internal static GlyphMetric[] GetGlyphMetrics( NDoc self, Int32 outerDib ) {
			String data = self.GetInfo( outerDib, "_glyphMetrics" );
			if ( data.Length > 0 && !Char.IsNumber( data[0] ) )
				return new GlyphMetric[0];
			int[] s = Utilities.StringToIntArray( data );
			GlyphMetric[] g = new GlyphMetric[s.Length / 3];
			for ( int i = 0; i < g.Length; i++ )
				g[i] = new GlyphMetric( s[i * 3], s[i * 3 + 1], s[i * 3 + 2] );
			return g;
		}

		/// <summary>
		/// The info key carries the length of value and then its characters after '='. The reply is
		/// one glyph ID per character, or null when it starts with a non-digit.
		/// </summary>
		internal static int[] GetEmbeddedFontGlyphIDs( NDoc self, int outerDib, String value ) {
			String data = self.GetInfo( outerDib, "_emGIDs" + value.Length.ToString() + "=" + value );
			if ( data.Length > 0 && !Char.IsNumber( data[0] ) )
				return null;
			return Utilities.StringToIntArray( data );
		}

		/// <summary>
		/// Reads the numbers in pairs, a character then its encoding, so 65, 1 maps 'A' to char 1.
		/// A repeated character makes SortedList.Add throw.
		/// </summary>
		internal static SortedList<char, char> GetCharToEncoding( NDoc self, Int32 outerDib ) {
			int[] v = Utilities.StringToIntArray( self.GetInfo( outerDib, "_พ2ช_charToEncoding" ) );
			SortedList<char, char> r = new SortedList<char,char>( v.Length / 2 );
			for ( int i = 0; i < v.Length; i += 2 )
				r.Add( (char)v[i], (char)v[i + 1] );
			return r;
		}

		/// <summary>
		/// The array index is the encoding code and the value is its character, so entry 3 holding
		/// 66 maps char 3 to 'B'.
		/// </summary>
		internal static SortedList<char,char> GetEncodingToChar( NDoc self, Int32 outerDib ) {
			Int32[] v = Utilities.StringToIntArray( self.GetInfo( outerDib, "_encodingToChar" ) );
			SortedList<char,char> r = new SortedList<char,char>( v.Length );
			for ( int i = 0; i < v.Length; i++ )
				r.Add( (char)i, (char)v[i] );
			return r;
		}

		/// <summary>
		/// Records are a code, a count n, then n character values, so 10, 2, 102, 105 maps char 10
		/// to "fi". One StringBuilder is reused across records and grown when n exceeds its
		/// capacity.
		/// </summary>
		internal static SortedList<char, string> GetEncodingToString( NDoc self, Int32 outerDib ) {
			Int32[] v = Utilities.StringToIntArray( self.GetInfo( outerDib, "_encodingToString" ) );
			SortedList<char, string> r = new SortedList<char, string>();
			StringBuilder sb = null;
			int pos, n;
			for ( int i = 0; i < v.Length; ) {
				Int32 k = v[i++];
				n = v[i++];
				if ( sb == null )
					sb = new StringBuilder( n );
				else {
					sb.Clear();
					if ( sb.Capacity < n )
						sb.Capacity = n;
				}
				for ( pos = 0; pos < n; pos++ )
					sb.Append( (char)v[i++] );
				r.Add( (char)k, sb.ToString() );
			}
			return r;
		}

		/// <summary>
		/// The index is the character; negative widths mean none and are left out.
		/// </summary>
		internal static SortedList<char, Int32> GetFontWidths( NDoc self, Int32 outerDib ) {
			Int32[] v = Utilities.StringToIntArray( self.GetInfo( outerDib, "_characterWidths" ) );
			SortedList<char, Int32> r = new SortedList<char, Int32>( v.Length );
			for ( int i = 0; i < v.Length; i++ )
				if ( v[i] >= 0 )
					r.Add( (char)i, v[i] );
			return r;
		}

		/// <summary>
		/// Like GetFontWidths, but with integer keys, and entries equal to _nativeDefaultWidth are
		/// also left out, so the list holds only non-default widths.
		/// </summary>
		internal static SortedList<Int32, Int32> GetFontNativeWidths( NDoc self, Int32 outerDib ) {
			Int32[] v = Utilities.StringToIntArray( self.GetInfo( outerDib, "_characterNativeWidths" ) );
			Int32 d = self.GetInfoInt( outerDib, "_nativeDefaultWidth" );
			SortedList<Int32, Int32> r = new SortedList<Int32, Int32>( v.Length );
			for ( int i = 0; i < v.Length; i++ )
				if ( v[i] >= 0 && v[i] != d )
					r.Add( i, v[i] );
			return r;
		}

		/// <summary>
		/// Returns true only when the font (or its _font target, when set) has a CID-to-GID map
		/// stream, Subtype TrueType and a descendant font carrying one of three embedded font file
		/// streams. When both dictionaries are null, only this check runs, which is how CheckGlyphs
		/// uses it.
		/// </summary>
		internal static bool GetCIDtoGIDMap( NDoc self, int outerDib, Dictionary<char,char> c2g, Dictionary<char,char> g2c ) {
			Int32 mFont = self.GetInfoInt( outerDib, "_font" );
			if ( mFont != 0 )
				outerDib = mFont;
			Int32 mapStream = self.GetInfoInt( outerDib, "_emCIDtoGIDMapStream" );
			if ( mapStream == 0 )
				return false;
			if ( self.GetInfo( outerDib, "Subtype" ) != "TrueType" )
				return false;
			Int32 n = self.GetInfoInt( outerDib, "_descendantFonts" );
			if ( n == 0 )
				return false;
			if ( self.GetInfoInt( n, "_emFontFile2Stream" ) == 0
				&& self.GetInfoInt( n, "_emFontFile3Stream" ) == 0
				&& self.GetInfoInt( n, "_emFontFileStream" ) == 0 )
				return false;
			if ( c2g != null || g2c != null ) {
				Byte[] data = GetDecompressedData( self, mapStream, true );
				if ( data == null )
					return false;
				// The map holds big-endian 16-bit GIDs, keyed by the CID i. A GID of 0 is
				// skipped.
				for ( int i = 0, byteLen = data.Length / 2; i < byteLen; i++ ) {
					int x = i * 2;
					int j = ( data[x] << 8 ) | data[x + 1];
					if ( c2g != null && j != 0 )
						c2g[(char)i] = (char)j;
					// A GID reached from several CIDs keeps the last CID in g2c.
					if ( g2c != null && j != 0 )
						g2c[(char)j] = (char)i;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Fetches the record as a stream object, raising on a bad number, copies its raw data into
		/// a managed array and deletes the object. ClearStreamRawData runs in finally only when
		/// keepLoaded is true and GetStreamRawData succeeded. Null is returned when the object or
		/// its data cannot be obtained or the length exceeds Int32.MaxValue; a null data pointer
		/// gives an empty array.
		/// </summary>
		internal static Byte[] GetDecompressedData( NDoc self, Int32 record, bool keepLoaded ) {
			bool fail = false;
			Byte[] buffer;
			nint inflate;
			UInt32 length;
			NIndirectObject ios;
			ios = new NIndirectObject();
			try {
				ios = GetObjectOfType( self.Soup, record, true, true, null, 0 );
				if ( ios.IsNull )
					return null;
				inflate = IntPtr.Zero;
				length = 0;
				if ( !ios.GetStreamRawData( out inflate, out length ) )
					return null;
				fail = keepLoaded;
				if ( inflate == IntPtr.Zero )
					length = 0;
				if ( length > Int32.MaxValue )
					return null;
				buffer = new Byte[(int)length];
				if ( length > 0 )
					SafeUtils.Marshal_Copy( inflate, buffer, 0, (int)length );
			} finally {
				if ( fail )
					ios.ClearStreamRawData();
				if ( !ios.IsNull && !ios.IsMinusOne )
					ios.Delete();
			}
			return buffer;
		}

		/// <summary>
		/// Cross-checks glyph metrics against the supplied maps and edits them in place, in this
		/// order: g2c keys, e2s strings, c2e entries, then widths whose key has left g2c. Nothing
		/// is pruned when the font reports no metrics, when an embedded glyph ID lookup fails (okay
		/// is false), or for Type0 or CIDFontType2 fonts that have a CID-to-GID map.
		/// </summary>
		internal static void CheckGlyphs( NDoc self, Int32 outerDib, bool embedded, IDictionary<char,char> c2e, IDictionary<char, string> e2s, IDictionary<char,char> g2c, IDictionary<char,Int32> w ) {
			GlyphMetric[] gs = GetGlyphMetrics( self, outerDib );
			if (gs.Length != 0) { //treat as all OK if none to cross-check (more reliable for CJK)
				bool okay = true;
				gs[0].Points = 0; //set to empty to make .notdef look like empty
				SortedDictionary<char,GlyphMetric> mgs = new SortedDictionary<char, GlyphMetric>();
				Dictionary<String, GlyphMetric> smgs = new Dictionary<String, GlyphMetric>();
				String subtype = self.GetInfo( outerDib, "Subtype" );
				{
					//normal glyphs
					int i, sn, n;
					// For composite fonts the glyph index serves as the code: mgs gets the metric
					// for each c2e value and smgs the metric for each e2s string. A later glyph
					// replaces an earlier one for the same value only when the earlier one has no
					// points.
					if ( subtype == "/Type0" || subtype == "/CIDFontType2" ) {
						if ( GetCIDtoGIDMap( self, outerDib, null, null ) )
							return;
						for ( i = 0; i < gs.Length; i++ ) {
							char v;
							if ( c2e.TryGetValue( (char)i, out v ) ) {
								GlyphMetric prev;
								if ( mgs.TryGetValue( v, out prev ) ) {
									if ( prev.Points == 0 ) //more reliable for, say, fi
										mgs[v] = gs[i];
								} else 
									mgs[v] = gs[i];
							}

							String w2;
							if ( e2s.TryGetValue( (char)i, out w2 ) ) {
								smgs[w2] = gs[i];
							}
						}
					}
					else if ( embedded ) {
						// Requests glyph IDs for all 256 single-byte codes and needs at least 256
						// back. Codes whose glyph has no points are dropped from c2e, and then g2c
						// and w lose every key that is no longer a c2e value.
						StringBuilder fSB = new StringBuilder();
						for ( i = 0; i < 256; i++ )
							fSB.Append( (char)i );
						String f = fSB.ToString();
						int[] l = GetEmbeddedFontGlyphIDs( self, outerDib, f );
						okay = l != null && l.Length >= f.Length;
						if ( okay ) {
							List<char> bad = new List<char>();
							for ( i = 0, n = f.Length; i < n; i++ ) {
								char mCheck;
								if ( c2e.TryGetValue( (char)i, out mCheck ) ) {
									if ( !gs[l[i]].IsOK() )
										bad.Add( (char)i ); //test font won't always successfully fill [\x7F-]
									else {
										GlyphMetric last;
										if ( !mgs.TryGetValue( mCheck, out last ) || !last.IsOK() )
											mgs[mCheck] = gs[l[i]]; //more accurate
									}
								}
							}
							foreach ( char g in bad )
								c2e.Remove( g );
							HashSet<char> badRev = new HashSet<char>( c2e.Values ); //only built now we know we're still editing c2e
							bad.Clear();
							foreach ( char bk in g2c.Keys )
								if ( !badRev.Contains( bk ) )
									bad.Add( bk );
							foreach ( char bi in bad ) {
								g2c.Remove( bi );
								w.Remove( bi );
							}
						}
					} else {
						// Requests glyph IDs for every g2c key, in the dictionary's order. mgs
						// maps each key to its glyph's metric, and each e2s string is judged by
						// the glyph of its first character when that character is one of the keys.
						StringBuilder vals = new StringBuilder();
						foreach ( KeyValuePair<char, char> pair in g2c )
							vals.Append( pair.Key );
						String x = vals.ToString();
						int[] q = GetEmbeddedFontGlyphIDs( self, outerDib, x );
						okay = q != null && q.Length >= x.Length;
						if ( okay ) {
							for ( i = 0, n = x.Length; i < n; i++ )
								mgs[x[i]] = gs[q[i]];
							foreach ( KeyValuePair<char, string> w2 in e2s ) {
								if ( w2.Value.Length != 0 ) {
									sn = x.IndexOf( w2.Value[0] );
									if ( sn >= 0 )
										smgs[w2.Value] = gs[q[sn]];
								}
							}
						}
					}
				}
				if ( okay ) {
					//remove bad encoding mappings
					List<char> bad = new List<char>();
					// Keys are collected first and removed afterwards, because the standard
					// collections throw when changed during enumeration.
					foreach ( KeyValuePair<char, char> pair in g2c ) {
						GlyphMetric m;
						if ( !mgs.TryGetValue( pair.Key, out m ) || !m.IsOK( pair.Key ) )
							bad.Add( pair.Key );
					}
					foreach ( char mIn in bad ) {
						g2c.Remove( mIn );
					}
				}
				if ( okay ) {
					//remove bad string mappings
					List<int> bad = new List<int>();
					foreach ( KeyValuePair<char, string> pair in e2s ) {
						GlyphMetric m;
						if ( !smgs.TryGetValue( pair.Value, out m ) || !m.IsOK() )
							bad.Add( (int)pair.Key );
					}
					foreach ( int mIn in bad ) {
						char patch = (char)mIn;
						e2s.Remove( patch );
					}
				}
				if ( okay ) {
					//remove bad encoding mappings
					List<int> bad = new List<int>();
					// Here the metric is looked up by the encoded value, not by the key, and the
					// key is removed when the value fails.
					foreach ( KeyValuePair<char, char> pair in c2e ) {
						GlyphMetric m;
						if ( !mgs.TryGetValue( pair.Value, out m ) || !m.IsOK( pair.Value ) )
							bad.Add( (int)pair.Key );
					}
					foreach ( int mIn in bad ) {
						char patch = (char)mIn;
						c2e.Remove( patch );
					}
				}
				if ( okay ) {
					//repair broken widths
					List<char> bad = new List<char>();
					// Runs last, so widths follow the final g2c after the earlier removals.
					foreach ( KeyValuePair<char, int> pair in w ) {
						if ( !g2c.ContainsKey( pair.Key ) )
							bad.Add( pair.Key );
					}
					foreach ( char patch in bad )
						w.Remove( patch );
				}
			}
		}
	}
}
