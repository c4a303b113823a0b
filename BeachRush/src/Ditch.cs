using System;
using System.Collections.Generic;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.Time;
using LorbeRel.Util;

namespace BeachRush
{
    /// <summary>
    /// A ditch dug in the sand. Water enters it from an open side and leaves by the other; a
    /// crossing carries one flood on each axis. A dry ditch can be closed: its state machine goes
    /// Idle, Destroying and, after the closing time, Destroyed, where it destroys itself.
    /// </summary>
    public class Ditch : Road, IFloodContainer
    {
        /// <summary>
        /// Closing time before the player's IncreaseDitchClosingSpeed percentage shortens it.
        /// </summary>
        public static double BaseDestroyTimeSeconds = 3d;

        public List<Flood> Floods { get; set; } = new List<Flood>();
        public event EventHandler OnFloodLeaves;
        public event EventHandler OnFloodEnters;

        public PathTypes PathType { get; set; }
        public bool IsPermanent { get; set; }

        /// <summary>
        /// The openings water has already run through.
        /// </summary>
        private long floodedDirections;

        public bool IsFlooded
        {
            get { return floodedDirections != 0; }
        }

        public bool IsFullyFlooded
        {
            get { return IsFlooded && floodedDirections == ToDirections; }
        }

        public double DitchDestroyTimeSeconds
        {
            get
            {
                long faster = IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.IncreaseDitchClosingSpeed);
                return BaseDestroyTimeSeconds * (1d - faster / 100d);
            }
        }

        public override string TypeString
        {
            get { return IsFlooded ? "~" : Directions.DirectionsCharacter[ToDirections]; }
            set { base.TypeString = value; }
        }

        public static Ditch CreateDitch(GridIndex index, PathTypes pathType, long directions, bool isPermanent)
        {
            Ditch ditch = new Ditch()
            {
                Id = BRGameState.GetNewID(),
                U = index.U,
                V = index.V,
                W = 1,
                PathType = pathType,
                ToDirections = directions,
                IsPermanent = isPermanent
            };
            ditch.Initialize();
            return ditch;
        }

        public static PathTypes DeterminePathType(int directions)
        {
            if (directions == Directions.AllDirectionsFlag)
                return PathTypes.Crossing;
            if (directions == 5 || directions == 10)
                return PathTypes.Straight;
            return PathTypes.Corner;
        }

        public override void Initialize()
        {
            base.Initialize();
            FSM machine = new FSM(new[] { BRStrings.IdleState, BRStrings.DestroyingState, BRStrings.DestroyedState }, BRStrings.IdleState);
            machine.TransitionTable = IocContainer.GetStatic<TransitionTable>(BRStrings.DitchTransitionTable);
            // Destroying inherits the time spent idle, so the closing time is counted from there.
            machine.States[BRStrings.DestroyingState].StateFirstProgress += (sender, values) =>
                (sender as State).GetResolvingValuesFor(BRStrings.DestroyedState).RequiredValues.AddRequirement(BRStrings.Time,
                    Value.Create(values.GetValueAmount(BRStrings.Time) + GameTime.SecondsToTicks(DitchDestroyTimeSeconds)), RequiredExchange.Have);
            machine.States[BRStrings.DestroyedState].StateEntered += sender => Destroy();
            Machines.Add("DitchStateMachine", machine);
        }

        public void CloseDitch()
        {
            Values.SetValue(BRStrings.Destroy, 1);
        }

        /// <summary>
        /// Takes the flood when the ditch opens toward where it comes from and that way through
        /// is still dry.
        /// </summary>
        public bool EnterFlood(Flood flood)
        {
            long from = Directions.Opposite(flood.Direction).BitIndexToLong();
            long way = PathType == PathTypes.Crossing ? from | Directions.TurnDirections(from, 2) : ToDirections;
            if (!ToDirections.HasBit(from) || floodedDirections.HasAnyBit(way))
                return false;

            floodedDirections |= way;
            Floods.Add(flood);
            if (OnFloodEnters != null)
                OnFloodEnters(flood, EventArgs.Empty);
            return true;
        }

        public void FloodLeaves(Flood flood)
        {
            Floods.Remove(flood);
            if (OnFloodLeaves != null)
                OnFloodLeaves(flood, EventArgs.Empty);
        }
    }
}
