/*
 * Switches a set of effect objects on and off through activateEffects, acting only on a change of
 * state. Turning on activates the objects and their particles. Turning off stops the particles
 * first and deactivates the objects after particleDelay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemEffect : MonoBehaviour {
    public GameObject[] objEffects;
    protected bool effectState;
    public float particleDelay = 1.0f;

    public bool activateEffects {
        get {
            return effectState;
        }
        
        set {
            if (value) {
                if (!effectState) {
                    effectState = true;
                    onStartEffects();
                }
            }
            else {
                if (effectState) {
                    effectState = false;
                    onStopEffects();
                }
            }
        }
    }

    public void onStartEffects() {
        for (int i = 0; i < objEffects.Length; i++) {
            GameUtil.setActiveState(objEffects[i], true);
            GameUtil.enableAllParticleEffects(objEffects[i]);
        }
    }

    public void onStopEffects() {
        StartCoroutine(coStopEffects());
    }

    protected IEnumerator coStopEffects() {
        for (int i = 0; i < objEffects.Length; i++) {
            GameUtil.disableAllParticleEffects(objEffects[i]);
        }

        yield return new WaitForSeconds(particleDelay);
        // Checked again after the wait: if effects were turned back on meanwhile, the objects stay
        // active.
        if (!activateEffects) {
            for (int i = 0; i < objEffects.Length; i++) {
                GameUtil.setActiveState(objEffects[i], false);
            }
        }
    }

    /// <summary>
    /// Makes everything inactive at once; if effects were on, the delayed stop still runs and finds
    /// them already off.
    /// </summary>
    public void reset() {
        activateEffects = false;
        for (int i = 0; i < objEffects.Length; i++) {
            GameUtil.setActiveState(objEffects[i], false);
        }
    }
}
