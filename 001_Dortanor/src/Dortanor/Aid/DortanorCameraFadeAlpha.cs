/*
 * Paints a texture over the GUI rectangle with an opacity that runs from 0 to 1 as progress rises,
 * so the base class's reversal makes Out go from opaque to clear.
 */
using UnityEngine;

namespace Dortanor.Aid
{
	/// <summary>
	/// 淡入淡出的渐变动作
	/// </summary>
	public class DortanorCameraFadeAlpha : DortanorCameraFadeAction
	{
		float alpha = 0;
		float to = 1;
		float from = 0;
		Texture2D texture;
		/// <summary>
		/// 设置纹理颜色
		/// </summary>
		/// <param name="textureColorVal"></param>
		public void SetTexture(Color textureColorVal)
		{
			// A 1x1 texture of the given colour, which DrawTexture stretches across the whole
			// rectangle.
			Texture2D texture = new Texture2D(1, 1);
			texture.SetPixel(0, 0, textureColorVal);
			texture.Apply();
			SetTexture(texture);
		}
		/// <summary>
		/// 设置纹理
		/// </summary>
		/// <param name="textureVal"></param>
		public void SetTexture(Texture2D textureVal)
		{
			texture = textureVal;
		}

		protected override void OnFade()
		{
			from = 0;
			to = 1;
		}

		protected override void OnUpdate(float progressVal)
		{
			alpha = Mathf.Lerp(from, to, progressVal);
		}

		Color guiColor = Color.white;
		/// <summary>
		/// 绘制
		/// </summary>
		public override void OnGUI(Rect guiRect)
		{
			guiColor.a = alpha;
			// GUI.color tints the texture drawn next, so its alpha sets how much of the screen
			// shows through.
			GUI.color = guiColor;
			GUI.DrawTexture(guiRect, texture);
		}

		protected override void OnEnd()
		{

		}
	}
}
