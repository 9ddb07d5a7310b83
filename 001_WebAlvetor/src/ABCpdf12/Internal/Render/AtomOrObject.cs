using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
namespace WebAlvetor.ABCpdf12.Internal.Render
{
	/// <summary>
	/// Either an atom or an object.  Used to track both
	/// resources and their ids and paths or to wrap objects
	/// that don't have overridden resources so can be
	/// resolved as they come up.
	/// </summary>
	internal sealed class AtomOrObject
	{
		private Atom atom;
		private int atomId;
		private string atomPath;
		private IndirectObject obj;

		private string fullName;
		private byte[] fullNameBytes;

		/// <summary>
		/// Resource initialization.
		/// </summary>
		public AtomOrObject( Atom atom, int atomId, string atomPath )
		{
			this.atom = atom;
			this.atomId = atomId;
			this.atomPath = atomPath;
		}

		/// <summary>
		/// Object initialization.
		/// </summary>
		public AtomOrObject( IndirectObject obj )
		{
			this.obj = obj;
			// Object-backed instances take the id from the object and leave the path null.
			this.atomId = obj.ID;
		}

		/// <summary>
		/// Gets the atom.
		/// </summary>
		public Atom Atom
		{
			get { return this.atom; }
		}

		/// <summary>
		/// Gets the atom id.
		/// </summary>
		public int AtomObjectId
		{
			get { return this.atomId; }
		}

		/// <summary>
		/// Gets the atom path.
		/// </summary>
		public string AtomObjectPath
		{
			get { return this.atomPath; }
		}

		/// <summary>
		/// Gets the indirect object.
		/// </summary>
		public IndirectObject Object
		{
			get { return this.obj; }
		}

		/// <summary>
		/// Determines whether this instance represents a null atom.
		/// </summary>
		public bool IsNull
		{
			get
			{
				// Resource-backed instances test the atom type; object-backed ones test the
				// object's atom.
				return ( this.atom == null ) ? PdfValidator.IsNull( this.obj.Atom ) : ( this.atom is NullAtom );
			}
		}

		/// <summary>
		/// get the full name of this member
		/// containing  the object id followed by
		/// the path if present
		/// </summary>
		/// <value>The full name.</value>
		public string FullName
		{
			get
			{
				// Both names are computed once and cached; the fields never change afterwards, so
				// the cache never goes stale.
				if ( fullName == null )
				{
					// The separator depends on whether a path is present.
					if ( this.atomPath == null )
						this.fullName = this.atomId.ToString() + FESR.AXM;
					else
						this.fullName = this.atomId.ToString() + FESR.AXO + this.atomPath;
				}
				return fullName;
			}
		}

		/// <summary>
		/// Gets the full name as bytes.
		/// </summary>
		public byte[] FullNameBytes
		{
			get
			{
				if ( fullNameBytes == null )
				{
					string fullName = FullName;
					this.fullNameBytes = new byte[fullName.Length];
					for ( int i = 0; i < fullName.Length; i++ )
						this.fullNameBytes[i] = (byte)fullName[i];
				}
				return fullNameBytes;
			}
		}
	}
}
