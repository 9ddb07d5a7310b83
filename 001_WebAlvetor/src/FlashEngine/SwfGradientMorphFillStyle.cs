/*
 * Describes a morphing gradient fill whose matrix and colour stops each carry start and end
 * values, and produces static gradient views for a given morph ratio. GradientFillStyle is that
 * view. It interpolates the matrix once when it is built, copies the flag byte, and wraps the stop
 * array in RecordList. RecordList interpolates each stop's position and colour every time it is
 * read. Derived morph styles subclass GradientFillStyle to supply the fill type and the style the
 * view came from.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
    internal abstract class SwfGradientMorphFillStyle : SwfMorphFillStyle
    {
        public SwfRatioMatrix Matrix;
        public SwfGradientFlags GradientFlags;
        /// <summary>
        /// Each Record holds paired start and end values. RecordList keeps a reference to this
        /// array, so views built earlier see later changes to its elements, but not a replacement
        /// of the field.
        /// </summary>
        public Record[] Records;

        protected SwfGradientMorphFillStyle()
        {
        }

        /// <summary>
        /// A snapshot of the morph style at one ratio that implements both the static and the morph
        /// fill style interfaces.
        /// </summary>
        protected abstract class GradientFillStyle : SwfFillStyle, ISwfGradientFillStyle, ISwfFillStyle, ISwfMorphFillStyle
        {
            protected ushort _ratio;
            public MatrixD Matrix;
            public SwfGradientFlags GradientFlags;
            public IList<SwfGradientRecord> Records;

            public GradientFillStyle(SwfGradientMorphFillStyle style, ushort ratio)
            {
                _ratio = ratio;
                // The matrix is interpolated once here, while the stops are interpolated on each
                // access through RecordList.
                Matrix = style.Matrix.Interpolate(ratio);
                GradientFlags = style.GradientFlags;
                Records = new RecordList(ratio, style.Records);
            }

            public override ushort Ratio { get { return _ratio; } }

            ISwfMatrix ISwfGradientFillStyle.Matrix { get { return Matrix; } }
            SwfGradientFlags ISwfGradientFillStyle.GradientFlags { get { return GradientFlags; } }
            IList<SwfGradientRecord> ISwfGradientFillStyle.Records { get { return Records; } }

            /// <summary>
            /// A read-only IList view that turns morph records into plain gradient records at Ratio
            /// on demand. Every mutating member throws NotSupportedException, IsReadOnly is true,
            /// and Count equals the length of the underlying array.
            /// </summary>
            internal sealed class RecordList : IList<SwfGradientRecord>
            {
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                public ushort Ratio;
                [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
                public Record[] Records;

                public RecordList(ushort ratio, Record[] records)
                {
                    this.Ratio = ratio;
                    this.Records = records;
                }

                /// <summary>
                /// Matches on the interpolated stop position only and ignores colour. It returns
                /// the first match, so when two stops share a position the second is never found;
                /// Contains inherits this behaviour.
                /// </summary>
                public int IndexOf(SwfGradientRecord item)
                {
                    for (int index = 0; index < this.Records.Length; ++index)
                    {
                        if (this.Records[index].Ratio.Interpolate(Ratio) == item.Ratio)
                        {
                            return index;
                        }
                    }

                    return -1;
                }

                public void Insert(int index, SwfGradientRecord item)
                {
                    throw new System.NotSupportedException("SwfGradientMorphFillStyle records don't support Insert()");
                }

                public void RemoveAt(int index)
                {
                    throw new System.NotSupportedException("SwfGradientMorphFillStyle records don't support RemoveAt()");
                }

                public SwfGradientRecord this[int index]
                {
                    get
                    {
                        SwfGradientRecord record = new SwfGradientRecord();
                        // Each read builds a new record, so changing the returned value does not
                        // alter the view.
                        record.Ratio = this.Records[index].Ratio.Interpolate(this.Ratio);
                        record.Color = this.Records[index].Color.Interpolate(Ratio);
                        return record;
                    }

                    set
                    {
                        throw new System.NotSupportedException("SwfGradientMorphFillStyle is read-only");
                    }
                }

                public void Add(SwfGradientRecord item)
                {
                    throw new System.NotSupportedException("SwfGradientMorphFillStyle records don't support Add()");
                }

                public void Clear()
                {
                    throw new System.NotSupportedException("SwfGradientMorphFillStyle records don't support Clear()");
                }

                public bool Contains(SwfGradientRecord item)
                {
                    return this.IndexOf(item) >= 0;
                }

                /// <summary>
                /// Validates before writing. A null array, a negative start index, or fewer than
                /// Count slots from arrayIndex onward throws before anything is copied. For
                /// example, copying 3 records into an array of length 4 from index 2 throws,
                /// because 2 + 3 &gt; 4.
                /// </summary>
                public void CopyTo(SwfGradientRecord[] array, int arrayIndex)
                {
                    if (array == null)
                    {
                        throw new System.ArgumentNullException("array", ArgumentString.cannot_be_null);
                    }

                    if (arrayIndex < 0)
                    {
                        throw new System.ArgumentOutOfRangeException("arrayIndex", arrayIndex, ArgumentString.cannot_be_lessthan_zero);
                    }

                    if (arrayIndex + this.Records.Length > array.Length)
                    {
                        throw new System.ArgumentException(ArgumentString.insufficient_arraylength, "array");
                    }

                    for (int loop = 0; loop < this.Records.Length; ++loop)
                    {
                        array[arrayIndex + loop].Ratio = this.Records[loop].Ratio.Interpolate(this.Ratio);
                        array[arrayIndex + loop].Color = this.Records[loop].Color.Interpolate(this.Ratio);
                    }
                }

                public int Count
                {
                    get
                    {
                        return this.Records.Length;
                    }
                }

                public bool IsReadOnly
                {
                    get
                    {
                        return true;
                    }
                }

                public bool Remove(SwfGradientRecord item)
                {
                    throw new System.NotSupportedException("SwfGradientMorphFillStyle records don't support Remove()");
                }

                /// <summary>
                /// Yields interpolated records lazily, computing them at enumeration time from the
                /// current contents of the array.
                /// </summary>
                public IEnumerator<SwfGradientRecord> GetEnumerator()
                {
                    for (int loop = 0; loop < this.Records.Length; ++loop)
                    {
                        SwfGradientRecord record = new SwfGradientRecord();
                        record.Ratio = this.Records[loop].Ratio.Interpolate(this.Ratio);
                        record.Color = this.Records[loop].Color.Interpolate(this.Ratio);
                        yield return record;
                    }
                }

                System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
                {
                    return this.GetEnumerator();
                }
            }
        }

        /// <summary>
        /// One morph stop: its start and end position and colour, which are resolved at a ratio
        /// through their Interpolate methods.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct Record
        {
            public RatioByte Ratio;
            public RatioColor Color;
        }
    }
}
