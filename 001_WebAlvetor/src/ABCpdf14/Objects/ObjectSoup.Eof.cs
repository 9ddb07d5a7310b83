/*
 * Models one end-of-file marker of a PDF and the chain of cross-reference sections reachable from
 * it, so that each revision of a document can be inspected. An Eof is loaded from an ObjectSoup,
 * which registers it by Id. Its Objects helper owns a per-Eof cache of XRef wrappers keyed by file
 * offset, and also the reader state passed into each native XRef read. XRef wrappers are created
 * lazily: Eof.XRef reads the section at the startxref offset, and each XRef's Prev and XRefStm
 * follow further offsets through the same cache, so a section reached twice yields the same
 * instance. Disposing the Eof drops that cache and unregisters the Eof from the soup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

/*
<docGroup group="Object">
    <doc csToC="ObjectSoup.Eof Class">
        <h3 class="code">C#</h3>
        <div class="fragment"><pre><span class="keyword">public sealed class</span> ObjectSoup.Eof : IDisposable;</pre></div>
    </doc>
    <doc csToC="WebAlvetor.ABCpdf.Object.ObjectSoup.Eof Class">
        <h3 class="code">VB.NET</h3>
        <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public NotInheritable Class</span> ObjectSoup.Eof
Implements IDisposable;</pre></div>
    </doc>
</docGroup>
*/
namespace WebAlvetor.ABCpdf14.Objects
{
    /*
    <docGroup group="Object">
        <doc csToC="ObjectSoup.Eof Class/Remarks" nsMember="yes">
            <p class="topic">Object.ObjectSoup.Eof</p>
            <span class="para">
                This class represents EOF's with valid XRefs and the set of IndirectObjects
                which existed given the state of a document after that point. Having access
                to the individual EOFs and XRefs allows document revisions to be worked with
                and reported on.                              
            </span>
        </doc>
    </docGroup>
    */
    public sealed partial class ObjectSoup
    {

#pragma warning disable 1591
        public sealed partial class Eof : IDisposable
        {
            /// <summary>
            /// Set by a successful Load and nulled by Dispose. Non-null is what IsLoaded reports,
            /// and every lazy lookup goes through it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Objects mObjects;
            /// <summary>
            /// Registration key returned by ObjectSoup.AddEof and passed back to RemoveEof on
            /// dispose.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int mId;
            /// <summary>
            /// Offset of this EOF marker: 0 before Load or after a failed Load, positive once
            /// loaded, -1 after Dispose.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mPosition;
            /// <summary>
            /// Offset that StartXRef reports. 0 means not yet known, and the StartXRef getter then
            /// fills it lazily.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mStartXRef;
            /// <summary>
            /// Filled by the revision query in Load. When nonzero it is used instead of StartXRef
            /// to read the XRef.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mXRefPos;
            /// <summary>
            /// Cached result of the XRef getter; cleared on Dispose.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private XRef mXRef;

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.ctor Method">
                    <h3 class="code">Visible C#</h3>
                    <div class="fragment"><pre><span class="keyword">public</span> Eof();</pre></div>
                </doc>
            </docGroup>
            */
            public Eof()
            {
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.Load(ObjectSoup) Method">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public void</span> Load(<span class="keyword">ObjectSoup</span> soup);</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public Sub</span> Load(ByVal soup As <span class="keyword">ObjectSoup</span>)</pre></div>
                </doc>
            </docGroup>
            */
            public void Load(ObjectSoup soup)
            {
                // The argument is checked before any state changes, so a rejected call leaves the
                // instance as it was.
                if(soup == null)
                {
                    throw new ArgumentNullException(am.bkj(1512676823));
                }
                // A second Load without Dispose is refused. After Dispose mObjects is null again,
                // so the same instance can be loaded anew.
                if(this.mObjects != null)
                {
                    throw new InvalidOperationException(am.bkj(1513035215));
                }
                // The native revision query reads and writes all three fields through refs, with
                // mStartXRef seeded to -2 and the current mPosition and mXRefPos passed in. Any
                // return value other than -2 raises a PDFException.
                this.mStartXRef = -2;
                if(soup.mSoup.GetRevisions(ref this.mPosition, ref this.mStartXRef, ref this.mXRefPos) != -2)
                {
                    throw PDFException.Create(am.bkj(1513035170));
                }
                // Keeps the soup reachable until the native call through its mSoup has returned.
                GC.KeepAlive(soup);
                // An EOF offset of zero or less is treated as not found. mPosition is reset to 0
                // so the instance reads as unloaded rather than disposed (Position returns 0
                // instead of throwing), and a PDFException is raised.
                if(this.mPosition <= 0)
                {
                    this.mPosition = 0;
                    throw PDFException.Create(am.bkj(1513035156));
                }
                // Objects is created only after validation, so a failed Load leaves IsLoaded
                // false. AddEof then registers this instance through a weak reference and returns
                // the Id that Dispose uses to unregister.
                this.mObjects = new Objects(soup);
                this.mId = soup.AddEof(this);
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.Dispose() Method">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public void</span> Dispose();</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public Sub</span> Dispose()</pre></div>
                </doc>
            </docGroup>
            */
            public void Dispose()
            {
                // The public path always unregisters from the soup.
                this.Dispose(true);
            }

            /// <summary>
            /// removeFromSoup is false when ObjectSoup.Dispose disposes its registered Eofs while
            /// enumerating mEofs, where removing entries would break the enumeration; that caller
            /// clears the whole dictionary instead. A second call does nothing, because mObjects is
            /// already null.
            /// </summary>
            internal void Dispose(bool removeFromSoup)
            {
                if (this.mObjects != null)
                {
                    this.mXRef = null;
                    if (removeFromSoup)
                    {
                        this.mObjects.Soup.RemoveEof(this.mId, this);
                    }
                    // Drops the XRef cache and reader state and suppresses the Objects finalizer.
                    this.mObjects.Dispose(true);
                    this.mStartXRef = 0;
                    this.mXRefPos = 0;
                    // -1 marks the disposed state. Position and StartXRef test mObjects == null
                    // together with a negative position to decide whether to throw
                    // ObjectDisposedException.
                    this.mPosition = -1;
                    this.mObjects = null;
                }
            }


            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.IsLoaded Property">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public bool</span> IsLoaded;</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public ReadOnly Property</span> IsLoaded <span class="keyword">As Boolean</span></pre></div>
                </doc>
            </docGroup>
            */
            public bool IsLoaded
            {
                get
                {
                    // True only between a successful Load and Dispose.
                    return this.mObjects != null;
                }
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.Position Property">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public long</span> Position;</pre></div>
                </doc>
            </docGroup>
            */
            public long Position
            {
                get
                {
                    // Only the disposed state (-1) throws. An Eof that was never loaded, or whose
                    // Load failed, returns 0.
                    if (this.mObjects == null && this.mPosition < 0)
                    {
                        throw new ObjectDisposedException(am.bkj(1513035082));
                    }
                    return this.mPosition;
                }
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.StartXRef Property">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public long</span> StartXRef;</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword">Public ReadOnly Property</span> StartXRef <span class="keyword">As Long</span></pre></div>
                </doc>
            </docGroup>
            */
            public long StartXRef
            {
                get
                {
                    // Zero means unknown. A loaded Eof asks the native soup for the XRef offset
                    // its EOF marker points to and caches it. It raises a PDFException on an error
                    // string or a zero result. An unloaded, undisposed Eof simply returns 0.
                    if (this.mStartXRef == 0)
                    {
                        if (this.mObjects == null)
                        {
                            if (this.mPosition < 0)
                            {
                                throw new ObjectDisposedException(am.bkj(1513035082));
                            }
                        }
                        else
                        {
                            string err = null;
                            this.mStartXRef = this.mObjects.Soup.mSoup.GetXREFPosFromEOF(this.mPosition, out err);
                            GC.KeepAlive(this.mObjects.Soup);
                            if (err != null)
                            {
                                throw PDFException.Create(err);
                            }
                            if (this.mStartXRef == 0)
                            {
                                throw PDFException.Create(am.bkj(1513035072));
                            }
                        }
                    }
                    return this.mStartXRef;
                }
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.Eof.XRef Property">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public</span> <span class="keyword">XRef</span> XRef	</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public ReadOnly Property</span> XRef <span class="keyword">As</span> <span class="keyword">XRef</span></pre></div>
                </doc>
            </docGroup>
            */
            public XRef XRef
            {
                get
                {
                    if (this.mXRef == null)
                    {
                        // mXRefPos from Load wins when nonzero, otherwise the startxref offset is
                        // used. If both are 0 the getter returns null and tries again on the next
                        // call.
                        long pos = (this.mXRefPos != 0) ? this.mXRefPos : this.StartXRef;
                        if (pos != 0)
                        {
                            // Going through Objects.GetXRef means the same offset, reached later
                            // through another XRef's Prev, returns this same instance.
                            this.mXRef = this.mObjects.GetXRef(pos, XRefRef.StartXRef);
                        }
                    }
                    return this.mXRef;
                }
            }

            #region -- Objects --------------------------------------------------------

            internal sealed partial class Objects
            {
                /// <summary>
                /// Soup whose native mSoup backs every read.
                /// </summary>
                public readonly ObjectSoup Soup;
                /// <summary>
                /// Reader state returned by each GetXREFFromPos call and handed back into the next
                /// one.
                /// </summary>
                public NSoup.NXRefReader XRefReader;
                /// <summary>
                /// XRef cache keyed by file offset. Null values record offsets that yielded no XRef
                /// stream object, so those offsets are not read again.
                /// </summary>
                public SortedList<long, XRef> XRefMap;

                public Objects(ObjectSoup soup)
                {
                    this.Soup = soup;
                }

                /// <summary>
                /// The finalizer path only clears fields; it makes no native call.
                /// </summary>
                ~Objects()
                {
                    this.Dispose(false);
                }

                /// <summary>
                /// Drops the cached XRefs and the reader. Called with true by the owning Eof.
                /// </summary>
                public void Dispose(bool disposing)
                {
                    this.XRefMap = null;
                    this.XRefReader = default(NSoup.NXRefReader);
                    if (disposing)
                    {
                        GC.SuppressFinalize(this);
                    }
                }

                /// <summary>
                /// Returns the XRef at a file offset, reading it through the native soup on the
                /// first request and from XRefMap afterwards. srcRef records how the offset was
                /// reached and selects the read mode passed to the native reader.
                /// </summary>
                public XRef GetXRef(long pos, XRefRef srcRef)
                {
                    if (this.XRefMap == null)
                    {
                        this.XRefMap = new SortedList<long, XRef>();
                    }
                    XRef xref;
                    if (this.XRefMap.TryGetValue(pos, out xref))
                    {
                        // An entry first reached through a hybrid table's XRefStm key is retagged
                        // when the same offset is later reached as a startxref or Prev target.
                        // Through the SrcRef setter this also discards its cached Prev offset.
                        if (xref != null && xref.SrcRef == XRefRef.TableXRefStm && srcRef != XRefRef.TableXRefStm)
                        {
                            xref.SrcRef = srcRef;
                        }
                    }
                    else
                    {
                        long trailerPos = 0;
                        string err = null;
                        NIndirectObject iobj;
                        IndirectObject obj;
                        StreamObject xobj;
                        long contentPos = 0;
                        long contentEnd = 0;
                        long trailerAtomPos = 0;
                        long xrefStmPos = 0;
                        // The mode argument is 2 for TableXRefStm, 6 for StreamPurePrev and 0 for
                        // the other two sources. The returned reader replaces the stored one.
                        this.XRefReader = this.Soup.mSoup.GetXREFFromPos(
                                this.XRefReader,
                                srcRef == XRefRef.TableXRefStm ? 2 : (srcRef == XRefRef.StreamPurePrev ? 6 : 0),
                                pos,
                                out iobj,
                                ref trailerPos,
                                ref contentPos,
                                ref contentEnd,
                                ref trailerAtomPos,
                                ref xrefStmPos,
                                out err
                            );
                        // Both must stay reachable until the native read has returned.
                        GC.KeepAlive(this.Soup);
                        GC.KeepAlive(this);
                        // On error nothing is cached, so a later call for the same offset reads
                        // again.
                        if (err != null)
                        {
                            throw PDFException.Create(err);
                        }
                        // No object was found at this offset. If the trailer lies elsewhere and
                        // that offset is already cached, TryGetValue leaves xref set to the cached
                        // entry, so pos becomes an alias of it. Otherwise a null placeholder is
                        // stored at trailerPos and xref stays null.
                        if (iobj.IsNull)
                        {
                            if (trailerPos != pos && trailerPos != 0 && this.XRefMap.TryGetValue(trailerPos, out xref) == false)
                            {
                                this.XRefMap.Add(trailerPos, null);
                            }
                        }
                        else
                        {
                            // A non-stream object is disposed and yields no XRef. xref is still
                            // null from the failed lookup above, so null is cached at both
                            // offsets.
                            obj = IndirectObjectFactory.Create(iobj, this.Soup);
                            xobj = obj as StreamObject;
                            if (xobj == null)
                            {
                                obj.Dispose();
                            }
                            else
                            {
                                // The XRef's Position is trailerPos when the reader reported one,
                                // otherwise the requested offset. Example: pos 500 with trailerPos
                                // 900 gives Position 900, cached under both 500 and 900.
                                xref = new XRef(
                                        this,
                                        srcRef,
                                        xobj,
                                        (trailerPos != 0) ? trailerPos : pos,
                                        contentPos,
                                        contentEnd,
                                        trailerAtomPos,
                                        xrefStmPos
                                    );
                            }
                            // A table's trailer lies at a different offset, so the same XRef is
                            // cached under both positions. An entry already present at trailerPos
                            // is replaced.
                            if (trailerPos != pos && trailerPos != 0)
                            {
                                this.XRefMap[trailerPos] = xref;
                            }
                        }
                        // pos was absent on entry, since this is the miss branch, and trailerPos
                        // differs from it, so this Add cannot collide.
                        this.XRefMap.Add(pos, xref);
                    }
                    return xref;
                }
            }
            #endregion
        }

        /// <summary>
        /// Records how an offset was reached: from an EOF's startxref, from a table or hybrid
        /// section's Prev, from a pure stream section's Prev, or from a hybrid table's XRefStm key.
        /// It chooses the native read mode and whether Prev is followed.
        /// </summary>
        internal enum XRefRef
        {
            StartXRef,
            TablePrev,
            StreamPurePrev,
            TableXRefStm,
        }

        /*
        <docGroup group="Object">
            <doc csToC="ObjectSoup.XRef Class">
                <h3 class="code">C#</h3>
                <div class="fragment"><pre><span class="keyword">public sealed class</span> ObjectSoup.XRef;</pre></div>
            </doc>
            <doc csToC="WebAlvetor.ABCpdf.Object.ObjectSoup.XRef Class">
                <h3 class="code">VB.NET</h3>
                <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public NotInheritable Class</span> ObjectSoup.XRef;</pre></div>
            </doc>
        </docGroup>
        */
        public sealed class XRef
        {
            /// <summary>
            /// Owning cache, null after Dispose. Every public member checks it except Type and
            /// Position.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Eof.Objects mObjects;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private XRefRef mSrcRef;
            /// <summary>
            /// Object whose Atom is cast to the trailer dictionary; Stream returns it only for
            /// stream XRefs.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private StreamObject mObject;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mPosition;
            /// <summary>
            /// Start and end offsets of a table's subsection text. mContentPos 0 means there is no
            /// table text, which Type reads as a stream XRef.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mContentPos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mContentEnd;
            /// <summary>
            /// Offset where the trailer dictionary begins; ToString prints the raw text from
            /// mPosition up to here.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mTrailerAtomPos;
            /// <summary>
            /// Offset named by a hybrid table's XRefStm entry; a positive value marks the section
            /// as Hybrid.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long mXRefStmPos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DictAtom mTrailer;
            /// <summary>
            /// Cached Prev offset. Null means not yet read, and the SrcRef setter clears it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private long? mPrevPos;
            /// <summary>
            /// Lazily resolved neighbours: shared instances from the same Objects cache, not owned
            /// by this XRef.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private XRef mPrev;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private XRef mXRefStm;

            internal XRef(Eof.Objects objs, XRefRef srcRef, StreamObject obj, long pos, long contentPos, long contentEnd, long trailerAtomPos, long xrefStmPos)
            {
                this.mObjects = objs;
                this.mSrcRef = srcRef;
                this.mObject = obj;
                this.mPosition = pos;
                this.mContentPos = contentPos;
                this.mContentEnd = contentEnd;
                this.mTrailerAtomPos = trailerAtomPos;
                this.mXRefStmPos = xrefStmPos;
            }

            /// <summary>
            /// Disposes the trailer and object this XRef holds. It only unlinks Prev and XRefStm,
            /// because those belong to the shared cache.
            /// </summary>
            internal void Dispose()
            {
                if (this.mObjects != null)
                {
                    if (this.mTrailer != null)
                    {
                        this.mTrailer.Dispose();
                        this.mTrailer = null;
                    }
                    if (this.mObject != null)
                    {
                        this.mObject.Dispose();
                        this.mObject = null;
                    }
                    this.mPrev = null;
                    this.mXRefStm = null;
                    this.mObjects = null;
                }
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.XRef.Type Property">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public</span> XRefType Type;</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public</span> Type <span class="keyword">Read-only</span><span class="keyword"> As</span> XRefType</pre></div>
                </doc>
            </docGroup>
            */
            public XRefType Type
            {
                get
                {
                    // Example: XRefStmPos 0 with ContentPos 0 is Stream; XRefStmPos 0 with
                    // ContentPos 120 is Table; XRefStmPos 3400 is Hybrid whatever ContentPos
                    // holds.
                    if (this.mXRefStmPos <= 0)
                    {
                        return (this.mContentPos == 0) ? XRefType.Stream : XRefType.Table;
                    }
                    return XRefType.Hybrid;
                }
            }

            // indicates where the XRef came from
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal XRefRef SrcRef
            {
                get
                {
                    return this.mSrcRef;
                }
                set
                {
                    // Only a move into or out of TableXRefStm changes how Prev computes its
                    // offset, so only then is the cached offset discarded.
                    if ((this.mSrcRef == XRefRef.TableXRefStm) != (value == XRefRef.TableXRefStm))
                    {
                        this.mPrevPos = null;
                    }
                    this.mSrcRef = value;
                }
            }

            public long Position
            {
                get
                {
                    return this.mPosition;
                }
            }

            public DictAtom Trailer
            {
                get
                {
                    if (this.mTrailer == null)
                    {
                        if (this.mObjects == null)
                        {
                            throw new ObjectDisposedException(am.bkj(1512997206));
                        }
                        // Cached after the first read. The cast throws InvalidCastException if the
                        // object's Atom is not a dictionary.
                        this.mTrailer = (DictAtom) this.mObject.Atom;
                    }
                    return this.mTrailer;
                }
            }

            public StreamObject Stream
            {
                get
                {
                    if (this.mObjects == null)
                    {
                        throw new ObjectDisposedException(am.bkj(1512997206));
                    }
                    // Table and hybrid sections return null.
                    return (this.Type == XRefType.Stream) ? this.mObject : null;
                }
            }

            public byte[] GetSubsectionsAsBytes()
            {
                if (this.mObjects == null)
                {
                    throw new ObjectDisposedException(am.bkj(1512997206));
                }
                long pos = this.mContentPos;
                long end = this.mContentEnd;
                // No table text (pos 0) or an inverted range gives null. Example: ContentPos 100
                // and ContentEnd 160 read 60 bytes; equal offsets read zero bytes.
                if (pos == 0 || pos > end)
                {
                    return null;
                }
                return XUtils.KeepAlive(this.mObjects.Soup, this.mObjects.Soup.mSoup.GetUnderlyingStreamDataAsBytes(pos, end - pos));
            }

            public string GetSubsectionsAsString()
            {
                if (this.mObjects == null)
                {
                    throw new ObjectDisposedException(am.bkj(1512997206));
                }
                long pos = this.mContentPos;
                long end = this.mContentEnd;
                if(pos == 0 || pos > end)
                {
                    return null;
                }
                long len = end - pos;
                // The native string read takes an int length, so a range longer than int.MaxValue
                // raises OverflowException with the length in its message.
                if(len > int.MaxValue)
                {
                    throw new OverflowException(am.bkj(1513035045) + len.ToString(NumberFormatInfo.InvariantInfo) + am.bkj(1513035061));
                }
                return XUtils.KeepAlive(this.mObjects.Soup, this.mObjects.Soup.mSoup.GetUnderlyingStreamDataAsString(pos, (int)len));
            }

            public XRef Prev
            {
                get
                {
                    if (this.mPrev == null)
                    {
                        if (this.mObjects == null)
                        {
                            throw new ObjectDisposedException(am.bkj(1512997206));
                        }
                        if (this.mPrevPos == null)
                        {
                            // A section reached through XRefStm never follows Prev (offset 0).
                            // Otherwise the offset is read from the object's info under a fixed
                            // key and cached.
                            this.mPrevPos = (this.mSrcRef == XRefRef.TableXRefStm) ? 0 : this.mObject.GetInfoInt64(am.bkj(1513032431));
                        }
                        long prev = this.mPrevPos.GetValueOrDefault();
                        // Offsets of 0 or less leave Prev null, and the cached mPrevPos stops
                        // later calls from reading the info again.
                        if (prev > 0)
                        {
                            // A hybrid or table section's Prev is read as TablePrev, a pure
                            // stream's as StreamPurePrev.
                            this.mPrev = this.mObjects.GetXRef(prev, (this.mXRefStmPos > 0 || this.mContentPos != 0) ? XRefRef.TablePrev : XRefRef.StreamPurePrev); 
                        }
                    }
                    return this.mPrev;
                }
            }

            public XRef XRefStm
            {
                get
                {
                    if (this.mXRefStm == null)
                    {
                        if (this.mObjects == null)
                        {
                            throw new ObjectDisposedException(am.bkj(1512997206));
                        }
                        // Only hybrid sections have a positive offset here, so other types return
                        // null.
                        if (this.mXRefStmPos > 0)
                        {
                            this.mXRefStm = this.mObjects.GetXRef(this.mXRefStmPos, XRefRef.TableXRefStm);
                        }
                    }
                    return this.mXRefStm;
                }
            }

            /*
            <docGroup group="Object">
                <doc csToC="ObjectSoup.XRef.ToString Method">
                    <h3 class="code">C#</h3>
                    <div class="fragment"><pre><span class="keyword">public override</span> string ToString();</pre></div>
                    <h3 class="code">VB.NET</h3>
                    <div class="fragment"><pre><span class="keyword"></span><span class="keyword">Public Overrides</span> Function ToString() <span class="keyword">As</span> String</pre></div>
                </doc>
            </docGroup>
            */
            public override string ToString()
            {
                if (this.mObjects == null)
                {
                    throw new ObjectDisposedException(am.bkj(1512997206));
                }
                // Streams print their object. Tables print the raw text between Position and the
                // trailer, followed by the trailer dictionary. Example: Position 1000 and
                // TrailerAtomPos 1250 read 250 characters before the dictionary.
                if (this.Type == XRefType.Stream)
                {
                    return this.mObject.ToString();
                }
                string ret = string.Empty;
                // When the trailer starts at or before Position, only the dictionary is printed.
                if (this.mPosition < this.mTrailerAtomPos)
                {
                    long dlen = this.mTrailerAtomPos - this.mPosition;
                    if (dlen > 2147483647L)
                    {
                        throw new OverflowException(am.bkj(1513035045) + dlen.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + am.bkj(1513035061));
                    }
                    ret = this.mObjects.Soup.mSoup.GetUnderlyingStreamDataAsString(this.mPosition, (int)dlen);
                    GC.KeepAlive(this.mObjects.Soup);
                }
                return ret + this.Trailer.ToString();
            }
        }

        /*
        <docGroup group="Object">
            <doc csToC="ObjectSoup.XRefType Enum">
                <h3 class="code">C#</h3>
                <div class="fragment"><pre><span class="keyword">public enum</span> ObjectSoup.XRefType;</pre></div>
            </doc>
        </docGroup>
        */
        public enum XRefType
        {
            /// <summary>
            /// Matches the cases of XRef.Type: Table when only subsection text exists, Stream when
            /// there is none, Hybrid when an XRefStm offset is present.
            /// </summary>
            Table,
            Stream,
            Hybrid
        }

#pragma warning restore 1591
    }
}
