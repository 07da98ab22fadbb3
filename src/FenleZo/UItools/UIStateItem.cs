using UnityEngine;
using UnityEngine.Events;

namespace FenleZo.UItools {
	/// <summary>
	/// Shows one of its named states at a time: the objects of the current state are shown and those
	/// of the other states hidden. Every call works before Start.
	/// </summary>
	public class UIStateItem : MonoBehaviour {
		[System.Serializable]
		public class State {
			public string name;
			public GameObject[] objects;
		}

		public const string STATE_ACTIVE = "active";
		public const string STATE_INACTIVE = "inactive";

		public State[] states = new State[0];

		/// <summary>
		/// Raised after a SetState whose notify is true.
		/// </summary>
		public UnityEvent OnStateChange = new UnityEvent();

		private string currentState;

		public string CurrentState {
			get { return currentState; }
		}

		void Start() {
			Init();
		}

		/// <summary>
		/// Shows the first state unless a state was set already.
		/// </summary>
		public virtual void Init(bool notify = true) {
			if(currentState == null && states.Length > 0) {
				SetState(states[0].name, notify);
			}
		}

		public void SetState(string name, bool notify = true) {
			currentState = name;

			foreach(State state in states) {
				if(state.name != name) {
					SetObjectsActive(state, false);
				}
			}
			foreach(State state in states) {
				if(state.name == name) {
					SetObjectsActive(state, true);
				}
			}

			if(notify) {
				OnStateChange.Invoke();
			}
		}

		public void SetStateActive(bool notify = true) {
			SetState(STATE_ACTIVE, notify);
		}

		public void SetStateInactive(bool notify = true) {
			SetState(STATE_INACTIVE, notify);
		}

		private void SetObjectsActive(State state, bool active) {
			foreach(GameObject stateObject in state.objects) {
				stateObject.SetActive(active);
			}
		}
	}
}
