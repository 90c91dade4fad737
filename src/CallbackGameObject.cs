/*
 * A callback taking a GameObject, run after a delay by MyGameMgr.invokeCallbackGameObject.
 */
using UnityEngine;

public delegate void CallbackGameObject(GameObject obj);
