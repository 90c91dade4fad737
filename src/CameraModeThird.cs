/*
 * Third-person camera mode that keeps the camera parented to the camera control transform and each
 * frame eases it toward a point behind, beside and above the player. If world geometry lies in the
 * way, that point is pulled in. update gets the target from updateTargetCamPos, lerps toward it,
 * then bends the player model's spine by the swipe look angle. Subclasses share the targetCamPos
 * field and the slerp helpers, and override updateTargetCamPos or update to change where the
 * camera goes. onReset snaps straight to the target.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraModeThird : CameraMode
{
    protected Vector3 targetCamPos;
    protected Vector3 offset;
    protected float dCam;
    protected Vector3 vDiff;
    protected RaycastHit hit;

    ////////////////////////////////////////////////////////////////////////////
    public CameraModeThird(Camera cam, Transform tCamControl) : base(cam)
    {
        this.tCamControl = tCamControl;
    }

    ////////////////////////////////////////////////////////////////////////////
    public override void update(Quaternion qCameraTarget)
    {
        updateTargetCamPos();

        // the following line lerps (linear interpolation) each frame
        slerpToTargetCamPos();

        // The spine offset is the negated vertical look angle times 0.75, so an angleUp of 20
        // tilts the spine by -15 and the body follows the look only partly.
        GameActorPlayer.instance.getModel().spineControl.setAngleOffset(-GameActorPlayer.instance.getSwipeLook().angleUp * 0.75f);
    }

    ////////////////////////////////////////////////////////////////////////////
    public override void onEnter()
    {
        // Parenting to the control with an identity local rotation makes the camera turn exactly
        // with the control, so only the position needs easing.
        tCam.parent = tCamControl;
        tCam.localRotation = Quaternion.identity;
        GameActorPlayer.instance.setActiveModel(GameActorPlayer.instance.getModelThird());
    }

    ////////////////////////////////////////////////////////////////////////////
    protected virtual void updateTargetCamPos()
    {
        targetCamPos = GameActorPlayer.instance.myTransform.TransformPoint(GameActorPlayer.instance.cameraOffset);
        if (GameActorPlayer.instance.isKnockedDown())
        {
            // Knocked down uses the weapon distance stretched to 1.5 times; a weapon distance of 2
            // puts the target 3 units behind the control.
            targetCamPos += tCamControl.forward * (-1.5f * GameActorPlayer.instance.camDistanceWeaponThirdPerson);
            targetCamPos += tCamControl.right * GameActorPlayer.instance.camOffsetShoulderWeapon;
            targetCamPos += tCamControl.up * GameActorPlayer.instance.camHeightWeaponThirdPerson;
        }
        else if (!GameActorPlayer.instance.isInCombat() || !GameActorPlayer.instance.hasMeleeWeaponEquipped())
        {
            // The normal offsets apply unless the player is both in combat and holding a melee
            // weapon, which selects the weapon offsets below.
            targetCamPos += tCamControl.forward * -GameActorPlayer.instance.camDistanceThirdPerson;
            targetCamPos += tCamControl.right * GameActorPlayer.instance.camOffsetShoulder;
            targetCamPos += tCamControl.up * GameActorPlayer.instance.camHeightThirdPerson;
        }
        else
        {
            targetCamPos += tCamControl.forward * -GameActorPlayer.instance.camDistanceWeaponThirdPerson;
            targetCamPos += tCamControl.right * GameActorPlayer.instance.camOffsetShoulderWeapon;
            targetCamPos += tCamControl.up * GameActorPlayer.instance.camHeightWeaponThirdPerson;
        }

        dCam = Vector3.Distance(targetCamPos, tCamControl.position);
        vDiff = targetCamPos - tCamControl.position;
        // Casts a sphere of radius 0.2 from the control toward the target. On a hit, the target
        // moves to about 0.6 units short of the hit point on the same line, but no closer to the
        // control than the near clip plane: a target 4 units out with a hit at 2.5 ends up 1.9 units out.
        if (Physics.SphereCast(tCamControl.position, 0.2f, vDiff.normalized, out hit, dCam, MyGameMgr.layerMaskWorldAndActivatable))
        {
            dCam = Mathf.Max(hit.distance, cam.nearClipPlane + 0.4f);
            targetCamPos = tCamControl.position + vDiff.normalized * (dCam - 0.4f);
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    public void lookAtPlayer()
    {
        tCam.rotation = Quaternion.LookRotation(tCamControl.position - tCam.position);
    }

    ////////////////////////////////////////////////////////////////////////////
    public void slerpLookAtPlayer()
    {
        tCam.rotation = Quaternion.Slerp(tCam.rotation, Quaternion.LookRotation(tCamControl.position - tCam.position), GameActorPlayer.instance.rotationalDamping * SimpleGUI.instance.timeDeltaReal);
    }
    ////////////////////////////////////////////////////////////////////////////
    public void slerpLookToCamControl()
    {
        tCam.rotation = Quaternion.Slerp(tCam.rotation, tCamControl.rotation, Time.deltaTime * GameActorPlayer.instance.rotationalDamping);
    }

    ////////////////////////////////////////////////////////////////////////////
    public void slerpToTargetCamPos()
    {
        // The lerp factor is frame time times damping; once that product reaches 1, the camera
        // lands on the target in a single step.
        tCam.position = Vector3.Lerp(tCam.position, targetCamPos, Time.deltaTime * GameActorPlayer.instance.positionDamping);
    }

    ////////////////////////////////////////////////////////////////////////////
    public void slerpToTargetCamPosRealTime()
    {
        // Same as slerpToTargetCamPos, but scaled by SimpleGUI.instance.timeDeltaReal instead of
        // Time.deltaTime.
        tCam.position = Vector3.Lerp(tCam.position, targetCamPos, SimpleGUI.instance.timeDeltaReal * GameActorPlayer.instance.positionDamping);
    }

    ////////////////////////////////////////////////////////////////////////////
    public override void onReset()
    {
        // Recomputes the target and assigns it directly, skipping the damped approach so the
        // camera starts at its resting point.
        updateTargetCamPos();
        tCam.position = targetCamPos;
	}
}
