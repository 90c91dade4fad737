/*
 * Every frame, places a highlight mesh over the player's current target and shows the target
 * health bar, its background and an armor label. Everything is hidden during a cut scene, while
 * paused, or when there is no target. show and hide are called only when isEnabled differs, so
 * they fire on state changes rather than every frame.
 */
using UnityEngine;

public class TargetHilight : MonoBehaviour
{
	public bool showMeshHilight;
	protected MeshRenderer myRenderer;
	public SimpleGUIElement targetHealthBar;
	protected StatusBar statusBarTargetHealth;
	public SimpleGUIElement targetHealthBarBg;
	public SimpleText txtArmor;

	public float sizeFactor = 40f;

	void Start ()
	{
		myRenderer = GetComponent<MeshRenderer>();
		// The bar's StatusBar is taken from the targetHealthBar object, so both must share a game
		// object.
		statusBarTargetHealth = targetHealthBar.GetComponent<StatusBar>();
	}
	
	void Update ()
	{
		if (CutScene.cutSceneIsRunning || GameMgr.instance.isGamePaused())
		{
			myRenderer.enabled = false;
			
			if (targetHealthBar.isEnabled == true)
			{
				targetHealthBar.hide(true);
			}
			
			if (targetHealthBarBg.isEnabled == true)
			{
				targetHealthBarBg.hide(true);
			}
			
			if (txtArmor.isEnabled == true)
			{
				txtArmor.hide(true);
			}
		}
		else if (GameActorPlayer.instance.actorTarget != null)
		{
			myRenderer.enabled = showMeshHilight;
			
			if (targetHealthBar.isEnabled == false)
			{
				targetHealthBar.show(true);
				
				// When the bar appears, it is set immediately so it shows the new target's health
				// instead of animating from the last value.
				statusBarTargetHealth.updateStatusImmediate();
			}
			
			if (targetHealthBarBg.isEnabled == false)
			{
				targetHealthBarBg.show(true);
			}
			
			// The armor text follows the swipe look's actorLook, not actorTarget. It is hidden
			// when nothing is looked at or the passive rating is 0.
			if ((GameActorPlayer.instance.getSwipeLook().actorLook != null))
			{
				if (GameActorPlayer.instance.getSwipeLook().actorLook.getPassiveArmorRating() > 0)
				{
					if (GameActorPlayer.instance.getSwipeLook().hitZone != null)
					{
						// With a hit zone, the product is not cast to int, so it can show a
						// fraction: 0.5 × 15 gives "Armor: 7.5". Without a hit zone the rating is
						// truncated.
						txtArmor.setText("Armor: " + (GameActorPlayer.instance.getSwipeLook().hitZone.armorFactor * GameActorPlayer.instance.getSwipeLook().actorLook.getPassiveArmorRating()) );
					}
					else
					{
						txtArmor.setText("Armor: " + (int)(GameActorPlayer.instance.getSwipeLook().actorLook.getPassiveArmorRating()));
					}

					if (txtArmor.isEnabled == false)
					{
						txtArmor.show(true);
					}
				}
				else
				{
					if (txtArmor.isEnabled == true)
					{
						txtArmor.hide(true);
					}
				}
			}
			else
			{
				if (txtArmor.isEnabled == true)
				{
					txtArmor.hide(true);
				}
			}
	
			// Scale is the controller radius × sizeFactor in x and y, e.g. 0.5 × 40 = 20. The
			// controller center is added without rotation to the target's position.
			transform.localScale = new Vector3(GameActorPlayer.instance.actorTarget.getCharacterController().radius * sizeFactor, GameActorPlayer.instance.actorTarget.getCharacterController().radius * sizeFactor, 1);
			transform.position = GameActorPlayer.instance.actorTarget.myTransform.position + GameActorPlayer.instance.actorTarget.getCharacterController().center;
		}
		else
		{
			myRenderer.enabled = false;
			
			if (targetHealthBar.isEnabled == true)
			{
				targetHealthBar.hide(true);
			}

			if (targetHealthBarBg.isEnabled == true)
			{
				targetHealthBarBg.hide(true);
			}
			
			if (txtArmor.isEnabled == true)
			{
				txtArmor.hide(true);
			}
		}
	}
}
