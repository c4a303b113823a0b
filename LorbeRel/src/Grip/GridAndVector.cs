/*
 * Provides the grid's coordinate types: GridIndex is a cell given by integer U and V, GridPoint is
 * a position in world units whose U and V are derived from X and Y by floor division by the cell
 * size, and Vector3D adds Z with its derived layer W. Equality and hashing look only at U and V,
 * which lets cells serve as dictionary keys and lets a point compare equal to the cell it lies in.
 * Static helpers build distances, angles, movement vectors and cell centres and corners,
 * truncating results to whole units and returning new instances, while AddVector and AddVector3D
 * change a vector in place.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Industry;

namespace LorbeRel.Grip {
    public class GridIndex : IGridIndex {
        public virtual int U { get; set; }
        public virtual int V { get; set; }

        public GridIndex(int u, int v) {
            this.U = u;
            this.V = v;
        }

        /// <summary>
        /// Checks only the lower bound; nothing compares against a grid's width or height.
        /// </summary>
        public virtual bool IsValid () {
            return this.U > -1 && this.V > -1;
        }

        public static GridIndex CreateRandom(int width, int height) {
            return new GridIndex(Rnd.Next(width), Rnd.Next(height));
        }

        public static List<GridIndex> GetIndexRect(GridIndex southWestBound, GridIndex northEastBound) {
            return GridIndex.GetIndexRect(southWestBound.U, southWestBound.V, northEastBound.U, northEastBound.V);
        }

        /// <summary>
        /// Gets squared index range
        /// </summary>
        public static List<GridIndex> GetIndexRect(int fromU, int fromV, int toU, int toV) {
            // Both ends are inclusive and only the lower ends are clamped to 0: (-1,-1) to (1,2)
            // yields U 0..1 by V 0..2, six cells, with V varying fastest. A start beyond the end
            // gives an empty list.
            var list = new List<GridIndex>();
            for (int i = Math.Max(0, fromU); i <= toU; i++) {
                for (int j = Math.Max(0, fromV); j <= toV; j++) {
                    list.Add(new GridIndex(i, j));
                }
            }
            return list;
        }

        /// <summary>
        /// Compares through the virtual U and V, so a GridPoint equals the GridIndex of its cell
        /// and two points in the same cell are equal. obj must be a GridIndex, since the cast
        /// throws on any other type.
        /// </summary>
        public override bool Equals (object obj) {
            return this.U == ((GridIndex)obj).U && this.V == ((GridIndex)obj).V;
        }

        /// <summary>
        /// Agrees with Equals; (3,7) hashes to 3000007.
        /// </summary>
        public override int GetHashCode () {
            //Assume that max grid index is 1.000.000
            return U * 1000000 + V;
        }
    }

    public class GridPoint : GridIndex, IGridPoint {
        /// <summary>
        /// The casts truncate toward zero: (7,-7) divided by 2 gives (3,-3).
        /// </summary>
        public static GridPoint DivideVectorByScalar (GridPoint v, double length) {
            var xdiv = v.X / length;
            var ydiv = v.Y / length;
            return new GridPoint((long)xdiv, (long)ydiv);
        }

        public virtual long X { get; set; }
        public virtual long Y { get; set; }

        /// <summary>
        /// A new instance on each read, so callers may change it.
        /// </summary>
        public static GridPoint Zero {
            get {
                return new GridPoint(0, 0);
            }
        }

        public static double Vector2DLength (GridPoint point) {
            return Math.Sqrt(Math.Pow(point.X, 2) + Math.Pow(point.Y, 2));
        }

        public static GridPoint DirectionVector (GridPoint from, GridPoint to) {
            return new GridPoint(to.X - from.X, to.Y - from.Y);
        }

        /// <summary>
        /// 2D only; the Z of a Vector3D is ignored.
        /// </summary>
        public static double Distance (GridPoint point1, GridPoint point2) {
            return Math.Sqrt((
                (point1.X - point2.X) * (point1.X - point2.X)
                +
                (point1.Y - point2.Y) * (point1.Y - point2.Y)
                ));
        }

        //Get angle of direction vector between both points in rads
        public static double Angle (GridPoint point1, GridPoint point2) {
            var dx = point2.X - point1.X;
            var dy = point2.Y - point1.Y;
            // Atan2 gives radians in (-π, π], with 0 along +X; from (0,0) to (0,5) gives π/2.
            return Math.Atan2(dy, dx);
        }

        /// <summary>
        /// Gets directionVector but can be in relative scale
        /// </summary>
        /// <param name="rad"></param>
        /// <param name="travelDistance"></param>
        /// <returns></returns>
        public static GridPoint GetMovementVector(double rad, double travelDistance) {
            // At π/4 and 30000 both components are about 21213.2, truncated to 21213;
            // GetInnerRangeGridSquare applies exactly this offset.
            var xd = Math.Cos(rad) * travelDistance;
            var yd = Math.Sin(rad) * travelDistance;
            return new GridPoint((long)xd, (long)yd);
        }

        public static long CreateCenteredXFromU(int u) {
            // The long cast keeps the product in 64 bits; u = 3 gives 30000 + 5000 = 35000, the
            // middle of column 3.
            return ((long)u * Grid.ElementXSize) + (Grid.ElementXSize >> 1);
        }

        public static long CreateCenteredYFromV(int v) {
            return ((long)v * Grid.ElementYSize) + (Grid.ElementYSize >> 1);
        }

        public static long CreateCenteredZFromW (int w) {
            return ((long)w * Grid.ElementZSize) + (Grid.ElementZSize >> 1);
        }

        public static GridPoint CreateCenteredPointFromCoordinates (int u, int v) {
            return new GridPoint(
                GridPoint.CreateCenteredXFromU(u),
                GridPoint.CreateCenteredYFromV(v)
                );
        }

        public static GridPoint CreateCenteredPointFromGridIndex (GridIndex index) {
            return GridPoint.CreateCenteredPointFromCoordinates(index.U, index.V);
        }

        public static List<GridPoint> CreateOuterGridPointsFromGridIndex (GridIndex index) {
            // Corners in order south-west, south-east, north-east, north-west, with far edges one
            // unit short of the next cell: index (1,2) gives (10000,20000), (19999,20000),
            // (19999,29999), (10000,29999). IsInRange relies on items 0 and 2 being the minimum
            // and maximum corners.
            return new List<GridPoint> {
                new GridPoint((long)index.U * Grid.ElementXSize, (long)index.V * Grid.ElementYSize),
                new GridPoint(((long)index.U + 1) * Grid.ElementXSize - 1, (long)index.V * Grid.ElementYSize),
                new GridPoint(((long)index.U + 1) * Grid.ElementXSize - 1, ((long)index.V + 1) * Grid.ElementYSize -1),
                new GridPoint((long)index.U * Grid.ElementXSize, ((long)index.V + 1) * Grid.ElementYSize - 1)
            };
        }

        /// <summary>
        /// A plain GridIndex, unaffected by later changes to this point.
        /// </summary>
        public GridIndex Index {
            get {
                return new GridIndex(U, V);
            }
        }

        /// <summary>
        /// Floor rather than truncation, so X = -1 gives U = -1, not 0. Only the getter is
        /// overridden, so the inherited setter, used by the base constructor, stores a value this
        /// getter never reads.
        /// </summary>
        public override int U {
            get {
                return (int)Math.Floor(((double)X / Grid.ElementXSize));
            }
        }

        public override int V {
            get {
                return (int)Math.Floor(((double)Y / Grid.ElementYSize));
            }
        }

        public GridPoint UnitVector2D {
            get {
                var length = Distance(this, Zero);
                return DivideVectorByScalar(this, length);
            }
        }


        public GridPoint(long x, long y) : base(0, 0) {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Changes this point; its U and V follow because they are derived.
        /// </summary>
        public void AddVector (GridPoint vectorToAdd) {
            this.X += vectorToAdd.X;
            this.Y += vectorToAdd.Y;
        }
    }

    public class Vector3D : GridPoint, IVector3D {
        public virtual long Z { get; set; }
        public virtual int W {
            get {
                // Floors Z over the cell depth, like U and V.
                return (int)Math.Floor((double)Z / Grid.ElementZSize);
            }
        }

        public static Vector3D DivideVectorByScalar (Vector3D v, double length) {
            var xdiv = v.X / length;
            var ydiv = v.Y / length;
            var zdiv = v.Z / length;
            return new Vector3D((long)xdiv, (long)ydiv, (long)zdiv);
        }

        public static Vector3D MultiplyVectorByScalar(Vector3D v, double length) {
            var xdiv = v.X * length;
            var ydiv = v.Y * length;
            var zdiv = v.Z * length;
            return new Vector3D((long)xdiv, (long)ydiv, (long)zdiv);
        }

        public static Vector3D DirectionVector (Vector3D from, Vector3D to) {
            return new Vector3D(to.X - from.X, to.Y - from.Y, to.Z - from.Z);
        }

        public static double Vector3DLength(Vector3D point) {
            return Math.Sqrt(Math.Pow(point.X, 2) + Math.Pow(point.Y, 2) + Math.Pow(point.Z, 2));
        }

        public Vector3D UnitVector3D() {
            var length = Vector3D.Vector3DLength(this);
            return Vector3D.DivideVectorByScalar(this, length);
        }

        public static new Vector3D Zero {
            get {
                return new Vector3D(0, 0, 0);
            }
        }

        public static Vector3D AddVectors (Vector3D v1, Vector3D v2) {
            return new Vector3D(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }

        public Vector3D(long x, long y, long z) : base(x, y) {
            this.Z = z;
        }

        /// <summary>
        /// Lifts a point to Z = 0.
        /// </summary>
        public Vector3D (GridPoint point) : this (point.X, point.Y, 0) {
        }

        //non-unit dirvector
        public void AddVector3D (Vector3D vectorToAdd) {
            this.AddVector(vectorToAdd);
            this.Z += vectorToAdd.Z;
        }

        /// <summary>
        /// Scales to travelDistance length, then truncates: (3,4,0) with 10 gives (6,8,0).
        /// </summary>
        public static Vector3D GetMovementVector(Vector3D vector3D, double travelDistance) {
            double oldLength = Vector3D.Vector3DLength(vector3D);

            //create vector with DIST length
            double x = travelDistance * (vector3D.X / oldLength);
            double y = travelDistance * (vector3D.Y / oldLength);
            double z = travelDistance * (vector3D.Z / oldLength);

            return new Vector3D((long)x, (long)y, (long)z);
        }

        public static Vector3D Perpendicular2D(Vector3D vector3D) {
            // Rotates 90° clockwise in the XY plane and drops Z: (1,2,z) gives (2,-1,0), whose dot
            // product with (1,2) is 0.
            return new Vector3D(vector3D.Y, -1 * vector3D.X, 0);
        }

        public static Vector3D GetIntersection (Line lineVectors1, Line lineVectors2) {
            return lineVectors1.Intersection(lineVectors2);
        }

    }
}
