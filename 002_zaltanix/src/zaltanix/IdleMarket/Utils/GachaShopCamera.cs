using Zaltanix.IdleMarket.Gacha;
using UnityEngine;
#if UNITY_EDITOR
	using UnityEditor;
#endif

namespace Zaltanix.IdleMarket.Utils {
	public class GachaShopCamera : MonoBehaviour {
		[SerializeField]
		Camera _gachaShopCamera = default;

		[SerializeField]
		Transform _machineContainer = default;
		
		[SerializeField]
		Animator _machineAnimator = default;

		GameObject _machine;

		#region Public API
		public void Show(EGachaMachine gachaType) {
			Clean();
			_gachaShopCamera.gameObject.SetActive(true);
			SetGacha(gachaType);

			// Do the shop animation
			_machineAnimator.Rebind();
			_machineAnimator.Play("Shop");
		}

		public void Hide() {
			_gachaShopCamera.gameObject.SetActive(false);

			Clean();
		}

		public RenderTexture GetRenderTexture() {
			if (_gachaShopCamera != null) {
				return _gachaShopCamera.targetTexture;
			}

			return null;
		}

		#endregion

		#region Private Implementation
		void SetGacha(EGachaMachine gachaType) {
			ActivateMachine(gachaType);
		}

		void Clean() {
			if (_machine != null) {
				Destroy(_machine);
			}
			
			_machine = null;
		}

		void ActivateMachine (EGachaMachine gachaType) {
			Clean();

			SetMachine(gachaType);
		}

		void SetMachine(EGachaMachine machine) {
			// Check for prefab
			string machinePrefab = GenerateMachinePrefabPath(machine);
			var machineResource = Resources.Load<GameObject>(machinePrefab);
			
			if (machineResource != null) {
				_machine = GameObject.Instantiate(machineResource, _machineContainer);
				_machine.transform.localPosition = Vector3.zero;
				_machine.transform.localRotation = Quaternion.identity;
			}
			else {
				Debug.LogError($"#Gachas# Missing prefab for gacha machine type {machine} at path {machinePrefab}");
			}
		}

		public string GenerateMachinePrefabPath(EGachaMachine machine) {
			string machinePrefab = "ThemePark/Machines/";
			switch(machine) {
				case EGachaMachine.Regular:
					machinePrefab += "gacha_machine";
					break;
				case EGachaMachine.Premium:
					machinePrefab += "gacha_machine_vip";
					break;
				case EGachaMachine.Legendary:
					machinePrefab += "gacha_machine_legendary";
					break;
			}

			return machinePrefab;
		}
		#endregion
	}
}
