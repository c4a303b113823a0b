/*
 * Carries the killer, which may be null, to Entity's Dying handlers.
 */
using System;

namespace LorbeRel.Entity
{
    public class DyingEventArgs : EventArgs
    {
        private EntityBase _killedBy;

        public EntityBase KilledBy
        {
            get { return _killedBy; }
            set { _killedBy = value; }
        }
    }
}
