/*
 * Applies a configurable set of changes to a GUI element in execute. It first stops any running
 * animation. For mesh elements it can then swap the UV set, set a color or start a color
 * animation. For any element it can set or animate the position, run local-position and scale
 * animations, and play a delayed sound. Each change has its own flag or op field, and all of them
 * run in a fixed order within one call.
 */
using UnityEngine;

//Triggers a GUI effect on mouse events
[AddComponentMenu("SimpleGUI/GUIEffectBasic")]
public class GUIEffectBasic : GUIEffect {
	public enum UvSet {
		UV_1,
		UV_2
	}
	
	public bool doUpdateUVs;
	public UvSet uvSet;
	
	public bool doSetMeshColor;
	public Color targetColor;
	
	public bool doAnimateColor;
	public float animColorDelayTime;
	public Color[] animColors;
	public float[] animColorTimes;
	
	public bool doSetPos;
	public Vector2 targetPos;
	
	//alternate animation - full animator implementation
	public bool doAnimateToPos;
	public float animDelayTime;
	public Vector2[] animPositions;
	public float[] animTimes;
	
	public TransformAnimator.TransformOp positionOp;
	public float posAnimTime = 0.3f;
	public Vector3 vPos1;
	public Vector3 vPos2;
	
	public TransformAnimator.TransformOp scaleOp;
	public float scaleAnimTime = 0.3f;
	public Vector3 vScale1 = new Vector3(1, 1, 1);
	public Vector3 vScale2 = new Vector3(1, 1, 1);
	
	public bool doRotate;
	public float rotSpeed;
	public Vector3 vRotateAxis;
	
	public bool doSound;
	public float soundDelayTime;
	public AudioClip soundClip;
	
	protected AudioSource audioSrc;

	/// <summary>
	/// An AudioSource is found or added only if both doSound and a clip are set at Start.
	/// </summary>
	void Start () {
		if (doSound && soundClip != null) {
			audioSrc = GetComponent<AudioSource>();
			if (audioSrc == null) {
				audioSrc = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			}
		}
	}
	
	public override void execute(SimpleGUIElement elem) {
		
		elem.stopAnimation();
		
		if (elem is SimpleGUIMesh) {
			var mesh = (SimpleGUIMesh) elem;
			if (doUpdateUVs) {
				if (uvSet == UvSet.UV_1) {
					// Both UV sets use the same uvSize, so they differ only in their lower-left
					// corner.
					mesh.updateUVs(mesh.uvLL, mesh.uvLL + mesh.uvSize);
				}
				else {
					mesh.updateUVs(mesh.uv2LL, mesh.uv2LL + mesh.uvSize);
				}
			}
			if (doSetMeshColor) {
				mesh.setColor(targetColor);
			}
			// One mesh rebuild covers both the UV change and the color change.
			if (doUpdateUVs || doSetMeshColor) {
				mesh.updateMesh();
			}
			
			if (doAnimateColor) {
				var animator = new SimpleGUIElementAnimator(animColorDelayTime, animColors, animColorTimes);
				mesh.animateColors(animator);
			}
		}
		
		if (doSetPos) {
			elem.setPositionGuiRelative(targetPos);
		}
		
		//replaces doSetPos - full animation
		if (doAnimateToPos) {
			var animator = new SimpleGUIElementAnimator(animDelayTime, animPositions, animTimes);
			elem.animateToPositionGuiRelative(animator);
		}
		
		if (positionOp != TransformAnimator.TransformOp.OP_NONE) {
			// Offsets are added to the local position at call time, so each execute starts from
			// wherever the element is then.
			elem.animateLocalPos(
				positionOp,
				elem.getTransform().localPosition + vPos1, elem.getTransform().localPosition + vPos2, 
				0, posAnimTime);
		}
		
		if (scaleOp != TransformAnimator.TransformOp.OP_NONE) {
			elem.animateScale(
				scaleOp,
				vScale1, vScale2, 
				0, scaleAnimTime);
		}
		
		if (doSound) {
			Invoke("playSound", soundDelayTime);
		}
	}
	
	public void playSound() {
		if (soundClip != null) {
			audioSrc.clip = soundClip;
			audioSrc.Play();
		}
	}
	
}
