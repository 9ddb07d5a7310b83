/*
 * Wraps a PDF color space, given either as a name or as an array, and classifies it as a
 * ColorSpaceType. The ColorSpace property passes the element's atom to the static
 * GetColorSpaceType, which resolves it and dispatches on its kind. Arrays are classified by their
 * first item, and bare names by the name itself. Anything else, including an unrecognised name,
 * yields ColorSpaceType.None.
 */
using System;
using WebAlvetor.ABCpdf12.Objects;
using mq=WebAlvetor.ABCpdf12.Atoms;
using nm=WebAlvetor.ABCpdf12.Operations;
using om=WebAlvetor.ABCpdf12.Internal;
using my=WebAlvetor.ABCpdf12.Encryption.Core;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encryption;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for a PDF ColorSpace element. You are not expected to instantiate
    /// this class yourself.
    /// </summary>
	public class ColorSpaceElement : Element
	{
		public ColorSpaceElement() {}
        public ColorSpaceElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfColorSpace array");
            }
        }
        public ColorSpaceElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfColorSpace array");
            }
        }
		public ColorSpaceElement(Element relation,
			CreationOptions options = CreationOptions.Default)
			: this()
		{
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
		}
		/// <summary>
		/// A newly created color space starts as an empty array, which GetColorSpaceType classifies
		/// as None until a family name is added.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
            Assign(new ArrayAtom(), host);
		}
		#region Overrides
		public override bool Assign(mq.Atom atom, IndirectObject host)
		{
			// Both arrays and names are accepted, matching the two forms that GetColorSpaceType
			// can classify.
			return base.Assign(atom, host) && (Atom is mq.ArrayAtom ||
				 Atom is mq.NameAtom);
		}
        public ColorSpaceType ColorSpace
        {
            get { return GetColorSpaceType(Host, Atom); }
        }
        internal static ColorSpaceType GetColorSpaceType(IndirectObject host, mq.Atom atom)
        {
            // The atom is resolved before its kind is tested, so the type checks see the resolved
            // atom rather than the one stored in the element.
            atom = host.Resolve(atom);
            if (atom is mq.ArrayAtom) { return GetColorSpaceType(host, (mq.ArrayAtom)atom); }
            if (atom is mq.NameAtom) { return GetColorSpaceType(host, (mq.NameAtom)atom); }
            return ColorSpaceType.None;
        }
        internal static ColorSpaceType GetColorSpaceType(IndirectObject host,
            mq.ArrayAtom array)
        {
            // An empty array passes null to GetName and returns None; otherwise the first item is
            // resolved and its name is matched, so an array starting with Indexed yields Indexed
            // whatever follows it.
            switch (mq.Atom.GetName(array.Count > 0 ? host.Resolve(array[0]) : null))
            {
            case "DeviceGray":
                return ColorSpaceType.DeviceGray;
            case "DeviceRGB":
                return ColorSpaceType.DeviceRGB;
            case "DeviceCMYK":
                return ColorSpaceType.DeviceCMYK;
            case "CalGray":
                return ColorSpaceType.CalGray;
            case "CalRGB":
                return ColorSpaceType.CalRGB;
            case "ICCBased":
                return ColorSpaceType.ICCBased;
            case "Lab":
                return ColorSpaceType.Lab;
            case "Indexed":
                return ColorSpaceType.Indexed;
            case "Pattern":
                return ColorSpaceType.Pattern;
            case "Separation":
                return ColorSpaceType.Separation;
            case "DeviceN":
                return ColorSpaceType.DeviceN;
            }
            return ColorSpaceType.None;
        }
        internal static ColorSpaceType GetColorSpaceType(IndirectObject host,
            mq.NameAtom atom)
        {
            // Only the four families that can stand alone as a name are matched here; a bare name
            // such as CalRGB or ICCBased returns None, because those color spaces need array
            // parameters.
            switch (mq.Atom.GetName(atom))
            {
            case "DeviceGray":
                return ColorSpaceType.DeviceGray;
            case "DeviceRGB":
                return ColorSpaceType.DeviceRGB;
            case "DeviceCMYK":
                return ColorSpaceType.DeviceCMYK;
            case "Pattern":
                return ColorSpaceType.Pattern;
            }
            return ColorSpaceType.None;
        }
		#endregion
	}
}
