/*
 * Represents one request or response passed between processes as a single text line: a MSG_TYPE
 * token followed by NAME|value tokens, joined by the 0x1F unit separator. A new request gets a
 * fresh GUID, the process ID and the managed thread ID. The parsing constructor rebuilds a message
 * from such a line and clears IsValid when a token is malformed. Fields are kept in a
 * SortedDictionary, so ToString writes them in Field enum order after the type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
    class ABCChromeMessage
    {
        public enum Field
	    {
		    MSG_TYPE = 0,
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
		    ADD_FORMS,
		    ADD_TAGS,
		    ADD_IDS,
		    ADD_NAMES,
		    BROWSER_WIDTH,
		    INITIAL_WIDTH,
		    PAGE_WIDTH,
		    PAGE_HEIGHT,
		    ASPECT_RATIO,
            DISABLE_WEB_SECURITY,
            IGNORE_CERT_ERRORS,
            CHROME_PREFS_JSON,
            ACCESS_RULES,
            ATTACH_DEBUGGER,
            WAIT_FOR_DEBUGGER,
		    ERROR,
            PDF_PATH,
		    ACTUAL_URL,
		    SCRIPT_RETVAL,
            HTTP_STATUS,
		    INVALID_FIELD
	    };

        public enum MsgType
        {
            REQUEST = 0,
		    RESPONSE,
            INVALID_FIELD
        };

        MsgType _msgType;

        bool _isValid;
        /// <summary>
        /// Holds every field except MSG_TYPE, which lives in _msgType. Unset fields are absent, and
        /// Get returns an empty string for them.
        /// </summary>
        SortedDictionary<Field, String> _fields;

        public ABCChromeMessage()
        {
            _fields = new SortedDictionary<Field, string>();
            Type = MsgType.REQUEST;
            // The GUID is what the receiving side uses to match a response to this request.
            _fields[Field.GUID] = Guid.NewGuid().ToString();
            _fields[Field.PID] = Process.GetCurrentProcess().Id.ToString();
            _fields[Field.THREAD_ID] = Thread.CurrentThread.ManagedThreadId.ToString();
            IsValid = true;
        }

        public ABCChromeMessage(String msgData)
        {
            _fields = new SortedDictionary<Field, string>();
            IsValid = true;
            Parse(msgData);
        }

        /// <summary>
        /// When the parse gives a number outside Field, such as the token "99", the result becomes
        /// INVALID_FIELD.
        /// </summary>
        protected Field GetFieldId(String token)
        {
            Field res;
            Enum.TryParse<Field>(token, out res);
            if (!Enum.IsDefined(typeof(Field), res))
            {
                res = Field.INVALID_FIELD;
            }
            return res;
        }

        protected MsgType GetMsgType(String token)
        {
            MsgType res;
            Enum.TryParse<MsgType>(token, out res);
            if (!Enum.IsDefined(typeof(MsgType), res))
            {
                res = MsgType.INVALID_FIELD;
            }
            return res;
        }

        /// <summary>
        /// For a request holding only GUID g, this gives "MSG_TYPE|REQUEST", the separator, then
        /// "GUID|g". A value containing 0x1F would split into separate tokens when parsed back.
        /// </summary>
        public override string ToString()
        {
            string res = Field.MSG_TYPE.ToString() + '|' + Type.ToString();
            foreach(var pair in _fields)
            {
                res += '\x1F'; //unit seperator
                res += pair.Key.ToString() + '|' + pair.Value;
            }
            return res;
        }

        protected void Parse(String msgData)
        {
            String[] tokens = msgData.Split('\x1F'); //unit seperator
            int pos;
            Field fieldId;
            foreach (String token in tokens)
            {
                // Splits at the first '|', so a value may itself contain '|'. A token with no '|',
                // such as the empty one left by a trailing separator, keeps INVALID_FIELD and so
                // marks the message invalid.
                pos = token.IndexOf('|');
                fieldId = Field.INVALID_FIELD;
                if (pos != -1 && pos < token.Length)
                {
                    // Names are upper-cased first, so "guid|x" is read as GUID.
                    fieldId = GetFieldId(token.Substring(0, pos).ToUpper());
                    if (fieldId == Field.MSG_TYPE) //handle message type tag
                    {
                        Type = GetMsgType(token.Substring(pos + 1));
                    }
                    else //handle other tags
                    {
                        _fields[fieldId] = token.Substring(pos + 1);
                    }
                }
                // Type stays REQUEST until a MSG_TYPE token sets it. One bad token clears IsValid
                // for the whole message, but the loop still goes on storing the later fields.
                if (Type == MsgType.INVALID_FIELD || fieldId == Field.INVALID_FIELD)
                {
                    IsValid = false;
                }
            }
        }

        public String Get(Field fieldId)
        {
            string res = string.Empty;
            if (_fields.ContainsKey(fieldId))
            {
                res = _fields[fieldId];
            }
            
            return res;
        }

        /// <summary>
        /// With required set, a null value is stored as an empty string, so the field is always
        /// written. Otherwise a null or empty value removes the field, so ToString leaves it out
        /// entirely.
        /// </summary>
        public void Set(bool required, Field fieldId, String value)
        {
            //nulls are treated sometimes different than "false", this is why we have to have that
            if (required)
            {
                if(value == null)
                {
                    value = string.Empty;
                }
            }
            else if (string.IsNullOrEmpty(value))
            {   
                _fields.Remove(fieldId);
                return;
            }
            _fields[fieldId] = value;
        }

        public MsgType Type
        {
            get { return _msgType; }
            protected set { _msgType = value; }
        }

        public bool IsValid
        {
            get { return _isValid; }
            protected set { _isValid = value; }
        }
		
	}

}
