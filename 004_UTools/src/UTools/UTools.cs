/*
 * Creates one host object on first use and keeps it across scene loads; CreateTransform<T> puts
 * new objects named after T under it, and its Update calls the static UpdateList delegate once per
 * frame.
 */
using System;
using UnityEngine;

namespace UTools
{
	/// <summary>
	/// 管理类的挂点与每帧回调
	/// </summary>
	public class UTools : MonoBehaviour
	{
		public static Action UpdateList;

		private static UTools _instance;

		private static Transform Root
		{
			get
			{
				// Unity's null check also counts a destroyed host as missing, so a new one is
				// built.
				if (_instance == null)
				{
					_instance = new GameObject("UTools").AddComponent<UTools>();
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance.transform;
			}
		}

		public static Transform CreateTransform<T>()
		{
			Transform trans = new GameObject(typeof(T).Name).transform;
			trans.parent = Root;
			return trans;
		}

		void Update()
		{
			if (UpdateList != null) UpdateList();
		}
	}
}
