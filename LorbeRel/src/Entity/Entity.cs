using System;
using System.Collections.Generic;
using LorbeRel.Grip;
using LorbeRel.Merit;
using LorbeRel.Progress;

namespace LorbeRel.Entity
{
    /// <summary>
    /// An Entity is defined as a class that has a position with internal direction, units of health and reports dying,
    /// if it has no more.
    /// </summary>
    public abstract class Entity : EntityBase, IProgressable
    {
        /// <summary>
        /// Is raised when entity has reached 0 or less health.
        /// </summary>
        public event DyingEventHandler Dying;
        private StateMachineContainer _machines;
        protected StateMachineContainer Machines
        {
            get { return _machines; }
            set { _machines = value; }
        }

        public override int U
        {
            get
            {
                // Math.Floor keeps negative coordinates in the right cell. With an element size of
                // 10, X = -1 gives U = -1, where a plain cast would give 0.
                return (int)Math.Floor((double)X / Grid.ElementXSize);
            }
            set
            {
                // Setting U moves X to the center of that cell, so any offset inside the cell is
                // lost.
                X = GridPoint.CreateCenteredXFromU(value);
            }
        }

        public override int V
        {
            get
            {
                return (int)Math.Floor((double)Y / Grid.ElementYSize);
            }
            set
            {
                Y = GridPoint.CreateCenteredYFromV(value);
            }
        }

        public override int W
        {
            get
            {
                return (int)Math.Floor((double)Z / Grid.ElementZSize);
            }
            set
            {
                Z = GridPoint.CreateCenteredZFromW(value);
            }
        }

        /// <summary>
        /// These shadow the base fields, so the base _x, _y and _z are never used by an Entity.
        /// </summary>
        private long _x;
        public override long X
        {
            get
            {
               return _x;
            }
            set
            {
                _x = value;
            }
        }
        private long _y;
        public override long Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }
        private long _z;
        public override long Z
        {
            get
            {
                return _z;
            }
            set
            {
                _z = value;
            }
        }

        private long _health;
        public override long Health
        {
            get
            {
                return _health;
            }
            set
            {
                _health = value;
            }
        }

        private ValuesContainer _values;
        
        public virtual ValuesContainer Values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// Values must exist before the state machine container is built from it.
        /// </summary>
        public Entity()
        {
            Values = new ValuesContainer();
            Machines = new StateMachineContainer(Values);
            // Starts with 1 health, so a new entity is alive and Damage has an effect.
            Health = 1;
            // Dying is wired to Destroy, so death always leads to OnDestroying.
            Dying += OnDying;
        }

        /// <summary>
        /// Needed by the factories to initialize the object.
        /// </summary>
        public virtual void Initialize()
        {
            // Adds a zero global value for each listed key. This must run before subclasses add
            // their own keys.
            foreach(string s in EntityStrings.All)
            {
                Values.AddNewValue(s, new Value(0, Scope.Global));
            }
        }
        public virtual void OnDying(object sender, DyingEventArgs args )
        {
            Destroy();
        }

        /// <summary>
        /// Damages the entity if it is alive.
        /// </summary>
        /// <param name="points">The amount of health that should be taken at most</param>
        /// <param name="by">The entity by which was killed (if it came to this)</param>
        public virtual void Damage(long points, EntityBase by = null)
        {
            // Dead entities ignore damage, so Dying is raised at most once per drop to zero or
            // below.
            if (!(Health > 0))
            {
                return;
            }
            // Health is not clamped, so overkill leaves it negative. Negative points heal.
            Health -= points;
            if (!(Health > 0))
            {
                if (Dying != null)
                {
                    Dying(this, new DyingEventArgs { KilledBy = by });
                }
            }
        }

        public virtual bool IsAlive()
        {
            return Health > 0;
        }

        public virtual void Update(ValuesContainer values)
        {
            Machines.Update(values);
        }

        /// <summary>
        /// Returns a new, empty list on each call.
        /// </summary>
        public List<string> Dependencies { get { return new List<string>(); } }
    }
}
