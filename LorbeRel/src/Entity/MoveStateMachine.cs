/*
 * Moves an IMoveable toward targets from an IPathProvider and spends the Time value passed to
 * Update. States are plain strings. WaitingForNext fetches a target and switches to Moving, or to
 * InPosition when none is left. Update acts only in Moving, and Halted waits for Continue. The
 * constructor enters WaitingForNext, so the first PathProvider.Next and SetTarget calls already
 * happen during construction.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Grip;
using LorbeRel.Path;
using LorbeRel.Progress;
using LorbeRel.Merit;
using LorbeRel.Time;

namespace LorbeRel.Entity
{
    /// <summary>
    /// Automatically moves a MovingEntity along a path defined by PathProvider.
    /// </summary>
    public class MoveStateMachine: IProgressable
    {
        public event EventHandler MovedInPosition;
        public event EventHandler BeforeMove;
        public event MovedEventHandler Moved;

        private IPathProvider PathProvider;
        public IMoveable UnitToMove { get; set; }

        #region Public Methods

        public MoveStateMachine(IMoveable movingUnit, IPathProvider pathProvider)
        {
            UnitToMove = movingUnit;
            PathProvider = pathProvider;
            SetNextState("WaitingForNext");
        }

        public void Update(ValuesContainer values)
        {
            // Each Move either uses up all remaining time or spends only the ticks needed to reach
            // the target and fetches the next one. Leftover time therefore carries into the next
            // leg, and one Update can pass several path points.
            while ((CurrentMoveState == "Moving") && values.GetValueAmount("Time") > 0)
            {
                switch (CurrentMoveState)
                {
                    case ("Moving"):
                        Move(values.GetValue("Time"));
                        break;
                }
            }
        }

        public void Halt()
        {
            SetNextState("Halted");
        }

        /// <summary>
        /// Without forceMove, a unit already flagged InPosition stays in InPosition and no new
        /// event is raised. With forceMove it resumes Moving toward its current target.
        /// </summary>
        public void Continue(bool forceMove = false)
        {
            if (UnitToMove.InPosition && !forceMove)
            {
                SetNextState("InPosition");
            }
            else
            {
                SetNextState("Moving");
            }
        }

        public List<string> Dependencies
        {
            get { return new List<string>(){EntityStrings.Time}; }
        }
        /// <summary>
        /// Sets the point UnitToMove should move to. Sets new outcomes.
        /// If next is null PathProvider.Next() is called to obtain another target. 
        /// If that is still null, UnitToMove.InPosition is set true.
        /// </summary>
        /// <param name="next"></param>
        /// <returns>True if next was not null or PathProvider provides a next position.</returns>
        public bool SetNextMovement(Vector3D next = null)
        {
            // With no explicit point, asks the provider. A missing provider or a null result ends
            // movement in InPosition.
            if (next == null)
            {
                if (PathProvider != null)
                {
                    next = PathProvider.Next();
                }
                if (next == null)
                {
                    SetNextState(MoveStrings.InPosition);
                    return false;
                }
            }
            // An explicit point only replaces the target and leaves the state as it is.
            UnitToMove.SetTarget(next);
            return true;
        }
        #endregion

        #region Private methods

        private string CurrentMoveState { get; set; }

        private void SetNextState(string state)
        {
            CurrentMoveState = state;
            switch (state)
            {
                case (MoveStrings.Moving):
                    // Clears the flag so that the next arrival raises MovedInPosition again.
                    movedInPositionFired = false;
                    UnitToMove.InPosition = false;
                    break;
                case (MoveStrings.WaitingForNext):
                    movedInPositionFired = false;

                    bool gotNext = SetNextMovement();
                    if (gotNext)
                    {
                        SetNextState(MoveStrings.Moving);
                        break;
                    }
                    // When SetNextMovement returns false it has already entered InPosition, so
                    // this second entry finds the flag set and skips the event.
                    SetNextState(MoveStrings.InPosition);
                    break;
                case (MoveStrings.InPosition):
                    UnitToMove.InPosition = true;
                    // Prevents raising MovedInPosition twice for the same arrival.
                    if (movedInPositionFired)
                        break;
                    movedInPositionFired = true;
                    if (MovedInPosition != null)
                    {
                        MovedInPosition(this, EventArgs.Empty);
                    }
                    break;
                case (MoveStrings.Halted):
                    break;
            }
        }
        private void Move(Value time)
        {
            if (BeforeMove != null)
                BeforeMove(this, EventArgs.Empty);

            Vector3D fromPosition = UnitToMove.GetPosition();
            Vector3D newPosition = null;
            Vector3D target = UnitToMove.GetTarget();
            Vector3D movement = null;

            double dist = GridPoint.Distance(fromPosition, target);
            long speed = UnitToMove.Speed;
            // Reach of the available time: for example, speed 10 with time worth 2 seconds gives
            // 20.
            double moveDistance = (double)(speed * GameTime.TicksToSeconds(time.Amount));

            if (dist <= moveDistance)
            {
                UnitToMove.DistanceTravelled += (long)dist;

                // Only the ticks needed to cover dist are spent. For example, dist 5 at speed 10
                // costs 0.5 seconds' worth of ticks, and the rest stays in time.
                long neededTicks = GameTime.SecondsToTicks(dist / speed);
                time.Amount -= neededTicks;
                movement = Vector3D.GetMovementVector(UnitToMove.DirectionVector, dist);

                newPosition = target;
                UnitToMove.SetPosition(target);
                // Fetches the next target at once, so the loop in Update keeps going with the
                // leftover time.
                SetNextState(MoveStrings.WaitingForNext);
            }
            else
            {
                UnitToMove.DistanceTravelled += (long)moveDistance;
                // The target is farther than this step, so all the time is used and the state
                // stays Moving.
                time.Amount = 0;
                movement = Vector3D.GetMovementVector(UnitToMove.DirectionVector, moveDistance);
                newPosition = Vector3D.AddVectors(fromPosition, movement);
                UnitToMove.SetPosition(newPosition);
            }
            

            if (Moved != null)
            {
                var args = new MovedEventArgs { From = fromPosition, To = newPosition, Movement = movement, MoveDistance = moveDistance };
                Moved(this, args);
            }
        }
        
        private bool movedInPositionFired = false;
        #endregion

    }
}
