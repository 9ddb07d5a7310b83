/*
 * Wraps one byte of stroke summary flags that records whether scaling strokes, non-scaling strokes
 * or both are present. Each boolean property sets or clears a single bit through SetBit, while
 * RawByte reads or replaces the whole byte, keeping any bits beyond the two named ones.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.FlashEngine;

internal struct SwfStrokeInfoFlags
{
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
            // Clears the bit by ANDing with its byte complement; for example, clearing 2 from 3
            // leaves 1.
            bits = (Bits)((uint)bits & (uint)(byte)~(byte)bit);
        }
    }
    public override string ToString()
    {
        return bits.ToString();
    }
    public byte RawByte
    {
        get
        {
            return (byte)bits;
        }
        set
        {
            bits = (Bits)value;
        }
    }
    public bool HasScalingStrokes
    {
        get { return (bits & Bits.HasScalingStrokes) != 0; }
        set { SetBit(Bits.HasScalingStrokes, value); }
    }
    public bool HasNonScalingStrokes
    {
        get { return (bits & Bits.HasNonScalingStrokes) != 0; }
        set { SetBit(Bits.HasNonScalingStrokes, value); }
    }
    [Flags]
    private enum Bits : byte
    {
        HasScalingStrokes = 1,
        HasNonScalingStrokes = 2,
    }
}
