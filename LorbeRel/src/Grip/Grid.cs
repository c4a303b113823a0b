/*
 * Defines the world-unit size of one grid cell on each axis and a grid's width and height, and
 * maps a cell and a compass direction to the neighbouring cell.
 */
using System;
using System.Collections.Generic;

namespace LorbeRel.Grip {
    public class Grid {
        /// <summary>
        /// World units per cell; GridPoint floors X, Y and Z divided by these to get U, V and W, so
        /// X 25000 lies in column 2.
        /// </summary>
        public static int ElementXSize = 10000;
        public static int ElementYSize = 10000;
        public static int ElementZSize = 10000;

        /// <summary>
        /// Half the cell diagonal, about 7071 for 10000-unit cells, which LineHelper.IsInBox uses
        /// as a cell's radius. It is static and set only when a Grid is constructed, so it reads 0
        /// before that.
        /// </summary>
        public static double ExtentRadius2D;

        public Grid(int width, int height) {
            this.Width = width;
            this.Height = height;
            ExtentRadius2D = Math.Sqrt(
                Math.Pow(ElementXSize, 2) + Math.Pow(ElementYSize, 2)
            ) / 2;
        }

        private int m_width;
        private int m_height;

        public int Width {
            get {
                return m_width;
            }
            private set {
                m_width = value;
            }
        }
        public int Height {
            get {
                return m_height;
            }
            private set {
                m_height = value;
            }
        }

        public static Dictionary<Directions.Direction, GridIndex> GetAdjacentGridIndices (int u, int v) {
            var gridDictionary = new Dictionary<Directions.Direction, GridIndex>();
            foreach (Directions.Direction direction in Directions.AllDirections) {
                gridDictionary.Add(direction, GetGridIndexInDirection(u, v, direction));
            }
            return gridDictionary;
        }

        /// <summary>
        /// North and South step V by one, East and West step U by one; any other direction value
        /// yields null.
        /// </summary>
        public static GridIndex GetGridIndexInDirection (int u, int v, Directions.Direction direction) {
            switch (direction) {
                case Directions.Direction.North:
                    return new GridIndex(u, v + 1);
                case Directions.Direction.South:
                    return new GridIndex(u, v - 1);
                case Directions.Direction.East:
                    return new GridIndex(u + 1, v);
                case Directions.Direction.West:
                    return new GridIndex(u - 1, v);
                default:
                    return null;
            }
        }
    }
}
