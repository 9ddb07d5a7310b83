namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a color space as described in section 4.5 "Color Spaces" of the PDF 1.7 Reference.</summary>
    public class ColorSpaceElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ColorSpaceElement()
        {
        }

        /// <summary>
        /// Constructor. Creates an ColorSpaceElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public ColorSpaceElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an ColorSpaceElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public ColorSpaceElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an ColorSpaceElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public ColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }
        
        /// <summary>Create a new element. Called by implementing class's constructor.</summary>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        protected override void Create(Objects.IndirectObject host)
        {
            // A new empty array has no first name, so ColorSpace reports None until one is added.
            Assign(new Atoms.ArrayAtom(), host);
        }

        /// <summary>Assign a ColorSpaceElement to the implementing object. Called by implementing class's constructor.</summary>
        /// <param name="atom">The pdf atom (could be a pdf array (ArrayAtom) or a name (NameAtom))</param>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Both the array form and the bare name form are accepted.
            return base.Assign(atom, host) && (Atom is Atoms.ArrayAtom || Atom is Atoms.NameAtom);
        }

        /// <summary>Method to identify the specific color space.</summary>
        public Objects.ColorSpaceType ColorSpace
        {
            get
            {
                return GetColorSpaceType(Host, Atom);
            }
        }

        internal static Objects.ColorSpaceType GetColorSpaceType(Objects.IndirectObject host, Atoms.Atom atom)
        {
            // References are resolved first, so an indirect color space is classified by its
            // target.
            atom = host.Resolve(atom);
            if (atom is Atoms.ArrayAtom)
                return GetColorSpaceType(host, (Atoms.ArrayAtom)atom);
            if (atom is Atoms.NameAtom)
                return GetColorSpaceType(host, (Atoms.NameAtom)atom);
            return Objects.ColorSpaceType.None;
        }

        internal static Objects.ColorSpaceType GetColorSpaceType(Objects.IndirectObject host, Atoms.ArrayAtom array)
        {
            // An empty array yields no name, so the result is None.
            string s0 = Atoms.Atom.GetName((array.Count>0) ? host.Resolve(array[0]) : null);
            if (!string.IsNullOrEmpty(s0))
            {
                if (s0 == am.bkj(1512979277)) return Objects.ColorSpaceType.DeviceGray;
                if (s0 == am.bkj(1512979282)) return Objects.ColorSpaceType.DeviceRGB;
                if (s0 == am.bkj(1512979234)) return Objects.ColorSpaceType.DeviceCMYK;
                if (s0 == am.bkj(1512979410)) return Objects.ColorSpaceType.CalGray;
                if (s0 == am.bkj(1512979354)) return Objects.ColorSpaceType.CalRGB;
                if (s0 == am.bkj(1512979351)) return Objects.ColorSpaceType.ICCBased;
                if (s0 == am.bkj(1512979302)) return Objects.ColorSpaceType.Lab;
                if (s0 == am.bkj(1512979372)) return Objects.ColorSpaceType.Indexed;
                if (s0 == am.bkj(1512979390)) return Objects.ColorSpaceType.Pattern;
                if (s0 == am.bkj(1512979324)) return Objects.ColorSpaceType.Separation;
                if (s0 == am.bkj(1512979336)) return Objects.ColorSpaceType.DeviceN;
            }
            return Objects.ColorSpaceType.None;
        }

        /// <summary>
        /// The bare name form is recognised only for these four names. Any other name returns None.
        /// </summary>
        internal static Objects.ColorSpaceType GetColorSpaceType(Objects.IndirectObject host, Atoms.NameAtom atom)
        {
            string s1 = Atoms.Atom.GetName(atom);
            if (!string.IsNullOrEmpty(s1))
            {
                if (s1 == am.bkj(1512979277)) return Objects.ColorSpaceType.DeviceGray;
                if (s1 == am.bkj(1512979282)) return Objects.ColorSpaceType.DeviceRGB;
                if (s1 == am.bkj(1512979234)) return Objects.ColorSpaceType.DeviceCMYK;
                if (s1 == am.bkj(1512979390)) return Objects.ColorSpaceType.Pattern;
            }
            return Objects.ColorSpaceType.None;
        }
    }
}
