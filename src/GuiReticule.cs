/*
 * The crosshair in the middle of the screen: setTexture picks its graphic (TEX_NORMAL when nothing is looked
 * at), setRotate spins it while it rests on something the player can act on, and resets it when stopped.
 */
using UnityEngine;

public class GuiReticule : MonoBehaviour
{
	public static GuiReticule instance;
	public static int TEX_NORMAL = 0;

	public Texture[] textures = new Texture[0];
	public float rotateSpeed = 90f;
	protected bool rotate = false;

	void Awake()
	{
		instance = this;
	}

	public void setTexture(int texId)
	{
		if (texId < textures.Length)
		{
			GetComponent<Renderer>().material.mainTexture = textures[texId];
		}
	}

	public void setRotate(bool rotate)
	{
		this.rotate = rotate;
		if (!rotate)
		{
			transform.localRotation = Quaternion.identity;
		}
	}

	void Update()
	{
		if (rotate)
		{
			transform.Rotate(0f, 0f, rotateSpeed * SimpleGUI.instance.timeDeltaReal);
		}
	}
}
