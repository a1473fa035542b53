/*
 * Checks the Poly2Tri triangulation of polygons, polygon sets and point sets. It compares triangle
 * counts and areas with the shape's known area, and checks geometric rules on each triangle. Area
 * is the signed shoelace area, which is positive for counter-clockwise points, and Sum adds the
 * absolute areas of all triangles.
 */
using System.Linq;
using Poly2Tri;
using Xunit;

public class Poly2TriTests
{
	/// <summary>
	/// Reads the flat values in pairs, so (0, 0, 2, 0) gives the points (0,0) and (2,0).
	/// </summary>
	static TriangulationPoint[] Pts( params double[] xy ) =>
		Enumerable.Range( 0, xy.Length / 2 ).Select( i => new TriangulationPoint( xy[2 * i], xy[2 * i + 1] ) ).ToArray();

	static double Area( TriangulationPoint[] p ) => Enumerable.Range( 0, p.Length )
		.Sum( i => p[i].X * p[( i + 1 ) % p.Length].Y - p[( i + 1 ) % p.Length].X * p[i].Y ) / 2;

	static double Sum( ITriangulatable t ) => t.Triangles.Sum( d => System.Math.Abs( Area( d.Points ) ) );

	[Fact]
	public void TriangulatesPolygonSetAndPointSet()
	{
		var square = new Polygon( Pts( 0, 0, 2, 0, 2, 2, 0, 2 ) );
		var ell = new Polygon( Pts( 0, 0, 4, 0, 4, 1, 1, 1, 1, 3, 0, 3 ) );
		var set = new PolygonSet();
		set.Add( square );
		set.Add( ell );
		P2T.Triangulate( set );
		Assert.Equal( 2, square.Triangles.Count );
		Assert.Equal( 4, ell.Triangles.Count );
		// The 2×2 square has area 4, and the L shape has area 6 (a 4×1 strip plus a 1×2 column).
		Assert.Equal( 4, Sum( square ), 9 );
		Assert.Equal( 6, Sum( ell ), 9 );

		var ps = new PointSet( Pts( 0, 0, 4, 0, 4, 3, 0, 3, 1, 1 ) );
		P2T.Triangulate( ps );
		P2T.Triangulate( ps ); // repeated runs must not duplicate triangles
		// The hull is the 4×3 rectangle, so its area is 12, and the interior point (1,1) only
		// splits it further.
		Assert.Equal( 12, Sum( ps ), 9 );
		foreach( var t in ps.Triangles )
		{
			var (a, b, c) = (t.Points[0], t.Points[1], t.Points[2]);
			foreach( var p in ps.Points.Except( t.Points ) )
			{
				double ax = a.X - p.X, ay = a.Y - p.Y, bx = b.X - p.X, by = b.Y - p.Y, cx = c.X - p.X, cy = c.Y - p.Y;
				// This is the in-circle determinant of a, b and c taken relative to p. Multiplying
				// it by the signed area cancels the winding, so a non-positive product means p is
				// not inside the circumcircle.
				double det = ( ax * ax + ay * ay ) * ( bx * cy - cx * by ) - ( bx * bx + by * by ) * ( ax * cy - cx * ay )
					+ ( cx * cx + cy * cy ) * ( ax * by - bx * ay );
				Assert.True( det * Area( t.Points ) <= 1e-9, "point inside a circumcircle" );
			}
		}
	}

	[Theory]
	[InlineData( "0 0 4 0 4 4 2 1 0 4" )] // concave "V" (counter-clockwise)
	[InlineData( "0 4 2 1 4 4 4 0 0 0" )] // same, clockwise
	[InlineData( "0 0 3 0 3 3 2 3 2 1 1 1 1 3 0 3" )] // "U"
	public void EarClippingStaysInsideConcavePolygon( string xy )
	{
		var pts = Pts( xy.Split( ' ' ).Select( double.Parse ).ToArray() );
		var poly = new Polygon( pts );
		P2T.Triangulate( poly );
		// A simple polygon with n vertices splits into n − 2 triangles, so the V gives 3 and the U
		// gives 6.
		Assert.Equal( pts.Length - 2, poly.Triangles.Count );
		Assert.Equal( System.Math.Abs( Area( pts ) ), Sum( poly ), 9 );
		foreach( var t in poly.Triangles )
		{
			double x = t.Points.Average( q => q.X ), y = t.Points.Average( q => q.Y );
			bool inside = false; // even-odd ray cast
			// Each vertex i is paired with the previous one, j, starting with the edge from the
			// last vertex to the first. The flag flips at every edge that the rightward ray from
			// the centroid crosses.
			for( int i = 0, j = pts.Length - 1; i < pts.Length; j = i++ )
				if( ( pts[i].Y > y ) != ( pts[j].Y > y ) &&
					x < pts[j].X + ( y - pts[j].Y ) * ( pts[i].X - pts[j].X ) / ( pts[i].Y - pts[j].Y ) )
					inside = !inside;
			Assert.True( inside, $"centroid ({x}, {y}) outside" );
		}
	}

	[Fact]
	public void CollinearPointsGiveNoFlatTriangles()
	{
		// Four of the points lie on the x-axis. The hull is the triangle (0,0), (3,0), (1.5,4)
		// with area 3·4/2 = 6, and (1.5,2) lies inside it.
		var ps = new PointSet( Pts( 0, 0, 1, 0, 2, 0, 3, 0, 1.5, 2, 1.5, 4 ) );
		P2T.Triangulate( ps );
		Assert.NotEmpty( ps.Triangles );
		Assert.All( ps.Triangles, t => Assert.True( System.Math.Abs( Area( t.Points ) ) > 1e-9 ) );
		Assert.Equal( 6, Sum( ps ), 9 );
	}
}
