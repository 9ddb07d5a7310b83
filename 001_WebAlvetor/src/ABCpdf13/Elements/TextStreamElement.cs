using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// A stream wrapper that adds no entries of its own, only a version rule and the indirect
    /// default.
    /// </summary>
    public class TextStreamElement : StreamElement
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the TextStreamElement class.
        /// </summary>
        public TextStreamElement()
        {
            // Streams in PDF are indirect objects, so indirect is the default here.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of the TextStreamElement class from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that defines the TextStreamElement.</param>
        /// <param name="host">The host for the atom.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a TextStreamElement.</exception>
        public TextStreamElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // The constructor throws when Assign rejects the pair.
            if (!Assign(atom, host))
                throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new TextStreamElement in an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to contain the new TextStreamElement.</param>
        public TextStreamElement(Objects.IndirectObject obj)
            : this()
        {
            // The constructor throws when Assign rejects the object.
            if (!Assign(obj))
                throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the TextStreamElement class with the specified options
        /// </summary>
        /// <param name="relation">The element the new element will share a host with.</param>
        /// <param name="options">Control whether the new element is direct or indirect.</param>
        public TextStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default leaves the element indirect.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        #endregion

        // Return required PDF version for any available entry.
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Every entry is reported with the version that the base stream assigns to it.
            return base.GetEntryVersion(entry);
        }
    }
}
