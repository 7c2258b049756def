/*
 * Share entry points with empty bodies: the share calls do nothing, and the two callback methods
 * never invoke their callbacks, so callers get no answer.
 */
using System;

/// <summary>
/// 分享, 由原生实现
/// </summary>
public static class UShareModule
{
    public static void shareToQQ(string qqAppId, string title, string message, string summary, string imgUrl) { }
    public static void shareToWXFriend(string message, string summary) { }
    public static void shareToWXTimeLine(string message, string summary) { }
    public static void shareImageToWX(string imagePath) { }
    public static void getInviteInfo(Action<string> callback) { }
    public static void submitShareResult(string firentInviteCode, Action<string> callback) { }
}
