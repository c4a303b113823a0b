/*
 * Holds an entity's grid cell (U, V, W), fine coordinates (X, Y, Z), id, health and type fields as
 * separate virtual properties. In this base class the cell and the coordinates are stored
 * independently and nothing links them; Entity overrides U, V and W to derive them from X, Y and
 * Z. The position getters build a new GridIndex, GridPoint or Vector3D on each call. Destroy
 * lowers positive health to zero and then notifies OnDestroying subscribers.
 */
using System;
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    /// <summary>
    /// Defines the basis an entity must at least have. Does not support storing other entities inside
    /// (==physical containment). If this is needed use EntityContainer.cs with more methods.
    /// </summary>
    public abstract class EntityBase: IVector3D, IGridPoint, IGridIndex
    {
        public event EventHandler OnDestroying;

        private long _id;
        private int _u;
        private int _v;
        private int _w;

        private long _x,
                    _y,
                    _z;

        private int _typeId;
        public virtual int U
        {
            get { return _u; }
            set { _u = value; }
        }

        public virtual int V
        {
            get { return _v; }
            set { _v = value; }
        }

        public virtual int W
        {
            get { return _w; }
            set { _w = value; }
        }

        public virtual long X
        {
            get { return _x; }
            set { _x = value; }
        }

        public virtual long Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public virtual long Z
        {
            get { return _z; }
            set { _z = value; }
        }

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual long Health { get; set; }

        public virtual int TypeId
        {
            get { return _typeId; }
            set { _typeId = value; }
        }

        private string _typeString;

        public virtual string TypeString
        {
            get { return _typeString; }
            set { _typeString = value; }
        }

        public EntityBase()
        {
        }

        /// <summary>
        /// Uses only U and V, so W is dropped and the index is two-dimensional.
        /// </summary>
        public GridIndex GetPositionGridIndex()
        {
            return new GridIndex(U, V);
        }

        /// <summary>
        /// Like GetPositionGridIndex, ignores the third axis (Z).
        /// </summary>
        public GridPoint GetPositionGridPoint()
        {
            return new GridPoint(X, Y);
        }

        public Vector3D GetPosition()
        {
            return new Vector3D(X, Y, Z);
        }

        /// <summary>
        /// Negative health is left unchanged, so afterwards Health is zero or below. The event is
        /// raised on every call, even for an entity that is already dead.
        /// </summary>
        public void Destroy()
        {
            if (Health > 0)
            {
                Health = 0;
            }
            if (OnDestroying != null)
            {
                OnDestroying(this, EventArgs.Empty);
            }
        }
    }
}
