using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using XSettings = WebAlvetor.ABCpdf14.Objects.XSettings;

namespace WebAlvetor.ABCpdf8.Atoms
{
	/// <summary>
	/// An atom representing a name.
	/// </summary>
	/// <example>Opening a PDF from disk, finding a string and changing to a name:
	/// <code language="C#">  // create a Doc object from a file
	///  WebAlvetor.ABCpdf8.Doc theDoc = new WebAlvetor.ABCpdf8.Doc();
	///  theDoc.Read( @"C:\test.pdf" );
	///
	///  // set Doc Atom to first PDF page Atom
	///  theDoc.Atom = theDoc.ObjectSoup[theDoc.Page];
	///
	///  // get the first child Dict Atom (assume is resources dictionary)
	///  WebAlvetor.ABCpdf8.Atoms.DictAtom theDict = (WebAlvetor.ABCpdf8.Atoms.DictAtom)theDoc.Atom.SubAtom( 0 );
	///
	///  // find and remove the ProcSet name
	///  WebAlvetor.ABCpdf8.Atoms.ArrayAtom theArr = (WebAlvetor.ABCpdf8.Atoms.ArrayAtom)theDict["ProcSet"];
	///  if ( theArr != null )
	///  {
	///      foreach( WebAlvetor.ABCpdf8.Atoms.Atom theAtom in theArr )
	///      {
	///          // make sure is a name
	///          if ( theAtom is WebAlvetor.ABCpdf8.Atoms.NameAtom )
	///          {
	///              // is the PDF ASCII specification?
	///              if ( ( (WebAlvetor.ABCpdf8.Atoms.NameAtom)theAtom ).Text == "PDF" )
	///              {
	///                  // remove from array
	///                  theArr.Remove( theAtom );
	///                  break;
	///              }
	///          }
	///      }
	///  }
	///
	///  // ensure the Font attribute has a value
	///  if ( theDict["Font"] != null )
	///      theDict["Font"] = new WebAlvetor.ABCpdf8.Atoms.NameAtom( "Helvetica" );
	///
	///  // add an Alpha attribute (assumes not already there)
	///  theDict["Alpha"] = new WebAlvetor.ABCpdf8.Atoms.NameAtom( "User" );
	///
	///  // save to a new location
	///  theDoc.Save( @"C:\test2.pdf" );
	/// </code>
	/// $example_operation_footer</example>
	[Category("Component"),
	 Description("An atom representing a name.")]
	[SuppressMessage("", "CA1724")]
	public sealed class NameAtom : Atom
	{
		internal NameAtom(NAtom inAtom) : base(inAtom)
		{
		}

		/// <summary>
		/// Create a name atom.
		/// </summary>
		[Category("Settings"),
		 Description("Create a name atom.")]
		public NameAtom() => mAtom = NAtom.NewFromType(AtomType.Name);

		/// <summary>
		/// Create a name atom from a string.
		/// </summary>
		[Category("Settings"),
		 Description("Create a name atom from a string.")]
		public NameAtom(string value)
		{
			mAtom = NAtom.NewFromType(AtomType.Name);
			// An empty Text is still a valid name atom, set the same way as any other value.
			mAtom.set_PropString(AtomMethod.Name, 0, value);
			// Stops this object being finalized before the native string set completes.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The text of the name.
		/// </summary>
		[Category("Settings"),
		 Description("The text of the name.")]
		public string Text
		{
			// Reads the stored name through native code on every access; nothing is cached here.
			get => XUtils.KeepAlive<string>(this, mAtom.get_PropString(AtomMethod.Name, 0));
			set
			{
				mAtom.set_PropString(AtomMethod.Name, 0, value);
				GC.KeepAlive(this);
			}
		}
	}
}
