using System;
using UnityEngine;

namespace Zaltanix.IdleMarket.Transitions
{
	/// <summary>
	/// One masked transition: the mask texture and the shader float that runs from hidden to shown.
	/// </summary>
	[Serializable]
	public class Transition
	{
		public string textureName;
		public Texture texture;
		public string parameterName;
		public float hiddenValue;
		public float shownValue;
	}
}
