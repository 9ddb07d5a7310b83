using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF generic Text Stream element.
	/// </summary>
	public class TextStreamElement : StreamElement
	{
		public TextStreamElement() : base()
		{
			Indirect = true;
		}	
		
		public TextStreamElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public TextStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public TextStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Every entry is reported with the version that the base stream assigns to it.
			return base.GetEntryVersion(entry);
		}
	}
}
