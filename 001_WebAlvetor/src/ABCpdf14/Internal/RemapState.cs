namespace WebAlvetor.ABCpdf14.Internal;

using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class RemapState: IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object _doc;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Func<NDoc> _func;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr _state;

    public readonly Dictionary<long, long> SrcToDst;
    public readonly Dictionary<long, long> DstToSrc;
    public readonly HashSet<long> NewInSrc;

    private RemapState() //private so can't be called
    {
    }

    public RemapState(object doc, Func<NDoc> func)
    {
        _doc = doc;
        _func = func;
        // The native state is tied to _doc through KeepAlive, so the document stays reachable
        // while the state is created.
        State = XUtils.KeepAlive(_doc, _func().AddImageDocStateCreate());
        SrcToDst = new Dictionary<long, long>();
        DstToSrc = new Dictionary<long, long>();
        NewInSrc = new HashSet<long>();
    }

    public IntPtr State
    {
        get => _state;
        private set => _state = value;
    }

    //https://stackoverflow.com/questions/7935566/net-finalize-vs-destructor-semantic/7936778#7936778
    ~RemapState()
    {
        // A finalizer call passes false, so only unmanaged state may be touched here.
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The native state is reached through the document, so it is destroyed only on Dispose; a
    /// finalizer just forgets it.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_state == IntPtr.Zero) return;
        if (disposing) XUtils.KeepAlive(_doc, _func()).AddImageDocStateDestroy(_state);
        _state = IntPtr.Zero;
    }

    /// <summary>
    /// Reads the object map the engine has built so far: count pairs of source and destination
    /// ids. A source id not mapped before is noted in NewInSrc.
    /// </summary>
    public void LoadMap()
    {
        IntPtr map = IntPtr.Zero;
        int count = XUtils.KeepAlive(_doc, _func().AddImageDocStateGetMap(_state, ref map));
        for (int i = 0; map != IntPtr.Zero && i < count; i++)
        {
            long src = System.Runtime.InteropServices.Marshal.ReadInt64(map, i * 16);
            long dst = System.Runtime.InteropServices.Marshal.ReadInt64(map, i * 16 + 8);
            if (!SrcToDst.ContainsKey(src)) NewInSrc.Add(src);
            SrcToDst[src] = dst;
            DstToSrc[dst] = src;
        }
    }
}
