/*
 * Sets up an NPC's model once an actor is attached and can, each frame after animation, pin the
 * model upside down to world geometry above it. initGameModel must run first, because it stores
 * the actor that LateUpdate reads. It then configures mounts, head and beard customization, the
 * NPC layer and a fixed set of animations and mixers.
 */
using UnityEngine;

public class GameModelNpc : GameModel
{
    /// <summary>
    /// When true, LateUpdate moves the model onto whatever world surface lies within 10 units
    /// straight above the actor, every frame, while the actor is alive.
    /// </summary>
    public bool wallCling = false;
    /// <summary>
    /// Distance kept from the hit surface along its normal; 0 places the model exactly on the
    /// surface.
    /// </summary>
    public float wallClingOffset = 0f;
    protected Vector3 clingDir = Vector3.up;
    /// <summary>
    /// Kept as a field so each frame's raycast writes into the same struct.
    /// </summary>
    private RaycastHit hitInfo;

    public GameModelNpc() { }

    public override void initGameModel(GameActor actor)
    {
        this.actor = actor;
        base.init();
        base.initGameModel(actor);
        MountInfo.configureIfExists(gameObject);

        // Mount points must be found before the mixers below, which look up MOUNT_UPPER_SPINE by
        // name.
        findMountPoints();

        CustomizeModel customize = GetComponent<CustomizeModel>();
        if (customize != null)
        {

            setHeadModel(customize.headModelName);
            setCustomBeard(customize.indexCustomBeard);
        }

        GameUtil.setLayerRecursively(gameObject, MyGameMgr.LAYER_NPC_MODEL);
        setKinematic(true);

        // With no actor the model keeps only its layer and kinematic setting; footsteps,
        // animations and mixers are skipped.
        if (actor == null)
        {
            return;
        }

        FootstepBig[] footSteps = gameObject.GetComponentsInChildren<FootstepBig>();
        for (int i = 0; i < footSteps.Length; i++)
        {
            footSteps[i].init(actor);
        }

        configureAnim(ANIM_CROSSBOW_AIM, 0, WrapMode.Loop);
        configureAnim(ANIM_MAGIC_HOLD, 0, WrapMode.Loop);
        configureAnim(ANIM_BLOCK_READY, 0, WrapMode.Loop);
        configureAnim(ANIM_BLOCK_HIT, 1, WrapMode.Once);

        configureAnim(ANIM_PARRY_READY, 0, WrapMode.Loop);
        configureAnim(ANIM_PARRY_HIT, 1, WrapMode.Once);

        configureAnim(ANIM_BOW_AIM, 5, WrapMode.Once);
        configureAnim(ANIM_FALL, 0, WrapMode.Loop);

        configureAnim(ANIM_JUMP, 0, WrapMode.ClampForever);
        configureAnim(ANIM_LAND, 2, WrapMode.Once);

        configureAnim(ANIM_EMERGE_IDLE, 0, WrapMode.Loop);
        configureAnim(ANIM_EMERGE, 8, WrapMode.Once);
        configureAnim(ANIM_KNOCKDOWN, 8, WrapMode.Once);

        configureAnim(ANIM_DEATH, 10, WrapMode.ClampForever);

        addAnimationMixer(ANIM_SHOOT_GUN, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_SHOOT_GUN2, getMountPointByName(MOUNT_UPPER_SPINE));

    }

    // put this in LateUpdate, in case animation affects position
    void LateUpdate()
    {
        if (wallCling)
        {
            if (!actor.isDead())
            {
                // The ray starts at the actor's position, not the model's, and tests world layers
                // only; with no hit, the model is left where it is for that frame.
                if (Physics.Raycast(actor.myTransform.position, Vector3.up, out hitInfo, 10f, MyGameMgr.layerMaskWorld))
                {
                    myTransform.position = hitInfo.point + hitInfo.normal * wallClingOffset;

                    Vector3 angs = myTransform.localRotation.eulerAngles;
                    // Keeps the current pitch and yaw but forces roll to 180 degrees, turning the
                    // model upside down against the surface.
                    myTransform.localRotation = Quaternion.Euler(angs.x, angs.y, 180f);
                }
            }
        }
    }

}
