/*
 * Controller that manages at most one view. The view comes either from InitialView at Initialize
 * or from ViewPrefab, instantiated through the Zenject container on the first Show, and is reused
 * afterwards. Freeing does not destroy the view: it is cleaned, detached, deactivated and parked
 * at _pooledPosition. Only Dispose destroys it. Find ignores its criteria and returns that single
 * view.
 */
using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    public class MonoController<T, R> : Controller<T, R>
        where T : class, IModel
        where R : View<T>
    {
        [Inject] private DiContainer _container;

        public R View { get; private set; }

        [Header("References")]
        public R ViewPrefab;
        public Transform ViewParent;
        public R InitialView;

        [SerializeField] private Vector3 _pooledPosition;

        public override void Initialize()
        {
            if (InitialView != null)
            {
                View = InitialView;
            }
        }

        public override void Dispose()
        {
            if (View != null)
            {
                Destroy(View.gameObject);
            }
            View = null;
        }

        public override R Show(T model)
        {
            // Stores the returned view so later calls reuse it.
            return View = base.Show(model);
        }

        protected override R ProvideView()
        {
            if (View == null)
            {
                // Instantiating through the container lets Zenject inject into the new view.
                View = _container.InstantiatePrefabForComponent<R>(ViewPrefab);
                View.transform.SetParent(ViewParent);
                // World position is set to the parking spot, and the view is then activated.
                View.transform.position = _pooledPosition;
                View.gameObject.SetActive(true);

                View.gameObject.transform.SetParent(ViewParent);
            }

            return View;
        }
        
        /// <summary>
        /// Works on whatever view it is given, without checking it against View, and always returns
        /// true.
        /// </summary>
        public override bool FreeView(IUpdatableView view)
        {
             view.Clean();
             view.GameObject.transform.SetParent(null);
             view.GameObject.SetActive(false);
             view.GameObject.transform.position = _pooledPosition;
             return true;
        }
        
        public override bool FreeView(IModel model)
        {
            if (View == null)
            {
                return false;
            }

            // Reference comparison: the view is freed only if it currently shows this exact model.
            if (View.Model != model)
            {
                return false;
            }
            return FreeView(View);
        }
        
        public bool FreeView()
        {
            return FreeView(View);
        }
        
        /// <summary>
        /// The criteria are unused; the result is View, which may be null.
        /// </summary>
        public override R Find(Func<T, bool> criteria)
        {
            return View;
        }
    }
}
