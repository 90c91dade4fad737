/*
 * Drives a character's visible model from the state of its GameActor. It picks an animation clip
 * each update from the actor's movement and combat state. It sets up attack chains and movement
 * groups from an ActorModelDef, and caches named bone transforms as mount points for weapons,
 * effects and customization parts. It also swaps head, hair, beard and face textures, and pushes
 * shader, colour and dissolve values to every collected renderer. initGameModel must run first,
 * because it fills the renderer list and loads modelDef, which the shader, chain and move-group
 * methods rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameModel : ActorModel
{
	// These constants must match the bone structure of the biped model
	//
	public static string RESOURCE_BASE = "characters/";
	/// <summary>
	/// Resource folders are joined with entry names from the arrays below, so beard index 3 loads
	/// "characters/customize/" + "beard3".
	/// </summary>
	public static string PLAYER_MODEL_BASE = "characters/player/";
	public static string CUSTOMIZE_MODEL_BASE = "characters/customize/";

	public static string MODEL_FIRST_PERSON_MALE = "mainDudeFirst";
	public static string MODEL_FIRST_PERSON_FEMALE = "mainDudeFirstFemale";

	public static Vector3 ROT_FORWARD = new Vector3(-90,0,0);
	public static Vector3 ROT_BACK = new Vector3(90,0,0);

	/// <summary>
	/// Animation layer numbers passed to the clip setup calls; hits and attacks share layer 5, so a
	/// hit reaction plays on the same layer as an attack.
	/// </summary>
	public static int DEFAULT_SPECIAL_LAYER = 6; // flinch, knockdown, oneshot
	public static int DEFAULT_ATTACK_LAYER = 5; // attack, shoot
	public static int DEFAULT_HIT_LAYER = 5;

	public static string TAG_MELEE_WEAPON = "MeleeWeapon";
	public static string TAG_RANGE_WEAPON = "RangeWeapon";
	public static string TAG_MAGIC_SPELL = "MagicSpell";
	public static string TAG_PARTICLE_EFFECT = "ParticleEffect";
	public static string TAG_HEAD = "Head";
	public static string TAG_BEARD = "Beard";

	// First style
	//
	public static string ANIM_GROUP_MOVE_DEFAULT = "MoveDefault";
	public static string ANIM_GROUP_MOVE_SWORD = "MoveSword";
	public static string ANIM_GROUP_MOVE_BOW = "MoveBow";
	public static string ANIM_GROUP_MOVE_CROSSBOW = "MoveCrossbow";
	public static string ANIM_GROUP_MOVE_GUN = "MoveGun";
	public static string ANIM_GROUP_MOVE_PISTOL = "MovePistol";
	public static string ANIM_GROUP_MOVE_MAGIC = "MoveMagic";
	public static string ANIM_GROUP_MOVE_SHIELD = "MoveShield";
	public static string ANIM_GROUP_MOVE_SWORD_AND_SHIELD = "MoveSwordAndShield";
	public static string ANIM_GROUP_MOVE_WORK = "MoveWork";

	// Second style
	//
	public static string ANIM_GROUP_EMOTE_DEFAULT = "EmoteDefault";
	public static string ANIM_GROUP_RIDE_ATTACK = "RideAttack";
	public static string ANIM_GROUP_TAUNT = "Taunt";

	public static string ANIM_READY_GUN = "readyGun";

	public static string PROP_DISSOLVE_POWER = "_DissolvePower";
	public static string PROP_DISSOLVE_COLOR = "_DissolveEmission";

	public static string ANIM_IDLE = "idle";
	public static string ANIM_IDLE_TURN = "idleTurn";
	public static string ANIM_WALK = "walk";
	public static string ANIM_WALK_BACK = "walkBack";
	public static string ANIM_RUN = "run";
	public static string ANIM_FLY = "fly";
	public static string ANIM_RUN_TO_IDLE = "runToIdle";
	
	public static string ANIM_WALK_LEFT = "walkLeft";
	public static string ANIM_WALK_RIGHT = "walkRight";

	public static string ANIM_HIT_RIGHT = "hitRight";
	public static string ANIM_HIT_LEFT = "hitLeft";
	public static string ANIM_HIT_UP = "hitUp";
	public static string ANIM_HIT_DOWN = "hitDown";

	public static string ANIM_AIM = "aim";
	public static string ANIM_SHOOT = "shoot";

	public static string ANIM_SHEATHE = "sheathe";
	public static string ANIM_UNSHEATHE = "unsheathe";
	
	public static string ANIM_SHEATHE_LEFT = "sheatheLeft";
	public static string ANIM_UNSHEATHE_LEFT = "unsheatheLeft";

	public static string ANIM_IDLE_MELEE = "idleMelee";
	public static string ANIM_IDLE_BOW = "idleBow";
	public static string ANIM_IDLE_GUN = "idleGun";
	public static string ANIM_IDLE_MAGIC = "idleMagic";
	public static string ANIM_CLIMB_IDLE = "climbIdle";

	public static string ANIM_IDLE_RIDE = "rideidle";
	public static string ANIM_RIDE_LEFT = "rideleft";
	public static string ANIM_RIDE_RIGHT = "rideright";
	public static string ANIM_RIDE_FORWARD = "rideforward";
	public static string ANIM_RIDE = "riding";

	public static string ANIM_SNEAK = "sneak";
	public static string ANIM_SNEAK_IDLE = "sneakIdle";

	public static string ANIM_SWIM = "swim";
	public static string ANIM_SWIM_IDLE = "swimIdle";
	public static string ANIM_EMERGE_IDLE = "emergeIdle";
	public static string ANIM_EMERGE = "emerge";

	public static string ANIM_BLOCK_HIT = "blockHit";
	public static string ANIM_BLOCK_READY = "blockReady";

	/// <summary>
	/// ANIM_PARRY_HIT and ANIM_POWERATTACK hold the same string, and so do ANIM_SHOOT and
	/// ANIM_SHOOT_GUN, so each pair names the same clip in any lookup by name.
	/// </summary>
	public static string ANIM_PARRY_HIT = "powerAttack";
	public static string ANIM_PARRY_READY = "parry";

	public static string ANIM_RUN_MELEE = "runMelee";
	public static string ANIM_RUN_BOW = "runBow";
	public static string ANIM_RUN_CROSSBOW = "runCrossbow";
	public static string ANIM_RUN_MAGIC = "runMagic";
	public static string ANIM_CLIMB = "climb";
	public static string ANIM_JUMP = "jump";
	public static string ANIM_FALL = "fall";
	public static string ANIM_LAND = "land";

	public static string ANIM_ROLL_LEFT = "rollLeft";
	public static string ANIM_ROLL_RIGHT = "rollRight";

	public static string ANIM_ATTACK = "attack";
	public static string ANIM_ATTACK2 = "attack2";
	public static string ANIM_ATTACK3 = "attack3";
	public static string ANIM_SWING = "swing";
	public static string ANIM_READY_STRIKE = "readystrike";
	public static string ANIM_BACKSWING = "backswing";
	public static string ANIM_POWERATTACK = "powerAttack";

	public static string ANIM_RIDE_ATTACK = "rideAttack";
	public static string ANIM_RIDE_ATTACK1 = "rideAttack1";

	public static string ANIM_KNOCKDOWN = "knockdown";

	public static string ANIM_BOW_AIM = "bowAim";
	public static string ANIM_BOW_AIM_HOLD = "bowAimHold";
	public static string ANIM_SHOOT_BOW = "shootBow";
	public static string ANIM_BOW_AIM_RIDE = "bowAimRide";
	public static string ANIM_BOW_AIM_HOLD_RIDE = "bowAimHoldRide";
	public static string ANIM_SHOOT_BOW_RIDE = "shootBowRide";

	public static string ANIM_CROSSBOW_AIM = "crossbowAim";
	public static string ANIM_CROSSBOW_AIM_HOLD = "crossbowAimHold";
	public static string ANIM_SHOOT_CROSSBOW = "shootCrossbow";
	public static string ANIM_READY_CROSSBOW = "readyCrossbow";

	public static string ANIM_SHOOT_GUN = "shoot";
	public static string ANIM_SHOOT_GUN2 = "shootGun2";
	public static string ANIM_RELOAD = "reload";

	public static string ANIM_SHOOT_MAGIC = "cast1";
	public static string ANIM_HAND_MAGIC = "handmagic";
	public static string ANIM_MAGIC_HOLD = "magicHold";

	public static string ANIM_DEATH = "die";

	public static string MOUNT_RIGHT_WEAPON = "mountRight";
	public static string MOUNT_LEFT_WEAPON = "mountLeft";
	public static string MOUNT_RIGHT_SPELL = "mountRightSpell";
	public static string MOUNT_LEFT_SPELL = "mountLeftSpell";

	public static string MOUNT_HEAD = "Head";
	public static string MOUNT_SHIELD = "shield mount";
	public static string MOUNT_RCLAVICLE = "Bip001 R Clavicle";
	public static string MOUNT_LCLAVICLE = "Bip001 L Clavicle";
	public static string MOUNT_JAW = "Bip001 Jaw";
	public static string MOUNT_SPINE = "Spine";
	public static string MOUNT_UPPER_SPINE = "Bip001 Spine1";
	public static string MOUNT_NECK = "Bip001 Neck";
	public static string MOUNT_RIGHT_THIGH = "Bip001R Thigh";
	public static string MOUNT_LEFT_THIGH = "Bip001L Thigh";
	public static string MOUNT_PROJECTILE_HIT = "ProjectileHit";
	public static string MOUNT_ITEM = "mountItem";

	public static string[] CUSTOM_HEADS = { "headMale0", "headFemale0" };

	/// <summary>
	/// Valid indices for setCustomBeard are 0 to 12, because the array holds 13 entries.
	/// </summary>
	public static string[] CUSTOM_BEARDS= { "beard0",
	 "beard1", "beard2", "beard3", "beard4",
	 "beard5", "beard6", "beard7", "beard8",
	 "beard9", "beard10", "beard11", "beard12" };

	/// <summary>
	/// Valid indices for setCustomHair are 0 to 14, because the array holds 15 entries.
	/// </summary>
	public static string[] CUSTOM_HAIR = { "hair0",
	 "hair1", "hair2", "hair3", "hair4",
	 "hair5", "hair6", "hair7", "hair8",
	 "hair9", "hair10", "hair11", "hair12",
	 "hair13", "hair14" };

	/// <summary>
	/// setFace takes indices 0 to 18 into these 19 names, and setFaceByName searches them by exact
	/// string match.
	/// </summary>
	public static string[] FACE_TEXTURES = { "face01", "face02", "face03", "face04", "face05",
	 "face06", "face07", "face08", "face09", "face10",
		"face11", "face12", "face13", "face14", "face15", 
		"face16", "face17", "face18", 
		"femaleFace01"};

	/// <summary>
	/// setFaceDetail takes indices 0 to 33 into these 34 names; the chosen texture goes into the
	/// head material's _DecalTex slot.
	/// </summary>
	public static string[] FACE_DETAIL_TEXTURES = { 
		"Tattoo_00", "Tattoo_01", 
		"Tattoo_02", "Tattoo_03", "Tattoo_04", "Tattoo_05", 
		"Tattoo_06", "Tattoo_07", "Tattoo_08", "Tattoo_09", 
		"Tattoo_10", "Tattoo_11", "Tattoo_12", "Tattoo_13", 
		"Tattoo_14", "Tattoo_15", "Tattoo_16", "Tattoo_17",
		"Tattoo_18", "Tattoo_19", "Tattoo_20", "Tattoo_21",
		"Tattoo_22", "Tattoo_23", "Tattoo_24", "Tattoo_25",
		"Tattoo_26", "Tattoo_27", "Tattoo_28", "Tattoo_29",
		"Tattoo_30", "Tattoo_31", "Tattoo_32", "Tattoo_33"};

	public string currentBaseGroup = "Default";
	/// <summary>
	/// The chain name that the reset, stop and queueChain calls look up in modelDef;
	/// setCurrentAnimChainGroup replaces it.
	/// </summary>
	public string currentChainGroup = "MeleeDefault";


	// Move state animation thresholds
	//
	public float moveFallThreshold = -0.01f;

	// Move state animation blend times
	//
	public float fallAnimBlendTime = 0.4f;
	/// <summary>
	/// fallAnimBlendTime is the crossfade used when updateModelAnimation switches to the fall clip.
	/// </summary>
	public float landAnimBlendTime = 0.3f;

	public float ragdollBlendTime = 1f;
	public bool ragdollBlendKnockdown = true;

	// All models have a list of named transforms for attaching weapons, hats, etc.
	//
	protected Dictionary<string,Transform> dictMount = new Dictionary<string,Transform>();

	// If defined, the model will rotate to display it's slope
	//
	public string modelId;	
	public bool followTerrainSlope;
	public BoneBlender boneBlender;
	public BoneController spineControl;
	public Renderer[] modelRenderers;
	/// <summary>
	/// Filled once by initGameModel, from the skinned mesh plus modelRenderers with duplicates
	/// skipped; the shader helpers loop over this list, so they change nothing before
	/// initialization.
	/// </summary>
	protected List<Renderer> listRenderers = new List<Renderer>();

	// Nead one check for manual animator
	protected bool hasManualAnimator;
	/// <summary>
	/// Read by updateModelAnimation, which returns at once while this is null.
	/// </summary>
	protected GameActor actor;

	/// <summary>
	/// Current customization instances, replaced by the setters below and cleared by
	/// removeModelCustomizations; a null reference means no part is attached.
	/// </summary>
	protected GameObject objCustomHead = null;
	protected GameObject objCustomBeard = null;
	protected GameObject objCustomHair = null;

	protected SkinnedMeshRenderer skinnedMeshRenderer;

	protected Rigidbody rootRigidBody;

	protected Shader defaultShader;
	protected Shader deathShader;

	protected Color deathColor;

	/// <summary>
	/// Lazy cache for getDefaultColliderTransform, filled on first call and never refreshed.
	/// </summary>
	protected Collider[] cols;

	protected float targetSpineAngle;

	/// <summary>
	/// Reused as the output of the slope raycast in updateModelAnimation.
	/// </summary>
	private RaycastHit hitInfo;
	private float lastAngle;

	/// <summary>
	/// Maps a hit direction to its hit clip name; any direction other than the four checked falls
	/// back to the right-side hit.
	/// </summary>
	public static string hitAnimTagFromDir(AnimConfig.Direction hitDir) {
		if (hitDir == AnimConfig.Direction.RIGHT) {
			return ANIM_HIT_RIGHT;
		}
		if (hitDir == AnimConfig.Direction.LEFT) {
			return ANIM_HIT_LEFT;
		}
		if (hitDir == AnimConfig.Direction.UP) {
			return ANIM_HIT_UP;
		}
		if (hitDir == AnimConfig.Direction.DOWN) {
			return ANIM_HIT_DOWN;
		}
		return ANIM_HIT_RIGHT;
	}

	public virtual void onLanded() {
	}

	/// <summary>
	/// Replaces the shader on every material of every collected renderer. Reading
	/// renderer.materials gives this renderer its own material instances, so the change does not
	/// reach other objects that share the asset.
	/// </summary>
	public void setModelShader(Shader shader)
	{
		foreach(Renderer renderer in listRenderers)
		{
			foreach(Material mat in renderer.materials)
			{
				mat.shader = shader;
			}
		}
	}

	public void setModelShaderFloat(string prop, float f)
	{
		foreach(Renderer renderer in listRenderers)
		{
			foreach(Material mat in renderer.materials)
			{
				mat.SetFloat(prop, f);
			}
		}
	}


	public void setModelShaderColor(string prop, Color c)
	{
		foreach(Renderer renderer in listRenderers)
		{
			foreach(Material mat in renderer.materials)
			{
				mat.SetColor(prop, c);
			}
		}
	}

	/// <summary>
	/// Caps shader detail per material, using the low LOD on device generations below DEVICE_GEN3
	/// and the high LOD otherwise.
	/// </summary>
	public void configureShaderLOD () {
		foreach(Renderer renderer in listRenderers)
		{
			foreach(Material mat in renderer.materials)
			{
				if (GameMgr.DEVICE_GEN < GameMgr.DEVICE_GEN3) {
					mat.shader.maximumLOD = MyGameMgr.SHADER_LOD_LOW;
				} else {
					mat.shader.maximumLOD = MyGameMgr.SHADER_LOD_HIGH;
				}
			}
		}
	}

	/// <summary>
	/// Prepares the dissolve effect by setting dissolve power to 0 on every material. When a
	/// material has a dissolve colour, that colour is kept as deathColor, so with several such
	/// materials the last one visited wins. The colour is then set to white, and the dissolve
	/// shader is looked up by name for later use through getDeathShader.
	/// </summary>
	public void configureDissolve () {
		foreach(Renderer renderer in listRenderers)
		{
			foreach(Material mat in renderer.materials)
			{
				mat.SetFloat(PROP_DISSOLVE_POWER, 0);
				if (mat.HasProperty (PROP_DISSOLVE_COLOR)) {
					deathColor = mat.GetColor (PROP_DISSOLVE_COLOR);
				}
				mat.SetColor(PROP_DISSOLVE_COLOR, Color.white);
			}
		}
		deathShader = Shader.Find("Mobile/MobileDissolveNormalDiffuseOptimized");
	}

	public Shader getDefaultShader() {
		return defaultShader;
	}

	public Shader getDeathShader() {
		return deathShader;
	}

	public Color getDeathColor() {
		return deathColor;
	}

	/// <summary>
	/// Blends between the new target and the controller's current angle with t = deltaTime * 5; at
	/// 60 fps t is about 0.083, so the offset sits about 8% of the way from the target toward the
	/// current angle. Without a spine controller the target is not stored either.
	/// </summary>
	public void setTargetSpineAngle(float f) {
		if (spineControl != null) {
			targetSpineAngle = f;
			spineControl.setAngleOffset(Mathf.Lerp(targetSpineAngle, spineControl.angle, Time.deltaTime * 5));
		}
	}

	/// <summary>
	/// A sneaking actor's newly attached materials are switched to transparent shader mode, so new
	/// equipment matches the rest of the body.
	/// </summary>
	public virtual void onNewMaterialsAttached() {
		if (actor.isSneaking) {
			ShaderConfig.configureShaders (gameObject, ShaderConfig.ShaderMode.TRANSPARENT);
		}
	}

	public void setHairVisible(bool b) {
		if (objCustomHair != null && objCustomHair.GetComponent<Renderer>() != null) {
			objCustomHair.GetComponent<Renderer>().enabled = b;
		}
	}

	/// <summary>
	/// Must run before the shader, chain and move-group methods. The order matters: renderers are
	/// collected first, then the default shader and modelDef are loaded from modelId.
	/// modelRenderers must not be null, because its Length is read.
	/// </summary>
	public virtual void initGameModel(GameActor actor) {
		if (getSkinnedMeshRenderer() != null) {
			listRenderers.Add(getSkinnedMeshRenderer());
		}
		for (int i = 0; i < modelRenderers.Length; i++) {
			if (!listRenderers.Contains(modelRenderers[i])) {
				listRenderers.Add(modelRenderers[i]);
			}
		}
		defaultShader = Shader.Find("Mobile/MobileNormalDiffuseOptimized");

		modelDef = ActorModelDefMgr.getActorModelDef (modelId);

		// Ensures a 3D sound source with linear falloff that stays silent until something plays
		// it.
		if (GetComponent<AudioSource>() == null) {
			gameObject.AddComponent(typeof(AudioSource));
		}
		GetComponent<AudioSource>().playOnAwake = false;
		GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
		GetComponent<AudioSource>().spatialBlend = 1;

		// Sound will be retrieved and destroyed in doRetrieve and doReturnToPool
		SoundPoolCombatSource combatSrcSndPool = SoundPoolMgr.instance.getSoundPoolCombatSource (combatSourcePoolId);
		SoundPoolCombatTarget combatTargetSndPool = SoundPoolMgr.instance.getSoundPoolCombatTarget (combatTargetPoolId);

		// In simple shadow mode a blob sprite is added, sized to the character controller's
		// diameter, so a radius of 0.5 gives a sprite of size 1.
		if (MyGameMgr.shadowMode == MyGameMgr.ShadowMode.SIMPLE) {
			// Simple blob shadow for mobile
			SpriteShadow spriteShadow = gameObject.AddComponent<SpriteShadow>();
			spriteShadow.shadowMaterial = MyGameMgr.getInstance().shadowBlobMaterial;
			spriteShadow.spriteSize = actor.getCharacterController().radius * 2;
		}
		setAnimationMoveHandler (actor.handleAnimationMove);
		hasManualAnimator = false;

		// Checked once here; when set, updateModelAnimation leaves clip selection to the
		// ManualAnimator.
		if (GetComponent<ManualAnimator>() != null) {
			hasManualAnimator = true;
		}

		// For non-player actors, an empty kinematic body is created under the actor at zero
		// offset. The first Rigidbody found in the model's children is joined to it with a
		// CharacterJoint, and the BoneBlender is given the mesh and that body.
		if (!actor.isPlayer()) {
			// Attach our helper body for joint target
			//
			GameObject objBody = new GameObject("MyBody");
			objBody.transform.parent = actor.transform;
			objBody.transform.localPosition = Vector3.zero;
			objBody.transform.localRotation = Quaternion.identity;

			// Kinematic body for other humanoids
			//
			Rigidbody myBody = objBody.AddComponent<Rigidbody>();
			myBody.isKinematic = true;

			// Connect our new body to the ragdoll
			//
			Rigidbody ragdollChestBody = GetComponentInChildren<Rigidbody>();
			CharacterJoint joint = null;
			if (ragdollChestBody != null) {
				joint = ragdollChestBody.GetComponent<CharacterJoint>();
				if (joint == null) {
					joint = ragdollChestBody.gameObject.AddComponent<CharacterJoint>();
				}
				joint.connectedBody = myBody;
				joint.axis = Vector3.up;
			}

			boneBlender = gameObject.GetComponent<BoneBlender>();
			if (boneBlender == null) {
				boneBlender = gameObject.AddComponent<BoneBlender>();
			}

			if (getSkinnedMeshRenderer() != null) {
				boneBlender.setMesh(getSkinnedMeshRenderer(), ragdollChestBody);
			}
		}
	}

	// Quaternion interpolation.
	public void animateToOrientation(Quaternion q)
	{
		StartCoroutine(doAnimateToOrientation(q));
	}

	// Quaternion interpolation.
	protected IEnumerator doAnimateToOrientation(Quaternion q)
	{
		bool done = false;
		float timeElapsed = 0;
		float duration = 1;
		while (!done) {
			timeElapsed += Time.deltaTime;
			float lerpAmount = timeElapsed / duration;
			if( lerpAmount >= 1.0f)
			{
				lerpAmount = 1.0f;
				done = true;
				print("Animate to rotation done");
			}
			myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, q, lerpAmount);
			yield return null;
		}
	}
		
	public GameActor getActor() {
		return actor;
	}

	public ActorModelDef getModelDef() {
		return modelDef;
	}

	/// <summary>
	/// Resets the current chain so its next animation starts again from the beginning; does nothing
	/// without a model definition or chain name.
	/// </summary>
	public void resetAnimChainGroup() {
		if (modelDef == null) {
			return;
		}
		if (currentChainGroup == null) {
			return;
		}
		modelDef.getGroupChain(currentChainGroup).reset ();
	}

	// Immediately stop animation chain.
	// Used when we abruptly need to end our current chain, like when switching weapons.
	//
	public void stopAnimChainGroup() {
		if (modelDef == null) {
			return;
		}
		if (currentChainGroup == null) {
			return;
		}
		modelDef.getGroupChain(currentChainGroup).stopChain(modelAnimation);
	}

	/// <summary>
	/// The shorter overloads fill in no fallback name and the attack layer (5).
	/// </summary>
	public void setCurrentAnimChainGroup(string chainName) {
		setCurrentAnimChainGroup(chainName, null);				
	}
	
	public void setCurrentAnimChainGroup(string chainName, int animLayer) {
		setCurrentAnimChainGroup(chainName, null, animLayer);				
	}
	
	public void setCurrentAnimChainGroup(string chainName, string fallbackName) {
		setCurrentAnimChainGroup(chainName, fallbackName, DEFAULT_ATTACK_LAYER);				
	}
	
	/// <summary>
	/// The chain is chosen in order: the requested name, then the fallback, then
	/// ItemDefWeapon.ANIM_CHAIN_DEFAULT. Every clip in every group of the chosen chain is then set
	/// up on the Animation component with the given layer, playing once.
	/// </summary>
	public void setCurrentAnimChainGroup(string chainName, string fallbackName, int animLayer) {
		if (modelDef == null) {
			print("No model def found for: " + gameObject.name);
			return;
		}
		if (modelDef.getGroupChain(chainName) != null) {
			currentChainGroup = chainName;
		} else if (modelDef.getGroupChain(fallbackName) != null) {
			currentChainGroup = fallbackName;
		} else {
			currentChainGroup = ItemDefWeapon.ANIM_CHAIN_DEFAULT;
		}
		AnimGroupChain group = modelDef.getGroupChain(currentChainGroup);

		foreach (AnimGroup anims in group.groups) {
			foreach (AnimConfig config in anims.listAnimConfig) {
				config.configure(GetComponent<Animation>(), animLayer, WrapMode.Once);
			}
		}
	}

	/// <summary>
	/// Sets up the movement clips of the named group once its tag index is built. Locomotion loops
	/// on layer 0, and run-to-idle plays once on layer 1. Hit clips go on the hit layer but are not
	/// enabled yet, and shoot goes on the attack layer. An unknown group name changes nothing.
	/// </summary>
	public void setCurrentAnimMoveGroup(string animGroupName) {

		if (modelDef == null) {
			print ("Error: " + gameObject.name + " has no modelId: " + modelId);
			return;
		}
		AnimGroup animGroup = modelDef.getGroup(animGroupName);

		if (animGroup != null) {

			configureTagIndex (animGroup);

			// Initial setup
			//
			configureAnimsByTag(ANIM_IDLE, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_WALK, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_WALK_BACK, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_RUN, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_RUN_TO_IDLE, 1, WrapMode.Once);
			configureAnimsByTag(ANIM_WALK_RIGHT, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_WALK_LEFT, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_AIM, 0, WrapMode.Loop);
			configureAnimsByTag(ANIM_WALK_LEFT, 0, WrapMode.Loop);

			bool enableNow = false;

			configureAnimsByTag(ANIM_HIT_RIGHT, DEFAULT_HIT_LAYER, WrapMode.Once, enableNow);
			configureAnimsByTag(ANIM_HIT_LEFT, DEFAULT_HIT_LAYER, WrapMode.Once, enableNow);
			configureAnimsByTag(ANIM_HIT_UP, DEFAULT_HIT_LAYER, WrapMode.Once, enableNow);
			configureAnimsByTag(ANIM_HIT_DOWN, DEFAULT_HIT_LAYER, WrapMode.Once, enableNow);
			configureAnimsByTag(ANIM_SHOOT, DEFAULT_ATTACK_LAYER, WrapMode.Once);

		}
	}

	// Return the base chain config for any additional configuration
	//
	public AnimationState queueChain(out AnimConfig animConfig) {
		animConfig = modelDef.getGroupChain (currentChainGroup).getNextAnim ();
		return queueAnimation (animConfig.name);
	}

	/// <summary>
	/// Cached lookup. The first direct child with a SkinnedMeshRenderer wins; if there is none, a
	/// search of the whole hierarchy is used. When nothing is found the cache stays null and the
	/// search repeats on every call.
	/// </summary>
	public SkinnedMeshRenderer getSkinnedMeshRenderer() {
		if (skinnedMeshRenderer == null) {
			// Model may be setup to use child skins
			for (int i = 0; i < transform.GetChildCount(); i++) {
				if (skinnedMeshRenderer == null) {
					skinnedMeshRenderer = transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
				}
			}

			if (skinnedMeshRenderer == null) {
				skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
			}
		}
		return skinnedMeshRenderer; 
	}

	/// <summary>
	/// Caches the first Rigidbody found in this object or its children, which is the same body
	/// initGameModel joins for non-players.
	/// </summary>
	public Rigidbody getRootRigidbody() {
		if (rootRigidBody == null) {
			rootRigidBody = GetComponentInChildren<Rigidbody>();
		}
		return rootRigidBody;
	}

	/// <summary>
	/// Applies the kinematic flag to every Rigidbody in the hierarchy, for example to switch
	/// ragdoll physics on or off.
	/// </summary>
	public void setKinematic(bool b) {
		Rigidbody[] bodies = gameObject.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < bodies.Length; i++) {
			bodies[i].isKinematic = b;
		}
	}

	// Model mounts are attached to the base game model for easy prefab configuration (i.e. mounting weapons, spell-fx, etc)
	// and are used for placing equipment and effects such as spells.
	public void mountObject(string mountPoint, GameObject obj, string tag) {
		if (obj == null) {
			print ("mount object is null");
			return;
		}

		if (!hasMountPoint (mountPoint)) {
			print ("mount point is null: " + mountPoint);
			return;
		}

		obj.transform.parent = dictMount[mountPoint];
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.tag = tag;

		// In case mount info is null, we don't have to worry about null checks in calling code
		MountInfo.configureIfExists(obj);
	}

	/// <summary>
	/// Checks the cache first, then searches the hierarchy by exact name and caches any hit, so a
	/// later getMountPointByName for that name succeeds.
	/// </summary>
	public bool hasMountPoint(string name) {
		if (dictMount.ContainsKey (name)) {
			return true;
		}
		if (addMountIfFound (name)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reads only the cache and does no search, so it returns null for a mount that
	/// findMountPoints, hasMountPoint or setMountPoint has not yet added.
	/// </summary>
	public Transform getMountPointByName (string name) {
		Transform mount;
		if (dictMount.TryGetValue (name, out mount)) {
			return mount;
		}
		return null;
	}

	// Manually set mount point to arbitrary transform for custom mounting
	public void setMountPoint (string name, Transform t) {
		// Overwrites any cached transform under this name, so later mounts by this name use t.
		dictMount[name] = t;
	}

	// Remove mount point from dictionary to allow item to be free of mount constraints
	public void removeMountPoint(string name) {
		// Removing a name that is not present does nothing.
		dictMount.Remove (name);
	}

	/// <summary>
	/// Pre-caches the standard mounts. Only the spine and projectile-hit mounts use wildcard
	/// matching; mountLeftSpell is not in this list and is found on first use.
	/// </summary>
	protected void findMountPoints() {
		addMountIfFound(MOUNT_RIGHT_WEAPON);
		addMountIfFound(MOUNT_LEFT_WEAPON);
		addMountIfFound(MOUNT_RIGHT_SPELL);
		addMountIfFound(MOUNT_HEAD);
		addMountIfFound(MOUNT_SHIELD);
		addMountIfFound(MOUNT_RCLAVICLE);
		addMountIfFound(MOUNT_LCLAVICLE);
		addMountIfFound(MOUNT_JAW);
		addMountIfFound(MOUNT_NECK);
		addMountIfFound(MOUNT_SPINE, true);
		addMountIfFound(MOUNT_UPPER_SPINE);
		addMountIfFound(MOUNT_RIGHT_THIGH);
		addMountIfFound(MOUNT_LEFT_THIGH);
		addMountIfFound(MOUNT_PROJECTILE_HIT, true);
		addMountIfFound(MOUNT_ITEM);
	}
	
	protected bool addMountIfFound(string mountPointName) {
		return addMountIfFound(mountPointName, false);
	}
	
	// If mount point is not found with given name, do a partial match and return first partial found.
	// Wild card only implemented as non-case sensitive trailing wildcard () AKA "abc" == mount on "abc_xxx"	
	protected bool addMountIfFound(string mountPointName, bool wildcardMatch)
	{
		Transform foundTransform = findMountPoint(mountPointName, wildcardMatch);
		if (foundTransform != null) {
			// The transform is stored under the requested name even when a wildcard matched a
			// longer bone name, so later lookups use the short name.
			dictMount[mountPointName] = foundTransform;
			return true;
		}
		return false;
	}
	
	protected Transform findMountPoint(string name1, bool wildcardMatch) {
		Transform t = null; 
		if (wildcardMatch) {
			t = GameUtil.FindTFromBaseWildcard(gameObject, name1);
		} else {
			t = GameUtil.FindTFromBase(gameObject, name1);
		}
		if (t != null) {
			return t;
		}
		return null;
	}
	
	/// <summary>
	/// Exact-name search that tries name1 first and name2 only when name1 is not found.
	/// </summary>
	protected Transform findMountPoint(string name1, string name2) {
		Transform t = GameUtil.FindTFromBase(gameObject, name1); 
		if (t != null) {
			return t;
		}
		t = GameUtil.FindTFromBase(gameObject, name2); 
		if (t != null) {
			return t;
		}
		return null;
	}
	
	/// <summary>
	/// Tints the second material slot of the skinned mesh, and only when it has at least two slots.
	/// The array is written back because Renderer.materials returns a copy. A custom head, when
	/// present, must have a Renderer.
	/// </summary>
	public void setSkinColor(Color c) {
		if (getSkinnedMeshRenderer() != null) {
			Material[] mats = getSkinnedMeshRenderer().materials;
			if (mats.Length > 1) {
				mats[1].color = c;
				getSkinnedMeshRenderer().materials = mats;
			}
		}
		
		if (objCustomHead != null) {
			objCustomHead.GetComponent<Renderer>().material.color = c;
		}
	}
	
	/// <summary>
	/// Hair and beard share one colour; a part without a Renderer is skipped.
	/// </summary>
	public void setHairColor(Color c) {
		if (objCustomBeard != null && objCustomBeard.GetComponent<Renderer>() != null) {
			objCustomBeard.GetComponent<Renderer>().material.color = c;
		}
		
		if (objCustomHair != null && objCustomHair.GetComponent<Renderer>() != null) {
			objCustomHair.GetComponent<Renderer>().material.color = c;
		}
	}

	// The skin mods (clothes currently, can probably do full edit if specified) must match the model configuration in order to work.
	public MeshModMgr getCustomHeadMeshModMgr() {
		return objCustomHead.GetComponent<MeshModMgr>();
	}

	// models may not be setup with model eyes, in which case we'll ignore them.
	public ModelEyes getModelEyes() {
		return objCustomHead.GetComponent<ModelEyes>();
	}

	/// <summary>
	/// Returns the current beard to the pool before taking the new one from the pool. The new beard
	/// is mounted on the head bone and put on the model's layer, so it renders with the body. It is
	/// tagged as a beard, while hair is tagged as head.
	/// </summary>
	public void setCustomBeard(int index) {
		if (objCustomBeard != null) {
			ObjectPoolMgr.instance.returnObject(objCustomBeard);
		}
		objCustomBeard = (GameObject) ObjectPoolMgr.instance.retrieveAutoObject(CUSTOMIZE_MODEL_BASE + CUSTOM_BEARDS[index]);
		mountObject(MOUNT_HEAD, objCustomBeard, TAG_BEARD);
		GameUtil.setLayerRecursively (objCustomBeard, gameObject.layer);
	}

	public void setCustomHair(int index) {
		if (objCustomHair != null) {
			ObjectPoolMgr.instance.returnObject(objCustomHair);
		}
		objCustomHair = (GameObject) ObjectPoolMgr.instance.retrieveAutoObject(CUSTOMIZE_MODEL_BASE + CUSTOM_HAIR[index]);
		mountObject(MOUNT_HEAD, objCustomHair, TAG_HEAD);
		GameUtil.setLayerRecursively (objCustomHair, gameObject.layer);
	}
	
	/// <summary>
	/// Destroys any current head rather than pooling it. It loads and instantiates the new one only
	/// when a head mount exists; otherwise objCustomHead stays null. DontDestroyOnLoad keeps the
	/// head alive across scene loads.
	/// </summary>
	public void setHeadModel(string headModelName) {
		Debug.Log ("SetHeadModel: " + headModelName);
		if (objCustomHead != null) {
			Destroy(objCustomHead);
			objCustomHead = null;
		}
		if (hasMountPoint(MOUNT_HEAD)) {
			objCustomHead = Instantiate(Resources.Load(CUSTOMIZE_MODEL_BASE + headModelName)) as GameObject;
			DontDestroyOnLoad(objCustomHead);
			mountObject(MOUNT_HEAD, objCustomHead, TAG_HEAD);
			GameUtil.setLayerRecursively (objCustomHead, gameObject.layer);
		}
	}

	/// <summary>
	/// Loads the face texture by index into the head's _MainTex; without a custom head nothing
	/// happens.
	/// </summary>
	public void setFace(int index) {
		if (objCustomHead == null) {
			return;
		}
		print ("GameModel setFace: " + index);
		Texture tex = Resources.Load(CUSTOMIZE_MODEL_BASE + FACE_TEXTURES[index]) as Texture;
		
		objCustomHead.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
	}

	/// <summary>
	/// A name that is not found leaves the face unchanged.
	/// </summary>
	public void setFaceByName(string texName) {
		for (int i = 0; i < FACE_TEXTURES.Length; i++) {
			if (FACE_TEXTURES[i] == texName) {
				setFace(i);
				return;
			}
		}
	}

	public void setFaceDetail(int index) {
		if (objCustomHead == null) {
			return;
		}
		print ("GameModel setFaceDetailIndex: " + index);
		Texture tex = Resources.Load(CUSTOMIZE_MODEL_BASE + FACE_DETAIL_TEXTURES[index]) as Texture;
		objCustomHead.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex);
	}


	/// <summary>
	/// Returns all three parts to the pool and clears the references, so later setters do not
	/// return the same object again.
	/// </summary>
	public virtual void removeModelCustomizations() {
		if (objCustomHead != null) {
			ObjectPoolMgr.instance.returnObject(objCustomHead);
			objCustomHead = null;
		}

		if (objCustomHair != null) {
			ObjectPoolMgr.instance.returnObject(objCustomHair);
			objCustomHair = null;
		}

		if (objCustomBeard != null) {
			ObjectPoolMgr.instance.returnObject(objCustomBeard);
			objCustomBeard = null;
		}
	}

	// Return default collider transform for now, we should probably assume
	// that a player isnt going to shoot their hand off or something
	public Transform getDefaultColliderTransform () {
		if (cols == null) {
			cols = GetComponentsInChildren<Collider>();
		}
		if (cols.Length < 1) {
			return myTransform;
		}
		return cols[0].transform;
	}


	/// <summary>
	/// Picks one clip per call by priority: climbing, riding, hibernating, swimming, falling,
	/// jetpack rising, slope sliding, strafing or backing with nonzero target speed, moving
	/// forward, then standing still. It then tilts the model for terrain slope and flight. Some
	/// branches queue clips by tag rather than by clip name.
	/// </summary>
	public void updateModelAnimation() {
		if (actor == null) {
			return;
		}
		if (hasManualAnimator) {
			return;
		}

		if (actor.isClimbing) {

			if (actor.moveStateBase == Actor.MoveState.MOVE_IDLE) {
				queueAnimation(ANIM_CLIMB_IDLE);
			} else {
				queueAnimation(ANIM_CLIMB);
			}
		} else if (actor.isRiding) {
			if (actor.isFlying) {
				queueAnimation(ANIM_IDLE_RIDE);
			} else if (actor.moveStateBase == Actor.MoveState.MOVE_FORWARD) {
				queueAnimation(ANIM_RIDE_FORWARD);
			} else if (actor.moveStateBase == Actor.MoveState.MOVE_BACK) {
				queueAnimation(ANIM_IDLE_RIDE);
			} else if (actor.moveStateBase == Actor.MoveState.STRAFE_LEFT) {
				queueAnimation(ANIM_RIDE_LEFT);
			} else if (actor.moveStateBase == Actor.MoveState.STRAFE_RIGHT) {
				queueAnimation(ANIM_RIDE_RIGHT);
			} else {
				queueAnimation(ANIM_IDLE_RIDE);
			}
		} else if (actor.moveStateBase == Actor.MoveState.HIBERNATE) {
			queueAnimation(ANIM_EMERGE_IDLE);
		} else if (actor.isSwimming) {

			if (actor.moveStateBase == Actor.MoveState.MOVE_IDLE) {
				queueAnimation(ANIM_SWIM_IDLE);
			} else {
				queueAnimation(ANIM_SWIM);
			}

		} else if (actor.moveY < 0 && Time.time - actor.timeLastGrounded > 0.3f) {

			queueAnimation(ANIM_FALL, fallAnimBlendTime);

		} else if (actor.moveY > 0 && actor.hasJetpackdEquipped()) {

			queueAnimation(ANIM_IDLE);

		} else if (actor.isSlidingSlope) {

			queueAnimation(ANIM_FALL, 0.1f);

		} else if (actor.moveStateBase == Actor.MoveState.STRAFE_LEFT && actor.targetMoveSpeedScale != 0) {

			queueAnimationByTag(ANIM_WALK_LEFT);

		} else if (actor.moveStateBase == Actor.MoveState.STRAFE_RIGHT && actor.targetMoveSpeedScale != 0) {

			queueAnimationByTag(ANIM_WALK_RIGHT);

		} else if (actor.moveStateBase == Actor.MoveState.MOVE_BACK && actor.targetMoveSpeedScale != 0) {

			queueAnimationByTag(ANIM_WALK_BACK);

		} else if (actor.moveStateBase == Actor.MoveState.MOVE_FORWARD) {

			// have to listen to speed scale for player rather than rely entirely on state
			// as player has additional reverse speeds
			if (actor.moveSpeedScale < 0.05f) {
				queueAnimationByTag(ANIM_IDLE);

			} else if (!actor.isPlayer() && actor.isTurning) {
				queueAnimationByTag(ANIM_WALK);

			} else if (actor.moveSpeedScale < 0.5f) {
				if (actor.isPlayer()) {
					queueAnimationByTag(ANIM_WALK);
				} else {
					queueAnimationByTag(ANIM_WALK);
				}
			} else {
				if (actor.isPlayer()) {
					if (GameActorPlayer.instance.speed < 3.0f) {
						queueAnimationByTag(ANIM_WALK);
					} else {
						queueAnimationByTag(ANIM_RUN);
					}
				} else {
					queueAnimationByTag(ANIM_RUN);
				}
			}

		} else {
			if (actor.isPlayer()) {
				if (actor.isTurning) {
					queueAnimationByTag(ANIM_WALK);
				} else if (GameActorPlayer.instance.sheathedWeapons) {
					queueAnimation(ANIM_IDLE);
				} else {
					queueAnimationByTag(ANIM_IDLE);
				}
			} else {
				// A non-player that is blocking uses the block-ready clip when the model has one,
				// and idle otherwise.
				if (actor.combatState == GameActor.CombatState.BLOCK) {

					// Not every model will have "ready block" animation, so use idle instead
					if (modelAnimation [GameModel.ANIM_BLOCK_READY] != null) {
						queueAnimation (GameModel.ANIM_BLOCK_READY);
					} else {
						queueAnimationByTag (ANIM_IDLE);
					}
				} else {
					queueAnimationByTag(ANIM_IDLE);
				}
			}
		}

		//
		// Manual foot placement
		//
		{
			if (followTerrainSlope) {
				// Casts 5 units down from 1 unit above the model on the world layers. The hit
				// normal is moved into local space and its x is zeroed, so the model tilts toward
				// the slope at a rate of 3 × deltaTime.
				if (Physics.Raycast(myTransform.position + Vector3.up, -Vector3.up, out hitInfo, 5.0f, MyGameMgr.layerMaskWorld)) {
					Vector3 dir = myTransform.InverseTransformDirection(hitInfo.normal);
					dir.x = 0;
					myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.FromToRotation(Vector3.up, dir.normalized), 3.0f * Time.deltaTime);
				}
				
			} 
		}	

		// Flying non-players pitch toward -20 degrees while rising and toward +20 degrees
		// otherwise.
		if (actor.isFlying) {
			if (!actor.isPlayer()) {
				if (actor.moveY > 0) {
					myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(-20, 0, 0), Time.deltaTime);				
				} else {
					myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(20, 0, 0), Time.deltaTime);
				}
			}
		}
	}
}
