/*
 * Represents a 2D line through a start position and position plus direction, stored as Ax + By =
 * C, and finds where two such lines cross, ignoring Z throughout. LineHelper.IsInBox drops a
 * perpendicular from a point onto the line and checks the foot's distance, which
 * EntityTracer.FindCollisions uses to test cells.
 */
namespace LorbeRel.Grip {
    public class Line : IPointAndDirection {
        public long A { get; set; }
        public long B { get; set; }
        public long C { get; set; }
        private Vector3D P2 { get; set; }
        public Vector3D Position { get; set; }
        public Vector3D DirectionVector { get; set; }
        private double distance;

        public Line (Vector3D position, Vector3D directionVector) {
            this.Position = position;
            this.DirectionVector = directionVector;

            this.P2 = Vector3D.AddVectors(position, directionVector);
            this.SetABC(position, P2);
        }
        /// <summary>
        /// From p1 (0,0) and p2 (10,0): A = 0, B = -10, C = 0, the line y = 0.
        /// </summary>
        private void SetABC (Vector3D p1, Vector3D p2) {
            this.A = (p2.Y - p1.Y);
            this.B = (p1.X - p2.X);

            this.C = A * p1.X + B * p1.Y;
        }

        public Vector3D GetPosition () {
            return Position;
        }

        public double Determinant (Line l2) {
            return A * l2.B - l2.A * B;
        }

        /// <summary>
        /// Cramer's rule, giving null for parallel lines. Crossing y = 0 with the line from (5,0)
        /// along (0,10) (A 10, B 0, C 50) gives d = 100 and the point (5,0).
        /// </summary>
        public Vector3D Intersection (Line l2) {
            var d = Determinant(l2);
            if (d == 0) {
                return null;
            }
            return new Vector3D(
                (long)((l2.B * C - B * l2.C) / d),
                (long)((A * l2.C - l2.A * C) / d),
                0
            );
        }

        public double Distance {
            get {
                if (distance == 0) {
                    distance = GridPoint.Distance(this.Position, this.P2);
                }
                return distance;
            }
        }

    }

    public static class LineHelper {
        public static bool IsInBox (this Line l1, GridIndex index) {
            Vector3D pos = new Vector3D(GridPoint.CreateCenteredPointFromGridIndex(index));
            return l1.IsInBox(pos, (long)Grid.ExtentRadius2D);
        }

        /// <summary>
        /// Measures against the infinite line, not only the segment; a distance equal to size still
        /// counts as inside.
        /// </summary>
        public static bool IsInBox (this Line l1, Vector3D point, long size) {
            //Construct line from @point with value size perpendicular to line

            var a = Vector3D.Perpendicular2D(l1.DirectionVector);
            var l2 = new Line(point, a);

            var intersect = l1.Intersection(l2);
            double dist = GridPoint.Distance(intersect, point);

            if (dist > size) {
                return false;
            }

            return true;
        }


    }
}
