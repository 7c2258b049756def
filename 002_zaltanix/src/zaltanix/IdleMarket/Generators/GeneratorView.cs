/*
 * Routes each employee's production progress of a generator to the injected UI progress system,
 * which shows, updates and hides a progress widget per employee index.
 */
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Widgets;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    public class GeneratorView : GeneratorViewBase
    {
        /// <summary>
        /// Filled by Zenject injection, so it is only usable after the container has injected this
        /// view.
        /// </summary>
        [Inject] protected UISystem UISystem { get; private set; } 
        protected EmployeeProgressWidget ProgressWidget { get; private set; }
        
        internal void CallCustomers()
        {
        }

        internal void NoCustomers()
        {
        }

        /// <summary>
        /// The shooting-gallery template shows every index. Otherwise &amp;&amp; binds tighter than
        /// ||, so a shop shows only index 0 and a non-shop shows all indices; for example, a shop
        /// with employeeIndex 2 shows nothing.
        /// </summary>
        internal void StartProduction(int employeeIndex)
        {
            //Shooting Gallery must show just one employee UI
            if (_model.templateId == "SHOOTING_GALLERY")
                UISystem.EmployeesProgressSystem.Show(this, employeeIndex);
            else
            {
                //Only shop owner will show its progress bar
                if (_model.isShop && employeeIndex == 0 || !_model.isShop)
                {
                    UISystem.EmployeesProgressSystem.Show(this, employeeIndex);
                }
            }
        }

        internal void UpdateProductionStatus(int employeeIndex, float progress)
        {
            //Shooting Gallery must show just one employee UI
            if (_model.templateId == "SHOOTING_GALLERY")
                UISystem.EmployeesProgressSystem.UpdateProgress(this, employeeIndex, progress);
            else
            {
                //Only shop owner will show its progress bar
                if (_model.isShop && employeeIndex == 0 || !_model.isShop)
                {
                    UISystem.EmployeesProgressSystem.UpdateProgress(this, employeeIndex, progress);
                }
            }
        }

        /// <summary>
        /// Hide is not filtered like Show, so it is called for every index, including ones that
        /// were never shown.
        /// </summary>
        internal void EndProduction(int employeeIndex)
        {
            UISystem.EmployeesProgressSystem.Hide(this, employeeIndex);
        }

    }
}
