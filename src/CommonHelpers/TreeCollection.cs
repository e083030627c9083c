/*
 * Stores a tree of keyed nodes, each holding a value and an ordered list of child nodes, addressed
 * by paths that join keys with a separator character, such as "a.b.c". Every path operation splits
 * the path once into a head segment and the rest, then recurses into a child whose key equals the
 * head, so sibling nodes may share a key. Adding methods create any missing intermediate nodes;
 * the indexer reads and writes values; Delete, Count and the Get methods act on the siblings named
 * by the last segment. ActAll walks the tree depth-first, and ToXml renders it as nested Data
 * elements. Each node keeps its own Separator, which Add and the path constructor copy into the
 * children they create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Security;
using Microsoft.VisualBasic;

namespace CommonHelpers {
	public class TreeCollection<T> {
		/// <summary>
		/// Backs Separator; the '.' default also applies to nodes built by the parameterless
		/// constructor, including ones XmlSerializer creates, because Separator is not serialized.
		/// </summary>
		char m_separator = '.';

		public TreeCollection() {
			Data = new List<TreeCollection<T>>();
		}

		/// <summary>
		/// Keeps the key unsplit and leaves the separator at its default. A key containing the
		/// separator makes a single node that path lookups cannot match, since they always split
		/// before comparing.
		/// </summary>
		public TreeCollection(string key, T value)
			: this() {
			Key = key;
			Value = value;
		}

		/// <summary>
		/// Builds a chain from a path: "a.b.c" gives node "a" with child "b" with child "c", each
		/// using the given separator.
		/// </summary>
		public TreeCollection(string key, char separator = '.')
			: this() {
			Data = new List<TreeCollection<T>>();
			this.Separator = separator;

			string[] keys = SplitKey(key);
			if(keys.Length == 1) {
				Key = key;
				return;
			}

			Key = keys[0];
			Data.Add(new TreeCollection<T>(keys[1], separator));
		}

		/// <summary>
		/// Deep copy: each child is copied through this same constructor recursively. A null
		/// source, or a source with null Data, leaves Data null.
		/// </summary>
		public TreeCollection(TreeCollection<T> src) {
			if(src != null) {
				Key = src.Key;
				Value = src.Value;
				this.Separator = src.Separator;
				if(src.Data != null) {
					Data = new List<TreeCollection<T>>();
					src.Data.ForEach(x => {
						Data.Add(new TreeCollection<T>(x));
					});
				}
			}
		}

		public TreeCollection<T> Clone() {
			return new TreeCollection<T>(this);
		}

		public string Key { get; set; }
		public T Value { get; set; }
		public string Meta { get; set; }
		/// <summary>
		/// With [XmlElement], XmlSerializer writes each child as its own Data element with no
		/// wrapping list element, the same child nesting that ToXml builds by hand.
		/// </summary>
		[XmlElement]
		public List<TreeCollection<T>> Data { get; set; }
		[XmlIgnore]
		public char Separator {
			get {
				return m_separator;
			}
			set {
				m_separator = value;
			}
		}

		/// <summary>
		/// Splits at the first separator only: "a.b.c" gives ["a", "b.c"], and a path with no
		/// separator gives one element. A null input gives a single null element, which is then
		/// treated as a one-segment key.
		/// </summary>
		string[] SplitKey(string input) {
            if (input != null)
                return input.Split(new char[] { Separator }, 2);
            else
                return new string[1];
		}

		/// <summary>
		/// A one-segment key returns every direct child with that key (an empty list if none
		/// match). A longer path descends only through the first child matching each head. Returns
		/// null when Data is null or a head is absent.
		/// </summary>
		List<TreeCollection<T>> Find(string key) {
			string[] keys = SplitKey(key);
			if(keys.Length == 1) {
				if(Data != null) {
					return Data.Where(x => x.Key == key).ToList();
				}
				return null;
			}

			TreeCollection<T> col = FindFirst(keys[0]);
			if(col != null) {
				return col.Find(keys[1]);
			}
			return null;
		}

		TreeCollection<T> FindFirst(string key) {
			string[] keys = SplitKey(key);
			if(keys.Length == 1) {
				if(Data != null) {
					return Data.FirstOrDefault(x => x.Key == key);
				}
				return null;
			}

			TreeCollection<T> col = FindFirst(keys[0]);
			if (col != null) {
				return col.FindFirst(keys[1]);
			}
			return null;
		}

		/// <summary>
		/// Always appends a new leaf, even beside a sibling with the same key, so duplicates
		/// accumulate. Intermediate nodes are reused through FindFirst. For example, "a.b" on an
		/// empty root creates "a", then adds leaf "b" under it.
		/// </summary>
		public void Add(string key, T value) {
			string[] keys = SplitKey(key);
			if(keys.Length == 1) {
				if(Data == null) {
					Data = new List<TreeCollection<T>>();
				}
				// The (key, value) constructor does not set Separator, so it is copied here.
				Data.Add(new TreeCollection<T>(key, value) { Separator = Separator });
				return;
			}

			TreeCollection<T> col = FindFirst(keys[0]);
			if( col == null ) {
				col = new TreeCollection<T>(keys[0], Separator);
				Data.Add(col);
			}
			col.Add(keys[1], value);
		}

		/// <summary>
		/// Always creates a new node for the last segment, then stores the pair through the
		/// indexer. A pair key containing the separator therefore nests further below that node.
		/// </summary>
		public void Add(string path, KeyValuePair<string, T> pair) {
			string[] keys = SplitKey(path);
			if(keys.Length == 1) {
				if(Data == null) {
					Data = new List<TreeCollection<T>>();
				}
				TreeCollection<T> newCol = new TreeCollection<T>(keys[0], Separator);
				Data.Add(newCol);
				newCol[pair.Key] = pair.Value;
				return;
			}

			TreeCollection<T> col = FindFirst(keys[0]);
			if( col == null ) {
				col = new TreeCollection<T>(keys[0], Separator);
				Data.Add(col);
			}
			col.Add(keys[1], pair);
		}

		public void Add(TreeCollection<T> data) {
			if(Data == null) {
				Data = new List<TreeCollection<T>>();
			}
			Data.Add(data);
		}

		public void Add(IEnumerable<TreeCollection<T>> data) {
			if(Data == null) {
				Data = new List<TreeCollection<T>>();
			}
			Data.AddRange(data);
		}

		/// <summary>
		/// All pairs go under one new node. A repeated pair key overwrites the earlier value
		/// through the indexer instead of adding a sibling.
		/// </summary>
		public void Add(string path, params KeyValuePair<string, T>[] pairs) {
			if(pairs == null) return;

			string[] keys = SplitKey(path);
			if(keys.Length == 1) {
				if(Data == null) {
					Data = new List<TreeCollection<T>>();
				}
				TreeCollection<T> newData = new TreeCollection<T>(keys[0], Separator);
				Data.Add(newData);
				Array.ForEach(pairs, x => {
					newData[x.Key] = x.Value;
				});
				return;
			}

			TreeCollection<T> newBase = FindFirst(keys[0]);
			if(newBase == null) {
				newBase = new TreeCollection<T>(keys[0], Separator);
				Data.Add(newBase);
			}
			newBase.Add(keys[1], pairs);
		}

		/// <summary>
		/// Unlike the other overloads, this one reuses an existing node for the last segment. Each
		/// key is set to default(T) through the indexer, which also resets values that already
		/// exist.
		/// </summary>
		public void Add(string path, params string[] keys) {
			if(keys == null) return;

			string[] pathes = SplitKey(path);
			if(pathes.Length == 1) {
				if(Data == null) {
					Data = new List<TreeCollection<T>>();
				}
				TreeCollection<T> newd = FindFirst(pathes[0]);
				if(newd == null) {
					newd = new TreeCollection<T>(pathes[0], Separator);
					Data.Add(newd);
				}
				Array.ForEach(keys, x => {
					newd[x] = default(T);
				});
				return;
			}

			TreeCollection<T> newBase = FindFirst(pathes[0]);
			if(newBase == null) {
				newBase = new TreeCollection<T>(pathes[0], Separator);
				Data.Add(newBase);
			}
			newBase.Add(pathes[1], keys);
		}

		/// <summary>
		/// Only the Key and Value of each given tree are copied; their children are not.
		/// </summary>
		public void Add(string path, params TreeCollection<T>[] data) {
			if(data == null) return;

			string[] keys = SplitKey(path);
			if(keys.Length == 1) {
				if(Data == null) {
					Data = new List<TreeCollection<T>>();
				}
				TreeCollection<T> newBase = new TreeCollection<T>(keys[0], Separator);
				Data.Add(newBase);
				Array.ForEach(data, x => {
					newBase[x.Key] = x.Value;
				});
				return;
			}

			TreeCollection<T> col = FindFirst(keys[0]);
			if( col == null ) {
				col = new TreeCollection<T>(keys[0], Separator);
				Data.Add(col);
			}
			col.Add(keys[1], data);
		}

		/// <summary>
		/// Returns the newly created node so the caller can fill it.
		/// </summary>
		public TreeCollection<T> Add(string path) {
			string[] keys = SplitKey(path);
			if(keys.Length == 1) {
				if(Data == null) {
					Data = new List<TreeCollection<T>>();
				}
				TreeCollection<T> newBase = new TreeCollection<T>(keys[0], Separator);
				Data.Add(newBase);
				return newBase;
			}

			TreeCollection<T> col = FindFirst(keys[0]);
			if( col == null ) {
				col = new TreeCollection<T>(keys[0], Separator);
				Data.Add(col);
			}
			return col.Add(keys[1]);
		}

		/// <summary>
		/// A one-segment key removes every direct child with that key. For a longer path, the
		/// recursion enters every child matching the head, whereas lookups follow only the first.
		/// </summary>
		public void Delete(string key) {
			string[] keys = SplitKey(key);
			List<TreeCollection<T>> result = Find(keys[0]);
			if(result != null && result.Count > 0) {
				if(keys.Length == 1) {
					result.ForEach(x=>{
						// Find returns a new list, so removing from Data while iterating that list
						// is allowed.
						Data.Remove(x);
					});
					return;
				}
				result.ForEach(x => {
					x.Delete(keys[1]);
				});
			}
		}

		public void Delete(IEnumerable<string> keys) {
			if(keys == null) return;

			foreach(var key in keys) {
				Delete(key);
			}
		}

		public void Delete(int index) {
			if(Data == null || index < 0 || Data.Count <= index) return;
			Data.RemoveAt(index);
		}

		/// <summary>
		/// A value matches when x.Value implements IComparable and CompareTo returns 0; otherwise
		/// object.Equals decides. For a longer path, only the first child matching the head is
		/// followed.
		/// </summary>
		public void Delete(string key, T value) {
			string[] keys = SplitKey(key);
			List<TreeCollection<T>> result = Find(keys[0]);
			if(result != null && result.Count > 0) {
				if(keys.Length == 1) {
					result.ForEach(x => {
						if (x.Value is IComparable)
						{
							if (((IComparable)x.Value).CompareTo(value) == 0) {
								Data.Remove(x);
							}
						}
						else if(Equals(x.Value, value)){
							Data.Remove(x);
						}
					});
					return;
				}
				result[0].Delete(keys[1], value);
			}
		}

		public void Delete(TreeCollection<T> tree) {
			if(Data != null) {
				Data.Remove(tree);
			}
		}

		/// <summary>
		/// Getting returns default(T) when any segment is missing. Setting overwrites the first
		/// match, or else calls Add with the full path. For example, with "a" present but no "b",
		/// setting this["a.b"] recurses into a["b"], which adds leaf "b" under "a".
		/// </summary>
		[XmlIgnore]
		public T this[string key] {
			get {
				string[] keys = SplitKey(key);
				TreeCollection<T> col = FindFirst(keys[0]);
				if(col != null) {
					if(keys.Length == 1) {
						return col.Value;
					}
					return col[keys[1]];
				}
				return default(T);
			}
			set {
				string[] keys = SplitKey(key);
				TreeCollection<T> col = FindFirst(keys[0]);
				if(col != null) {
					if(keys.Length == 1) {
						col.Value = value;
						return;
					}
					col[keys[1]] = value;
					return;
				}
				Add(key, value);
			}
		}

		/// <summary>
		/// Returns the values of all siblings matching the last segment, following the first match
		/// for earlier segments; null when nothing matches.
		/// </summary>
		public List<T> GetCollection(string key) {
			string[] keys = SplitKey(key);
			List<TreeCollection<T>> cols = Find(keys[0]);
			if(cols != null && cols.Count > 0) {
				if(keys.Length == 1) {
					return cols.Select(x => x.Value).ToList();
				}
				return cols[0].GetCollection(keys[1]);
			}
			return null;
		}

		public List<T> GetValueCollection(string key) {
			return GetCollection(key);
		}

		/// <summary>
		/// Every match has a Key equal to the last segment, so the list repeats that name once per
		/// match and its length equals Count(key).
		/// </summary>
		public List<string> GetKeyCollection(string key) {
			string[] keys = SplitKey(key);
			List<TreeCollection<T>> cols = Find(keys[0]);
			if(cols != null && cols.Count > 0) {
				if(keys.Length == 1) {
					return cols.Select(x => x.Key).ToList();
				}
				return cols[0].GetKeyCollection(keys[1]);
			}
			return null;
		}

		/// <summary>
		/// Requires Data to be non-null.
		/// </summary>
		[XmlIgnore]
		public List<string> SubKeys {
			get {
				return Data.Select(x => x.Key).ToList();
			}
		}

		/// <summary>
		/// Also nulls Key, whereas ClearValue keeps it. Both keep Separator and the same list
		/// instance.
		/// </summary>
		public void Clear() {
			Key = null;
			Value = default(T);
			if(Data != null) {
				Data.Clear();
			}
		}

		public void ClearValue() {
			Value = default(T);
			if(Data != null) {
				Data.Clear();
			}
		}

		public int Count() {
			if(Data != null)
				return Data.Count;

			return 0;
		}

		/// <summary>
		/// Counts the siblings matching the last segment; returns 0 when any part of the path is
		/// missing. Exists relies on this.
		/// </summary>
		public int Count(string key) {
			string[] key_arr = SplitKey(key);
			List<TreeCollection<T>> nodes = Find(key_arr[0]);
			if(nodes != null && nodes.Count > 0) {
				if(key_arr.Length == 1) {
					return nodes.Count;
				}
				return nodes[0].Count(key_arr[1]);
			}
			return 0;
		}

		/// <summary>
		/// Sorts children by Key with the culture-sensitive string.CompareTo, at every level. Every
		/// node must have non-null Data. List.Sort is not stable, so siblings with equal keys may
		/// change order.
		/// </summary>
		public void SortAll() {
			Data.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach(var item in Data) {
				item.SortAll();
			}
		}

		public bool Exists(string key) {
			return Count(key) > 0;
		}

		public List<TreeCollection<T>> Get(string key) {
			return Find(key);
		}

		public TreeCollection<T> GetFirst(string key) {
			return FindFirst(key);
		}

		/// <summary>
		/// Add(key) builds the missing part of the path, reusing existing nodes, so the following
		/// FindFirst finds the node.
		/// </summary>
		public TreeCollection<T> GetFirstOrCreate(string key) {
			if(!Exists(key)) {
				Add(key);
			}
			return FindFirst(key);
		}

		public bool HasChild {
			get { return Data != null && Data.Count > 0; }
		}

		/// <summary>
		/// True when some direct child with obj's key agrees with obj on every one of that child's
		/// own subkeys. The child's own Value is not compared, and a child with no subkeys matches
		/// any obj with the same key.
		/// </summary>
		public bool Contains(TreeCollection<T> obj) {
			if(obj == null) return false;
			if(SubKeys.Contains(obj.Key)) {
				var find = Get(obj.Key);
				bool hasFound = false;
				if(find != null) {
					foreach(var f in find) {
						var subkeys = f.SubKeys;
						bool containsAll = true;
						foreach(var sk in subkeys) {
							// A subkey whose value in obj is null is skipped, so obj may specify
							// fewer entries than the candidate.
							if(obj[sk] != null) {
								if(!obj[sk].Equals(f[sk])) {
									containsAll = false;
									break;
								}
							}
						}
						if(containsAll) {
							hasFound = true;
							break;
						}
					}
				}
				return hasFound;
			}
			return false;
		}

		/// <summary>
		/// Visits nodes in pre-order. Data.Count is reread on each pass, so children that the
		/// action appends are visited too, and no enumerator is invalidated.
		/// </summary>
		public void ActAll(Action<TreeCollection<T>> action) {
			action(this);
			if(!CommonUtils.IsListNullOrEmpty(Data)) {
				for(int i = 0;i < Data.Count;i++) {
					TreeCollection<T> data = Data[i];
					data.ActAll(action);
				}
			}
		}

		public void ActAll(Action<string, T, int, int> action) {
			Action<string, T, int, int, TreeCollection<T>> op = (key, value, depth, index, collection) => {
				action(key, value, depth, index);
			};

			ActAll(op);
		}

		/// <summary>
		/// The root is reported at depth 0, index 0; each child gets its position in its parent's
		/// Data. For a root with children a and b, where a has child c, the calls run root(0,0),
		/// a(1,0), c(2,0), b(1,1).
		/// </summary>
		public void ActAll(Action<string, T, int, int, TreeCollection<T>> action) {
			action(Key, Value, 0, 0, this);
			ActAll(action, 1);
		}

		void ActAll(Action<string, T, int, int, TreeCollection<T>> action, int depth) {
			if(!CommonUtils.IsListNullOrEmpty(Data)) {
				for(int i = 0;i < Data.Count;i++) {
					TreeCollection<T> data = Data[i];
					action(data.Key, data.Value, depth, i, data);
					data.ActAll(action, depth + 1);
				}
			}
		}

		/// <summary>
		/// Key and Value text are escaped with SecurityElement.Escape. Meta and Separator are not
		/// written.
		/// </summary>
		public string ToXml() {
			StringBuilder builder = new StringBuilder();
			builder.Append("<Data>");
			if(Key != null) {
				builder.Append("<Key>").Append(SecurityElement.Escape(Key)).Append("</Key>");
			}
			// Only leaves write a Value; a node with children omits its own Value.
			if(Value != null && CommonUtils.IsListNullOrEmpty(Data)) {
				string value = SecurityElement.Escape(Value.ToString());
				builder.Append("<Value>").Append(value).Append("</Value>");
			}
			if(!CommonUtils.IsListNullOrEmpty(Data)) {
				foreach(var item in Data) {
					builder.Append(item.ToXml());
				}
			}
			builder.Append("</Data>");

			return builder.ToString();
		}

		/// <summary>
		/// Produces a fragment with one Data element per child and no enclosing root, so it has
		/// several top-level elements when there are several children.
		/// </summary>
		public string DataToXml() {
			StringBuilder builder = new StringBuilder();
			if(!CommonUtils.IsListNullOrEmpty(Data)) {
				foreach(var item in Data) {
					builder.Append(item.ToXml());
				}
			}

			return builder.ToString();
		}
	}
}
