/*
 * Zenject binding pieces: a binder step that sets constructor arguments for a binding, and two
 * component providers that differ only in which GameObject receives the component, an existing one
 * or a newly created one.
 */
using System.Linq;
using ModestTree;

namespace Zenject
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
	public class ArgumentsBinder : ConditionBinder
	{
	    public ArgumentsBinder(BindInfo bindInfo)
			: base(bindInfo)
		{
		}

		/// <summary>
		/// Replaces any earlier arguments instead of appending, so the last call wins; returning
		/// ConditionBinder leaves only condition steps in the chain.
		/// </summary>
		public ConditionBinder WithArguments(params object[] args)
		{
			BindInfo.Arguments = InjectUtil.CreateArgList(args);
			return this;
		}

		public ConditionBinder WithArgumentsExplicit(System.Collections.Generic.IEnumerable<TypeValuePair> extraArgs)
		{
			// ToList copies the sequence now, so later changes to the source do not reach the
			// binding.
			BindInfo.Arguments = extraArgs.ToList();
			return this;
		}
	}

	public class AddToExistingGameObjectComponentProvider : AddToGameObjectComponentProviderBase
	{
	    readonly UnityEngine.GameObject _gameObject;

	    public AddToExistingGameObjectComponentProvider(
	        UnityEngine.GameObject gameObject, DiContainer container,
	        System.Type componentType, string concreteIdentifier, System.Collections.Generic.List<TypeValuePair> extraArguments)
	        : base(container, componentType, concreteIdentifier, extraArguments)
	    {
	        _gameObject = gameObject;
	    }

	    protected override UnityEngine.GameObject GetGameObject(InjectContext context)
	    {
	        return _gameObject;
	    }
	}

	public class AddToNewGameObjectComponentProvider : AddToGameObjectComponentProviderBase
	{
	    readonly string _gameObjectName;
	    readonly string _groupName;

	    public AddToNewGameObjectComponentProvider(
	        DiContainer container, System.Type componentType, string concreteIdentifier,
	        System.Collections.Generic.List<TypeValuePair> extraArguments,
	        string gameObjectName, string groupName)
	        : base(container, componentType, concreteIdentifier, extraArguments)
	    {
	        _gameObjectName = gameObjectName;
	        _groupName = groupName;
	    }

	    protected override UnityEngine.GameObject GetGameObject(InjectContext context)
	    {
	        // The name is the first non-null of gameObjectName and ConcreteIdentifier, falling
	        // back to ComponentType.Name(); an empty string is non-null and is used as given.
	        return Container.CreateEmptyGameObject(_gameObjectName ?? ConcreteIdentifier ?? ComponentType.Name(), _groupName);
	    }
	}
}
