using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12 {
		[Category ("Settings")]
		[Description ("The collection of HTML parameter names and values.")]
		public sealed partial class HtmlParameterDictionary : IDictionary<string,HtmlParameter>, IDictionary {
				
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				List<int> overriddenIndices;
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				Dictionary<string,ParameterEntry> entries;
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				int removedCount;
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				KeyCollection keys;
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				ValueCollection values;
				
				[Category ("Settings")]
				[Description ("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
				public HtmlParameterDictionary () 				{
						entries = new Dictionary<string,ParameterEntry> ();
				}
				
				[Category ("Settings")]
				[Description ("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
				public HtmlParameterDictionary (int capacity) 				{
						entries = new Dictionary<string,ParameterEntry> (capacity);
				}
				
				[Category ("Settings")]
				[Description ("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
				public HtmlParameterDictionary (IEqualityComparer<string> comparer) 				{
						entries = new Dictionary<string,ParameterEntry> (comparer);
				}
				
				[Category ("Settings")]
				[Description ("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
				public HtmlParameterDictionary (int capacity, IEqualityComparer<string> comparer) 				{
						entries = new Dictionary<string,ParameterEntry> (capacity, comparer);
				}
				
				[Category ("Settings")]
				[Description ("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
				public HtmlParameterDictionary (IDictionary<string,HtmlParameter> dictionary) 					: this (dictionary, EqualityComparer<string>.Default) 				{
				}
				
				[Category ("Settings")]
				[Description ("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
				public HtmlParameterDictionary (IDictionary<string,HtmlParameter> dictionary, IEqualityComparer<string> comparer) 				{
						if ((dictionary == null)) {
								throw new ArgumentNullException (am.bkj(1513024084));
						}
						entries = new Dictionary<string,ParameterEntry> (dictionary.Count, comparer);
						foreach (KeyValuePair<string,HtmlParameter> pair in dictionary) {
								this.Add(pair.Key, pair.Value);
						}
				}
				
#if (!CleanSource)
				internal HtmlParameterDictionary (int size, nint list, int count, bool caseSensitive)
				{
						entries = (caseSensitive ? new Dictionary<string,ParameterEntry> (StringComparer.Ordinal) : new Dictionary<string,ParameterEntry> (StringComparer.OrdinalIgnoreCase));
						for (int i = 0 ; i < count ; i++) {
								HtmlParameterStruct param = HtmlParameterStruct.FromSourcePtr(size,list,i);
								ParameterEntry entry;
								if (!entries.TryGetValue (param.Name, out entry)) {
										if (param.State != 1) // Not Removed?
												entries [param.Name] = new ParameterEntry (param);
										else {
												entries[param.Name] = new ParameterEntry (i);
												removedCount ++;
										}
								} else { // Overriding
										if (overriddenIndices == null) {
												overriddenIndices = new List<int>();
										}
										overriddenIndices.Add (entry.Index);
										if (entry.State == tv.Removed) removedCount--;

										if (param.State != 1) // Not Removed?
												entry.emt (param);
										else {
												entry.emt (i);
												removedCount ++;
										}
								}
						}
				}

				internal void GetModifications(out int[] outRemoveList, out HtmlParameterStruct[] outModifyList)
				{
					int totalRemove = removedCount;
					int mainElements = 0;
					if (overriddenIndices != null) { mainElements = overriddenIndices.Count; totalRemove += overriddenIndices.Count; }
					int n = 0;
					int[] removeList = null;
					if (totalRemove > 0) {
						removeList = new int[totalRemove];
						if (overriddenIndices != null) overriddenIndices.CopyTo(removeList);
					}
					List<HtmlParameterStruct> modifyList = null;
					foreach (KeyValuePair<string,ParameterEntry> kvp in entries) {
						if (kvp.Value.State == tv.Removed) {
							removeList[mainElements+n] = kvp.Value.Index;
							n ++;
						} else if (kvp.Value.State != tv.None) {
							if (modifyList == null) modifyList = new List<HtmlParameterStruct> ();
							modifyList.Add(kvp.Value.emt(kvp.Key));
						}
					}
					if (removeList != null) Array.Sort (removeList);
					outRemoveList = removeList;
					outModifyList = (modifyList != null ? modifyList.ToArray() : null); 
				}
#endif
				
				[Category ("Settings")]
				[Description ("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
				public IEqualityComparer<string> Comparer {
						get {
								return entries.Comparer;
						}
				}
				
				[Category ("Settings")]
				[Description ("Gets a collection containing the keys.")]
				public KeyCollection Keys {
						get {
								if ((keys == null)) {
										keys = new KeyCollection (this);
								}
								return keys;
						}
				}
				
				[Category ("Settings")]
				[Description ("Gets a collection containing the values.")]
				public ValueCollection Values {
						get {
								if ((values == null)) {
										values = new ValueCollection (this);
								}
								return values;
						}
				}
				
				[Category ("Settings")]
				[Description ("Determines whether the HtmlParameterDictionary contains a specific value.")]
				public bool ContainsValue (HtmlParameter value) 				{
						if ((this.Count <= 0)) {
								return false;
						}
						foreach (ParameterEntry v in entries.Values) {
								if (((v.State != tv.Removed) && value.Equals(v.Parameter))) {
										return true;
								}
						}
						return false;
				}
				
				ICollection<string> IDictionary<string,HtmlParameter>.Keys {
						get {
								return this.Keys;
						}
				}
				
				ICollection<HtmlParameter> IDictionary<string,HtmlParameter>.Values {
						get {
								return this.Values;
						}
				}
				
				[Category ("Settings")]
				[Description ("Gets or sets the value associated with the specified key.")]
				public HtmlParameter this[string key]  {
						get {
								if ((this.Count <= 0)) {
										if ((key == null)) {
												throw new ArgumentNullException (am.bkj(1513024035));
										}
										throw new KeyNotFoundException (am.bkj(1512966322));
								}
								ParameterEntry v;
								if ((entries.TryGetValue(key, out v) == false)) {
										throw new KeyNotFoundException (am.bkj(1512966322));
								}
								if ((v.State == tv.Removed)) {
										throw new KeyNotFoundException (am.bkj(1512966322));
								}
								return v.Parameter;
						}
						set {
								ParameterEntry v;
								if ((entries.TryGetValue(key, out v) == false)) {
										entries[key] = new ParameterEntry(value);
								}else {
										v.Parameter = value;
										if ((v.State == tv.Removed)) {
												v.State = tv.Added;
												removedCount--;
										} else if ((v.State != tv.Added)) {
												v.State = tv.Updated;
										}
								}
						}
				}
				
				[Category ("Settings")]
				[Description ("Determines whether the HtmlParameterDictionary contains the specified key.")]
				public bool ContainsKey (string key) 				{
						if ((this.Count <= 0)) {
								return false;
						}
						ParameterEntry v;
						if ((entries.TryGetValue(key, out v) == false)) {
								return false;
						}
						return (v.State != tv.Removed);
				}
				
				[Category ("Settings")]
				[Description ("Gets the value associated with the specified key.")]
				public bool TryGetValue (string key, out HtmlParameter value) 				{
						if ((this.Count <= 0)) {
								value = default(HtmlParameter);
								return false;
						}
						ParameterEntry v;
						if ((entries.TryGetValue(key, out v) == false)) {
								value = default(HtmlParameter);
								return false;
						}
						if ((v.State == tv.Removed)) {
								value = default(HtmlParameter);
								return false;
						}
						value = v.Parameter;
						return true;
				}
				
				[Category ("Settings")]
				[Description ("Adds the specified key and value to the dictionary.")]
				public void Add (string key, HtmlParameter value) 				{
						if ((entries.Count <= 0)) {
								entries.Add(key, new ParameterEntry(value));
								return ;
						}
						ParameterEntry v;
						if ((entries.TryGetValue(key, out v) == false)) {
								entries.Add(key, new ParameterEntry(value));
						}else {
								if ((v.State != tv.Removed)) {
										throw new ArgumentException(am.bkj(1512967486), am.bkj(1513024062));
								}
								v.State = tv.Added;
								v.Parameter = value;
								removedCount--;
						}
				}
				
				[Category ("Settings")]
				[Description ("Removes the value with the specified key.")]
				public bool Remove (string key) 				{
						if ((this.Count <= 0)) {
								return false;
						}
						ParameterEntry v;
						if ((entries.TryGetValue(key, out v) == false)) {
								return false;
						}
						if ((v.State == tv.Removed)) {
								return false;
						}
						if ((v.Index < 0)) {
								return entries.Remove(key);
						}
						v.State = tv.Removed;
						v.Parameter = default(HtmlParameter);
						removedCount++;
						return true;
				}
				
				[Category ("Settings")]
				[Description ("Gets the number of key/value pairs contained.")]
				public int Count {
						get {
								return entries.Count - removedCount;
						}
				}
				
				bool ICollection<KeyValuePair<string,HtmlParameter>>.IsReadOnly {
						get {
								return false;
						}
				}
				
				bool ICollection<KeyValuePair<string,HtmlParameter>>.Contains (KeyValuePair<string,HtmlParameter> item) 				{
						if ((this.Count <= 0)) {
								return false;
						}
						ParameterEntry v;
						if ((entries.TryGetValue(item.Key, out v) == false)) {
								return false;
						}
						if ((v.State == tv.Removed)) {
								return false;
						}
						return item.Value.Equals(v.Parameter);
				}
				
				void ICollection<KeyValuePair<string,HtmlParameter>>.Add (KeyValuePair<string,HtmlParameter> item) 				{
						this.Add(item.Key, item.Value);
				}
				
				[Category ("Settings")]
				[Description ("Removes all keys and values.")]
				public void Clear () 				{
						if ((this.Count <= 0)) {
								return ;
						}
						int rmC = 0;
						string[] rm = null;
						foreach (KeyValuePair<string,ParameterEntry> kvp in entries) {
								if (kvp.Value.State != tv.Removed) {
										if (kvp.Value.Index < 0) {
												if (rm == null) rm = new string[Count];
												rm[rmC] = kvp.Key;
												rmC++;
										} else {
												kvp.Value.State = tv.Removed;
												removedCount ++;
										}
								}
						}
						for (int i = 0 ; i < rmC ; i++) entries.Remove (rm[i]);
				}
				
				bool ICollection<KeyValuePair<string,HtmlParameter>>.Remove (KeyValuePair<string,HtmlParameter> item) 				{
						if ((this.Count <= 0)) {
								return false;
						}
						ParameterEntry v;
						if ((entries.TryGetValue(item.Key, out v) == false)) {
								return false;
						}
						if (((v.State == tv.Removed) || (item.Value.Equals(v.Parameter) == false))) {
								return false;
						}
						if ((v.Index < 0)) {
								return entries.Remove(item.Key);
						}
						v.State = tv.Removed;
						v.Parameter = default(HtmlParameter);
						removedCount++;
						return true;
				}
				
				void ICollection<KeyValuePair<string,HtmlParameter>>.CopyTo (KeyValuePair<string,HtmlParameter>[] array, int arrayIndex) 				{
						if ((array == null)) {
								throw new ArgumentNullException (am.bkj(1513024053));
						}
						if (((arrayIndex < 0) || (arrayIndex > array.Length))) {
								throw new ArgumentOutOfRangeException (am.bkj(1513024000));
						}
						if (((arrayIndex + this.Count) > array.Length)) {
								throw new ArgumentException (am.bkj(1512966684));
						}
						if ((this.Count <= 0)) {
								return ;
						}
						foreach (KeyValuePair<string,ParameterEntry> kvp in entries) {
								if (kvp.Value.State != tv.Removed) {
										array[arrayIndex] = new KeyValuePair<string,HtmlParameter> (kvp.Key, kvp.Value.Parameter);
										arrayIndex ++;
								}
						}
				}
				
				bool IDictionary.IsFixedSize {
						get {
								return false;
						}
				}
				
				bool IDictionary.IsReadOnly {
						get {
								return false;
						}
				}
				
				ICollection IDictionary.Keys {
						get {
								return this.Keys;
						}
				}
				
				ICollection IDictionary.Values {
						get {
								return this.Values;
						}
				}
				
				object IDictionary.this[object key] {
						get {
								string keyA = key as string;
								if ((keyA == null)) {
										if ((key == null)) {
												throw new ArgumentNullException (am.bkj(1513024031));
										}
										return null;
								}
								ParameterEntry v;
								if ((entries.TryGetValue(keyA, out v) == false)) {
										return null;
								}
								if ((v.State == tv.Removed)) {
										return null;
								}
								return v.Parameter;
						}
						set {
								string keyA = key as string;
								if ((keyA == null)) {
										if ((key == null)) {
												throw new ArgumentNullException (am.bkj(1513024490));
										}
										throw new ArgumentException(string.Format((am.bkj(1512964777)), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1513024481));
								}
								if ((value is HtmlParameter) == false) {
										throw new ArgumentException(string.Format((am.bkj(1512964777)), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1513024508));
								}
								this[keyA] = (HtmlParameter)(value);
						}
				}
				
				bool IDictionary.Contains (object key) 				{
						string keyA = key as string;
						if ((keyA == null)) {
								if ((key == null)) {
										throw new ArgumentNullException (am.bkj(1513024459));
								}
								return false;
						}
						return this.ContainsKey(keyA);
				}
				
				void IDictionary.Add (object key, object value) 				{
						string keyA = key as string;
						if ((keyA == null)) {
								if ((key == null)) {
										throw new ArgumentNullException (am.bkj(1513024454));
								}
								throw new ArgumentException(string.Format((am.bkj(1512964777)), key, typeof(string), typeof(HtmlParameterDictionary)), am.bkj(1513024477));
						}
						if ((value is HtmlParameter) == false) {
								throw new ArgumentException(string.Format((am.bkj(1512964777)), value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), am.bkj(1513024424));
						}
						this.Add(keyA, (HtmlParameter)(value));
				}
				
				void IDictionary.Remove (object key) 				{
						string keyA = key as string;
						if ((keyA == null)) {
								if ((key == null)) {
										throw new ArgumentNullException (am.bkj(1513024423));
								}
								return ;
						}
						this.Remove(keyA);
				}
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				bool ICollection.IsSynchronized {
						get {
								return false;
						}
				}
				
				[DebuggerBrowsable (DebuggerBrowsableState.Never)]
				object ICollection.SyncRoot {
						get {
								return this;
						}
				}
				
				void ICollection.CopyTo (Array array, int index) 				{
						if ((array == null)) {
								throw new ArgumentNullException (am.bkj(1513024434));
						}
						if (((index < 0) || (index > array.Length))) {
								throw new ArgumentOutOfRangeException (am.bkj(1513024393));
						}
						if (((index + this.Count) > array.Length)) {
								throw new ArgumentException (am.bkj(1512966684));
						}
						if ((this.Count <= 0)) {
								return ;
						}
						foreach (KeyValuePair<string,ParameterEntry> kvp in entries) {
								if (kvp.Value.State != tv.Removed) {
										array.SetValue(new KeyValuePair<string,HtmlParameter> (kvp.Key, kvp.Value.Parameter), index);
										index ++;
								}
						}
				}
				
				[Category ("Settings")]
				[Description ("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
				public Enumerator GetEnumerator () 				{
						return new Enumerator(GetEnumeratorImpl(entries));
				}
				
				static IEnumerator<KeyValuePair<string,HtmlParameter>> GetEnumeratorImpl (Dictionary<string,ParameterEntry> source) 				{
						foreach (KeyValuePair<string,ParameterEntry> kvp in source) {
								if (kvp.Value.State != tv.Removed) {
										yield return new KeyValuePair<string,HtmlParameter> (kvp.Key, kvp.Value.Parameter);
								}
						}
				}
				
				[StructLayout (LayoutKind.Auto)]
				[Category ("Settings")]
				[Description ("Enumerates the elements of a HtmlParameterDictionary.")]
				public struct Enumerator : IEnumerator<KeyValuePair<string,HtmlParameter>>, IEnumerator, IDisposable, IDictionaryEnumerator {
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						IEnumerator<KeyValuePair<string,HtmlParameter>> enumerator;
						
						internal Enumerator (IEnumerator<KeyValuePair<string,HtmlParameter>> enumerator) 						{
								this.enumerator = enumerator;
						}
						
						[Category ("Settings")]
						[Description ("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
						public void Dispose () 						{
								enumerator.Dispose();
						}
						
						[Category ("Settings")]
						[Description ("Gets the element at the current position of the enumerator.")]
						public KeyValuePair<string,HtmlParameter> Current {
								get {
										return enumerator.Current;
								}
						}
						
						[Category ("Settings")]
						[Description ("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
						public bool MoveNext () 						{
								return enumerator.MoveNext();
						}
						
						object IEnumerator.Current {
								get {
										KeyValuePair<string,HtmlParameter> pair = enumerator.Current;
										return new DictionaryEntry(pair.Key, pair.Value);
								}
						}
						
						DictionaryEntry IDictionaryEnumerator.Entry {
								get {
										KeyValuePair<string,HtmlParameter> pair = enumerator.Current;
										return new DictionaryEntry(pair.Key, pair.Value);
								}
						}
						
						void IEnumerator.Reset () 						{
								enumerator.Reset();
						}
						
						object IDictionaryEnumerator.Key {
								get {
										return enumerator.Current.Key;
								}
						}
						
						object IDictionaryEnumerator.Value {
								get {
										return enumerator.Current.Value;
								}
						}
				}
				IEnumerator<KeyValuePair<string,HtmlParameter>> IEnumerable<KeyValuePair<string,HtmlParameter>>.GetEnumerator () 				{
						return this.GetEnumerator();
				}
				
				IEnumerator IEnumerable.GetEnumerator () 				{
						return this.GetEnumerator();
				}
				
				IDictionaryEnumerator IDictionary.GetEnumerator () 				{
						return this.GetEnumerator();
				}
				
				sealed partial class ParameterEntry {
						
						public tv State;
						
						public int Index;
						
						public HtmlParameter Parameter;
						
						public ParameterEntry (int index) 						{
								State = tv.Removed;
								Index = index;
						}
						
#if (!CleanSource)
						public ParameterEntry (HtmlParameterStruct source) 						{
								State = (tv)source.State;
								Index = source.Index;
								Parameter = new HtmlParameter(source);
						}
#endif
						
						public ParameterEntry (HtmlParameter value) 						{
								State = tv.Added;
								Index = -1;
								Parameter = value;
						}
				}
				
				[Category ("Settings")]
				[Description ("The collection of parameter names in a HtmlParameterDictionary.")]
				public sealed class KeyCollection : ICollection<string>, IEnumerable<string>, IEnumerable, ICollection {
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						HtmlParameterDictionary dictionary;
						
						[Category ("Settings")]
						[Description ("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
						public KeyCollection (HtmlParameterDictionary dictionary) 						{
								this.dictionary = dictionary;
						}
						
						[Category ("Settings")]
						[Description ("Gets the number of elements contained.")]
						public int Count {
								get {
										return dictionary.Count;
								}
						}
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						bool ICollection<string>.IsReadOnly {
								get {
										return true;
								}
						}
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						bool ICollection.IsSynchronized {
								get {
										return false;
								}
						}
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						object ICollection.SyncRoot {
								get {
										return ((ICollection)(dictionary)).SyncRoot;
								}
						}
						
						bool ICollection<string>.Contains (string item) 						{
								return dictionary.ContainsKey(item);
						}
						
						void ICollection<string>.Clear () 						{
								throw new NotSupportedException (am.bkj(1512966780));
						}
						
						void ICollection<string>.Add (string item) 						{
								throw new NotSupportedException (am.bkj(1512966780));
						}
						
						bool ICollection<string>.Remove (string item) 						{
								throw new NotSupportedException (am.bkj(1512966780));
						}
						
						[Category ("Settings")]
						[Description ("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
						public void CopyTo (string[] array, int arrayIndex) 						{
								if ((array == null)) {
										throw new ArgumentNullException (am.bkj(1513024140));
								}
								if (((arrayIndex < 0) || (arrayIndex > array.Length))) {
										throw new ArgumentOutOfRangeException (am.bkj(1513024155));
								}
								if (((arrayIndex + dictionary.Count) > array.Length)) {
										throw new ArgumentException (am.bkj(1512966684));
								}
								if ((dictionary.Count <= 0)) {
										return ;
								}
								foreach (KeyValuePair<string,ParameterEntry> kvp in dictionary.entries) {
										if (kvp.Value.State != tv.Removed) {
												array[arrayIndex] = kvp.Key;
												arrayIndex ++;
										}
								}
						}
						
						void ICollection.CopyTo (Array array, int index) 						{
								if ((array == null)) {
										throw new ArgumentNullException (am.bkj(1513024150));
								}
								if (((index < 0) || (index > array.Length))) {
										throw new ArgumentOutOfRangeException (am.bkj(1513024109));
								}
								if (((index + dictionary.Count) > array.Length)) {
										throw new ArgumentException (am.bkj(1512966684));
								}
								if ((dictionary.Count <= 0)) {
										return ;
								}
								foreach (KeyValuePair<string,ParameterEntry> kvp in dictionary.entries) {
										if (kvp.Value.State != tv.Removed) {
												array.SetValue(kvp.Key, index);
												index ++;
										}
								}
						}
						
						[Category ("Settings")]
						[Description ("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
						public Enumerator GetEnumerator () 						{
								return new Enumerator(GetEnumeratorImpl(dictionary.entries));
						}
						
						static IEnumerator<string> GetEnumeratorImpl (Dictionary<string,ParameterEntry> source) 						{
								foreach (KeyValuePair<string,ParameterEntry> kvp in source) {
										if (kvp.Value.State != tv.Removed) {
												yield return kvp.Key;
										}
								}
						}
						
						IEnumerator<string> IEnumerable<string>.GetEnumerator () 						{
								return this.GetEnumerator();
						}
						
						IEnumerator IEnumerable.GetEnumerator () 						{
								return this.GetEnumerator();
						}
						
						[StructLayout (LayoutKind.Auto)]
						[Category ("Settings")]
						[Description ("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
						public struct Enumerator : IEnumerator<string>, IEnumerator, IDisposable {
								
								[DebuggerBrowsable (DebuggerBrowsableState.Never)]
								IEnumerator<string> enumerator;
								
								internal Enumerator (IEnumerator<string> enumerator) 								{
										this.enumerator = enumerator;
								}
								
								[Category ("Settings")]
								[Description ("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
								public void Dispose () 								{
										enumerator.Dispose();
								}
								
								[Category ("Settings")]
								[Description ("Gets the element at the current position of the enumerator.")]
								public string Current {
										get {
												return enumerator.Current;
										}
								}
								
								[Category ("Settings")]
								[Description ("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
								public bool MoveNext () 								{
										return enumerator.MoveNext();
								}
								
								object IEnumerator.Current {
										get {
												return enumerator.Current;
										}
								}
								
								void IEnumerator.Reset () 								{
										enumerator.Reset();
								}
						}
				}
				
				[Category ("Settings")]
				[Description ("The collection of parameter values in a HtmlParameterDictionary.")]
				public sealed class ValueCollection : ICollection<HtmlParameter>, IEnumerable<HtmlParameter>, IEnumerable, ICollection {
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						HtmlParameterDictionary dictionary;
						
						[Category ("Settings")]
						[Description ("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
						public ValueCollection (HtmlParameterDictionary dictionary) 						{
								this.dictionary = dictionary;
						}
						
						[Category ("Settings")]
						[Description ("Gets the number of elements contained.")]
						public int Count {
								get {
										return dictionary.Count;
								}
						}
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						bool ICollection<HtmlParameter>.IsReadOnly {
								get {
										return true;
								}
						}
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						bool ICollection.IsSynchronized {
								get {
										return false;
								}
						}
						
						[DebuggerBrowsable (DebuggerBrowsableState.Never)]
						object ICollection.SyncRoot {
								get {
										return ((ICollection)(dictionary)).SyncRoot;
								}
						}
						
						bool ICollection<HtmlParameter>.Contains (HtmlParameter item) 						{
								return dictionary.ContainsValue(item);
						}
						
						void ICollection<HtmlParameter>.Clear () 						{
								throw new NotSupportedException (am.bkj(1512967060));
						}
						
						void ICollection<HtmlParameter>.Add (HtmlParameter item) 						{
								throw new NotSupportedException (am.bkj(1512967060));
						}
						
						bool ICollection<HtmlParameter>.Remove (HtmlParameter item) 						{
								throw new NotSupportedException (am.bkj(1512967060));
						}
						
						[Category ("Settings")]
						[Description ("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
						public void CopyTo (HtmlParameter[] array, int arrayIndex) 						{
								if ((array == null)) {
										throw new ArgumentNullException (am.bkj(1513024120));
								}
								if (((arrayIndex < 0) || (arrayIndex > array.Length))) {
										throw new ArgumentOutOfRangeException (am.bkj(1513024119));
								}
								if (((arrayIndex + dictionary.Count) > array.Length)) {
										throw new ArgumentException (am.bkj(1512966684));
								}
								if ((dictionary.Count <= 0)) {
										return ;
								}
								foreach (ParameterEntry v in dictionary.entries.Values) {
										if (v.State != tv.Removed) {
												array[arrayIndex] = v.Parameter;
												arrayIndex ++;
										}
								}
						}
						
						void ICollection.CopyTo (Array array, int index) 						{
								if ((array == null)) {
										throw new ArgumentNullException (am.bkj(1513024066));
								}
								if (((index < 0) || (index > array.Length))) {
										throw new ArgumentOutOfRangeException (am.bkj(1513024089));
								}
								if (((index + dictionary.Count) > array.Length)) {
										throw new ArgumentException (am.bkj(1512966684));
								}
								if ((dictionary.Count <= 0)) {
										return ;
								}
								foreach (ParameterEntry v in dictionary.entries.Values) {
										if (v.State != tv.Removed) {
												array.SetValue(v.Parameter, index);
												index ++;
										}
								}
						}
						
						[Category ("Settings")]
						[Description ("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
						public Enumerator GetEnumerator () 						{
								return new Enumerator(GetEnumeratorImpl(dictionary.entries));
						}
						
						static IEnumerator<HtmlParameter> GetEnumeratorImpl (Dictionary<string,ParameterEntry> source) 						{
								foreach (ParameterEntry v in source.Values) {
										if (v.State != tv.Removed) {
												yield return v.Parameter;
										}
								}
						}
						
						IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator () 						{
								return this.GetEnumerator();
						}
						
						IEnumerator IEnumerable.GetEnumerator () 						{
								return this.GetEnumerator();
						}
						
						[StructLayout (LayoutKind.Auto)]
						[Category ("Settings")]
						[Description ("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
						public struct Enumerator : IEnumerator<HtmlParameter>, IEnumerator, IDisposable {
								
								[DebuggerBrowsable (DebuggerBrowsableState.Never)]
								IEnumerator<HtmlParameter> enumerator;
								
								internal Enumerator (IEnumerator<HtmlParameter> enumerator) 								{
										this.enumerator = enumerator;
								}
								
								[Category ("Settings")]
								[Description ("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
								public void Dispose () 								{
										enumerator.Dispose();
								}
								
								[Category ("Settings")]
								[Description ("Gets the element at the current position of the enumerator.")]
								public HtmlParameter Current {
										get {
												return enumerator.Current;
										}
								}
								
								[Category ("Settings")]
								[Description ("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
								public bool MoveNext () 								{
										return enumerator.MoveNext();
								}
								
								object IEnumerator.Current {
										get {
												return enumerator.Current;
										}
								}
								
								void IEnumerator.Reset () 								{
										enumerator.Reset();
								}
						}
				}
		}
}
