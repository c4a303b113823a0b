/*
 * Counters and flags that Score reads to build its parts; IsFlood is read-only.
 */
namespace BeachRush
{
    public interface IScoreManipulators
    {
        int CrossingCount { get; set; }
        int BonusDitches { get; set; }
        int EnemiesRemoved { get; set; }
        int ItemsCollected { get; set; }
        bool IsFastForward { get; set; }
        bool IsFlood { get; }
    }
}
