/*
 * Holds one message as a type plus a sorted field-to-string map and converts it to and from one
 * line of text. Fields are separated by char 31 and each is written as NAME|value, with MSG_TYPE
 * first and the rest in enum order. Parsing does not throw on bad content: unknown names or types,
 * segments without '|' and repeated fields set IsValid to false, and the remaining segments are
 * still read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal.Chrome {
	internal sealed class ABCChromeMessage {
		public enum MsgType {
			REQUEST,
			RESPONSE,
			PROGRESS,
			INVALID_FIELD
		}
		public enum Field {
			MSG_TYPE,
			GUID,
			PID,
			THREAD_ID,
			URL,
			TIMEOUT,
			REPAINT_DELAY,
			REPAINT_TIMEOUT,
			DISABLE_BACKGROUND,
			USE_JAVASCRIPT,
			ON_LOAD_SCRIPT,
			BASE_URI,
			CSS_MEDIA,
			GENERATE_TAGGED,
			GENERATE_OUTLINE,
			ADD_FORMS,
			ADD_TAGS,
			ADD_IDS,
			ADD_NAMES,
			BROWSER_WIDTH,
			INITIAL_WIDTH,
			PAGE_WIDTH,
			PAGE_HEIGHT,
			ASPECT_RATIO,
			MARGIN_TOP,
			MARGIN_RIGHT,
			MARGIN_BOTTOM,
			MARGIN_LEFT,
			HEADER_TEMPLATE,
			FOOTER_TEMPLATE,
			LANDSCAPE,
			PREFER_CSS_PAGE_SIZE,
			DISABLE_WEB_SECURITY,
			IGNORE_CERT_ERRORS,
			CHROME_PREFS_JSON,
			ACCESS_RULES,
			ALLOWED_SCHEMES,
			ATTACH_DEBUGGER,
			WAIT_FOR_DEBUGGER,
			ERROR,
			PDF_PATH,
			ACTUAL_URL,
			SCRIPT_RETVAL,
			HTTP_STATUS,
			INVALID_FIELD,
		}

		bool _is_valid;
		public readonly MsgType Type;
		SortedDictionary<Field, string> _body;

		/// <summary>
		/// A new request carries a fresh GUID, which Receive matches responses against, plus the
		/// sender's process and thread ids.
		/// </summary>
		public ABCChromeMessage() {
			this._body = new SortedDictionary<Field, string>();
			this.Type = MsgType.REQUEST;
			this._body[Field.GUID] = Guid.NewGuid().ToString();
			this._body[Field.PID] = Process.GetCurrentProcess().Id.ToString(); ;
			this._body[Field.THREAD_ID] = Thread.CurrentThread.ManagedThreadId.ToString();
			this.SetIsValid(true);
		}
		/// <summary>
		/// Only the text before the first '|' is the name, so a value may itself contain '|'.
		/// Without a MSG_TYPE segment, Type keeps its default, REQUEST. For example,
		/// MSG_TYPE|RESPONSE, char 31, GUID|abc gives a valid RESPONSE whose GUID is abc.
		/// </summary>
		public ABCChromeMessage(string msg) {
			this._body = new SortedDictionary<Field, string>();
			this.SetIsValid(true);

			bool isType = false;
			foreach (var fieldStr in msg.Split('\u001F')) {

				int pos = fieldStr.IndexOf('|');
				Field field = Field.INVALID_FIELD;
				if (pos != -1 && pos < fieldStr.Length) {
					// Names are upper-cased before matching, but type values must match exactly as
					// written.
					field = strToField(fieldStr.Substring(0, pos).ToUpperInvariant());

					if (field == Field.MSG_TYPE) {
						if (isType)
							this.SetIsValid(false);
						isType = true;
						this.Type = strToType(fieldStr.Substring(pos + 1));
					}
					else {
						if (this._body.ContainsKey(field))
							this.SetIsValid(false);
						this._body[field] = fieldStr.Substring(pos + 1);
					}
				}

				if (this.Type == MsgType.INVALID_FIELD || field == Field.INVALID_FIELD)
					this.SetIsValid(false);
			}
		}
		static Field strToField(string s) {
			if (s == null || !Enum.IsDefined(typeof(Field), s))
				return Field.INVALID_FIELD;
			return (Field)Enum.Parse(typeof(Field), s);
		}
		static MsgType strToType(string s) {
			if (s == null || !Enum.IsDefined(typeof(MsgType), s))
				return MsgType.INVALID_FIELD;
			return (MsgType)Enum.Parse(typeof(MsgType), s);
		}

		public string Serialize() {
			var sb = new StringBuilder();
			sb.Append(Field.MSG_TYPE.ToString()).Append('|').Append(this.Type.ToString());
			foreach (var kv in this._body) {
				sb.Append((char)31);
				sb.Append(kv.Key.ToString()).Append('|').Append(kv.Value);
			}
			return sb.ToString();
		}

		/// <summary>
		/// An absent field reads as an empty string, the same as a field stored empty.
		/// </summary>
		public string Get(Field field) {
			string f = string.Empty;
			if (this._body.ContainsKey(field))
				f = this._body[field];
			return f;
		}
		public void Set(bool required, Field field, string value) {
			this.maybe_put(required, field, value);
		}
		/// <summary>
		/// A required field is always stored, with null turned into empty. An optional null or
		/// empty value removes the field so Serialize omits it.
		/// </summary>
		void maybe_put(bool required, Field field, string value) {
			if (required) {
				if (value == null)
					value = string.Empty;
			}
			else {
				if (string.IsNullOrEmpty(value)) {
					this._body.Remove(field);
					return;
				}
			}
			this._body[field] = value;
		}

		public bool IsValid {
			get {
				return this._is_valid;
			}
		}
		void SetIsValid(bool value) {
			this._is_valid = value;
		}
	}
}
