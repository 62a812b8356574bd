/*
 * Base class of the cells a triangulation builds from vertices of type TVertex.
 */
namespace MIConvexHull
{
	public abstract class TriangulationCell<TVertex, TCell>
		where TVertex : IVertex
		where TCell : TriangulationCell<TVertex, TCell>
	{
	}
}
