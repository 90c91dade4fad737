/*
 * A combat sound that goes with an animation: when the animation starts, the model's combat source
 * pool plays the event's sound after delay seconds, percent times in a hundred.
 */
public class AnimSound
{
	public SoundPoolCombatSource.EventId eventId;
	public float delay;
	public int percent = 100;

	public AnimSound(SoundPoolCombatSource.EventId eventId, float delay) {
		this.eventId = eventId;
		this.delay = delay;
	}
}
