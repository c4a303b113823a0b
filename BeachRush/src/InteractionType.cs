/*
 * Names the three ways of interacting: scoop, hammer or tap.
 */
namespace BeachRush
{
    public enum InteractionType
    {
        Scoop,
        Hammer,
        Tap
    }
}
