/*
 * Shakes the object around its starting position in a series of pulses and then removes itself.
 * Each pulse lasts pulseDuration, and its strength fades linearly from pulsePower to zero.
 */
using UnityEngine;

public class TransformShaker : MonoBehaviour
{
    /// <summary>
    /// How many pulses are run, largest duration first (with moving ease)
    /// </summary>
    public int numPulses = 3;

    /// <summary>
    /// How long each pulse is run (first is longest duration, ease out)
    /// </summary>
    public float pulseDuration = 1f;

    /// <summary>
    /// the magnitude of the pulse (ease of shake)
    /// </summary>
    public float pulsePower = 0.05f;

    protected int currentPulse = 0;
    protected float timeElapsed = 0f;

    protected float currentPower;
    protected float timeNextInterval;
    /// <summary>
    /// With an interval of zero, a new random target is picked on every frame whose time is past
    /// the previous pick.
    /// </summary>
    protected float updateInterval = 0f;

    protected Vector3 startPos;

    protected Transform myTransform;

    protected Vector3 targetPos;

    protected bool useCurrentPos = false;

    void Start()
    {
        myTransform = transform;
        startPos = myTransform.position;
        targetPos = startPos;
        reset();
    }

    protected void reset()
    {
        timeElapsed = 0f;
        currentPower = pulsePower;
        timeNextInterval = 0f;
    }

    void LateUpdate()
    {
        // currentPulse runs from 0 to numPulses - 1, so the default 3 gives three pulses
        // before the component is destroyed.
        if (currentPulse >= numPulses)
        {
            Destroy(this);
            return;
        }

        if (Time.time > timeNextInterval)
        {
            updatePulse();
            timeNextInterval = Time.time + updateInterval;
        }

        timeElapsed += Time.deltaTime;
        if (timeElapsed >= pulseDuration)
        {
            reset();
            currentPulse++;
        }

        // The position eases toward the target by a factor of deltaTime times 10, which smooths
        // the random jumps; after the component is destroyed, the object stays where it last was.
        myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 10f);
    }

    protected void updatePulse()
    {
        // Example: halfway through a pulse pct is 0.5, so with pulsePower 0.05 the offset lies
        // within a sphere of radius 0.025.
        float pct = 1f - (timeElapsed / pulseDuration);
        currentPower = pulsePower * pct;

        Vector3 pos = UnityEngine.Random.insideUnitSphere * currentPower;

        if (useCurrentPos)
            targetPos = myTransform.position + pos;
        else
            targetPos = startPos + pos;
    }
}
