/*
 * Axis-aligned rectangle stored as a lower-left corner plus width and height, with right and top
 * kept in step; y grows upward. The containment tests and corner accessors read these values,
 * while merge and expand grow the rectangle in place and then recompute width and height from the
 * edges.
 */
using UnityEngine;

public class RectLL{

	public float left;		// x left
	public float bottom;    // y down
	public float right;     //x right
	public float top;       //y top
	private float width;
	private float height;


	public RectLL(float left,  float bottom, float width, float height){
		this.left = left;
		this.bottom = bottom;
		this.width = width;
		this.height = height;
				
		right = left + width;
		top = bottom + height;
	}

	public void Set(float left, float bottom, float width, float height){
		this.left = left;
		this.bottom = bottom;
		this.width = width;
		this.height = height;
		
		right = left + width;
		top = bottom + height;
	}
	
	/// <summary>
	/// Edges are inclusive: with left 0 and width 10, x values of 0 and 10 both count as inside.
	/// </summary>
	public bool Contains(Vector2 pos){
		if (pos.x >= left && pos.x <= left+width && pos.y >= bottom && pos.y <= bottom+height) {
			return true;
		}
		
		return false;
	}
	
	public bool Contains(float x, float y){
		
		if (x >= left && x <= left+width && y >= bottom && y <= bottom+height) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Widens the test by the border on each side, so a 10-wide rect at left 0 with borderSizeX 2
	/// accepts x from -2 to 12.
	/// </summary>
	public bool ContainsWithBorder(Vector2 pos, int borderSizeX, int borderSizeY){
		if (pos.x >= left-borderSizeX && pos.x <= left+width+borderSizeX && pos.y >= bottom-borderSizeY && pos.y <= bottom+height+borderSizeY) {
			return true;
		}
		
		return false;
	}
	
	public Vector2 getCenter(){
		return new Vector2(left+width/2, bottom+height/2);
	}
	
	public Vector2 getLowerLeft(){
		return new Vector2(left, bottom);
	}
	public Vector2 getUpperLeft(){
		return new Vector2(left, bottom+height);
	}
	
	public Vector2 getLowerRight(){
		return new Vector2(left+width, bottom);
	}
	
	public Vector2 getLowerRightOffsetY(float offset){
		return new Vector2(left+width, bottom+offset);
	}
	
	public Vector2 getUpperRight(){
		return new Vector2(left+width, bottom+height);
	}
	public Vector2 getUpperRightWithOffset(Vector2 offset){
		return new Vector2(left+width+offset.x, bottom+height+offset.y);
	}
	
	public Vector2 getSize(){
		return new Vector2(width, height);
	}
	
	public Vector2 getHalfSize(){
		return new Vector2(width*0.5f, height*0.5f);
	}
	
	public float getWidth(){
		return width;
	}
	
	public float getHeight(){
		return height;
	}
	
	/// <summary>
	/// Grows this rectangle to the bounding box of both; for example, (0,0,10,10) merged with left
	/// 5, bottom -3, width 10, height 4 gives left 0, bottom -3, right 15, top 10, so width 15 and
	/// height 13.
	/// </summary>
	public void merge(RectLL r){
		Vector2 pos = r.getLowerLeft();
		Vector2 pos2 = r.getUpperRight();
		Vector2 pos3 = getUpperRight();
		
		if (pos.x < left) {
			left = pos.x;
		}
		
		if (pos.y < bottom) {
			bottom = pos.y;
		}
		
		if (pos2.x > pos3.x){
			right = pos2.x;
		}
		
		if (pos2.y > pos3.y){
			top = pos2.y;
		}
		
		width = right - left;
		height = top - bottom;
	}
	
	/// <summary>
	/// Only right and bottom move, so the rect grows toward +x and -y while left and top stay
	/// fixed: (0,0,10,10) expanded by 2 becomes left 0, bottom -2, width 12, height 12.
	/// </summary>
	public void expand(float size){
		right += size;
		bottom -= size;
		
		width = right - left;
		height = top - bottom;
	}
	
	public void expand(float sizeX, float sizeY){
		right += sizeX;
		bottom -= sizeY;
		
		width = right - left;
		height = top - bottom;
	}
	
	public override string ToString(){
		return "RectLL: " + (int)left + ", " + (int)bottom + ", " + (int)width + "," + (int)height;
	}

}
