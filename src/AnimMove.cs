/*
 * Movement that goes with an animation (a lunge, a roll, a jump): when the animation starts, the
 * model hands it to its actor, which after delay moves speed per frame in direction dir (0 forward,
 * 1 right, 2 left, 3 back) for duration seconds and adds jumpPower to its vertical move.
 */
public class AnimMove
{
	public float speed;
	public float duration;
	public float dir;
	public float jumpPower;
	public float delay;

	public AnimMove(float speed, float duration, float dir, float jumpPower, float delay) {
		this.speed = speed;
		this.duration = duration;
		this.dir = dir;
		this.jumpPower = jumpPower;
		this.delay = delay;
	}
}
