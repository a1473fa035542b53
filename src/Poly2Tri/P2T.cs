namespace Poly2Tri
{
	/// <summary>
	/// Entry points for triangulation; every path ends in the DTSweep sweep algorithm.
	/// </summary>
	public static class P2T
	{
		private static readonly TriangulationAlgorithm _defaultAlgorithm =
			TriangulationAlgorithm.DTSweep;

		/// <summary>
		/// Triangulate a PolygonSet
		/// </summary>
		public static void Triangulate( PolygonSet ps )
		{
			// Each polygon in the set is triangulated on its own.
			foreach( Polygon p in ps.Polygons )
			{
				Triangulate( p );
			}
		}

		/// <summary>
		/// Triangulate a Polygon
		/// </summary>
		public static void Triangulate( Polygon p )
		{
			P2T.Triangulate( _defaultAlgorithm, p );
		}

		public static void Triangulate( ConstrainedPointSet cps )
		{
			P2T.Triangulate( _defaultAlgorithm, cps );
		}

		/// <summary>
		/// Triangulate a set of points
		/// </summary>
		public static void Triangulate( PointSet ps )
		{
			P2T.Triangulate( _defaultAlgorithm, ps );
		}

		/// <summary>
		/// Create a Context for a certain Triangulation algorithm
		/// </summary>
		public static TriangulationContext CreateContext( TriangulationAlgorithm algorithm )
		{
			switch( algorithm )
			{
			// Every algorithm value gets a DTSweepContext, whatever is asked for.
			default:
				return new DTSweepContext();
			}
		}

		/// <summary>
		/// Triangulate a triangulatable
		/// </summary>
		public static void Triangulate( TriangulationAlgorithm algorithm, ITriangulatable t )
		{
			TriangulationContext tcx = P2T.CreateContext( algorithm );
			// The context must be prepared with the input before the sweep runs.
			tcx.PrepareTriangulation( t );
			P2T.Triangulate( tcx );
		}

		/// <summary>
		/// Strart Triangulation
		/// </summary>
		public static void Triangulate( TriangulationContext tcx )
		{
			switch( tcx.Algorithm )
			{
			default:
				// The cast holds because CreateContext only ever builds DTSweepContext; a context
				// of another type would throw here.
				DTSweep.Triangulate( (DTSweepContext) tcx );
				break;
			}
		}

		public static void Warmup()
		{
		}

	}
}
