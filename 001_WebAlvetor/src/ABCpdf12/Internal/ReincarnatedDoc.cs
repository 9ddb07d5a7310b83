/*
 * Wraps an existing NDoc as a Doc: it is built with a default handle, then Reincarnate swaps in
 * the real one. Dispose resets that handle to its default before base disposal runs.
 */
using WebAlvetor.FlashEngine;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;
namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class ReincarnatedDoc : Doc
	{
		public ReincarnatedDoc() : base( default( NDoc ) )
		{
		}

		public static ReincarnatedDoc Create( NDoc doc )
		{
			ReincarnatedDoc created = new ReincarnatedDoc();
			created.Reincarnate( doc );
			return created;
		}

		public void Reincarnate( NDoc doc )
		{
			this.mDoc = doc;
			// Initialize runs only after mDoc is assigned, so it works on the handle that was
			// passed in.
			this.Initialize();
		}

		protected override void Dispose( bool disposing )
		{
			this.mDoc = default( NDoc );
			base.Dispose( disposing );
		}
	}
}
