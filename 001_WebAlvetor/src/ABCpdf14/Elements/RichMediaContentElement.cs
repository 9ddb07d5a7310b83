/*
 * Wraps a rich-media content dictionary: a name tree of file specifications under Assets, plus
 * arrays of configurations and views. Each child is fetched on first use and cached in a protected
 * field until ClearCache. Validate checks Type, then Assets, Configurations and Views in that
 * order. For each array it lends this element's validation context to the array only while the
 * array's items are validated, and each configuration in turn validates its own instances.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
namespace WebAlvetor.ABCpdf14.Elements {
/// <remarks/>
public  class RichMediaContentElement : Element {

	/// <summary>
	/// Cache for the Assets tree; its ElementFactory is cleared once, when the getter first fetches
	/// it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    NameTreeNodeElement<FileSpecificationElement> mEntryAssets;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    ArrayElement<RichMediaConfigElement>  mEntryConfigurations;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected    ArrayElement<D3DViewElement>  mEntryViews;

    /// <remarks/>
    public RichMediaContentElement() {
    }

    /// <remarks/>
	public RichMediaContentElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <remarks/>
	public RichMediaContentElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <remarks/>
	public RichMediaContentElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default matches neither test, so Indirect keeps the base Element's starting value,
		// unlike configurations, which start out indirect.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
    }

	/// <remarks/>
	public override bool Assign(Atom atom, IndirectObject host) {
		if (!base.Assign(atom, host)) return false;
		return Atom is DictAtom;
	}

	/// <remarks/>
	public override object Clone() {
		return Element.Clone<RichMediaContentElement>(this, Indirect);
	}

	/// <remarks/>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion v = base.GetEntryVersion(entry);
		if (v != PDFVersion.None) return v;
		if (entry == am.bkj(1512978064)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513020666)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513020663)) return PDFVersion.PDF17Extension3;
		if (entry == am.bkj(1513020632)) return PDFVersion.PDF17Extension3;
		return PDFVersion.None;
	}

	/// <remarks/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;

			validation.Start(am.bkj(1512978064)); //Type
			string Type = EntryType;
			// The expected Type value uses the same key that RichMediaAnnotationElement reads as
			// its RichMediaContent entry; an absent Type is accepted.
			if (Type != am.bkj(1513009905) && Type != null) validation.ReportIncorrectEntryValue(Type);

			validation.Start(am.bkj(1513020666)); //Assets
			NameTreeNodeElement<FileSpecificationElement> Assets = EntryAssets;
			// Assets is optional; a tree that is present validates itself with the same Validation
			// object.
			if (Assets != null) Assets.Validate(validation);

			validation.Start(am.bkj(1513020663)); //Configurations
			ArrayElement<RichMediaConfigElement> Configurations = EntryConfigurations;
			if (Configurations != null) {
				// The count is taken once, so with two configurations the loop validates indices 0
				// and 1 and skips any null slot.
				int count = Configurations.Count;
				try {
					mEntryConfigurations.ValidationContext = ValidationContext;
					for (int n = 0; n < count; n++) {
						RichMediaConfigElement cur = Configurations[n];
						if (cur != null) cur.Validate(validation);
					}
				} finally {
					// Runs even if the loop throws, so the array never keeps a stale context; the
					// exception then reaches the outer catch.
					mEntryConfigurations.ValidationContext = null;
				}
			}

			validation.Start(am.bkj(1513020632)); //Views
			ArrayElement<D3DViewElement> Views = EntryViews;
			if (Views != null) {
				int count = Views.Count;
				try {
					// Same pattern as Configurations, applied to the view array.
					mEntryViews.ValidationContext = ValidationContext;
					for (int n = 0; n < count; n++) {
						D3DViewElement cur = Views[n];
						if (cur != null) cur.Validate(validation);
					}
				} finally {
					mEntryViews.ValidationContext = null;
				}
			}
		} catch (Exception e) {
			validation.ReportException(this, e);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	//Properties
	public string EntryType {
		get {
			return GetName(am.bkj(1512978064));
		}
		set {
			SetName(am.bkj(1512978064), value);
		}
	}

	public NameTreeNodeElement<FileSpecificationElement> EntryAssets {
		get {
			// On the first successful fetch, the tree's ElementFactory is set to null before the
			// tree is cached; the setter path below does not touch ElementFactory.
			if (mEntryAssets == null) { mEntryAssets = GetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1513020666), false, null); if (mEntryAssets != null) mEntryAssets.ElementFactory = null; }
			return mEntryAssets;
		}
		set {
			mEntryAssets = SetElement<NameTreeNodeElement<FileSpecificationElement>>(am.bkj(1513020666), false, null, value);
		}
	}

	public ArrayElement<RichMediaConfigElement> EntryConfigurations {
		get {
			// Caches the array once it is found; an absent entry is looked up again on each get.
			if (mEntryConfigurations == null) mEntryConfigurations = (ArrayElement<RichMediaConfigElement>)GetArrayElement<RichMediaConfigElement>(am.bkj(1513020663), true, false, false, null);
			return mEntryConfigurations;
		}
		set {
			mEntryConfigurations = (ArrayElement<RichMediaConfigElement>)SetArrayElement<RichMediaConfigElement>(am.bkj(1513020663), true, false, false, null, value);
		}
	}

	public ArrayElement<D3DViewElement> EntryViews {
		get {
			if (mEntryViews == null) mEntryViews = (ArrayElement<D3DViewElement>)GetArrayElement<D3DViewElement>(am.bkj(1513020632), true, false, false, null);
			return mEntryViews;
		}
		set {
			mEntryViews = (ArrayElement<D3DViewElement>)SetArrayElement<D3DViewElement>(am.bkj(1513020632), true, false, false, null, value);
		}
	}

	/// <remarks/>
	public override void ClearCache() {
		base.ClearCache();
		mEntryAssets = null;
		mEntryConfigurations = null;
		// Clearing all three caches makes every getter reread its entry next time.
		mEntryViews = null;
	}
} //ae
} //ns
