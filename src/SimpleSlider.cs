using UnityEngine;
using System;
using System.Collections.Generic;


[AddComponentMenu("SimpleGUI/SimpleSlider")]
public class SimpleSlider : SimpleQuad {

    public GameObject objHandler = null;
    public InputHandler.ControllerInput controlAxis = InputHandler.ControllerInput.NONE;    // optional axis control
    public InputHandler.ControllerInput controlAxis2 = InputHandler.ControllerInput.NONE;   // optional axis2 control
    public float controlStep = 0.0f;

    public Material matSliderButton = null;
    public Vector2 uvSliderButton = Vector2.zero;
    public Vector2 uvSliderSize = new Vector2(1.0f, 1.0f);

    protected float screenSizeSlider;
    protected float sliderHalfScreenSize;
    private float scratchAxisValue;

    protected SimpleQuad btnSlider = null;
    protected Transform tButton;

    protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();


    #region unity_overrides
    //--------------------------------------
    // Unity Overrides
    //--------------------------------------
    public override void init() {
        if (initialized)
            return;

        Vector2 screenSizeSlider = this.size;
        base.init();

        if (sizeIsScreenRel)
            screenSizeSlider = this.size;

        // if handler object then grab handlers
        if (objHandler != null) {
            SimpleEventHandler[] seh = objHandler.GetComponents<SimpleEventHandler>();
            foreach (SimpleEventHandler e in seh)
                btnHandlers.Add(e);
        }

        // also grab them from ourselves
        SimpleEventHandler[] seh1 = this.gameObject.GetComponents<SimpleEventHandler>();
        foreach (SimpleEventHandler e in seh1)
            btnHandlers.Add(e);

        if (btnHandlers.Count < 1)
            print("Warning no button handlers for slide : " + this.gameObject.name);

        // add ourself to the simple gui
        SimpleGUI.instance.addElement(this, true);

        // create slider button
        GameObject go = new GameObject("SliderButton");
        this.tButton = go.transform;
        btnSlider = (SimpleQuad) go.AddComponent(typeof(SimpleQuad));
        if (matSliderButton != null)
            btnSlider.mat = matSliderButton;
        else
            btnSlider.mat = mat;

        btnSlider.anchorPoint = AnchorPoint.CENTER;        // manual center, since moving button relative to parent
        btnSlider.guiLayer = guiLayer;
        btnSlider.relPos = Vector2.zero;
        btnSlider.useAutoLayout = false;                    // manual center, since moving button relative to parent
        btnSlider.size = new Vector2(screenSizeSlider.y, screenSizeSlider.y);

        btnSlider.uvLL = uvSliderButton;
        btnSlider.uvSize = uvSliderSize;
        btnSlider.isEnabled = isEnabled;

        tButton.parent = myTransform;
        btnSlider.init();       // must init switch before mesh renderer is valid

        // increment to be on top of slider
        btnSlider.getMeshRenderer().material.renderQueue += 1;  // render queue of visuals can help with sorting issues in 3d ortho

        tButton.parent = myTransform;
        tButton.localPosition = Vector3.zero;

        sliderHalfScreenSize = btnSlider.r.getWidth() * 0.5f;

        updateSlider(elemFloat);
    }

    public override void calcScreenRect() {
        // convert all vectors to screenspace
        screenLL = (Vector2) myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
        screenUR = (Vector2) myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));

        r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
    }
    #endregion


    #region commands
    //--------------------------------------
    // Commands
    //--------------------------------------
    public override void onShow() {
        this.meshRenderer.enabled = true;
        btnSlider.getMeshRenderer().enabled = true;
        calcScreenRect();            // must do this everytime show is called since screen resolution can change
        updateSlider(elemFloat);

        if (btnHandlers != null) {
            foreach (SimpleEventHandler e in btnHandlers)
                e.onShowElement(this);      // notify
        }
    }

    public override void onHide() {
        this.meshRenderer.enabled = false;
        btnSlider.getMeshRenderer().enabled = false;
    }

    public void updateSlider(float t) {
        elemFloat = Mathf.Clamp(t, 0, 1);	    // make sure you clamp!
        Vector2 pos = getCurrentScreenPos();		// get latest screen pos
        float x = Mathf.Lerp(screenLL.x + sliderHalfScreenSize, screenUR.x - sliderHalfScreenSize, elemFloat);
        btnSlider.setPositionScreenAbsolute(new Vector2(x, pos.y));
    }

    public void updateFromScreenPos(Vector2 screenPos) {
        Vector2 touchPos = screenPos;
        float xMin = screenLL.x + sliderHalfScreenSize;
        float xMax = screenUR.x - sliderHalfScreenSize;

        // clip
        if (touchPos.x < xMin)
            touchPos.x = xMin;
        if (touchPos.x > xMax)
            touchPos.x = xMax;

        float fOut = (touchPos.x - xMin) / (xMax - xMin);
        updateSlider(fOut);
    }

    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId) {
        updateFromScreenPos(pos);

        // by default, lets force continuous updating
        foreach (SimpleEventHandler e in btnHandlers)
            e.onEvent(this);
        return true;
    }

    public override bool processReleased(Vector2 pos, int fingerId) {
        updateFromScreenPos(pos);

        // by default, lets force an event on released so we know we moved
        foreach (SimpleEventHandler e in btnHandlers)
            e.onEvent(this);
        return true;
    }

    public override void processController() {
        if (controlAxis != InputHandler.ControllerInput.NONE) {
            if (!processControllerAxis(controlAxis)) {            // see if primary handled it
                if (controlAxis2 != InputHandler.ControllerInput.NONE) {
                    processControllerAxis(controlAxis2);            // otherwise try secondary as well
                }
            }
        }
    }

    protected virtual bool processControllerAxis(InputHandler.ControllerInput axis) {
        if (isContainerSelection() && InputHandler.instance.mapControllerInput[axis].getAxisDiscrete() != 0) {

            if (this.controlStep != 0.0f)
                updateSlider(elemFloat + InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval() * this.controlStep);    // center axis
            else
                updateSlider(elemFloat + InputHandler.instance.mapControllerInput[axis].getAxis() * SimpleGUI.instance.timeDeltaReal);    // center axis

            foreach (SimpleEventHandler e in btnHandlers)
                e.onEvent(this);

            return true;
        }
        return false;
    }
    #endregion
}
