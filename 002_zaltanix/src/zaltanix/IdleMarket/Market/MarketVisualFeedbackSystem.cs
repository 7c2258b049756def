using System.Collections.Generic;
using Zaltanix.IdleMarket.Utils;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Market
{
    /// <summary>
    /// Floating money labels over the park. Labels are reused once their animation ends.
    /// </summary>
    public class MarketVisualFeedbackSystem : MonoBehaviour
    {
        [SerializeField] private MoneyFeedback _moneyFeedbackPrefab;
        [SerializeField] private float _duration = 1f;

        private readonly Stack<MoneyFeedback> _free = new Stack<MoneyFeedback>();

        /// <summary>
        /// The label rises to the given height over the point.
        /// </summary>
        public void ShowMoneyFeedback(double amount, Vector3 point, int height)
        {
            MoneyFeedback feedback = _free.Count > 0 ? _free.Pop() : Instantiate(_moneyFeedbackPrefab, transform);
            feedback.gameObject.SetActive(true);
            feedback.ShowAndHide(amount, point, _duration, height).OnComplete(() =>
            {
                feedback.gameObject.SetActive(false);
                _free.Push(feedback);
            });
        }
    }
}
