/*
 * Resolves menus by name to UI elements and loads the ones not yet present from additive scenes.
 * Names are mapped to scenes through UISettings. All requests for a scene that is still loading
 * share one pending entry, each adding its own menu and callback. A Refresh coroutine polls every
 * frame while any scene is loading. For each finished scene it moves the scene's root UI objects
 * under uiContainer, unloads the scene and then runs the callbacks. Game events whose name starts
 * with the load prefix open a menu, as a popup or a main menu through MenuController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace zaltanix.ui
{
    /// <summary>
    /// A menu requested from a loading scene: the name matched against the scene's root objects,
    /// the transform MoveUIElements fills in, and the callback Refresh runs.
    /// </summary>
    public class MenuLoadModel
    {
        public string menuName;
        public Transform menu;
        public Action<UIElement> uiElementLoadedCallback;
    }

    /// <summary>
    /// A UISettings entry mapping a menu name to the scene it is loaded from.
    /// </summary>
    [Serializable]
    public class MenuModel
    {
        public string menuName;
        public string sceneName;
    }

    public class MenuProvider : MonoBehaviour
    {
        /// <summary>
        /// Events such as "M_Settings" load and show the menu named after the underscore.
        /// </summary>
        private const string LOAD_MENU_PREFIX = "M_";

        /// <summary>
        /// Every root object of a loaded menu scene is moved under this transform.
        /// </summary>
        public Transform uiContainer;

        [Inject]
        private UISettings _settings;
        [Inject]
        private MenuController _menuController;

        /// <summary>
        /// Reused scratch list of finished indices into _loadingScenes, cleared after each pass.
        /// </summary>
        private List<int> _elementsToRemove = new List<int>();
        /// <summary>
        /// Holds one entry per scene still loading.
        /// </summary>
        private List<MenuSceneLoadModel> _loadingScenes = new List<MenuSceneLoadModel>();
        /// <summary>
        /// Records every transform moved into uiContainer so UnloadAll can destroy them.
        /// </summary>
        private List<RectTransform> _loadedMenus = new List<RectTransform>();
        /// <summary>
        /// Finished scenes whose callbacks are run at the end of the current pass.
        /// </summary>
        private List<MenuSceneLoadModel> _scenesLoadedThisFrame = new List<MenuSceneLoadModel>();

        /// <summary>
        /// Returns the UIElement if it exists otherwise it returns null. You can use this if you are sure the menu is loaded and you want to get quick a reference.
        /// </summary>
        public UIElement GetUIElementNow(string menuName)
        {
            List<UIElement> elements = UIManager.GetUiElements(menuName);

            // Only the first registered element with this name is returned.
            if (elements != null && elements.Count > 0)
            {
                //we know that the element is there
                return elements[0];
            }

            //we don't know it there
            return null;
        }

        /// <summary>
        /// Returns the Transform of the menu if it exists otherwise it returns null.
        /// </summary>
        public Transform GetUITransformNow(string menuName)
        {
            return GetMenuNow<Transform>(menuName);
        }

        /// <summary>
        /// Returns T menu if it exists otherwise it returns null. You can use this if you are sure the menu is loaded and you want to get quick a reference.
        /// </summary>
        public T GetMenuNow<T>(string menuName) where T : Component
        {
            UIElement element = GetUIElementNow(menuName);
            if (element != null)
            {
                return element.GetComponent<T>();
            }

            // For Component types default(T) is null.
            return default(T);
        }

        public void GetMenu<T>(string menuName, Action<T> menuLoadedCallback = null) where T : Component
        {
            //check if menu is loaded
            T menu = GetMenuNow<T>(menuName);
            // An already-loaded menu gets its callback synchronously, before this method returns.
            if (menu != null)
            {
                if (menuLoadedCallback != null)
                {
                    menuLoadedCallback(menu);
                }

                return;
            }

            // Otherwise the callback is registered on the scene's pending entry and runs from
            // Refresh after the scene finishes.
            LoadMenu(menuName, delegate (MenuSceneLoadModel sceneModel)
            {
                sceneModel.AddMenuToShow(menuName, delegate (UIElement receivedMenu)
                {
                    if (menuLoadedCallback != null)
                    {
                        menuLoadedCallback(receivedMenu.GetComponent<T>());
                    }
                });
            });
        }

        public void GetUIElement(string menuName, Action<UIElement> uiElementLoadedCallback = null)
        {
            //check if menu is loaded
            UIElement uiElement = GetUIElementNow(menuName);
            if (uiElement != null)
            {
                if (uiElementLoadedCallback != null)
                {
                    uiElementLoadedCallback(uiElement);
                }

                return;
            }

            LoadMenu(menuName, delegate (MenuSceneLoadModel sceneModel)
            {
                sceneModel.AddMenuToShow(menuName, uiElementLoadedCallback);
            });
        }

        public void GetUITransform(string menuName, Action<Transform> uiTransformLoadedCallback = null)
        {
            GetMenu<Transform>(menuName, uiTransformLoadedCallback);
        }

        public bool IsMenuLoaded(string menuName)
        {
            List<UIElement> elements = UIManager.GetUiElements(menuName);

            return elements != null && elements.Count > 0;
        }

        public bool IsMenuLoading(string menuName)
        {
            MenuModel menuModel = _settings.GetMenuByName(menuName);
            // True only while the menu's scene is still loading and this menu was requested from
            // it; once Refresh removes the scene from the loading list it returns false.
            MenuSceneLoadModel sceneModel = GetSceneModel(menuModel.sceneName);

            if (sceneModel != null && sceneModel.GetMenuToShow(menuModel.menuName) != null)
            {
                return true;
            }

            return false;
        }

        public void UnloadAll()
        {
            for (int i = 0; i < _loadedMenus.Count; ++i)
            {
                Destroy(_loadedMenus[i].gameObject);
            }

            Clear();
        }

        public void Clear()
        {
            // Stopping Refresh means callbacks for scenes still loading never run; Clear alone
            // also forgets moved menus without destroying them.
            StopAllCoroutines();

            _loadedMenus.Clear();
            _loadingScenes.Clear();
            _scenesLoadedThisFrame.Clear();
        }

        private void LoadMenu(string menuName, Action<MenuSceneLoadModel> addMenuToShowCallback)
        {
            MenuModel menuModel = _settings.GetMenuByName(menuName);

            LoadMenu(menuModel, addMenuToShowCallback);
        }

        private void LoadMenu(MenuModel menuModel, Action<MenuSceneLoadModel> addMenuToShowCallback)
        {
            // A second request for the same scene joins the pending entry instead of starting
            // another load.
            MenuSceneLoadModel sceneModel = GetSceneModel(menuModel.sceneName);
            if (sceneModel != null)
            {
                //exists and is loading now
                addMenuToShowCallback(sceneModel);

                return;
            }

            // First loads the scene into the current one
            AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(menuModel.sceneName, LoadSceneMode.Additive);

            sceneModel = new MenuSceneLoadModel();

            // The callback only registers a menu on the entry, so it can run before the scene
            // fields are filled.
            addMenuToShowCallback(sceneModel);

            sceneModel.sceneName = menuModel.sceneName;
            sceneModel.asyncOperation = asyncOperation;

            _loadingScenes.Add(sceneModel);

            // Refresh exits once the list empties, so it is restarted whenever the list goes from
            // empty to one entry.
            if (_loadingScenes.Count == 1)
            {
                // If we just created the first one, then we start the coroutine.
                StartCoroutine(Refresh());
            }
        }

        private MenuSceneLoadModel GetSceneModel(string sceneName)
        {
            for (int i = 0; i < _loadingScenes.Count; ++i)
            {
                MenuSceneLoadModel currentScene = _loadingScenes[i];
                if (currentScene.sceneName == sceneName)
                {
                    return currentScene;
                }
            }

            return null;
        }

        /// <summary>
        /// Each pass waits one frame, then handles every finished load; it loops until no scene is
        /// loading.
        /// </summary>
        private IEnumerator Refresh()
        {
            do
            {
                // We suspend till the next frame.
                yield return null;

                for (int i = 0; i < _loadingScenes.Count; ++i)
                {
                    MenuSceneLoadModel currentScene = _loadingScenes[i];

                    // MoveUIElements runs right away for a finished load, so the requested menus'
                    // transforms are set before any callback.
                    if (currentScene.asyncOperation.isDone)
                    {
                        MoveUIElements(currentScene);

                        _elementsToRemove.Add(i);
                    }
                }

                // Moves the finished scenes out of the loading list.
                for (int i = _elementsToRemove.Count - 1; i >= 0; --i)
                {
                    int index = _elementsToRemove[i];
                    _scenesLoadedThisFrame.Add(_loadingScenes[index]);
                    _loadingScenes.RemoveAt(index);
                }

                _elementsToRemove.Clear();

                // Callbacks run only after every finished scene has left the loading list.
                for (int i = 0; i < _scenesLoadedThisFrame.Count; ++i)
                {
                    MenuSceneLoadModel currentScene = _scenesLoadedThisFrame[i];
                    for (int j = 0; j < currentScene.menusToShow.Count; ++j)
                    {
                        MenuLoadModel model = currentScene.menusToShow[j];
                        if (model.uiElementLoadedCallback != null)
                        {
                            model.uiElementLoadedCallback(model.menu.GetComponent<UIElement>());
                        }
                    }
                }

                _scenesLoadedThisFrame.Clear();

            } while (_loadingScenes.Count > 0);
        }

        private void MoveUIElements(MenuSceneLoadModel sceneModel)
        {
            // The first requested menu's object is found by name, and its parent is used as the
            // container holding all of the scene's menus.
            MenuLoadModel model = sceneModel.menusToShow[0];
            Transform managerScene = GameObject.Find(model.menuName).transform.parent;
            UIManager uiManager = managerScene.GetComponentInChildren<UIManager>();
            // The loaded scene's own UIManager object is destroyed so it is not moved along with
            // the menus.
            if (uiManager != null)
            {
                DestroyObject(uiManager.gameObject);
            }

            // The children are copied first because SetParent removes each one from managerScene
            // while it is being walked.
            List<RectTransform> menusToReplace = new List<RectTransform>(managerScene.childCount);
            foreach (RectTransform child in managerScene)
            {
                menusToReplace.Add(child);
            }

            for (int i = 0; i < menusToReplace.Count; ++i)
            {
                RectTransform child = menusToReplace[i];

                // Update reference if menu is in the "menusToShow" list
                model = sceneModel.GetMenuToShow(child.name);
                // Requested menus are matched to root objects by name; unrequested objects are
                // moved too but get no callback.
                if (model != null)
                {
                    model.menu = child;
                }

                _loadedMenus.Add(child);

                // Move children from current scene to the matching parent in the UiManager
                Vector2 offsetMin = child.offsetMin;
                Vector2 offsetMax = child.offsetMax;

                child.SetParent(uiContainer);
                child.localScale = Vector3.one;
                child.localPosition = Vector3.zero;

                child.offsetMin = offsetMin;
                child.offsetMax = offsetMax;
            }

            // Unload additive scene when is no needed
            SceneManager.UnloadScene(sceneModel.sceneName);
        }

        public void OnGameEvent(string gameEvent)
        {
            if (gameEvent.StartsWith(LOAD_MENU_PREFIX))
            {
                // Only the text between the first and second underscore is used: "M_Main_Menu"
                // yields "Main".
                string menuName = gameEvent.Split('_')[1];
                GetMenu<BasicMenu>(menuName, delegate (BasicMenu menu)
                {
                    // Popups are shown directly, and every other menu goes through MenuController
                    // as a main menu.
                    PopupMenu popup = menu as PopupMenu;
                    if (popup != null)
                    {
                        popup.Show();
                    }
                    else
                    {
                        _menuController.ShowMainMenu(menu);
                    }
                });
            }

            // The "Unload" event destroys every menu moved in and resets all loading state.
            if (gameEvent == "Unload")
            {
                UnloadAll();
            }
        }
    }
}
