/*
 * A spawn point that creates at most one actor per object lifetime, from a random prefab, when its
 * conditions hold or a script asks. A script trigger skips both the conditions and the script-only
 * setting. Spawn records and a scene spawn counter are saved to the data table and restored in
 * Awake. During that restore each saved actor is recreated under its stored ID, which also marks
 * the point as spawned. An optional SpawnInitializer on the same object sets up the new actor
 * before its state manager is configured.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnNpc : GameBehaviourPersistent
{
	
	public GameObject[] spawns;
	public int maxSpawnsUntilSceneChange = 1;
	
	public bool isScriptTriggeredOnly=false;		//only the script can initiate a spawn
	public bool checkSpawnOnGameTick=false;
	
	public ConditionDef[] spawnConditions;
	public ActorState.StateId startingStateId = ActorState.StateId.GUARD;
	public ActorState.StateId defaultStateId = ActorState.StateId.GUARD;
	public BasicStateData[] basicStateData;
	
	protected ConditionalDataDef condDataDef;
	protected List<SpawnInfo> listSpawnInfo=new List<SpawnInfo>();
	/// <summary>
	/// Set by createSpawn, including restores in Awake, and never cleared here, so a point that
	/// restored an actor never spawns again in its lifetime.
	/// </summary>
	protected bool isSpawned=false;
	protected int sceneSpawns=0;
	
	protected static string PROP_SPAWN_COUNT = "SpawnCount";
	protected static string PROP_SCENE_SPAWNS = "SceneSpawns";
	
	// Use this for initialization
	void Awake ()
	{
		// Without a game manager, nothing is registered and no conditions are built.
		if(GameMgr.instance == null) return;
		
		GameMgr.registerGameBehaviour(this);
		condDataDef = new ConditionalDataDef ();
		for(int i=0; i<spawnConditions.Length; i++) {
			if(spawnConditions[i] != null) condDataDef.addCondition(spawnConditions[i]);
		}
		
		if ( MyGameMgr.globalState== MyGameMgr.GlobalState.PLAY ) {
			DataTable dataTable = getDataTable();
			int spawnCount = dataTable.getInt(PROP_SPAWN_COUNT,0);
			
			for(int i = 0; i < spawnCount; i++) {
				string id = dataTable.getString(getBaseDataId(i,"id"));
				int spawnIndex = dataTable.getInt(getBaseDataId(i,"index"),0);
				createSpawn(id,spawnIndex);
			}
			
			// Read after the restore loop on purpose. createSpawn adds one to sceneSpawns for each
			// restored actor, and this load overwrites that with the saved total.
			sceneSpawns = dataTable.getInt(PROP_SCENE_SPAWNS,0);
			
			if(sceneSpawns < maxSpawnsUntilSceneChange) {
				checkSpawn(false);
			}
		}
	}
	
	public GameObject getSpawnByIndex(int index)
	{
		// Returns null when the index is out of range or no live NPC has the recorded ID.
		if(index >= listSpawnInfo.Count) return null;
		
		SpawnInfo spawnInfo = listSpawnInfo[index];
		
		foreach(GameActorNpc actor in GameActorNpc.listAllNpc) {
			if(actor.ID == spawnInfo.id) {
				return actor.gameObject;
			}
		}
		
		return null;
	}
	
	public override void onGameInit (GameBehaviour.InitLevel initLevel)
	{
		
	}
	
	public override void onGameTick ()
	{
		// Ticks are ignored unless checkSpawnOnGameTick is set and the scene limit has not been
		// reached.
		if(checkSpawnOnGameTick && (sceneSpawns<maxSpawnsUntilSceneChange))
			checkSpawn(false);
	}
	
	public override void onGameSave() 
	{
		DataTable dataTable = getDataTable();
		int index=0;
		
		foreach(SpawnInfo spawnInfo in listSpawnInfo) {
			
			//check to see it spawn has been removed
			if(GameMgr.findPersistentById(spawnInfo.id)!=null) {
			
			
				dataTable.setString(getBaseDataId(index,"id"),spawnInfo.id);
				dataTable.setInt(getBaseDataId(index,"index"),spawnInfo.spawnIndex);
				index++;
			}
		}
		
		dataTable.setInt(PROP_SPAWN_COUNT,index);
		dataTable.setInt(PROP_SCENE_SPAWNS,sceneSpawns);
	}
	
	/// <summary>
	/// Pass true for script calls. They spawn even when the conditions fail or the point is
	/// script-only. Other calls need both to allow it.
	/// </summary>
	public void checkSpawn(bool isScriptTrigger)
	{
		//only spawn once
		if(isSpawned) {
			return;
		}
		
		//if requires script but not from script then bail
		if(isScriptTriggeredOnly && !isScriptTrigger) {
			return;	
		}
		
		//if condition not met return if not script tigger
		if(!condDataDef.isConditionsMet() && !isScriptTrigger) {
			return;	
		}
		
		//if already have certain number of spawns later get out
		if(listSpawnInfo.Count >= maxSpawnsUntilSceneChange) {
			return;
		}
		
		//create a spawn
		createSpawn(null,Random.Range(0,spawns.Length));
	}
	
	public void createSpawn(string id,int index)
	{	
		if(index >= spawns.Length) {
			print ("create spawn failed, index does not exist: " + index);
			return;
		}
		
		if(spawns[index] == null) {
			print ("create spawn failed, prefab does not exist: " + index);
			return;
		}
		
		GameObject objSpawn = (GameObject) Instantiate(spawns[index],transform.position,transform.rotation);
		
		objSpawn.name = spawns[index].name;
		
		GameActorNpc actorNpc = objSpawn.GetComponent<GameActorNpc>();
		
		if(id != null) {
			//persisent spawn
			actorNpc.ID = id;
		}
		else {
			if(NpcDefMgr.getNpcDef(actorNpc.npcId).isUnique) {
				//unique npc	
				actorNpc.ID = actorNpc.getUniqueNpcId();
			}
			else {
				//random spawn
				actorNpc.ID = actorNpc.createRandomID();
			}
		}
		
		//initialize spawn
		SpawnInitializer initializer = GetComponent<SpawnInitializer>();
		if(initializer!=null) {
			initializer.onSpawn(actorNpc);
		}
		
		ActorStateMgr stateMgr = objSpawn.GetComponent<ActorStateMgr>();
		stateMgr.defaultStateId = defaultStateId; 
		stateMgr.basicStateData = basicStateData;
		// Default state and basic data are assigned before the current state is set.
		stateMgr.setCurrentStateId(startingStateId);
		
		SpawnInfo spawnInfo = new SpawnInfo();
		spawnInfo.id = actorNpc.ID;
		spawnInfo.spawnIndex = index;
		
		listSpawnInfo.Add(spawnInfo);
		
		isSpawned=true;
		sceneSpawns++;
	}
	
	protected string getBaseDataId(int index,string suffix)
	{
		return "Spawn."+index+"."+suffix;	
	}
	
	public override void onSceneChange ()
	{
		DataTable dataTable = getDataTable();
		dataTable.persistent = false;
		dataTable.clear();
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		
		Gizmos.DrawSphere(transform.position,0.5f);
		Gizmos.DrawRay(transform.position,transform.forward);
	}
}
