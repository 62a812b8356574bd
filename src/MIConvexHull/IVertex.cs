/*
 * A vertex exposes its coordinates as an array of doubles.
 */
namespace MIConvexHull
{
	public interface IVertex
	{
		double[] Position { get; }
	}
}
