// Stand-in for Zenject's Context, ProjectContext and SceneContext (the real package is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        List<ITickable> _tickables = new List<ITickable>();
        List<IDisposable> _disposables = new List<IDisposable>();

        public List<MonoInstaller> Installers { get; set; } = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers { get; set; } = new List<ScriptableObjectInstaller>();
        public DiContainer Container { get; private set; }

        // Installs, injects the MonoBehaviours under the roots, builds the NonLazy bindings, then initializes.
        protected void Run(DiContainer parent, IEnumerable<GameObject> roots)
        {
            Container = new DiContainer(parent);
            foreach (ScriptableObjectInstaller installer in ScriptableObjectInstallers.Where(i => i != null))
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (MonoInstaller installer in Installers.Where(i => i != null))
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            roots = roots.ToList();
            foreach (GameObject root in roots)
                foreach (ZenjectBinding binding in root.GetComponentsInChildren<ZenjectBinding>(true))
                    binding.Install(Container);
            foreach (GameObject root in roots)
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                    if (!(behaviour is Context) && !(behaviour is MonoInstaller)) Container.QueueForInject(behaviour);
            Container.FlushInjectQueue();
            Container.ResolveNonLazy();
            // Initialize runs here, during Awake; Zenject's kernel calls it later, from Start.
            foreach (IInitializable initializable in Container.ResolveAllLocal<IInitializable>()) initializable.Initialize();
            _tickables = Container.ResolveAllLocal<ITickable>();
            _disposables = Container.ResolveAllLocal<IDisposable>();
        }

        protected void TickAll()
        {
            foreach (ITickable tickable in _tickables) tickable.Tick();
        }

        protected void DisposeAll()
        {
            foreach (IDisposable disposable in Enumerable.Reverse(_disposables)) disposable.Dispose();
            _disposables.Clear();
            _tickables.Clear();
        }
    }

    [DefaultExecutionOrder(-10000)]
    public class ProjectContext : Context
    {
        static ProjectContext _instance;
        bool _installed;

        // The host's ProjectContext if it has one, otherwise a new one with no installers.
        public static ProjectContext Instance
        {
            get
            {
                // This stub first looks for a ProjectContext in the loaded scenes; Zenject instead
                // instantiates the ProjectContext prefab from a Resources folder, or an empty one
                // if there is none.
                if (_instance == null) _instance = FindObjectOfType<ProjectContext>();
                if (_instance == null) _instance = new GameObject("ProjectContext").AddComponent<ProjectContext>();
                _instance.Install();
                return _instance;
            }
        }

        void Awake()
        {
            if (_instance == null) _instance = this;
            if (_instance == this) Install();
        }

        void Install()
        {
            if (_installed) return;
            _installed = true;
            DontDestroyOnLoad(gameObject);
            Run(null, new[] { gameObject });
        }

        void Update() => TickAll();

        void OnDestroy() => DisposeAll();
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : Context
    {
        void Awake() =>
            Run(ProjectContext.Instance.Container, gameObject.scene.GetRootGameObjects().Where(root => root.GetComponent<ProjectContext>() == null));

        void Update() => TickAll();

        void OnDestroy() => DisposeAll();
    }
}
