/*
 * Singleton that punches the camera's roll with iTween, scaled down by the distance from the shake
 * source, and restores the rotation from the camera control when the punch ends. Only one shake
 * runs at a time. Calls made during a shake are dropped until onShakeComplete clears the flag and
 * notifies the current camera mode.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////
public class CameraShakeHandler : MonoBehaviour
{
    public static CameraShakeHandler instance;

    protected bool isCameraShaking;
    protected bool resetWhenComplete;
    ////////////////////////////////////////////////////////////////////////////
    private void Awake()
	{
		instance = this;
	}

    ////////////////////////////////////////////////////////////////////////////
    public void shake(Vector3 sourcePos, float power, float duration)
    {
        shake(sourcePos, power, duration, false);
    }

    ////////////////////////////////////////////////////////////////////////////
    public void shake(Vector3 sourcePos, float power, float duration, bool resetWhenComplete)
    {
        if (isCameraShaking)
        {
            return;
        }

        float distance = Vector3.Distance(sourcePos, transform.position);
        // The power factor starts at 1.2 and drops by 1 per MAX_CAMERA_SHAKE_DISTANCE. At half
        // that distance it is 0.7; beyond 1.2 times that distance the shake is skipped; close
        // sources are capped at 1.
        float adjPower = 1.2f - distance / CameraMgr.MAX_CAMERA_SHAKE_DISTANCE;
        if (adjPower < 0)
        {
            return;
        }
        // The flag is set only after the distance check, so a skipped shake does not block later
        // ones.
        isCameraShaking = true;
        this.resetWhenComplete = resetWhenComplete;

        if (adjPower > 1)
        {
            adjPower = 1;
        }

        iTween.PunchRotation(gameObject, iTween.Hash("amount", new Vector3(0f, 0f, power * adjPower), "time", duration,
            "oncomplete", "onShakeComplete", "oncompletetarget", gameObject, "ignoretimescale", false));
    }

    ////////////////////////////////////////////////////////////////////////////
    public void onShakeComplete()
    {
        isCameraShaking = false;
        // Puts the camera back on the control's rotation, so any roll left over from the punch is
        // removed.
        transform.rotation = GameActorPlayer.instance.getCamControlTransform().rotation;
        CameraMgr.instance.cameraMode.shakeCameraFinished();
    }
}
