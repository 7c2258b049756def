/*
 * Listener contract for showing gifts and starting a payment, answering through callbacks.
 */
using System;

public interface UOnStartPayListener
{
    bool OnShowGift(int chargeId, string desc, string text, Action<bool> callback);
    void OnStart(int chargeId, Action<bool, bool> callback);
    void ShowLittleChargeGift();
}
