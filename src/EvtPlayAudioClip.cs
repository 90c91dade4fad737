/* EvtPlayAudioClip: cut-scene event that plays an AudioClip on a GameObject's AudioSource after a delay (EvtStopAudioClip stops it) */
using UnityEngine;

public class EvtPlayAudioClip : CutSceneEvent
{
  protected GameObject objSource;
  protected AudioClip clip;
  protected float delay;
  
  public static EvtPlayAudioClip create( GameObject objSource, AudioClip clip, float delay )
  {
    EvtPlayAudioClip evt = (EvtPlayAudioClip) ScriptableObject.CreateInstance( typeof(EvtPlayAudioClip) );
    evt.objSource = objSource;
    evt.clip = clip;
    evt.delay = delay;
    return evt;
  }
  
  public override void onActivate( CutScene cs )
  {
    if ( objSource.GetComponent<AudioSource>() == null )
    {
      objSource.AddComponent<AudioSource>();
    }
    objSource.GetComponent<AudioSource>().clip = clip;
    objSource.GetComponent<AudioSource>().PlayDelayed( delay );
    setComplete();
  }
}
