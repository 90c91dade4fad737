/*
 * Hosts an arbitrary GameObject, either given to setObject or instanced from objPrefab, as a GUI
 * element and treats all renderers under it as one. setObject reparents the object under this
 * element, applies scale, angles and GUI layer, and caches its renderers in myRenderers. onShow,
 * onHide, the screen rect and the size and offset math all read that cache. Size and screen rect
 * come from the union of the renderers' world bounds, so they follow whatever the hosted meshes
 * cover. Only setObject refreshes the cache, so renderers added to the object later are not shown,
 * hidden or measured.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleObjectMulti")]
public class SimpleObjectMulti : SimpleGUIElement {
    public GameObject myObject = null;
    public GameObject objPrefab = null;
    public Vector3 angles = Vector3.zero;
    public float scale = 1.0f;
    /// <summary>
    /// Filled only by setObject; it may still hold renderers that were destroyed, which is why
    /// onShow and onHide test each one for null.
    /// </summary>
    protected List<Renderer> myRenderers = new List<Renderer>();


    #region unity_overrides
    //--------------------------------------
    // Unity Overrides
    //--------------------------------------
    public override void init() {
        // Guard so repeated init calls neither register the element again nor instance the prefab
        // a second time.
        if (initialized)
            return;

        base.init();

        // add ourself to the gui
        SimpleGUI.instance.addElement(this, false);

        // if we have a linked object, instance it!
        if (objPrefab != null)
            createObjectFromPrefab();
    }
    #endregion


    #region commands
    //--------------------------------------
    // Commands
    //--------------------------------------
    public System.Collections.Generic.List<Renderer> getRenderers() {
        return myRenderers;
    }

    public void createObjectFromPrefab() {
        // Instantiate returns an Object; the as-cast yields the GameObject clone, which is
        // registered with the GUI before setObject attaches it.
        GameObject newObj = Instantiate(objPrefab) as GameObject;
        SimpleGUI.instance.notifyGuiObject(newObj);
        setObject(newObj);
    }

    public void setObject(GameObject obj) {
        // A null object detaches: the cache is emptied and calcScreenRect then takes its empty
        // branch, giving a zero rect with no touch area.
        if (obj == null) {
            myObject = null;
            myRenderers.Clear();
            calcScreenRect();
            return;
        }
        
        myObject = obj;

        // make sure new object is active
        GameUtil.setActiveRecursively(myObject.transform, true);

        // parent it
        myObject.transform.parent = myTransform;
        myObject.transform.localPosition = Vector3.zero;
        myObject.transform.localScale = new Vector3(scale, scale, scale);
        // The local transform is reset on every call, so later edits to scale or angles only take
        // effect when setObject runs again.
        myObject.transform.localRotation = Quaternion.Euler(angles);

        // set layers of container object
        MountInfo.configureIfExists(myObject, true);
        // Every child gets the same layer, offset from the GUI's base layer by this element's
        // guiLayer.
        GameUtil.setLayerRecursively(myObject, SimpleGUI.instance.guiBaseLayer + guiLayer);

        // turn on renderers
        myRenderers.Clear();
        // Activating the hierarchy first matters here, because GetComponentsInChildren skips
        // renderers on inactive objects by default.
        Renderer[] rs = myObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++) {
            myRenderers.Add(rs[i]);
            rs[i].enabled = true;
        }

        // Runs last, once the transform, layers and renderer cache are all set.
        updatePosition();
    }

    public override void onShow() {
        foreach (Renderer r in myRenderers) {
            if (r != null)
                r.enabled = true;
        }
        // Recomputed on each show so the rect matches the current bounds and camera projection.
        calcScreenRect();
    }

    public override void onHide() {
        foreach (Renderer r in myRenderers) {
            if (r != null)
                r.enabled = false;
        }
    }

    // screen pos/math 
    public override void calcScreenRect() {

        // calc extensions
        if (myRenderers.Count > 0) {
            // save bounds
            Bounds bounds = getMergedBounds();

            // convert all vectors to screenspace
            screenLL = (Vector2) myCam.WorldToScreenPoint(bounds.min);
            // The rect spans the projected corners of the merged bounds; for example LL (100,50)
            // and UR (300,150) give x 100, y 50, width 200, height 100. The projection's depth is
            // dropped by the Vector2 cast.
            screenUR = (Vector2) myCam.WorldToScreenPoint(bounds.max);
            r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
        }
        else {
            // With no renderers there is nothing to measure, so the element gets an empty rect at
            // the screen origin.
            screenLL = Vector2.zero;
            screenUR = Vector2.zero;
            r.Set(0, 0, 0, 0);
        }
    }
    #endregion


    #region position
    //--------------------------------------
    // Position
    //--------------------------------------
    public override Vector2 getWorldSize() {
        if (myRenderers.Count < 1)
            return Vector2.zero;

        Bounds bounds = getMergedBounds();
        // Only the x and y extents of the merged bounds are used; depth is ignored.
        return new Vector2(bounds.size.x, bounds.size.y);
    }

    protected Bounds getMergedBounds() {
        Bounds boundsMerged = new Bounds();
        int cnt = 0;
        foreach (Renderer r in myRenderers) {
            // Seeding from the first renderer matters: a default Bounds sits at the origin with
            // zero size, and encapsulating into it would stretch the result to include the world
            // origin. An empty list returns that default Bounds; the callers shown check Count
            // first.
            if (cnt == 0) {
                boundsMerged = new Bounds(r.bounds.center, r.bounds.size);
            }
            else {
                boundsMerged.Encapsulate(r.bounds);
            }
            cnt++;
        }
        return boundsMerged;
    }
    

    public override Vector3 getWorldOffsetCenter() {

        if (myRenderers.Count < 1)
            return Vector3.zero;

        // for bottom centered, return the offset from the bottom center to the object center
        if (anchorPoint == AnchorPoint.BOTTOM_LEFT) {
            // The Vector2-to-Vector3 cast starts z at 0. x becomes the distance from the bounds'
            // left edge to the transform and y becomes minus half the height. For example,
            // transform x 5, bounds min x 3 and height 2 give (2, -1, 0).
            Vector3 offsetToCenterBottom = (Vector3) getWorldSize();
            offsetToCenterBottom.x = myTransform.position.x - getMergedBounds().min.x;
            offsetToCenterBottom.z = 0;         // HACK TO HANDLE ORTHO PLANE proper elem placement
            offsetToCenterBottom.y *= 0.5f;
            offsetToCenterBottom.y *= -1;
            return offsetToCenterBottom;
        }
        else if (anchorPoint == AnchorPoint.CENTER) {
            return Vector3.zero;
        }
        else if (anchorPoint == AnchorPoint.CENTER_LEFT) {
            Vector3 offsetToCenterLeft = (Vector3) getWorldSize();
            // Same horizontal offset as BOTTOM_LEFT, with no vertical shift.
            offsetToCenterLeft.x = myTransform.position.x - getMergedBounds().min.x;
            offsetToCenterLeft.y = 0;
            offsetToCenterLeft.z = 0;   // HACK TO HANDLE ORTHO PLANE proper elem placement
            return offsetToCenterLeft;
        }

        // Any other anchor point gets no offset.
        return Vector3.zero;
    }
    #endregion
}
