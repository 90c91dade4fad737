/*
 * Runs a timed digit-matching hacking game for a KeyLock. Each of numCodes pooled quads shows its
 * target digit, and the current quad flashes candidate digits from listNums on a timer. An event
 * while the candidate equals the target moves on to the next quad, and a wrong press or Done fails
 * the game. setKeyLock prepares the state, preShowContents rebuilds the quads and starts runCodes,
 * and runCodes loops until every code is solved or currentCode is forced to 9999. It then unlocks
 * on success, shows the result for a second and returns to the game-tagged GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiHackingPanel : SimpleEventHandler, ContainerListener 
{
	public static GuiHackingPanel instance;
	public SimpleText txtInfo;
	public AudioClip clipSuccess;
	public AudioClip clipFailure;
	protected SimpleGUIElement currentSelection;
	
	protected SimpleGUIContainer myContainer;
	protected KeyLock keyLock;
	
	protected int numCodes;
	protected int currentCode;
	protected float codeInterval;
	protected bool success;
	
	protected SimpleGUIElement[] elements;
	
	protected int currentIndex;
	protected List<int> listNums  = new List<int>();
	
	private void Awake ()
	{
		instance = this;
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null)
		{
			myContainer.setContainerListener(this);
		}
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
		StopCoroutine("runCodes");
	}
	
	public void setKeyLock(KeyLock keyLock)
	{
		this.keyLock = keyLock;
		numCodes = 3;
		currentCode = 0;
		// Higher lock levels shorten the cycle: a level that casts to 2 gives 1.2 - 0.2 = 1.0
		// seconds.
		codeInterval = 1.2f - ((int)keyLock.lockLevel*0.1f);
		success = false;
	}
	
	public void refreshDisplay()
	{
		reset();
		
		elements = new SimpleGUIElement[numCodes];
		for (int i=0; i<numCodes; i++)
		{
			SimpleQuad q = getNextQuad();
			q.containerOrder = i;
			elements[i] = q;
			elements[i].elemInt = Random.Range(0, 10);
			elements[i].elemData1 = string.Empty;
			// Start timers are staggered by 0.2 s per quad: with codeInterval 1.0, the quads start
			// at 1.0, 0.8 and 0.6.
			elements[i].elemFloat = ((float)i * -0.2f) + codeInterval;
			elements[i].setLabelText(string.Empty);
		}
		myContainer.layout();
		
		currentIndex = 0;
		if (numCodes > 0) generateNums(elements[0].elemInt);
		
		txtInfo.getTextElement().setText("Hacking Attempt");
		StopCoroutine("runCodes");
		// Any running copy is stopped first so only one runCodes loop updates the quads.
		StartCoroutine("runCodes");
	}

	protected IEnumerator runCodes()
	{
		while (currentCode < numCodes)
		{
			// Only the current and later quads keep cycling; solved quads keep their last label.
			for (int i=currentCode; i<numCodes; i++)
			{
				if (elements[i].elemFloat <=0)
				{
					// A timer that runs out restarts at a random 1 to 1.4 times codeInterval,
					// still offset by the quad's index.
					elements[i].elemFloat = ((float)i * -0.2f) + Random.Range(codeInterval, codeInterval*1.4f);
					if (i == currentCode)
					{
						// Only the current quad gets a candidate, taken from listNums in turn and
						// wrapping back to the start.
						elements[i].elemData1 = listNums[currentIndex].ToString();
						currentIndex++;
						if (currentIndex >= listNums.Count) currentIndex = 0;
			
						elements[i].gameObject.GetComponent<AudioSource>().Play();
					}
					else
					{
						elements[i].elemData1 = string.Empty;
					}
				}
				
				elements[i].elemFloat -= SimpleGUI.instance.timeDeltaReal;
				elements[i].setLabelText( elements[i].elemInt + "\n" + elements[i].elemData1 );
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
		yield return new WaitForSeconds(1f);
		
		// After the result has been shown for a second, the display goes back to the elements
		// tagged as game GUI.
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}
	
	protected SimpleQuad getNextQuad()
	{
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}
	
	protected void reset()
	{
		myContainer.resetGuiPool();
	}
		
	protected void generateNums(int targetNum)
	{
		listNums.Clear();
		while (listNums.Count < 4)
		{
			int rndNum = Random.Range(0, 10);
			if (rndNum != targetNum && !listNums.Contains(rndNum)) 
				listNums.Add(rndNum);
		}
		// The result is five distinct digits: four that differ from the target, plus the target
		// inserted at index 0 to 3.
		listNums.Insert(Random.Range(0, listNums.Count), targetNum);

	}
	
	//--- Begin SimpleEventHandler
	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "Done")
		{
			Debug.Log("done pressed");
			success = false;
			// 9999 is above numCodes, so runCodes ends as a failure and later presses fail the
			// earlier checks.
			currentCode = 9999;
			SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipFailure);
			return;
		}
		if (elements == null || currentCode >= elements.Length) return;
		
		// A press while the current quad shows no candidate is ignored.
		if (elements != null && currentCode < 9999 && !success && Util.isValid(elements[currentCode].elemData1))
		{
			int tryNum = int.Parse(elements[currentCode].elemData1);
			if (tryNum == elements[currentCode].elemInt)
			{
				currentCode++;
				GetComponent<AudioSource>().Play();
				if (currentCode >= numCodes)
				{
					success = true;
					SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipSuccess);
				}
				else
				{
					// Fresh candidates are made around the next quad's target.
					generateNums(elements[currentCode].elemInt);
				}
			}
			else
			{
				success = false;
				currentCode = 9999;	
				SoundPoolMgr.instance.playClip(GameActorPlayer.instance.gameObject, clipFailure);
			}
		}
	}
	//--- End SimpleEventHandler
	
	//--- Begin ContainerListener interface
	public void selectionChanged(SimpleGUIContainer container)
	{
	}
	//--- End ContainerListener interface
}
