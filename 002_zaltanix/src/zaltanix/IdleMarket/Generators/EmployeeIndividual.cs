/*
 * Variant of EmployeeController that runs its own phase machine on each tick instead of relying on
 * a generator. It starts searching from NONE, turns READY when the search time passes, and counts
 * production down while PRODUCING. It begins production on the first CustomerArrived call after
 * customers were seated.
 */
namespace Zaltanix.IdleMarket.Generators
{
    public class EmployeeIndividual : EmployeeController
    {
        public EmployeeIndividual(EmployeeModel model, GeneratorView view, GeneratorModel generatorModel) : base(model, view, generatorModel)
        {

        }

        internal override void Tick(float deltaTime)
        {
            switch (_model.phase)
            {
                case EmployeeModel.ePhase.NONE:
                    _model.StartSearching();
                    break;
                case EmployeeModel.ePhase.WAITING_TO_SEARCH:
                    StateWaitingToSearch();
                    break;
                case EmployeeModel.ePhase.PRODUCING:
                    StateProducing(deltaTime);
                    break;                
            }

            _view.Tick(deltaTime);
        }

        public override void CustomerArrived()
        {
            if (_model.remainingCustomersToArrive)
            {
                _model.remainingCustomersToArrive = false;
                StartProducing();
            }
        }
    }
}
