/*
 * Models a one-cell sand castle on beach surface whose moat takes in floods through the sides set
 * in MoatDirections. It tracks the floods currently inside, raises OnFloodEnters and OnFloodLeaves
 * with the flood as sender, and raises MoatFilled when every open side has received water.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Util;

namespace BeachRush
{
    public class SandCastle : SurfacedStructure, IFloodContainer
    {
        public event EventHandler MoatFilled;
        public long MoatDirections { get; set; }

        /// <summary>
        /// All the floods that currently arrived
        /// </summary>
        public List<Flood> Floods { get; set; }

        public event EventHandler OnFloodLeaves;
        public event EventHandler OnFloodEnters;

        public SandCastle()
        {
            floodsArrived = 0;
            TypeString = BRStrings.SandCastle;
            Width = 1;
            Height = 1;
            NeedsSurfaceBits = Surfaces.Beach.BitIndexToLong();
            Floods = new List<Flood>();

        }

        private long floodsArrived;

        public bool AddFlood(Flood f)
        {
            // A flood travelling in direction d enters through the opposite side, so it is
            // rejected with false unless that side is open.
            if (!MoatDirections.HasBitAtIndex((int)Directions.Opposite(f.Direction)))
                return false;

            // Subscribing here lets the castle drop the flood from Floods and announce its leaving
            // when the flood is destroyed.
            f.OnDestroying += f_OnDestroying;
            f.InMoat = true;
            Floods.Add(f);
            // floodsArrived holds the open sides that water came through and is never lowered
            // when a flood leaves, so MoatFilled fires once, when the last open side gets water.
            long sidesBefore = floodsArrived;
            floodsArrived |= Directions.Opposite(f.Direction).BitIndexToLong();
            if (floodsArrived != sidesBefore && IsMoatFilled() && MoatFilled != null)
            {
                MoatFilled(this, EventArgs.Empty);
            }

            if (OnFloodEnters != null)
            {
                OnFloodEnters(f, EventArgs.Empty);
            }
            return true;
        }

        void f_OnDestroying(object sender, EventArgs e)
        {
            Floods.Remove(sender as Flood);

            if (OnFloodLeaves != null)
            {
                OnFloodLeaves(sender, EventArgs.Empty);
            }
        }

        private bool IsMoatFilled()
        {
            // Needs an exact match: with sides north and east open, a flood through north alone
            // leaves the moat unfilled, and a later one through east completes it.
            return MoatDirections == floodsArrived;
        }
    }
}
