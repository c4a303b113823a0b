/*
 * Names the six kinds of entity a level can contain.
 */
namespace BeachRush
{
    public enum EntityType
    {
        Crab,
        JellyFish,
        StarFish,
        Rock,
        Pole,
        SquidArm
    }
}
