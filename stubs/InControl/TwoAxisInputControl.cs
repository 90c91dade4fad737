/*
 * Stands in for InControl's TwoAxisInputControl (gamepad input plug-in): a direction read as X/Y,
 * whose Up/Down/Left/Right parts are pressed while the axis passes StateThreshold.
 */
namespace InControl
{
	public class TwoAxisInputControl
	{
		// Shared by every two-axis control.
		public static float StateThreshold = 0.5f;

		public float X { get; private set; }
		public float Y { get; private set; }

		public OneAxisInputControl Up { get; } = new OneAxisInputControl();
		public OneAxisInputControl Down { get; } = new OneAxisInputControl();
		public OneAxisInputControl Left { get; } = new OneAxisInputControl();
		public OneAxisInputControl Right { get; } = new OneAxisInputControl();

		internal void Commit(float x, float y)
		{
			X = x;
			Y = y;
			Up.Commit(System.Math.Max(y, 0f), StateThreshold);
			Down.Commit(System.Math.Max(-y, 0f), StateThreshold);
			Left.Commit(System.Math.Max(-x, 0f), StateThreshold);
			Right.Commit(System.Math.Max(x, 0f), StateThreshold);
		}
	}
}
