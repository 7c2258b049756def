/*
 * Switches the localization to the language code derived from the device language. If switching
 * returns false or throws, it logs the problem instead of failing, and it always completes.
 */
using System;
using zaltanix.taskmanager;
using UnityEngine;
using Zaltanix.Core.Game.Utils;
using Zenject;

namespace zaltanix.kernel
{
    public class TaskInitLocale : Task
    {
        [Inject] private KernelSettings _kernelSettings;

        protected override void DoStart()
        {
            // dontRunAgain is set before the attempt, so it stays set whether the switch succeeds
            // or not.
            dontRunAgain = true;
            try
            {
                if (!Language.SwitchLanguage(GetRequiredLanguage()))
                {
                    Debug.LogError("Local localization loading failed");
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Local localization loading exception: " + e.Message);
            }
            Complete();
        }

        private LanguageCode GetRequiredLanguage()
        {
            return LanguageUtil.GetLanguageCode(LanguageUtil.GetDeviceLanguage());
        }
    }
}
