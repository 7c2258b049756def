/*
 * Zenject installer binding one shared AssertionSystem for all its interfaces and its own type.
 */
using Zaltanix.Frameworks.Assertion.Systems;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.Assertion.Installers
{
	public class DiAssertionSystemInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesAndSelf<AssertionSystem>().To<AssertionSystem>().AsSingle();
		}
	}
}
