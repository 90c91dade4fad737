/*
 * Touch control that only slides downward from its center. While a finger holds it, the drag
 * distance below center sets power from 0 to 1 and the button follows the finger. On deactivation
 * it resets and animates back to its layout position. Events go to btnHandlers on press, hold,
 * release and deactivate, depending on isContinuous and sendActivateEvent.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SlideButton")]
public class SlideButton : SimplePushButton
{
	public Vector2 vDir;

	public float power;

	protected Vector2 centerPos;

	protected float span;

	/// <summary>
	/// minRadius and maxRadius scaled to pixels in init; isInBounds accepts touches between the
	/// two.
	/// </summary>
	protected float minSpan;

	protected float maxSpan;

	protected float totalSpan;

	protected bool isGrabbed;

	/// <summary>
	/// The finger that grabbed the button, or -1 when none has.
	/// </summary>
	protected int fingerId;

	protected Vector2 vDiff;

	protected float vDiffMag;

	public float minRadius = 0.1f;

	public float maxRadius = 1f;

	public SlideButton() : base()
	{
		this.minRadius = 0.1f;
		this.maxRadius = 1f;
	}

	public override void init()
	{
		if (this.initialized)
		{
			return;
		}
		base.init();
		this.fingerId = -1;
		this.calcScreenRect();
		this.centerPos = this.r.getCenter();
		// span is half the on-screen width. For example, a button 200 pixels wide gives span 100,
		// minSpan 10 and maxSpan 100 with the default radii.
		this.span = this.r.getSize().x * 0.5f;
		this.minSpan = this.minRadius * this.span;
		this.maxSpan = this.maxRadius * this.span;
		this.reset(true);
	}

	public override bool processActivated(Vector2 pos, int fingerId)
	{
		this.btnState = SimpleButton.ButtonState.BTN_ACTIVATED;
		if (this.isContinuous || this.sendActivateEvent)
		{
			if (this.btnHandlers != null)
			{
				foreach (SimpleEventHandler current in this.btnHandlers)
				{
					current.onEvent(this);
				}
			}
		}
		this.isGrabbed = true;
		this.fingerId = fingerId;
		this.calcState(pos);
		return true;
	}

	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		if (this.isContinuous && this.btnHandlers != null)
		{
			foreach (SimpleEventHandler current in this.btnHandlers)
			{
				current.onEvent(this);
			}
		}
		this.calcState(pos);
		return true;
	}

	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		this.btnState = SimpleButton.ButtonState.BTN_DEACTIVATED;
		if (this.sendActivateEvent && this.btnHandlers != null)
		{
			foreach (SimpleEventHandler current in this.btnHandlers)
			{
				current.onEvent(this);
			}
		}
		this.reset(true);
		return true;
	}

	public override bool processReleased(Vector2 pos, int fingerId)
	{
		this.btnState = SimpleButton.ButtonState.BTN_RELEASED;
		if (!this.isContinuous && this.btnHandlers != null)
		{
			foreach (SimpleEventHandler current in this.btnHandlers)
			{
				current.onEvent(this);
			}
		}
		return true;
	}

	private void reset(bool animateToCenter)
	{
		this.power = 0f;
		this.isGrabbed = false;
		this.fingerId = -1;
		this.vDir = Vector2.zero;
		if (animateToCenter)
		{
			this.animateToPositionGuiRelative(this.relPos, 0f, 0.3f);
		}
		else
		{
			this.setPositionGuiRelative(this.relPos);
		}
	}

	private void calcState(Vector2 pos)
	{
		this.vDir = pos - this.centerPos;
		// Horizontal movement is dropped and upward movement is clamped to 0, so only drags below
		// center count. For example, 50 pixels below center with maxSpan 100 gives power 0.5 and
		// moves the button 50 pixels down.
		this.vDir.x = 0f;
		if (this.vDir.y > 0f)
		{
			this.vDir.y = 0f;
		}
		this.power = this.vDir.magnitude / this.maxSpan;
		if (this.power > 1f)
		{
			this.power = 1f;
		}
		// At or above center, power is 0 and the button returns to rest instead of moving.
		if (this.power == 0f)
		{
			this.reset(true);
		}
		else
		{
			this.vDir = this.vDir.normalized;
			this.setPositionScreenAbsolute(this.centerPos + this.vDir * (this.power * this.maxSpan));
		}
	}

	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// The grabbing finger stays in bounds wherever it moves. Any other touch must land in the
		// ring between minSpan and maxSpan around the center.
		if (this.isGrabbed && fingerId == this.fingerId)
		{
			return true;
		}
		this.vDiff = pos - this.centerPos;
		this.vDiffMag = this.vDiff.magnitude;
		return this.vDiffMag <= this.maxSpan && this.vDiffMag >= this.minSpan;
	}
}
