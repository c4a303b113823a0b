/*
 * Describes a player whose values, three reward systems and level statistics are set up from shop
 * item, achievement and collectible lists. Beyond progress tracking, it takes additions to named
 * statistics and to counts per collectible type.
 */
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.RewardSystem;
using System.Collections.Generic;

namespace BeachRush
{
    public interface IPlayer: IProgressable
    {
        ValuesContainer Values { get; set; }
        RewardSystem ShopItems { get; set; }
        RewardSystem Achievements { get; set; }
        RewardSystem Collectibles { get; set; }
        LevelStatistics LevelStats { get; set; }

        void Setup(List<ShopItem> shopItems, List<Achievement> achievements, List<Collectible> collectibles);
        void AddToStatistic(string key, long value);

        void AddToCollectibles(CollectibleTypes cType, long value);
    }
}
