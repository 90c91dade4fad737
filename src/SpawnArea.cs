/*
 * Spawns NPC prefabs inside an area while the player is within activeRange, keeping at most
 * maxActiveSpawns alive and waiting spawnIntervalSeconds after the area stops being full. Each
 * game tick drops records whose actor can no longer be found by ID, then checkSpawn decides
 * whether to call createSpawn. createSpawn places the actor at a free preset point or a grounded
 * random point in the collider bounds, assigns its ID and state setup, and records a SpawnInfo.
 * Those records are written to the data table on save and rebuilt in Awake during play, so living
 * spawns keep their IDs across loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnArea:GameBehaviourPersistent
{
	
	/// <summary>
	/// Optional preset points; when empty or null, spawns go to random points inside this object's
	/// collider bounds.
	/// </summary>
	public Transform[] tSpawnPositions;
		
	public float activeRange = 50;	//units (meters)
	public int maxActiveSpawns=1;	//spawns at a time
	public float spawnIntervalSeconds=60;	//wait for a time period before spawning without exceeding max spawns,
	public GameObject[] spawns;
	public ConditionDef[] spawnConditions;
	public BasicStateData[] basicStateData;
	public ActorState.StateId startingStateId = ActorState.StateId.GUARD;
	public ActorState.StateId defaultStateId = ActorState.StateId.GUARD;
	
	protected ConditionalDataDef condDataDef;
	/// <summary>
	/// One record per spawned actor; entries stay until a tick finds their ID gone, so the list can
	/// briefly hold dead spawns.
	/// </summary>
	protected List<SpawnInfo> listSpawnInfo=new List<SpawnInfo>();
	/// <summary>
	/// Refreshed on every check while the area is full, so the interval counts from the last moment
	/// it was full. The -9999 set in Awake lets the first spawn happen at once.
	/// </summary>
	protected float timeLastFullSpawn;
	/// <summary>
	/// Index of the preset point used last, skipped on the next pick so two spawns in a row do not
	/// use the same point.
	/// </summary>
	protected int lastIndex=-1;
	
	protected static string PROP_SPAWN_COUNT = "SpawnCount";
	
	// Use this for initialization
	void Awake ()
	{
		GameMgr.registerGameBehaviour(this);
		condDataDef = new ConditionalDataDef ();
		// Null slots are skipped, so the conditions only hold the assigned entries.
		for(int i=0; i<spawnConditions.Length; i++) {
			if(spawnConditions[i] != null) condDataDef.addCondition(spawnConditions[i]);
		}
		
		// Saved spawns are rebuilt only in the PLAY state, each one with its stored ID and prefab
		// index.
		if ( MyGameMgr.globalState== MyGameMgr.GlobalState.PLAY ) {
			DataTable dataTable = getDataTable();
			int spawnCount = dataTable.getInt(PROP_SPAWN_COUNT,0);
			
			for(int i = 0; i < spawnCount; i++) {
				string id = dataTable.getString(getBaseDataId(i,"id"));
				int spawnIndex = dataTable.getInt(getBaseDataId(i,"index"),0);
				createSpawn(id,spawnIndex);
			}
		}
		
		timeLastFullSpawn=-9999;
	}
	
	public override void onGameInit (GameBehaviour.InitLevel initLevel)
	{
		
	}
	
	/// <summary>
	/// Writes only actors that still exist and renumbers them from 0. With three records where the
	/// second has died, keys Spawn.0 and Spawn.1 are written and SpawnCount is 2. Higher keys from
	/// an earlier save stay in the table, but Awake reads no further than the count.
	/// </summary>
	public override void onGameSave() 
	{
		DataTable dataTable = getDataTable();
		int index=0;
		
		foreach(SpawnInfo spawnInfo in listSpawnInfo) {
			
			//only save spawns that still exist
			if(GameMgr.findPersistentById(spawnInfo.id)!=null) {
			
			
				dataTable.setString(getBaseDataId(index,"id"),spawnInfo.id);
				dataTable.setInt(getBaseDataId(index,"index"),spawnInfo.spawnIndex);
				index++;
			}
		}
		
		dataTable.setInt(PROP_SPAWN_COUNT,index);
	}
	
	protected void checkSpawn()
	{
		// The collider is needed for the random fallback position, so an area without one never
		// spawns.
		if(GetComponent<Collider>()==null) {
			return;
		}
		
		//if condition not met return
		if(!condDataDef.isConditionsMet()) {
			return;	
		}
		
		//if already have at least spawn max then bail
		if(getActiveSpawnCount() >= maxActiveSpawns) {
			// Example with max 1 and interval 60: if the actor dies at t=100, the last full check
			// was just before that, so the next spawn comes at about t=160.
			timeLastFullSpawn = Time.time;
			return;
		}
		
		//wait for time interval
		if((Time.time - timeLastFullSpawn) < spawnIntervalSeconds) {
			return;	
		}
		
		//create a random spawn
		createSpawn(null,Random.Range(0,spawns.Length));
	}
	
	/// <summary>
	/// Counts only records whose actor can still be found, so dead actors no longer on the list do
	/// not count toward maxActiveSpawns.
	/// </summary>
	protected int getActiveSpawnCount()
	{
		int count = 0;
		
		foreach(SpawnInfo spawnInfo in listSpawnInfo) {
			
			//check to see it spawn has been removed
			if(GameMgr.findPersistentById(spawnInfo.id)!=null) {
				count++;		//track save data versus active
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Passing an id restores a saved actor under that ID. Passing null creates a new one, with a
	/// unique-NPC ID if its definition is unique and a random ID otherwise.
	/// </summary>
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
		CharacterController cc = objSpawn.GetComponent<CharacterController>();
		// The instance starts at the area's transform, then moves to the chosen point and up by
		// the controller height.
		objSpawn.transform.position = generateSpawnPosition();
		objSpawn.transform.position+=new Vector3(0,cc.height,0);
		
		Debug.DrawRay(objSpawn.transform.position,Vector3.up*2,Color.cyan,10);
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
		
		ActorStateMgr stateMgr = objSpawn.GetComponent<ActorStateMgr>();
		stateMgr.defaultStateId = defaultStateId; 
		stateMgr.setCurrentStateId(startingStateId);
		stateMgr.basicStateData = basicStateData;
		// New spawns turn to face the player.
		actorNpc.transform.rotation = actorNpc.getLookRotation(GameActorPlayer.instance);
		
		SpawnInfo spawnInfo = new SpawnInfo();
		spawnInfo.id = actorNpc.ID;
		spawnInfo.spawnIndex = index;
		
		listSpawnInfo.Add(spawnInfo);
	}
	
	
	/// <summary>
	/// Preset points count as free when no collider on the NPC layer lies within 5 units and the
	/// point is not lastIndex. If none is free, for example with one preset point that was just
	/// used, the random search runs instead.
	/// </summary>
	protected Vector3 generateSpawnPosition()
	{
		//use preset spawn positions
		if(tSpawnPositions!=null && tSpawnPositions.Length > 0) {
			
			List<int> listIndex = new List<int>();
			
			//find open positions
			for(int i=0; i<tSpawnPositions.Length; i++) {
				
				//get spawn position
	
				Collider[] cols = Physics.OverlapSphere(tSpawnPositions[i].position,5,MyGameMgr.layerMaskNpc);
				
				if(cols.Length < 1 && i!=lastIndex) {
					listIndex.Add(i);	
				}				

			}
	
			if(listIndex.Count>0) {
				int rnd = Random.Range(0,listIndex.Count);
				// This logs the position in the list of free points, not the preset index.
				Debug.Log("Spawn at index: " + rnd);
				lastIndex = listIndex[rnd];
				return tSpawnPositions[listIndex[rnd]].position;
			}

		}
		
		
		
		//find random position in bounds
		Vector3 newPosition = Vector3.zero;
		bool isOk=false;
		float worldHeight=0;
		
		// Up to 8 tries. A try is accepted only if the ground probe hits the world layer, and the
		// point is then placed 1 unit above that height. If every try fails, the area's own
		// position is used.
		for(int i=0; i<8; i++) {
			newPosition = GameUtil.getRandomPosInBounds(GetComponent<Collider>().bounds);
			
			int layerHit = 0;
			
			if(MyGameMgr.getInstance().getWorldHeight(GetComponent<Collider>().bounds.size.y,newPosition,200,MyGameMgr.layerMaskWorldWithDefault,out worldHeight,out layerHit)) {
				if(layerHit == MyGameMgr.LAYER_WORLD) {
					//reposition at world position
					newPosition.y = worldHeight+1.0f;
					isOk=true;
					break;	//found good random position
				}
			}
			else {
				print ("cant find world height");
				Debug.DrawRay(newPosition,-Vector3.up,Color.yellow,5.0f);
			}
		}
		
		//replace with a safe position
		if(isOk) {
			return newPosition;	
		}
		
		return transform.position;
	}
	
	/// <summary>
	/// Kept as a field and reused, because dead records cannot be removed from listSpawnInfo while
	/// a foreach runs over it.
	/// </summary>
	protected List<SpawnInfo> listRemove = new List<SpawnInfo>();
	
	public override void onGameTick ()
	{
		//check if player within active range
		if(Vector3.Distance(transform.position,GameActorPlayer.instance.myTransform.position) > activeRange) {
			return;	
		}
		
		//find dead spawns
		listRemove.Clear();
		foreach(SpawnInfo spawnInfo in listSpawnInfo) {
			
			//check to see it spawn has been removed
			if(GameMgr.findPersistentById(spawnInfo.id)==null) {
				listRemove.Add(spawnInfo);
			}
		}
		
		//remove dead spawns
		foreach(SpawnInfo spawnInfo in listRemove) {
			listSpawnInfo.Remove(spawnInfo);
		}
		listRemove.Clear();
		
		//check to spawn a new actor
		checkSpawn();
	}
	
	protected string getBaseDataId(int index,string suffix)
	{
		return "Spawn."+index+"."+suffix;	
	}
	
	/// <summary>
	/// Marks the table non-persistent and empties it, so saved spawns are not rebuilt after a scene
	/// change.
	/// </summary>
	public override void onSceneChange ()
	{
		DataTable dataTable = getDataTable();
		dataTable.persistent = false;
		dataTable.clear();
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position,activeRange);	
	}
}
