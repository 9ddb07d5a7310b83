/*
 * Packs stroke options into one 16-bit value: four single-bit switches, a two-bit join field, two
 * two-bit cap fields and a no-close bit. The boolean properties set or clear one bit through
 * SetBit. Join, StartCap and EndCap translate between their two-bit fields and the media join and
 * cap enums, and a zero field means round. RawUInt16 reads or replaces the whole value, and the
 * Equals methods compare a raw field against an enum value without going through the getters.
 */
using System;
using System.Diagnostics;
using MediaTypes = WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.FlashEngine;

internal struct SwfStrokeFlags
{
    /// <summary>
    /// The default zero value means no switches are set, the join is round and both caps are round.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Bits bits;

    private void SetBit(Bits bit, bool value)
    {
        if (value)
        {
            bits |= bit;
        }
        else
        {
            // Clears the bit by ANDing with its complement masked to 16 bits; for NoClose (1024)
            // the mask is 0xFBFF.
            bits = (Bits)((uint)bits & (uint)(ushort)~(ushort)bit);
        }
    }
    public override string ToString()
    {
        return bits.ToString();
    }
    /// <summary>
    /// Stored as given, so bits above NoClose are kept, and a join or cap field can hold both of
    /// its bits.
    /// </summary>
    public ushort RawUInt16
    {
        get
        {
            return (ushort)bits;
        }
        set
        {
            bits = (Bits)value;
        }
    }
    public bool PixelHinting
    {
        get { return (bits & Bits.PixelHinting) != 0; }
        set { SetBit(Bits.PixelHinting, value); }
    }
    public bool NoVerticalScaling
    {
        get { return (bits & Bits.NoVertScale) != 0; }
        set { SetBit(Bits.NoVertScale, value); }
    }
    public bool NoHorizontalScaling
    {
        get { return (bits & Bits.NoHorzScale) != 0; }
        set { SetBit(Bits.NoHorzScale, value); }
    }
    public bool HasFill
    {
        get { return (bits & Bits.HasFill) != 0; }
        set { SetBit(Bits.HasFill, value); }
    }
    public MediaTypes.MediaLineJoin Join
    {
        get
        {
            // A field with both bits set (48) is not a named join, so it falls to the default and
            // reads as round.
            switch ((Bits)(bits & Bits.JoinMask))
            {
                case Bits.BevelJoin: { return MediaTypes.MediaLineJoin.Bevel; }
                case Bits.MiterJoin: { return MediaTypes.MediaLineJoin.Miter; }
                default: { return MediaTypes.MediaLineJoin.Round; }
            }
        }
        set
        {
            Bits join;
            switch (value)
            {
                case MediaTypes.MediaLineJoin.Round: { join = Bits.RoundJoin; break; }
                case MediaTypes.MediaLineJoin.Bevel: { join = Bits.BevelJoin; break; }
                case MediaTypes.MediaLineJoin.Miter: { join = Bits.MiterJoin; break; }
                // Enum values outside the three known joins leave the bits unchanged.
                default: { return; }
            }
            // Clears the old two-bit field before ORing in the new one. For example, changing from
            // miter (32) to bevel gives (bits & ~48) | 16.
            bits = (bits & ~Bits.JoinMask) | join;
        }
    }
    public MediaTypes.MediaLineCap StartCap
    {
        get
        {
            // Only flat (64) and square (128) are explicit; zero and the unnamed value 192 both
            // read as round.
            switch ((Bits)(bits & Bits.StartCapMask))
            {
                case Bits.NoStartCap: { return MediaTypes.MediaLineCap.Flat; }
                case Bits.SquareStartCap: { return MediaTypes.MediaLineCap.Square; }
                default: { return MediaTypes.MediaLineCap.Round; }
            }
        }
        set
        {
            Bits cap;
            switch (value)
            {
                // RoundJoin is zero, the same value as RoundStartCap, so this clears the start-cap
                // field, which then reads back as round.
                case MediaTypes.MediaLineCap.Round: { cap = Bits.RoundJoin; break; }
                case MediaTypes.MediaLineCap.Flat: { cap = Bits.NoStartCap; break; }
                case MediaTypes.MediaLineCap.Square: { cap = Bits.SquareStartCap; break; }
                default: { return; }
            }
            bits = (bits & ~Bits.StartCapMask) | cap;
        }
    }
    public MediaTypes.MediaLineCap EndCap
    {
        get
        {
            switch ((Bits)(bits & Bits.EndCapMask))
            {
                case Bits.NoEndCap: { return MediaTypes.MediaLineCap.Flat; }
                case Bits.SquareEndCap: { return MediaTypes.MediaLineCap.Square; }
                default: { return MediaTypes.MediaLineCap.Round; }
            }
        }
        set
        {
            Bits cap;
            switch (value)
            {
                // RoundJoin is zero, so the end-cap field is cleared, and it reads back as round.
                case MediaTypes.MediaLineCap.Round: { cap = Bits.RoundJoin; break; }
                case MediaTypes.MediaLineCap.Flat: { cap = Bits.NoEndCap; break; }
                case MediaTypes.MediaLineCap.Square: { cap = Bits.SquareEndCap; break; }
                default: { return; }
            }
            bits = (bits & ~Bits.EndCapMask) | cap;
        }
    }
    public bool NoClose
    {
        get { return (bits & Bits.NoClose) != 0; }
        set { SetBit(Bits.NoClose, value); }
    }
    /// <summary>
    /// Compares the raw field, so a field of 48 matches no join here even though the Join getter
    /// reports it as round.
    /// </summary>
    public bool JoinEquals(MediaTypes.MediaLineJoin v)
    {
        switch (v)
        {
            case MediaTypes.MediaLineJoin.Round: { return (bits & Bits.JoinMask) == Bits.RoundJoin; }
            case MediaTypes.MediaLineJoin.Bevel: { return (bits & Bits.JoinMask) == Bits.BevelJoin; }
            case MediaTypes.MediaLineJoin.Miter: { return (bits & Bits.JoinMask) == Bits.MiterJoin; }
            default: { return false; }
        }
    }
    /// <summary>
    /// Like JoinEquals, this tests the exact field value, so an unnamed field of 192 matches none
    /// of the caps.
    /// </summary>
    public bool StartCapEquals(MediaTypes.MediaLineCap v)
    {
        switch (v)
        {
            case MediaTypes.MediaLineCap.Round: { return (bits & Bits.StartCapMask) == Bits.RoundStartCap; }
            case MediaTypes.MediaLineCap.Flat: { return (bits & Bits.StartCapMask) == Bits.NoStartCap; }
            case MediaTypes.MediaLineCap.Square: { return (bits & Bits.StartCapMask) == Bits.SquareStartCap; }
            default: { return false; }
        }
    }
    public bool EndCapEquals(MediaTypes.MediaLineCap v)
    {
        switch (v)
        {
            case MediaTypes.MediaLineCap.Round: { return (bits & Bits.EndCapMask) == Bits.RoundEndCap; }
            case MediaTypes.MediaLineCap.Flat: { return (bits & Bits.EndCapMask) == Bits.NoEndCap; }
            case MediaTypes.MediaLineCap.Square: { return (bits & Bits.EndCapMask) == Bits.SquareEndCap; }
            default: { return false; }
        }
    }
    /// <summary>
    /// Bits 0 to 3 are single switches. Bits 4 and 5 hold the join, bits 6 and 7 the start cap,
    /// bits 8 and 9 the end cap, and bit 10 is NoClose. The zero members name each field's round
    /// default and are not flags of their own.
    /// </summary>
    [Flags]
    private enum Bits : ushort
    {
        PixelHinting = 1,
        NoVertScale = 2,
        NoHorzScale = 4,
        HasFill = 8,
        RoundJoin = 0,
        BevelJoin = 16,
        MiterJoin = 32,
        JoinMask = 48,
        RoundStartCap = 0,
        NoStartCap = 64,
        SquareStartCap = 128,
        StartCapMask = 192,
        RoundEndCap = 0,
        NoEndCap = 256,
        SquareEndCap = 512,
        EndCapMask = 768,
        NoClose = 1024,
    }
}
