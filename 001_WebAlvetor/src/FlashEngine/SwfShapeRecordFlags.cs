/*
 * Holds the flag byte of a shape record and exposes its bits as booleans. The low four bits serve
 * either as the style-change flags (move-to, fill style 0, fill style 1, line style) or as a 4-bit
 * edge bit count. Bit 4 is shared by HasNewStyles and IsStraightEdge, and bit 5 marks an edge
 * record. RawByte reads or replaces the whole byte at once.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.FlashEngine
{
	struct SwfShapeRecordFlags
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Flags flags;

		/// <summary>
		/// Sets the specified flag to value.
		/// </summary>
		/// <param name="mask">The flag.</param>
		/// <param name="value">if set to <c>true</c>, mask the specified flag.</param>
		private void SetValue(Flags mask, bool value)
		{
			// Clearing ANDs the current bits with the complement of mask, so only the bits in mask
			// are turned off.
			if (value)
			{
				flags |= mask;
			}
			else
			{
				flags &= (Flags)((byte)this.flags & ~((byte)mask));
			}
		}

		/// <summary>
		/// Gets the flags as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.flags.ToString();
		}

		public byte RawByte
		{
			get
			{
				return (byte)this.flags;
			}
			set
			{
				this.flags = (Flags)value;
			}
		}

		public bool IsEdge
		{
			get
			{
				return (this.flags & Flags.IsEdge) != 0;
			}

			set
			{
				SetValue(Flags.IsEdge, value);
			}
		}

		public bool HasMoveTo
		{
			get
			{
				return (this.flags & Flags.HasMoveTo) != 0;
			}

			set
			{
				SetValue(Flags.HasMoveTo, value);
			}
		}

		public bool HasFillStyle0
		{
			get
			{
				return (this.flags & Flags.HasFillStyle0) != 0;
			}

			set
			{
				SetValue(Flags.HasFillStyle0, value);
			}
		}

		public bool HasFillStyle1
		{
			get
			{
				return (this.flags & Flags.HasFillStyle1) != 0;
			}

			set
			{
				SetValue(Flags.HasFillStyle1, value);
			}
		}

		public bool HasLineStyle
		{
			get
			{
				return (this.flags & Flags.HasLineStyle) != 0;
			}

			set
			{
				SetValue(Flags.HasLineStyle, value);
			}
		}

		public bool HasNewStyles
		{
			get
			{
				return (this.flags & Flags.HasNewStyles) != 0;
			}

			set
			{
				SetValue(Flags.HasNewStyles, value);
			}
		}

		/// <summary>
		/// Reads and writes the same bit as HasNewStyles, because Flags.IsStraightEdge is an alias
		/// of it.
		/// </summary>
		public bool IsStraightEdge
		{
			get
			{
				return (this.flags & Flags.HasNewStyles) != 0;
			}

			set
			{
				SetValue(Flags.HasNewStyles, value);
			}
		}


		/// <summary>
		/// The getter keeps only the low four bits. The setter keeps the upper four bits and ORs
		/// value in unmasked, so any bit of value above the low four also lands in the upper flags;
		/// for example, 0x12 also sets HasNewStyles.
		/// </summary>
		public byte RawEdgeBitCount
		{
			get
			{
				return (byte)((byte)flags & 0x0F);
			}
			set
			{
				this.flags = (Flags)((byte)((byte)this.flags & 0xF0) | value);
			}
		}

		/// <summary>
		/// Flags enumeration
		/// </summary>
		[Flags]
		private enum Flags : byte
		{
			HasMoveTo = 1,
			HasFillStyle0 = (1<<1),
			HasFillStyle1 = (1<<2),
			HasLineStyle = (1 << 3),
			HasNewStyles = (1<<4),
			/// <summary>
			/// This mask overlaps the four lowest named flags; RawEdgeBitCount reads the same bits
			/// as a number.
			/// </summary>
			EdgeBitCountMask = (byte)0x0F,
			IsStraightEdge = HasNewStyles,
			IsEdge = (1<<5)
		}
	}
}
