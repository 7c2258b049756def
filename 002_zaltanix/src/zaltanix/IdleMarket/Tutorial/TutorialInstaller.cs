/*
 * Zenject installer asset that binds the serialized tutorial settings, a single TutorialSystem
 * under all its interfaces, and a TutorialEvents instance created eagerly so its bus subscriptions
 * exist from startup.
 */
using Zenject;
using UnityEngine;
namespace Zaltanix.IdleMarket.Tutorial
{
    [CreateAssetMenu(menuName = "Installers/Tutorial Settings", fileName = "Tutorial Settings")]
    public class TutorialInstaller : ScriptableObjectInstaller<TutorialInstaller>
    {
        [SerializeField]
        private TutorialSystem.Settings _settings;

        public override void InstallBindings()
        {
            Container.Bind<TutorialSystem.Settings>().FromInstance(this._settings).AsSingle();

            Container.BindAllInterfacesAndSelf<TutorialSystem>().AsSingle();
            Container.Bind<TutorialEvents>().AsSingle().NonLazy();
        }
    }
}
