/*
 * One Move step. MoveDistance is speed times time, even when the unit arrives early.
 */
using System;
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    public class MovedEventArgs : EventArgs
    {
        public Vector3D From;
        public Vector3D To;
        public Vector3D Movement;
        public double MoveDistance;
    }
}
