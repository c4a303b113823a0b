/*
 * Moves a crab enemy one whole cell per step along crab road tiles, letting its CrabPath choose
 * the next cell and keeping the last step as the heading the path uses to avoid walking back.
 */
using System;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Util;

namespace BeachRush
{
	public class Crab : StandardEnemy, IMoveable, IPointAndDirection
	{
		private CrabPath path;
		
		
		public Crab(Directions.Direction firstDirection, LorbeRel.Grip.GridIndex position): base (EntityType.Crab, position){
				path = new CrabPath(this);
				DirectionVector = Directions.DirectionToNormalVector(firstDirection);
				isMoveable = true;
		}
		
		public LorbeRel.Grip.Vector3D DirectionVector { get; set; }
		

		#region IMoveable Members

		public override bool Move(bool mayTurnAround= false)
		{
			path.MayTurnAround = mayTurnAround;
			Vector3D nextPosition = path.Next();
			if (nextPosition != null)
			{
				Vector3D currentPosition = GetPosition();
				// The heading is next minus current position, so it points along the step just
				// taken.
				DirectionVector = Vector3D.AddVectors(Vector3D.MultiplyVectorByScalar(currentPosition, -1), nextPosition);
				SetPosition(nextPosition);
				if (Moved != null)
				{
					// MoveDistance is the grid's element width because a step covers one cell.
					Moved(this, new MovedEventArgs(){From = currentPosition,  To = nextPosition, MoveDistance = Grid.ElementXSize, Movement=DirectionVector});
				}
				// Returns false when the path has no cell to go to or returns the current
				// position.
				return !currentPosition.Equals(nextPosition);
			}
			return false;
		}

		public void SetPosition(Vector3D position)
		{
			X = position.X;
			Y = position.Y;
			Z = position.Z;
		}

		public event MovedEventHandler Moved;

		/// <summary>
		/// A crab steps a whole cell at once, so it is always in position and its target is where
		/// it stands.
		/// </summary>
		public bool InPosition { get; set; } = true;
		public long Speed { get; set; }
		public long DistanceTravelled { get; set; }

		public Vector3D GetTarget()
		{
			return GetPosition();
		}

		public void SetTarget(Vector3D targetPosition)
		{
			// Setting a target moves the crab there at once without raising Moved.
			SetPosition(targetPosition);
		}

		#endregion

	
		
	}
}
