/*
 * Manages a private set of fonts for XFont. Store forwards each call to a StoreX, which owns a
 * native font store created on first use, a reference count held in _disposed, and a cached array
 * of XFont wrappers. Fonts added from a file, from another font or from a whole store go into the
 * native store, while MergeShare and the redirect-and-lock calls keep the managed sharing records
 * in step. The cached array is rebuilt only when the native store reports a new update id.
 * Disposal deletes the native store and then removes the fonts it alone owned from the share.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Gecko;
using WebAlvetor.ABCpdf14.Internal.FontUtils;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf13
{
    public partial class XFont
    {
        /// <summary>
        /// Each Store holds one StoreX, and every public member passes straight to it, so the
        /// StoreX state rules below apply to all of them.
        /// </summary>
        internal sealed class Store : IDisposable
        {
            #region Private Fields

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private StoreX _store;

            #endregion

            public Store()
            {
                _store = new StoreX();
            }

            /// <summary>
            /// The copy gets its own StoreX built from the source's, which clones the source's
            /// native store rather than sharing it.
            /// </summary>
            public Store(Store store)
            {
                _store = new StoreX(store._store);
            }

            #region IDisposable

            /// <summary>
            /// Calling Dispose more than once does nothing, because _store is set to null after the
            /// first call.
            /// </summary>
            public void Dispose()
            {
                if (_store == null)
                    return;
                _store.Dispose();
                _store = null;
            }

            #endregion //IDisposable

            #region Internal Instance Methods

            /// <summary>
            /// True once this wrapper has been disposed, or once the inner StoreX's reference count
            /// has dropped to zero or below.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool IsDisposed { get { return _store == null || _store.IsDisposed; } }

            #endregion

            #region Public Instance Methods

            public bool IsWeakReference
            {
                get
                {
                    return _store.IsWeakReference;
                }
                set
                {
                    // Changing the flag on a disposed store would call AddRef and throw, so the
                    // setter is skipped once the store is disposed.
                    if (!_store.IsDisposed)
                        _store.MakeWeakReference(value);
                }
            }

            public int Count { get { return _store.Count; } }

			/// <summary>
			/// Add a font to the set of available fonts.
			/// </summary>
			/// <param name="path">Path to the font file to add.</param>
			/// <param name="autoDeleteFile">True to delete the font file when no longer needed.</param>
			public XFont AddFont(string path, bool autoDeleteFile)
            {
                return _store.AddFont(path, autoDeleteFile);
            }

            /// <summary>
            /// Add a font to the set of available fonts.
            /// </summary>
            public XFont AddFont(XFont font)
            {
                _store.AddFont(font);
                return font;
            }

            /// <summary>
            /// Add a font to the set of available fonts from a given path.
            /// In PostScript Type 1/OpenType the PFM path should be given. In TrueType the TTF path should be given.
            /// If the font type is not recognized then nothing is done.
            /// </summary>
            /// <param name="path">Path to the font file to add.</param>
            /// <param name="autoDeleteFile">True to delete the font file when no longer needed.</param>
            public XFont[] AddFonts(string path, bool autoDeleteFile)
            {
                // Uses the StoreX overload that also returns every font added from the file; this
                // matters for files that hold more than one font.
                _store.AddFont(path, autoDeleteFile, out var fonts);
                return fonts;
            }

            public int AddStore(Store store)
            {
                // Returns the native store's result, or 0 when the source has no native store or
                // is this same store.
                return _store.AddFonts(store._store);
            }

			/// <summary>
			/// Find all the fonts in this pool of registered fonts
			/// </summary>
			public XFont[] FindAll()
            {
                // Returns a copy of the cache after refreshing it, so callers cannot change the
                // store's own array.
                return _store.GetAllFonts();
            }

            #endregion

            internal void MakeWeakReference(bool isWeak = true)
            {
                _store.MakeWeakReference(isWeak);
            }

            #region Internal Instance Methods

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal NFontStore NPtr { get { return _store.NPtr; } }

            internal void AddRef()
            {
                _store.AddRef();
            }

            internal bool DecRef(bool canThrow, bool noDispose = false)
            {
                return _store.DecRef(canThrow, noDispose);
            }

            internal void AddActive()
            {
                _store.AddActive();
            }

            internal void DecActive()
            {
                _store.DecActive();
            }

            internal void JoinFileManage(FileKeeper keeper)
            {
                _store.JoinFileManage(keeper);
            }

            internal GeckoWorker.ReturnString GetAddFontFromNative()
            {
                return _store.GetAddFontFromNative();
            }

            internal void MergeShare(Store share, bool addShareToStore = false)
            {
                _store.MergeShare(share._store, addShareToStore);
            }

            /// <summary>
            /// Update the cache of installed fonts.
            /// </summary>
            internal void UpdateAll()
            {
                _store.UpdateAll();
            }

            #endregion //Internal Instance Methods

            #region Special Member Access Methods

            /// <summary>
            /// Unlike FindAll, this returns the internal cache array itself and does not refresh it
            /// first, so the result may be null or stale.
            /// </summary>
            internal XFont[] GetFonts()
            {
                return _store._fonts;
            }

            #endregion //Special Member Access Methods
        }

        internal sealed partial class StoreX : FontShare<XFont>
        {
            /// <summary>
            /// Serves as both the reference count and the disposed flag: 1 after construction,
            /// raised by AddRef, lowered by DecRef, and any value of 0 or below means disposed.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _disposed;
            /// <summary>
            /// Counts callers still using the native add-font callback. Once the count goes
            /// negative it is pinned far below zero.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _numActive;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private NFontStore _nStore;
            /// <summary>
            /// Cached delegate, kept so the same instance is handed to native code each time and is
            /// not collected while in use.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private GeckoWorker.ReturnString _addFromNative;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private FileKeeper _fileKeeper;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _isWeak;
            /// <summary>
            /// Update id of the native store when _fonts was last built. A different id from the
            /// native store means the cache is stale.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _updateId;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal XFont[] _fonts;

            #region Constructors/Destructor

            public StoreX()
            {
                // A new store starts with one reference. Its native store is created on first use
                // through NPtr.
                _disposed = 1;
            }

            public StoreX(StoreX store)
            {
                if (store == null)
                    throw new ArgumentNullException(am.bkj(1513045098));
                if (store.IsDisposed)
                    throw new ObjectDisposedException(am.bkj(1513045089));

                // Each copy works on its own clone of the native store, so fonts added later to
                // either store stay out of the other.
                if (!store._nStore.IsNull)
                    _nStore = store._nStore.Clone();

                FontShare<XFont> finalFrom = null;
                try
                {
                    MergeShare(store, false);
                    NFontStore.Access access = default(NFontStore.Access);
                    int count = 0;
                    int oneCount = 0;
                    // Tries to reuse the source's cached wrappers. This only works if the source
                    // cache is current and the clone holds the same number of fonts.
                    if (!_nStore.IsNull && store._fonts != null && store._fonts.Length > 0)
                    {
                        access = store._nStore.GetAccess(true);
                        var updateId = 0;
                        var storeCount = NFont.GetCount(access, ref updateId, ref oneCount);
                        // The source cache is out of date with its own native store, so it is
                        // cleared and the wrappers are rebuilt below.
                        if (updateId != store._updateId)
                        {
                            store._fonts = null;
                        }
                        else
                        {
                            access = _nStore.GetAccess(true);
                            count = NFont.GetCount(access, ref _updateId, ref oneCount);
                            if (count == storeCount)
                                _fonts = store._fonts;
                        }
                    }
                    if (!_nStore.IsNull && _fonts == null)
                    {
                        // _updateId is still 0 when the reuse attempt above never counted this
                        // store, so the count is taken here. Otherwise count and access from that
                        // attempt are used again.
                        if (_updateId == 0)
                        {
                            access = _nStore.GetAccess(true);
                            count = NFont.GetCount(access, ref _updateId, ref oneCount);
                        }
                        if (count > 0)
                        {
                            finalFrom = GetFinalRedirectAndLock(false);
                            // Wrappers are built under the share lock. Factory with privateOnly
                            // true returns one shared XFont per private native font through the
                            // share's FontMap.
                            _fonts = NFont.GetFont<XFont, Factory>(access, new Factory(finalFrom, true), null, count);
                        }
                    }
                    if (_fonts != null)
                    {
                        StoredFont lastList = null;
                        // Registers this store's ShareId with each font's stored record. The check
                        // against lastList skips repeated calls when neighbouring fonts share one
                        // record.
                        for (int ii = 0; ii < _fonts.Length; ii++)
                        {
                            var font = _fonts[ii];
                            var stored = (font == null ? null : (StoredFont)font._stored);
                            if (stored != null && stored != lastList)
                            {
                                stored.Mapped.ContainsFontOrAddToStore(ShareId, stored);
                                lastList = stored;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A failed copy releases the cloned native store and any solely owned fonts
                    // before the exception is passed on.
                    Dispose(true);
                    throw;
                }
                finally
                {
                    if (finalFrom != null)
                        ShortenRedirectionAndUnlock(false, finalFrom, true);
                }

                // If locking followed a redirect to another share, this store now points straight
                // at that final share.
                if (finalFrom != null && !ReferenceEquals(finalFrom, this))
                    RedirectShare = (FontShareConcrete<XFont>)finalFrom;

                // Keeps both objects reachable until the native calls above have finished, so a
                // finalizer cannot delete a native store still in use.
                GC.KeepAlive(store);
                GC.KeepAlive(this);
                // Sets the reference count to 1 only after construction has succeeded.
                _disposed = 1;
            }

            ~StoreX()
            {
                // The finalizer passes false so that managed members such as the FileKeeper, which
                // may already be finalized, are left alone.
                Dispose(false);
            }

            internal void Dispose(bool disposing = true)
            {
                List<NFont.XConstruct> removeSelf = null;
                if (!_nStore.IsNull)
                {
                    // Gets the list of solely owned fonts before the native store is deleted,
                    // because the list cannot be read after deletion. The fonts are removed from
                    // the share further down.
                    removeSelf = _nStore.GetSolelyOwnedFonts();
                    _nStore.Delete();
                    _nStore = default;
                }

                _addFromNative = null;

                if (disposing)
                {
                    if (_fileKeeper != null)
                    {
                        _fileKeeper.Dispose();
                        _fileKeeper = null;
                    }
                }

                // Marks the store as disposed whether Dispose was reached through DecRef, the
                // finalizer or a failed copy.
                Interlocked.Exchange(ref _disposed, 0);
                GC.SuppressFinalize(this);

                // Removing the solely owned fonts from the final redirected share ensures that
                // other stores sharing the FontShare no longer map those fonts.
                if (removeSelf != null && removeSelf.Count > 0)
                {
                    var finalFrom = GetFinalRedirectAndLock(false);
                    try
                    {
                        finalFrom.RemoveStore(ShareId, removeSelf);
                    }
                    finally
                    {
                        ShortenRedirectionAndUnlock(false, finalFrom, true);
                    }

                    if (!ReferenceEquals(finalFrom, this))
                        RedirectShare = (FontShareConcrete<XFont>)finalFrom;
                }
                GC.KeepAlive(this);
            }

            #endregion //Constructors/Destructor

            #region Public Instance Properties

            /// <summary>
            /// CompareExchange with equal values is used here only as an atomic read of the count.
            /// </summary>
            public bool IsDisposed { get { return Interlocked.CompareExchange(ref _disposed, 0, 0) <= 0; } }
            public bool IsWeakReference { get { return _isWeak; } }
            public bool IsReadOnly
            {
                get
                {
                    return !_nStore.IsNull &&
                        XUtils.KeepAlive(this, _nStore.get_PropInt32(NFontStore.Prop.IsReadOnly, 0)) != 0;
                }
                set
                {
                    // Setting true creates the native store if needed. Setting false with no
                    // native store does nothing, so no store is created only to clear a flag.
                    if (value || !_nStore.IsNull)
                        NPtr.set_PropInt32(NFontStore.Prop.IsReadOnly, 0, value ? 1 : 0);
                    GC.KeepAlive(this);
                }
            }

            public int Count
            {
                get
                {
                    if (_nStore.IsNull)
                        return 0;
                    var oneCount = 0;
                    var onePtrCount = 0;
                    // Both ref arguments are throwaway locals, so reading Count never changes
                    // _updateId or the cache.
                    var ret = NFont.GetCount(_nStore.GetAccess(true), ref oneCount, ref onePtrCount);
                    GC.KeepAlive(this);
                    return ret;
                }
            } // Count

            #endregion //Public Instance Properties

            #region Public Instance Methods

            public void MakeWeakReference(bool isWeak = true)
            {
                // Switching between weak and strong gives up or takes one reference. For example,
                // a store with count 2 becomes weak at 1 and stays alive.
                if (isWeak == _isWeak)
                    return;

                var partialDispose = false;
                if (!isWeak)
                    AddRef();
                else
                    partialDispose = DecRef(true, true);

                _isWeak = isWeak;

                if (partialDispose)
                    Dispose();
            }

            #endregion //Public Instance Methods

            #region Internal Instance Properties

            internal NFontStore NPtr
            {
                get
                {
                    if (_nStore.IsNull)
                    {
                        // A store disposed before its native store was ever created throws here
                        // rather than creating a new native store.
                        if (IsDisposed)
                            throw new ObjectDisposedException(am.bkj(1513045117));
                        _nStore = NFontStore.New();
                    }
                    return _nStore;
                }
            }

            #endregion //Internal Instance Properties

            #region Internal Instance Methods

            internal override FileKeeper GetFileKeeper()
            {
                return _fileKeeper ?? (_fileKeeper = new FileKeeper());
            }

            /// <summary>
            /// Compare-and-swap loop that raises the count only while it is above zero. This stops
            /// a disposed store from being revived, for example 0 stays 0 and the call throws.
            /// </summary>
            internal void AddRef()
            {
                var oldValue = _disposed;
                if (oldValue > 0)
                {
                    int currentValue;
                    do
                    {
                        currentValue = oldValue;
                        oldValue = Interlocked.CompareExchange(ref _disposed, currentValue + 1, currentValue);
                    } while (oldValue != currentValue && oldValue > 0);
                }
                if (oldValue <= 0)
                    throw new ObjectDisposedException(am.bkj(1513045117));
            }

            internal bool DecRef(bool canThrow, bool noDispose = false)
            {
                // Reaching exactly 0 disposes the store, or returns true if noDispose is set.
                // Going below 0 means more releases than references, so the count is reset to 0
                // and the call either throws or returns false.
                var newValue = Interlocked.Decrement(ref _disposed);
                if (newValue <= 0)
                {
                    if (newValue < 0)
                    {
                        Interlocked.Exchange(ref _disposed, 0);
                        if (canThrow)
                            throw new InvalidOperationException(am.bkj(1513045059));
                        return false;
                    }
                    if (noDispose)
                        return true;
                    Dispose();
                }
                return false;
            }

            internal void AddActive()
            {
                // Pinning a negative count at int.MinValue / 2 stops later AddActive calls from
                // climbing back to zero and firing the clear in DecActive.
                var oldValue = Interlocked.Increment(ref _numActive);
                if (oldValue <= 0)
                {
                    int currentValue;
                    do
                    {
                        currentValue = oldValue;
                        oldValue = Interlocked.CompareExchange(ref _numActive, int.MinValue / 2, currentValue);
                    } while (oldValue != currentValue);
                }
            }

            internal void DecActive()
            {
                var oldValue = Interlocked.Decrement(ref _numActive);
                // The last active user leaving drops the cached callback delegate.
                // GetAddFontFromNative will create a new one on its next call.
                if (oldValue == 0)
                    _addFromNative = null;
                else if (oldValue < 0)
                {
                    int currentValue;
                    do
                    {
                        currentValue = oldValue;
                        oldValue = Interlocked.CompareExchange(ref _numActive, int.MinValue / 2, currentValue);
                    } while (oldValue != currentValue);
                }
            }

            internal void JoinFileManage(FileKeeper keeper)
            {
                if (_fileKeeper == null)
                    _fileKeeper = new FileKeeper();
                _fileKeeper.JoinManage(keeper);
            }

            internal GeckoWorker.ReturnString GetAddFontFromNative()
            {
                return _addFromNative ?? (_addFromNative = AddFromNativeMethod);
            }

            /// <summary>
            /// Called back by native code with a UTF-16 path. count is the length in characters,
            /// and a negative count means the string is null-terminated. The native pointer of the
            /// added font is written to addTo, and addTo is left untouched when there is no path or
            /// no font was added.
            /// </summary>
            private void AddFromNativeMethod(IntPtr addTo, IntPtr path, int count)
            {
                var from = (path == IntPtr.Zero ? null :
                    (count >= 0 ? SafeUtils.Marshal_PtrToStringUni(path, count) : SafeUtils.Marshal_PtrToStringUni(path)));
                var xFont = (from == null ? null : AddFont(from, false));
                if (xFont != null)
                    SafeUtils.Marshal_WriteIntPtr(addTo, xFont._font.P);
            }

            /// <summary>
            /// Records the files behind an added font in the FileKeeper. For Type 1 fonts it also
            /// records every path in Paths.
            /// </summary>
            private void TraceAddPath(string wantCanon, XFont xFont)
            {
                if (_fileKeeper == null)
                    _fileKeeper = new FileKeeper();
                _fileKeeper.AddPathNoCanonicalize(wantCanon);

                if (xFont._font.Type == NFont.Native.Type1)
                {
                    //PS could be referring to the pfm and pfb as an aggregate
                    foreach (var raw in xFont.Paths)
                    {
                        var canon = Path.GetFullPath(raw);
                        // Only the first path equal to wantCanon is skipped, because that path was
                        // already added above. Any later repeat is still added.
                        if (wantCanon == null || canon != wantCanon)
                            _fileKeeper.AddPathNoCanonicalize(canon);
                        else
                            wantCanon = null;
                    }
                }
            }

            public XFont AddFont(string path, bool autoDeleteFile)
            {
                // Same as the overload below, except the caller does not ask for the list of added
                // fonts.
                return AddFontInternal(path, autoDeleteFile, false, out _);
            }

            public XFont AddFont(string path, bool autoDeleteFile, out XFont[] fonts)
            {
                return AddFontInternal(path, autoDeleteFile, true, out fonts);
            }

            public int AddFont(XFont font)
            {
                if (font == null) throw new ArgumentNullException(am.bkj(1513045025));
                if (font.IsDisposed) throw new ObjectDisposedException(am.bkj(1513045052));
                // Only a private font has a StoredFont record, and the sharing logic below needs
                // that record.
                if (!font.IsPrivate)
                    throw new ArgumentException(am.bkj(1513045003), am.bkj(1513045486));

                // Reading NPtr creates this store's native store if needed, and throws if this
                // store is already disposed.
                var update = NPtr;
                var otherList = (StoredFont)font._stored;

                FontShare<XFont> finalFrom = this, otherShare = otherList.FontShare, finalTarg = otherList.FontShare;

                // Locks both this share and the font's share together. This lets the font's state
                // be checked again and the shares merged with no change in between.
                GetFinalRedirectAndLock2(ref finalFrom, ref finalTarg, true);
                try
                {
                    if (font.IsDisposed)
                        throw new ObjectDisposedException(am.bkj(1513045052));

                    MergeShare(finalTarg, false);

                    // The font's stored record is read again under the lock, because it may have
                    // changed since the first read.
                    otherList = (StoredFont)font._stored;
                    // Adds the font to the native store only if its record accepts this ShareId.
                    // Otherwise the method returns 0.
                    if (otherList.Mapped.ContainsFontOrAddToStore(ShareId, otherList).GetValueOrDefault())
                        return update.AddFonts(otherList);
                }
                finally
                {
                    ShortenRedirectionAndUnlock(true, finalFrom, true);
                    otherShare.ShortenRedirectionAndUnlock(true, finalTarg, true);
                }
                return 0;
            }

            public int AddFonts(StoreX store)
            {
                if (store == null)
                    throw new ArgumentNullException(am.bkj(1513045477));
                if (store.IsDisposed)
                    throw new ObjectDisposedException(am.bkj(1513045089));
                // Without this early return, a store adding its own fonts would merge its share
                // with itself.
                if (ReferenceEquals(this, store))
                    return 0; //adding to ourselves would be a bit pointless
                // A source with no native store adds nothing. This store must still not be
                // disposed, or the call throws.
                var addedOrPhysical = (store._nStore.IsNull ?
                    IsDisposed ? throw new ObjectDisposedException(am.bkj(1513045117)) : 0 :
                    NPtr.AddFonts(store._nStore));
                MergeShare(store, true);
                return addedOrPhysical;
            }

            internal void UpdateAll()
            {
                // With no native store there are no fonts, so any non-empty cache is cleared. An
                // empty array is left in place.
                if (_nStore.IsNull)
                {
                    if (_fonts != null && _fonts.Length > 0)
                        _fonts = null;
                    return;
                }

                FontShare<XFont> finalFrom;
                var access = _nStore.GetAccess(true);
                var updateId = 0;
                var oneCount = 0;
                var count = NFont.GetCount(access, ref updateId, ref oneCount);
                // The cache is rebuilt only when the native update id changes. For example, a
                // cached id of 3 against a native id of 4 triggers a rebuild under the share lock.
                if (updateId != _updateId)
                {
                    finalFrom = GetFinalRedirectAndLock(false);
                    try
                    {
                        _fonts = NFont.GetFont<XFont, Factory>(access, new Factory(finalFrom, true), null, count);
                    }
                    finally
                    {
                        ShortenRedirectionAndUnlock(false, finalFrom, true);
                    }
                    if (!ReferenceEquals(finalFrom, this))
                        RedirectShare = (FontShareConcrete<XFont>)finalFrom;
                    _updateId = updateId;
                }
                GC.KeepAlive(this);
            } // UpdateAll

            public XFont[] GetAllFonts()
            {
                //does updating for you
                UpdateAll();

                // An empty or missing cache is returned as one shared empty array, because an
                // empty array cannot be changed. A non-empty cache is copied before it is
                // returned.
                if (_fonts == null || _fonts.Length <= 0)
                    return _fonts ?? (_fonts = new XFont[0]);
                var copy = new XFont[_fonts.Length];
                Array.Copy(_fonts, copy, _fonts.Length);
                return copy;
            }

            #endregion //Internal Instance Methods
        }
    }
}
