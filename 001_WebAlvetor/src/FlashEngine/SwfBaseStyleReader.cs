using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	#region SwfBaseStyleReader

	/// <summary>
	/// Assists in converting a sequence of SWF shape records into calls to methods on an IEdgeSink.
	/// </summary>
	/// <typeparam name="FillStyleT">The fill style type supported by this object.</typeparam>
	/// <typeparam name="LineStyleT">The line style type supported by this object.</typeparam>
	/// <remarks>An instance of this object may be reused for a number of shape reads; call Clear
	/// between the end of one and the start of the next to reset any previously set state.</remarks>
	[StructLayout(LayoutKind.Auto)]
	internal struct SwfBaseStyleReader<FillStyleT, LineStyleT> : System.IDisposable where FillStyleT : class where LineStyleT : class
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SwfTagReader _reader;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private uint _byteCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<FillStyleT> _fillStyles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<LineStyleT> _lineStyles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _fillBits;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _lineBits;

		/// <summary>
		/// Gets or sets the reader into which subsequent read operations should draw their data.
		/// </summary>
		/// <remarks>It is expected that the caller should call the Clear method after setting the
		/// reader property.</remarks>
		public SwfTagReader TagReader
		{
			get { return this._reader; }
			set { this._reader = value; }
		}

		/// <summary>
		/// On get, gets the number of byte read since the last call to Clear.
		/// On set, sets the number of bytes to be subtracted from any value returned by the next read. 
		/// </summary>
		public uint ByteCount
		{
			// Callers that set this seed the count for the next read, so it must be cleared or
			// reset before a fresh shape.
			get { return this._byteCount; }
			set { this._byteCount = value; }
		}

		#region Overrides

		/// <summary>
		/// Releases resources.
		/// </summary>
		public void Dispose()
		{
			// Capacity is set to zero before the list is dropped, so its array is released even if
			// another reference to the list remains.
			if (this._fillStyles != null)
			{
				this._fillStyles.Clear();
				this._fillStyles.Capacity = 0;
				this._fillStyles = null;
			}

			if (this._lineStyles != null)
			{
				this._lineStyles.Clear();
				this._lineStyles.Capacity = 0;
				this._lineStyles = null;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Clears the state maintained by this object.
		/// </summary>
		public void Clear()
		{
			// The style lists are emptied rather than dropped, so their storage is reused by the
			// next shape read.
			this._byteCount = 0;
			if (this._fillStyles != null)
				this._fillStyles.Clear();
			if (this._lineStyles != null)
				this._lineStyles.Clear();
		}

		/// <summary>
		/// Read a set of fill and line styles from the reader.
		/// </summary>
		/// <param name="condReader">Specifies the converter that will be used to read and interpret the next buffer position as a collection of line and fill styles.</param>
		/// <returns>An error message or null if no error occurred.</returns>
		public string ReadStyleArrays(IConditionalReader condReader)
		{
			return ReadStyleArraysImpl(condReader, false);
		}

		/// <summary>
		/// Read a set of fill and line styles from the reader.
		/// </summary>
		/// <param name="condReader">Specifies the converter that will be used to read and interpret the next buffer position as a collection of line and fill styles.</param>
		/// <param name="ignore">If true, the set is ignored.</param>
		/// <returns>An error message or null if no error occurred.</returns>
		private string ReadStyleArraysImpl(IConditionalReader condReader, bool ignore)
		{
			// A count of zero is valid; the else branches below then leave an empty list rather
			// than keeping the previous styles.
			ushort fillStyleCount = 0;
			if (!condReader.ReadCountUInt16(this._reader, ref fillStyleCount, ref this._byteCount))
				return AmResources.LinkIllFormattedMessage;

			if (fillStyleCount > 0)
			{
				if (!ignore)
				{
					string err = condReader.ReadFillStyleArray(this._reader, ref this._fillStyles, fillStyleCount, ref this._byteCount);
					if (err != null)
						return err;
				}
				else
				{
					// When styles are ignored the array is still read into a throwaway list, so
					// the stream and byte count move past it.
					List<FillStyleT> list = null;
					string err = condReader.ReadFillStyleArray(this._reader, ref list, fillStyleCount, ref this._byteCount);
					if (err != null)
						return err;
				}
			}
			else if (!ignore && this._fillStyles == null)
			{
				// An empty list is made rather than left null, because the edge loop reads Count
				// without a null check.
				this._fillStyles = new List<FillStyleT>();
			}
			else if (!ignore)
			{
				this._fillStyles.Clear();
			}

			ushort lineStyleCount = 0;
			// The line style count is read only after the whole fill style array, matching their
			// order in the stream.
			if (!condReader.ReadCountUInt16(this._reader, ref lineStyleCount, ref this._byteCount))
				return AmResources.LinkIllFormattedMessage;

			if (lineStyleCount > 0)
			{
				if (!ignore)
				{
					string err = condReader.ReadLineStyleArray(this._reader, ref this._lineStyles, lineStyleCount, ref this._byteCount);
					if (err != null)
						return err;
				}
				else
				{
					List<LineStyleT> list = null;
					string err = condReader.ReadLineStyleArray(this._reader, ref list, lineStyleCount, ref this._byteCount);
					if (err != null)
						return err;
				}
			}
			else if (!ignore && this._lineStyles == null)
			{
				// An empty list is made rather than left null, because the edge loop reads Count
				// without a null check.
				this._lineStyles = new List<LineStyleT>();
			}
			else if (!ignore)
			{
				this._lineStyles.Clear();
			}

			return null;
		}

		/// <summary>
		/// Read the next two style bit count fields from the buffer.
		/// </summary>
		/// <returns>An error message or null if no error occurred.</returns>
		public string ReadStyleBitCounts()
		{
			// One byte holds both widths: the high nibble is the fill index width and the low
			// nibble is the line index width, for example 0x21 gives 2 fill bits and 1 line bit.
			byte bits = 0;
			if (!this._reader.ReadByte(ref bits))
				return AmResources.LinkIllFormattedMessage;

			// The byte count must grow here, since this read goes around the bit buffer that
			// ReadEdgeArray tracks.
			this._byteCount += 1;
			this._fillBits = (int)bits >> 4;
			this._lineBits = (int)bits & 0x0f;
			return null;
		}

		/// <summary>
		/// Set the current style arrays to the given values.
		/// </summary>
		/// <param name="fillStyle">The default value to use for all fields in the FillStyles array.</param>
		public void SetStylesToDefault(FillStyleT fillStyle)
		{
			// After this call the fill list always holds exactly one entry, so fill index 1
			// selects the default style.
			if (this._fillStyles == null)
			{
				this._fillStyles = new List<FillStyleT>(1);
				this._fillStyles.Add(fillStyle);
			}
			else if (this._fillStyles.Count > 1)
			{
				this._fillStyles.Clear();
				this._fillStyles.Add(fillStyle);
			}
			else if (this._fillStyles.Count == 1)
			{
				this._fillStyles[0] = fillStyle;
			}
			else
			{
				// Capacity is raised only if Dispose elsewhere left it at zero, so Add does not
				// need to grow the array.
				if (this._fillStyles.Capacity < 1)
					this._fillStyles.Capacity = 1;
				this._fillStyles.Add(fillStyle);
			}

			// Line styles are emptied, so any line index then gives a null style.
			if (this._lineStyles == null)
				this._lineStyles = new List<LineStyleT>();
			else
				this._lineStyles.Clear();
		}

		/// <summary>
		/// Read a sequence of SWF shape records until a null record is encountered and forward all 
		/// read edges to a sink object.
		/// </summary>
		/// <param name="edgeSink">Specifies the sink object that will receive all read edges.</param>
		/// <param name="condReader">Specifies the converter that will be used to read and interpret the next buffer position as a collection of line and fill styles.</param>
		/// <returns>An error message or null if no error occurred.</returns>
		/// <remarks>The style reader's initial buffer position must be at the first byte of a collection of shape records.</remarks>
		public string ReadEdgeArray(IEdgeSink edgeSink, IConditionalReader condReader)
		{
			// The tag buffer is used as a rolling bit window: size is the bit offset of the next
			// field and length is the number of bytes loaded.
			BitStream bits = this._reader.BaseStream;
			byte[] stream = this._reader.Buffer;
			bool ignore = edgeSink.IgnoreStyles;

			int size = 0;
			int length = 0;
			PointI penPosition = new PointI(0, 0);
			// The style tracks the current fills and line style so the sink is told only when one
			// changes.
			SwfStyle<FillStyleT, LineStyleT> style = new SwfStyle<FillStyleT, LineStyleT>();

			#region While()
			for (SwfShapeRecordFlags flags = new SwfShapeRecordFlags();;)
			{
				// read the record flags
				if (!bits.ReadBits(stream, ref length, size + 6))
					return AmResources.LinkIllFormattedMessage;

				// Six flag bits are read first; all zero is the end record and ends the loop
				// without moving size past it.
				flags.RawByte = (byte)BitStream.BitsToUInt32(stream, size, 6);
				if (flags.RawByte == 0x00)
					break;
				size += 6;

				// check to see if it's a control record or an edge record
				if (!flags.IsEdge)
				{
					// control record
					int n = size;
					// n totals the bits of the whole control record, so the bytes are fetched once
					// before any field is decoded.
					if (flags.HasFillStyle0)
						n += this._fillBits;
					if (flags.HasFillStyle1)
						n += this._fillBits;
					if (flags.HasLineStyle)
						n += this._lineBits;

					#region If HasMoveTo
					if (!flags.HasMoveTo)
					{
						if (!bits.ReadBits(stream, ref length, n))
							return AmResources.LinkIllFormattedMessage;
					}
					else
					{
						// read five extra bits
						if (!bits.ReadBits(stream, ref length, n + 5))
							return AmResources.LinkIllFormattedMessage;

						// The 5-bit field gives the width of each move coordinate, for example 13
						// gives two 13-bit signed values and 26 bits in all.
						int moveBits = (int)BitStream.BitsToUInt32(stream, size, 5);
						size += 5;

						// read the variable move bits and two move coordinates
						if (!bits.ReadBits(stream, ref length, n + 5 + 2 * moveBits))
							return AmResources.LinkIllFormattedMessage;

						// A move sets an absolute pen position rather than adding to the old one.
						penPosition.X = BitStream.BitsToInt32(stream, size, moveBits);
						size += moveBits;
						penPosition.Y = BitStream.BitsToInt32(stream, size, moveBits);
						size += moveBits;
					}
					#endregion

					#region If HasFillStyle0
					if (flags.HasFillStyle0)
					{
						// An index of 0, or one past the list's Count, selects a null fill;
						// entries are one-based, so index 1 is list element 0.
						int next = (int)BitStream.BitsToUInt32(stream, size, this._fillBits);
						size += this._fillBits;
						if (!ignore)
						{
							FillStyleT fillZero = null;
							if (next > 0 && next <= this._fillStyles.Count)
								fillZero = this._fillStyles[next - 1];
							// The sink is called only when the reference changes, so repeating the
							// same style costs nothing.
							if (!object.ReferenceEquals(fillZero, style.FillStyle0))
							{
								edgeSink.SetFillStyle0(fillZero);
								style.FillStyle0 = fillZero;
							}
						}
					}
					#endregion

					#region If HasFillStyle1
					if (flags.HasFillStyle1)
					{
						// Fill style 1 uses the same one-based indexing and null rule as fill
						// style 0.
						int next = (int)BitStream.BitsToUInt32(stream, size, this._fillBits);
						size += this._fillBits;
						if (!ignore)
						{
							FillStyleT fillOne = null;
							if (next > 0 && next <= this._fillStyles.Count)
								fillOne = this._fillStyles[next - 1];
							if (!object.ReferenceEquals(fillOne, style.FillStyle1))
							{
								edgeSink.SetFillStyle1(fillOne);
								style.FillStyle1 = fillOne;
							}
						}
					}
					#endregion

					#region If HasLineStyle
					if (flags.HasLineStyle)
					{
						// Line indexes use their own width, which can differ from the fill index
						// width.
						int lineStyle = (int)BitStream.BitsToUInt32(stream, size, this._lineBits);
						size += this._lineBits;
						if (!ignore)
						{
							LineStyleT line = null;
							if (lineStyle > 0 && lineStyle <= this._lineStyles.Count)
								line = this._lineStyles[lineStyle - 1];
							if (!object.ReferenceEquals(line, style.LineStyle))
							{
								edgeSink.SetLineStyle(line);
								style.LineStyle = line;
							}
						}
					}
					#endregion

					#region If HasNewStyles
					// The window is slid forward by the whole bytes consumed; a partly used byte
					// is copied to the window's last slot and size keeps only the leftover bits,
					// for example size 19 drops 2 bytes and keeps 3 bits.
					if (!flags.HasNewStyles)
					{
						this._byteCount += (uint)size / 8;
						length -= size / 8;

						if (size % 8 != 0)
							stream[length - 1] = stream[size / 8];
						size %= 8;
					}
					else
					{
						// New style arrays start on a byte boundary, so the pending bits are not
						// carried over and the window restarts at zero.
						string e = ReadStyleArraysImpl(condReader, ignore);
						// The bit widths are read only when the arrays read without error, and
						// they follow the arrays in the stream.
						e = e ?? ReadStyleBitCounts();
						if (e != null)
							return e;

						// All bytes in the window are counted as consumed, since the style arrays
						// were read after them.
						this._byteCount += (uint)length;
						length = 0;
						size = 0;
					}
					#endregion
				}
				else
				{
					// edge record
					int coordBits = 2 + flags.RawEdgeBitCount;
					if (!flags.IsStraightEdge)
					{
						// curve case
						if (!bits.ReadBits(stream, ref length, size + 4 * coordBits))
							return AmResources.LinkIllFormattedMessage;

						PointI oStart = penPosition;
						// Curve deltas chain: the control point is relative to the pen and the
						// anchor is relative to the control point.
						PointI oCtrl = new PointI(
							penPosition.X + BitStream.BitsToInt32(stream, size, coordBits),
							penPosition.Y + BitStream.BitsToInt32(stream, size + coordBits, coordBits));
						// The assignments inside the calls move size past each field as it is
						// read; the last step is the trailing add below.
						penPosition.X = oCtrl.X + BitStream.BitsToInt32(stream, size += 2 * coordBits, coordBits);
						penPosition.Y = oCtrl.Y + BitStream.BitsToInt32(stream, size += coordBits, coordBits);
						size += coordBits;

						edgeSink.AddCurve(style, oStart, oCtrl, penPosition);
					}
					else
					{
						// line case
						if (!bits.ReadBits(stream, ref length, size + 2 + coordBits))
							return AmResources.LinkIllFormattedMessage;

						PointI oStart = penPosition;

						// move to the end of the line
						if (BitStream.BitToBool(stream, size++))
						{
							// A second fetch is needed only for a general line, since the first
							// fetch covered one coordinate.
							if (!bits.ReadBits(stream, ref length, size + 2 * coordBits))
								return AmResources.LinkIllFormattedMessage;

							penPosition.X += BitStream.BitsToInt32(stream, size, coordBits);
							penPosition.Y += BitStream.BitsToInt32(stream, size += coordBits, coordBits);
						}
						else if (!BitStream.BitToBool(stream, size++))
						{
							penPosition.X += BitStream.BitsToInt32(stream, size, coordBits);
							// penPosition.Y does not change
						}
						else
						{
							// penPosition.X does not change
							penPosition.Y += BitStream.BitsToInt32(stream, size, coordBits);
						}
						size += coordBits;

						edgeSink.AddLine(style, oStart, penPosition);
					}

					// The same slide as for control records keeps the window small, so the buffer
					// is never read past the bytes loaded.
					this._byteCount += (uint)size / 8;
					length -= size / 8;

					if (size % 8 != 0)
						stream[length - 1] = stream[size / 8];
					size %= 8;
				}
			}
			#endregion
			
			#region Close

			// The sink is closed only at the end record; an error return leaves it open.
			edgeSink.Close();
			// The bytes left in the window, including the end record's byte, are counted as read.
			this._byteCount += (uint)length;

			return null;
			#endregion
		}

		#endregion

		#region Support classes
		/// <summary>
		/// Provides special read methods that will be called according to the shape type.
		/// </summary>
		public interface IConditionalReader
		{
			/// <summary>
			/// Reads a count of fill styles or line styles.
			/// </summary>
			/// <param name="reader">A reader.</param>
			/// <param name="outV">The read count.</param>
			/// <param name="outByteCount">A byte count accumulator to which the number of read bytes is added.</param>
			/// <returns>true if successful; false if unsuccessful.</returns>
			bool ReadCountUInt16(SwfTagReader reader, ref ushort outV, ref uint outByteCount);

			/// <summary>
			/// When encountered, reads a new array of line styles.
			/// </summary>
			/// <param name="reader">A reader.</param>
			/// <param name="outV">The read line styles.</param>
			/// <param name="count">The count of line styles.</param>
			/// <param name="outByteCount">A byte count accumulator to which the number of read bytes is added.</param>
			/// <returns>An error string or null if no error occurred.</returns>
			string ReadLineStyleArray(SwfTagReader reader, ref List<LineStyleT> outV, int count, ref uint outByteCount);

			/// <summary>
			/// When encountered, reads a new array of fill styles.
			/// </summary>
			/// <param name="reader">A reader.</param>
			/// <param name="outV">The read fill styles.</param>
			/// <param name="count">The count of fill styles.</param>
			/// <param name="outByteCount">A byte count accumulator to which the number of read bytes is added.</param>
			/// <returns>An error string or null if no error occurred.</returns>
			string ReadFillStyleArray(SwfTagReader reader, ref List<FillStyleT> outV, int count, ref uint outByteCount);
		}

		/// <summary>
		/// Describes the methods needed to construct a shape.
		/// </summary>
		public interface IEdgeSink
		{
			/// <summary>
			/// Gets a value indicating whether to pay attention to style change records.
			/// </summary>
			bool IgnoreStyles { get; }

			/// <summary>
			/// Sets the fill style on the left (inside) of subsequent edges until indicated otherwise.
			/// </summary>
			/// <param name="fillStyle">The fill style to be applied.</param>
			void SetFillStyle0(FillStyleT fillStyle);

			/// <summary>
			/// Sets the fill style on the right (outside) of subsequent edges until indicated otherwise.
			/// </summary>
			/// <param name="fillStyle">The fill style to be applied.</param>
			void SetFillStyle1(FillStyleT fillStyle);

			/// <summary>
			/// Sets the line style used to draw all subsequent edges until indicated otherwise.
			/// </summary>
			/// <param name="lineStyle">The line style to be applied.</param>
			void SetLineStyle(LineStyleT lineStyle);

			/// <summary>
			/// Pushes a quadratic curve edge to the sink.
			/// </summary>
			/// <param name="style">A style containing the current line and fill styles.</param>
			/// <param name="startPoint">The first point of the curve.</param>
			/// <param name="controlPoint">The control point of the curve.</param>
			/// <param name="endPoint">The last point of the curve.</param>
			void AddCurve(SwfStyle<FillStyleT, LineStyleT> style, PointI startPoint, PointI controlPoint, PointI endPoint);

			/// <summary>
			/// Pushes a linear line edge to the sink.
			/// </summary>
			/// <param name="style">A style containing the current line and fill styles.</param>
			/// <param name="startPoint">The first point of the curve.</param>
			/// <param name="endPoint">The last point of the curve.</param>
			void AddLine(SwfStyle<FillStyleT, LineStyleT> style, PointI startPoint, PointI endPoint);

			/// <summary>
			/// Informs the sink that it will not receive any more edges.
			/// </summary>
			void Close();

		}
		#endregion
	}

	#endregion
}
