namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
	/// <summary>
	/// This element doesn't render anything, but it's a container for objects 
	/// that will be used later in the document. 
	/// </summary>
	sealed class Defs : Container
	{
		AttributesLevel mLevel;

		/// <summary>
		/// Hidden so the element itself never renders; its children are still parsed so later
		/// references can find them.
		/// </summary>
		public Defs(SVGElement parent)
			: base(parent, new ReparsedStyles())
		{
			mVisible = false;
			Read();
		}

		public override void Read()
		{
			mLevel = mDoc.Attributes.ReadLevel(mReader);

			// The attribute level is held open while children are parsed so they inherit the
			// attributes declared on this element.
			mDoc.ParseContent("defs", this, mElements);

			mDoc.Attributes.ReleaseLevel();

		}

		protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
		{
			if (mLevel != null)
				inherited.AddLevel(mLevel);

			base.ReparseStyleInternal(inherited, oldStyles);

			if (mLevel != null) inherited.ReleaseLevel();
		}

		sealed public override void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
		{
		}
	}
}
