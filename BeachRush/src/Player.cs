/*
 * Holds a player's values container, seeded with the Pearls value, and the three reward systems
 * for shop items, achievements and collectibles that read and write that container. The
 * constructor taking start stars prepares the values and level statistics; Setup then builds the
 * reward systems, registers each in the IoC container under its name and adds a zero value for
 * every key they depend on. Setup has to run before Update or Dependencies, since both use the
 * reward systems.
 */
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.RewardSystem;

namespace BeachRush
{
    public class Player :IPlayer
    {
        private ValuesContainer _values;
        private RewardSystem _shopItems;
        private RewardSystem _achievements;
        private RewardSystem _collectibles;
        private LevelStatistics levelStats;

        public ValuesContainer Values
        {
            get { return _values; }
            set { _values = value; }
        }

        public virtual RewardSystem ShopItems
        {
            get { return _shopItems; }
            set { _shopItems = value; }
        }

        public virtual RewardSystem Achievements
        {
            get { return _achievements; }
            set { _achievements = value; }
        }

        
        public virtual RewardSystem Collectibles
        {
            get { return _collectibles; }
            set { _collectibles = value; }
        }

        public LevelStatistics LevelStats
        {
            get { return levelStats; }
            set { levelStats = value; }
        }

        /// <summary>
        /// Read only by InitializeValues; the parameterless constructor leaves it at 1000 and does
        /// not call InitializeValues, so Values and LevelStats stay null until set.
        /// </summary>
        private long StartStars = 1000;

        public Player(long startStars)
        {
            this.LevelStats = new LevelStatistics();
            this.StartStars = startStars;
            InitializeValues();
        }

        public Player()
        {
            
        }

        public void InitializeValues()
        {
            Values = new ValuesContainer();
            Values.AddNewValue(BRStrings.Pearls, Value.Create(StartStars, Scope.Global));
        }

        public void Setup(List<ShopItem> shopItems, List<Achievement> achievements, List<Collectible> collectibles)
        {
            // Reward systems that already exist are kept, so calling Setup again adds the given
            // items to the existing systems instead of replacing them.
            if (ShopItems == null)
            {
                ShopItems = new RewardSystem(Values);
                
            }
            if (Achievements == null)
            {
                Achievements = new RewardSystem(Values);
            }

            if (Collectibles == null)
            {
                Collectibles = new RewardSystem(Values);
            }
            
            InitializeRewardSystem(ShopItems, BRStrings.ShopRewardSystem, shopItems.Cast<RewardFSM>().ToList());

            InitializeRewardSystem(Achievements, BRStrings.AchievementRewardSystem, achievements.Cast<RewardFSM>().ToList());

            InitializeRewardSystem(Collectibles, BRStrings.CollectibleRewardSystem, collectibles.Cast<RewardFSM>().ToList());
        }

        private void InitializeRewardSystem(RewardSystem sys, string systemName, List<RewardFSM> items)
        {
            
            IocContainer.RegisterStatic(systemName, sys);
            foreach (RewardFSM fsm in items)
            {
                sys.AddRewardFSM(fsm);
            }

            // Adding missing keys with 0 after the items are in place means every value a reward
            // depends on exists before Update or AddValueAmount reads it; keys already present,
            // such as Pearls, keep their amount.
            foreach (string dependency in sys.Dependencies)
            {
                if (!Values.ContainsKey(dependency))
                {
                    Values.AddNewValue(dependency, new Value(0, Scope.Global));
                }
            }

            
        }
        
        public void AddToStatistic(string key, long value)
        {
            Values.AddValueAmount(key, value);
        }

        public void AddToCollectibles(CollectibleTypes key, long value)
        {
            Values.AddValueAmount(key.ToString(), value);
        }

        /// <summary>
        /// The value keys the shop, achievement and collectible reward systems depend on.
        /// </summary>
        public List<string> Dependencies
        {
            // Union removes duplicates, so a key shared by several systems appears once.
            get { return ShopItems.Dependencies.Union(Achievements.Dependencies).Union(Collectibles.Dependencies).ToList(); }
        }

        public void Update(ValuesContainer values)
        {
            // Each system is updated with the container passed in, not necessarily Values, in the
            // order achievements, shop, collectibles.
            Achievements.Update(values);
            ShopItems.Update(values);
            Collectibles.Update(values);
       
        }
    }
}
