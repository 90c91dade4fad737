using UnityEngine;

/// <summary>
/// Links a ridable model to its saved GlobalPrefab. It loads position, rotation, energy and fuel in
/// initGlobalPrefab and writes them back on save. Each tick while the player rides this model, it
/// burns fuel.
/// </summary>
public class Vehicle : GameBehaviour
{
	public string globalId;
	public string effectId;
	public float fuelEffeciency=2;	//how many minutes of riding does a gas can yield
	public float speed=45;
	public GameModelRidable gameModelRidable;
	
	protected GlobalPrefab gp;
	
	
	// Use this for initialization
	void Awake ()
	{
		if(GameMgr.instance == null) return;
		
		// The ridable model is taken from the root of this transform's hierarchy, and the position
		// and rotation from the save are applied to it.
		gameModelRidable = transform.root.GetComponent<GameModelRidable>();
		GameMgr.registerGameBehaviour(this,0.25f);	//only interested in checking fuel during game tick
	}
	
	public void initGlobalPrefab(GlobalPrefab gp)
	{
		globalId = gp.globalId;
		gameModelRidable.transform.position = gp.pos;
		gameModelRidable.transform.rotation = Quaternion.Euler(gp.rot);
		gameModelRidable.currentVehicleEnergy = gp.data1;
		gameModelRidable.currentVehicleFuel = gp.data2;
		
		// Kept so onGameSave can write the live state back. With no prefab set, saving does
		// nothing.
		this.gp = gp;
	}
	
	private void onActivate()
	{
		if(CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		}
		
		GameActorPlayer.instance.createGameEffect(effectId,1,globalId,0,0);
	}
	
	public override void onGameSave ()
	{
		if(gp!=null) {
			gp.pos = gameModelRidable.transform.position;
			gp.rot = gameModelRidable.transform.eulerAngles;
			gp.scene = GameActorPlayer.instance.currentScene;
			gp.data1 = gameModelRidable.currentVehicleEnergy;
			gp.data2 = gameModelRidable.currentVehicleFuel;
		}
	}
	
	public override void onGameTick ()
	{
		if(GameActorPlayer.instance.isRiding && GameActorPlayer.instance.getEffectRidable().getRidableModel() == gameModelRidable) {
			if(gameModelRidable.currentVehicleFuel > 0) {
				// Each tick while riding this model burns 1/fuelEffeciency. With 2 that is 0.5 per
				// tick, and the result is clamped to 0..100.
				gameModelRidable.currentVehicleFuel -= 1/fuelEffeciency;
				gameModelRidable.currentVehicleFuel = Mathf.Clamp(gameModelRidable.currentVehicleFuel,0,100);
			}
			else {
				// An empty tank shows the message on every tick while the player rides.
				gameModelRidable.currentVehicleFuel = 0f;
				MyGameMgr.getInstance().showMessage("Out of Fuel");
			}
		}
	}
	
	
	public override void onUpdate ()
	{
		if(GameActorPlayer.instance.isRiding) {
			// While the player rides any vehicle this object is hidden; otherwise it is
			// activatable.
			gameObject.layer = MyGameMgr.LAYER_HIDDEN;
		}
		else {
			gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
		}
	}
}
