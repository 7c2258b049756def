/*
 * Switches a group of child objects between their normal form and a static-batched copy.
 * MakeStatic clones every child under a new "[Static Copy]" child, records each original's active
 * flag by name and deactivates the originals. MakeMovable destroys the copy and restores those
 * flags. State reports which form is live.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils {
	public class MovableStatic : MonoBehaviour {
		public enum EState {
			Movable = 0,
			Static = 1,
		}

		const string StaticCopyName = "[Static Copy]";

		GameObject _staticCopy;

		readonly Dictionary<string, bool> _cachedState = new Dictionary<string, bool>();

		public EState State { get; private set; }

		#region Public API
		public void MakeStatic() {
			Transform existingCopy = transform.Find(StaticCopyName);
			if (State == EState.Static && existingCopy != null) {
				return;
			}

			if (existingCopy != null) {
				_staticCopy = existingCopy.gameObject;
				State = EState.Static;
				return;
			}

			_staticCopy = new GameObject(StaticCopyName);
			_cachedState.Clear();
			for (int i = 0; i < transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				Transform copy = Instantiate(child, _staticCopy.transform, true);
				copy.name = child.name + "[Static]";
				_cachedState[child.name] = child.gameObject.activeSelf;
				child.gameObject.SetActive(false);
			}

			// The copy is parented only after the loop, so it is not cloned into itself; being a
			// child is also how a later MakeStatic finds it with transform.Find.
			_staticCopy.transform.SetParent(transform);
			StaticBatchingUtility.Combine(_staticCopy);
			State = EState.Static;
		}

		public void MakeMovable() {
			if (State == EState.Movable) {
				return;
			}

			Destroy(_staticCopy);
			_staticCopy = null;

			for (int i = 0; i < transform.childCount; i++) {
				Transform child = transform.GetChild(i);
				bool wasActive;
				if (_cachedState.TryGetValue(child.name, out wasActive)) {
					child.gameObject.SetActive(wasActive);
				}
			}

			State = EState.Movable;
		}
		#endregion
	}
}
