using UnityEngine;

public class CutSceneEvent : ScriptableObject {
	
	protected bool isCompleted = false;
	
	
	public static CutSceneEvent fromTypeName(string s) {
		return (CutSceneEvent) ScriptableObject.CreateInstance(s);
	}
	
	
	
	public bool isComplete() {
		return isCompleted;
	}
	
	// the objects a name stands for: the one of that name, or every one with that tag
	protected static GameObject[] findObjects(string name, bool nameIsTag) {
		return nameIsTag ? GameObject.FindGameObjectsWithTag(name) : new GameObject[] { GameObject.Find(name) };
	}
	
	
	// -- Overridable -- //
	
	public virtual void onActivate(CutScene cs) {
		setComplete();
	}
	
	public virtual void onUpdate(CutScene cs) {
		
	}
	
	public virtual void onDeactivate(CutScene cs) {
		
	}
	
	public virtual void onContinue(CutScene cs) {
	
	}
	
	public virtual void onSkip(CutScene cs) {
		
	}
	
	
	// -- Protected -- //
	
	protected void setComplete() {
		isCompleted = true;
	}
}
