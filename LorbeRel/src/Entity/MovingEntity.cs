/*
 * Adds movement to Entity. Initialize seeds the InPosition, Halted and DistanceTravelled values,
 * builds a MoveStateMachine over this entity and PathProvider, and registers it in Machines, the
 * container that Entity.Update updates. PathProvider must be set before Initialize: the machine
 * keeps that reference and asks it for a first target during construction. If an FSM is already
 * registered as EntityStateMachine, entering its Moving state resumes movement and fulfilling that
 * state's progress halts it. Before each step DirectionVector is pointed at the target, and Moved
 * events are re-raised with this entity as sender.
 */
using System;
using LorbeRel.Grip;
using LorbeRel.Merit;
using LorbeRel.Path;
using LorbeRel.Progress;

namespace LorbeRel.Entity
{
    /// <summary>
    /// An Entity moving around.
    /// </summary>
    public abstract class MovingEntity : Entity, IMoveable, IPointAndDirection
    {
        /// <summary>
        /// Is raised every time the entity has been moved.
        /// </summary>
        public event MovedEventHandler Moved;
        private Vector3D directionVector = null;
        private long _speed,
                     _targetX, 
                     _targetY, 
                     _targetZ;
        private FSM entityStateMachine;
        private MoveStateMachine moveMachine;
        private IPathProvider _pathProvider;

        protected IPathProvider PathProvider
        {
            get { return _pathProvider; }
            set { _pathProvider = value; }
        }

        public virtual long Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        public virtual long TargetX
        {
            get { return _targetX; }
            set { _targetX = value; }
        }

        public virtual long TargetY
        {
            get { return _targetY; }
            set { _targetY = value; }
        }

        public virtual long TargetZ
        {
            get { return _targetZ; }
            set { _targetZ = value; }
        }
        /// <summary>
        /// This is for debugging only.
        /// </summary>
        public long DistanceTravelled
        {
            get { return Values.GetValueAmount(MoveStrings.DistanceTravelled); }
            set { Values.SetValue(MoveStrings.DistanceTravelled, value); }

        }

        /// <summary>
        /// Stored as a number in Values, where 1 means in position. The explicit
        /// IMoveable.InPosition converts it to and from bool.
        /// </summary>
        public virtual long InPosition
        {
            get { return Values.GetValueAmount(MoveStrings.InPosition); }
            set { Values.SetValue(MoveStrings.InPosition, value); }
        }

        /// <summary>
        /// Answers true if InPosition is set to 1. 
        /// </summary>
        bool IMoveable.InPosition
        {
            // Only exactly 1 reads as true; any other stored number reads as false.
            get { return InPosition == 1; }
            set { InPosition = (value) ? 1 : 0; }
        }
        
        /// <summary>
        /// A normalized Vector3D which defines the movements direction.
        /// </summary>
        public Vector3D DirectionVector
        {
            get
            {
                // Defaults lazily to Vector3D.Zero, so the getter does not return null before the
                // first move.
                if (directionVector == null)
                {
                    directionVector = Vector3D.Zero;
                }
                return directionVector;
            }
            set { directionVector = value; }
        }
        /// <summary>
        /// Doesn't calculate the Direction but rounds the current direction to a direction of 45 degrees.
        /// </summary>
        public Directions.Direction Direction
        {
            get
            {
                return Directions.Vector3DToDirection(DirectionVector);
            }
        }
        
        /// <summary>
        /// if no machine for this name exists, -1 is returned.
        /// </summary>
        /// <param name="stateMachineName"></param>
        /// <returns></returns>
        protected int CurrentStateNameOf(string stateMachineName)
        {
            // Returns the current state's Id. A machine under that name that is not an FSM makes
            // the cast throw.
            if (!Machines.ContainsKey(stateMachineName))
            {
                return -1;
            }
            return ((FSM) Machines[stateMachineName]).CurrentState.Id;
        }

        public MovingEntity()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // These values must exist before the machine is built, because its constructor writes
            // InPosition through this entity.
            Values.AddNewValue(MoveStrings.InPosition, new Value(1, Scope.Global));
            Values.AddNewValue(MoveStrings.Halted, new Value(0, Scope.Global));
            Values.AddNewValue(MoveStrings.DistanceTravelled, new Value(0, Scope.Global));
            // The current PathProvider is handed over here; assigning a new one later does not
            // reach this machine.
            moveMachine = new MoveStateMachine(this, PathProvider);
            moveMachine.Moved += MoveStateMachine_Moved;
            moveMachine.BeforeMove += movingState_BeforeMove;
            Machines.Add(MoveStrings.MoveStateMachine, moveMachine);
            // Hooks are attached only if an FSM was already registered under this key when this
            // point runs.
            if (Machines.ContainsKey("EntityStateMachine"))
            {
                entityStateMachine = Machines["EntityStateMachine"] as FSM;
                if (entityStateMachine != null)
                {
                    // The FSM must contain a state named MovingStateName, or the indexer fails.
                    entityStateMachine.States[MovingStateName].StateEntered += MovingStateEntered;
                    entityStateMachine.States[MovingStateName].StateProgressFulfilled +=
                        MovingUnit_StateProgressFulfilled;
                }
            }
            
        }

        protected string MovingStateName = "Moving";


        private void MovingUnit_StateProgressFulfilled(object sender, StateProgressFulfilledEventArgs args)
        {
            // Completing the Moving state's progress leaves the move machine Halted until Continue
            // is called.
            moveMachine.Halt();
        }

        private void MovingStateEntered(object sender)
        {
            // forceMove resumes movement even if the unit was flagged InPosition.
            moveMachine.Continue(true);
        }
        private void movingState_BeforeMove(object sender, EventArgs e)
        {
            // Refreshed before every step, so the movement vector follows a target that changed
            // mid-path.
            UpdateDirectionVector();
        }



        private void MoveStateMachine_Moved(object sender, MovedEventArgs args )
        {
            if (Moved != null)
            {
                Moved(this, args);
            }
        }

        /// <summary>
        /// A null point asks the path provider. Either way only the target changes, not the move
        /// state.
        /// </summary>
        public void Move(Vector3D point = null)
        {
            MoveMachine.SetNextMovement(point);
        }

        public void Halt()
        {
            MoveMachine.Halt();
        }



        public virtual void UpdateDirectionVector()
        {
            DirectionVector = GetDirectionToTarget();
        }

        public Vector3D GetDirectionToTarget()
        {
            return Vector3D.DirectionVector(GetPosition(), GetTarget());
        }

        /// <summary>
        /// Writes only X, Y and Z; Entity derives U, V and W from these.
        /// </summary>
        public void SetPosition(Vector3D position)
        {
            X = position.X;
            Y = position.Y;
            Z = position.Z;
        }

        public Vector3D GetTarget()
        {
            return new Vector3D(TargetX, TargetY, TargetZ);
        }

        public void SetTarget(Vector3D targetPosition)
        {
            TargetX = targetPosition.X;
            TargetY = targetPosition.Y;
            TargetZ = targetPosition.Z;
        }

        protected MoveStateMachine MoveMachine
        {
            get { return moveMachine; }
        }

        protected FSM EntityStateMachine
        {
            get { return entityStateMachine; }
        }
    }
}
