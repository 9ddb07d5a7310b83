/*
 * Wraps a color space given as either an array or a name and classifies it as a ColorSpaceType.
 * The ColorSpace property resolves the underlying atom through the host and hands it to the array
 * or name overload of GetColorSpaceType. The array overload classifies by the array's first
 * element, while the name overload recognises only four types. Anything unrecognised yields
 * ColorSpaceType.None.
 */
using System;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>Represents a <see cref="WebAlvetor.ABCpdf11.Atoms"/> ColorSpace element.</summary>
	public class ColorSpaceElement : Element
	{
		/// <summary>Creates a new instance.</summary>
		public ColorSpaceElement()
		{
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="atom">Underlying <see cref="WebAlvetor.ABCpdf11.Atoms"/> atom.</param>
		/// <param name="host">Host <see cref="IndirectObject"/> object.</param>
		public ColorSpaceElement(Atom atom, IndirectObject host) : this()
		{
			// Assign rejects any atom that is not an array or a name, and this constructor turns
			// that rejection into an ArgumentException.
			if (!Assign(atom, host)) throw new ArgumentException(am.GetString(1512992882));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="obj">Underlying <see cref="WebAlvetor.ABCpdf11.Objects"/> object.</param>
		public ColorSpaceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(am.GetString(1512992830));
		}
		/// <summary>Creates a new instance.</summary>
		/// <param name="relation">Relation used to determine the host object.</param>
		/// <param name="options">Indirection to use when creating underlying object.</param>
		public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps whatever value
			// the base class gave it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// A newly created element starts as an empty array, and ColorSpace reports None for it
			// until a first element is added.
			Assign(new ArrayAtom(), host);
		}
		/// <summary>Assigns the underlying atom and host.</summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed before the type check runs, so Atom here is the
			// newly assigned atom.
			return base.Assign(atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}
		public ColorSpaceType ColorSpace
		{
			get { return GetColorSpaceType(Host, Atom); }
		}
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, Atom atom)
		{
			// Resolving first lets an indirect reference to an array or name be classified like a
			// direct one; any other atom falls through to None.
			atom = host.Resolve(atom);
			if (atom is ArrayAtom) return GetColorSpaceType(host, (ArrayAtom)atom);
			if (atom is NameAtom) return GetColorSpaceType(host, (NameAtom)atom);
			return ColorSpaceType.None;
		}
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, ArrayAtom array)
		{
			// For an empty array no element is read, so str is null and the method returns None.
			var str = Atom.GetName((array.Count > 0 ? host.Resolve(array[0]) : null)); if (!string.IsNullOrEmpty(str)) switch (str.Length)
			{
				// Switching on length, then on one character, narrows the name to a single
				// candidate before the full comparison; for example, a ten-character name with 'G'
				// at index 6 is compared only with the DeviceGray string, and a mismatch breaks
				// out to None.
				case 10: { switch (str[6])
					{
						case 'C': { if (str == am.GetString(1512979234)) return ColorSpaceType.DeviceCMYK; break; }
						case 'G': { if (str == am.GetString(1512979277)) return ColorSpaceType.DeviceGray; break; }
						case 't': { if (str == am.GetString(1512979324)) return ColorSpaceType.Separation; break; }
					}
					break; }
				case 7: { switch (str[0])
					{
						case 'C': { if (str == am.GetString(1512979410)) return ColorSpaceType.CalGray; break; }
						case 'D': { if (str == am.GetString(1512979336)) return ColorSpaceType.DeviceN; break; }
						case 'I': { if (str == am.GetString(1512979372)) return ColorSpaceType.Indexed; break; }
						case 'P': { if (str == am.GetString(1512979390)) return ColorSpaceType.Pattern; break; }
					}
					break; }
				case 9: { if (str == am.GetString(1512979282)) return ColorSpaceType.DeviceRGB; break; }
				case 6: { if (str == am.GetString(1512979354)) return ColorSpaceType.CalRGB; break; }
				case 8: { if (str == am.GetString(1512979351)) return ColorSpaceType.ICCBased; break; }
				case 3: { if (str == am.GetString(1512979302)) return ColorSpaceType.Lab; break; }
			}
			return ColorSpaceType.None;
		}
		internal static ColorSpaceType GetColorSpaceType(IndirectObject host, NameAtom atom)
		{
			// Only these four types are recognised for a bare name, so a name matching any other
			// color space type yields None here.
			var str = Atom.GetName(atom); if (!string.IsNullOrEmpty(str))
			{
				if (str == am.GetString(1512979277)) return ColorSpaceType.DeviceGray;
				if (str == am.GetString(1512979282)) return ColorSpaceType.DeviceRGB;
				if (str == am.GetString(1512979234)) return ColorSpaceType.DeviceCMYK;
				if (str == am.GetString(1512979390)) return ColorSpaceType.Pattern;
			}
			return ColorSpaceType.None;
		}
	}
}
