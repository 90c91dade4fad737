/*
 * Writes and reads save files. A save is a version int, a short date string and the DataMgr
 * contents, built in memory and written under a new filename for the slot, after which the slot is
 * trimmed to MAX_SAVES_PER_SLOT files. Loading reads the same header, clears and refills the
 * DataMgr, then notifies GameMgr and clears the event log. The header must be read before the data
 * so that the stream lines up with what saveGame wrote.
 */
using UnityEngine;
using System;

public class GameState {

	public static int SAVE_VERSION_1 = 1;

	public static int MAX_SAVES_PER_SLOT = 10;

	public static float timeLastLoadGame;
	public static float timeLastSaveGame;

	public static void saveGame( int slotIndex ) {

		// No save is written while the player is dead or at zero health or below.
		if( GameActorPlayer.instance.isDead() || GameActorPlayer.instance.currentHealth <= 0 ) {
			// can't save!
			return;
		}

		FileWriteStream fs = FileMgr.getSaveGameStream();
		fs.writeInt( SAVE_VERSION_1 );

		fs.writeString( System.DateTime.Now.ToShortDateString() );
		Debug.Log( "***********Date time saved:" + System.DateTime.Now.ToShortDateString() );

		// Listeners are notified and non-persistent data is cleared before serializing, so the
		// stream holds the state left by those calls.
		GameMgr.instance.notifySaveGame();
		GameDataMgr.dataMgr.clearNonPersistentData();
		GameDataMgr.dataMgr.saveToStream( fs );
		
		fs.close();
		
		string filename = FileMgr.getNewSaveFilename( slotIndex );
		filename += GameConfig.getSaveGameDescSuffix();
		
		FileMgr.saveMemoryStream(fs.ms, filename);
		
		Debug.Log ( "Saved game to file: " + filename );
 
		// FileMgr.trimDirectoryFiles caps the slot at MAX_SAVES_PER_SLOT files.
		FileMgr.trimDirectoryFiles( slotIndex, MAX_SAVES_PER_SLOT );
		Debug.Log( "trimming directory files " );

		timeLastSaveGame = Time.time;
	}
	
	public static void loadGame( int slotIndex ) {

		// load latest save
		loadGame( slotIndex, FileMgr.getNewestSaveGameFilename( slotIndex ) );
	}
	
	public static void loadGame( int slotIndex, string filename ) {	
		
		Debug.Log ( "load game file: " + filename );
		
		FileReadStream fs = FileMgr.getFileReadStream (filename);

		// version and datetime are read only to move the stream past the header; neither is
		// checked.
		int version = fs.readInt();
		string datetime = fs.readString();

		GameDataMgr.dataMgr.clearAllData();
		GameDataMgr.dataMgr.loadFromStream( fs );
		 
		fs.close();

		GameMgr.instance.notifyLoadGame();
		GameEventLog.instance.clear();

		timeLastLoadGame = Time.time;
	}
}
