/*
 * Fade direction: In covers the screen, Out uncovers it.
 */
using UnityEngine;

namespace Dortanor.Aid
{
	public enum DortanorCameraFadeType
	{
		In  = 0x1,
		Out = 0x2,
	}
}
