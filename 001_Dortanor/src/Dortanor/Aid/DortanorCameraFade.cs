/*
 * Draws a full-screen texture whose opacity is animated over time, as a single object that
 * persists across scene loads. The component stays disabled until a fade starts. While enabled,
 * Update advances the current fade action by the frame time and OnGUI draws it. A fade in leaves
 * the screen covered and the component enabled; only a finished fade out makes Update disable the
 * component again.
 */
using System;
using UnityEngine;

namespace Dortanor.Aid
{
	/// <summary>
	/// 相机淡入淡出特效
	/// </summary>
	public class DortanorCameraFade : DortanorInstanceMono<DortanorCameraFade>
	{
		protected override void OnInstance()
		{
			base.OnInstance();
			// Starting disabled keeps Update and OnGUI from running until Fade enables the
			// component.
			DontDestroyOnLoad(this.gameObject);
			SetGUIRect();
			enabled = false;
		}

		#region 窗口
		Rect guiRect;

		/// <summary>
		/// 设置画布区域（全屏幕）
		/// </summary>
		public void SetGUIRect()
		{
			// The size is captured once, so a later change in screen size shows up only after
			// SetGUIRect is called again.
			guiRect = new Rect(0, 0, Screen.width, Screen.height);
		}
		/// <summary>
		/// 设置画布区域
		/// </summary>
		/// <param name="rect"></param>
		public void SetGUIRect(Rect rect)
		{
			guiRect = new Rect(rect);
		}
		#endregion

		#region 渐变动作
		public void FadeInOut(Action inCallback = null, Action outCallback = null)
		{
			FadeInOut(defDuration, inCallback, outCallback);
		}
		float defDuration = 0.5f;

		public void FadeInOut(float durationVal, Action inCallback = null, Action outCallback = null)
		{
			// inCallback runs while the screen is fully covered; the fade out is then started from
			// inside the fade in's completion callback.
			FadeIn(durationVal, () =>
			{
				if (inCallback != null)
					inCallback();
				FadeOut(durationVal, () =>
				{
					if (outCallback != null)
						outCallback();
				});
			});
		}

		/// <summary>
		/// 淡入
		/// </summary>
		public void FadeIn(Action callback = null)
		{
			// Uses a literal 0.5 rather than defDuration, so changing defDuration does not affect
			// this overload.
			FadeIn(0.5f, callback);
		}
		/// <summary>
		/// 淡入
		/// </summary>
		public void FadeIn(float durationVal, Action callback = null)
		{
			Fade(DortanorCameraFadeType.In, durationVal, callback);
		}
		/// <summary>
		/// 淡出
		/// </summary>
		public void FadeOut(Action callback = null)
		{
			FadeOut(defDuration, callback);
		}
		/// <summary>
		/// 淡出
		/// </summary>
		public void FadeOut(float durationVal, Action callback = null)
		{
			Fade(DortanorCameraFadeType.Out, durationVal, callback);
		}

		#endregion

		/// <summary>
		/// 渐变
		/// </summary>
		private void Fade(DortanorCameraFadeType fadeTypeVal, float durationVal, Action callback)
		{
			FadeAction.Fade(fadeTypeVal, durationVal, callback);
			enabled = true;
		}

		#region 常规
		DortanorCameraFadeAction mfadeAction = null;
		/// <summary>
		/// 渐变动作
		/// </summary>
		public DortanorCameraFadeAction FadeAction
		{
			get
			{
				if (mfadeAction == null)
				{
					// Built lazily on first use as a plain white overlay; assigning FadeAction
					// beforehand replaces it.
					DortanorCameraFadeAlpha fadeAction = new DortanorCameraFadeAlpha();
					fadeAction.SetTexture(Color.white);
					FadeAction = fadeAction;
				}

				return mfadeAction;
			}
			set
			{
				mfadeAction = value;
			}
		}

		private void Update()
		{
			// The action reports true only one frame after a fade out has completed, which turns
			// the component off.
			if (FadeAction.Update(Time.deltaTime))
				enabled = false;
		}
		#endregion

		#region 绘制
		private void OnGUI()
		{
			FadeAction.OnGUI(guiRect);
		}
		#endregion
	}


}
