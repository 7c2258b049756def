using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zenject;

namespace Game.Tests
{
    public class EndToEndTests
    {
        /// <summary>
        /// From the first scene through the SDK, the kernel and the splash into the market, driven
        /// as a player: the money label grows, a shop's level-up button spends it, and after quitting
        /// the next run on the same device brings the market back.
        /// </summary>
        [Fact]
        public void TheHostRunsTheMarketFromTheFirstSceneAndARestartBringsItBack()
        {
            string dataPath = Boot.NewDataPath();
            Host.Game game = Boot.Start(dataPath);
            StringWriter screen = new StringWriter();
            game.Execute("wait 5", screen);
            game.Execute("show MoneyLabel", screen);
            game.Execute("wait 60", screen);
            game.Execute("show MoneyLabel", screen);
            MarketModel market = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            double earned = market.money;
            game.Execute("click FERRIS_WHEELButton", screen);
            game.Execute("click LevelUpButton", screen);
            game.Execute("show MoneyLabel", screen);

            string[] shown = screen.ToString().Trim().Split('\n');
            Assert.NotEqual(shown[0], shown[1]);
            Assert.Equal("clicked LevelUpButton", shown[3].Trim());
            Assert.True(market.money < earned);
            Assert.Equal(1, market.zones["FERRIS_WHEEL"].level);
            Assert.False(game.Execute("quit", screen));

            Boot.Start(dataPath).Wait(5f);
            MarketModel loaded = Object.FindObjectOfType<GameplaySystem>().GetMarketModel();
            Assert.Equal(1, loaded.zones["FERRIS_WHEEL"].level);
            Assert.True(loaded.money >= market.money - 1);
        }

        /// <summary>
        /// In every context of the chain into the market, each binding's contract resolves under
        /// its id (a transient one has a class to make), and no contract is bound twice under one
        /// id (conditional bindings aside).
        /// </summary>
        [Fact]
        public void EveryBindingOfEveryContextInTheChainResolves()
        {
            Boot.Start().Wait(5f);
            FieldInfo bindings = typeof(DiContainer).GetField("_bindings", BindingFlags.NonPublic | BindingFlags.Instance);
            MethodInfo resolve = typeof(DiContainer).GetMethods().Single(m => m.Name == "Resolve" && m.GetParameters().Length == 1);
            Context[] contexts = Object.FindObjectsOfType<Context>(true);
            Assert.Contains(contexts, c => c.gameObject.scene.name == Host.Scenes.MarketGame);
            foreach (Context context in contexts)
            {
                var plain = ((IEnumerable)bindings.GetValue(context.Container)).Cast<BindInfo>().Where(b => b.WhenInjectedInto == null).ToList();
                foreach (BindInfo binding in plain)
                {
                    // The .NET and life-cycle interfaces that BindAllInterfaces adds are bound once
                    // per class, for lists.
                    foreach (System.Type contract in binding.ContractTypes.Where(t => t.Namespace == null || !t.Namespace.StartsWith("System") && t.Namespace != "Zenject"))
                    {
                        string name = context.gameObject.scene.name + ": " + contract + " " + binding.Identifier;
                        // A transient binding is made with the arguments its factory gives; it
                        // needs a class that can be made.
                        if (binding.Scope == ScopeTypes.Transient && !binding.HasInstance && !binding.FromResolve)
                        {
                            Assert.False(binding.ToType.IsAbstract || binding.ToType.IsInterface, name);
                            continue;
                        }
                        Assert.True(resolve.MakeGenericMethod(contract).Invoke(context.Container, new[] { binding.Identifier }) != null, name);
                        Assert.Single(plain, b => b.ContractTypes.Contains(contract) && Equals(b.Identifier, binding.Identifier) && b.ToType == binding.ToType);
                    }
                }
            }
        }
    }
}
