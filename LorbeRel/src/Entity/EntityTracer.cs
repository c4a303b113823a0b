/*
 * Keeps every live entity in a flat list and in a spatial index keyed by grid cell, and keeps each
 * ranged entity's set of nearby entities current as entities are added, moved and removed. Ranged
 * entities subscribe to the cells their range covers, and whenever an entity enters or leaves a
 * cell, every subscriber of that cell has it added to or removed from its EntitiesInRange
 * container. Additions queued with AddNew and removals triggered by an entity's destroy event are
 * held until FinalizeUpdate runs, which applies removals first. Cell changes arrive through the
 * Moved event of IMoveable entities, and range and line queries read the cell index directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.Util;

namespace LorbeRel.Entity {
    public class EntityTracer : IEntityProvider, IProgressable {
        public event NewEntityEventHandler OnNewEntity;
        /// <summary>
        /// Every added entity in insertion order; Find scans it linearly by Id.
        /// </summary>
        public List<Entity> Entities = new List<Entity>();

        /// <summary>
        /// Cell to the entities standing on it. A list is removed once it empties, so a key exists
        /// only for an occupied cell, and keys compare by U and V through GridIndex.Equals.
        /// </summary>
        public Dictionary<GridIndex, List<Entity>> EntitiesOnGrid = new Dictionary<GridIndex, List<Entity>>();

        /// <summary>
        /// Cell to the ranged entities whose IndicesInRange include it; emptied lists are removed
        /// in UnsubscribeEntityFromIndex.
        /// </summary>
        public Dictionary<GridIndex, List<IRangedEntity>> GridIndexSubscription = new Dictionary<GridIndex, List<IRangedEntity>>();

        /// <summary>
        /// Entities whose destroy event fired since the last FinalizeUpdate.
        /// </summary>
        private List<Entity> FinalizeEntities = new List<Entity>();
        private List<Entity> NewEntities = new List<Entity>();

        /// <summary>
        /// Queues the entity for the next FinalizeUpdate but raises OnNewEntity at once, so
        /// listeners see it before it is in Entities or on the grid.
        /// </summary>
        public void AddNew(Entity ent) {
            NewEntities.Add(ent);
            if (OnNewEntity != null) {
                OnNewEntity(ent);
            }
        }

        /// <summary>
        /// Entities with Health of zero or less are dropped without being indexed or hooked to any
        /// events.
        /// </summary>
        private void AddMany(List<Entity> entitiesToAdd) {
            foreach (var entity in entitiesToAdd) {
                if (entity.Health > 0) {
                    Add(entity);
                }
            }
        }

        /// <summary>
        /// Adds to the list, hooks the destroy and move events, places the entity on its cell
        /// (announcing it to that cell's subscribers), and for ranged entities subscribes to every
        /// cell in range. Placement comes first, so a ranged entity whose own cell is in its range
        /// is included in that cell's list passed to its own container.
        /// </summary>
        public void Add(Entity ent) {
            Entities.Add(ent);

            //Register ondestroy event
            ent.OnDestroying += this.OnEntityDestroying;

            //Register movingevent
            if (ent is IMoveable) {
                ((IMoveable)ent).Moved += this.OnEntityMoving;
            }

            GridIndex entityIndex = ent.GetPositionGridIndex();
            this.AddToIndex(ent, entityIndex);

            //If entity has range, subscribe it to the indices in range
            if (ent is IRangedEntity) {
                var rangedEntity = (IRangedEntity)ent;
                var pos = ent.GetPositionGridPoint();
                // Stored on the entity so a later move can diff against it and removal can
                // unsubscribe from exactly these cells.
                rangedEntity.IndicesInRange = pos.GetOuterRangeGridIndices(rangedEntity.Range).ToList();
                this.AddIndicesToRange(rangedEntity.IndicesInRange, rangedEntity);
            }
        }

        /// <summary>
        /// Applies at once, unlike the queued path. Leaving the cell notifies its subscribers, then
        /// a ranged entity is unsubscribed from its cells while its own EntitiesInRange is left as
        /// is. RemoveFromIndex reads EntitiesOnGrid[cell] without a key check, so the cell the
        /// entity's current position maps to must have an entry.
        /// </summary>
        public void RemoveEntity(Entity ent) {
            Entities.Remove(ent);
            GridIndex entityIndex = ent.GetPositionGridIndex();
            this.RemoveFromIndex(entityIndex, ent);
            if (ent is IRangedEntity) {
                var rangedEnt = (IRangedEntity)ent;
                //Unsubscribe ranged ent from gridIndices
                UnsubscribeEntityRangeFromGridIndex(rangedEnt);
            }
            // Structures also occupy a tile on the SurfaceGrid fetched from IocContainer, which is
            // cleared at the entity's cell.
            if (ent is Structure) {
                //Get surface and remove entity from tile
                IocContainer.GetStatic<SurfaceGrid>().Placer.RemoveTileAt(ent.GetPositionGridIndex());
            }
        }

        /// <summary>
        /// Creates the cell's list on first use, then adds the entity to the container of every
        /// ranged entity subscribed to that cell.
        /// </summary>
        public virtual void AddToIndex(Entity ent, GridIndex index) {
            if (EntitiesOnGrid.ContainsKey(index)) {
                EntitiesOnGrid[index].Add(ent);
            } else {
                var entitiesOnIndex = new List<Entity>();
                entitiesOnIndex.Add(ent);
                EntitiesOnGrid.Add(index, entitiesOnIndex);
            }
            this.HandleEntityMovingInRange(index, ent);
        }

        /// <summary>
        /// Cells of the inner square are taken whole, with no per-entity distance check. Cells of
        /// the surrounding square are first filtered by IsInRange on the cell, then each entity on
        /// them must pass the strict distance test in GetEntitiesInRange.
        /// </summary>
        public List<Entity> FindEntitiesInRange(GridPoint point, long range) {
            var entities = new List<Entity>();

            var innerRangeGridSquare = point.GetInnerRangeGridSquare(range);
            foreach (GridIndex index in innerRangeGridSquare) {
                //retrieve entities in range
                if (EntitiesOnGrid.ContainsKey(index)) {
                    entities.AddRange(EntitiesOnGrid[index]);
                }
            }

            var outerRangeIndices = point.GetAbsoluteOuterRangeGridSquareIndices(range, innerRangeGridSquare);
            var points = point.GetGridIndicesInRange(outerRangeIndices, range);
            entities.AddRange(GetEntitiesInRange(points, point, range));

            return entities;
        }

        #region Event handlers
        /// <summary>
        /// Does nothing while the entity stays within one cell. Otherwise range subscriptions are
        /// updated first, then the entity leaves the old cell, notifying its subscribers, and joins
        /// the new one, notifying those.
        /// </summary>
        public void OnEntityMoving (object movingUnit, MovedEventArgs args) {
            var from = args.From.Index;
            var to = args.To.Index;

            if (!from.Equals(to)) {
                Entity entity = (Entity)movingUnit;
                if (entity is IRangedEntity) {
                    var rangedEntity = (IRangedEntity)entity;
                    // Runs before the entity is moved between cells, so its own old cell is left
                    // and new one entered with subscriptions already updated. The new range is
                    // stored for the next move or removal.
                    var newRange = entity.GetPositionGridPoint().GetOuterRangeGridIndices(rangedEntity.Range).ToList();
                    this.HandleChangedRange(rangedEntity.IndicesInRange, newRange, rangedEntity);
                    rangedEntity.IndicesInRange = newRange;
                }

                RemoveFromIndex(from, entity);
                AddToIndex(entity, to);
            }
        }
        #endregion
        #region Range indices

        /// <summary>
        /// Only the difference is touched: old {(0,0),(1,0)} and new {(1,0),(2,0)} unsubscribes
        /// (0,0), subscribes (2,0) and leaves (1,0) alone, so entities on shared cells are not
        /// removed and re-added. Except relies on GridIndex value equality.
        /// </summary>
        public void HandleChangedRange (IEnumerable<GridIndex> oldRange, IEnumerable<GridIndex> newRange, IRangedEntity ent) {
            var indicesToRemove = oldRange.Except(newRange);
            this.RemoveIndicesFromRange(indicesToRemove, ent);
            var indicesToAdd = newRange.Except(oldRange);
            this.AddIndicesToRange(indicesToAdd, ent);
        }

        public void AddIndicesToRange (IEnumerable<GridIndex> indices, IRangedEntity ent) {
            foreach (GridIndex index in indices) {
                this.AddIndexToRange(index, ent);
            }
        }

        /// <summary>
        /// Entities already on the cell enter the container here; entities arriving later reach it
        /// through HandleEntityMovingInRange.
        /// </summary>
        public void AddIndexToRange (GridIndex index, IRangedEntity ent) {
            if (EntitiesOnGrid.ContainsKey(index)) {
                ent.EntitiesInRange.AddEntitiesInRange(EntitiesOnGrid[index]);
            }

            if (GridIndexSubscription.ContainsKey(index)) {
                GridIndexSubscription[index].Add(ent);
            } else {
                var subscriptions = new List<IRangedEntity>();
                subscriptions.Add(ent);
                GridIndexSubscription.Add(index, subscriptions);
            }
        }

        public void RemoveIndicesFromRange (IEnumerable<GridIndex> indices, IRangedEntity ent) {
            foreach (GridIndex index in indices) {
                this.RemoveIndexFromRange(index, ent);
            }
        }

        /// <summary>
        /// Mirror of AddIndexToRange: the cell's current entities leave the container before the
        /// subscription is dropped.
        /// </summary>
        public void RemoveIndexFromRange (GridIndex index, IRangedEntity ent) {
            if (EntitiesOnGrid.ContainsKey(index)) {
                ent.EntitiesInRange.RemoveEntitiesInRange(EntitiesOnGrid[index]);
            }
            this.UnsubscribeEntityFromIndex(index, ent);
        }

        /// <summary>
        /// Drops subscriptions only; nothing is removed from the entity's EntitiesInRange.
        /// </summary>
        public void UnsubscribeEntityRangeFromGridIndex (IRangedEntity ent) {
            foreach (GridIndex index in ent.IndicesInRange) {
                this.UnsubscribeEntityFromIndex(index, ent);
            }
        }

        /// <summary>
        /// Cells without an entry are ignored; a list emptied here is removed.
        /// </summary>
        private void UnsubscribeEntityFromIndex (GridIndex index, IRangedEntity ent) {
            if (GridIndexSubscription.ContainsKey(index)) {
                GridIndexSubscription[index].Remove(ent);
                if (GridIndexSubscription[index].Count == 0) {
                    GridIndexSubscription.Remove(index);
                }
            }

        }

        /// <summary>
        /// Called from AddToIndex after the entity is already on the cell.
        /// </summary>
        private void HandleEntityMovingInRange (GridIndex toIndex, Entity entity) {
            if (GridIndexSubscription.ContainsKey(toIndex)) {
                foreach (var rangedEnt in GridIndexSubscription[toIndex]) {
                    rangedEnt.EntitiesInRange.AddEntityInRange(entity);
                }
            }
        }

        /// <summary>
        /// Called from RemoveFromIndex after the entity has left the cell.
        /// </summary>
        private void HandleEntityMovingOutOfRange (GridIndex fromIndex, Entity entity) {
            if (GridIndexSubscription.ContainsKey(fromIndex)) {
                foreach (var rangedEnt in GridIndexSubscription[fromIndex]) {
                    rangedEnt.EntitiesInRange.RemoveEntityInRange(entity);
                }
            }
        }

        #endregion
        /// <summary>
        /// Null when no entity has the id.
        /// </summary>
        public Entity Find(long id) {
            return this.Entities.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Returns the index's own list when the cell is occupied, so changes made by the caller
        /// change the index; an unoccupied cell gives a fresh empty list.
        /// </summary>
        public List<Entity> FindOnGrid(GridIndex index) {
            if (EntitiesOnGrid.ContainsKey(index)) {
                return EntitiesOnGrid[index];
            }
            return new List<Entity>();
        }

        /// <summary>
        /// Strict test: an entity exactly range units away is excluded.
        /// </summary>
        private List<Entity> GetEntitiesInRange(List<GridIndex> indices, GridPoint point, long range) {
            var entities = new List<Entity>();
            foreach (GridIndex index in indices) {
                if (EntitiesOnGrid.ContainsKey(index)) {
                    foreach (var entity in EntitiesOnGrid[index]) {
                        if (point.IsInRange(entity.GetPositionGridPoint(), range)) {
                            entities.Add(entity);
                        }
                    }
                }
            }
            return entities;
        }

        /// <summary>
        /// Removals run before additions, and each queue is replaced with a new list rather than
        /// cleared.
        /// </summary>
        public virtual void FinalizeUpdate() {
            foreach (var entity in FinalizeEntities) {
                this.RemoveEntity(entity);
            }
            this.FinalizeEntities = new List<Entity>();

            this.AddMany(NewEntities);
            this.NewEntities = new List<Entity>();
        }

        /// <summary>
        /// Removal is deferred to FinalizeUpdate.
        /// </summary>
        private void OnEntityDestroying (object sender, EventArgs e) {
            var toFinalize = sender as Entity;
            this.FinalizeEntities.AddDistinct(toFinalize);
        }

        public virtual void Update (ValuesContainer values) {
        }

        /// <summary>
        /// A new empty list on every read.
        /// </summary>
        public List<string> Dependencies {
            get {
                return new List<string>();
            }
        }

        /// <summary>
        /// Removes the cell's key once its list is empty, then removes the entity from every
        /// subscriber's container.
        /// </summary>
        private void RemoveFromIndex(GridIndex fromIndex, Entity entity) {
            EntitiesOnGrid[fromIndex].Remove(entity);
            if (EntitiesOnGrid[fromIndex].Count == 0) {
                EntitiesOnGrid.Remove(fromIndex);
            }

            this.HandleEntityMovingOutOfRange(fromIndex, entity);
        }

        /// <summary>
        /// Collects, nearest first, up to collisionsLeft entities on one cell that the line passes
        /// near. collisionsLeft is passed by ref, so a caller walking several cells along the line
        /// shares one budget across calls.
        /// </summary>
        public void FindCollisions (GridIndex currentIndex, List<EntityBase> result, Line line, ref int collisionsLeft) {
            //get entities on gridpoint
            //Collect in sorted dictionary based on distance of entity to begin-point of line
            SortedDictionary<double, EntityBase> entityCollisions = new SortedDictionary<double, EntityBase>();
            if (EntitiesOnGrid.ContainsKey(currentIndex)) {
                var entitiesOnIndex = EntitiesOnGrid[currentIndex];
                //Determine if entity is in line
                foreach (var entity in entitiesOnIndex) {
                    // The cast keeps only the cell, so the box test uses the centre of the cell
                    // the entity stands on, not its exact point.
                    if (line.IsInBox((GridIndex)entity.GetPosition())) {
                        var distance = GridPoint.Distance(line.Position, entity.GetPosition());

                        // Only entities closer to the line's start than the line's length count.
                        if (distance < line.Distance) {
                            // Equal distances get distinct keys by adding 0.1 until free: two
                            // entities at 500 get keys 500 and 500.1.
                            while (entityCollisions.ContainsKey(distance)) {
                                distance += 0.1;
                            }
                            entityCollisions.Add(distance, entity);
                        }

                    }
                }
            }

            //For each entity hit by line, increment collisions by 1
            foreach (var selectedEntity in entityCollisions) {
                // The Key check matters only for bumped keys: an entity at 999.95 on a line of
                // length 1000 passes the first check but is skipped here once bumped to 1000.05.
                if (collisionsLeft > 0 && selectedEntity.Key < line.Distance) {
                    result.Add(selectedEntity.Value);
                    collisionsLeft--;
                }
            }
        }
    }
}
