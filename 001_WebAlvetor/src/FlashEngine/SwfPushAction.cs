/*
 * Push actions place constant values on the execution stack. Many pushes a list in order and One
 * pushes a single value. The two Unknown forms can print their data but return a type error when
 * executed. Each value is converted with ToData first, and a non-null result from ToData is an
 * error returned instead of the push.
 */
using am = WebAlvetor.ABCpdf14.am;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Text;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfPushAction : SwfAction {

		protected SwfPushAction() {}

		public override SwfActionType ActionType {
			get {
				return SwfActionType.Push;
			}
		}

		public sealed class Many : SwfPushAction {

			public List<SwfFreeData> ValueList;

			public Many() {}

			public override string ToString() {
				var v3 = new StringBuilder( am.bkj(1513016318) );
				v3.Append( ' ' );
				this.AppendValues( v3, this.ValueList );
				return v3.ToString();
			}

			/// <summary>
			/// Pushes values from first to last, so the last list entry ends on top. An error that
			/// ErrorIsNullOrSilent accepts lets the loop go on. Any other error ends the loop at
			/// once and leaves the earlier values pushed.
			/// </summary>
			public override SwfData Execute( SwfContext context ) {
				for (int v1 = 0, v2 = this.ValueList.Count; v1 < v2; v1++) {
					SwfData v;
					// Because of the ??, Push runs only when ToData returned null; a conversion
					// error skips the push for that value.
					var v5 = this.ValueList[v1].ToData( context, out v ) ?? context.Push( v );
					if (!context.ErrorIsNullOrSilent( v5 )) return v5;
				}
				return null;
			}
		}

		public sealed class One : SwfPushAction {

			public SwfFreeData Value;

			public One() {}

			public override string ToString() {
				return am.bkj(1512700814) + this.Value.ToString();
			}

			public override SwfData Execute( SwfContext context ) {
				SwfData v;
				return this.Value.ToData( context, out v ) ?? context.Push( v );
			}
		}

		public sealed class UnknownMany : SwfPushAction {

			public List<SwfFreeData> DataList;

			public UnknownMany() {}

			public override string ToString() {
				var v = new StringBuilder( am.bkj(1513016318) );
				v.Append( ' ' );
				this.AppendValues( v, this.DataList );
				return v.ToString();
			}

			/// <summary>
			/// The boolean passed here is false, while UnknownOne passes true; the two forms differ
			/// only in that argument.
			/// </summary>
			public override SwfData Execute( SwfContext context ) {
				return context.NewTypeErrorIn( false, am.bkj(1513016318) );
			}
		}

		public sealed class UnknownOne : SwfPushAction {

			public SwfFreeData.Unknown Data;

			public UnknownOne() {}

			public override string ToString() {
				return am.bkj(1512700814) + this.Data.ToString();
			}

			public override SwfData Execute( SwfContext context ) {
				return context.NewTypeErrorIn( true, am.bkj(1513016318) );
			}
		}

		/// <summary>
		/// Writes nothing for an empty list, so ToString then ends right after the space. Later
		/// entries are each preceded by the separator string.
		/// </summary>
		private void AppendValues( StringBuilder sb, List<SwfFreeData> list ) {
			if (list.Count > 0) {
				sb.Append( list[0] );
				for (int v1 = 1; v1 < list.Count; v1++) {
					sb.Append( am.bkj(1512983197) ).Append( list[v1] );
				}
			}
		}
	}
}
