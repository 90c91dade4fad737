/*
 * The physics layers an actor's weapons and effects act on (e.g. a guard's: the enemy layer), kept
 * as a layer mask for physics queries.
 */
public class LayerList
{
	public int layerMask = 0;

	public void addLayer(int layer)
	{
		layerMask |= (1 << layer);
	}

	public bool containsLayer(int layer)
	{
		return (layerMask & (1 << layer)) != 0;
	}
}
