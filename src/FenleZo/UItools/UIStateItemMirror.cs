using UnityEngine;

namespace FenleZo.UItools {
	/// <summary>
	/// Shows, on its own objects, the state of another UIStateItem, and follows it whenever it changes.
	/// </summary>
	public class UIStateItemMirror : UIStateItem {
		public UIStateItem mirroredStateItem;

		/// <summary>
		/// Listens once however often it runs (LevelContainer calls it before Start does).
		/// </summary>
		public override void Init(bool notify = true) {
			mirroredStateItem.OnStateChange.RemoveListener(Mirror);
			mirroredStateItem.OnStateChange.AddListener(Mirror);

			if(mirroredStateItem.CurrentState != null) {
				SetState(mirroredStateItem.CurrentState, notify);
			} else {
				base.Init(notify);
			}
		}

		private void Mirror() {
			SetState(mirroredStateItem.CurrentState);
		}
	}
}
