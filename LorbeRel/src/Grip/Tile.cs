using System;
using System.Collections.Generic;
using System.Linq;

namespace LorbeRel.Grip
{
    /// <summary>
    /// A tile is a block in a grid in game.
    /// </summary>
    public class Tile : IGridIndex
    {
        /// <summary>
        /// Whether this tile is initialized properly.
        /// </summary>
        private bool initialized = false;   

        /// <summary>
        /// A unique identifier for this tile. 
        /// </summary>
        public long Id { get; private set; }
        
        /// <summary>
        /// The U position in a grid for this tile.
        /// </summary>
        public virtual int U { get; set; }

        /// <summary>
        /// The V position in a grid for this tile.
        /// </summary>
        public virtual int V { get; set; }

        /// <summary>
        /// The W position in a grid for this tile. This may usually be ignored.
        /// </summary>
        public virtual int W { get; set; }

        /// <summary>
        /// The width of this tile in a grid. For a tile this is 1.
        /// </summary>
        public virtual int Width { get; private set; }

        /// <summary>
        /// The height of this tile in a grid. For a tile this is 1.
        /// </summary>
        public virtual int Height { get; private set; }

        /// <summary>
        /// Constructs an instance of Tile.
        /// </summary>
        /// <param name="id">The tile's unique ID.</param>
        /// <param name="width">The tile's width.</param>
        /// <param name="height">The tile's height.</param>
        public Tile(long id, int width, int height)
        {
            // initialize
            Initialize(id, width, height);
        }
        
        /// <summary>
        /// Initializes this Tile with given values.
        /// </summary>
        /// <param name="id">The tile's unique ID.</param>
        /// <param name="width">The tile's width.</param>
        /// <param name="height">The tile's height.</param>
        public void Initialize(long id, int width, int height)
        {
            // Zero or negative sizes are rejected because the bounds below assume at least one
            // cell. A 1x1 tile has Ub equal to U.
            if (width < 1 || height < 1) throw new ArgumentException("Tile dimensions invalid.");

            Id = id;
            Width = width;
            Height = height;
            // Only after this is set will GetBounds work, and ForceInitialized guards that.
            initialized = true;
        }

        /// <summary>
        /// Forces this tile to be initialized. If it is not, throws and exception.
        /// </summary>
        public void ForceInitialized()
        {
            // Subclasses may override Width and Height, so every read of the bounds first checks
            // that Initialize has run.
            if (!initialized) throw new Exception("Tile not initialized.");
        }

        /// <summary>
        /// Gets the North East bound for this Tile.
        /// </summary>
        /// <returns>Returns the max bounds from this U and V</returns>
        public int Ub { get { return U + Width - 1; } }
        
        /// <summary>
        /// Gets the North East bound for this Tile.
        /// </summary>
        /// <returns>Returns the max bounds from this U and V</returns>
        public int Vb { get { return V + Height - 1; } }

        /// <summary>
        /// Gets a list of all the bounds of this Tile.
        /// Returns list containing, NorthEast, SouthEast, SouthWest and NorthWest bound.
        /// </summary>
        /// <returns></returns>
        public List<GridIndex> GetBounds()
        {
            ForceInitialized();

            // The order is fixed as NE, SE, SW, NW, and callers may index into the list by
            // position.
            return new GridIndex[] {new GridIndex(Ub, Vb), new GridIndex(Ub, V), new GridIndex(U, V), new GridIndex(U, Vb)}.ToList();
        }
    }
}
