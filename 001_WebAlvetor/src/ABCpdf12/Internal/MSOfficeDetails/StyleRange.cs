using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails {
	/// <summary>
	/// Saved font style of a (COM) range.
	/// </summary>
	internal sealed class StyleRange {
		public DispatcherObject Range;

		public object Color;
		public object Underline;
		public object Bold;

		/// <summary>
		/// Test for mixed styles, which are reported as 9999999.
		/// </summary>
		public bool IsUndefined {
			// Each value is unboxed as int, so a property value of another type throws
			// InvalidCastException.
			get { return (int)Color == 9999999 || (int)Underline == 9999999 || (int)Bold == 9999999; }
		}

		/// <summary>
		/// Save the font styles of the characters in the range.
		/// </summary>
		public static List<StyleRange> Save(DispatcherObject range) {
			return Save(range.GetProp("Characters"), new List<StyleRange>());
		}

		/// <summary>
		/// Save the font styles of the range, splitting ranges with mixed styles.
		/// </summary>
		public static List<StyleRange> Save(DispatcherObject range, List<StyleRange> res) {

			using(DispatcherObject font = range.GetProp("Font")) {
				StyleRange item = new StyleRange();
				item.Range = range;
				item.Color = font.GetPropValue("Color");
				item.Underline = font.GetPropValue("Underline");
				item.Bold = font.GetPropValue("Bold");
				if (item.IsUndefined) {
					// Split range in two halves when styles are mixed
					int start = (int)range.GetPropValue("Start");
					int end = (int)range.GetPropValue("End");
					// Example: Start 10, End 15 gives half 2, splitting into 10 to 12 and 12 to
					// 15.
					int half = (end - start) / 2;
					// A mixed range shorter than two characters is dropped and its style is not
					// saved.
					if (half > 0) {
						DispatcherObject range1 = range.GetProp("Characters");
						range1.Call("SetRange", start, start + half);
						Save(range1, res);
						DispatcherObject range2 = range.GetProp("Characters");
						range2.Call("SetRange", start + half, end);
						Save(range2, res);
					}
					// A mixed range itself is never added; only its uniform pieces are.
					return res;
				}
				res.Add(item);
			}
			return res;
		}

		/// <summary>
		/// Restore the saved font styles and release the ranges.
		/// </summary>
		public static void Restore(List<StyleRange> needStyles) {

			// Restore style range colors
			for (int i = 0; i < needStyles.Count; i++) {
				StyleRange item = needStyles[i];
				// Styles are set back in the order they were saved.
				using(DispatcherObject font = item.Range.GetProp("Font")) {
					font.SetProp("Color", item.Color);
					font.SetProp("Underline", item.Underline);
					font.SetProp("Bold", item.Bold);
				}
				// Finished with this range, so we can dispose of COM object
				item.Range.Dispose();
			}
			// The list is emptied because its ranges are disposed and must not be restored again.
			needStyles.Clear();
		}
	}
}
