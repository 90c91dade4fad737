using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleQuad")]
public class SimpleQuad : SimpleGUIMesh {
    
    #region ints_floats
    //--------------------------------------
    // Ints/Floats
    //--------------------------------------
    public static float factor43 = 0.8f;
    public static float factor169 = 1.3f;
    public static bool adjustSizeForScreenRatio = true;
    #endregion


    #region unity_overrides
    //--------------------------------------
    // Unity Overrides
    //--------------------------------------
    public override void init() {
        if (initialized)
            return;

        float ratio = (float) Screen.width / (float) Screen.height;     // ratio is width / height

        base.init();

        initMeshSize();

        // adjust size for screen aspect
        if (adjustSizeForScreenRatio && !sizeIsScreenRel) {
            float factor = 1.0f;
            if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9)
                factor = factor169;
            else if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
                factor = factor43;

            size *= factor;
        }

        if (sizeIsScreenRel) {

            size.x = size.x * SimpleGUI.ORTHO_SIZE * 2.0f * (ratio);
            size.y = size.y * SimpleGUI.ORTHO_SIZE * 2.0f;
            
            // set size of quad according to screen size
            if (size.x == 0.0f)
                size.x = size.y;
            if (size.y == 0.0f)
                size.y = size.x;
        }

        createQuad();

        // add ourself to the simple gui
        SimpleGUI.instance.addElement(this, false);
    }
    #endregion


    #region get/set
    //--------------------------------------
    // Getters/Setters
    //--------------------------------------
    public void createQuad() {
        createMesh();               // create and update the mesh
        updateQuadGeometry();
        updatePosition();           // important: update position so screen ll properly calc'ed for touch
    }

    public void updateQuadGeometry() {
        allocateQuads(1);
        Vector2 ll = new Vector2(-0.5f * size.x, -0.5f * size.y);
        Vector2 ur = new Vector2(0.5f * size.x, 0.5f * size.y);
        addQuad(uvLL, uvLL + uvSize, ll, ur);
        updateMesh();
    }

    public override void calcScreenRect() {

        // convert all vectors to screenspace
        screenLL = (Vector2) myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
        screenUR = (Vector2) myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));

        r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
    }

    public void setSize(Vector2 newSize) {
        this.size = newSize;
        updateQuadGeometry();
    }

    // quad scaling
    public void meshScaleParametric(Vector2 currentScale) {
        // just one quad
        allocateQuads(1);

        // create base quad for vert info
        Vector2 ll = new Vector2(-0.5f * size.x, -0.5f * size.y);		// by default extents grow 50% in each direction
        Vector2 ur = ll + new Vector2(size.x * currentScale.x, size.y * currentScale.y);		// scaling only grows in the positive direction, not symmetrical

        // uvs
        Vector2 uvr = new Vector2(uvSize.x * currentScale.x, uvSize.y * currentScale.y);

        // add to mesh!
        addQuad(uvLL, uvLL + uvr, ll, ur);
        updateMesh();

        calcScreenRect();
    }

    // quad scaling
    public void meshScaleParametricLeftToRight(Vector2 currentScale) {
        // just one quad
        allocateQuads(1);

        // create base quad for vert info
        Vector2 ur = new Vector2(0.5f * size.x, 0.5f * size.y);		                                        // by default extents grow 50% in each direction
        Vector3 ll = (Vector3) (ur - new Vector2(size.x * currentScale.x, size.y * currentScale.y));		// scaling only grows in the positive direction, not symmetrical

        // uvs
        Vector2 uvr = new Vector2(uvSize.x * currentScale.x, uvSize.y * currentScale.y);

        // add to mesh!
        addQuad((uvLL + uvSize) - uvr, uvLL + uvSize, (Vector2) ll, ur);
        updateMesh();

        calcScreenRect();
    }

    public override void updateUVs(Vector2 lowerLeftUV, Vector2 upperRightUV) {
        myUv[0] = new Vector2(lowerLeftUV.x, lowerLeftUV.y);
        myUv[1] = new Vector2(lowerLeftUV.x, upperRightUV.y);
        myUv[2] = new Vector2(upperRightUV.x, upperRightUV.y);
        myUv[3] = new Vector2(upperRightUV.x, lowerLeftUV.y);
    }
    #endregion
}
