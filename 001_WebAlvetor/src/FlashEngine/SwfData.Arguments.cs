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
			internal sealed partial class ayg
			{
				/// <summary>The state: 0 before the first move, 1 to 3 after a yield, -1 or -3 while moving, -2 at the end.</summary>
				int qju;
				KeyValuePair<string, SwfMemberSource> qjv;
				readonly SwfData.Arguments qjx;
				NumberFormatInfo qjy;
				uint qjz;
				IEnumerator<KeyValuePair<string, SwfMemberSource>> qka;

				public ayg(SwfData.Arguments arguments)
				{
					qjx = arguments;
				}

				KeyValuePair<string, SwfMemberSource> IEnumerator<KeyValuePair<string, SwfMemberSource>>.Current => qjv;

				object IEnumerator.Current => qjv;

				void IEnumerator.Reset()
				{
					throw new NotSupportedException();
				}

				void IDisposable.Dispose()
				{
					qkb();
				}

				/// <summary>
				/// Ends the enumeration, releasing the properties' enumerator when it is open.
				/// </summary>
				void qkb()
				{
					qju = -2;
					if (qka != null)
					{
						qka.Dispose();
						qka = null;
					}
				}

				IEnumerator<KeyValuePair<string, SwfMemberSource>> IEnumerable<KeyValuePair<string, SwfMemberSource>>.GetEnumerator()
				{
					return qju == 0 ? this : new ayg(qjx);
				}

				IEnumerator IEnumerable.GetEnumerator()
				{
					return ((IEnumerable<KeyValuePair<string, SwfMemberSource>>)this).GetEnumerator();
				}
			}
		}
	}
}
