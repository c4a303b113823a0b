/*
 * Six path shapes numbered from one, so zero names none.
 */
namespace BeachRush
{
    public enum PathTypes
    {
        Corner = 1,
        Straight = 2,
        Crossing = 3,
        WideCorner = 4,
        DoubleCorner = 5,
        DeepStraight = 6
    }
}
