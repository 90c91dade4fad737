/*
 * Extends SimpleObject with an optional highlight quad, which init creates when matHilight is set.
 * When enableHilight is true, onShow lays the quad over the element's screen rect each time the
 * element is shown. The quad lives on a child GameObject that shares this element's anchor and
 * sits one GUI layer higher. onShow refreshes the screen rect first, because the quad's size and
 * position are derived from it.
 */
using UnityEngine;


[AddComponentMenu("SimpleGUI/SimpleObjectWithHilight")]
public class SimpleObjectWithHilight : SimpleObject {
    public Material matHilight = null;
    public bool enableHilight = false;
    protected SimpleQuad quadHilight = null;
    
    #region unity_overrides
    //--------------------------------------
    // Unity Overrides
    //--------------------------------------
    public override void init() {
        if (initialized)
            return;

        base.init();

        if (matHilight != null)
            createHilight();
    }
    #endregion


    #region commands
    //--------------------------------------
    // Commands
    //--------------------------------------
    public void setHilighted(bool b) {
        
    }

    void createHilight() { 
        if (matHilight != null) {
            GameObject go = new GameObject("ContainerHilight");
            quadHilight = (SimpleQuad) go.AddComponent(typeof(SimpleQuad));
            quadHilight.mat = matHilight;
            quadHilight.anchorPoint = anchorPoint;
            // One layer above this element, so the highlight sorts on top of it.
            quadHilight.guiLayer = guiLayer + 1;
            quadHilight.relPos = Vector2.zero;
            // Layout is off because onShow places the quad directly from r.
            quadHilight.useAutoLayout = false;
            go.transform.parent = myTransform;
            quadHilight.init();             // must init highlight, object caches screen pos from physical geom
        }
    }

    public override void onShow() {

        if (myRenderer != null) {
            myRenderer.enabled = true;
            calcScreenRect();               // must do this for accurate highlight
        }

        if (quadHilight != null && enableHilight) {
            quadHilight.show(true);
            // r is in screen pixels, so its size is converted to world units for the quad, which
            // is then placed by its upper-left corner.
            quadHilight.setSize(screenSizeToWorldSize(r.getSize()));
            quadHilight.setPositionScreenAbsolute(new Vector2(r.getUpperLeft().x, r.getUpperLeft().y));
        }
    }

    public override void onHide() {

        if (myRenderer != null)
            myRenderer.enabled = false;

        // The quad is hidden whether or not enableHilight is set.
        if (quadHilight != null)
            quadHilight.hide(false);
    }
    #endregion
}
