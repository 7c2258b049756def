/*
 * Drives a timed fade that subclasses render. Fade sets the type and duration, resets the timer
 * and calls OnFade. Each Update adds the frame time and passes progress to OnUpdate, reversed for
 * Out. When the duration is reached, OnEnd runs and then the callback runs. On later Update calls
 * it returns true only when the finished fade was Out.
 */
using System;
using UnityEngine;

namespace Dortanor.Aid
{
	public abstract class DortanorCameraFadeAction
	{
		protected float duration = 1;//渐变时长
		protected DortanorCameraFadeType fadeType = DortanorCameraFadeType.In;//渐变类型
		bool enabled = false;
		float progress = 0;//渐变进行度
		float timeCurr = 0;
		Action callback;

		/// <summary>
		/// 渐变
		/// </summary>
		public void Fade(DortanorCameraFadeType fadeTypeVal, float durationVal, Action callback)
		{
			fadeType = fadeTypeVal;
			duration = durationVal;

			this.callback = callback;
			progress = 0;
			timeCurr = 0;
			enabled = true;
			OnFade();
		}
		/// <summary>
		/// 渐变动作
		/// </summary>
		protected abstract void OnFade();

		/// <summary>
		/// 渐变进度
		/// </summary>
		protected abstract void OnUpdate(float progressVal);
		/// <summary>
		/// 动作执行结束
		/// </summary>
		protected abstract void OnEnd();
		/// <summary>
		/// 绘制
		/// </summary>
		public abstract void OnGUI(Rect guiRect);
		/// <summary>
		/// 动作更新
		/// </summary>
		public bool Update(float deltaTime)
		{
			// Example: with a 0.5 s duration and 0.1 s frames, the fade ends after about five
			// updates, and the update after that reaches this branch.
			if (!enabled && timeCurr >= duration)
			{
				return fadeType == DortanorCameraFadeType.Out;
			}
			timeCurr += deltaTime;
			OnUpdateProgress();
			if (timeCurr >= duration)
			{
				OnEnd();
				enabled = false;
				if (callback != null)
				{
					callback();
					// If the callback starts a new fade, enabled is true again and the newly
					// stored callback must be kept, which is what lets FadeInOut chain its fade
					// out.
					if (!enabled)
					{
						callback = null;
					}
				}
			}
			return false;
		}

		void OnUpdateProgress()
		{
			progress = Mathf.Clamp01(timeCurr / duration);
			if (fadeType == DortanorCameraFadeType.In)
			{
				OnUpdate(progress);
			}
			else if (fadeType == DortanorCameraFadeType.Out)
			{
				// Out feeds reversed progress, so subclasses only need to map 0 to hidden and 1 to
				// fully covering.
				OnUpdate(1 - progress);
			}
		}
	}
}
