/*
 * Two point translation options: None or TranslateInternal, numbered 0 and 1.
 */
namespace MIConvexHull
{
	public enum PointTranslationType
	{
		None = 0,
		TranslateInternal = 1
	}
}
