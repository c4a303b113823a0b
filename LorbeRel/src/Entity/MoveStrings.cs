/*
 * Keys that name MoveStateMachine states and MovingEntity value entries. SetNextState matches its
 * switch cases against these exact strings.
 */
namespace LorbeRel.Entity
{
    public class MoveStrings
    {
        public const string Moving = "Moving";
        public const string InPosition = "InPosition";
        public const string WaitingForNext = "WaitingForNext";
        public const string Halted = "Halted";
        public const string MoveStateMachine = "MoveStateMachine";
        public const string DistanceTravelled = "DistanceTravelled";
    }
}
