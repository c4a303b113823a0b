/*
 * Defines a purchasable reward paid in pearls, together with a plain data holder for showing a
 * shop entry. The purchasable item passes its reward and the pearl exchange to RewardFSM and keeps
 * its display texts.
 */
using LorbeRel.Merit;
using LorbeRel.RewardSystem;
using System.Collections.Generic;

namespace BeachRush
{
    public class ShopItem : RewardFSM, IShopItem
    {
        public ShopItem(Reward reward, string title, string description, string upgradeString)
            : base(true, RequiredExchange.Pearls, reward)
        {
            UpgradeString = upgradeString;
            Description = description;
            Title = title;
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public string UpgradeString { get; set; }

        List<string> dependencies;
        /// <summary>
        /// On first access appends the Pearls key to the base list, remembered in the field so it
        /// is added once.
        /// </summary>
        public override List<string> Dependencies
        {
            get
            {
                if (dependencies == null)
                {
                    dependencies = base.Dependencies;
                    dependencies.Add(BRStrings.Pearls);
                }
                return base.Dependencies;
            }
        }
    }
    public class ShopItemUI : IShopItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string UpgradeString { get; set; }
        public string Name;
        public List<long> Rewards;
        public List<long> Costs;
        public ShopItemUI()
        {
            // As a format string, "{0}" inserts the first argument unchanged.
            UpgradeString = "{0}";
        }
    }
}
