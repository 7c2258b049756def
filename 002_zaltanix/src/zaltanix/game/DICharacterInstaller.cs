/*
 * Registers character types with the Zenject container: Character binds to itself, and the generic
 * character factory interface resolves to CharacterFactory.
 */
using UnityEngine;
using Zenject;
using zaltanix.core.model.character;

namespace zaltanix.game {
    public class DICharacterInstaller : MonoInstaller<DICharacterInstaller> {

        public override void InstallBindings() {

            Container
                .Bind<Character>();

            Container
                .Bind<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>()
                .To<CharacterFactory>();
        }
    }
}
