/*
 * Walks a page's content stream through the ContentProcessor base and reports PDF/A problems to
 * the PdfAValidator attached to that stream. Validate resets per-run state and keeps the stream
 * only while Process runs. The overridden callbacks fire as operators are met: device colour
 * operators raise the configured signals, and graphics state operators are scanned for
 * transparency. Inline image dictionaries and rendering intents are validated against PdfA object
 * definitions, and form and image XObjects are recorded for later passes. Callers set the option
 * properties before Validate and read HasTransparency, HasGlyphMetrics, GlyphWidth and the
 * collected lists after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Internal.Render;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA
{
	/// <summary>
	/// Results hold only until the next Validate, which clears the flags and empties the lists.
	/// </summary>
	internal sealed class PdfAContentStreamValidator : ContentProcessor
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Page page;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NFontDecoder fontDecoder;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ContentStream content;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectDef validationObject;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int glyphMetricsState;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double glyphWidth;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PdfColorProcessing useColor;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool checkTransparency;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool hasTransparency;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool getFormXObjectIds;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool getImageXObjects;

		/// <summary>
		/// Created on first use and only emptied, never released, by Validate, so null means
		/// nothing was collected yet.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<int> formXObjectIdList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<PixMap> imageXObjectList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signal deviceGraySignal;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signal deviceRGBSignal;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Signal deviceCMYKSignal;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, FontData> fontMap;

		/// <summary>
		/// Nesting limit checked in SaveState; it is not reset by Validate, so after the first
		/// overflow it stays at int.MaxValue for the life of the instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int maxSavedStateCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectDef inlineImageDef;

		/// <summary>
		/// Definitions fetched on first use and cached for the life of the instance, like
		/// inlineImageDef.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjectDef renderingIntentDef;

		/// <summary>
		/// Reused atom that carries each intent string to the validator; disposed in Dispose.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NameAtom intentAtom;

		public PdfAContentStreamValidator(
			Page Page)
		{
			// Asks the base processor for only the categories of content that the overrides below
			// inspect.
			ContentParameters = ContentParameters.Path | ContentParameters.FormXObject | ContentParameters.Image |
			                    ContentParameters.InlineImageDictOnly | ContentParameters.Text |
			                    ContentParameters.MarkedContent;
			GSParameters = GSParameters.RenderingIntent | GSParameters.Font | GSParameters.GlyphMetrics;

			maxSavedStateCount = 28; 
			page = Page;
		}

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && intentAtom != null)
			{
				intentAtom.Dispose();
				intentAtom = null;
			}

			// The native decoder is released whether or not Disposing is true, while the managed
			// atom is disposed only on the Disposing path.
			if (!fontDecoder.IsNull)
			{
				fontDecoder.Delete();
				fontDecoder = default(NFontDecoder);
			}

			base.Dispose(Disposing);
		}

		protected override Page GetPage()
		{
			return page; 
		}

		public Page Page 
		{ 
			get { return page; }
		}

		public NFontDecoder FontDecoder
		{
			get
			{
				// Created on first access; a failed native allocation throws rather than returning
				// a null handle.
				if (fontDecoder.IsNull)
				{
					fontDecoder = NFontDecoder.New();
					if (fontDecoder.IsNull)
					{
						throw PDFException.Create(ae.amy(-1438762036));
					}
				}

				return fontDecoder;
			}
		}

		public bool HasGlyphMetrics
		{
			get { return glyphMetricsState == 1; }
		}
		
		public double GlyphWidth
		{
			get { return glyphWidth; }
		}
		
		public PdfColorProcessing UseColor 
		{ 
			get { return useColor; }
			set { useColor = value; }
		}

		public bool CheckTransparency
		{
			get { return checkTransparency; }
			set { checkTransparency = value; }
		}
		
		public bool HasTransparency 
		{ 
			get { return hasTransparency; }
		}

		public bool GetFormXObjectIds
		{
			get { return getFormXObjectIds; }
			set { getFormXObjectIds = value; }
		}

		public bool GetImageXObjects
		{
			get { return getImageXObjects; }
			set { getImageXObjects = value; }
		}

		public List<int> FormXObjectIdList
		{
			get { return formXObjectIdList; }
		}

		public List<PixMap> ImageXObjectList
		{
			get { return imageXObjectList; }
		}

		public Signal DeviceGraySignal
		{
			get { return deviceGraySignal; }
			set { deviceGraySignal = value; }
		}

		public Signal DeviceRGBSignal
		{
			get { return deviceRGBSignal; }
			set { deviceRGBSignal = value; }
		}

		public Signal DeviceCMYKSignal
		{
			get { return deviceCMYKSignal; }
			set { deviceCMYKSignal = value; }
		}

		public Dictionary<string, FontData> FontMap
		{
			get { return fontMap; }
			set { fontMap = value; }
		}

		private PdfAValidator GetValidator()
		{
			// Usable only while Validate is running, since content is null at any other time.
			return (PdfAValidator) content.Validator;
		}
		
		public void Validate(ObjectDef ValidationObject, ContentStream Content)
		{
			validationObject = ValidationObject;
			// Only Type 3 glyph descriptions start in state 0 and can record metrics; every other
			// object starts at 2.
			IsType3Glyph = ValidationObject.Type == PdfObjectType.Type3GlyphDescription;
			glyphMetricsState = IsType3Glyph ? 0 : 2;
			hasTransparency = false;

			if (formXObjectIdList != null)
			{
				formXObjectIdList.Clear();
			}
			
			if (imageXObjectList != null)
			{
				imageXObjectList.Clear();
			}

			try
			{
				// The callbacks reach the validator and the current object through this field; the
				// finally clears it even if Process throws.
				content = Content;
				Process(Content);
			}
			finally
			{
				content = null;
			}
		}

		protected override bool ProcessOperator(ContentStream Content, ref OperatorParams Params)
		{
			string Err = null;
			switch (Params.Operator)
			{
				case ContentOperator.SetStrokeGray:
				case ContentOperator.SetFillGray:
				{
					// Gray raises its signal unless colour processing is None or ToGray; RGB and
					// CMYK below signal in every mode except None.
					if (useColor != PdfColorProcessing.None && useColor != PdfColorProcessing.ToGray)
					{
						GetValidator().SignalGlobal(((IValidationContentStream) Content).CurrentValidationObject, deviceGraySignal);
					}

					break;
				}
				case ContentOperator.SetStrokeRgb:
				case ContentOperator.SetFillRgb:
				{
					if (useColor != PdfColorProcessing.None)
					{
						GetValidator().SignalGlobal(((IValidationContentStream) Content).CurrentValidationObject, deviceRGBSignal);
					}

					break;
				}
				case ContentOperator.SetStrokeCmyk:
				case ContentOperator.SetFillCmyk:
				{
					if (useColor != PdfColorProcessing.None)
					{
						GetValidator().SignalGlobal(((IValidationContentStream) Content).CurrentValidationObject, deviceCMYKSignal);
					}

					break;
				}
				case ContentOperator.SetGState:
				{
					// Once one resource shows transparency, later graphics state operators are
					// skipped, because nothing in a run clears the flag.
					if (checkTransparency && !hasTransparency)
					{
						Err = ProcessExtGStateOperator(Content, Params.OperatorString);
						CheckOperatorError(Content, Params.OperatorString, Err);
					}

					break;
				}
			}

			// An error from the transparency check is recorded and the operator counts as handled,
			// so the base class does not process it too.
			if (Err != null)
			{
				AddError(Content, Err, Params.Operator, Params.OperatorString);
				return true;
			}

            return base.ProcessOperator(Content, ref Params);
		}

		protected override string SaveState(bool Gs, GraphicsState State)
		{
			string Err = base.SaveState(Gs, State);
			// Example: with the limit at 28, the 29th nested save returns the error, and no later
			// save by this instance does.
			if (SavedStateCount > maxSavedStateCount)
			{
				maxSavedStateCount = int.MaxValue; //limit already exceeded - don't check again

				Err = ae.amy(-1438762007);
			}

			return Err;
		}

		protected override string SetRenderingIntentInStream(string Intent)
		{
			if (renderingIntentDef == null)
			{
				renderingIntentDef = PdfAObjectDefinitions.GetDef(PdfObjectType.RenderingIntent);
			}
				
			long ContentId;
			long ObjectId;
			// The current object and its id locate the report, and the id is formatted together
			// with the validated object's type name.
			IndirectObject ContentObject = content.GetCurrentObject(out ContentId, out ObjectId);

			if (intentAtom == null)
			{
				intentAtom = new NameAtom();
			}
				
			intentAtom.Text = Intent;
				
			GetValidator().ValidateObject(renderingIntentDef,
				string.Format(ae.amy(-1438762177), validationObject.TypeName, ContentId),
				renderingIntentDef.TypeName,
				ContentObject,
				intentAtom,
				null,			//parent
				((IValidationContentStream) content).CurrentValidationObject);
				
			return base.SetRenderingIntentInStream(Intent);
		}

		protected override string DoInlineImageDict(DictAtom Dict)
		{
			if (inlineImageDef == null)
			{
				inlineImageDef = PdfAObjectDefinitions.GetDef(PdfObjectType.InlineImage);
			}

			long ContentId;
			long ObjectId;
			IndirectObject ContentObject = content.GetCurrentObject(out ContentId, out ObjectId);
					
			GetValidator().ValidateObject(inlineImageDef,
				string.Format(ae.amy(-1438762177), validationObject.TypeName, ContentId),
				inlineImageDef.TypeName,
				ContentObject,
				Dict,
				null,			//parent
				((IValidationContentStream) content).CurrentValidationObject);

			NameAtom CsName;
			// The colour space is read under one key and, if that resolves to null, under a
			// second; a non-name value is not checked further.
			Atom Cs = Resources.ResolveAtom(Dict[ae.amy(-1438956119)]);
			if (PdfValidator.IsNullResolved(Cs))
			{
				Cs = Resources.ResolveAtom(Dict[ae.amy(-1438947672)]);
			}
			    
			if ((CsName = Cs as NameAtom) == null)
			{
				return null;
			}

			string CsString = CsName.Text;
			// A name equal to any of these six is accepted as it stands; any other name must
			// resolve in the ColorSpace resources, or an error is returned.
			if (CsString == ae.amy(-1438951595) || CsString == ae.amy(-1438947605) || CsString == ae.amy(-1438951614) ||
			    CsString == ae.amy(-1438762152) || CsString == ae.amy(-1438951566) || CsString == ae.amy(-1438762162))
			{
				return null;
			}

			Cs = Resources.ResolveAtom(ResourceType.ColorSpace, CsString);
			if (PdfValidator.IsNullResolved(Cs))
			{
				return ae.amy(-1438762123);
			}

			return null;
		}

		protected override string DoImage(PixMap Source, bool Matte)
		{
			// Matte images, and runs that are not collecting images, are ignored.
			if (Matte || !getImageXObjects)
			{
				return null;
			}

			if (imageXObjectList != null && imageXObjectList.Count > 0)
			{
				// Duplicates are found with PixMapSafe.IsSameAs, so the list holds each distinct
				// image once.
				if (imageXObjectList.FindIndex(delegate (PixMap Pix) { return PixMapSafe.IsSameAs(Pix, Source); }) < 0)
				{
					imageXObjectList.Add(Source);
				}
			}
			else
			{
				if (imageXObjectList == null)
				{
					imageXObjectList = new List<PixMap>();
				}

				imageXObjectList.Add(Source);
			}

			return null;
		}

		protected override string DoFormXObject(StreamObject FormXObject, GraphicsState State, FormXObjectUserData FormXUserData)
		{
			int ImageRef = FormXObject.ID;
			// A form the validator cannot resolve is skipped without error.
			ValidationObject Parent = GetValidator().ResolveObj(ImageRef, null);
			
			if (Parent == null)
			{
				return null;
			}

			DictAtom Dict = (DictAtom) FormXObject.Atom;
			// If the form dictionary has a non-null value under this key, the form is queued with
			// no inherited resource context; otherwise the current resolver's id, path and
			// resources are passed along.
			if (!PdfValidator.IsNullResolved(Resources.ResolveAtom(Dict[ae.amy(-1438950921)])))
			{
				GetValidator().AddDoFormXObject(Parent, 0, null, null, useColor);
			}
			else
			{
				ResolverBase Res = Resources;
				GetValidator().AddDoFormXObject(Parent, Res.Id, Res.Path, Res.Resources, useColor);
			}
			
			// With id collection off, Intercepted equals ImageRef and nothing is recorded. With it
			// on, the form's id is kept once, and only when it differs from the id of the object
			// currently being validated.
			int Intercepted = getFormXObjectIds ? ((IValidationContentStream) content).CurrentValidationObject.Object.ID : ImageRef;
			
			if (ImageRef != Intercepted)
			{
				if (formXObjectIdList == null)
				{
                    formXObjectIdList = new List<int>();
                    formXObjectIdList.Add(ImageRef);
                }
				else if (!formXObjectIdList.Contains(ImageRef))
				{
                    formXObjectIdList.Add(ImageRef);
                }
			} 
			
			return null;
		}

		protected override string SetGlyphMetrics(ContentOperator Operator, double wx, double wy, double llx, double lly, double urx, double ury)
		{
			//only valid if this is the first d1 operator in the glyph content, and is d1 or d0

			if (glyphMetricsState != 0)
			{
				return null;
			}

			if (Operator == ContentOperator.SetCharWidth)
			{
				glyphMetricsState = 2;
				return null;
			}

			glyphMetricsState = 1;
			glyphWidth = wx;
			return null;
		}

		private string ProcessExtGStateOperator(ContentStream Content, string Name)
		{
			string Key;
			// A missing name operand is reported through CheckOperandError and yields no error
			// string here.
			if (!Content.ReadOperandName(out Key))
			{
				CheckOperandError(Content, Name);
				return null;
			}
				
			ResourceResolver.ResourcePath Path;
			Atom ExtGstate = Resources.ResolveAtom(ResourceType.ExtGState, Key, out Path);
			
			DictAtom ExtGs;
			// A resource that resolves to something other than a dictionary is ignored; only a
			// null resolution is an error.
			if ((ExtGs = ExtGstate as DictAtom) == null)
			{
				if (PdfValidator.IsNullResolved(ExtGstate))
				{
					return ae.amy(-1438762345);
				}

				return null;
			}

            // Any of these marks transparency: a dictionary under this key, a number below 1 under
            // either of the next two keys, or a name under the last key that differs from the one
            // accepted name. Example: 0.5 under either numeric key sets the flag and returns.
            ExtGstate = Resources.ResolveAtom(ExtGs[ae.amy(-1438955795)]);
			if (ExtGstate is DictAtom)
			{
				hasTransparency = true;
				return null;
			}
			
		    NumAtom NumVal;
		    if ((NumVal = Resources.ResolveAtom(ExtGs[ae.amy(-1438972586)]) as NumAtom) != null && NumVal.Real < 1)
			{
				hasTransparency = true;
				return null;
			}

			if ((NumVal = Resources.ResolveAtom(ExtGs[ae.amy(-1438972639)]) as NumAtom) != null && NumVal.Real < 1)
			{
				hasTransparency = true;
				return null;
			}
				
			ExtGstate = Resources.ResolveAtom(ExtGs[ae.amy(-1438972577)]);

			if (ExtGstate == null)
			{
				return null;
			}

			NameAtom SMask;
			if ((SMask = ExtGstate as NameAtom) == null)
			{
				ArrayAtom Array = ExtGstate as ArrayAtom;
				if (Array != null)
				{
					// Only the first array element that resolves to a name is compared; any later
					// names are not examined.
					for (int i = 0, c = Array.Count; i < c; ++i)
					{
						SMask = Resources.ResolveAtom(Array[i]) as NameAtom;
						if (SMask != null)
						{
							if (SMask.Text != ae.amy(-1438972545))
							{
								hasTransparency = true;
							}

							break;
						}
					}
				}
			}
			else if (SMask.Text != ae.amy(-1438972545))
			{
				hasTransparency = true;
			}

			return null;
		}

		[StructLayout(LayoutKind.Auto)]
		public struct FontData
		{
			public AtomOrObject Font;
			public CyclicSet<uint> FontCharSet;

			public FontData(AtomOrObject Font)
			{
				this.Font = Font;
				this.FontCharSet = null;
			}

			public void AddFontChar(IntPtr Chars, int Len)
			{
				for (int i = 0; i < Len; ++i)
				{
					// Reads Len 32-bit values at 4-byte steps; for example, Len 3 reads offsets 0,
					// 4 and 8.
					uint Char = (uint) SafeUtils.Marshal_ReadInt32(Chars, i * 4);
					FontCharSet.Include(Char);
				}
			}
		}
	}
}
