/*
 * Wraps a dictionary with a type name, a style name, an optional window child and four nullable
 * flags. The window child is cached until ClearCache. The other properties go straight to the
 * dictionary. GetEntryVersion groups keys by length before comparing strings. Validate checks the
 * type and style names and recurses into the window; it reads the four flags but does not judge
 * them.
 */
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{

	public class RichMediaPresentationElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaWindowElement mEntryWindow;

		public RichMediaPresentationElement()
		{
		}

		public RichMediaPresentationElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
			return;
		}

		public RichMediaPresentationElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
			return;
		}

		public RichMediaPresentationElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && ((Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom) != false);
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<WebAlvetor.ABCpdf11.Elements.RichMediaPresentationElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
			{
				return version;
			}
			// For example, a 5-character entry is compared only with the key EntryStyle reads, and
			// gets PDF17Extension3 only if equal. A null entry takes length 0 and falls to
			// default. Each case's key must have that case's length, or it can never match.
			switch (entry == null ? 0 : entry.Length)
			{
				case 4:
					// On a mismatch the case breaks with version still zero, the same outcome as
					// the other cases.
					if (!(entry == StringTable.Get(1512978064)))
					{
						break;
					}
					version = PDFVersion.PDF17Extension3;
					break;
				case 5:
					if (entry == StringTable.Get(1512998443))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				case 6:
					if (entry == StringTable.Get(1512998439))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				case 11:
					if (entry == StringTable.Get(1512998448))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				case 14:
					if (entry == StringTable.Get(1513020873))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				case 7:
					if (entry == StringTable.Get(1513020882))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				case 16:
					if (entry == StringTable.Get(1513020844))
					{
						version = PDFVersion.PDF17Extension3;
					}
					break;
				default:
					break;
			}
			return version;
		}

		public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
		{
			RichMediaWindowElement entryWindow;

			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				if ((entryType != StringTable.Get(1513009726)) && (entryType != null))
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(StringTable.Get(1512998443));
				string entryStyle = EntryStyle;
				// An absent style passes. A present name must match one of the two allowed values.
				if ((entryStyle != StringTable.Get(1512998892)) && (entryStyle != StringTable.Get(1512998911)) && (entryStyle != null))
				{
					validation.ReportIncorrectEntryValue(entryStyle);
				}
				validation.Start(StringTable.Get(1512998439));
				entryWindow = EntryWindow;
				if ((entryWindow != null))
				{
					entryWindow.Validate(validation);
				}
				validation.Start(StringTable.Get(1512998448));
				// The four flag values are fetched but not compared. Any exception from these
				// reads is reported by the catch below.
				bool? entryTransparent = EntryTransparent;
				validation.Start(StringTable.Get(1513020873));
				bool? entryNavigationPane = EntryNavigationPane;
				validation.Start(StringTable.Get(1513020882));
				bool? entryToolbar = EntryToolbar;
				validation.Start(StringTable.Get(1513020844));
				bool? entryPassContextClick = EntryPassContextClick;
				return;
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
				return;
			}
			finally
			{
				// Runs after a false Start, an exception or a normal return alike, so Finish is
				// called on every path through this method.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(StringTable.Get(1512978064));
			}
			set
			{
				SetName(StringTable.Get(1512978064), value);
			}
		}

		public string EntryStyle
		{
			get
			{
				return GetName(StringTable.Get(1512998443));
			}
			set
			{
				SetName(StringTable.Get(1512998443), value);
			}
		}

		public RichMediaWindowElement EntryWindow
		{
			get
			{
				if ((mEntryWindow == null))
				{
					// A missing window leaves the cache null, so each read looks the key up again.
					mEntryWindow = GetElement<RichMediaWindowElement>(StringTable.Get(1512998439), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null);
				}
				return mEntryWindow;
			}
			set
			{
				mEntryWindow = SetElement<RichMediaWindowElement>(StringTable.Get(1512998439), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null, value);
			}
		}

		public bool? EntryTransparent
		{
			get
			{
				// GetBool returns a nullable value. None of the four flag properties keeps a
				// cache.
				return GetBool(StringTable.Get(1512998448));
			}
			set
			{
				SetBool(StringTable.Get(1512998448), value);
			}
		}

		public bool? EntryNavigationPane
		{
			get
			{
				return GetBool(StringTable.Get(1513020873));
			}
			set
			{
				SetBool(StringTable.Get(1513020873), value);
			}
		}

		public bool? EntryToolbar
		{
			get
			{
				return GetBool(StringTable.Get(1513020882));
			}
			set
			{
				SetBool(StringTable.Get(1513020882), value);
			}
		}

		public bool? EntryPassContextClick
		{
			get
			{
				return GetBool(StringTable.Get(1513020844));
			}
			set
			{
				SetBool(StringTable.Get(1513020844), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Only the window child is cached, so it alone needs resetting.
			mEntryWindow = null;
		}
	}
}
