/*
 * The player's tracker of its current attack animation: init is called with each attack's AnimConfig.
 * Nothing in the game reads the tracker back, so it keeps nothing.
 */
public class AnimTrack
{
	public AnimTrack() {
	}

	public void init(AnimConfig config) {
	}
}
