/*
 * Drives transforms from loudness data recorded for a voice clip. loadAnimationData reads a binary
 * resource made of clip length, scan interval and block size, followed by float samples. It
 * reduces each block to one loudness value, normalises these to 0..1 and builds six
 * AnimationCurves for each transform in tModifiers. startDialogAnimation sets a start time after
 * startDelay. LateUpdate then evaluates the curves into local position and scale each frame until
 * the clip length has passed. tModifiers, positionFactors and scaleFactors are parallel arrays
 * indexed together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class AudioAnimator : MonoBehaviour {
	public enum AnimatorType {
		DEFAULT,
		LIPS,
	}
	
	public AnimatorType type = AnimatorType.DEFAULT;
	
	public Transform[] tModifiers = new Transform[1];
	public Vector3[] positionFactors = new Vector3[1];
	public Vector3[] scaleFactors = new Vector3[1];
	public float startDelay = 0.35f;
	/// <summary>
	/// Upper limit on each normalised loudness before it shapes a curve, so with 0.1 only the
	/// quietest tenth of the 0..1 range changes the result.
	/// </summary>
	public float clampRms = 0.1f;
	
	protected float totalLen = 0.0f;
	protected float scanInterval = 0.0f;
	protected int sampleSize = 0;
	protected List<float> listRMS = null;
	protected List<float> listRMSNormalized = null;
	
	protected float timeStart;
	protected float timeFinished;
	protected bool isAnimating = false;
	
	protected List<AnimCurveData> listCurveData = new List<AnimCurveData>();
	
	
	// LateUpdate is evaluated after animations, so we have the opportunity to affect the results of an animation
	void LateUpdate() {
		// if we're not playing an  animation just return
		if (!isAnimating) {
			return;
		}
		
		// if we're "waiting" because of the delay, just return
		if (Time.time < timeStart) {
			return;
		}
		
		// if we're not done playing yet, play
		if (Time.time <= timeFinished) {
			float time = Time.time - timeStart;

			// listCurveData holds one entry per tModifiers element in the same order, as built by
			// loadAnimationData.
			for (int i=0; i<tModifiers.Length; i++) {
			    tModifiers[i].localPosition = new Vector3(	listCurveData[i].posX.Evaluate(time), 
				                                          	listCurveData[i].posY.Evaluate(time), 
				                                          	listCurveData[i].posZ.Evaluate(time));
			    tModifiers[i].localScale = new Vector3(		listCurveData[i].scaleX.Evaluate(time), 
			                                            	listCurveData[i].scaleY.Evaluate(time), 
			                                            	listCurveData[i].scaleZ.Evaluate(time));
			}
		}
		else {
			// otherwise we're done playing
			isAnimating = false;
		}		
	}
	
	/// <summary>
	/// Builds the slash-separated path from the transform at index up to, but not including, the
	/// first ancestor whose Animation component equals this object's. For example, Root/Head/Jaw
	/// with Root matching gives Head/Jaw. It returns null if no ancestor matches before the top.
	/// </summary>
	public string getTransformBaseName(int index) {
		Transform checkTransform = tModifiers[index];
		string baseName = string.Empty;
		
		bool firstTime = true;
		
		// invariant: "checkTransform" is the parent, but may or may not be a top level
		while (checkTransform.parent != null) {
			// transform name is checkTransform
			if (!firstTime) {
				baseName = checkTransform.gameObject.name + "/" + baseName;
			}
			else {
				baseName = checkTransform.gameObject.name;
				firstTime = false;
			}
			
			checkTransform = checkTransform.parent;
			
			if (checkTransform.gameObject.GetComponent<Animation>() == this.gameObject.GetComponent<Animation>()) {
				return baseName;
			}
		}
		
		return null;
	}
	
	protected string getAnimDataFileName(string clipName) {
		if (type == AnimatorType.DEFAULT) {
			return "voiceDialog/" + clipName + "_scan";
		}
		else if (type == AnimatorType.LIPS) {
			return "voiceDialog/" + clipName + "_lips_scan";
		}
		
		return string.Empty;
	}
	
	public string getAssetFileName(AudioClip clip) {
		if (type == AnimatorType.DEFAULT) {
			return Application.dataPath + "/Resources/voiceDialog/" + clip.name + "_scan.bytes";
		}
		else if (type == AnimatorType.LIPS) {	
			return Application.dataPath + "/Resources/voiceDialog/" + clip.name + "_lips_scan.bytes";
		}
		
		return null;
	}
	
	public bool loadAnimationData(string clipName) {
		// reset the member vars
		listCurveData.Clear();
		isAnimating = false;
		
		TextAsset textAsset = Resources.Load(getAnimDataFileName(clipName)) as TextAsset;
		if (textAsset == null) {
			return false;
		}
		
		MemoryStream ms = new MemoryStream(textAsset.bytes);
		BinaryReader reader = new BinaryReader(ms);
		
		// Every value is 4 bytes and the first three form the header, so a 412-byte file holds
		// 412/4 - 3 = 100 samples.
		long numData = reader.BaseStream.Length / 4;
		numData -= 3;
		
		totalLen = reader.ReadSingle();
		scanInterval = reader.ReadSingle();
		sampleSize = reader.ReadInt32();					
		
		Debug.Log("Len: " + totalLen + ", interval: " + scanInterval + ", SampleSize: " + sampleSize);
		
		List<float> listSamples = new List<float>();		
		for (int i=0; i<numData; ++i) {
			float val = reader.ReadSingle();		
			
			listSamples.Add(val);
		}
		
		Debug.Log("numData: " + listSamples.Count);
		Debug.Log("blocks: " + (listSamples.Count/sampleSize));
		
		reader.Close();
		
		
		// calc the RMS values
		int currIndex = 0;
		listRMS = new List<float>();
		// Each pass consumes sampleSize samples and yields the mean of their squares times 1000.
		// For example, samples 0.1 and -0.1 with sampleSize 2 give (0.01+0.01)/2*1000 = 10.
		while (currIndex < listSamples.Count) {
			float rms = 0.0f;
			for (int j=0; j<sampleSize; ++j) {
				rms += (listSamples[currIndex+j] * listSamples[currIndex+j]);
			}
			
			rms = rms / sampleSize;
			
			rms = rms * 1000.0f;
			
			listRMS.Add(rms);			
			
			currIndex += sampleSize;
		}
		
		float min = 9999.0f;
		float max = -9999.0f;
		
		string rmsStr = string.Empty;
		foreach (float rms in listRMS) {
			rmsStr = rmsStr + rms + " ";
			
			if (rms < min) {
				min = rms;	
			}
			if (rms > max) {
				max = rms;
			}
		}
		
		float diff = max - min;
		
		string normRmsStr = string.Empty;
		listRMSNormalized = new List<float>();
		foreach (float rms in listRMS) {
			// Min-max normalisation, so min 2, max 12 and value 7 give 0.5. If all values are
			// equal, diff is 0 and every value becomes 0. Results below 0.01 are treated as
			// silence.
			float normRms = (diff > 0.0f) ? (rms - min) / diff : 0.0f;
			
			if (normRms < 0.01f) {
				normRms = 0.0f;
			}

			normRmsStr = normRmsStr + normRms + " ";
			
			listRMSNormalized.Add(normRms);
		}
		
		for (int i=0; i<tModifiers.Length; ++i) {			
			AnimCurveData curveData = new AnimCurveData();
			listCurveData.Add(curveData);
			
			curveData.posX = createAnimCurve(true, 
				tModifiers[i].localPosition.x, 
				positionFactors[i].x);
			curveData.posY = createAnimCurve(true, 
				tModifiers[i].localPosition.y, 
				positionFactors[i].y);
			curveData.posZ = createAnimCurve(true, 
				tModifiers[i].localPosition.z, 
				positionFactors[i].z);
			
			curveData.scaleX = createAnimCurve(false, 
				tModifiers[i].localScale.x, 
				scaleFactors[i].x);
			curveData.scaleY = createAnimCurve(false, 
				tModifiers[i].localScale.y, 
				scaleFactors[i].y);
			curveData.scaleZ = createAnimCurve(false, 
				tModifiers[i].localScale.z, 
				scaleFactors[i].z);
		}
		
		return true;
	}
	
	/// <summary>
	/// Adds one key per normalised loudness at multiples of scanInterval, then a closing key at
	/// baseVal so the transform settles back. Offsets add factor*loudness, while scales shrink,
	/// e.g. base 1, factor 2, loudness 0.05 gives 1 - 1*2*0.05 = 0.9. A zero factor keeps every key
	/// at baseVal.
	/// </summary>
	private AnimationCurve createAnimCurve(bool isOffset, float baseVal, float factor) {
		float time = 0.0f;
		float factoredVal;
		
		AnimationCurve animationCurve = new AnimationCurve();
		for (int i=0; i<listRMSNormalized.Count; ++i) {			
			factoredVal = listRMSNormalized[i];
			if (factoredVal > clampRms) {
				factoredVal = clampRms;
			}
			
			float val = baseVal;
			if (factor != 0.0f) {
				if (isOffset) {
					val = baseVal + (factor * factoredVal);
				}
				else {
					val = baseVal + (baseVal * factor) * (-factoredVal);					
				}
			}
			
			animationCurve.AddKey(time, val);
			
			time += scanInterval;
		}
		
		animationCurve.AddKey(time, baseVal);
		
		return animationCurve;
	}
	
	public void startDialogAnimation() {
		if (listCurveData.Count < 1) {
			return;
		}
		
		timeStart = Time.time + startDelay;
		// The play window lasts the clip length read from the file header.
		timeFinished = timeStart + totalLen;
		isAnimating = true;
	}
	
	public void stopDialogAnimation() {
		isAnimating = false;
	}
}
