/*
 * Adapts a shared PDF graphics base to content converted from SWF, sending image, clip, pattern,
 * pattern-function and font lookups to one object manager held by a root instance. The public
 * constructor builds a root, which owns the manager. NewChild makes children that each point
 * straight at that root and reach the manager through it, so resources registered by any of them
 * land in one place. Each instance keeps its own cache of pattern colours, whose names belong to
 * that instance's content. Masks are built by drawing into a fresh child and turning its content
 * into a soft-mask ExtGState, which is then registered on the caller's content.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	internal sealed class SwfPdfGraphics : PdfGraphics
	{
		// ------------------------------------------------------------

		private SwfPdfGraphics m_parent;
		/// <summary>
		/// Set only on a root and null on children, which reach the root's manager through
		/// m_parent; because a child's parent is always a root, GetMyObjectManager stops after at
		/// most one hop.
		/// </summary>
		private SwfPdfObjectManager m_objManager;
		/// <summary>
		/// Per-instance cache of pattern colours keyed with the cache's approximate comparer, so
		/// keys that compare as equal under it share one entry; AddPattern and GetPattern fill it
		/// and ClearContent empties it.
		/// </summary>
		private SortedDictionary<SwfPdfObjectManager.PatternKey, PdfPatternColor> m_patterns;
		/// <summary>
		/// When set, this replaces the built-in image mask logic in GetMaskExtGStateName.
		/// </summary>
		private GetImageMaskExtGStateMethod m_getImageMaskExtGStateMethod;
		/// <summary>
		/// When set, this replaces the built-in pattern mask logic in GetMaskExtGStateName.
		/// </summary>
		private GetPatternMaskExtGStateMethod m_getPatternMaskExtGStateMethod;

		/// <summary>
		/// outTransformed has the same meaning as in the built-in path: true when the returned
		/// ExtGState was intersected with the current clip.
		/// </summary>
		public delegate Resource<IndirectObject> GetImageMaskExtGStateMethod(PdfImageColor color, out bool outTransformed);
		public delegate Resource<IndirectObject> GetPatternMaskExtGStateMethod(PdfPatternColor color);

		// ------------------------------------------------------------

		public SwfPdfGraphics(SwfPdfRenderer.Cache cache, PdfGraphicsOptions options, Doc doc, bool compressExternalContent) :
			base(cache, options)
		{
			// Only the public constructor creates a manager, which makes this instance a root that
			// its children share.
			m_objManager = new SwfPdfObjectManager(cache, doc);
			m_objManager.CompressExternalContent = compressExternalContent;
			m_patterns = new SortedDictionary<SwfPdfObjectManager.PatternKey, PdfPatternColor>(cache.PatternKeyApproximateComparer);
		}

		private SwfPdfGraphics(SwfPdfGraphics graph) :
			base(graph.Cache, graph.Options)
		{
			m_parent = graph;
			// Children get their own pattern cache but no manager; m_parent supplies the manager.
			m_patterns = new SortedDictionary<SwfPdfObjectManager.PatternKey, PdfPatternColor>(((SwfPdfRenderer.Cache)graph.Cache).PatternKeyApproximateComparer);
		}

		private SwfPdfObjectManager GetMyObjectManager()
		{
			return (m_objManager ?? m_parent.GetMyObjectManager());
		}

		public GetImageMaskExtGStateMethod GetImageMaskExtGState
		{
			get { return m_getImageMaskExtGStateMethod; }
			set { m_getImageMaskExtGStateMethod = value; }
		}

		public GetPatternMaskExtGStateMethod GetPatternMaskExtGState
		{
			get { return m_getPatternMaskExtGStateMethod; }
			set { m_getPatternMaskExtGStateMethod = value; }
		}

		public void SetDoc(Doc value)
		{
			// On a root this updates its own manager, and on a child it forwards to the root, so
			// together the two branches reach the single shared manager.
			if (m_objManager != null)
			{
				m_objManager.SetDoc(value);
			}
			if (m_parent != null)
			{
				m_parent.SetDoc(value);
			}
		}

		public SwfPdfGraphics NewChild()
		{
			// Children always hang off the root, even when NewChild is called on a child, so the
			// parent chain never grows past one level.
			return new SwfPdfGraphics(m_parent ?? this);
		}

		public override void ClearContent()
		{
			base.ClearContent();
			// Cached pattern colours hold resource names obtained on this instance, so they are
			// dropped together with the content they were registered in.
			m_patterns.Clear();
		}

		// ------------------------------------------------------------

		public override PdfObjectManager GetObjectManager()
		{
			return GetMyObjectManager();
		}

		protected override Resource<IndirectObject> GetMaskExtGStateName(PdfImageColor color, out bool outTransformed)
		{
			// An installed hook takes over fully, including setting outTransformed.
			if (m_getImageMaskExtGStateMethod != null)
			{
				return m_getImageMaskExtGStateMethod(color, out outTransformed);
			}

			IndirectObject clipExtGState = this.GraphicsState.ClipExtGState.Value;
			outTransformed = clipExtGState != null;

			MatrixD gmat = this.GraphicsState.MatrixAfterClipExtGState;
			// When a clip ExtGState is active and further transforms follow it, the matrix is
			// inverted so the clip can be mapped back into the space the mask is drawn in. If the
			// matrix cannot be inverted reliably, the clip is ignored rather than applied with the
			// wrong placement.
			if (clipExtGState != null && gmat != null && !gmat.IsIdentity)
			{
				// need to apply gstate to image
				if (!gmat.IsVeryInvertible)
				{
					clipExtGState = null;
				}
				else
				{
					gmat.Invert();
				}
			}

			IndirectObject extGState;
			// A clipped mask depends on the current clip, so it is built fresh on each call and
			// not cached on the image. With invertibleOnly true, a mask matrix that cannot be
			// applied makes the build fail, and an empty resource is returned.
			if (clipExtGState != null)
			{
				// intersect with current clip
				extGState = this.NewTransparencyIntersectionExtGState(gmat,
					clipExtGState, color.Matrix, color.Image.Mask, true);
				outTransformed = extGState != null;
				if (extGState == null)
				{
					return Resource<IndirectObject>.Empty;
				}
			}
			else
			{
				// reuse gstate if possible
				outTransformed = false;
				// Without a clip the mask ExtGState depends only on the image, so it is built
				// once, stored on the image and reused by later calls.
				extGState = color.Image.MaskExtGState;
				if (extGState == null)
				{
					extGState = this.NewTransparencyIntersectionExtGState(gmat,
						clipExtGState, null, color.Image.Mask, true);
					if (extGState == null)
					{
						return Resource<IndirectObject>.Empty;
					}
					color.Image.MaskExtGState = extGState;
				}
			}

			// add gstate as an extgstate, on the page
			return this.AddExtGState(extGState);
		}

		protected override Resource<IndirectObject> GetMaskExtGStateName(PdfPatternColor color, RefRectD bounds)
		{
			if (m_getPatternMaskExtGStateMethod != null)
			{
				// The pattern hook receives no bounds, so the BBox widening below does not happen
				// on this path.
				return m_getPatternMaskExtGStateMethod(color);
			}

			IndirectObject clipExtGState = this.GraphicsState.ClipExtGState.Value;
			MatrixD gmat = this.GraphicsState.MatrixAfterClipExtGState;
			// Same clip mapping as the image overload: invert the following matrix, or drop the
			// clip when it is not reliably invertible.
			if (clipExtGState != null && gmat != null && !gmat.IsIdentity)
			{
				// need to apply gstate to image
				if (!gmat.IsVeryInvertible)
				{
					clipExtGState = null;
				}
				else
				{
					gmat.Invert();
				}
			}

			IndirectObject extGState;
			if (clipExtGState != null)
			{
				// intersect with current clip
				StreamObject _g;
				// The group built here is discarded and only the ExtGState is kept, because the
				// result is tied to the current clip and is not cached.
				extGState = this.NewTransparencyIntersectionExtGState(gmat,
					clipExtGState, color.Pattern.Mask, bounds, out _g);
				if (extGState == null)
				{
					return Resource<IndirectObject>.Empty;
				}
			}
			else
			{
				// reuse gstate if possible
				extGState = color.Pattern.MaskExtGState;
				if (extGState != null)
				{
					// if it exists the bounding box must already contain the bounds, but let's be safe and expand it
					ArrayAtom _bbox = (ArrayAtom)((DictAtom)color.Pattern.MaskTransparencyGroup.Atom)[PdfName.BBOX];
					NumAtom _xmin = (NumAtom)_bbox[0];
					NumAtom _ymin = (NumAtom)_bbox[1];
					NumAtom _xmax = (NumAtom)_bbox[2];
					NumAtom _ymax = (NumAtom)_bbox[3];

					double _tpx = _xmin.Real;
					double _tpy = _ymin.Real;
					// The stored box runs corner to corner while RefRectD takes a width and
					// height, hence the subtraction here and the addition when writing back.
					RefRectD update = new RefRectD(_tpx, _tpy, _xmax.Real - _tpx, _ymax.Real - _tpy);
					update.Union(bounds);
					_xmin.Real = update.X;
					_ymin.Real = update.Y;
					_xmax.Real = update.X + update.Width;
					_ymax.Real = update.Y + update.Height;
				}
				else
				{
					// The group is stored on the pattern so later calls can widen its BBox as
					// above.
					extGState = this.NewTransparencyIntersectionExtGState(gmat,
						clipExtGState, color.Pattern.Mask, bounds, out color.Pattern.MaskTransparencyGroup);
					if (extGState == null)
					{
						return Resource<IndirectObject>.Empty;
					}
					color.Pattern.MaskExtGState = extGState;
				}
			}

			// add gstate as an extgstate, on the page
			return this.AddExtGState(extGState);
		}

		// ------------------------------------------------------------

		public bool AddImageKey(SwfDefineBitsBaseTag tag, ColorMatrixD colorTransform, out SwfPdfObjectManager.ImageKey outKey)
		{
			// Key methods only forward to the shared manager, so every child sees the same keys as
			// the root.
			return GetMyObjectManager().AddImageKey(tag, colorTransform, out outKey);
		}

		public bool GetImageKey(SwfDefineBitsBaseTag tag, ColorMatrixD colorTransform, out SwfPdfObjectManager.ImageKey outKey)
		{
			return GetMyObjectManager().GetImageKey(tag, colorTransform, out outKey);
		}

		public Resource<Image> AddImage(SwfPdfObjectManager.ImageKey key, Image image, bool imageOnly)
		{
			// The image is stored in the shared manager before any name is requested, so it stays
			// cached even when registering it on this content fails.
			GetMyObjectManager().AddImage(key, image);

			if (imageOnly)
			{
				// imageOnly callers get the image with a null name, and no XObject is added to
				// this content.
				return new Resource<Image>(null, image);
			}

			Resource<Image> result = default(Resource<Image>);
			result.Name = this.AddXObject(image.PixMap);
			// Value is filled only when a name was obtained, so a result without a name carries
			// nothing.
			if (result.Name != null)
			{
				result.Value = image;
			}
			return result;
		}

		public Resource<Image> GetImage(SwfPdfObjectManager.ImageKey key, bool imageOnly)
		{
			Resource<Image> result = default(Resource<Image>);
			result.Value = GetMyObjectManager().GetImage(key);
			if (!imageOnly && result.Value != null)
			{
				// This looks up an existing name on this content rather than adding one; when none
				// exists the image is cleared, so the caller receives an empty resource.
				result.Name = this.GetXObjectName(result.Value.PixMap);
				if (result.Name == null)
				{
					result.Value = null;
				}
			}
			return result;
		}

		// ------------------------------------------------------------

		public bool AddClipKey(SwfVisualTag tag, ushort ratio, out SwfPdfObjectManager.ClipKey outKey)
		{
			return GetMyObjectManager().AddClipKey(tag, ratio, out outKey);
		}

		public bool GetClipKey(SwfVisualTag tag, ushort ratio, out SwfPdfObjectManager.ClipKey outKey)
		{
			return GetMyObjectManager().GetClipKey(tag, ratio, out outKey);
		}

		public void AddClip(SwfPdfObjectManager.ClipKey key, SwfPdfObjectManager.Clip clip)
		{
			GetMyObjectManager().AddClip(key, clip);
		}

		public SwfPdfObjectManager.Clip GetClip(SwfPdfObjectManager.ClipKey key)
		{
			return GetMyObjectManager().GetClip(key);
		}

		public Resource<IndirectObject> AddClipExtGState(SwfPdfObjectManager.Clip clip)
		{
			IndirectObject gstate = clip.ExtGState;
			if (gstate == null)
			{
				// A clip without its own ExtGState yields an empty resource instead of registering
				// null.
				return Resource<IndirectObject>.Empty;
			}
			return this.AddExtGState(gstate);
		}

		public Resource<IndirectObject> GetClipExtGState(SwfPdfObjectManager.ClipKey key)
		{
			SwfPdfObjectManager.Clip clip = GetMyObjectManager().GetClip(key);
			if (clip == null)
			{
				return Resource<IndirectObject>.Empty;
			}
			IndirectObject gstate = clip.ExtGState;
			if (gstate == null)
			{
				return Resource<IndirectObject>.Empty;
			}
			// Unlike AddClipExtGState, this only looks up a name already on this content and does
			// not add one.
			return this.GetExtGState(gstate);
		}

		// ------------------------------------------------------------

		public Resource<IndirectObject> AddExtGState(IndirectObject gstate)
		{
			Resource<IndirectObject> result = default(Resource<IndirectObject>);
			// Wraps the base name registration in a Resource; Value is set only alongside a name.
			result.Name = base.AddExtGState(gstate);
			if (result.Name != null)
			{
				result.Value = gstate;
			}
			return result;
		}

		public Resource<IndirectObject> GetExtGState(IndirectObject gstate)
		{
			Resource<IndirectObject> result = default(Resource<IndirectObject>);
			// Lookup only, with the same result shape as AddExtGState.
			result.Name = this.GetExtGStateName(gstate);
			if (result.Name != null)
			{
				result.Value = gstate;
			}
			return result;
		}

		// ------------------------------------------------------------

		public Resource<FormXObject> AddFormXObject(FormXObject form)
		{
			Resource<FormXObject> result = default(Resource<FormXObject>);
			// Registers the form's underlying object as an XObject, following the same rule that
			// Value is set only with a name.
			result.Name = this.AddXObject(form.Object);
			if (result.Name != null)
			{
				result.Value = form;
			}
			return result;
		}

		// ------------------------------------------------------------

		public bool AddPatternKey(ISwfFillStyle style, MatrixD matrix, ColorMatrixD colorTransform, out SwfPdfObjectManager.PatternKey outKey)
		{
			return GetMyObjectManager().AddPatternKey(style, matrix, colorTransform, out outKey);
		}

		public bool GetPatternKey(ISwfFillStyle style, MatrixD matrix, ColorMatrixD colorTransform, out SwfPdfObjectManager.PatternKey outKey)
		{
			return GetMyObjectManager().GetPatternKey(style, matrix, colorTransform, out outKey);
		}

		public PdfPatternColor AddPattern(SwfPdfObjectManager.PatternKey key, Pattern pattern)
		{
			GetMyObjectManager().AddPattern(key, pattern);

			Resource<Pattern> resultPattern = default(Resource<Pattern>);
			resultPattern.Name = this.AddPattern(pattern.Object);
			// When the pattern gets no name on this content, the caller receives null and nothing
			// is added to m_patterns.
			if (resultPattern.Name == null)
			{
				return null;
			}
			resultPattern.Value = pattern;
			PdfPatternColor result = new PdfPatternColor(resultPattern);

			// Dictionary Add throws if an entry comparing equal to key is already cached on this
			// instance.
			m_patterns.Add(key, result);
			return result;
		}

		public PdfPatternColor GetPattern(SwfPdfObjectManager.PatternKey key)
		{
			PdfPatternColor result;
			// The local cache is tried first. Otherwise the pattern comes from the shared manager
			// and is given a name on this content, and the colour is cached here for the next
			// call.
			if (m_patterns.TryGetValue(key, out result))
			{
				return result;
			}

			Resource<Pattern> resultPattern = default(Resource<Pattern>);
			resultPattern.Value = GetMyObjectManager().GetPattern(key);
			if (resultPattern.Value == null)
			{
				return null;
			}
			resultPattern.Name = this.GetPatternName(resultPattern.Value.Object);
			if (resultPattern.Name == null)
			{
				return null;
			}
			result = new PdfPatternColor(resultPattern);

			m_patterns.Add(key, result);
			return result;
		}

		public void AddPatternFunction(SwfPdfObjectManager.PatternFunctionKey key, PatternFunction func)
		{
			GetMyObjectManager().AddPatternFunction(key, func);
		}

		public PatternFunction GetPatternFunction(SwfPdfObjectManager.PatternFunctionKey key)
		{
			return GetMyObjectManager().GetPatternFunction(key);
		}

		// ------------------------------------------------------------

		public bool GetFontInfoDouble(FontObject obj, string type, out double outV)
		{
			// Reads a font info value as text and parses it with invariant formatting, so a dot is
			// always the decimal separator; returns false when the text does not parse. Example: "
			// -1.5e2 " parses to -150.
			return double.TryParse(this.GetInfo(obj.ID, type),
				NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
				| NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
				| NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out outV);
		}

		public Resource<FontObject> GetFont(string swfFontName, byte swfLangCode, ref bool bold, ref bool italic)
		{
			LanguageType lang;
			// Language code 0 means unset and is resolved from the current thread's culture; codes
			// 1 to 5 map directly, and any other value falls back to Unicode.
			switch (swfLangCode)
			{
				case 0:
					{
						// code is not set
						// try to determine from the current culture
						string culture = Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName;
						// Only the listed culture names select an East Asian language; every other
						// culture gets Unicode rather than Latin.
						switch (culture)
						{
							case "JPN":
								lang = LanguageType.Japanese;
								break;
							case "KOR":
								lang = LanguageType.Korean;
								break;
							case "CHT":
							case "zh-CHT":
								lang = LanguageType.ChineseT;
								break;
							case "CHS":
							case "zh-CHS":
								lang = LanguageType.ChineseS;
								break;
							default:
								lang = LanguageType.Unicode;
								break;
						}
						break;
					}
				case 1:
					lang = LanguageType.Latin;
					break;
				case 2:
					lang = LanguageType.Japanese;
					break;
				case 3:
					lang = LanguageType.Korean;
					break;
				case 4:
					lang = LanguageType.ChineseS;
					break;
				case 5:
					lang = LanguageType.ChineseT;
					break;
				default:
					lang = LanguageType.Unicode;
					break;
			}

			// generic marks the Latin cases where a styled face name is picked here directly.
			// Those fonts are added by name rather than embedded, and their style flags are
			// cleared because the face already carries the style.
			bool generic = false;

			string realFontName;
			// Without a name, a non-Latin language gets the platform's generic serif family, and
			// Latin gets a serif face name chosen from bold and italic.
			if (String.IsNullOrEmpty(swfFontName))
			{
				if (lang != LanguageType.Latin)
				{
					realFontName = FontFamily.GenericSerif.Name;
				}
				else
				{
					realFontName = ChooseFont("Times New Roman",
										   "Times New Roman Bold",
										   "Times New Roman Italic",
										   "Times New Roman Bold Italic", bold, italic);
					bold = false;
					italic = false;
					generic = true;
				}
			}
			else
			{
				// Reserved names starting with an underscore map to generic families. In each
				// Latin-sensitive case, non-Latin languages keep a family name and leave bold and
				// italic for ChooseFont below, while Latin picks a styled face directly. Some
				// other names map to fixed replacement families, and any unlisted name is used as
				// given.
				switch (swfFontName)
				{
					case "_sans":
						if (lang != LanguageType.Latin)
						{
							realFontName = FontFamily.GenericSansSerif.Name;
						}
						else
						{
							realFontName = ChooseFont("Arial",
												   "Arial Bold",
												   "Arial Italic",
												   "Arial Bold Italic", bold, italic);
							bold = false;
							italic = false;
							generic = true;
						}
						break;
					case "Arial":
						if (lang != LanguageType.Latin)
						{
							realFontName = swfFontName;
						}
						else
						{
							realFontName = ChooseFont("Arial",
												   "Arial Bold",
												   "Arial Italic",
												   "Arial Bold Italic", bold, italic);
							bold = false;
							italic = false;
							generic = true;
						}
						break;
					case "_typewriter":
						if (lang != LanguageType.Latin)
						{
							realFontName = FontFamily.GenericMonospace.Name;
						}
						else
						{
							realFontName = ChooseFont("Courier New",
												   "Courier New Bold",
												   "Courier New Italic",
												   "Courier New Bold Italic", bold, italic);
							bold = false;
							italic = false;
							generic = true;
						}
						break;
					case "Courier New":
						if (lang != LanguageType.Latin)
						{
							realFontName = swfFontName;
						}
						else
						{
							realFontName = ChooseFont("Courier New",
												   "Courier New Bold",
												   "Courier New Italic",
												   "Courier New Bold Italic", bold, italic);
							bold = false;
							italic = false;
							generic = true;
						}
						break;
					case "_serif":
						if (lang != LanguageType.Latin)
						{
							realFontName = FontFamily.GenericSerif.Name;
						}
						else
						{
							realFontName = ChooseFont("Times New Roman",
												   "Times New Roman Bold",
												   "Times New Roman Italic",
												   "Times New Roman Bold Italic", bold, italic);
							bold = false;
							italic = false;
							generic = true;
						}
						break;
					case "Times New Roman":
						if (lang != LanguageType.Latin)
						{
							realFontName = swfFontName;
						}
						else
						{
							realFontName = ChooseFont("Times New Roman",
												   "Times New Roman Bold",
												   "Times New Roman Italic",
												   "Times New Roman Bold Italic", bold, italic);
							bold = false;
							italic = false;
							generic = true;
						}
						break;
					case "ｺﾞｼｯｸ":
					case "Gothic":
						realFontName = "Arial Unicode MS";
						break;
					case "_等width":
					case "GothicMB101Std-Light":
						realFontName = "Arial Unicode MS";
						break;
					case "明朝":
					case "Mincho":
						realFontName = "MS Gothic";
						break;
					default:
						realFontName = swfFontName;
						break;
				}
			}

			FontObject obj;
			// Generic Latin faces go to AddFont. Everything else first resolves the family to a
			// concrete face, which may clear bold or italic, and is then embedded.
			if (generic)
			{
				obj = GetMyObjectManager().AddFont(realFontName, lang);
			}
			else
			{
				realFontName = ChooseFont(realFontName, ref bold, ref italic);
				obj = GetMyObjectManager().EmbedFont(realFontName, lang);
			}
			// A font the manager cannot provide gives an empty resource.
			if (obj == null)
			{
				return Resource<FontObject>.Empty;
			}
			return this.GetFont(obj);
		}

		/// <summary>
		/// Picks one of four prepared names by the wanted style. Example: wantBold true and
		/// wantItalic false returns the bold name.
		/// </summary>
		private string ChooseFont(string regular, string bold, string italic, string boldItalic, bool wantBold, bool wantItalic)
		{
			if (wantBold && wantItalic)
			{
				return boldItalic;
			}
			if (wantBold)
			{
				return bold;
			}
			if (wantItalic)
			{
				return italic;
			}
			return regular;
		}

		/// <summary>
		/// Scans the faces of a family and keeps the best match for the wanted style, using weight
		/// 700 as the bold threshold and 400 as the regular target; the first non-null face is the
		/// starting best. It returns that face's PostScript name, or returns fontName unchanged
		/// when the family yields no faces.
		/// </summary>
		private string ChooseFont(string fontName, ref bool bold, ref bool italic)
		{
			int lweight = 400;
			bool litalic = false;
			XFont result = null;
			foreach (XFont f in XFont.FindFamily(fontName))
			{
				if (f == null)
				{
					continue;
				}
				int weight = f.Weight;
				bool ita = f.Italic;
				if (result == null)
				{
					result = f;
					lweight = weight;
					litalic = ita;
					continue;
				}
				// Same slant as the current best. For bold, two faces below 700 compete on
				// closeness to 400; otherwise the lightest face at 700 or above wins. For regular,
				// the face nearest 400 wins. Example with upright faces 400, 700 and 900 and bold
				// wanted: 400 starts, 700 replaces it, and 900 is heavier than 700, so it is
				// skipped.
				if (ita == litalic)
				{
					if (bold)
					{
						if (lweight < 700 && weight < 700)
						{
							if (Math.Abs(weight - 400) < Math.Abs(lweight - 400))
							{
								result = f;
								lweight = weight;
								litalic = ita;
							}
						}
						else
						{
							if (lweight < 700 || (weight >= 700 && weight < lweight))
							{
								result = f;
								lweight = weight;
								litalic = ita;
							}
						}
					}
					else
					{
						if (Math.Abs(weight - 400) < Math.Abs(lweight - 400))
						{
							result = f;
							lweight = weight;
							litalic = ita;
						}
					}
				}
				else
				{
					// Different slant: when bold is wanted, or both faces sit on the same side of
					// 700, the candidate wins only if its slant is the wanted one.
					if (bold || (weight >= 700) == (lweight >= 700))
					{
						if (ita == italic)
						{
							result = f;
							lweight = weight;
							litalic = ita;
						}
					}
					else
					{
						// Otherwise a non-bold face with the wanted slant wins outright. Failing
						// that, while the current best has the wrong slant or is bold, an upright
						// non-bold face is preferred, and after that a face with the wanted slant.
						if (ita == italic && weight < 700)
						{
							result = f;
							lweight = weight;
							litalic = ita;
						}
						else
						{
							if (litalic != italic || lweight >= 700)
							{
								if (!ita && weight < 700)
								{
									result = f;
									lweight = weight;
									litalic = ita;
								}
								else
								{
									if (litalic || lweight >= 700)
									{
										if (ita == italic)
										{
											result = f;
											lweight = weight;
											litalic = ita;
										}
									}
								}
							}
						}
					}
				}
			}
			if (result == null)
			{
				return fontName;
			}
			// Flags are cleared only for styles the chosen face itself has, so what stays set is
			// only what that face lacks.
			if (litalic)
			{
				italic = false;
			}
			if (lweight >= 700)
			{
				bold = false;
			}
			return result.PostScriptName;
		}

		public IndirectObject NewTransparencyIntersectionExtGState(ISwfMatrix gstateMatrix, IndirectObject gstate, IndirectObject mask, RefRectD bounds, out StreamObject outGroup)
		{
			// Builds into a fresh child so the mask content and its resources stay apart from this
			// content; the child still shares the manager.
			SwfPdfGraphics child = this.NewChild();

			if (gstate != null)
			{
				// The clip is first mapped by gstateMatrix; if TransformExtGState returns null,
				// the child is left without a clip.
				gstate = TransformExtGState(gstateMatrix, gstate);
				if (gstate != null)
				{
					Resource<IndirectObject> gstateName = child.AddExtGState(gstate);
					if (!gstateName.IsEmpty)
					{
						child.SetClipExtGState(gstateName);
					}
				}
			}

			PdfName clipName = child.AddPattern(mask);
			if (clipName == null)
			{
				outGroup = null;
				return null;
			}
			bool disposePush = false;
			try
			{
				// FillRectangle reports through disposePush whether it pushed a graphics state,
				// and the matching Restore runs even when filling throws.
				child.FillRectangle(new PdfPatternColor(new Resource<Pattern>(clipName, new Pattern(mask, null))), bounds, ref disposePush);
			}
			finally
			{
				if (disposePush)
				{
					child.Restore();
				}
			}

			StreamObject group = child.NewTransparencyGroup();
			if (group == null)
			{
				outGroup = null;
				return null;
			}

			// outGroup hands the group back so a cached copy can later have its BBox widened.
			IndirectObject gstater = child.NewTransparencyExtGState(group);
			if (gstater == null)
			{
				outGroup = null;
				return null;
			}

			outGroup = group;
			return gstater;
		}

		public IndirectObject NewTransparencyIntersectionExtGState(ISwfMatrix gstateMatrix, IndirectObject gstate, ISwfMatrix matrix, PixMap mask, bool invertibleOnly)
		{
			SwfPdfGraphics child = this.NewChild();

			if (gstate != null)
			{
				gstate = TransformExtGState(gstateMatrix, gstate);
				if (gstate != null)
				{
					Resource<IndirectObject> gstateName = child.AddExtGState(gstate);
					if (!gstateName.IsEmpty)
					{
						child.SetClipExtGState(gstateName);
					}
				}
			}

			// The mask image is drawn only when its matrix is absent, identity or can be
			// concatenated. Otherwise invertibleOnly decides between failing and building the
			// ExtGState from content that holds only the clip.
			if (matrix == null || matrix.IsIdentity || child.TryConcatenateMatrix(matrix))
			{
				PdfName clipName = child.AddXObject(mask);
				if (clipName == null)
				{
					return null;
				}
				child.DoImage(clipName);
			}
			else
			{
				if (invertibleOnly)
				{
					return null;
				}
			}

			IndirectObject gstater = child.NewTransparencyExtGState();
			if (gstater == null)
			{
				return null;
			}

			return gstater;
		}

		public IndirectObject NewTransparencyIntersectionExtGState(ISwfMatrix gstateMatrix, IndirectObject gstate, ISwfMatrix matrix, FormXObject form)
		{
			SwfPdfGraphics child = this.NewChild();

			if (gstate != null)
			{
				gstate = TransformExtGState(gstateMatrix, gstate);
				if (gstate != null)
				{
					Resource<IndirectObject> gstateName = child.AddExtGState(gstate);
					if (!gstateName.IsEmpty)
					{
						child.SetClipExtGState(gstateName);
					}
				}
			}

			// Unlike the image overload, a form whose matrix cannot be applied is simply left out,
			// and the ExtGState is still built.
			if (matrix == null || matrix.IsIdentity || child.TryConcatenateMatrix(matrix))
			{
				Resource<FormXObject> clip = child.AddFormXObject(form);
				if (clip.IsEmpty)
				{
					return null;
				}
				child.DoFormXObject(clip);
			}

			IndirectObject gstater = child.NewTransparencyExtGState();
			if (gstater == null)
			{
				return null;
			}

			return gstater;
		}

		private IndirectObject TransformExtGState(ISwfMatrix matrix, IndirectObject gstate)
		{
			// Any missing or unexpected piece of the soft mask returns the ExtGState unchanged. To
			// be transformed, it must hold an SMask dictionary with a subtype S and a group
			// reference G whose stream has a four-number BBox.
			if (matrix == null || matrix.IsIdentity)
			{
				return gstate;
			}

			DictAtom gsDict = gstate.Atom as DictAtom;
			if (gsDict == null)
			{
				return gstate;
			}
			DictAtom gsGroup = gsDict[PdfName.SMask] as DictAtom;
			if (gsGroup == null)
			{
				return gstate;
			}

			StreamObject softMaskOb;
			Atom blend = gsDict[PdfName.BM];
			Atom softMask = gsGroup[PdfName.S];
			if (softMask == null)
			{
				return gstate;
			}
			RefAtom softMaskGRef = gsGroup[PdfName.G] as RefAtom;
			if (softMaskGRef == null)
			{
				return gstate;
			}
			softMaskOb = this.GetObjectManager().ResolveObject(softMaskGRef.ID) as StreamObject;
			if (softMaskOb == null)
			{
				return gstate;
			}
			DictAtom stream = softMaskOb.Atom as DictAtom;
			if (stream == null)
			{
				return gstate;
			}
			ArrayAtom bbox = stream[PdfName.BBOX] as ArrayAtom;
			if (bbox == null || bbox.Count < 4)
			{
				return gstate;
			}
			// The indexer's default of double.MaxValue marks entries that cannot be read as
			// numbers, and any such entry leaves the ExtGState unchanged.
			RefRectD bounds = new RefRectD(bbox[0, double.MaxValue], bbox[1, double.MaxValue], bbox[2, double.MaxValue], bbox[3, double.MaxValue]);
			if (!(bounds.X < double.MaxValue && bounds.Y < double.MaxValue && bounds.Width < double.MaxValue && bounds.Height < double.MaxValue))
			{
				return gstate;
			}
			// BBox holds corners, so the far corner is turned into a size. Example: [10 20 110 70]
			// gives origin (10,20) with width 100 and height 50.
			bounds.Width = bounds.Width - bounds.X;
			bounds.Height = bounds.Height - bounds.Y;
			SwfPdfGraphics g = this.NewChild();
			// Past this point, failures return null instead of the original, and callers then set
			// no clip.
			if (!g.TryConcatenateMatrix(matrix))
			{
				return null;
			}
			// The mask group is redrawn as a form under the matrix in a new child. It is then
			// wrapped in a new group and ExtGState that keep the original subtype and blend mode.
			Resource<FormXObject> mask = g.AddFormXObject(new FormXObject(softMaskOb, bounds));
			if (mask.IsEmpty)
			{
				return null;
			}
			g.DoFormXObject(mask);
			StreamObject group = g.NewTransparencyGroup();
			if (group == null)
			{
				return null;
			}

			IndirectObject result = g.NewTransparencyExtGState(group, softMask, blend);
			if (result == null)
			{
				return null;
			}

			return result;
		}
	}
}
