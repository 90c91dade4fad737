/*
 * Base of GameModel: drives the model's legacy Animation. Animations are configured by name
 * (layer, wrap mode) or by role tag through the tag index of the current move group (idle, walk,
 * hitRight... map to that group's animation; a tag the group lacks plays the animation of the same
 * name). queueAnimation cross-fades to an animation unless it already plays; when it starts, the
 * model definition's AnimMove for it goes to the move handler (the actor) and its AnimSound is
 * played from the model's combat source sound pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorModel : GameBehaviour
{
	protected static float DEFAULT_FADE_LENGTH = 0.3f;

	public SoundPoolCombatSource.PoolId combatSourcePoolId = SoundPoolCombatSource.PoolId.HUMAN;
	public SoundPoolCombatTarget.PoolId combatTargetPoolId = SoundPoolCombatTarget.PoolId.FLESH;

	protected Animation modelAnimation;
	protected ActorModelDef modelDef;
	protected Transform myTransform;

	protected Dictionary<string, AnimConfig> dictTagIndex = new Dictionary<string, AnimConfig>();
	protected Dictionary<string, AnimConfig> dictTagIndexPrev = new Dictionary<string, AnimConfig>();
	protected Action<AnimMove> animMoveHandler;

	public virtual void init() {
		myTransform = transform;
		modelAnimation = GetComponent<Animation>();
	}

	public Animation getModelAnimation() {
		return modelAnimation;
	}

	public void setAnimationMoveHandler(Action<AnimMove> handler) {
		animMoveHandler = handler;
	}

	public void configureAnim(string animName, int layer, WrapMode wrapMode) {
		AnimationState state = modelAnimation[animName];
		if (state != null) {
			state.layer = layer;
			state.wrapMode = wrapMode;
		}
	}

	// The tag index maps each tagged animation of the group (first one per tag) to its tag
	public void configureTagIndex(AnimGroup group) {
		Dictionary<string, AnimConfig> prev = dictTagIndexPrev;
		dictTagIndexPrev = dictTagIndex;
		dictTagIndex = prev;
		dictTagIndex.Clear();
		foreach (AnimConfig config in group.listAnimConfig) {
			if (!string.IsNullOrEmpty(config.tag) && !dictTagIndex.ContainsKey(config.tag)) {
				dictTagIndex.Add(config.tag, config);
			}
		}
	}

	public void configureAnimsByTag(string tag, int layer, WrapMode wrapMode) {
		configureAnimsByTag(tag, layer, wrapMode, true);
	}

	// enableNow: if the previous group's animation for this tag is playing, switch to the new one now
	public void configureAnimsByTag(string tag, int layer, WrapMode wrapMode, bool enableNow) {
		AnimConfig config;
		if (!dictTagIndex.TryGetValue(tag, out config)) {
			return;
		}
		config.configure(modelAnimation, layer, wrapMode);

		AnimConfig prevConfig;
		if (enableNow && dictTagIndexPrev.TryGetValue(tag, out prevConfig) && prevConfig.name != config.name
			&& modelAnimation.IsPlaying(prevConfig.name)) {
			queueAnimation(config.name);
		}
	}

	protected string getAnimNameByTag(string tag) {
		AnimConfig config;
		if (dictTagIndex.TryGetValue(tag, out config)) {
			return config.name;
		}
		return tag;
	}

	public AnimationState queueAnimation(string animName) {
		return queueAnimation(animName, DEFAULT_FADE_LENGTH);
	}

	public AnimationState queueAnimation(string animName, float fadeLength) {
		AnimationState state = modelAnimation[animName];
		if (state == null) {
			return null;
		}
		if (!modelAnimation.IsPlaying(animName)) {
			modelAnimation.CrossFade(animName, fadeLength);
			onAnimationStarted(animName);
		}
		return state;
	}

	public AnimationState queueAnimationByTag(string tag) {
		return queueAnimation(getAnimNameByTag(tag));
	}

	public AnimationState queueAnimationByTag(string tag, float fadeLength) {
		return queueAnimation(getAnimNameByTag(tag), fadeLength);
	}

	public void queueAnimationDelayed(string animName, float fadeLength, float delay) {
		StartCoroutine(doQueueAnimationDelayed(animName, fadeLength, delay));
	}

	protected IEnumerator doQueueAnimationDelayed(string animName, float fadeLength, float delay) {
		yield return new WaitForSeconds(delay);
		queueAnimation(animName, fadeLength);
	}

	public void rewindAnimationByTag(string tag) {
		modelAnimation.Rewind(getAnimNameByTag(tag));
	}

	public void blendOut(string animName) {
		modelAnimation.Blend(animName, 0f);
	}

	public void stopAnimation() {
		modelAnimation.Stop();
	}

	public float getAnimationLength(string animName) {
		return modelAnimation[animName].length;
	}

	public void addAnimationMixer(string animName, Transform mixTransform) {
		if (mixTransform != null) {
			modelAnimation[animName].AddMixingTransform(mixTransform);
		}
	}

	protected void onAnimationStarted(string animName) {
		if (modelDef == null) {
			return;
		}
		AnimMove move = modelDef.getAnimMove(animName);
		if (move != null && animMoveHandler != null) {
			animMoveHandler(move);
		}
		AnimSound sound = modelDef.getAnimSound(animName);
		if (sound != null && UnityEngine.Random.Range(0, 100) < sound.percent) {
			SoundPoolMgr.instance.getSoundPoolCombatSource(combatSourcePoolId).playPoolClip(gameObject, sound.eventId, sound.delay);
		}
	}
}
