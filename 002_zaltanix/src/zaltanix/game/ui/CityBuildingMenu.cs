/*
 * Shows the building system's buildings in a recycling scroller and lets the user pick one through
 * a cell callback. It then sends create, build, cancel, finish, collect and boost commands for
 * that pick. Initialize wires the scroller to this menu, starts the building system and event
 * dispatcher, fills the template dropdown, then loads the list and labels. Every frame, Update
 * advances building time, finishes completed builds or updates boosts, and rewrites the countdown
 * for the selected building. Each command calls the system, prints its error code, and refreshes
 * resources, stats or the list only on success.
 */
using EnhancedUI.EnhancedScroller;
using Zenject;
using TMPro;
using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using UnityEngine.SocialPlatforms;
using zaltanix.ui;

namespace zaltanix.game.ui
{
    /// <summary>
    /// Acts as the scroller's delegate, so the scroller asks this menu for the cell count, each
    /// cell's size and each cell view.
    /// </summary>
    public class CityBuildingMenu : BasicMenu, IEnhancedScrollerDelegate
    {
        public EnhancedScroller buildingsScroller;
        public BuildingCellView buildingsCellViewPrefab;

        public TMP_Dropdown templateIdDropdown;
        public TMP_Text timeLeftLabel;
        public TMP_Text statsLabel;
        public TMP_Text resultLabel;
        public TMP_Text resourcesLabel;

        [Inject]
        private BuildingSystem _buildingSystem;

        [Inject]
        private IGameStaticModel _gameStaticModel;

        [Inject]
        private Zaltanix.Core.Game.Base.Events.BuildingsEventsDispatcher _buildingsEventsDispatcher;

        [Inject]
        private UserController _userController;

        [Inject(Id = "localUserView")]
        private UserView _userView;

        /// <summary>
        /// Set only by a cell click through SetSelectedBuilding, and cleared by Initialize or by a
        /// cancel that leaves a negative level; while null, the countdown, stats and every command
        /// report "NO BUILDING SELECTED".
        /// </summary>
        private Building _selectedBuilding;

        public override void Initialize()
        {
            // The delegate and the building system are set up before ReloadData, because
            // ReloadData asks GetNumberOfCells and GetCellView for data, and both read
            // _buildingSystem.buildings.
            buildingsScroller.Delegate = this;
            _selectedBuilding = null;
            _buildingSystem.Init();
            _buildingsEventsDispatcher.Enable();

            InitializeTemplateIdsDropdown();

            buildingsScroller.ReloadData();

            timeLeftLabel.text = "";
            statsLabel.text = "NO BUILDING SELECTED";
            resultLabel.text = "";

            RefreshResources();
        }

        private void Update()
        {
            // Skips the per-frame simulation while the injected system is absent, but the label
            // section below still runs.
            if (_buildingSystem != null)
            {
                // Time is advanced before the loop so completion and boost checks see this frame's
                // time.
                _buildingSystem.UpdateTime();

                for (int i = 0; i < _buildingSystem.buildings.Count; i++)
                {
                    Building building = _buildingSystem.buildings[i];

                    // Only one branch runs per building per frame: a build that completes this
                    // frame is finished, and its boost is not updated until a later frame.
                    if (building.IsBuilding && _buildingSystem.CheckBuildCompletion(building.Id))
                    {
                        // Goes through the menu's FinishBuild so the result label and, for the
                        // selected building, the stats line are refreshed too.
                        FinishBuild(building);
                    }
                    else if (building.IsBoosted)
                    {
                        _buildingSystem.UpdateBoostState(building.Id);
                    }
                }
            }

            // Example: a selected building with 12 seconds of construction left and no boost shows
            // "BUILD TIME LEFT: 12s, BOOST TIME LEFT: 0s".
            if (_selectedBuilding != null)
            {
                var label = "BUILD TIME LEFT: ";

                if (_selectedBuilding.IsBuilding)
                {
                    // The remaining time is computed for the building's current level, so it
                    // changes when the level changes.
                    int remainingBuildingTime = _buildingSystem.CalculateBuildRemainingTime(_selectedBuilding.Id, _selectedBuilding.Level);

                    label += remainingBuildingTime + "s";
                }
                else
                {
                    label += "0s";
                }

                label += ", BOOST TIME LEFT: ";

                if (_selectedBuilding.IsBoosted)
                {
                    int remainingBoostingTime = _buildingSystem.CalculateRemainingBoostTime(_selectedBuilding.Id);

                    label += remainingBoostingTime + "s";
                }
                else
                {
                    label += "0s";
                }

                timeLeftLabel.text = label;
            }
            else
            {
                timeLeftLabel.text = "NO BUILDING SELECTED";
            }
        }

