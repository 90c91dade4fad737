/*
 * Owns the main camera and switches between view modes, each a CameraMode handler stored in a
 * dictionary by Mode. The constructor needs a camera and a CamControl object in the scene. It
 * registers every handler, choosing VR versions for First, Third and Ride when MyGameMgr.isVR is
 * set, and publishes itself as instance. Setting cameraModeId calls onLeave on the old handler and
 * then onEnter on the new one. Shake requests are filtered here and passed to the active handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMgr 
{
	public static CameraMgr instance;

	public enum Mode
	{
		None,
		First,
		Third,
		ThirdClose,
		Overview,
		Inventory,
		Customize,
		Free,
		Dialog,
		DialogThird,
		Ride,
		ScopeZoom,
	}

	public static float  CAM_NEAR_FIRST         = 0.1f;
	public static float  CAM_NEAR_DEFAULT       = 0.3f;
	public static float  CAM_FOV_DEFAULT        = 60;
	public static float  CAM_FOV_WIDE           = 75;
	public static float  MAX_CAMERA_SHAKE_DISTANCE = 30.0f;
	
	public void setCameraModeHandler( Mode modeId, CameraMode camMode )
	{
		// Replaces any handler already stored for this mode.
		dictMode[modeId] = camMode;
	}

	public void removeCameraModeHandler( Mode modeId )
	{
		dictMode.Remove( modeId );
	}

	public CameraMode getCameraModeHandler( Mode modeId )
	{
		if ( dictMode.ContainsKey( modeId ) )
		{
			return dictMode[modeId];
		}
		
		return null;
	}

	public Mode cameraModeId
	{
		get { return myCamModeId; }
		set
		{
			if ( value != myCamModeId )
			{
				// Setting the current id again does nothing; a mode with no registered handler
				// makes the dictionary lookup throw.
				currentCamMode.onLeave();
				myCamModeId    = value;
				currentCamMode = dictMode[myCamModeId];
				currentCamMode.onEnter();
			}
		}
	}
	
	public CameraMode cameraMode
	{
		get { return currentCamMode; }
		// Assignments are ignored; modes change only through cameraModeId.
		set { }
	}
	
	public void shakeCamera( Vector3 sourcePos, float power, float duration )
	{
		if ( duration <= 0 )
		{
			return;
		}
	
		if ( power <= 0 )
		{
			return;
		}
		
		// Sources more than 30 units from the main camera cause no shake, and neither does zero or
		// negative power or duration.
		if ( Vector3.Distance( sourcePos, instance.camMain.transform.position ) > MAX_CAMERA_SHAKE_DISTANCE )
		{
			return;
		}

		currentCamMode.shakeCamera( sourcePos, power, duration );
	}

	protected Mode  myCamModeId;
	protected CameraMode currentCamMode;
	public    Camera  camMain;
	
	protected Dictionary<Mode,CameraMode> dictMode = new Dictionary<Mode, CameraMode>();
	
	public CameraMgr( Camera cam )
	{
		instance = this;
		
		camMain = cam;
		
		// The None handler is entered first, so currentCamMode is never null when the first real
		// mode is set.
		dictMode.Add( Mode.None, new CameraMode( cam ) );
		currentCamMode = dictMode[Mode.None];
		currentCamMode.onEnter();
		
		// Throws if the scene has no CamControl object.
		Transform tCamControl = GameObject.Find( "CamControl" ).transform;

		if ( MyGameMgr.isVR )
		{
			// In VR, First and Third each get their own CameraModeVR instance.
			dictMode.Add( Mode.First, new CameraModeVR( cam, tCamControl ) );
		}
		else
		{
		    dictMode.Add( Mode.First, new CameraModeFirst( cam, tCamControl ) );
		}
        
		if ( MyGameMgr.isVR )
		{
			dictMode.Add( Mode.Third, new CameraModeVR( cam, tCamControl ) );
		}
		else
		{
            dictMode.Add( Mode.Third, new CameraModeThird( cam, tCamControl ) );
		}

        dictMode.Add( Mode.ThirdClose, new CameraModeThirdClose( cam, tCamControl ) );
		dictMode.Add( Mode.Inventory, new CameraModeInventory( cam, tCamControl ) );
		dictMode.Add( Mode.Free,      new CameraModeFree     ( cam, tCamControl ) );
		dictMode.Add( Mode.Customize, new CameraModeCustomize( cam, tCamControl ) );
		dictMode.Add( Mode.Dialog,    new CameraModeDialog   ( cam, tCamControl ) );
		dictMode.Add( Mode.DialogThird, new CameraModeDialogThird   ( cam, tCamControl ) );
		dictMode.Add( Mode.Overview,    new CameraModeOverview ( cam, tCamControl ) );

		if ( MyGameMgr.isVR )
		{
			dictMode.Add( Mode.Ride,      new CameraModeRideVR   ( cam, tCamControl ) );
		}
		else
		{
		    dictMode.Add( Mode.Ride,      new CameraModeRide     ( cam, tCamControl ) );
		}

        dictMode.Add( Mode.ScopeZoom, new CameraModeScopeZoom( cam, tCamControl ) );
	}
}
