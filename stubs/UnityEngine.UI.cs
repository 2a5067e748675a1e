// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): a plain replacement, not
// Unity's code, holding what the game's scripts call. A click is the host invoking a Button's onClick.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener (UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke () {
			foreach (var call in listeners.ToArray()) {
				call();
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Button : Component {
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
