/*
 * Lists the player's achievements and collectibles from the registered IPlayer, each with its
 * level and progress, and lets the player collect one by name or go back. After a collection the
 * list is redrawn, so the pearl count at the top is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Industry;
using LorbeRel.Outpost;
using LorbeRel.RewardSystem;

namespace BeachRush
{
    /// <summary>
    /// The achievements and collectibles, each with its progress; a ready one is collected for
    /// its pearls.
    /// </summary>
    public class AchievementsView : ConsoleView
    {
        protected override Dictionary<string, Action<string[]>> Commands
        {
            get
            {
                return new Dictionary<string, Action<string[]>>()
                {
                    { "collect NAME", w => Collect(w[1]) },
                    { "back", w => TriggerEvent(UserActions.Previous) }
                };
            }
        }

        public override void ShowView()
        {
            IPlayer player = IocContainer.GetStatic<IPlayer>();
            Console.WriteLine("ACHIEVEMENTS                 pearls: " + player.Values.GetValueAmount(BRStrings.Pearls));
            // OfType skips any entry that is not an Achievement, and the collectibles loop below
            // does the same for Collectible.
            foreach (Achievement a in player.Achievements.Values.OfType<Achievement>())
                Show(a, a.Title, a.RequiredValue);
            Console.WriteLine("COLLECTIBLES");
            foreach (Collectible c in player.Collectibles.Values.OfType<Collectible>())
                Show(c, c.Title, c.RequiredValue);
        }

        private static void Show(RewardFSM reward, string title, long required)
        {
            // Name and title are padded to 18 and 22 characters so the columns line up; progress
            // reads current/required, for example 3/10.
            Console.WriteLine(string.Format("  {0,-18} {1,-22} level {2}  {3}/{4}{5}", reward._Reward.Name, title,
                reward.CurrentLevel, reward.CurrentValue, required, reward.IsAwaitingCollection ? "  ready to collect" : ""));
        }

        private void Collect(string name)
        {
            IPlayer player = IocContainer.GetStatic<IPlayer>();
            // Achievements are searched first, so a name used by both resolves to the achievement.
            RewardFSM reward = (player.Achievements.ContainsKey(name) ? player.Achievements[name] : player.Collectibles[name]) as RewardFSM;
            // A reward that is not awaiting collection is left alone, and the screen is not
            // redrawn.
            if (!reward.IsAwaitingCollection)
            {
                Console.WriteLine(name + " is not ready to collect.");
                return;
            }
            reward.Collect();
            ShowView();
        }
    }
}
