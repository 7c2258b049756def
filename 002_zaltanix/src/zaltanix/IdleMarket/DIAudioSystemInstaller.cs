/*
 * Hands the AudioSystem assigned in the inspector to the Zenject container, so every injection of
 * AudioSystem receives that one object.
 */
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.UI;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket
{
    public class DIAudioSystemInstaller : MonoInstaller
    {        
        public AudioSystem audioSystem;

        public override void InstallBindings()
        {
            Container.Bind<AudioSystem>().FromInstance(audioSystem).AsCached();
        }
    }    
}
