/*
 * Console screen for picking a level and shopping. It lists the chapter stored in the player's
 * ShowingChapter value: each level's stars, high score and whether it is locked, then every shop
 * item with its next pearl cost. The chapter and buy commands change player data and redraw the
 * screen. The play command starts a level and raises Yes. Other commands raise Next or Maybe for
 * the achievements and settings screens, and quit sets the shared QuitRequested flag. Player data
 * and chapter data are fetched on every read, so a redraw shows values set just before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Industry;
using LorbeRel.Outpost;

namespace BeachRush
{
    /// <summary>
    /// The levels of the shown chapter and the shop.
    /// </summary>
    public class LevelSelectionView : ConsoleView
    {
        /// <summary>
        /// A new dictionary is built on each read. Each action takes its argument from w[1]. The
        /// play command parses it with int.Parse, which throws on text that is not a whole number.
        /// </summary>
        protected override Dictionary<string, Action<string[]>> Commands
        {
            get
            {
                return new Dictionary<string, Action<string[]>>()
                {
                    { "play I", w => Play(int.Parse(w[1])) },
                    { "chapter next|prev|ID", w => ShowChapter(w[1]) },
                    { "buy NAME", w => Buy(w[1]) },
                    { "achievements", w => TriggerEvent(UserActions.Next) },
                    { "settings", w => TriggerEvent(UserActions.Maybe) },
                    { "quit", w => QuitRequested = true }
                };
            }
        }

        private static IPlayer Player
        {
            // Resolved from IocContainer on every access rather than kept in a field.
            get { return IocContainer.GetStatic<IPlayer>(); }
        }

        /// <summary>
        /// The chapter kept in the player's ShowingChapter value, the first one until it is set.
        /// </summary>
        private static long ChapterId
        {
            get
            {
                long id = Player.Values.GetValueAmount(BRStrings.ShowingChapter);
                // A stored id that names no chapter falls back to the first chapter in the list.
                // First() throws if the chapter list is empty.
                return Chapters.Current.GetChapter(id) != null ? id : Chapters.Current.ChapterList.First().Id;
            }
        }

        public override void ShowView()
        {
            Chapter chapter = Chapters.Current.GetChapter(ChapterId);
            Console.WriteLine("Pearls: " + Player.Values.GetValueAmount(BRStrings.Pearls));
            Console.WriteLine("Chapter " + chapter.Id + ": " + chapter.Title);
            List<int> levelIds = Chapters.Current.GetLevelIds(chapter.Id);
            // The index i is the level's position within the chapter, which is what "play I"
            // expects, not the printed level id. A level with no statistic yet shows 0 stars and a
            // high score of 0.
            for (int i = 0; i < levelIds.Count; i++)
            {
                LevelStatistic stat = Player.LevelStats.GetLevelStatistic(levelIds[i]);
                Console.WriteLine(string.Format("  {0}: level {1}  stars {2}  high score {3}{4}", i, levelIds[i],
                    stat == null ? 0 : stat.Stars, stat == null ? 0 : stat.HighScore, IsLocked(i, chapter.Id) ? "  locked" : ""));
            }
            Console.WriteLine("Shop:");
            // OfType skips entries of ShopItems that are not ShopItem instances.
            foreach (ShopItem item in Player.ShopItems.Values.OfType<ShopItem>())
            {
                string cost = item.IsAtMaximumLevel() ? "max level" : "next cost " + Cost(item);
                // UpgradeString is formatted with the player's current amount of the value named
                // after the reward.
                Console.WriteLine(string.Format("  {0,-30} {1,-20} level {2}, {3}, {4}{5}", item._Reward.Name, item.Title, item.CurrentLevel, cost,
                    string.Format(item.UpgradeString, Player.Values.GetValueAmount(item._Reward.Name)), CanBuy(item) ? ", can buy now" : ""));
            }
        }

        private static long Cost(ShopItem item)
        {
            // The price is the pearl requirement of the level after the current one, so an item at
            // level 0 shows the price of level 1.
            return item._Reward.GetRequiredValuesForLevel(item.CurrentLevel + 1)[BRStrings.Pearls].Amount;
        }

        private static bool CanBuy(ShopItem item)
        {
            // The item must be awaiting collection and also affordable; enough pearls alone is not
            // enough.
            return item.IsAwaitingCollection && Player.Values.GetValueAmount(BRStrings.Pearls) >= Cost(item);
        }

        private static bool IsLocked(int index, long chapterId)
        {
            // Index 0 is never locked. Any later index stays locked until the level before it in
            // the same chapter is completed.
            return index > 0 && !Player.LevelStats.DidCompletePreviousLevel(index, chapterId);
        }

        private void Play(int index)
        {
            // A negative level id means the index is outside this chapter, and that case throws. A
            // locked level only prints a message and stays on this screen.
            int levelId = Chapters.Current.GetLevelId(index, ChapterId);
            if (levelId < 0)
                throw new ArgumentException("No level " + index + " in this chapter.");
            if (IsLocked(index, ChapterId))
            {
                Console.WriteLine("Level " + index + " is locked: finish the one before it.");
                return;
            }
            // The level is started before Yes is raised, so the game is already running when the
            // next screen appears.
            BRGameState.Current.StartLevel(levelId);
            TriggerEvent(UserActions.Yes);
        }

        private void ShowChapter(string which)
        {
            // "next" and "prev" step from the chapter shown now. Any other word is parsed as a
            // chapter id, and long.Parse throws on text that is not a number.
            long id = which == "next" ? Chapters.Current.GetNextChapter(ChapterId)
                : which == "prev" ? Chapters.Current.GetPreviousChapter(ChapterId)
                : long.Parse(which);
            // The id is checked before it is stored, so this path never writes an unknown chapter
            // into ShowingChapter.
            if (Chapters.Current.GetChapter(id) == null)
                throw new ArgumentException("No such chapter.");
            Player.Values.SetValue(BRStrings.ShowingChapter, id);
            ShowView();
        }

        private void Buy(string name)
        {
            ShopItem item = Player.ShopItems[name] as ShopItem;
            long level = item.CurrentLevel;
            // Success is judged by whether Collect raised CurrentLevel. An unchanged level means
            // nothing was bought, and the screen is redrawn either way.
            item.Collect();
            if (item.CurrentLevel == level)
                Console.WriteLine("You can't buy " + item.Title + " now.");
            ShowView();
        }
    }
}
