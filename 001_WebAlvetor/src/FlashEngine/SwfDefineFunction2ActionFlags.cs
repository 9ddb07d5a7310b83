/*
 * Holds the nine preload and suppress options of a function definition as bits in one 16-bit word.
 * Each boolean property reads its own bit, and its setter goes through SetFlag, which changes only
 * that bit. RawUInt16 reads or replaces the whole word at once. Bits that no property names are
 * kept as they are and come back unchanged from RawUInt16.
 */
using System;

namespace WebAlvetor.FlashEngine {
	internal struct SwfDefineFunction2ActionFlags {
		[Flags] private enum FlagBits : ushort {
			PreloadThis = 1,
			SuppressThis = 2,
			PreloadArguments = 4,
			SuppressArguments = 8,
			PreloadSuper = 16,
			SuppressSuper = 32,
			PreloadRoot = 64,
			PreloadParent = 128,
			PreloadGlobal = 256,
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private FlagBits _flags;
		private void SetFlag(FlagBits flag, bool on) {
			// Clearing masks with the complement of the bit. For example, flags 5 with
			// PreloadArguments (4) cleared gives 5 & ~4 = 1, so PreloadThis stays set.
			if(on) { _flags |= flag; } else { _flags = (FlagBits)((ushort)_flags & ~(ushort)flag); }
		}
		/// <summary>
		/// Flags enum formatting joins the names of the set bits, for example "PreloadThis,
		/// PreloadRoot" for 65. With no bits set it prints "0".
		/// </summary>
		public override string ToString() { return _flags.ToString(); }
		/// <summary>
		/// The setter takes any ushort, including bits from 512 up that no named property reads.
		/// </summary>
		public ushort RawUInt16 { get { return (ushort)_flags; } set { _flags = (FlagBits)value; } }
		public bool PreloadThis { get { return (_flags & FlagBits.PreloadThis) != 0; } set { SetFlag(FlagBits.PreloadThis, value); } }
		public bool SuppressThis { get { return (_flags & FlagBits.SuppressThis) != 0; } set { SetFlag(FlagBits.SuppressThis, value); } }
		public bool PreloadArguments { get { return (_flags & FlagBits.PreloadArguments) != 0; } set { SetFlag(FlagBits.PreloadArguments, value); } }
		public bool SuppressArguments { get { return (_flags & FlagBits.SuppressArguments) != 0; } set { SetFlag(FlagBits.SuppressArguments, value); } }
		public bool PreloadSuper { get { return (_flags & FlagBits.PreloadSuper) != 0; } set { SetFlag(FlagBits.PreloadSuper, value); } }
		public bool SuppressSuper { get { return (_flags & FlagBits.SuppressSuper) != 0; } set { SetFlag(FlagBits.SuppressSuper, value); } }
		public bool PreloadRoot { get { return (_flags & FlagBits.PreloadRoot) != 0; } set { SetFlag(FlagBits.PreloadRoot, value); } }
		public bool PreloadParent { get { return (_flags & FlagBits.PreloadParent) != 0; } set { SetFlag(FlagBits.PreloadParent, value); } }
		public bool PreloadGlobal { get { return (_flags & FlagBits.PreloadGlobal) != 0; } set { SetFlag(FlagBits.PreloadGlobal, value); } }
	}
}
