/*
 * Menu that fills an EnhancedScroller with one thousand generated entries, "Level 0" to "Level
 * 999", and serves as the scroller's data delegate. Initialize builds the list and wires the
 * scroller once, taking cell views from the pool named after LevelCellView in the scene's
 * PooledByTypeController. The delegate methods then answer the scroller's queries for the count,
 * the size and the view of each cell.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using zaltanix.ui;
using Zenject;
using Object = UnityEngine.Object;

namespace zaltanix.game.ui
{
    public class LevelMenu : BasicMenu, IEnhancedScrollerDelegate
    {
        public EnhancedScroller scroller;
        
        private List<LevelData> _dataList;
        
        public override void Initialize()
        {
            // The null check turns later Initialize calls into no-ops, so the list and the pool
            // are set up only on the first call.
            if (_dataList == null)
            {
                scroller.Delegate = this;
                
                _dataList = new List<LevelData>();
                for (int i = 0; i < 1000; i++)
                {
                    LevelData data = new LevelData();
                    data.text = "Level " + i;
                    _dataList.Add(data);
                }
                
                GenericPooledController controller = Object.FindObjectOfType<SceneContext>().Container.Resolve<PooledByTypeController>().FindPool(nameof(LevelCellView));
                
                scroller.SetCellController(controller);
                scroller.ReloadData(0f);
            }
        }
        
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _dataList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every cell gets the same size, 100, whatever its data.
            return 100f;
        }

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            LevelCellView cellView = scroller.GetCellView(_dataList[dataIndex]) as LevelCellView;
            // The pooled object is renamed for the entry it now shows; data index 42 gives "Cell
            // 42".
            cellView.name = "Cell " + dataIndex;

            return cellView;
        }
    }
}
