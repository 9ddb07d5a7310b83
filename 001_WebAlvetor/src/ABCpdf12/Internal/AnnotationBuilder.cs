/*
 * Builds annotation and form-field objects in an IDoc. Most Make methods add one object with
 * doc.AddObject, fill it through a run of SetInfo calls and return its id. MakeFileLink adds two
 * objects and returns the one holding the rectangle. Rectangles arrive as strings and are parsed
 * with ConversionUtils.RectToDoubles wherever the coordinates must be reordered by min and max.
 * Checkboxes take their two appearance ids from a CheckBoxAppearance, which adds a shared set of
 * objects to its document on first use, so one instance can serve many checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using WebAlvetor.ABCpdf12.Internal.MSOfficeDetails;
namespace WebAlvetor.ABCpdf12.Internal {
	internal static class AnnotationBuilder {
		public static int MakeCheckBox(IDoc doc, string rect, int page, string name, bool isSelected, AnnotationBuilder.CheckBoxAppearance ap) {
			int item = doc.AddObject(ae.amy(-1438937992));
			doc.SetInfo(item, ae.amy(-1438937166), rect);
			// Reading YesId may add the shared font and both appearance objects to doc, but only
			// on the first use of ap. Later checkboxes built with the same ap reuse those ids.
			doc.SetInfo(item, ae.amy(-1438937181), ap.YesId);
			doc.SetInfo(item, ae.amy(-1438937121), ap.NoId);
			doc.SetInfo(item, ae.amy(-1438956588), page);
			doc.SetInfo(item, ae.amy(-1438937141), isSelected ? ae.amy(-1438937117) : ae.amy(-1438937091));
			doc.SetInfo(item, ae.amy(-1438937111), isSelected ? ae.amy(-1438937117) : ae.amy(-1438937091));
			doc.SetInfo(item, ae.amy(-1438933493), name);
			return item;
		}
		public static int MakeTextField(IDoc doc, int page, string rect, double fontSize, string name, string textColor) {
			int item = doc.AddObject(ae.amy(-1438937320));
			// The invariant format provider makes any decimal separator a period, so 10.5 stays
			// 10.5 under any thread culture.
			doc.SetInfo(item, ae.amy(-1438937250), string.Format(NumberFormatInfo.InvariantInfo, ae.amy(-1438937279), fontSize));
			doc.SetInfo(item, ae.amy(-1438933493), name);
			doc.SetInfo(item, ae.amy(-1438937450), textColor);
			doc.SetInfo(item, ae.amy(-1438937166), rect);
			doc.SetInfo(item, ae.amy(-1438956588), page);
			return item;
		}
		public static int MakeComment(IDoc doc, string rect, string name, string author, string contents, DateTime date) {
			int item = doc.AddObject(ae.amy(-1438937448));
			doc.SetInfo(item, ae.amy(-1438937166), rect);
			// When the rect yields at least four numbers, a second, normalized rectangle is
			// written as min x, max y, max x, min y. For example, numbers 100, 200, 50, 20 are
			// passed on as 50, 200, 100, 20. A null or short result skips this step.
			double[] array = ConversionUtils.RectToDoubles(rect);
			if (array != null && array.Length >= 4) {
				double num = Math.Min(array[0], array[2]);
				double num2 = Math.Max(array[0], array[2]);
				double num3 = Math.Max(array[1], array[3]);
				double num4 = Math.Min(array[1], array[3]);
				string value = string.Format(NumberFormatInfo.InvariantInfo, ae.amy(-1438937431), new object[]
				{
					num,
					num3,
					num2,
					num4
				});
				doc.SetInfo(item, ae.amy(-1438937551), value);
			}
			doc.SetInfo(item, ae.amy(-1438937553), author);
			doc.SetInfo(item, ae.amy(-1438933493), name);
			doc.SetInfo(item, ae.amy(-1438960884), contents);
			doc.SetInfo(item, ae.amy(-1438937508), date);
			return item;
		}
		/// <summary>
		/// Widens an existing item's stored bounds to cover rect, and does nothing when rect yields
		/// null or fewer than four numbers. The first two stored values only decrease and the last
		/// two only increase, each compared with the rect's raw number at the same position. For
		/// example, a stored 100 against a new 80 becomes 80. A stored 300 against a new 250 stays
		/// 300. Before a value moves, its companion key is set to an empty string.
		/// </summary>
		public static void MakeCommentIncludeRect(IDoc doc, int item, string rect) {
			double[] array = ConversionUtils.RectToDoubles(rect);
			if (array != null) {
				if (array.Length < 4) {
					return;
				}
				if (doc.GetInfoDouble(item, ae.amy(-1438937522)) > array[0]) {
					doc.SetInfo(item, ae.amy(-1438937475), string.Empty);
					doc.SetInfo(item, ae.amy(-1438937522), array[0]);
				}
				if (doc.GetInfoDouble(item, ae.amy(-1438937496)) > array[1]) {
					doc.SetInfo(item, ae.amy(-1438938745), string.Empty);
					doc.SetInfo(item, ae.amy(-1438937496), array[1]);
				}
				if (doc.GetInfoDouble(item, ae.amy(-1438938702)) < array[2]) {
					doc.SetInfo(item, ae.amy(-1438938719), string.Empty);
					doc.SetInfo(item, ae.amy(-1438938702), array[2]);
				}
				if (doc.GetInfoDouble(item, ae.amy(-1438938660)) < array[3]) {
					doc.SetInfo(item, ae.amy(-1438938677), string.Empty);
					doc.SetInfo(item, ae.amy(-1438938660), array[3]);
				}
				// The eight writes below go to one key in x,y pairs, giving the corners (min x,
				// max y), (max x, max y), (min x, min y) and (max x, min y).
				double num = Math.Min(array[0], array[2]);
				double num2 = Math.Max(array[0], array[2]);
				double num3 = Math.Max(array[1], array[3]);
				double num4 = Math.Min(array[1], array[3]);
				doc.SetInfo(item, ae.amy(-1438938650), num);
				doc.SetInfo(item, ae.amy(-1438938650), num3);
				doc.SetInfo(item, ae.amy(-1438938650), num2);
				doc.SetInfo(item, ae.amy(-1438938650), num3);
				doc.SetInfo(item, ae.amy(-1438938650), num);
				doc.SetInfo(item, ae.amy(-1438938650), num4);
				doc.SetInfo(item, ae.amy(-1438938650), num2);
				doc.SetInfo(item, ae.amy(-1438938650), num4);
			}
		}
		/// <summary>
		/// Creates, once per instance, two appearance objects that share one added font. Both ids
		/// stay -1 until YesId or NoId is first read.
		/// </summary>
		public sealed class CheckBoxAppearance {
			public CheckBoxAppearance(IDoc doc) {
				this.mDoc = doc;
			}
			private void EnsureInit() {
				if (!this.mIsInit) {
					string pattern = (NSettings.GetPrefInt(ae.amy(-1438937622)) != 0) ? ae.amy(-1438937756) : ae.amy(-1438937855);
					int value = this.mDoc.AddFont(ae.amy(-1438966650));
					this.mYesId = this.mDoc.AddObject(pattern);
					this.mDoc.SetInfo(this.mYesId, ae.amy(-1438937868), value);
					this.mDoc.SetInfo(this.mYesId, ae.amy(-1438938089), string.Format(ae.amy(-1438938088), ae.amy(-1438938000)));
					this.mNoId = this.mDoc.AddObject(pattern);
					this.mDoc.SetInfo(this.mNoId, ae.amy(-1438937868), value);
					this.mDoc.SetInfo(this.mNoId, ae.amy(-1438938089), string.Format(ae.amy(-1438938088), ae.amy(-1438961639)));
					// The flag is set only after every step succeeds. If any call above throws,
					// the next read repeats the whole setup and adds a new font and objects.
					this.mIsInit = true;
				}
			}
			public int YesId {
				get {
					this.EnsureInit();
					return this.mYesId;
				}
			}
			public int NoId {
				get {
					this.EnsureInit();
					return this.mNoId;
				}
			}
			private bool mIsInit;
			private IDoc mDoc;
			private int mYesId = -1;
			private int mNoId = -1;
		}
		public static int MakeUriLink(IDoc doc, string rect, string uri) {
			int num = doc.AddObject(ae.amy(-1438938850));
			doc.SetInfo(num, ae.amy(-1438938768), uri);
			doc.SetInfo(num, ae.amy(-1438937166), rect);
			return num;
		}
		public static int MakeComboBox(IDoc doc, string rect, double fontSize, int page, string name, IEnumerable<KeyValuePair<string, string>> options) {
			int item = doc.AddObject(ae.amy(-1438938770));
			doc.SetInfo(item, ae.amy(-1438937250), string.Format(NumberFormatInfo.InvariantInfo, ae.amy(-1438938942), fontSize));
			doc.SetInfo(item, ae.amy(-1438956588), page);
			doc.SetInfo(item, ae.amy(-1438933493), name);
			doc.SetInfo(item, ae.amy(-1438937166), rect);
			// Each option writes a fixed value to one key, then its Key and then its Value to a
			// shared key, so options keep their enumeration order. An empty sequence adds none,
			// and a null one throws NullReferenceException from foreach.
			foreach (KeyValuePair<string, string> keyValuePair in options) {
				doc.SetInfo(item, ae.amy(-1438938898), ae.amy(-1438945298));
				doc.SetInfo(item, ae.amy(-1438939117), keyValuePair.Key);
				doc.SetInfo(item, ae.amy(-1438939117), keyValuePair.Value);
			}
			return item;
		}
		/// <summary>
		/// The path lives on its own object. The returned object holds the rect and refers to that
		/// object by id.
		/// </summary>
		public static int MakeFileLink(IDoc doc, string rect, string path) {
			int item = doc.AddObject(ae.amy(-1438939123));
			doc.SetInfo(item, ae.amy(-1438939101), path);
			int num = doc.AddObject(ae.amy(-1438939051));
			doc.SetInfo(num, ae.amy(-1438937166), rect);
			doc.SetInfo(num, ae.amy(-1438938196), item);
			return num;
		}
	}
}
