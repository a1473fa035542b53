// Small stand-in for the missing Poly2Tri library types (own triangulation, not the library's sweep).
using System.Collections.Generic;

namespace Poly2Tri
{
	public class TriangulationPoint
	{
		public double X, Y;

		public TriangulationPoint( double x, double y ) { X = x; Y = y; }
	}

	public class DelaunayTriangle
	{
		/// <summary>The three corners, counter-clockwise.</summary>
		public readonly TriangulationPoint[] Points;

		public DelaunayTriangle( TriangulationPoint a, TriangulationPoint b, TriangulationPoint c )
		{
			Points = new[] { a, b, c };
		}
	}

	/// <summary>Input for triangulation; Triangles is refilled by every run.</summary>
	public interface ITriangulatable
	{
		IList<TriangulationPoint> Points { get; }
		IList<DelaunayTriangle> Triangles { get; }
	}

	/// <summary>Points triangulated by Delaunay, covering their convex hull.</summary>
	public class PointSet : ITriangulatable
	{
		public IList<TriangulationPoint> Points { get; }
		public IList<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();

		public PointSet( IList<TriangulationPoint> points )
		{
			Points = new List<TriangulationPoint>( points );
		}
	}

	/// <summary>Point set with constraint edges (index pairs); the edges are kept but not enforced.</summary>
	public class ConstrainedPointSet : PointSet
	{
		public int[] ConstraintIndices { get; }

		public ConstrainedPointSet( IList<TriangulationPoint> points, int[] constraintIndices )
			: base( points )
		{
			ConstraintIndices = constraintIndices;
		}
	}

	/// <summary>Simple polygon (either winding), triangulated by ear clipping.</summary>
	public class Polygon : ITriangulatable
	{
		public IList<TriangulationPoint> Points { get; }
		public IList<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();

		public Polygon( IList<TriangulationPoint> points )
		{
			Points = new List<TriangulationPoint>( points );
		}
	}

	public class PolygonSet
	{
		private readonly List<Polygon> _polygons = new List<Polygon>();

		public IEnumerable<Polygon> Polygons { get { return _polygons; } }

		public PolygonSet() { }

		public PolygonSet( params Polygon[] polygons ) { _polygons.AddRange( polygons ); }

		public void Add( Polygon p ) { _polygons.Add( p ); }
	}
}
