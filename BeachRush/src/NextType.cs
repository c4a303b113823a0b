/*
 * Contract for grid actions and collecting, with copying, randomizing and equality.
 */
using LorbeRel.Grip;

namespace BeachRush
{
    public interface NextType
    {
        bool CheckAction(GridIndex index);
        bool TryAction(GridIndex index);
        bool TryCollect();
        NextType GetCopy();
        void Randomize();
        bool Equals(object obj);
    }
}
