/*
 * Start-up inputs that Bootstrapper reads: level text, game and ditch transition tables, shop,
 * achievement and collectible lists, chapters, and the player used when no save loads.
 * IsDevelopment is static, not per instance.
 */
using LorbeRel.Entity;
using LorbeRel.Progress;
using LorbeRel.Root;
using LorbeRel.World;
using System.Collections.Generic;

namespace BeachRush
{
    public class BRBootstrapParameters : BootstrapParameters
    {
        public static bool IsDevelopment { get; set; }

        public string LevelsContent { get; set; }
        public TransitionTable GameTransitionTable { get; set; }
        public TransitionTable DitchTransitionTable { get; set; }
        public List<ShopItem> ShopList { get; set; }
        public IPlayer Player { get; set; }
        public List<Achievement> AchievementList { get; set; }
        public List<Collectible> CollectibleList { get; set; }
        public Chapters ChapterContainer { get; set; }
    }
}
