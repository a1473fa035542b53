// Small stand-in for the missing Poly2Tri library types (own triangulation, not the library's sweep).
using System;
using System.Collections.Generic;

namespace Poly2Tri
{
	public enum TriangulationAlgorithm { DTSweep }

	public abstract class TriangulationContext
	{
		public abstract TriangulationAlgorithm Algorithm { get; }
		public ITriangulatable Triangulatable { get; private set; }

		public virtual void PrepareTriangulation( ITriangulatable t )
		{
			Triangulatable = t;
			t.Triangles.Clear();
		}
	}

	public class DTSweepContext : TriangulationContext
	{
		public override TriangulationAlgorithm Algorithm { get { return TriangulationAlgorithm.DTSweep; } }
	}

	/// <summary>Polygons by ear clipping, point sets by Bowyer-Watson Delaunay.</summary>
	public static class DTSweep
	{
		public static void Triangulate( DTSweepContext tcx )
		{
			ITriangulatable t = tcx.Triangulatable;
			t.Triangles.Clear();
			// Polygons are ear-clipped here, so their triangles need not be Delaunay. A
			// ConstrainedPointSet takes the plain Delaunay branch and its ConstraintIndices are
			// never read. Poly2Tri's sweep instead builds a constrained Delaunay triangulation
			// that keeps polygon and constraint edges.
			if( t is Polygon ) EarClip( t.Points, t.Triangles );
			else Delaunay( t.Points, t.Triangles );
		}

		static double Cross( TriangulationPoint a, TriangulationPoint b, TriangulationPoint c )
		{
			return ( b.X - a.X ) * ( c.Y - a.Y ) - ( b.Y - a.Y ) * ( c.X - a.X );
		}

		static void EarClip( IList<TriangulationPoint> pts, IList<DelaunayTriangle> output )
		{
			var v = new List<TriangulationPoint>( pts );
			double area = 0;
			for( int i = 0; i < v.Count; i++ ) area += Cross( v[0], v[i], v[( i + 1 ) % v.Count] );
			if( area < 0 ) v.Reverse(); // work counter-clockwise
			while( v.Count > 2 )
			{
				int ear = -1, best = 0;
				double bestCr = double.MinValue;
				for( int i = 0; i < v.Count && ear < 0; i++ )
				{
					var a = v[( i + v.Count - 1 ) % v.Count]; var b = v[i]; var c = v[( i + 1 ) % v.Count];
					double cr = Cross( a, b, c );
					if( cr > bestCr ) { bestCr = cr; best = i; }
					if( cr <= 0 ) continue; // reflex or flat corner
					bool empty = true;
					foreach( var p in v )
						if( p != a && p != b && p != c && Cross( a, b, p ) >= 0 && Cross( b, c, p ) >= 0 && Cross( c, a, p ) >= 0 )
							{ empty = false; break; }
					if( empty ) ear = i;
				}
				if( ear < 0 ) ear = best; // degenerate input: clip the most convex corner
				int n = v.Count;
				output.Add( new DelaunayTriangle( v[( ear + n - 1 ) % n], v[ear], v[( ear + 1 ) % n] ) );
				v.RemoveAt( ear );
			}
		}

		static bool InCircumcircle( DelaunayTriangle t, TriangulationPoint p )
		{
			var a = t.Points[0]; var b = t.Points[1]; var c = t.Points[2];
			double d = 2 * Cross( a, b, c );
			double a2 = a.X * a.X + a.Y * a.Y, b2 = b.X * b.X + b.Y * b.Y, c2 = c.X * c.X + c.Y * c.Y;
			double ux = ( a2 * ( b.Y - c.Y ) + b2 * ( c.Y - a.Y ) + c2 * ( a.Y - b.Y ) ) / d;
			double uy = ( a2 * ( c.X - b.X ) + b2 * ( a.X - c.X ) + c2 * ( b.X - a.X ) ) / d;
			double r2 = ( a.X - ux ) * ( a.X - ux ) + ( a.Y - uy ) * ( a.Y - uy );
			return ( p.X - ux ) * ( p.X - ux ) + ( p.Y - uy ) * ( p.Y - uy ) < r2 * ( 1 - 1e-9 );
		}

		static void Delaunay( IList<TriangulationPoint> pts, IList<DelaunayTriangle> output )
		{
			if( pts.Count < 3 ) return;
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			foreach( var p in pts )
			{
				minX = Math.Min( minX, p.X ); minY = Math.Min( minY, p.Y );
				maxX = Math.Max( maxX, p.X ); maxY = Math.Max( maxY, p.Y );
			}
			double m = Math.Max( Math.Max( maxX - minX, maxY - minY ), 1 ) * 1000, cx = ( minX + maxX ) / 2, cy = ( minY + maxY ) / 2;
			var super = new DelaunayTriangle( new TriangulationPoint( cx - m, cy - m ),
				new TriangulationPoint( cx + m, cy - m ), new TriangulationPoint( cx, cy + m ) );
			var tris = new List<DelaunayTriangle> { super };
			foreach( var p in pts )
			{
				var bad = tris.FindAll( t => InCircumcircle( t, p ) );
				var edges = new List<TriangulationPoint[]>();
				foreach( var t in bad )
					for( int i = 0; i < 3; i++ )
					{
						var a = t.Points[i]; var b = t.Points[( i + 1 ) % 3];
						int k = edges.FindIndex( e => e[0] == b && e[1] == a );
						if( k >= 0 ) edges.RemoveAt( k ); // shared by two bad triangles: interior
						else edges.Add( new[] { a, b } );
					}
				tris.RemoveAll( bad.Contains );
				foreach( var e in edges )
					if( Cross( e[0], e[1], p ) > 0 ) tris.Add( new DelaunayTriangle( e[0], e[1], p ) );
			}
			foreach( var t in tris )
				if( Array.TrueForAll( t.Points, q => Array.IndexOf( super.Points, q ) < 0 ) ) output.Add( t );
		}
	}
}
