using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData
	{
		public sealed partial class Arguments
		{
			/// <summary>
			/// Enumerates the arguments object's own members: the slots shared with the activation,
			/// then the remaining slots, then the ordinary properties.
			/// </summary>
			internal sealed partial class OwnMembersEnumerator
			{
				/// <summary>The state: 0 before the first move, 1 to 3 after a yield, -1 or -3 while moving, -2 at the end.</summary>
				int _state;
				KeyValuePair<string, SwfMemberSource> _current;
				readonly SwfData.Arguments _arguments;
				NumberFormatInfo _numberFormat;
				uint _index;
				IEnumerator<KeyValuePair<string, SwfMemberSource>> _propertiesEnumerator;

				public OwnMembersEnumerator(SwfData.Arguments arguments)
				{
					_arguments = arguments;
				}

				KeyValuePair<string, SwfMemberSource> IEnumerator<KeyValuePair<string, SwfMemberSource>>.Current => _current;

				object IEnumerator.Current => _current;

				void IEnumerator.Reset()
				{
					throw new NotSupportedException();
				}

				void IDisposable.Dispose()
				{
					End();
				}

				/// <summary>
				/// Ends the enumeration, releasing the properties' enumerator when it is open.
				/// </summary>
				void End()
				{
					_state = -2;
					if (_propertiesEnumerator != null)
					{
						_propertiesEnumerator.Dispose();
						_propertiesEnumerator = null;
					}
				}

				IEnumerator<KeyValuePair<string, SwfMemberSource>> IEnumerable<KeyValuePair<string, SwfMemberSource>>.GetEnumerator()
				{
					return _state == 0 ? this : new OwnMembersEnumerator(_arguments);
				}

				IEnumerator IEnumerable.GetEnumerator()
				{
					return ((IEnumerable<KeyValuePair<string, SwfMemberSource>>)this).GetEnumerator();
				}
			}
		}
	}
}
