/*
 * Gives a targeting unit the state EntityTracer needs to track its surroundings: a range in world
 * units, a container of entities in range and its subscribed cells.
 */
using System.Collections.Generic;
using LorbeRel.Entity;
using LorbeRel.Grip;

namespace LorbeRel.Entity {
    public abstract class RangedUnit : TargetingUnit, IRangedEntity {
        #region IRangedEntity
        private long m_range;
        private EntityContainer m_entitiesInRange;
        private List<GridIndex> m_indicesInRange;

        /// <summary>
        /// Initialize is virtual, so this call runs the most-derived override before any subclass
        /// constructor body.
        /// </summary>
        public RangedUnit() {
            this.Initialize();
        }

        public override void Initialize() {
            base.Initialize();
            this.EntitiesInRange = new EntityContainer(this);
        }

        /// <summary>
        /// Defaults to 0; EntityTracer reads it when the unit is added or changes cell.
        /// </summary>
        public virtual long Range {
            get {
                return m_range;
            }
            set {
                m_range = value;
            }
        }

        public EntityContainer EntitiesInRange {
            get {
                return m_entitiesInRange;
            }
            set {
                m_entitiesInRange = value;
            }
        }

        /// <summary>
        /// Null until EntityTracer.Add fills it.
        /// </summary>
        public List<GridIndex> IndicesInRange {
            get {
                return m_indicesInRange;
            }
            set {
                m_indicesInRange = value;
            }
        }
        #endregion
    }
}
