using System;
using System.Diagnostics;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	#region SwfButtonEventFlags
	/// <summary>
	/// Contains the flags of a button event record.
	/// </summary>
	internal struct SwfButtonEventFlags
	{

		#region Private methods

		/// <summary>
		/// Sets the specified flag to true or false.
		/// </summary>
		/// <param name="value">The value of the flag.</param>
		/// <param name="flag">The flag to set.</param>
		private void SetFlag(FlagValues flag, bool value)
		{
			// Setting a flag ORs its bit and clearing ANDs with its complement, so the other bits
			// and the key code stay unchanged.
			if (value)
				this._rawBits |= flag;
			else
				this._rawBits &= ~flag;
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Returns a string that describes the current event.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			// The flag enum's string form is returned, listing the names of the set flags.
			return this._rawBits.ToString();
		}

		/// <summary>
		/// Gets or sets the raw value.
		/// </summary>
		public ushort RawUInt16
		{
			get { return (ushort)this._rawBits; }
			// The raw word is stored as it is, so the key code bits in the top seven bits come
			// through too.
			set { this._rawBits = (FlagValues)value; }
		}

		/// <summary>
		/// Gets or sets a value indicating the IdleToOverUp event is fired.
		/// </summary>
		public bool IdleToOverUp
		{
			get { return (this._rawBits & FlagValues.IdleToOverUp) != 0; }
			set { this.SetFlag(FlagValues.IdleToOverUp, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OverUpToIdle event is fired.
		/// </summary>
		public bool OverUpToIdle
		{
			get { return (this._rawBits & FlagValues.OverUpToIdle) != 0; }
			set { this.SetFlag(FlagValues.OverUpToIdle, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OverUpToOverDown event is fired.
		/// </summary>
		public bool OverUpToOverDown
		{
			get { return (this._rawBits & FlagValues.OverUpToOverDown) != 0; }
			set { this.SetFlag(FlagValues.OverUpToOverDown, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OverDownToOverUp event is fired.
		/// </summary>
		public bool OverDownToOverUp
		{
			get { return (this._rawBits & FlagValues.OverDownToOverUp) != 0; }
			set { this.SetFlag(FlagValues.OverDownToOverUp, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OverDownToOutDown event is fired.
		/// </summary>
		public bool OverDownToOutDown
		{
			get { return (this._rawBits & FlagValues.OverDownToOutDown) != 0; }
			set { this.SetFlag(FlagValues.OverDownToOutDown, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OutDownToOverDown event is fired.
		/// </summary>
		public bool OutDownToOverDown
		{
			get { return (this._rawBits & FlagValues.OutDownToOverDown) != 0; }
			set { this.SetFlag(FlagValues.OutDownToOverDown, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OutDownToIdle event is fired.
		/// </summary>
		public bool OutDownToIdle
		{
			get { return (this._rawBits & FlagValues.OutDownToIdle) != 0; }
			set { this.SetFlag(FlagValues.OutDownToIdle, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the IdleToOverDown event is fired.
		/// </summary>
		public bool IdleToOverDown
		{
			get { return (this._rawBits & FlagValues.IdleToOverDown) != 0; }
			set { this.SetFlag(FlagValues.IdleToOverDown, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating the OverDownToIdle event is fired.
		/// </summary>
		public bool OverDownToIdle
		{
			get { return (this._rawBits & FlagValues.OverDownToIdle) != 0; }
			set { this.SetFlag(FlagValues.OverDownToIdle, value); }
		}

		/// <summary>
		/// Gets the flags that apply only to non-key events, in a form suitable for bit testing
		/// against other flags from an SwfKeyModifier type.
		/// </summary>
		public ushort NonKeyPressEventTypeFlags
		{
			// The mask keeps the nine event bits 0x01ff and drops the key code.
			get { return (ushort)(this._rawBits & FlagValues.NonKeyPressMask); }
		}

		/// <summary>
		/// When KeyPressEvents is the only event type flag set, gets or sets the key that must be pressed.
		/// </summary>
		public SwfKeyCode KeyCode
		{
			// The key code is in bits 9 to 15, so the raw word 0x0A00 gives key code 5.
			get { return (SwfKeyCode)(byte)(((ushort)(this._rawBits & FlagValues.KeyCodeMask)) >> 9); }
			set
			{
				// Only the low 7 bits of the key fit; higher bits are shifted out, and the event
				// bits are kept.
				FlagValues flags = (FlagValues)((ushort)((byte)value) << 9);
				this._rawBits = (this._rawBits & FlagValues.NonKeyPressMask) | flags;
			}
		}
		#endregion

		[Flags]
		private enum FlagValues : ushort
		{
			IdleToOverUp =		0x0001,
			OverUpToIdle =		0x0002,
			OverUpToOverDown =	0x0004,
			OverDownToOverUp =	0x0008,
			OverDownToOutDown =	0x0010,
			OutDownToOverDown =	0x0020,
			OutDownToIdle =		0x0040,
			IdleToOverDown =	0x0080,
			OverDownToIdle =	0x0100,
			/// <summary>
			/// This mask and KeyCodeMask split the 16 bits with no overlap, so the event flags and
			/// key code can be set apart.
			/// </summary>
			NonKeyPressMask =	0x01ff,
			KeyCodeMask =		0xfe00
		};

		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FlagValues _rawBits;
		#endregion
	}
	#endregion
}
