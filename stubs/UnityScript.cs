// Stand-in for UnityScript's runtime array (UnityScript.Lang.Array): a plain replacement holding the
// members the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {
	public class Array : IEnumerable {
		readonly List<object> items = new List<object>();

		// A new array with this one's items, then the given collection's.
		public Array Concat (IEnumerable collection) {
			var result = new Array();
			result.items.AddRange(items);
			foreach (var item in collection) {
				result.items.Add(item);
			}
			return result;
		}

		public IEnumerator GetEnumerator () {
			return items.GetEnumerator();
		}
	}
}