        /// <summary>
        /// Each option's text is a building template key. The create buttons read that text back as
        /// the template id, so the option text must stay exactly the key.
        /// </summary>
        private void InitializeTemplateIdsDropdown()
        {
            templateIdDropdown.ClearOptions();

            List<string> options = new List<string>();

            foreach (var key in _gameStaticModel.Buildings)
            {
                var building = _gameStaticModel.GetBuilding(key);

                options.Add(key);
            }

            templateIdDropdown.AddOptions(options);
        }

        private void SetSelectedBuilding(Building building)
        {
            _selectedBuilding = building;

            RefreshStats();
        }

        private void RefreshStats()
        {
            if (_selectedBuilding != null)
            {
                statsLabel.text = _selectedBuilding.Id + ", template: " + _selectedBuilding.TemplateId + ", level: " + _selectedBuilding.Level;
            }
            else
            {
                statsLabel.text = "NO BUILDING SELECTED";
            }
        }

        /// <summary>
        /// Data indexes map one to one onto positions in _buildingSystem.buildings, so the list
        /// must be reloaded whenever that list changes.
        /// </summary>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _buildingSystem.buildings.Count;
        }

        /// <summary>
        /// Every cell has the same fixed height of 200 units.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 200f;
        }

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // first, we get a cell from the scroller by passing a prefab.
            // if the scroller finds one it can recycle it will do so, otherwise it will create a new cell.
            var cellView = scroller.GetCellView(buildingsCellViewPrefab) as BuildingCellView;

            // A recycled cell is renamed to its current data index each time it is handed out.
            cellView.name = "Cell " + dataIndex;

            var building = _buildingSystem.buildings[dataIndex];

            // Data and callback are set on every call, because a recycled cell may have shown a
            // different building before; clicking it then selects this building.
            cellView.SetData(building);
            cellView.SetCallback(SetSelectedBuilding);

            return cellView;
        }

        /// <summary>
        /// Joins every resource key with the user's amount; for example, two resources R1 and R2
        /// holding 5 and 3 give "R1: 5, R2: 3".
        /// </summary>
        private void RefreshResources()
        {
            string resourcesValue = "";

            foreach (string resourceAKey in _gameStaticModel.Resources)
            {
                // A separator is added only before the second and later entries, so there is no
                // leading comma; with no resources the label is empty.
                if (resourcesValue.Length > 0)
                {
                    resourcesValue = resourcesValue + ", ";
                }

                int amountA = 0;
                amountA = _userController.GetResourceAmount(resourceAKey);
                resourcesValue = resourcesValue + resourceAKey + ": " + amountA;
            }

            resourcesLabel.text = resourcesValue;
        }

        /// <summary>
        /// ErrorCodes.BuildingsNone means success; any other code is shown as a number, such as
        /// "ERROR: 7".
        /// </summary>
        private void RefreshResultLabel(int error)
        {
            if (error == ErrorCodes.BuildingsNone)
            {
                resultLabel.text = "SUCCESS";
            }
            else
            {
                resultLabel.text = "ERROR: " + error;
            }
        }

        private void FinishBuild(Building building)
        {
            int error = _buildingSystem.FinishBuild(building.Id, true);

            RefreshResultLabel(error);

            // Compares references, so the stats line is redrawn only when the finished object is
            // the one currently selected.
            if (_selectedBuilding == building)
            {
                RefreshStats();
            }
        }

        /// <summary>
        /// Creates a building from the dropdown's template, with a fresh id from GetNewBuildingId.
        /// Only on success are resources redrawn and the list reloaded so the new building gets a
        /// cell.
        /// </summary>
        public void OnCreateButtonClick()
        {
            var templateId = templateIdDropdown.options[templateIdDropdown.value].text;
            var buildingId = _buildingSystem.GetNewBuildingId(templateId);
            var errorCode = _buildingSystem.Create(buildingId, templateId, true);

            RefreshResultLabel(errorCode);

            if (errorCode == ErrorCodes.BuildingsNone)
            {
                RefreshResources();

                buildingsScroller.ReloadData();
            }
        }

        /// <summary>
        /// Same flow as OnCreateButtonClick, but calls CreateInstantly.
        /// </summary>
        public void OnCreateInstantlyButtonClick()
        {
            var templateId = templateIdDropdown.options[templateIdDropdown.value].text;
            var buildingId = _buildingSystem.GetNewBuildingId(templateId);
            var errorCode = _buildingSystem.CreateInstantly(buildingId, templateId, true);

            RefreshResultLabel(errorCode);

            if (errorCode == ErrorCodes.BuildingsNone)
            {
                RefreshResources();

                buildingsScroller.ReloadData();
            }
        }

        /// <summary>
        /// Starts construction of the selected building at its current level, and on success
        /// redraws resources and the stats line.
        /// </summary>
        public void OnBuildButtonClick()
        {
            if (_selectedBuilding != null)
            {
                var error = _buildingSystem.Build(_selectedBuilding.Id, _selectedBuilding.Level, true);

                RefreshResultLabel(error);

                if (error == ErrorCodes.BuildingsNone)
                {
                    RefreshResources();
                    RefreshStats();
                }
            }
            else
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
            }
        }

        /// <summary>
        /// Same flow as OnBuildButtonClick, but calls BuildInstantly.
        /// </summary>
        public void OnBuildInstantlyButtonClick()
        {
            if (_selectedBuilding != null)
            {
                var error = _buildingSystem.BuildInstantly(_selectedBuilding.Id, _selectedBuilding.Level, true);

                RefreshResultLabel(error);

                if (error == ErrorCodes.BuildingsNone)
                {
                    RefreshResources();
                    RefreshStats();
                }
            }
            else
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
            }
        }

        public void OnCancelButtonClick()
        {
            if (_selectedBuilding != null)
            {
                var error = _buildingSystem.CancelBuild(_selectedBuilding.Id);

                RefreshResultLabel(error);

                if (error == ErrorCodes.BuildingsNone)
                {
                    // A negative level after a successful cancel drops the selection and reloads
                    // the list, so the following RefreshStats shows "NO BUILDING SELECTED".
                    if (_selectedBuilding.Level < 0)
                    {
                        _selectedBuilding = null;
                        buildingsScroller.ReloadData();
                    }

                    RefreshResources();
                    RefreshStats();
                }
            }
            else
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
            }
        }

        public void OnFinishBuildInstantlyButtonClick()
        {
            if (_selectedBuilding != null)
            {
                // On success only the resources label is redrawn here.
                var error = _buildingSystem.FinishBuildInstantly(_selectedBuilding.Id, true);

                RefreshResultLabel(error);

                if (error == ErrorCodes.BuildingsNone)
                {
                    RefreshResources();
                }
            }
            else
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
            }
        }

        public void OnCollectResourcesButtonClick()
        {
            if (_selectedBuilding != null)
            {
                // CollectResources returns an amount and no error code, so this handler always
                // reports SUCCESS when a building is selected.
                var resourcesCollected = _buildingSystem.CollectResources(_selectedBuilding.Id);
                // The produced resource is read from the template's resource_produced at the
                // current level; for example, a level 2 building reads resource_produced[2].
                var resourceId = _gameStaticModel.GetBuilding(_selectedBuilding.TemplateId).resource_produced[_selectedBuilding.Level];
                resultLabel.text = "SUCCESS, resources collected: " + resourcesCollected + ", resource id: " + resourceId;

                RefreshResources();
            }
            else
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
            }
        }

        public void OnBoostProductionButtonClick()
        {
            if (_selectedBuilding != null)
            {
                // On success only the resources label is redrawn; the boost countdown updates on
                // the next Update.
                var error = _buildingSystem.BoostProduction(_selectedBuilding.Id);

                RefreshResultLabel(error);

                if (error == ErrorCodes.BuildingsNone)
                {
                    RefreshResources();
                }
            }
            else
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
            }
        }
    }
}
