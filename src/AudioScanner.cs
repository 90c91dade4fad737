/*
 * Records loudness data for clips and plays it back. In SCAN mode, Update hands each clip in turn
 * to the AudioSource, and startScan writes a header and starts playback. capture then reschedules
 * itself every scan interval, appending sampleSize floats until playback stops, and saves the
 * bytes under each child AudioAnimator's file name. In ANIMATE mode, Update loads each clip's data
 * into all child animators, starts them and plays the clip, then moves to the next clip once
 * playback ends.
 */
using UnityEngine;
using System.IO;

public class AudioScanner : MonoBehaviour {
	public enum AudioScanMode {
		SCAN,
		ANIMATE,
	}
	
	public AudioScanMode mode = AudioScanMode.SCAN;
	public bool useSpectrum = false;
	public int channel = 0;
	public GameObject objToAnimate;
	public AudioClip[] clipsToScan;
	public FFTWindow spectrumMode = FFTWindow.BlackmanHarris;
	public float scansPerSecond = 5.0f;
	public int sampleSize = 8;

	private float[] samples = null;
	private MemoryStream ms;
	private BinaryWriter writer;
	private int totalSamples;
	private float scanInterval;
	
	/// <summary>
	/// These flags gate Update so that a clip starts only after the previous one has finished;
	/// nextIndex is the next clip to use.
	/// </summary>
	private bool readyToScan;
	private int nextIndex;
	protected bool readyToAnimate = false;
	
	// Use this for initialization
	void Start () {
		if (mode == AudioScanMode.SCAN) {
			readyToAnimate = false;
			readyToScan = true;
			nextIndex = 0;
		}
		else {
			readyToScan = false;
			readyToAnimate = true;
			nextIndex = 0;
		}
	}
	
	void Update () {		
		if (readyToScan) {
			if (nextIndex < clipsToScan.Length) {
				GetComponent<AudioSource>().clip = clipsToScan[nextIndex];	
				readyToScan = false;
				nextIndex += 1;
				startScan();
			}
		}
		else if (readyToAnimate) {
			if (nextIndex < clipsToScan.Length) {
				GetComponent<AudioSource>().clip = clipsToScan[nextIndex];	
				string assetName = clipsToScan[nextIndex].name;
				MonoBehaviour.print("animating model for clip: " + assetName);
				readyToAnimate = false;
				nextIndex += 1;
				
				AudioAnimator[] animators = objToAnimate.GetComponentsInChildren<AudioAnimator>();
				for (int i=0; i<animators.Length; i++) {
					if (animators[i].loadAnimationData(assetName)) {
						animators[i].startDialogAnimation();
					}
					else {
						MonoBehaviour.print("failed to find load animation data: " + assetName);
					}
				}
				
				GetComponent<AudioSource>().Play();
			}
		}
		else if (mode == AudioScanMode.ANIMATE && !GetComponent<AudioSource>().isPlaying){
			readyToAnimate = true;	
		}
	}
	
	public void startScan() {
		totalSamples = 0;
		
		// Spectrum reads need at least 64 bins, so the field itself is raised and the raised size
		// goes into the header.
		if (useSpectrum && sampleSize < 64) {
			sampleSize = 64;
		}
		
		samples = new float[sampleSize];
		scanInterval = 1.0f / scansPerSecond;
		
		string filename = Application.dataPath + "/Resources/voiceDialog/" + GetComponent<AudioSource>().clip.name + "_scan.bytes";
		MonoBehaviour.print("filename: " + filename);
		
		// First open in-memory filestream
		ms = new MemoryStream();
		writer = new BinaryWriter(ms);
		
		writer.Write(GetComponent<AudioSource>().clip.length);
		writer.Write(scanInterval);
		writer.Write(sampleSize);
		
		// Now play the clip
		GetComponent<AudioSource>().Play();
		Invoke("capture", 0);
	}
	
	
	protected void saveToFile(MemoryStream ms, string filename) {
		File.WriteAllBytes(filename, ms.ToArray());		
	}
	
	private void capture() {
		if (!GetComponent<AudioSource>().isPlaying) {
			// write to the file
			writer.Close();	
			
			AudioAnimator[] animators = objToAnimate.GetComponentsInChildren<AudioAnimator>();
			for (int i=0; i<animators.Length; i++) {
				saveToFile(ms, animators[i].getAssetFileName(GetComponent<AudioSource>().clip));
			}
			
			readyToScan = true;
			Debug.Log("Wrote " + totalSamples + " totalSamples, " + (totalSamples/sampleSize) + " blocks");
		}
		else {
			// The next capture is scheduled before sampling, so captures stay about one
			// scanInterval apart, e.g. 0.2 s at 5 scans per second.
			Invoke("capture", scanInterval);
		
			if (useSpectrum) {					
				GetComponent<AudioSource>().GetSpectrumData(samples, channel, spectrumMode);
			}
			else {
				GetComponent<AudioSource>().GetOutputData(samples, channel);
			}
			
			for (int i=0; i<samples.Length; i++) {
				writer.Write(samples[i]);
				
				if ((totalSamples % 50) == 0) {
					Debug.Log("Sample: " + totalSamples + ": " + samples[i]);
				}
				
				totalSamples += 1;
			}
		}
	}
	
}
