#region Using
using System;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
#endregion 

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// DeviceColorSpaceElement is a singleton class that represents the device color spaces elements defined in the PDF specification.
    /// These elements are: DeviceRGB(Black), DeviceCMYK(Black), DeviceGray(Black), Pattern(Black), and Indexed(Black).
	/// </summary>
	public class DeviceColorSpaceElement : ColorSpaceElement
    {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the DeviceColorSpaceElement class.
		/// </summary>
		public DeviceColorSpaceElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DeviceColorSpaceElement class from an exising &lt;see cref="Atom"/&gt;.
		/// </summary>
		/// <param name="atom">The atom containg the values for the array.</param>
		/// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>	
		public DeviceColorSpaceElement(Atom atom, IndirectObject host) : this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

		/// <summary>
		/// Initializes a new instance of the DeviceColorSpaceElement class from an exising &lt;see cref="IndirectObject"/&gt;.
		/// </summary>
		/// <param name="obj">The indirect object containing the array.</param>
		public DeviceColorSpaceElement(IndirectObject obj) : this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am._("ParameterTypeMismatch"));
			}
		}

        /// <summary>
        /// Creates a new instance of the DeviceColorSpaceElement class. The new element is attached to the same
        /// document as the relation element specified.
        /// </summary>
        /// <param name="relation">The matching element.</param>
        /// <param name="options">The <see cref="CreationOptions" /> the element is to be created with.</param>
		public DeviceColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default leaves the Indirect setting from the base constructor
            // unchanged.
            if(options == CreationOptions.Indirect)
            {
                Indirect = true;
            }

            if(options == CreationOptions.Direct)
            {
                Indirect = false;
            }

            // The element is attached to the relation's host, so it belongs to the same document.
            Create(relation.Host);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Associates an &lt;see cref="Atom"/&gt; and an &lt;see cref="IndirectObject"/&gt; with this element.
        /// </summary>
        /// <param name="atom">The atom containing the values for the array.</param>
        /// <param name="host">The &lt;see cref="IndirectObject"/&gt; that the element is to be associated with.</param>
        /// <remarks>
        /// Increases the reference count for the atom. When the host object is disposed it calls Dispose on all its 
        /// atoms, consequently you should not try and cache atoms used by the IndirectObject inside elements, instead
        /// you should get them through the Object property.
        /// </remarks>
        /// <returns>true if the assignment was successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Device colour spaces appear either as a bare name or as an array, so both atom kinds
			// are accepted; anything else makes the constructors throw.
			return base.Assign (atom, host) && (Atom is ArrayAtom || Atom is NameAtom);
		}
        #endregion
    }
}
