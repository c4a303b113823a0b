/*
 * Names the six kinds of collectible item a player can gather.
 */
namespace BeachRush
{
    public enum CollectibleTypes
    {
        BlueScoop,
        FlipFlop,
        BeachBall,
        Sunglasses,
        Shell,
        Hammer
    }
}
