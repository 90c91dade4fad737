/*
 * Provides a connect-the-matching-nodes hacking game with a 15-second limit per round, drawn with
 * Vectrosity lines. VectorLinePool reuses lines by turning their renderers on and off and creates
 * a new arrow-capped line only when all are in use. It also has a helper that cuts a polyline to a
 * fraction of its length. GuiHackingPanel2 shuffles its node meshes each round and gets positions
 * from GuiHackingCapture. onActivated starts a line on a node with elemInt >= 0, onActiveContinued
 * drags it, and onDeactivated keeps it only if it is released on another node with the same
 * elemInt. runLines polls each frame for completion, timeout or Done, then unlocks on success and
 * returns to the game GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;

public class VectorLinePool
{
	protected Material lineMaterial;
	protected float lineWidth=0;
	protected List<VectorLine> listLines = new List<VectorLine>();
	
	public VectorLinePool(Material lineMaterial, float lineWidth)
	{
		this.lineMaterial = lineMaterial;
		this.lineWidth = lineWidth;
	}
	
	public VectorLine getLine()
	{
		foreach (VectorLine line in listLines)
		{
			// A disabled renderer marks a free line; hideLine and clearLines are what disable it.
			if (!line.vectorObject.GetComponent<Renderer>().enabled)
			{
				line.vectorObject.GetComponent<Renderer>().enabled = true;
				return line;
			}
		}
		
		Vector2[] emptyPoints = new Vector2[2];
		emptyPoints[0] = Vector2.zero;
		emptyPoints[1] = Vector2.zero;
		VectorLine newLine = new VectorLine("LinePool" + listLines.Count, emptyPoints, lineMaterial, this.lineWidth, LineType.Continuous);
		newLine.endCap = "Arrow";
		newLine.ZeroPoints();
		newLine.Draw();
		newLine.vectorObject.transform.parent = GameMgr.instance.transform;
		// Lines are parented to GameMgr and kept across scene loads, so pooled lines outlive a
		// scene change.
		GameObject.DontDestroyOnLoad(newLine.vectorObject);
		listLines.Add(newLine);
		
		return newLine;
	}
	
	public void clearLines()
	{
		foreach (VectorLine line in listLines)
		{
			hideLine(line);
		}
	}
	
	public void hideLine(VectorLine line)
	{
		line.ZeroPoints();
		line.Draw();
		line.vectorObject.GetComponent<Renderer>().enabled = false;
	}
	
	public void setLinePoints(VectorLine line, Vector2 p1, Vector2 p2)
	{
		// The line is resized only when it does not already hold two points; both ends are then
		// overwritten and redrawn.
		if (line.points2.Length == 2)
		{
			line.points2[0] = p1;
			line.points2[1] = p2;
		}
		else
		{
			line.Resize(2);
			line.points2[0] = p1;
			line.points2[1] = p2;
		}
		line.Draw();
	}
	
	public void setLinePoints(VectorLine line, List<Vector2> points)
	{
		if (points.Count < 2)
		{
			// just clear it
			line.ZeroPoints();
			Debug.LogWarning("set line points is less than 2 points!!");
			return;
		}
		// Points are replaced even on a hidden line, but the line is redrawn only while its
		// renderer is enabled.
		line.Resize(points.ToArray());
		
		if (line.vectorObject.GetComponent<Renderer>().enabled)
		{
			line.Draw();
		}
	}
	
	/// <summary>
	/// This returns the part of the polyline that covers fraction t of its length, ending at an
	/// interpolated point. For (0,0),(10,0),(10,10) with t 0.75, the total is 20 and the arc is 15.
	/// The first segment falls short at 10, the second reaches 20 with tSeg 0.5, and the result is
	/// (0,0),(10,0),(10,5). If no segment reaches the arc, as with t above 1 or fewer than two
	/// points, the result is just Vector2.zero.
	/// </summary>
	public static List<Vector2> getNormalizedLinePoints(List<Vector2> points, float t)
	{
		// calculate total arc length
		float totalLength = 0;
		for (int i = 0; i < points.Count-1; i++)
		{
			totalLength += Vector2.Distance(points[i], points[i+1]);
		}
		
		float arcLength = t * totalLength;
		float currLength = 0;
		int numNormalizedPointsToCopy = 0;
		Vector2 lastPoint = Vector2.zero;
		List<Vector2> newList = new List<Vector2>();
		// get the segment in which the arc length lies
		for (int i = 0; i < points.Count-1; i++)
		{
			float segLength = Vector2.Distance(points[i], points[i+1]);
			// find segment with arc
			if (segLength+currLength >= arcLength)
			{
				// found last segment
				// find normalized segment
				numNormalizedPointsToCopy = i+1;
				float tSeg = (arcLength - currLength)/segLength;
				lastPoint = Vector2.Lerp(points[i], points[i+1], tSeg);
				break;
			}
			else
			{
				currLength += segLength;
			}
		}
		
		// add all the points up to the last segment
		for (int i = 0; i < numNormalizedPointsToCopy; i++)
		{
			newList.Add(points[i]);
		}
		newList.Add(lastPoint);
		
		return newList;
	}	
	
}


public class GuiHackingPanel2 : SimpleEventHandler, ContainerListener
{
	public static GuiHackingPanel2 instance;
	public SimpleText txtInfo;
	public SimpleText txtTimeRemaining;
	public AudioClip clipConnect;
	public AudioClip clipFailConnect;
	public AudioClip clipSuccess;
	public AudioClip clipFailure;
	
	public SimpleGUIMesh[] elements;
	public Material lineMaterial;
	public Texture2D frontTex;
	public Texture2D backTex;
	protected SimpleGUIElement currentSelection;
	
	protected SimpleGUIContainer myContainer;
	protected KeyLock keyLock;
	
	protected VectorLinePool linePool;
	protected VectorLine lineCurrent;
	protected Vector2 posStart;
	protected int numSets = 1;
	protected bool success;
	protected int currentSet;
	protected SimpleGUIMesh elemStart;
	
	protected float timeMustFinish;
	
	private void Awake ()
	{
		instance = this;
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
	}
	
	void Start()
	{
		// linePool exists only after Start, and resetContainer and the input callbacks depend on
		// it.
		linePool = new VectorLinePool(lineMaterial, 16f);
		VectorLine.SetEndCap ("Arrow", EndCap.Both, lineMaterial, frontTex, backTex);
	}
	
	public void preShowContents(SimpleGUIContainer container)
	{
		refreshDisplay();
	}
	public void postShowContents(SimpleGUIContainer container)
	{
	}
	
	public void preHideContents(SimpleGUIContainer container)
	{
		// Stopping by name works because refreshDisplay starts runLines by name.
		StopCoroutine("runLines");
	}
	
	public void setKeyLock(KeyLock keyLock)
	{
		this.keyLock = keyLock;
		currentSet = 0;
		success = false;
	}
	
	public void refreshDisplay()
	{
		resetContainer();		
		
		txtInfo.getTextElement().setText("Hacking Attempt");
		StopCoroutine("runLines");
		StartCoroutine("runLines");
	}

	protected void resetContainer()
	{
		// Each round, including the rebuild after a finished set, restarts the deadline at 15
		// seconds from now.
		timeMustFinish = Time.time + 15;
		
		linePool.clearLines();
		for (int i=0; i<elements.Length; i++)
		{
			elements[i].elemFloat = 0;
			// Nodes with elemInt >= 0 can be matched and start yellow; negative nodes are red and
			// are never checked for completion.
			if (elements[i].elemInt >= 0)
			{
				elements[i].setColor(Color.yellow);
			}
			else
			{
				elements[i].setColor(Color.red);
			}
			elements[i].updateMesh();
		}
		
		// 100 random swaps of containerOrder shuffle the node positions before layout; a swap
		// where a equals b changes nothing.
		for (int i=0; i<100; i++)
		{
			int a = Random.Range(0, elements.Length);
			int b = Random.Range(0, elements.Length);
			int temp = elements[a].containerOrder;
			elements[a].containerOrder = elements[b].containerOrder;
			elements[b].containerOrder = temp;
		}
		myContainer.layout();
	}

	protected IEnumerator runLines()
	{
		bool done=false;
		while (!done)
		{
			float timeRemaining = timeMustFinish - Time.time;
			// The remaining time is clamped only for display; expiry is checked against Time.time
			// below.
			if (timeRemaining < 0) timeRemaining = 0;
			txtTimeRemaining.setText(timeRemaining.ToString("0.0"));
			
			// see if finished current game
			if (currentSet >= numSets)
			{
				success = true;
				done = true;
			}
			// check to see if time has expired
			else if (Time.time >= timeMustFinish)
			{
				done = true;
			}
			else
			{
				// check to complete set
				bool finished = true;
				for (int i=0; i<elements.Length; i++)
				{
					// if we found an unfinished line that has some indicator, then still working
					if (elements[i].elemInt >= 0 && elements[i].elemFloat <= 0)
					{
						finished = false;
					}
				}
				
				if (finished)
				{
					// numSets is 1, so the first finished set lets the next pass report success.
					currentSet++;
					SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipSuccess);
					
					// we've completed the current system
					yield return new WaitForSeconds(1);
					// The board is rebuilt and the timer restarted before the next pass checks
					// currentSet.
					resetContainer();
				}
			}
			yield return null;
		}
		
		if (success)
		{
			keyLock.unlock();
			txtInfo.getTextElement().setText("Hacking Attempt\nSuccess!");
		}
		else
		{
			txtInfo.getTextElement().setText("Hacking Attempt\nFailed");
		}
		
		// wait a little if we failed
		if (!success) yield return new WaitForSeconds(1);
		
		linePool.clearLines();
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}
	
	//--- Called by Input Capture
	public void onActivated(Vector2 pos)
	{
		if (lineCurrent != null)
		{
			linePool.hideLine(lineCurrent);
			lineCurrent = null;
		}
			
		bool lineFound = false;
		bool playSound = false;
		for (int i=0; i<elements.Length; i++)
		{
			// Node rects are hit-tested with borders of 2.5% of screen width and 4% of height,
			// cast to int: 48 and 43 pixels at 1920x1080.
			if (elements[i].r.ContainsWithBorder(pos, (int)(Screen.width*0.025f), (int)(Screen.height*0.04f)))
			{
				playSound = true;
				// The first node under the touch with elemInt >= 0 starts the line. Touching only
				// red nodes plays the fail-connect sound.
				if (elements[i].elemInt >= 0)
				{
					lineCurrent = linePool.getLine();
					elemStart = elements[i];
					posStart = elements[i].r.getCenter();
					lineFound = true;
					break;
				}
			}
		}
		
		if (playSound)
		{
			if (lineFound)
			{
				SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipConnect);
			}
			else
			{
				SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipFailConnect);
			}
		}
	}
	
	public void onActiveContinued(Vector2 pos, Vector2 posDelta)
	{
		if (lineCurrent != null)
		{
			linePool.setLinePoints(lineCurrent, posStart, pos);
		}
	}
	
	public void onDeactivated(Vector2 pos)
	{
		if (lineCurrent != null)
		{
			bool connect = false;
			for (int i=0; i<elements.Length; i++)
			{
				// The release has to land on a node other than the start node with the same
				// elemInt. Every such node under it is marked, and the line ends at the last one
				// checked.
				if (elements[i] != elemStart && elements[i].r.ContainsWithBorder(pos,
						(int)(Screen.width*0.025f), (int)(Screen.height*0.04f)))
				{
					if (elements[i].elemInt == elemStart.elemInt)
					{
						linePool.setLinePoints(lineCurrent, posStart, elements[i].r.getCenter());
						elements[i].setColor(Color.cyan);
						elements[i].updateMesh();
						
						elemStart.setColor(Color.cyan);
						elemStart.updateMesh();
						
						elements[i].elemFloat = 1f;
						
						elemStart.elemFloat = 1f;
						
						SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipConnect);
						
						connect = true;
					}
				}
			}
			
			// A failed release hides the line at once, which returns it to the pool.
			if (!connect)
			{
				SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipFailConnect);
				linePool.hideLine(lineCurrent);
			}
		}
		// This is cleared in every case; a connected line stays visible until clearLines.
		lineCurrent = null;
	}
	
	public void onReleased(Vector2 pos)
	{
	}
	
	//--- Begin SimpleEventHandler
	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "Done")
		{
			Debug.Log("done pressed");
			success = false;
			// Moving the deadline to now ends runLines on its next pass through the time check,
			// unless the set count is already reached.
			timeMustFinish = Time.time;
			SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipFailure);
			linePool.clearLines();
			return;
		}
	}
	//--- End SimpleEventHandler
	
	//--- Begin ContainerListener interface
	public void selectionChanged(SimpleGUIContainer container)
	{
	}
	//--- End ContainerListener interface
}
