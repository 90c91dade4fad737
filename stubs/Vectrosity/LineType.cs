/*
 * Stands in for Vectrosity's LineType (line-drawing plug-in): how a VectorLine joins its points.
 */
namespace Vectrosity
{
	public enum LineType
	{
		Continuous
	}
}
