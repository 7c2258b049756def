/*
 * Checks two framework pieces after a boot: a pooled controller that hands out views for models
 * and takes them back, and the achievement system resolved from the project container. The pool
 * test builds an inactive prefab that carries the view, gives it to the controller's ObjectPool,
 * and then traces show, free and reuse. The achievement test shows that an unlock fails before
 * sign-in and for an unknown name.
 */
using UnityEngine;
using Xunit;
using Zaltanix.Frameworks.Achievements.Systems;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Game.Tests
{
    public class FrameworksTests
    {
        private class Card : IModel { }

        private class CardView : View<Card>
        {
            /// <summary>
            /// Counts Show calls, so the first assert can check that binding a model ran Show
            /// exactly once.
            /// </summary>
            public int shown;

            protected override void Show(Card model)
            {
                shown++;
            }
        }

        private class CardsController : PooledController<Card, CardView> { }

        [Fact]
        public void APooledControllerReusesTheViewItFreed()
        {
            Boot.Start();
            GameObject prefab = new GameObject("CardView");
            prefab.AddComponent<CardView>();
            prefab.SetActive(false);
            CardsController controller = new GameObject("Cards").AddComponent<CardsController>();
            // The pool sits on the controller's own GameObject, and it gets the prefab here,
            // before the first Show asks it for a view.
            controller.GetComponent<Zaltanix.Core.Game.Utils.Pools.ObjectPool>().prefab = prefab;
            Card first = new Card(), second = new Card();

            CardView view = controller.Show(first);
            Assert.True(view.gameObject.activeSelf && view.Model == first && view.shown == 1);
            // A second model shown while the first is still bound gets a different view, so the
            // pool now holds two elements.
            Assert.NotSame(view, controller.Show(second));
            // Freeing a shown model returns true, deactivates its view and clears the view's
            // Model.
            Assert.True(controller.FreeView(first));
            Assert.False(view.gameObject.activeSelf);
            Assert.Null(view.Model);

            // The freed view is handed out again before a new one is made, which keeps the pool's
            // count at 2 in the last assert.
            Assert.Same(view, controller.Show(new Card()));
            Assert.Same(view, controller.Find(card => card == view.Model));
            Assert.Equal(2, controller.Pool.pooledElements.Count);
        }

        [Fact]
        public void AnAchievementUnlocksOnlyForASignedInPlayerAndAKnownName()
        {
            Boot.Start();
            IAchievementSystem achievements = ProjectContext.Instance.Container.Resolve<IAchievementSystem>();
            // The user is not signed in yet, so even a name that later unlocks fails here.
            Assert.False(achievements.Unlock("BAKERY"));

            // The sign-in callback is ignored; the asserts below rely on the sign-in having taken
            // effect by the time Authenticate returns.
            Social.localUser.Authenticate(signedIn => { });

            Assert.False(achievements.IsUnlocked("BAKERY"));
            Assert.False(achievements.Unlock("NO_SUCH_ACHIEVEMENT"));
            Assert.True(achievements.Unlock("BAKERY"));
            Assert.True(achievements.IsUnlocked("BAKERY"));
            Assert.False(achievements.IsUnlocked("MEAT"));
        }
    }
}
