/*
 * Wraps an image XObject dictionary. Typed Entry properties read and write its keys through the
 * base element's Get and Set helpers. The element-valued entries keep their wrapper in a protected
 * field until ClearCache resets it. GetRequiredEntries and GetEntryVersion describe the keys, and
 * Validate walks them in a fixed order, reading each through its property so the caches fill as a
 * side effect. Validate sets ValidationContext for the whole walk and clears it in finally, while
 * the nested array wrappers receive that context only while their items are read. BitsPerComponent
 * is checked last because its rules depend on ImageMask and on the stream's compression.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class ImageXObjectElement : XObjectElement
	{
		/// <summary>
		/// Every other constructor chains here, so each instance starts with Indirect set to true
		/// before Assign or Create runs.
		/// </summary>
		public ImageXObjectElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Wraps an existing atom owned by host; if Assign rejects the pair, the constructor throws
		/// ArgumentException instead of returning an unbound element.
		/// </summary>
		public ImageXObjectElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Same as the atom constructor, but binds a whole indirect object and throws
		/// ArgumentException when Assign returns false.
		/// </summary>
		public ImageXObjectElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates a new image object in the same host as relation, so relation must not be null.
		/// Default leaves Indirect at true from the chained constructor, and Direct switches it
		/// off. The flag is settled before Create runs, so the choice applies when the object is
		/// made.
		/// </summary>
		public ImageXObjectElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			//
			if (options == CreationOptions.Direct) Indirect = false;
			//
			Create(relation.Host);
		}

		public override object Clone()
		{
			// Passes the current Indirect flag so the copy keeps the same direct or indirect form.
			return Element.Clone<ImageXObjectElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base class's keys come first; the nine keys listed here are appended after them.
			base.GetRequiredEntries(entries);
			//
			entries.AddRange(new string[] { am.bkj(1512964490),
                                            am.bkj(1512975010),
                                            am.bkj(1512975038),
			                                am.bkj(1512977562),
                                            am.bkj(1512974987),
                                            am.bkj(1512975231),
											am.bkj(1513008720),
											am.bkj(1512998614),
                                            am.bkj(1512994313)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero version from the base class wins. Only when the base reports 0 is this
			// table consulted, and a key matching none of the branches still returns 0. For
			// example, the key commented as SMask yields PDF14.
			PDFVersion version = base.GetEntryVersion(entry);
			//
			if (version != 0)
			{
				return version;
			}
			//
			if (entry == am.bkj(1512964490) || // Subtype
				entry == am.bkj(1512975010) || // Width
				entry == am.bkj(1512975038) || // Height
				entry == am.bkj(1512977562) || // ColorSpace
				entry == am.bkj(1512974987) || // BitsPerComponent
				entry == am.bkj(1512975215) || // ImageMask
				entry == am.bkj(1513008691) || // Decode
				entry == am.bkj(1513008669))   // Interpolate
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513008678)) // Intent
			{
				version = PDFVersion.PDF11;
			}
			else if (entry == am.bkj(1512975231) || // Mask
				entry == am.bkj(1513008652) ||      // Alternates
				entry == am.bkj(1512994313) ||      // StructParent
				entry == am.bkj(1512997238))        // ID
			{
				version = PDFVersion.PDF13;
			}
			else if (entry == am.bkj(1512975174) || // SMask
				entry == am.bkj(1512975151) ||      // Matte
				entry == am.bkj(1512990833))        // Metadata
			{
				version = PDFVersion.PDF14;
			}
			else if (entry == am.bkj(1513008720) || // SMaskInData
				entry == am.bkj(1512994458))        // OC
			{
				version = PDFVersion.PDF15;
			}
			else if (entry == am.bkj(1513012436) || // PtData
				entry == am.bkj(1513008052))        // Measure
			{
				version = PDFVersion.PDF17Extension3;
			}
			else if (entry == am.bkj(1512998614)) // Name
			{
				// Deprecated keys combine the version that introduced them with PDF20Deprecated by
				// bitwise OR, so both flags are carried in one value.
				version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}
			else if (entry == am.bkj(1513007999)) // OPI
			{
				version = PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
			}
			//
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when Start declines this element.
				if (!validation.Start(this)) return;
				//
				base.Validate(validation);
				//
				ValidationContext = validation;
				//
				Element mask = null;
				// imageMask is kept in a local because the BitsPerComponent rules at the end of
				// this method depend on it.
				bool? imageMask = null;
				//
                validation.Start(am.bkj(1512964490)); // Subtype
				{
					string s = EntrySubtype;
					//
					if (s == null) validation.ReportMissingRequiredEntry();
					// A missing Subtype gets only the missing-entry report. The incorrect-value
					// report fires only for a present value that differs from the single accepted
					// name.
					if (s != am.bkj(1512994465) && s != null) validation.ReportIncorrectEntryValue(s);
				}
				//
                validation.Start(am.bkj(1512975010)); // Width
				{
					// Width and Height are checked only for presence; no range is enforced on
					// either.
					int? n = EntryWidth;
					//
					if (!n.HasValue) validation.ReportMissingRequiredEntry();
				}
				//
                validation.Start(am.bkj(1512975038)); // Height
				{
					int? n = EntryHeight;
					//
					if (!n.HasValue) validation.ReportMissingRequiredEntry();
				}
				//
                validation.Start(am.bkj(1512977562)); // ColorSpace
				{
					// ColorSpace is optional at this point and is validated recursively only when
					// present.
					ColorSpaceElement e = EntryColorSpace;
					//
					if (e != null) e.Validate(validation);
				}
				//
                validation.Start(am.bkj(1513008678)); // Intent
				{
					string s = EntryIntent;
					//
					if (s != am.bkj(1513008859) && s != am.bkj(1513008806) &&
						s != am.bkj(1512994644) && s != am.bkj(1513008781) && s != null)
					{
						validation.ReportIncorrectEntryValue(s);
					}
				}
				//
				validation.Start(am.bkj(1512975215)); // ImageMask
				{
					bool? b = imageMask = EntryImageMask;
				}
				//
				validation.Start(am.bkj(1512975231)); // Mask
				{
					Element e = mask = EntryMask;
					//
					if (e != null && e.GetType().IsGenericType && e.GetType().GetGenericTypeDefinition() == typeof(AtomicArrayElement<>))
					{
						IList<double> a = (IList<double>)e;
						//
						if (a != null)
						{
							for (int index = 0; index < a.Count; ++index)
							{
								double n = a[index];
							}
						}
					}
					if (e != null) e.Validate(validation);
				}
				//
				validation.Start(am.bkj(1513008691)); // Decode
				{
					IList<double> a = EntryDecode;
					//
					if (a != null)
					{
                        try
                        {
                            // a is the same object as mEntryDecode, because the getter returns
                            // that field, so the field is non-null here. It holds the context only
                            // while its items are read, and the finally resets it even if a read
                            // throws.
                            this.mEntryDecode.ValidationContext = ValidationContext;
                            for (int index = 0; index < a.Count; ++index)
                            {
                                double n = a[index];
                            }
                        }
                        finally
                        {
                            this.mEntryDecode.ValidationContext = null;
                        }
                    }
				}
				//
				validation.Start(am.bkj(1513008669)); // Interpolate
				{
					bool? b = EntryInterpolate;
				}
				//
				validation.Start(am.bkj(1513008652)); // Alternates
				{
					ArrayElement<AlternateImageElement> a = EntryAlternates;
					//
					if (a != null)
					{
                        try
                        {
                            // Each non-null alternate is validated in turn; null items are skipped
                            // without a report.
                            this.mEntryAlternates.ValidationContext = ValidationContext;
                            for (int index = 0; index < a.Count; ++index)
                            {
                                AlternateImageElement e = a[index];
                                if (e != null) e.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryAlternates.ValidationContext = null;
                        }
                    }
				}
				//
				validation.Start(am.bkj(1512975174)); // SMask
				{
					ImageXObjectElement e = EntrySMask;
					//
					if (e != null)
					{
						// SMask must be an indirect object. A wrapper with no Ref is reported, but
						// it is still validated afterwards.
						if (e.Ref == null) if (ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
						//
						e.Validate(validation);
					}
				}
				//
				validation.Start(am.bkj(1513008720)); // SMaskInData
				{
					// SMaskInData, Name, StructParent and ID are only read; no value check is
					// applied to them.
					int? n = EntrySMaskInData;
				}
				//
				validation.Start(am.bkj(1512998614)); // Name
				{
					string s = EntryName;
				}
				//
				validation.Start(am.bkj(1512994313)); // StructParent
				{
					int? n = EntryStructParent;
				}
				//
				validation.Start(am.bkj(1512997238)); // ID
				{
					string s = EntryID;
				}
				//
				validation.Start(am.bkj(1513007999)); // OPI
				{
					OpiVersionElement e = EntryOPI;
					//
					if (e != null) e.Validate(validation);
				}
				//
				validation.Start(am.bkj(1512990833)); // Metadata
				{
					MetadataStreamElement e = EntryMetadata;
					//
					if (e != null)
					{
						// Metadata is held to the same indirect-object rule as SMask: it is
						// reported when it has no Ref and is then validated anyway.
						if (e.Ref == null) if (ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
						//
						e.Validate(validation);
					}
				}
				//
				validation.Start(am.bkj(1512994458)); // OC
				{
					Element e = EntryOC;
					//
					if (e != null) if (e != null) e.Validate(validation);
				}
				//
				validation.Start(am.bkj(1513008052)); // Measure
				{
					MeasureElement e = EntryMeasure;
					if (e != null) e.Validate(validation);
				}
				//
				validation.Start(am.bkj(1513012436)); // PtData
				{
					PointDataElement e = EntryPtData;
					if (e != null) e.Validate(validation);
				}
				//
				validation.Start(am.bkj(1512975151)); // Matte
				{
					IList<double> a = EntryMatte;
					//
					if (a != null)
					{
                        try
                        {
                            this.mEntryMatte.ValidationContext = ValidationContext;
                            for (int index = 0; index < a.Count; ++index)
                            {
                                double n = a[index];
                            }
                        }
                        finally
                        {
                            this.mEntryMatte.ValidationContext = null;
                        }
                    }
				}
				//
				validation.Start(am.bkj(1512974987)); // BitsPerComponent
				{
					int? bits = EntryBitsPerComponent;
					// Compression is read from the stream object behind this element. Any
					// exception from that read is caught below and reported through
					// ReportException.
					CompressionType compression = (this.StreamElement.Object as StreamObject).Compression;
					//
					if (!bits.HasValue && imageMask != true && compression != CompressionType.Jpx) validation.ReportMissingRequiredEntry();
					//
					switch (compression)
					{
						// CCITT and JBIG2 data must use 1 bit per component whatever ImageMask
						// says.
						case CompressionType.Ccitt:
						case CompressionType.Jbig2:
							if (bits.GetValueOrDefault() != 1) validation.ReportIncorrectEntryValue(bits.GetValueOrDefault().ToString());
							break;
						default:
							// For other compressions, a present value other than 1 is flagged only
							// when ImageMask is true.
							if (imageMask != true || !bits.HasValue) break;
							//
							if (bits.GetValueOrDefault() != 1) validation.ReportIncorrectEntryValue(bits.GetValueOrDefault().ToString());
							break;
					}
					//
					if ((compression == CompressionType.RunLength || compression == CompressionType.Jpeg) && 
						bits.GetValueOrDefault() != 8) validation.ReportIncorrectEntryValue(bits.GetValueOrDefault().ToString());
				}
				//
			}
			catch (Exception exception)
			{
				// Any exception thrown while reading or validating entries is reported against
				// this element instead of propagating, and the finally block still runs.
				validation.ReportException(this, exception);
			}
			finally
			{
				// Clearing the context stops reports routed through ValidationContext, such as the
				// not-indirect checks, once this walk has ended.
				ValidationContext = null;
				//
				validation.Finish(this);
			}
		}

		/// <summary>
		/// These are lazy caches for element-valued entries. Each getter fills its field on first
		/// read, each setter stores what the Set helper returns, and ClearCache resets them all to
		/// null. A cache stays null while its key is absent, so the getter looks the key up again
		/// on every call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryMask = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDecode = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<AlternateImageElement> mEntryAlternates = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntrySMask = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OpiVersionElement mEntryOPI = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryOC = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PointDataElement mEntryPtData = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatte = null;

		#region Entries

		public string EntrySubtype
		{
			get
			{
				// Scalar entries such as this one are not cached; every get and set goes straight
				// to the dictionary by key.
				return GetName(am.bkj(1512964490));
			}
			set
			{
				SetName(am.bkj(1512964490), value);
			}
		}

		public int? EntryWidth
		{
			get
			{
				return GetNum(am.bkj(1512975010));
			}
			set
			{
				SetNum(am.bkj(1512975010), value);
			}
		}

		public int? EntryHeight
		{
			get
			{
				return GetNum(am.bkj(1512975038));
			}
			set
			{
				SetNum(am.bkj(1512975038), value);
			}
		}

		public ColorSpaceElement EntryColorSpace
		{
			get
			{
				// The wrapper is built once through ElementFactories.ColorSpaceFactory and reused
				// until ClearCache or the setter replaces it.
				if (mEntryColorSpace == null)
				{
					// ColorSpace
                    mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);
				}
				return mEntryColorSpace;
			}
			set
			{
				// ColorSpace
				mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		public int? EntryBitsPerComponent
		{
			get
			{
				return GetNum(am.bkj(1512974987));
			}
			set
			{
				SetNum(am.bkj(1512974987), value);
			}
		}

		public string EntryIntent
		{
			get
			{
				return GetName(am.bkj(1513008678));
			}
			set
			{
				SetName(am.bkj(1513008678), value);
			}
		}

		public bool? EntryImageMask
		{
			get
			{
				return GetBool(am.bkj(1512975215));
			}
			set
			{
				SetBool(am.bkj(1512975215), value);
			}
		}

		public Element EntryMask
		{
			get
			{
				// The raw value is resolved through Host first, so an indirect reference is
				// followed before its shape is tested. An array becomes a numeric array wrapper,
				// and anything else becomes an image XObject wrapper.
				if (mEntryMask == null)
				{
					// Mask
					Atom atom = DictAtom[am.bkj(1512975231)];
					Atom valueAtom = Host.Resolve(atom);
					//
					if (valueAtom != null)
					{
						if (valueAtom is ArrayAtom)
						{
							mEntryMask = GetAtomicArrayElement<double>(am.bkj(1512975231), false, AtomicTypes.Numbers);
						}
						else
						{
							mEntryMask = GetElement<ImageXObjectElement>(am.bkj(1512975231), true, null);
						}
					}
				}
				return mEntryMask;
			}
			set
			{
				// Mask
				if (value is AtomicArrayElement<double>)
				{
					mEntryMask = SetAtomicArrayElement<double>(am.bkj(1512975231), AtomicTypes.Numbers, value as AtomicArrayElement<double>, value as IList<double>);
				}
				else
					if (value is ImageXObjectElement)
					{
						mEntryMask = SetElement<ImageXObjectElement>(am.bkj(1512975231), true, null, value as ImageXObjectElement);
					}
					else
						if (value != null)
						{
							mEntryMask = SetElement<Element>(am.bkj(1512975231), true, ElementFactories.AutodetectFactory, value);
						}
						else
						{
							mEntryMask = SetElement<Element>(am.bkj(1512975231), false, null, null);
						}
			}
		}

		public IList<double> EntryDecode
		{
			get
			{
				if (mEntryDecode == null)
				{
					// Decode
					mEntryDecode = GetAtomicArrayElement<double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
				}
				return mEntryDecode;
			}
			set
			{
				// Decode
				mEntryDecode = SetAtomicArrayElement<double>(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value);
			}
		}

		public bool? EntryInterpolate
		{
			get
			{
				return GetBool(am.bkj(1513008669));
			}
			set
			{
				SetBool(am.bkj(1513008669), value);
			}
		}

		public ArrayElement<AlternateImageElement> EntryAlternates
		{
			get
			{
				if (mEntryAlternates == null)
				{
					// Alternates
					mEntryAlternates = GetArrayElement<AlternateImageElement>(am.bkj(1513008652), false, false, false, null);
				}
				return mEntryAlternates;
			}
			set
			{
				// Alternates
				mEntryAlternates = SetArrayElement<AlternateImageElement>(am.bkj(1513008652), false, false, false, null, value);
			}
		}

		public ImageXObjectElement EntrySMask
		{
			get
			{
				if (mEntrySMask == null)
				{
					//  "SMask"
					mEntrySMask = GetElement<ImageXObjectElement>(am.bkj(1512975174), true, null);
				}
				return mEntrySMask;
			}
			set
			{
				// "SMask"
				mEntrySMask = SetElement<ImageXObjectElement>(am.bkj(1512975174), true, null, value);
			}
		}

		public int? EntrySMaskInData
		{
			get
			{
				return GetNum(am.bkj(1513008720));
			}
			set
			{
				SetNum(am.bkj(1513008720), value);
			}
		}

		public string EntryName
		{
			get
			{
				return GetName(am.bkj(1512998614));
			}
			set
			{
				SetName(am.bkj(1512998614), value);
			}
		}

		public int? EntryStructParent
		{
			get
			{
				return GetNum(am.bkj(1512994313));
			}
			set
			{
				SetNum(am.bkj(1512994313), value);
			}
		}

		public string EntryID
		{
			get
			{
				return GetString(am.bkj(1512997238));
			}
			set
			{
				SetString(am.bkj(1512997238), value);
			}
		}

		public OpiVersionElement EntryOPI
		{
			get
			{
				if (mEntryOPI == null)
				{
					// OPI
					mEntryOPI = GetElement<OpiVersionElement>(am.bkj(1513007999), false, null);
				}
				return mEntryOPI;
			}
			set
			{
				// OPI
				mEntryOPI = SetElement<OpiVersionElement>(am.bkj(1513007999), false, null, value);
			}
		}

		public Element EntryOC
		{
			get
			{
				if (mEntryOC == null)
				{
					// OC
					Atom atom = DictAtom[am.bkj(1512994458)];
					Atom valueAtom = Host.Resolve(atom);
					//
					if (valueAtom != null)
					{
						// A resolved dictionary whose key am.bkj(1512978064) holds a name atom
						// with the expected text is wrapped as an optional content group. Every
						// other resolved value, including non-dictionaries, becomes a membership
						// wrapper.
						if (valueAtom is DictAtom &&
							((DictAtom)valueAtom)[am.bkj(1512978064)] is NameAtom &&
							((NameAtom)((DictAtom)valueAtom)[am.bkj(1512978064)]).Text == am.bkj(1512993940))
						{
							mEntryOC = GetElement<OptionalContentGroupElement>(am.bkj(1512994458), false, null);
						}
						else
						{
							mEntryOC = GetElement<OptionalContentMembershipElement>(am.bkj(1512994458), false, null);
						}
					}
				}
				return mEntryOC;
			}
			set
			{
				// OC
				if (value is OptionalContentGroupElement)
				{
					mEntryOC = SetElement<OptionalContentGroupElement>(am.bkj(1512994458), false, null, value as OptionalContentGroupElement);
				}
				else
					if (value is OptionalContentMembershipElement)
					{
						mEntryOC = SetElement<OptionalContentMembershipElement>(am.bkj(1512994458), false, null, value as OptionalContentMembershipElement);
					}
					else
						if (value != null)
						{
							mEntryOC = SetElement<Element>(am.bkj(1512994458), false, ElementFactories.AutodetectFactory, value);
						}
						else
						{
							mEntryOC = SetElement<Element>(am.bkj(1512994458), false, null, null);
						}
			}
		}

		public MeasureElement EntryMeasure
		{
			get
			{
				if (mEntryMeasure == null)
				{
					// Measure
					mEntryMeasure = GetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory);
				}
				return mEntryMeasure;
			}
			set
			{
				// Measure
				mEntryMeasure = SetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory, value);
			}
		}

		public PointDataElement EntryPtData
		{
			get
			{
				if (mEntryPtData == null)
				{
					// PtData
					mEntryPtData = GetElement<PointDataElement>(am.bkj(1513012436), false, null);
				}
				return mEntryPtData;
			}
			set
			{
				// PtData
				mEntryPtData = SetElement<PointDataElement>(am.bkj(1513012436), false, null, value);
			}
		}

		public IList<double> EntryMatte
		{
			get
			{
				if (mEntryMatte == null)
				{
					// Matte
					mEntryMatte = GetAtomicArrayElement<double>(am.bkj(1512975151), false, AtomicTypes.Numbers);
				}
				return mEntryMatte;
			}
			set
			{
				// Matte
				mEntryMatte = SetAtomicArrayElement<double>(am.bkj(1512975151), AtomicTypes.Numbers, mEntryMatte, value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			// Clears the base cache first, then every cached wrapper here, so the next getter call
			// rebuilds its wrapper from the current dictionary.
			base.ClearCache();
			//
			mEntryColorSpace = null;
			mEntryMask = null;
			mEntryDecode = null;
			mEntryAlternates = null;
			mEntrySMask = null;
			mEntryOPI = null;
			mEntryOC = null;
			mEntryMeasure = null;
			mEntryPtData = null;
			mEntryMatte = null;
		}
	}
}
