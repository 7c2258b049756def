/*
 * Tests the player's statistics and the RPG stat modifiers. The first test seeds a statistic on
 * the local player's dynamic model and works on it through StatisticsSystem, showing that progress
 * only adds up, that a read of an unknown id gives the default and that adding to one throws. The
 * second builds Stat objects without a container and traces how flat and percent modifiers stack
 * by layer, how a modifier is removed, and how the max and min locker decorators bound the value.
 * A stat missing from a StatsCollection ignores modifiers.
 */
using System;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.RPG.Stats;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The player's statistics through the project's container, and the RPG stats' modifiers.
    /// </summary>
    public class StatsTests
    {
        [Fact]
        public void AStatisticOfThePlayerOnlyGrowsAndAnUnknownOneIsRefused()
        {
            Boot.Start();
            DiContainer container = ProjectContext.Instance.Container;
            StatisticsSystem statistics = container.Resolve<StatisticsSystem>();
            var dynamicModel = container.Resolve<Zaltanix.IdleMarket.Model.MarketGameDynamicModel>("localplayer");
            // Seeded with value 2 and message "two", the value the additions below start from.
            dynamicModel.statistics["SALES"] = new StatisticsDynamicModel { id = "SALES", int_value = 2, string_value = "two" };

            statistics.AddProgress("SALES", 5);
            statistics.AddProgress("SALES", -3);

            // 2 + 5 gives 7, and the negative add leaves it at 7.
            Assert.Equal(7, statistics.GetProgressValue("SALES"));
            Assert.Equal("two", statistics.GetProgressMessage("SALES"));
            // Reading an unknown statistic returns the given default.
            Assert.Equal(-1, statistics.GetProgressValue("NONE", -1));
            Assert.Throws<ArgumentException>(() => statistics.AddProgress("NONE", 1));
        }

        [Fact]
        public void ModifiersStackByLayerAndLockersKeepTheStatInItsBounds()
        {
            StatModifierFactory factory = new StatModifierFactory();
            Stat hp = new Stat(StatType.HP, 100);
            StatModifier rounded = factory.Parse("25%", StatType.HP, false, true, EStatValueType.Equipped);

            hp.AddModifier(factory.Parse("10", StatType.HP, false, false, EStatValueType.Modified));
            hp.AddModifier(factory.Parse("10%", StatType.HP, false, false, EStatValueType.Modified));
            // Both modifiers apply to the base: 100 + 10 + 10% of 100 = 120.
            Assert.Equal(120, hp.GetValue(EStatValueType.Modified));
            hp.AddModifier(rounded);
            // The Equipped layer applies its 25% on top of the Modified value: 120 × 1.25 = 150.
            Assert.Equal(150, hp.GetCurrentValue());
            hp.DeleteModifier(rounded);
            Assert.Equal(120, hp.GetCurrentValue());
            hp.AddModifier(factory.Parse("", StatType.HP, false, false, EStatValueType.Modified));
            // An empty string parses to a modifier that changes nothing.
            Assert.Equal(120, hp.GetCurrentValue());

            IStat capped = new MaxStatLockerDecorator(new Stat(StatType.HP, 100));
            capped.AddModifier(factory.Parse("-10", StatType.HP, false, false, EStatValueType.Modified));
            capped.AddModifier(factory.Parse("20", StatType.HP, false, false, EStatValueType.Modified));
            // 100 - 10 + 20 would be 110, but the max locker holds it at the base of 100.
            Assert.Equal(100, capped.GetCurrentValue());

            IStat floored = new MinStatLockerDecorator(new Stat(StatType.HP, 10), 0);
            floored.AddModifier(factory.Parse("-20", StatType.HP, false, false, EStatValueType.Modified));
            // 10 - 20 would be -10, but the min locker holds it at 0.
            Assert.Equal(0, floored.GetCurrentValue());

            IStat none = new StatsCollection(hp).GetStat(StatType.MAX_HP);
            none.AddModifier(factory.Parse("5", StatType.MAX_HP, false, false, EStatValueType.Modified));
            // The collection only holds HP, so the MAX_HP stat it gives back stays 0 after the +5.
            Assert.Equal(0, none.GetCurrentValue());
        }
    }
}
