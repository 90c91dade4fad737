/*
 * Prepares the player's model: it binds the actor, puts the model on the player model layer and,
 * when an actor exists, configures movement, swimming, riding, ranged, sheathing, blocking,
 * knockdown and death animations. Afterwards it finds mount points and attaches most upper-body
 * actions to mixers rooted at the upper spine, with block ready at the left clavicle. onLanded
 * queues the land animation and plays a landing sound when both a clip and an AudioSource exist.
 */
using UnityEngine;

public class GameModelPlayer : GameModel
{
    /// <summary>
    /// Played on landing through this object's own AudioSource; if it is null, landing stays
    /// silent.
    /// </summary>
    public AudioClip clipLand;

    public float blendTimeRunToIdle = 0.3f;

    public GameModelPlayer()
    {

    }

    public override void initGameModel(GameActor actor)
    {
        this.actor = actor;
        base.init();

        base.initGameModel(actor);
        getSkinnedMeshRenderer();

        GameUtil.setLayerRecursively(gameObject, MyGameMgr.LAYER_PLAYER_MODEL);

        // Without an actor the model keeps only its layer; no animations, mount points or mixers
        // are set up.
        if (actor == null) { return; }
        configureAnim(ANIM_SNEAK, 0, WrapMode.Loop);
        configureAnim(ANIM_SNEAK_IDLE, 0, WrapMode.Loop);

        configureAnim(ANIM_SWIM, 0, WrapMode.Loop);
        configureAnim(ANIM_SWIM_IDLE, 0, WrapMode.Loop);

        // Aiming is split into a one-shot aim followed by a looping hold, repeated for riding and
        // for the crossbow, so each pair must stay configured together.
        configureAnim(ANIM_BOW_AIM, 6, WrapMode.Once);
        configureAnim(ANIM_BOW_AIM_HOLD, 2, WrapMode.Loop);

        configureAnim(ANIM_BOW_AIM_RIDE, 6, WrapMode.Once);
        configureAnim(ANIM_BOW_AIM_HOLD_RIDE, 2, WrapMode.Loop);

        configureAnim(ANIM_CROSSBOW_AIM, 6, WrapMode.Once);
        configureAnim(ANIM_CROSSBOW_AIM_HOLD, 2, WrapMode.Loop);

        configureAnim(ANIM_READY_CROSSBOW, 4, WrapMode.Once);

        configureAnim(ANIM_MAGIC_HOLD, 0, WrapMode.Loop);

        configureAnim(ANIM_CLIMB_IDLE, 0, WrapMode.Loop);
        configureAnim(ANIM_CLIMB, 0, WrapMode.Loop);

        configureAnim(ANIM_IDLE_RIDE, 0, WrapMode.Loop);
        configureAnim(ANIM_RIDE, 0, WrapMode.Loop);
        configureAnim(ANIM_RIDE_FORWARD, 0, WrapMode.Loop);
        configureAnim(ANIM_RIDE_LEFT, 0, WrapMode.Loop);
        configureAnim(ANIM_RIDE_RIGHT, 0, WrapMode.Loop);

        configureAnim(ANIM_RELOAD, 6, WrapMode.Once);

        configureAnim(ANIM_JUMP, 1, WrapMode.Once);
        configureAnim(ANIM_FALL, 0, WrapMode.Loop);
        configureAnim(ANIM_LAND, 1, WrapMode.Once);

        configureAnim(ANIM_ROLL_LEFT, 4, WrapMode.Once);
        configureAnim(ANIM_ROLL_RIGHT, 4, WrapMode.Once);

        configureAnim(ANIM_READY_GUN, 2, WrapMode.Loop);

        configureAnim(ANIM_SHEATHE, 3, WrapMode.Once);
        configureAnim(ANIM_UNSHEATHE, 3, WrapMode.Once);
        configureAnim(ANIM_SHEATHE_LEFT, 3, WrapMode.Once);
        configureAnim(ANIM_UNSHEATHE_LEFT, 3, WrapMode.Once);

        configureAnim(ANIM_BLOCK_READY, 2, WrapMode.Loop);
        configureAnim(ANIM_BLOCK_HIT, 3, WrapMode.Once);

        configureAnim(ANIM_PARRY_READY, 2, WrapMode.Loop);
        configureAnim(ANIM_PARRY_HIT, 3, WrapMode.Once);


        configureAnim(ANIM_KNOCKDOWN, 8, WrapMode.Once);
        configureAnim(ANIM_DEATH, 10, WrapMode.ClampForever);

        // Runs after all animations are configured but before the mixers below, since every mixer
        // looks up a mount point by name.
        findMountPoints();

        // Block ready is the only mixer rooted at the left clavicle; every other mixer here uses
        // the upper spine.
        addAnimationMixer(ANIM_BLOCK_READY, getMountPointByName(MOUNT_LCLAVICLE));
        addAnimationMixer(ANIM_PARRY_READY, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_BOW_AIM, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_BOW_AIM_HOLD, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_SHOOT_BOW, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_BOW_AIM_RIDE, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_BOW_AIM_HOLD_RIDE, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_SHOOT_BOW_RIDE, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_CROSSBOW_AIM, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_CROSSBOW_AIM_HOLD, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_SHOOT_CROSSBOW, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_SHOOT_GUN2, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_RELOAD, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_SHOOT_MAGIC, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_MAGIC_HOLD, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_SHEATHE, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_UNSHEATHE, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_SHEATHE_LEFT, getMountPointByName(MOUNT_UPPER_SPINE));
        addAnimationMixer(ANIM_UNSHEATHE_LEFT, getMountPointByName(MOUNT_UPPER_SPINE));

        addAnimationMixer(ANIM_READY_GUN, getMountPointByName(MOUNT_UPPER_SPINE));
    }

    public override void onLanded()
    {

        // Queued before the sound check, so the land animation plays even with no clip or no
        // AudioSource.
        queueAnimation(ANIM_LAND);
        if (clipLand != null && GetComponent<AudioSource>() != null)
        {
            // The clip is swapped onto the shared AudioSource just before Play, replacing whatever
            // clip it held.
            GetComponent<AudioSource>().clip = clipLand;
            GetComponent<AudioSource>().Play();
        }
    }
}
