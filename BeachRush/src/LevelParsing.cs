/*
 * Turns the text level file into game data. ParseLevel clears the shared crab path, creates a
 * BRLevel, lets GridParser call CreateTile for every grid character, then reads the parameter
 * lines after the level's LEVELPARAMS header. CreateTile writes into CurrentLevel and the two
 * ditch lists, which BuildDitches later spawns, so ParseLevel must come first on the same
 * instance; ParseLevel does not clear the ditch lists. The static methods scan the same text for
 * level headers and reward definitions, or convert shop, achievement and collectible descriptions
 * into Reward-backed objects.
 */
using LorbeRel;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Logging;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.RewardSystem;
using LorbeRel.Util;
using LorbeRel.World;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeachRush
{
    public class LevelParsing
    {
        /// <summary>
        /// Filled by CreateTile from 'I' characters and bonus-direction letters, and read only by
        /// BuildDitches.
        /// </summary>
        private List<Ditch> ditches = new List<Ditch>();
        private List<Ditch> bonusDitches = new List<Ditch>();
        /// <summary>
        /// Set by ParseLevel; CreateTile and BuildDitches read it, so neither works before a level
        /// has been parsed.
        /// </summary>
        private BRLevel CurrentLevel;

        /// <summary>
        /// A bonus ditch letter's index in this table is the direction passed on, so 'E' gives 3
        /// and 'S' gives 15; a character's string is never empty, so the blank slots never match.
        /// </summary>
        private static string[] BonusDitchDirections = new string[] {"", "", "",  "E", "", "W", "C", "", "",
                                                                        "Q", "A", "", "Z", "", "", "S" };
        /// <summary>
        /// Handed as a list to each Reward built from A_ lines, achievements and collectibles.
        /// </summary>
        private static double[] levelFactors = { 2d, 2.5, 2d };

        /// <summary>
        /// Grid callback for the character at (i, j). Every case returns null, so the grid gets no
        /// tile objects from here; the character is recorded in CurrentLevel, the ditch lists or
        /// the crab path instead, and characters matching none of these are ignored.
        /// </summary>
        public SurfaceTile CreateTile(char p, int i, int j, SurfaceGrid grid)
        {
            GridIndex index = new GridIndex(i, j);
            switch (p)
            {
                case ' ':
                    // The bottom row is not counted, so with a grid Height of 10 a blank at j = 9
                    // is skipped.
                    if (j < grid.Height - 1)
                    {
                        CurrentLevel.InitialEmptySpots.Add(index);
                    }
                    return null;
                case '*':
                    StandardEnemy starfish = new StandardEnemy(EntityType.StarFish, index);
                    CurrentLevel.Enemies.Add(starfish);
                    return null;
                case 'B':
                    CurrentLevel.SpawnPoints.Add(index);
                    return null;
                case 'I':
                    // A fixed straight ditch; bonus ditches pass true in this last argument
                    // instead.
                    ditches.Add(Ditch.CreateDitch(index, PathTypes.Straight, 5, false)); 
                    return null;
                case 'F':
                    SandCastle sandCastle = new SandCastle();
                    sandCastle.U = i;
                    sandCastle.V = j;
                    // Castles are keyed by grid index; ParseLevelAfterGrid later matches
                    // CASTLEPARAMS lines to them by position.
                    CurrentLevel.SandCastles.Add(index, sandCastle);
                    return null;
                case 'P':
                    StandardEnemy pole = new StandardEnemy(EntityType.Pole, index);
                    CurrentLevel.Enemies.Add(pole);
                    return null;
                case 'J':
                    StandardEnemy jellyFish = new StandardEnemy(EntityType.JellyFish, index);
                    CurrentLevel.Enemies.Add(jellyFish);
                    return null;
                case 'R':
                    StandardEnemy rock = new StandardEnemy(EntityType.Rock, index);
                    CurrentLevel.Enemies.Add(rock);
                    return null;
                default:
                    // check whether it is a bonus ditch
                    if (BonusDitchDirections.Contains(p.ToString()))
                    {
                        // The letter's position in BonusDitchDirections is both the direction and
                        // the input for choosing the path type.
                        int direction = Array.IndexOf(BonusDitchDirections, p.ToString());
                        bonusDitches.Add(Ditch.CreateDitch(new GridIndex(i, j), Ditch.DeterminePathType(direction), direction, true));
                        CurrentLevel.BonusDitchCount++;
                    }
                    else if (Directions.AlternativeDirectionsCharacter.Contains(p.ToString()))
                    {
                        // Any other character found in Directions.AlternativeDirectionsCharacter
                        // becomes a road of the crab path rather than a grid tile.
                        CrabPath.CrabPathTiles.Add(CreateRoadTile(p, i, j).Content as Road);
                    }
                    return null;
            }
        }

        /// <summary>
        /// ToDirections is the character's index in Directions.AlternativeDirectionsCharacter, or
        /// -1 if it is not there.
        /// </summary>
        public static ContentSurfaceTile CreateRoadTile(char p, int i, int j)
        {
            ContentSurfaceTile roadTile = new ContentSurfaceTile(new Road()
            {
                ToDirections = Array.IndexOf<string>(Directions.AlternativeDirectionsCharacter, p.ToString()),
                U = i,
                V = j
            });

            return roadTile;
        }

        public static void ParseLevelAfterGrid(string contentString, BRLevel level)
        {
            // Splitting on Environment.NewLine means the text must use the running platform's line
            // ending, or it comes back as a single line.
            string[] levelLines = contentString.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            int levelLineIndex = 0;
            GridParser.GetNextLineIndex(levelLines, BRProps.LEVELPARAMS + "_" + level.LevelNumber, ref levelLineIndex, false);

            int castleIndex = 0;
            int maxLineLength = levelLines.Length;
            int lineIndex = levelLineIndex;

            while (levelLineIndex < maxLineLength - 1 &&
                (!levelLines[levelLineIndex].StartsWith(BRProps.LEVELPARAMS) || levelLineIndex == lineIndex))
            {
                levelLineIndex++;

                string[] lineParts = levelLines[levelLineIndex].Split(new[] { GridParser.LIMITER });

                if (levelLines[levelLineIndex].StartsWith("TIME"))
                {
                    level.FloodTimeSeconds = Convert.ToInt32(lineParts[1]);
                }
                else if (levelLines[levelLineIndex].StartsWith("CASTLEPARAMS"))
                {
                    // The n-th CASTLEPARAMS line sets the moat of the n-th castle in
                    // SandCastles.Values order; lines beyond the castle count change nothing.
                    int castleCount = 0;

                    foreach (SandCastle castle in level.SandCastles.Values)
                    {
                        if (castleCount == castleIndex)
                        {
                            castle.MoatDirections = Convert.ToInt64(lineParts[1]);
                        }
                        castleCount++;
                    }

                    castleIndex++;
                }
                else if (levelLines[levelLineIndex].StartsWith("NEXT"))
                {
                    // A NEXT line replaces any earlier list, and a symbol NextsParser does not
                    // know adds a null entry.
                    level.Nexts = new List<NextType>();

                    // begin with 1, since 0 is only line header
                    for (int i = 1; i < lineParts.Count(); i++)
                    {
                        NextType nextType = NextsParser.GetNextFromString(lineParts[i]);
                        level.Nexts.Add(nextType);
                    }
                }
                else if (levelLines[levelLineIndex].StartsWith("CRAB"))
                {
                    // Fields 1 and 2 are the spawn grid index and field 3 the starting direction;
                    // the spawn is then removed from the empty spots so it is not counted as
                    // empty.
                    GridIndex spawnIndex = new GridIndex(Convert.ToInt32(lineParts[1]), Convert.ToInt32(lineParts[2]));
                    Crab crab = new Crab((Directions.Direction)Convert.ToInt32(lineParts[3]), spawnIndex);

                    if (level.InitialEmptySpots.Contains(spawnIndex))
                    {
                        level.InitialEmptySpots.Remove(spawnIndex);
                    }
                    level.Enemies.Add(crab);
                }
                else if (levelLines[levelLineIndex].StartsWith("POT"))
                {
                    // Exactly four counts are read from fields 1 to 4; a shorter line throws.
                    int[] potCounts = new int[] { Convert.ToInt32(lineParts[1]), Convert.ToInt32(lineParts[2]),
                            Convert.ToInt32(lineParts[3]), Convert.ToInt32(lineParts[4]) };

                    level.Pot = Nexts.CreatePot(potCounts);
                }
                else if (levelLines[levelLineIndex].StartsWith("TUTORIALS"))
                {
                    // Every field after the header is appended, and earlier TUTORIALS lines are
                    // kept.
                    for (int i = 1; i < lineParts.Length; i++)
                    {
                        level.Tutorials.Add(Convert.ToInt32(lineParts[i]));
                    }
                }
            }
        }

        public BRLevel ParseLevel(int l, string levelContent)
        {
            // reset the crab path list for the next level
            CrabPath.Reset();

            // The order matters: the crab path is cleared before the grid adds roads to it,
            // CurrentLevel exists before CreateTile writes to it, and the parameters come after
            // the grid because CRAB lines remove empty spots and CASTLEPARAMS lines need the
            // castles.
            CurrentLevel = new BRLevel();
            CurrentLevel.LevelNumber = l;
            CurrentLevel.Grid = GridParser.ParseGridForLevel(l, levelContent, CreateTile);
            ParseLevelAfterGrid(levelContent, CurrentLevel);

            return CurrentLevel;
        }

        public RewardSystem ParseRewardSystems(string levelContent, ValuesContainer parentValues)
        {
            // Builds one RewardSystem from the lines after the REWARDSYSTEMS header; lines
            // starting with neither A_ nor S_ are skipped.
            RewardSystem rewardSystem = new RewardSystem(parentValues);
            string[] levelLines = levelContent.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            int lineIndex = 0;
            GridParser.GetNextLineIndex(levelLines, "REWARDSYSTEMS", ref lineIndex, false);

            // Scans every line after REWARDSYSTEMS to the end of the file.
            while (lineIndex < levelLines.Length - 1)
            {
                lineIndex++;

                string[] lineParts = levelLines[lineIndex].Split(GridParser.LIMITER);
                
                if (levelLines[lineIndex].StartsWith("A_"))
                {
                    string name = lineParts[1].ToLower();
                    // An A_ line's name is field 1 in lower case and its starting requirement is
                    // field 2, or 0 when that field is absent.
                    long initVal = lineParts.Length >= 3 ? Convert.ToInt64(lineParts[2]) : 0;
                    Reward achievement = new Reward(name, levelFactors.ToList(), initVal, new List<ValuesContainer>(), 0);
                    rewardSystem.AddRewardFSM(true, RequiredExchange.SumAll, achievement);
                }
                else if (levelLines[lineIndex].StartsWith("S_"))  // e.g. "S_SHELL_1,2,3_1,2,4,6" for shell that is worth 1, 2 or 3 stars. 
                {
                    string name = lineParts[1].ToLower();

                    // Field 3 lists pearl counts, each an Equals requirement, and field 2 the
                    // amounts earned, kept as text; "1,2,3" and "1,2,4,6" make three earned
                    // amounts and four requirements.
                    List<RequiredValuesContainer> requiredPearlCounts = new List<RequiredValuesContainer>();
                    foreach (string itemCount in lineParts[3].Split(','))
                    {
                        RequiredValuesContainer requiredPearlCount = new RequiredValuesContainer();
                        requiredPearlCount.AddRequirement(BRStrings.Pearls, Value.Create(Convert.ToInt64(itemCount), Scope.Level),
                            RequiredExchange.None, RequiredOperator.Equals);

                        requiredPearlCounts.Add(requiredPearlCount);
                    }

                    List<ValuesContainer> earnedAmounts = new List<ValuesContainer>();
                    foreach (string itemAmount in lineParts[2].Split(','))
                    {
                        earnedAmounts.Add(ValuesContainer.CreateFor(name, Value.Create(itemAmount, Scope.Level)));
                    }

                    Reward achievement = new Reward(name, requiredPearlCounts, earnedAmounts, 0);
                    rewardSystem.AddRewardFSM(true, RequiredExchange.SumAll, achievement);
                }
            }

            return rewardSystem;
        }

        public void BuildDitches(DitchBuilder builder)
        {
            // Spawns the player's start ditches at CurrentLevel's 'B' points first, then the 'I'
            // ditches, then the bonus ditches.
            foreach (GridIndex spawn in CurrentLevel.SpawnPoints)
            {
                builder.SpawnDitchByPlayer(spawn, PathTypes.Straight, 5);
            }
            foreach (Ditch ditch in ditches)
            {
                builder.SpawnDitch(ditch);
            }
            foreach (Ditch ditch in bonusDitches)
            {
                builder.SpawnDitch(ditch);
            }
        }

        public static LevelMetaData GetLevelMetaData(string levelContent)
        {
            // Collects every level number and its chapter from the whole text without parsing any
            // grid.
            string[] levelLines = levelContent.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            int lineIndex = 0;
            LevelMetaData metaData = new LevelMetaData();
            // The search steps past its starting line, so a header on the first line is taken as
            // it is.
            if (!levelLines[0].StartsWith(GridParser.LEVEL))
                GridParser.GetNextLineIndex(levelLines, GridParser.LEVEL, ref lineIndex, false);

            while (lineIndex < levelLines.Length)
            {
                string[] lineParts = levelLines[lineIndex].Split(new[] { GridParser.LIMITER });
                // A header's field 1 is the level number; if it was seen before, the repeated
                // header is skipped and only the search moves on.
                int levelNumber = Convert.ToInt32(lineParts[1]);

                if (!metaData.LevelNumbers.Contains(levelNumber))
                {
                    metaData.LevelNumbers.Add(levelNumber);
                    lineIndex++;

                    // The chapter must be on the line right after the header: a CHAPTER line with
                    // 2 after level 4 puts 4 in chapter 2's list. A header on the last line has no
                    // next line and throws.
                    if (levelLines[lineIndex].StartsWith("CHAPTER"))
                    {
                        lineParts = levelLines[lineIndex].Split(new[] { GridParser.LIMITER });
                        int chapter = Convert.ToInt32(lineParts[1]);
                        metaData.AddLevelToChapter(chapter, levelNumber);
                    }
                }

                GridParser.GetNextLineIndex(levelLines, GridParser.LEVEL, ref lineIndex, false);
            }

            return metaData;
        }

        public static List<ShopItem> ParseShopItems(List<ShopItemUI> itemlist)
        {
            // Turns each shop description into a tiered Reward: tier i has a GreaterThan pearl
            // requirement on Costs[i], earns Rewards[i] of the item and takes Costs[i] pearls. For
            // Costs [100, 250] and Rewards [1, 2], tier 0 requires more than 100 and pays 1 item
            // and -100 pearls. Rewards needs at least as many entries as Costs, or the cost loop
            // indexes past earnedItems and throws.
            List<ShopItem> result = new List<ShopItem>();

            foreach (ShopItemUI item in itemlist)
            {
                List<RequiredValuesContainer> requiredFromStars = new List<RequiredValuesContainer>();
                foreach (long cost in item.Costs)
                {
                    RequiredValuesContainer value = new RequiredValuesContainer();
                    value.AddRequirement(BRStrings.Pearls, Value.Create(Convert.ToInt64(cost), Scope.Level),
                        RequiredExchange.None, RequiredOperator.GreaterThan);
                    requiredFromStars.Add(value);
                }

                List<ValuesContainer> earnedItems = new List<ValuesContainer>();
                foreach (long reward in item.Rewards)
                {
                    earnedItems.Add(ValuesContainer.CreateFor(item.Name, Value.Create(reward, Scope.Level)));
                }
                // Collecting a tier's reward pays its cost.
                for (int i = 0; i < item.Costs.Count; i++)
                    earnedItems[i].AddNewValue(BRStrings.Pearls, Value.Create(-item.Costs[i], Scope.Level));

                ShopItem s = new ShopItem(new Reward(item.Name, requiredFromStars, earnedItems, requiredFromStars.Count), 
                                            item.Title, item.Description, item.UpgradeString);
                result.Add(s);
            }

            return result;
        }

        public static List<Achievement> ParseAchievements(List<AchievementUI> itemlist)
        {
            // Each reward amount becomes one pearl payout container, and the Reward is given
            // levelFactors, InitialRequirement and MaxLevel rather than explicit requirements as
            // in ParseShopItems.
            List<Achievement> result = new List<Achievement>();

            foreach (AchievementUI item in itemlist)
            {
                List<ValuesContainer> rewards = new List<ValuesContainer>();
                foreach (long reward in item.Rewards)
                {
                    rewards.Add(ValuesContainer.CreateFor(BRStrings.Pearls, Value.Create(reward, Scope.Level)));
                }

                Reward r = new Reward(item.Name, levelFactors.ToList(), item.InitialRequirement, rewards, item.MaxLevel);
                Achievement s = new Achievement(r, item.Title, item.StringFormat);
                result.Add(s);
            }

            return result;
        }

        public static List<Collectible> ParseCollectibleItems(List<CollectibleUI> itemlist)
        {
            // Same as ParseAchievements, except that no MaxLevel is passed and
            // AppearancesPerMillion goes to the Collectible.
            List<Collectible> result = new List<Collectible>();

            foreach (CollectibleUI item in itemlist)
            {
                List<ValuesContainer> rewards = new List<ValuesContainer>();
                foreach (long reward in item.Rewards)
                {
                    rewards.Add(ValuesContainer.CreateFor(BRStrings.Pearls, Value.Create(reward, Scope.Level)));
                }

                Reward r = new Reward(item.Name, levelFactors.ToList(), item.InitialRequirement, rewards);
                Collectible s = new Collectible(r, item.Title, item.AppearancesPerMillion);
                result.Add(s);
            }

            return result;
        }
    }
}
