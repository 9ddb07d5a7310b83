/*
 * Models a text field on the stage. The constructor copies the field definition's bounds, flags
 * and default text format. Content is kept as HTML, as plain text, or both: each form is derived
 * lazily from the other and cached until a setter replaces it. ExtractText turns HTML into plain
 * text and also reads an align attribute on a leading lowercase p tag into a cached alignment.
 * When a variable name is set, GetString and SetString run a callback through the script context.
 * GetTextSize measures the text with the embedded font's advance table or with GDI+, and
 * auto-sized width, height, bounds and hit tests use that measurement. LineEnumerator splits the
 * text into glyph lines that fit the field width.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine.Execution;




namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfEditText : SwfDisplayObject {
		
		
		/// <summary>
		/// Movie of the defining tag, exposed through the Movie override.
		/// </summary>
		private SwfMovie mMovie;
		
		/// <summary>
		/// Field rectangle from the define tag. GetProperty_Width and GetProperty_Height divide it
		/// by 20 when no auto-size is active.
		/// </summary>
		private RefRectD mBounds;
		
		/// <summary>
		/// Copy of the define-tag flags. Most boolean properties read and write through it, and its
		/// Html member records which content form is authoritative.
		/// </summary>
		private SwfDefineEditTextFlags mEditTextFlags;
		
		private SwfDefineFont2BaseTag mFont;
		
		/// <summary>
		/// Default text format seeded from the define tag. Font name, height, bold and italic are
		/// filled only when the tag has a font.
		/// </summary>
		private SwfData.TextFormat mFormat;
		
		/// <summary>
		/// Null means no length limit. The constructor keeps only positive tag values.
		/// </summary>
		private double? mMaxLength;
		
		private bool mHasBackground;
		
		private Argb mBackground;
		
		private Argb mBorder;
		
		private SwfAutoSize mAutoSize;
		
		private string mVariableName;
		
		/// <summary>
		/// HTML content. It is null after the Text setter, and the Html getter rebuilds it from
		/// mText by encoding.
		/// </summary>
		private string mHtml;
		
		/// <summary>
		/// Plain content. It is null after the Html setter or GetString, and ExtractText rebuilds
		/// it from mHtml.
		/// </summary>
		private string mText;
		
		/// <summary>
		/// Alignment read from a leading p tag by ExtractText. Both content setters clear it, and
		/// when it is null EffectiveAlignment falls back to mFormat.Alignment.
		/// </summary>
		private SwfStringAlignment? mCachedEffectiveAlignment;
		
		public SwfEditText(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj, SwfDefineEditTextTag tag) : 
				base(placeTag, parent, actionObj) {
			mMovie = tag.Movie;
			mBounds = new RefRectD(tag.Bounds);
			mEditTextFlags = tag.EditTextFlags;
			mFormat = new SwfData.TextFormat(true);
			SwfDefineFont2BaseTag font2 = tag.Font;
			// Without a font on the tag, mFont stays null and the format keeps its defaults, so
			// GetTextSize and TryGetLineEnumerator cannot use the embedded-font paths.
			if ((font2!=null)) {
				mFont = font2;
				mFormat.FontName = font2.FontName;
				mFormat.Bold = font2.FontFlags.Bold;
				mFormat.Italic = font2.FontFlags.Italic;
				mFormat.FontHeight = ((double)(tag.FontHeight));
			}
			mFormat.Color = tag.Color;
			mFormat.Alignment = tag.Align;
			mFormat.LeftMargin = ((double)(tag.LeftMargin));
			mFormat.RightMargin = ((double)(tag.RightMargin));
			mFormat.Indent = ((double)(tag.Indent));
			mFormat.Leading = ((double)(tag.Leading));
			// A tag MaxLength of 0 becomes null, meaning unlimited, and 12 becomes 12.
			mMaxLength = ((tag.MaxLength > 0) ? ((double?)(tag.MaxLength)) : ((double?)(null)));
			// The background flag starts from the Border flag. The colours start as a white
			// background and a black border.
			mHasBackground = mEditTextFlags.Border;
			mBackground = Argb.White;
			mBorder = Argb.Black;
			// The define-tag flag can only select Left or None. Right and Center are reachable
			// only through the AutoSize setter.
			mAutoSize = (mEditTextFlags.AutoSize ? SwfAutoSize.Left : SwfAutoSize.None);
			mVariableName = tag.VariableName;
			// The initial text goes into exactly one of the two content fields, chosen by the Html
			// flag.
			if (mEditTextFlags.Html) {
				mHtml = tag.InitialText;
			}
			else {
				mText = tag.InitialText;
			}
		}
		/// <summary>
		/// Pattern used by ExtractText. Each match is replaced by the result of a TagReplacer
		/// callback, and that callback's state is fresh for every extraction.
		/// </summary>
		private static readonly Regex TagRegex = new Regex(@"(<\s*/?\s*font\s*(?:\s+(?<Name>[A-Za-z]+)\s*=(?:\s*'[^']*'|\s*""[^""]*""|[^\s/<>""']+)|[\s<>/=""'])*> | </?\s*(?<Name>p|b|i|u|img|span|a|br|ul|li|st1)(?:\s+(?<Name>[A-Za-z]+)\s*=(?:\s*'[^']*'|\s*""[^""]*""|[^\s/<>""']+)|[\s<>/=""'])*>)", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		/// <summary>
		/// Every capture lands in the single Name group, in order: the tag name, then each size or
		/// face attribute name followed by its value with the quotes and edge whitespace removed.
		/// FindFontAttribute walks them in that order.
		/// </summary>
		private static readonly Regex FontTagRegex = new Regex(@"<\s*/?\s*(?<Name>font)(?:\s+(?<Name>size|face)\s*=(?:'\s*(?<Name>[^']+)\s*'|""\s*(?<Name>[^""]+)\s*""|(?<Name>[^\s<>""']+))|[\s<>/=""'])*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		public override SwfMovie Movie {
			
			get {
				return mMovie;
			}
		}
		
		/// <summary>
		/// With no auto-size the stored width is divided by 20, so 2000 gives 100. Otherwise the
		/// text is measured under the place matrix with divisor 20, and any measurement error is
		/// returned. Null means success.
		/// </summary>
		public override SwfData GetProperty_Width(SwfContext context, out double outV) {
			if ((mAutoSize==SwfAutoSize.None)) {
				outV = (mBounds.Width / 20);
				return null;
			}
			double height;
			return this.GetTextSize(context, 20, out outV, out height);
		}
		
		/// <summary>
		/// Height counterpart of GetProperty_Width. Example: a stored height of 400 gives 20.
		/// </summary>
		public override SwfData GetProperty_Height(SwfContext context, out double outV) {
			if ((mAutoSize==SwfAutoSize.None)) {
				outV = (mBounds.Height / 20);
				return null;
			}
			double width;
			return this.GetTextSize(context, 20, out width, out outV);
		}
		
		public RefRectD Bounds {
			
			get {
				return mBounds;
			}
		}
		
		/// <summary>
		/// Reading Text may first derive plain text from HTML. Null content counts as length 0.
		/// </summary>
		public int Length {
			
			get {
				string text = this.Text;
				if ((text==null)) {
					return 0;
				}
				return text.Length;
			}
		}
		
		public double? MaxLength {
			
			get {
				return mMaxLength;
			}
			set {
				mMaxLength = value;
			}
		}
		
		public bool ForPassword {
			
			get {
				return mEditTextFlags.Password;
			}
			set {
				mEditTextFlags.Password = value;
			}
		}
		
		public bool Multiline {
			
			get {
				return mEditTextFlags.Multiline;
			}
			set {
				mEditTextFlags.Multiline = value;
			}
		}
		
		public bool WordWrap {
			
			get {
				return mEditTextFlags.WordWrap;
			}
			set {
				mEditTextFlags.WordWrap = value;
			}
		}
		
		public bool UseOutlines {
			
			get {
				return mEditTextFlags.UseOutlines;
			}
			set {
				mEditTextFlags.UseOutlines = value;
			}
		}
		
		/// <summary>
		/// Turning HTML off reads Text first, which extracts plain text from the HTML, and then
		/// drops the HTML so the plain text becomes authoritative. Turning it on only sets the
		/// flag, and the Html getter later encodes mText on demand.
		/// </summary>
		public bool InHtml {
			
			get {
				return mEditTextFlags.Html;
			}
			set {
				if ((value==mEditTextFlags.Html)) {
					return;
				}
				if ((value==false)) {
					string text = this.Text;
					if ((mText==null)) {
						mText = text;
					}
					mHtml = null;
				}
				mEditTextFlags.Html = value;
			}
		}
		
		public bool HasBackground {
			
			get {
				return mHasBackground;
			}
			set {
				mHasBackground = value;
			}
		}

        public Argb Background {
			
			get {
				return mBackground;
			}
			set {
				mBackground = value;
			}
		}
		
		public bool HasBorder {
			
			get {
				return mEditTextFlags.Border;
			}
			set {
				mEditTextFlags.Border = value;
			}
		}

        public Argb Border {
			
			get {
				return mBorder;
			}
			set {
				mBorder = value;
			}
		}
		
		public bool NoSelect {
			
			get {
				return mEditTextFlags.NoSelect;
			}
			set {
				mEditTextFlags.NoSelect = value;
			}
		}
		
		public SwfAutoSize AutoSize {
			
			get {
				return mAutoSize;
			}
			set {
				mAutoSize = value;
			}
		}
		
		public string VariableName {
			
			get {
				return mVariableName;
			}
			set {
				mVariableName = value;
			}
		}
		
		public SwfDefineFont2BaseTag Font {
			
			get {
				return mFont;
			}
			set {
				mFont = value;
			}
		}
		
		public SwfData.TextFormat Format {
			
			get {
				return mFormat;
			}
		}
		
		/// <summary>
		/// When there is no HTML but there is plain text, the getter HTML-encodes the text once and
		/// caches the result. The setter makes HTML authoritative and clears the text and the
		/// alignment so both are re-derived on the next read.
		/// </summary>
		public string Html {
			
			get {
				if (((mHtml!=null) 
							|| (mText==null))) {
					return mHtml;
				}
				return (mHtml = HttpUtils.HtmlEncode(mText, false));
			}
			set {
				mHtml = value;
				mText = null;
				mEditTextFlags.Html = true;
				mCachedEffectiveAlignment = null;
			}
		}
		
		/// <summary>
		/// The getter extracts plain text from HTML if no plain text is cached. The setter makes
		/// plain text authoritative, so the Html getter re-encodes it later, and it clears the
		/// cached alignment.
		/// </summary>
		public string Text {
			
			get {
				this.ExtractText();
				return mText;
			}
			set {
				mHtml = null;
				mText = value;
				mEditTextFlags.Html = false;
				mCachedEffectiveAlignment = null;
			}
		}
		
		/// <summary>
		/// Extraction runs first so an align attribute on a leading p tag is known. If plain text
		/// was already cached, no extraction happens, and a null cache falls back to the format
		/// alignment.
		/// </summary>
		public SwfStringAlignment? EffectiveAlignment {
			
			get {
                this.ExtractText();
                return (mCachedEffectiveAlignment != null) ? mCachedEffectiveAlignment : mFormat.Alignment;
            }
        }
        /// <summary>
        /// Markup tokenizer. It skips characters that Utilities.IsTrimmed accepts, returns the
        /// token's start index, and leaves index just after the token, or returns -1 at the end.
        /// '=' and '&gt;' are single-character tokens, '&lt;' absorbs a following '/', and '/'
        /// absorbs a following '&gt;'. Any other run of characters ends at whitespace or at one of
        /// these six delimiters: a single or double quote, '/', '&lt;', '=' or '&gt;'.
        /// </summary>
        private static int NextToken(string text, ref int index) {
			while ((index<text.Length)) {
				if ((Utilities.IsTrimmed(text[index])==false)) {
					int ret = index;
					switch (text[index]) {
						case '=':
						case '>': {
							index++;
							return ret;
						}
						case '<': {
							index++;
							if (((index<text.Length) 
										&& (text[index]=='/'))) {
								index++;
							}
							return ret;
						}
						case '/': {
							index++;
							if (((index<text.Length) 
										&& (text[index]=='>'))) {
								index++;
							}
							return ret;
						}
						// For a quoted token, index is left on the closing quote rather than past
						// it. In "'left'" starting at 0, the call returns 0 and leaves index at 5.
						// An unterminated quote runs to the end of the text.
						case '\'': {
							index = text.IndexOf('\'', (index + 1));
							if ((index<0)) {
								index = text.Length;
							}
							return ret;
						}
						case '"': {
							index = text.IndexOf('"', (index + 1));
							if ((index<0)) {
								index = text.Length;
							}
							return ret;
						}
						default: {
							break;
						}
					}
					for (; true; index++) {
						if (((index==text.Length) 
									|| (Utilities.IsTrimmed(text[index])==true))) {
							return ret;
						}
						switch (text[index]) {
							case '"':
							case '\'':
							case '/':
							case '<':
							case '=':
							case '>': {
								return ret;
							}
							default: {
								break;
							}
						}
					}
				}
				index++;
			}
			return -1;
        }
        /// <summary>
        /// Compares only the slice from start up to limit, ignoring case, and picks the candidate
        /// word by the slice length. "CENTER" (length 6) gives Center. "middle" and any other
        /// length give null.
        /// </summary>
        private static SwfStringAlignment? ParseAlignment(string text, int start, int limit) {
			switch ((limit - start)) {
				case 4: {
					if ((string.Compare(text, start, "left", 0, 4, StringComparison.OrdinalIgnoreCase)==0)) {
						return SwfStringAlignment.Left;
					}
					break;
				}
				case 5: {
					if ((string.Compare(text, start, "right", 0, 5, StringComparison.OrdinalIgnoreCase)==0)) {
						return SwfStringAlignment.Right;
					}
					break;
				}
				case 6: {
					if ((string.Compare(text, start, "center", 0, 6, StringComparison.OrdinalIgnoreCase)==0)) {
						return SwfStringAlignment.Center;
					}
					break;
				}
				case 7: {
					if ((string.Compare(text, start, "justify", 0, 7, StringComparison.OrdinalIgnoreCase)==0)) {
						return SwfStringAlignment.Justify;
					}
					break;
				}
			}
			return null;
        }
        /// <summary>
        /// Runs only when plain text is missing and HTML exists. First, the token sequence must
        /// begin with a lone '&lt;' followed by a one-character token 'p'. Then the attributes are
        /// scanned with a small state machine: match 1 means "align" was seen, and match 2 means
        /// '=' followed it. The first value after that is parsed into the alignment, and the scan
        /// stops.
        /// </summary>
        private void ExtractText() {
            if ((mText != null) || (mHtml == null)) {
                return;
            }
            int index = 0;
            int start = NextToken(mHtml, ref index);
            if ((start >= 0)) {
                // A token of length 2 here is "</", and any first token other than '<' is
                // rejected, so closing tags and leading text skip the alignment scan.
                start = ((((index - start) != 1) || (mHtml[start] != '<')) ? -1 : NextToken(mHtml, ref index));
            }
            if ((start >= 0)) {
                // Only a lowercase single-letter p passes. "<P" or "<para" set start to -1 and
                // skip the scan.
                start = ((((index - start) != 1) || (mHtml[start] != 'p')) ? -1 : NextToken(mHtml, ref index));
            }
            if ((start >= 0)) {
                bool inTag = false;
                int match = 0;
                int next;
                do {
                    switch (mHtml[start]) {
                        case '=': {
                            if ((match == 1)) {
                                match = 2;
                            }
                            else {
                                match = 0;
                                inTag = false;
                            }
                            break;
                        }
                        case '"':
                        case '\'': {
                            // Trace for <p align="center">: the quote token starts at 9 and index
                            // stops on the closing quote at 16. mHtml[15] is 'r', not a quote, so
                            // limit is 16 and ParseAlignment reads characters 10 to 15, "center".
                            // An empty value such as '' fails the index check and resets the
                            // state.
                            if (((inTag && (match == 2)) && (index > (start + 1)))) {
                                int limit = ((mHtml[index - 1] == mHtml[start]) ? (index - 1) : index);
                                mCachedEffectiveAlignment = ParseAlignment(mHtml, start + 1, limit);
                                // Setting index to the end makes the next NextToken return -1,
                                // which ends the loop.
                                index = mHtml.Length;
                            }
                            else {
                                match = 0;
                                inTag = false;
                            }
                            break;
                        }
                        case '/':
                        case '<':
                        case '>': {
                            // Reaching the end of the opening tag, or any other tag, before
                            // finding an align value ends the scan without changing the cached
                            // alignment.
                            index = mHtml.Length;
                            break;
                        }
                        default: {
                            // An unquoted value, as in align=left, is parsed straight from the
                            // token bounds.
                            if ((match == 2)) {
                                if (inTag) {
                                    mCachedEffectiveAlignment = ParseAlignment(mHtml, start, index);
                                    index = mHtml.Length;
                                    break;
                                }
                            }
                            else {
                                // Any word other than a five-letter "align", compared ignoring
                                // case, resets the state, so <p id=x align=right> still finds
                                // right.
                                if ((((index - start) == 5) && (string.Compare(mHtml, start, "align", 0, 5, StringComparison.OrdinalIgnoreCase) == 0))) {
                                    inTag = true;
                                    match = 1;
                                    break;
                                }
                            }
                            match = 0;
                            inTag = false;
                            break;
                        }
                    }
                    next = NextToken(mHtml, ref index);
                    start = next;
                }
                while ((next >= 0));
            }
            // Tag stripping runs whether or not an alignment was found. Its result becomes the
            // cached plain text.
            TagReplacer item = new TagReplacer();
            item.Count = 0;
            item.Open = false;
            mText = SwfEditText.TagRegex.Replace(mHtml, new MatchEvaluator(item.Replace));
        }
        
		/// <summary>
		/// Returns null without running anything when no variable name is set. Otherwise it
		/// discards both cached content forms, so Text and Html are re-derived after the callback.
		/// It then runs the Load callback with no action list. A non-null result is treated as an
		/// error by PreRender and GetTextSize.
		/// </summary>
		public SwfData GetString(SwfContext context) {
			GetStringClosure item = new GetStringClosure();
			item.Context = context;
			item.Owner = this;
			if (string.IsNullOrEmpty(mVariableName)) {
				return null;
			}
			mHtml = null;
			mText = null;
			SwfEnvironment env;
			SwfScopeChain scope;
			// With no owning sprite, the caller's environment and scope chain are used. Otherwise
			// a new environment is built on the sprite, with a scope chain derived from the
			// sprite's action object.
			SwfSprite sprite = this.Sprite;
			if ((sprite==null)) {
				env = item.Context.Environment;
				scope = item.Context.ScopeChain;
			}
			else {
				env = new SwfEnvironment(sprite);
				scope = item.Context.ScopeChain.NewSpriteScopeChain(sprite.ActionObject);
			}
			return item.Context.Run(env, scope, ((List<SwfAction>)(null)), 0u, 0u, new SwfContext.RunMethod(item.Load));
		}
		
		/// <summary>
		/// Same environment and scope selection as GetString, but the cached content is kept and
		/// the Store callback runs instead.
		/// </summary>
		public SwfData SetString(SwfContext context) {
			SetStringClosure item = new SetStringClosure();
			item.Owner = this;
			item.Context = context;
			if (string.IsNullOrEmpty(mVariableName)) {
				return null;
			}
			SwfEnvironment env;
			SwfScopeChain scope;
			SwfSprite sprite = this.Sprite;
			if ((sprite==null)) {
				env = item.Context.Environment;
				scope = item.Context.ScopeChain;
			}
			else {
				env = new SwfEnvironment(sprite);
				scope = item.Context.ScopeChain.NewSpriteScopeChain(sprite.ActionObject);
			}
			return item.Context.Run(env, scope, ((List<SwfAction>)(null)), 0u, 0u, new SwfContext.RunMethod(item.Store));
		}
		
		public SwfData.TextField_StyleSheet GetStyleSheet() {
			return null;
		}
		
		public void SetStyleSheet(SwfData.TextField_StyleSheet sheet) {
		}

        /// <summary>
        /// Results are in the same units as mBounds, because measurement uses divisor 1. The stored
        /// rectangle is returned unchanged when auto-size is off or measurement fails. Example with
        /// X = 0, Width = 2000 and a measured width of 1200: Right gives X = 800, Center gives X =
        /// 400, and Left keeps X = 0.
        /// </summary>
        private void GetAutoSizeXYWidthHeight(SwfContext context, out double outX, out double outY, out double outWidth, out double outHeight) {
            double width;
            double height;
            width = 0;
            height = 0;
            SwfData error = ((mAutoSize == SwfAutoSize.None) ? null : this.GetTextSize(context, 1, out width, out height));
            if (((mAutoSize == SwfAutoSize.None) || (error != null))) {
                outX = mBounds.X;
                outY = mBounds.Y;
                outWidth = mBounds.Width;
                outHeight = mBounds.Height;
            }
            else {
                outWidth = width;
                outHeight = height;
                switch (mAutoSize) {
                    case SwfAutoSize.Right: {
                        outX = ((mBounds.X + mBounds.Width) - width);
                        outY = ((mBounds.Y + mBounds.Height) - height);
                        break;
                    }
                    case SwfAutoSize.Center: {
                        outX = (mBounds.X + ((mBounds.Width - width) / 2));
                        outY = (mBounds.Y + ((mBounds.Height - height) / 2));
                        break;
                    }
                    default: {
                        outX = mBounds.X;
                        outY = mBounds.Y;
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// The auto-sized rectangle is computed first. If a matrix is given, it is then replaced by
        /// the bounds of that rectangle under the matrix.
        /// </summary>
        public override RefRectD GetBounds(SwfContext context, MatrixD matrix) {
			RefRectD retValue = new RefRectD();
			this.GetAutoSizeXYWidthHeight(context, out retValue.X, out retValue.Y, out retValue.Width, out retValue.Height);
			if ((matrix!=null)) {
				matrix.GetRectBounds(retValue, out retValue.X, out retValue.Y, out retValue.Width, out retValue.Height);
			}
			return retValue;
		}
		
		/// <summary>
		/// Left and top edges are inclusive, right and bottom edges exclusive. With X = 0 and Width
		/// = 100, x = 0 hits and x = 100 misses.
		/// </summary>
		public override bool HitTest(SwfContext context, double x, double y) {
			double myX;
			double myY;
			double myWidth;
			double myHeight;
			this.GetAutoSizeXYWidthHeight(context, out myX, out myY, out myWidth, out myHeight);
			return (((x>=myX) 
						&& ((x<(myX + myWidth)) 
						&& ((y>=myY) 
						&& (y<(myY + myHeight))))));
		}
		
		/// <summary>
		/// A negative width or height is normalised first: X = 50 with Width = -30 becomes the span
		/// 20 to 50. The overlap test is strict, so rectangles that only touch an edge do not hit.
		/// </summary>
		public override bool HitTest(SwfContext context, RefRectD rect) {
			double myX;
			double limitX = (rect.X + rect.Width);
			if ((rect.X<=limitX)) {
				myX = rect.X;
			}
			else {
				myX = limitX;
				limitX = rect.X;
			}
			double myY;
			double limitY = (rect.Y + rect.Height);
			if ((rect.Y<=limitY)) {
				myY = rect.Y;
			}
			else {
				myY = limitY;
				limitY = rect.Y;
			}
			double x;
			double y;
			double width;
			double height;
			this.GetAutoSizeXYWidthHeight(context, out x, out y, out width, out height);
			return (((myX<(x + width)) 
						&& ((limitX>x) 
						&& ((myY<(y + height)) 
						&& (limitY>y)))));
		}
		/// <summary>
		/// Only records whether this is the initial advance. Text content is refreshed in PreRender
		/// instead.
		/// </summary>
		protected override void Advance(SwfContext context, bool initial) {
			this._isNewObj = initial;
		}
		
		/// <summary>
		/// Refreshes the bound variable before drawing. A failure is logged through the context and
		/// is not propagated.
		/// </summary>
		public override void PreRender(SwfContext context) {
			if (string.IsNullOrEmpty(mVariableName)) {
				return;
			}
			SwfData error = this.GetString(context);
			if ((error!=null)) {
				context.LogUnhandledException(error);
			}
		}
		
		/// <summary>
		/// Acts only in HTML mode with HTML present, and never touches outBold or outItalic. Font
		/// tags are scanned in order: the first face and the first positive size are taken
		/// independently. Size is multiplied by 20, so size="12" gives 240. Unparsable or
		/// non-positive sizes are skipped, so a later tag can supply one.
		/// </summary>
		public void GetHtmlFont(ref string outFontName, ref double outFontHeight, ref bool outBold, ref bool outItalic) {
			if (((mEditTextFlags.Html==false) 
						|| (mHtml==null))) {
				return;
			}
			string fontName = null;
			string fontSize = null;
			for (Match item = SwfEditText.FontTagRegex.Match(mHtml); item.Success; item = item.NextMatch()) {
				GroupCollection items = item.Groups;
				if ((fontName==null)) {
					string face = SwfEditText.FindFontAttribute(items["Name"].Captures, "face");
					if ((face!=null)) {
						fontName = face;
					}
				}
				if ((fontSize==null)) {
					string size = SwfEditText.FindFontAttribute(items["Name"].Captures, "size");
					double value;
					if (((size!=null) 
								&& ((double.TryParse(size, NumberStyles.AllowLeadingSign | (NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent), NumberFormatInfo.InvariantInfo, out value)==true) 
								&& (0<value)))) {
						outFontHeight = (value * 20);
						fontSize = size;
					}
				}
				// Returns as soon as both values are found. If only a face is found, it is still
				// written after the loop. outFontName is left alone when no tag has a face.
				if (((fontName!=null) 
							&& (fontSize!=null))) {
					outFontName = fontName;
					return;
				}
			}
			if ((fontName!=null)) {
				outFontName = fontName;
			}
		}
		
		/// <summary>
		/// For &lt;font face="Foo" size="12"&gt;, the captures are font, face, Foo, size, 12. The
		/// comparison is case-sensitive, and the pattern only captures a name together with its
		/// value, so the pairs stay aligned.
		/// </summary>
		private static string FindFontAttribute(CaptureCollection captures, string attribute) {
			// The first capture is the tag name; attribute names and values follow in pairs.
			for (int i = 1; ((i + 1) < captures.Count); i += 2) {
				if ((captures[i].Value==attribute)) {
					return captures[(i + 1)].Value;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Convenience overload that takes its width and height from a rectangle.
		/// </summary>
		private static SwfData ScaleSize(ISwfMatrix matrix, int divisor, RefRectD size, out double outWidth, out double outHeight) {
			return SwfEditText.ScaleSize(matrix, divisor, size.Width, size.Height, out outWidth, out outHeight);
		}
		
		/// <summary>
		/// Always returns null; the return type matches the other measurement calls. Without a
		/// matrix it only divides: 2000 by 400 with divisor 20 gives 100 by 20. With a matrix it
		/// takes the bounding box of the rectangle at the origin after transformation, then
		/// divides.
		/// </summary>
		private static SwfData ScaleSize(ISwfMatrix matrix, int divisor, double width, double height, out double outWidth, out double outHeight) {
			if ((matrix==null)) {
				if ((divisor==1)) {
					outWidth = width;
					outHeight = height;
				}
				else {
					outWidth = (width / divisor);
					outHeight = (height / divisor);
				}
				return null;
			}
			double x;
			double y;
			matrix.ToMatrixD().GetRectBounds(0, 0, width, height, out x, out y, out outWidth, out outHeight);
			if ((divisor!=1)) {
				outWidth = (outWidth / divisor);
				outHeight = (outHeight / divisor);
			}
			return null;
		}
		/// <summary>
		/// Height is used as a pixel size. A null or empty name gives the generic serif family. The
		/// names _sans, _typewriter and _serif map to the generic families, a few other names map
		/// to fixed installed font names, and any other name is passed straight to the Font
		/// constructor.
		/// </summary>
		private static Font CreateFont(string name, double height, FontStyle style) {
			if ((string.IsNullOrEmpty(name)==true)) {
				return new Font(FontFamily.GenericSerif, ((float)(height)), style, GraphicsUnit.Pixel);
			}
			switch (name) {
				case "_sans": {
					return new Font(FontFamily.GenericSansSerif, ((float)(height)), style, GraphicsUnit.Pixel);
				}
				case "_typewriter": {
					return new Font(FontFamily.GenericMonospace, ((float)(height)), style, GraphicsUnit.Pixel);
				}
				case "_serif": {
					return new Font(FontFamily.GenericSerif, ((float)(height)), style, GraphicsUnit.Pixel);
				}
				case "ゴシック":
				case "MS Gothic": {
					return new Font("ＭＳ ゴシック", ((float)(height)), style, GraphicsUnit.Pixel);
				}
				case "等幅": {
					return new Font("Courier New", ((float)(height)), style, GraphicsUnit.Pixel);
				}
				case "_Shinmin":
				case "_Mincho": {
					return new Font("ＭＳ 明朝", ((float)(height)), style, GraphicsUnit.Pixel);
				}
			}
			return new Font(name, ((float)(height)), style, GraphicsUnit.Pixel);
		}
		
		/// <summary>
		/// Uses the place tag's matrix, or no matrix when there is no place tag, and always adds
		/// the horizontal padding.
		/// </summary>
		private SwfData GetTextSize(SwfContext context, int divisor, out double outWidth, out double outHeight) {
			return this.GetTextSize(context, ((_placeTag==null) ? null : _placeTag.Matrix), divisor, true, out outWidth, out outHeight);
		}
		
		public SwfData GetTextSize(SwfContext context, ISwfMatrix matrix, int divisor, bool applyExtraSpace, out double outWidth, out double outHeight) {
            Graphics graphics;
            Font font;
            SwfData error;
            double width;
            double xMargin;
            string text;
            string fontName;
            double fontHeight;
            bool bold;
            bool italic;
            // Defaults come from the field format. In HTML mode, GetHtmlFont may override the name
            // and height below.
            fontHeight = mFormat.EffectiveFontHeight;
            bold = mFormat.Bold.GetValueOrDefault(false);
            italic = mFormat.Italic.GetValueOrDefault(false);
            // Horizontal padding is 80 plus both margins: left 40 and right 60 give 180. The width
            // starts at this padding only when applyExtraSpace is set.
            xMargin = (80 + mFormat.LeftMargin.GetValueOrDefault(0) + mFormat.RightMargin.GetValueOrDefault(0));
            width = (applyExtraSpace ? xMargin : ((double)(0)));
            // The embedded-font path needs the outlines flag plus a code table, a layout and an
            // advance table. Otherwise the GDI+ path below is used.
            if ((mEditTextFlags.UseOutlines && ((mFont != null) && ((mFont.CodeTable != null) && ((mFont.FontLayout != null) && (mFont.FontLayout.AdvanceTable != null)))))) {
                char[] codeTable;
                short[] advanceTable;
                int lineCount;
                int index;
                double currentWidth;
                double maxLineWidth;
                // Refreshes the bound variable before reading Text. On failure both outputs are 0
                // and the error is returned.
                error = this.GetString(context);
                if ((error != null)) {
                    outWidth = 0;
                    outHeight = 0;
                    return error;
                }
                text = this.Text;
                // Empty text measures as the padding width with zero height.
                if (string.IsNullOrEmpty(text)) {
                    return ScaleSize(matrix, divisor, width, 0, out outWidth, out outHeight);
                }
                // The name starts as null here, so only an HTML face can set it. A face that
                // differs from the embedded font's name makes the advance table inapplicable, and
                // the result falls back to padding only.
                fontName = null;
                if (mEditTextFlags.Html) {
                    this.GetHtmlFont(ref fontName, ref fontHeight, ref bold, ref italic);
                }
                if ((StaticMath.DoubleIsZeroRelativeToOne(fontHeight) || ((string.IsNullOrEmpty(fontName) == false) && ((string.IsNullOrEmpty(mFont.FontName) == false) && (fontName != mFont.FontName))))) {
                    return ScaleSize(matrix, divisor, width, 0, out outWidth, out outHeight);
                }
                lineCount = 1;
                maxLineWidth = 0;
                currentWidth = 0;
                codeTable = mFont.CodeTable;
                advanceTable = mFont.FontLayout.AdvanceTable;
                double innerSpace = mFormat.LetterSpacing.GetValueOrDefault(0);
                // CR, LF and CRLF each end a line. A trailing CR or LF still adds a line. Letter
                // spacing is added after every glyph, and one spacing is removed when a line ends
                // at a break. Characters missing from the code table add no width.
                for (index = 0; (index < text.Length); index++) {
                    if ((text[index] == '\r')) {
                        lineCount++;
                        if (((index + 1) >= text.Length)) {
                            break;
                        }
                        if (((currentWidth - innerSpace) > maxLineWidth)) {
                            maxLineWidth = (currentWidth - innerSpace);
                        }
                        currentWidth = 0;
                        if ((text[index + 1] == '\n')) {
                            index++;
                        }
                    }
                    else {
                        if ((text[index] == '\n')) {
                            lineCount++;
                            if (((currentWidth - innerSpace) > maxLineWidth)) {
                                maxLineWidth = (currentWidth - innerSpace);
                            }
                            currentWidth = 0;
                        }
                        else {
                            int glyph = Array.IndexOf<char>(codeTable, text[index]);
                            if (((glyph >= 0) && (glyph < advanceTable.Length))) {
                                currentWidth = (currentWidth + (advanceTable[glyph] + innerSpace));
                            }
                        }
                    }
                }
                if ((currentWidth > maxLineWidth)) {
                    maxLineWidth = currentWidth;
                }
                // Advances are scaled by fontHeight / 1024: a widest line of 2048 at height 240
                // adds 480. Height is lines × fontHeight + (lines − 1) × leading, so 3 lines at
                // 240 with leading 40 gives 800.
                return ScaleSize(matrix, divisor, (width + ((maxLineWidth * fontHeight) / 1024)), ((lineCount * fontHeight) + ((lineCount - 1) * mFormat.Leading.GetValueOrDefault(0))), out outWidth, out outHeight);
            }
            else {
                error = this.GetString(context);
                if ((error != null)) {
                    outWidth = 0;
                    outHeight = 0;
                    return error;
                }
                text = this.Text;
                if (string.IsNullOrEmpty(text)) {
                    return ScaleSize(matrix, divisor, width, 0, out outWidth, out outHeight);
                }
                // This path starts from the format's font name, which HTML may replace.
                fontName = mFormat.FontName;
                if (mEditTextFlags.Html) {
                    this.GetHtmlFont(ref fontName, ref fontHeight, ref bold, ref italic);
                }
                if (StaticMath.DoubleIsZeroRelativeToOne(fontHeight) == true) {
                    return ScaleSize(matrix, divisor, width, 0, out outWidth, out outHeight);
                }
                FontStyle style = FontStyle.Regular;
                if ((bold == true)) {
                    style = FontStyle.Bold;
                }
                if ((italic == true)) {
                    style = (style | FontStyle.Italic);
                }
                graphics = null;
                Bitmap image = null;
                font = null;
                SizeF outVal;
                try {
                    font = SwfEditText.CreateFont(fontName, fontHeight, style);
                    // The 1 by 1 bitmap only supplies a Graphics object to measure with. The
                    // finally block disposes it, the graphics and the font on every exit,
                    // including the early return inside the try.
                    image = new Bitmap(1, 1);
                    graphics = Graphics.FromImage(image);
                    if ((mEditTextFlags.WordWrap == false)) {
                        outVal = graphics.MeasureString(text, font);
                    }
                    else {
                        // With word wrap on, the layout width is the field width minus the
                        // padding. If that is not positive, the result is padding only. The layout
                        // height of 1024 × fontHeight only bounds the area.
                        if ((mBounds.Width <= xMargin)) {
                            return ScaleSize(matrix, divisor, width, 0, out outWidth, out outHeight);
                        }
                        outVal = graphics.MeasureString(text, font, new SizeF(((float)((mBounds.Width - xMargin))), ((float)((1024 * fontHeight)))));
                    }
                }
                finally {
                    if ((graphics != null)) {
                        graphics.Dispose();
                    }
                    if ((image != null)) {
                        image.Dispose();
                    }
                    if ((font != null)) {
                        font.Dispose();
                    }
                }
                return ScaleSize(matrix, divisor, (width + outVal.Width), ((double)(outVal.Height)), out outWidth, out outHeight);
            }
        }
        
        /// <summary>
        /// Returns null without embedded font data. The width limit is the field width minus both
        /// margins. Null text becomes empty, so the first MoveNext returns false.
        /// </summary>
        public IEnumerator<IEnumerable<SwfTextRecord.Glyph>> TryGetLineEnumerator() {
			if (((mFont==null) 
						|| ((mFont.CodeTable==null) 
						|| (mFont.FontLayout==null)))) {
				return null;
			}
			double widthLimit = ((mBounds.Width 
						- mFormat.LeftMargin.GetValueOrDefault(0)) - mFormat.RightMargin.GetValueOrDefault(0));
			return new LineEnumerator(mFont, (Text ?? string.Empty), widthLimit);
		}
		
		/// <summary>
		/// Null or empty text leaves outExtent untouched. Ascent and descent are fontHeight × cell
		/// metric / (20 × line spacing). The optional wrap width is multiplied by 20, and the
		/// measured size is divided by 20. Any exception is swallowed, so fields set before the
		/// failure keep their new values.
		/// </summary>
		public static void GetTextExtent(string text, int? width, string fontName, double fontHeight, FontStyle fontStyle, ref TextExtent outExtent) {
			if (string.IsNullOrEmpty(text)) {
				return;
			}
			Graphics graphics = null;
            Bitmap graphImage = null;
            Font font = null;
            SizeF outVal;
            try {
                font = SwfEditText.CreateFont(fontName, fontHeight, fontStyle);
                double scale = (fontHeight / (20 * font.FontFamily.GetLineSpacing(fontStyle)));
                outExtent.Ascent = (scale * font.FontFamily.GetCellAscent(fontStyle));
                outExtent.Descent = (scale * font.FontFamily.GetCellDescent(fontStyle));
                graphImage = new Bitmap(1, 1);
                graphics = Graphics.FromImage(graphImage);
                outVal = ((width == null) ? graphics.MeasureString(text, font) : graphics.MeasureString(text, font, (width.Value * 20)));
                outExtent.Width = (outVal.Width / 20d);
                outExtent.Height = (outVal.Height / 20d);
                return;
            }
            catch {
                return;
            }
            finally {
                if ((graphics != null)) {
                    graphics.Dispose();
                }
                if ((graphImage != null)) {
                    graphImage.Dispose();
                }
                if ((font != null)) {
                    font.Dispose();
                }
            }
        }
        /// <summary>
        /// Result of GetTextExtent: ascent and descent in fontHeight / 20 units, and measured width
        /// and height divided by 20.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        public struct TextExtent {
            
            
            public double Ascent;
            
            public double Descent;
            
            public double Width;
            
            public double Height;
        }
        
        
        
        private sealed partial class LineEnumerator : IEnumerator<IEnumerable<SwfTextRecord.Glyph>>, IEnumerator, IDisposable {
            
            /// <summary>
            /// Source of the advance and kerning tables used by MoveNext.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private SwfDefineFont2BaseTag mFont;
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string mText;
            
            /// <summary>
            /// Line width limit. It is compared against the raw sums of advance and kerning values.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private double mWidthLimit;
            
            /// <summary>
            /// Index just past the last character placed on a line. Each MoveNext continues from
            /// here.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int mPosition;
            
            /// <summary>
            /// A single list reused for every line. MoveNext clears it, so a caller must copy
            /// Current before advancing.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<SwfTextRecord.Glyph> mLine;
            private LineEnumerator() {
				this.mText = string.Empty;
            }
            internal LineEnumerator(SwfDefineFont2BaseTag font2, string text, double width) {
				this.mFont = font2;
                this.mText = text;
                this.mWidthLimit = width;
            }

            /// <summary>
            /// Throws before the first MoveNext and after enumeration ends, because mLine is null
            /// in both states.
            /// </summary>
            public IEnumerable<SwfTextRecord.Glyph> Current {
                get {
                    if ((this.mLine == null)) {
                        throw new InvalidOperationException("No current line.");
                    }
                    return this.mLine;
                }
            }
            public void Dispose() {
            }
            /// <summary>
            /// Builds the next line from advances plus kerning. Each glyph is added one step late,
            /// so the kerning against the following character can be folded into its Advance. A
            /// line always takes at least one glyph, so a glyph wider than the limit still forms a
            /// line. A NextGlyph index at or past the text length means there are no more glyphs.
            /// </summary>
            public bool MoveNext() {
				SwfFontLayout.Kerning[] kerningTable;
				short[] advanceTable;
				double currentWidth;
				short advance;
				short kerningOffset;
				SwfTextRecord.Glyph lastGlyph;
				int glyphIndex;
				if ((this.mPosition >= this.mText.Length)) {
					this.mLine = null;
					return false;
				}
                int charIndex = NextGlyph(out glyphIndex);
                if ((charIndex >= this.mText.Length)) {
                    this.mLine = null;
                    this.mPosition = this.mText.Length;
                    return false;
                }
                int i;
                int startChar = charIndex;
                if ((this.mLine == null)) {
                    this.mLine = new List<SwfTextRecord.Glyph>();
                }
                else {
                    this.mLine.Clear();
                }
                kerningTable = this.mFont.FontLayout.KerningTable;
                advanceTable = this.mFont.FontLayout.AdvanceTable;
                currentWidth = 0;
                kerningOffset = 0;
                lastGlyph = new SwfTextRecord.Glyph();
                for (; true; ) {
                    advance = advanceTable[glyphIndex];
                    currentWidth = (currentWidth + (kerningOffset + advance));
                    // Example with a limit of 1000 and three advances of 400: the third glyph
                    // brings the width to 1200, so the line holds two glyphs. mPosition still
                    // points after the second character, so the third glyph starts the next line.
                    if (((currentWidth > this.mWidthLimit) 
								&& (charIndex > startChar))) {
                        lastGlyph.Advance += kerningOffset;
                        this.mLine.Add(lastGlyph);
                        return true;
                    }
                    if ((charIndex > startChar)) {
                        lastGlyph.Advance += kerningOffset;
                        this.mLine.Add(lastGlyph);
                    }
                    lastGlyph.Index = ((uint)(glyphIndex));
                    lastGlyph.Advance = advance;
                    kerningOffset = 0;
                    this.mPosition = (charIndex + 1);
                    if ((charIndex >= (this.mText.Length - 1))) {
                        this.mLine.Add(lastGlyph);
                        return true;
                    }
                    int nextGlyph;
                    int next = NextGlyph(out nextGlyph);
                    if ((next >= this.mText.Length)) {
                        this.mLine.Add(lastGlyph);
                        this.mPosition = this.mText.Length;
                        return true;
                    }
                    // The kerning table is scanned linearly and the first pair matching the
                    // current and next characters wins. Its adjustment is added to the running
                    // width and to this glyph's advance once the next glyph is processed.
                    if ((kerningTable != null)) {
                        for (i = 0; (i < kerningTable.Length); i++) {
                            if (((kerningTable[i].Code1==this.mText[charIndex]) 
										&& (kerningTable[i].Code2==this.mText[next]))) {
                                kerningOffset = kerningTable[i].Adjustment;
                                break;
                            }
                        }
                    }
                    glyphIndex = nextGlyph;
                    charIndex = next;
                }
            }
            /// <summary>
            /// Only rewinds the position. mLine keeps its last contents until the next MoveNext.
            /// </summary>
            public void Reset() {
                this.mPosition = 0;
            }
        }
        
        private sealed partial class TagReplacer {
            
            /// <summary>
            /// Per-extraction state for the tag replacement callback. ExtractText creates a new
            /// instance with Count 0 and Open false each time.
            /// </summary>
            public int Count;
            
            public bool Open;
        }
        
        private sealed partial class SetStringClosure {
            
            /// <summary>
            /// Carries the owner and context into the Store callback run by SetString.
            /// </summary>
            public SwfEditText Owner;
            
            public SwfContext Context;
        }
        
        private sealed partial class GetStringClosure {
            
            /// <summary>
            /// Carries the context and owner into the Load callback run by GetString.
            /// </summary>
            public SwfContext Context;
            
            public SwfEditText Owner;
        }
    }
}
