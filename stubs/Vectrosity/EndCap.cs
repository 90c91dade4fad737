/*
 * Stands in for Vectrosity's EndCap (line-drawing plug-in): which ends of a line an end cap decorates.
 */
namespace Vectrosity
{
	public enum EndCap
	{
		Both
	}
}
