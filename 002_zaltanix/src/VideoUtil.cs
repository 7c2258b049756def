/*
 * Plays video ads through GMGSDK and reports the outcome to the caller's callback. Awake stores
 * the most recently awakened instance in Instance.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Audio;
using UnityEngine;
using Zenject;

public class VideoUtil : MonoBehaviour
{
    public static VideoUtil Instance;
    List<int> posList = new List<int>();

    void Awake()
    {
        Instance = this;
    }

    public bool HasAdType(VideoType videoType)
    {
        return GMGSDK.checkCanDisplayVideoEnter((int) videoType);
    }

    public void PlayVideo(VideoType vType, Action<bool> OnCallback, bool showNormal = true)
    {
        int vNum = (int) vType;
        // An unavailable ad fails at once: a tip shows and OnCallback(false) runs before PlayVideo
        // returns.
        if (!HasAdType(vType))
        {
            TipUtil.Show("VideoFail");
            DortanorLog.Log("视频播放失败", vType, "屏蔽");
            OnCallback(false);
            return;
        }

        // The AudioSystem comes from the first SceneContext found. It is muted for the ad and
        // unmuted at the start of the SDK callback, before the result is handled.
        AudioSystem audioSystem = FindObjectOfType<SceneContext>().Container.Resolve<AudioSystem>();
        if (audioSystem != null)
        {
            audioSystem.VideoMuteAll(true);
        }
        GMGSDK.ShowAdAndVideo(vNum, (b1, pushType, code, f1) =>
        {
            if (audioSystem != null)
            {
                audioSystem.VideoMuteAll(false);
            }
            // Only USER_COMPLETE counts as success, and showNormal only controls the success tip.
            // Any other code shows NoVideo with the type number and reports false.
            if (code == AdPlayResultCode.USER_COMPLETE)
            {
                if (showNormal)
                {
                    TipUtil.Show("VideoSuccess");
                }

                OnCallback(true);
            }
            else
            {
                TipUtil.Show("NoVideo", vNum);
                OnCallback(false);
            }
        });
    }
}
