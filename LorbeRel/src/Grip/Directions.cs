/*
 * Models the four compass directions both as enum values 0–3 and as a four-bit mask (North 1, East
 * 2, South 4, West 8), so a set of directions such as a road's exits fits in one long. Helpers
 * convert between masks, direction lists, unit vectors, X/Y vectors and milliradian angles, and
 * rotate masks by quarter turns. The enum order North, East, South, West is what keeps bit index,
 * rotation and Opposite consistent with each other.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Util;

namespace LorbeRel.Grip
{
    public class Directions
    {
        /// <summary>
        /// Each bit equals 2 to the power of its Direction value, the same mapping BitIndexToLong
        /// produces: North 0→1, East 1→2, South 2→4, West 3→8.
        /// </summary>
        const long en = 0x0001;
        const long ee = 0x0002;
        const long es = 0x0004;
        const long ew = 0x0008;

        public const long AllDirectionsFlag = en | ee | es | ew;
        /// <summary>
        /// Set first enum value to North to allow TurnDirection algorithm TurnDirections(...).
        /// NEVER change this without checking references!
        /// </summary>
        public enum Direction { North = 0, East = 1, South = 2, West = 3 }
        public enum Diagonals { NorthEast = 0,SouthEast = 1,SouthWest = 2,NorthWest = 3 }
        public enum Direction8 { North = 0,NorthEast = 1,East = 2,SouthEast = 3,South = 4,SouthWest = 5,West = 6,NorthWest = 7 }
        public enum Direction6 { North = 0,NorthEast = 1,SouthEast = 2,South = 3,SouthWest = 4,NorthWest = 5 }
        public static Direction[] AllDirections = new Direction[] { Direction.North, Direction.East, Direction.South, Direction.West };

        /// <summary>
        /// Rotates a mask clockwise by times quarter turns: bits shift left and the bits pushed
        /// past West wrap back to North. Example: N|W = 9, times 1 → (18 | 1) % 16 = 3 = N|E. With
        /// times 0 the right shift is by 4, which yields 0 for masks below 16, so the mask comes
        /// back unchanged.
        /// </summary>
        public static long TurnDirections(long directions, int times)
        {
            times = times % 4;
            return (((directions << times) | (directions >> (4 - times))) % 16);
        }

        /// <summary>
        /// Tests each direction's bit in AllDirections order, so 5 gives [North, South] and 0 gives
        /// an empty list.
        /// </summary>
        public static List<Direction> GetDirections(long directions)
        {
            List<Direction> result = new List<Direction>();

            foreach (var direction in AllDirections)
            {
                if (directions.HasBit<long,long>(direction.BitIndexToLong()))
                {
                    result.Add(direction);
                }
            }

            return result;
        }

        /// <summary>
        /// Adding 2 modulo 4 flips the direction: North 0 → South 2, West 3 → 5 % 4 = East 1.
        /// </summary>
        public static Direction Opposite(Direction dir)
        {
            return (Direction)(((int)dir + 2) % 4);
        }

        /// <summary>
        /// Picks the quarter split off by the lines y = x and y = -x; Z is ignored. A point on a
        /// diagonal goes to the first test it passes: (2,2) and (0,0) give East, and (-2,2) gives
        /// North.
        /// </summary>
        public static Direction Vector3DToDirection(Vector3D point)
        {
            if (point.X >= point.Y && point.Y >= -1 * point.X)
            {
                return Direction.East;
            }
            if (point.X >= point.Y && point.Y <= -1 * point.X)
            {
                return Direction.South;
            }
            if (point.X <= point.Y && point.Y >= -1 * point.X)
            {
                return Direction.North;
            }
            return Direction.West;
        }

        /// <summary>
        /// Angle 0 points East and grows counterclockwise, and each direction covers the quarter
        /// circle centred on it, with thresholds of about 785, 2356, 3927 and 5497. Input is
        /// expected in the range NormalizeMilliRads produces; values at or below 785, negative ones
        /// included, and values above 5497 give East. Example: 1571 → North.
        /// </summary>
        public static Direction MilliRadToDirection(long milliRads)
        {
            if(milliRads <= Math.PI / 4 * 1000)
            {
                return Direction.East;
            }
            if (milliRads <= Math.PI * 3 / 4 * 1000)
            {
                return Direction.North;
            }
            if (milliRads <= Math.PI * 5 / 4 * 1000)
            {
                return Direction.West;
            }
            if (milliRads <= Math.PI * 7 / 4 * 1000)
            {
                return Direction.South;
            }
            return Direction.East;
        }

        /// <summary>
        /// Adds or subtracts 6283, the full circle in milliradians truncated to a long, once per
        /// turn until the value lies in 0..6282. Examples: 7000 → 717, -100 → 6183.
        /// </summary>
        public static long NormalizeMilliRads(long dir)
        {
            long twoPiMilliRads = (long)(1000 * 2 * Math.PI);
            while (dir >= twoPiMilliRads) 
            {
                dir -= twoPiMilliRads;
            }
            while (dir < 0)
            {
                dir += twoPiMilliRads;
            }
            return dir;
        }

        /// <summary>
        /// Returns every axis direction that has a non-zero component, X before Y: (3,-2) gives
        /// [East, South]; a zero vector gives an empty list.
        /// </summary>
        public static List<Direction> Vector3DToDirections(Vector3D vector3D)
        {
            List<Direction> dirs = new List<Direction>();
            if (vector3D.X > 0)
            {
                dirs.Add(Direction.East);
            }
            if (vector3D.X < 0)
            {
                dirs.Add(Direction.West);
            }
            if (vector3D.Y > 0)
            {
                dirs.Add(Direction.North);
            }
            if (vector3D.Y < 0)
            {
                dirs.Add(Direction.South);
            }
            return dirs;
        }

        /// <summary>
        /// Gives a unit vector with +X as East and +Y as North; Z is always 0.
        /// </summary>
        public static Vector3D DirectionToNormalVector(Direction firstDirection)
        {
            long nx = 0, ny = 0;
            switch (firstDirection)
            {
                case Direction.North:
                    ny = 1;
                    break;
                case Direction.East:
                    nx = 1;
                    break;
                case Direction.South:
                    ny = -1;
                    break;
                case Direction.West:
                    nx = -1;
                    break;
            }
            return new Vector3D(nx, ny, 0);
        }

        /// <summary>
        /// Characters for direction bits.
        /// </summary>
        public static string[] DirectionsCharacter = new string[]{
              ".","║","═","╚","║","║","╔","╠","═","╝","═","╩","╗","╣","╦","╬"
        };

        /// <summary>
        /// Turned normal ASCII to east.
        /// </summary>
        public static string[] AlternativeDirectionsCharacter = new string[]{
            ".",".",".","L",".","|","/",">",".","'","-","~","\\","<","T","+"
        };
    }
}
