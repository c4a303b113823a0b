/*
 * Grades a finished level run with one to three pearls by comparing its total score against two
 * thresholds built from what the level offers: empty spots to fill, spawn points, bonus ditches,
 * collectibles, enemies removable with tools in the level's pot, crossings and the force-flood
 * bonus. Both thresholds remain in Star2Points and Star3Points after DetermineStars runs.
 */
using System;
using System.Linq;
using LorbeRel;
using LorbeRel.Merit;

namespace BeachRush
{
    public class PearlDeterminer
    {
        public Score PlayedScore;
        public BRLevel PlayedLevel;
        public double Star2Points;
        public double Star3Points;

        public PearlDeterminer(BRLevel level, Score score)
        {
            this.PlayedScore = score;
            this.PlayedLevel = level;
        }

        /// <returns>Number [1,3] indicating how many pearls were earned.</returns>
        public int DetermineStars()
        {
            int pearls = 1;
            double threeStarsTimeDivider = 0.5;
            double twoStarsTimeDivider = 0.8;
            // The three-star threshold uses the 0.8 time factor and the two-star threshold the 0.5
            // one, while the force-flood term uses 0.5 for three stars and 0.25 for two.
            double wantedTimePoints = this.GetWantedTimePoints(twoStarsTimeDivider);
            long bonusDitchScore = (Score.bonusDitchScoreBase * this.PlayedLevel.BonusDitchCount);
            float collectedItemsScore = (Score.collectedItemsBase * PlayedLevel.Collectibles.Count);

            // Three stars expect half of the maximum enemy score and two stars a quarter.
            long wantedCrabRemovedScore = GetMaxEnemyScore();
            long crossingScore = (Score.crossingScoreBase * 2);
            double fastForwardPoints = this.GetWantedFFPoints(0.5);

            TalbeVan.Log($"Wanted: Timepoints {wantedTimePoints}, CrossingScore {crossingScore}, FastForwardScore {fastForwardPoints}, BonusDitchScore {bonusDitchScore}, CrabsRemovedScore {wantedCrabRemovedScore * 0.5}, ForceFloodBonus {Score.ForceFloodBonusBase * threeStarsTimeDivider}, ItemsCollectedScore {collectedItemsScore}");
            Star3Points = wantedTimePoints + bonusDitchScore + fastForwardPoints + crossingScore + wantedCrabRemovedScore * 0.5 + Score.ForceFloodBonusBase * threeStarsTimeDivider + collectedItemsScore;
            Star2Points = GetWantedTimePoints(threeStarsTimeDivider) + (bonusDitchScore * 0.75) + GetWantedFFPoints(0.1) + Score.crossingScoreBase + (wantedCrabRemovedScore * 0.25) + (Score.ForceFloodBonusBase * 0.25) + (collectedItemsScore * 0.5);
            

            // Both comparisons are strict, so a total exactly equal to a threshold earns the lower
            // grade; a run below both still earns one pearl.
            if (PlayedScore.TotalScore > Star3Points)
            {
                pearls = 3;
            }else if (PlayedScore.TotalScore > Star2Points)
            {
                pearls = 2;
            }

            TalbeVan.Log($"Stars: {pearls} ... Points: {PlayedScore.TotalScore} ... 2*: {Star2Points} ... 3*: {Star3Points}");
            return pearls;

        }

        private double GetWantedTimePoints(double factor)
        {
            // Example: with 20 empty spots and factor 0.8 this gives 16 × SecondsToFillDitch ×
            // scoreBase.
            return factor*PlayedLevel.InitialEmptySpots.Count*Flood.SecondsToFillDitch*Score.scoreBase;
        }
        
        private double GetWantedFFPoints(double factor)
        {
            // Unlike the time points, this is scaled by the number of spawn points instead of
            // scoreBase.
            return factor * PlayedLevel.InitialEmptySpots.Count * Flood.SecondsToFillDitch * PlayedLevel.SpawnPoints.Count;
        }

        private long GetMaxEnemyScore()
        {
            long enemyScore = 0;
            foreach (BREntity enemy in PlayedLevel.Enemies)
            {

                // Each enemy counts once per matching tool in the pot, so one that is both
                // hammerable and scoopable with both tools present adds twice
                // crabRemovedScoreBase.
                if (enemy.isHammerable && PlayedLevel.Pot.Contains(new Hammer()))
                {
                    enemyScore += Score.crabRemovedScoreBase;
                }

                if (enemy.isScoopable && PlayedLevel.Pot.Contains(new BlueScoop()))
                {
                    enemyScore += Score.crabRemovedScoreBase;
                }
            }
            return enemyScore;
        }
    }
}
