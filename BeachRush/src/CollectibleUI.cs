/*
 * Plain collectible description that ParseCollectibleItems turns into a Reward-backed Collectible,
 * passing Title and AppearancesPerMillion along; StringFormat defaults to "{0}".
 */
using System.Collections.Generic;

namespace BeachRush
{
    public class CollectibleUI
    {

        public CollectibleUI()
        {
            StringFormat = "{0}";
        }

        public string Name;
        public string Title { get; set; }
        public string StringFormat { get; set; }
        public List<long> Rewards;
        public long InitialRequirement;
        public int AppearancesPerMillion;
    }
}
