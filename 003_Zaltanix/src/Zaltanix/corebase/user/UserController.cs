using UniRx;
using Zenject;

namespace zaltanix.corebase.user
{
    /// <summary>
    /// Reads and changes the local player's resources and elo.
    /// </summary>
    public class UserController
    {
        [Inject(Id = "localplayer")]
        private UserModel _model;

        /// <summary>
        /// The view of the local player, showing the local player's model.
        /// </summary>
        [Inject(Id = "localUserView")]
        public UserView View { get; private set; }

        [Inject]
        private void OnInject()
        {
            View.UpdateView(_model);
        }

        public int GetResourceAmount(string resourceId)
        {
            ReactiveProperty<int> amount;
            return _model.resources.TryGetValue(resourceId, out amount) ? amount.Value : 0;
        }

        public void AddResourceAmount(string resourceId, int amount)
        {
            if (_model.resources.ContainsKey(resourceId))
            {
                _model.resources[resourceId].Value += amount;
            }
            else
            {
                _model.resources.Add(resourceId, new ReactiveProperty<int>(amount));
            }
        }

        public int GetElo()
        {
            return _model.elo.Value;
        }
    }
}
