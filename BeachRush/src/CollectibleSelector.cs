/*
 * Decides which grid cells get a collectible by one weighted random draw per cell, where each
 * collectible's AppearancesPerMillion is its share of the draw range.
 */
using System.Collections.Generic;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.RewardSystem;

namespace BeachRush
{
    public static class CollectibleSelector
    {
        public static List<CollectibleEntity> CreateCollectibles(RewardSystem collectibleRewards, List<GridIndex> indices)
        {

            List<CollectibleEntity> collectibles = new List<CollectibleEntity>();

            foreach (GridIndex index in indices)
            {
                // Development builds draw from a range ten times smaller, so each weight yields
                // ten times as many collectibles.
                int collectibleLimiter = BRBootstrapParameters.IsDevelopment ? 100000 : 1000000;
                int rnd = Rnd.Next(collectibleLimiter);
                int rangeCounter = 0;

                // Running totals of the weights mark each item's slice: with weights 100 and 200,
                // a draw of 150 passes the first total of 100 and stops at 300, picking the second
                // item; a draw above the sum of all weights leaves the cell empty.
                foreach (KeyValuePair<string,IProgressable> p in collectibleRewards)
                {
                    // Every entry must be a Collectible; otherwise the cast yields null and the
                    // next line throws.
                    Collectible rewardItem = p.Value as Collectible;
                    rangeCounter += rewardItem.AppearancesPerMillion;
                    if (rnd <= rangeCounter)
                    {
                        
                        CollectibleEntity collectibleEntity = CreateCollectibleEntity(rewardItem, index);

                        collectibles.Add(collectibleEntity);
                        break;
                    }
                    
                }
            }

            return collectibles;
        }
        private static CollectibleEntity CreateCollectibleEntity(Collectible item, GridIndex gridIndex)
        {
            return new CollectibleEntity(item.CollectibleType, gridIndex);

        }

       
    }
}
