/*
 * Contract for a positioned object with a settable target, speed, travelled distance and
 * in-position flag, plus a Moved event for listeners.
 */
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    public interface IMoveable : IPointAndDirection
    {
        bool InPosition { get; set; }
        long Speed { get; set; }
        long DistanceTravelled { get; set; }
        void SetPosition(Vector3D position);
        Vector3D GetTarget();
        void SetTarget(Vector3D targetPosition);
        event MovedEventHandler Moved;


    }
}
