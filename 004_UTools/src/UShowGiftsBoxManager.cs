/*
 * Lazily created plain singleton. HasGiftToShow always returns 0, and TryShow always reports -1 at
 * once, so callers take the failure path immediately.
 */
using System;

/// <summary>
/// 推送礼包
/// </summary>
public class UShowGiftsBoxManager
{
    private static UShowGiftsBoxManager _instance;
    public static UShowGiftsBoxManager Instance
    {
        get
        {
            if (_instance == null) _instance = new UShowGiftsBoxManager();
            return _instance;
        }
    }

    public int HasGiftToShow(int pageId)
    {
        return 0;
    }

    /// <param name="callback">-1 失败，0 成功不购买,1 成功并购买.</param>
    public void TryShow(int pageId, Action<int> callback)
    {
        if (callback != null) callback(-1);
    }
}
