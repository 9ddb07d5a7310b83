using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region DeviceNProcessElement
	/// <summary>
	/// A DeviceN Process Dictionary provides information about the components in the colour space.
	/// </summary>
	/// <subdoc>
	/// A DeviceN Process Dictionary specifies the underlying colour space to be used when using
	/// a <i>DeviceN</i> colour space and optionally provides information about the components in
	/// that space.
	///
	/// <para>Internal spot colours can be placed in a PDF file using <i>DeviceN</i> colour
	/// spaces. The <i>DeviceN</i> colour space has been specifically designed to be flexible.
	/// Unless all of the components correspond to well-known colourants, the file should provide
	/// a DeviceN Process Dictionary (within the colour space array) that specifies the components
	/// and the colour space of the alternate representation of the colour.</para>
	///
	/// <para>The DeviceN Process Dictionary is intended to support post-scanning editing of
	/// images that contain <i>DeviceN</i> colours and transforming the ink colours to be
	/// separated. To accomplish this, users generally need to know the specific CMYK alternate
	/// for each colourant. For example, to make changes to an image containing a DeviceN space
	/// consisting of cyan, orange, and yellow colourants, it is important to know the specific
	/// CMYK value of the orange ink that the reader has installed. This can vary from job to
	/// job or from reader to reader.</para>
	///
	/// <para>Some applications generate images (for example, in the <i>DeviceCMYK</i> colour
	/// space) that combine colours specified in <i>DeviceN</i> colour spaces with colours in
	/// normal process colour spaces. Other applications wish to produce colour aware workflows
	/// that preserve the <i>DeviceN</i> in a variety of colour spaces.</para>
	///
	/// <para>Currently the only standardized colour space that describes a subtractive colour
	/// model is <i>DeviceCMYK</i>; but there are other colour spaces, such as the <i>DeviceN</i>
	/// hi-fidelity colour spaces, that can express subtractive colours. In order to support user
	/// editing and exploit the potential of emerging colour-aware workflows, it is necessary to
	/// specify the subtractive colour space that underlies the colours encoded in a PDF file
	/// that uses a hi-fidelity colour space such as <i>DeviceN</i>.</para>
	///
	/// <para>The Process dictionary has the following entries:</para>
	///
	/// <para><b>Entry</b>	<b>Type</b>	<b>Required</b>	<b>Version</b>	<b>Meaning</b></para>
	///
	/// <para>ColorSpace	Name or Array	Required	1.6	Base colour space.</para>
	///
	/// <para>Components	Array	Required	1.6	Names of the colour components.</para>
	/// </subdoc>
	public class DeviceNProcessElement : Element
	{
		#region Factories
		static private class Factories
		{
			static public Factory Default;
		}
		#endregion

		/// <summary>
		/// These are filled lazily by the entry getters and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ColorSpaceElement mEntryColorSpace = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryComponents = null;

		/// <summary> Creates a new DeviceNProcessElement. </summary>
		public DeviceNProcessElement() : base() {}
		/// <summary> Creates a new DeviceNProcessElement which reflects <b>atom</b>. </summary>
		public DeviceNProcessElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		/// <summary> Creates a new DeviceNProcessElement which reflects <b>obj</b>. </summary>
		public DeviceNProcessElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		/// <summary> Creates a new DeviceNProcessElement which mimics <b>relation</b>. </summary>
		public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }

		/// <summary>
		/// Only dictionary atoms are accepted. The atom and object constructors throw
		/// ArgumentException when this returns false.
		/// </summary>
		override public bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, Objects.IndirectObject host) { return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom; }

		/// <summary>
		/// The clone keeps the same direct or indirect form as the source.
		/// </summary>
		override public object Clone() { return Element.Clone(this, Indirect); }

		// GetRequiredEntries should return a list of all of this elements required entries, to be used when validating this element.
		internal override void GetRequiredEntries(List<string> entries)
		{
 			// Inherited required entries are listed first, then this element's two entries.
 			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512977562), am.bkj(1513011398) });
		}

		// GetEntryVersion should always be overriden to return the version of the PDF standard which this entry corresponds to.
		override public PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion vers = base.GetEntryVersion(entry);
			// A non-zero result means the base class recognises the entry, so its version takes
			// precedence over the entries declared here.
			if (vers != 0) { return vers; }
			if (entry == am.bkj(1512977562)) { return PDFVersion.PDF10; }
			if (entry == am.bkj(1513011398)) { return PDFVersion.PDF10; }
			// Unrecognised entries fall through with the base result.
			return vers;
		}

		override public void Validate(Validation validation)
		{
			try
			{
				// Finish still runs through the finally block even when Start declines, so every
				// Start on this element is paired with a Finish.
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512977562));
				ColorSpaceElement val0 = EntryColorSpace;
				// A missing entry is reported, but validation continues to the next entry.
				if (val0 == null) { validation.ReportMissingRequiredEntry(); }
				// The nested colour space is validated in its own right, sharing the same
				// validation session.
				if (val0 != null) { val0.Validate(validation); }
				validation.Start(am.bkj(1513011398));
				IList<string> val1 = EntryComponents;
				if (val1 == null) { validation.ReportMissingRequiredEntry(); }
				// Each component is read only so that any conversion problem is reported under
				// this element's validation context. The finally block detaches that context even
				// when a read throws.
				if (val1 != null) { int ct = val1.Count; try { mEntryComponents.ValidationContext = ValidationContext; for (int ix = 0; ix < ct; ix++) { _ = val1[ix]; } } finally { mEntryComponents.ValidationContext = null; } }
			}
			catch (Exception e)
			{
				// Failures while validating are recorded against this element rather than
				// propagated, so one bad entry does not abort validation of the wider document.
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared on every exit path, so later reads outside validation
				// report nothing against this pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary> The value of this required entry specifies the base colour space. </summary> 
		public ColorSpaceElement EntryColorSpace { get { if (mEntryColorSpace == null) { mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory); } return mEntryColorSpace; } set { mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value); } }

		/// <summary> This required array contains the names of the colour components. </summary> 
		public IList<string> EntryComponents { get { if (mEntryComponents == null) { mEntryComponents = GetAtomicArrayElement<string>(am.bkj(1513011398), false, AtomicTypes.Names); } return mEntryComponents; } set { mEntryComponents = SetAtomicArrayElement<string>(am.bkj(1513011398), AtomicTypes.Names, mEntryComponents, value); } }

		/// <summary>
		/// The cached entry wrappers are dropped so that the next getter call rebuilds them from
		/// the current underlying atom rather than returning stale values.
		/// </summary>
		override public void ClearCache() { base.ClearCache(); mEntryColorSpace = null; mEntryComponents = null; }
	}
	#endregion
}
