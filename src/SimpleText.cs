/*
 * Displays a text label built from one or two TextMesh children: the main text and, unless turned
 * off, a black copy offset down-right as a drop shadow. create or init makes the meshes from the
 * style prefab, registers the element with SimpleGUI and pushes the current text. setText can wrap
 * the text when autoSplitLineLength is set. It can also put a rich-text quad in front that shows a
 * controller button icon from a second material. Most changes are copied to the shadow, but
 * setTextColor is not. onShow can reveal the text one character at a time, and AnimateTextAlpha
 * fades it through a list of colors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleText")]
public class SimpleText : SimpleGUIElement
{
	/// <summary>
	/// When true, a second black TextMesh is made behind the main one; init forces it off on
	/// DEVICE_GEN1 devices.
	/// </summary>
	public bool createShadow;

	public SimpleGUI.TextStyle textStyle;

	public string text;

	/// <summary>
	/// Maximum characters per line when setText word-wraps; 0 turns wrapping off.
	/// </summary>
	public int autoSplitLineLength;

	/// <summary>
	/// When set, onShow reveals the text one character per step through doStutterText.
	/// </summary>
	public bool stutterText;

	/// <summary>
	/// Played on each revealed character. It also sets the step delay: 0.05 s with a clip, 0.01 s
	/// without.
	/// </summary>
	public AudioClip clipStutterText;

	public SimpleGUIElement.LabelPos labelPos;

	public TextAlignment textAlignment = TextAlignment.Center;

	/// <summary>
	/// Optional object whose SimpleEventHandler components are added to refreshHandlers in init.
	/// </summary>
	public GameObject objHandler;

	/// <summary>
	/// Enables the controller button icon; getButtonMat returns null without it.
	/// </summary>
	public bool showControllerLabel;

	/// <summary>
	/// If set, names the icon material directly and takes priority over the parent button's control
	/// input.
	/// </summary>
	public string matRichTextName;

	protected TextMesh textMesh;

	protected MeshRenderer meshRenderer;

	protected TextMesh textMeshShadow;

	protected MeshRenderer meshRendererShadow;

	/// <summary>
	/// Resources path of the icon material chosen in createText, or null when no icon is shown.
	/// setText checks it to decide whether to add a quad tag.
	/// </summary>
	protected string btnMatName;

	/// <summary>
	/// Handlers notified through onShowElement each time the element is shown.
	/// </summary>
	protected List<SimpleEventHandler> refreshHandlers;

	protected string baseBtnName;

	/// <summary>
	/// Last string passed to setText before wrapping. onShow and doStutterText use it to keep the
	/// full text while only a prefix is visible.
	/// </summary>
	private string rawText;

	/// <summary>
	/// Incremented each time a stutter starts. A running doStutterText stops once this no longer
	/// matches the id it captured.
	/// </summary>
	private int stutterId;

	public SimpleText() : base()
	{
		this.createShadow = true;
		this.textAlignment = TextAlignment.Center;
		this.refreshHandlers = new List<SimpleEventHandler>();
		this.baseBtnName = "gui/nvidia/";
	}

	/// <summary>
	/// Shortcut for a shadowed label in TextStyle1.
	/// </summary>
	public static SimpleText create(string txt)
	{
		return SimpleText.create(txt, true, SimpleGUI.TextStyle.TextStyle1);
	}

	/// <summary>
	/// Creates a new GameObject under the SimpleGUI root and fills the fields before init, so init
	/// sees the requested text, shadow and style. It then reports the object to SimpleGUI.
	/// </summary>
	public static SimpleText create(string txt, bool createShadow, SimpleGUI.TextStyle textStyle)
	{
		GameObject gameObject = new GameObject("SimpleText");
		gameObject.transform.parent = SimpleGUI.instance.transform;
		SimpleText simpleText = gameObject.AddComponent<SimpleText>();
		simpleText.text = txt;
		simpleText.createShadow = createShadow;
		simpleText.textStyle = textStyle;
		simpleText.init();
		SimpleGUI.instance.notifyGuiObject(gameObject);
		return simpleText;
	}

	public override void init()
	{
		// This check runs before the initialized guard, so the shadow stays off on this device
		// generation even when init is called again.
		if (GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN1)
		{
			this.createShadow = false;
		}
		// setText, setTextAnchor and setTextAlignment each call init first, and init reaches them
		// through createText and setText. This early return keeps the setup from running again
		// once initialized is set.
		if (this.initialized)
		{
			return;
		}
		base.init();
		if (this.objHandler != null)
		{
			SimpleEventHandler[] handlers = this.objHandler.GetComponents<SimpleEventHandler>();
			for (int i = 0; i < handlers.Length; i++)
			{
				SimpleEventHandler handler = handlers[i];
				this.refreshHandlers.Add(handler);
			}
		}
		SimpleEventHandler[] ownHandlers = base.gameObject.GetComponents<SimpleEventHandler>();
		for (int j = 0; j < ownHandlers.Length; j++)
		{
			SimpleEventHandler handler = ownHandlers[j];
			this.refreshHandlers.Add(handler);
		}
		// Registers with SimpleGUI before the meshes exist; the text meshes are created next and
		// filled with the current text.
		SimpleGUI.instance.addElement(this, false);
		this.createText();
		this.setText(this.text);
	}

	/// <summary>
	/// Returns the Resources path of the controller icon material, or null for no icon. An icon
	/// needs showControllerLabel and at least one joystick name. matRichTextName then takes
	/// priority; otherwise the parent button's controlBtnPress must be one of six listed inputs,
	/// and its enum name is appended to baseBtnName. NONE, any other input or a missing parent
	/// gives null.
	/// </summary>
	protected string getButtonMat(SimpleButton btnParent)
	{
		if (!this.showControllerLabel)
		{
			return null;
		}
		if (Input.GetJoystickNames().Length < 1)
		{
			return null;
		}
		if (Util.isValid(this.matRichTextName))
		{
			return this.baseBtnName + this.matRichTextName;
		}
		if (btnParent == null)
		{
			return null;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.NONE)
		{
			return null;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnLeft)
		{
			return this.baseBtnName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnRight)
		{
			return this.baseBtnName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnUp)
		{
			return this.baseBtnName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnDown)
		{
			return this.baseBtnName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.RBumper)
		{
			return this.baseBtnName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnRStick)
		{
			return this.baseBtnName + btnParent.controlBtnPress;
		}
		return null;
	}

	/// <summary>
	/// Renderer.material gives each renderer its own material copy, so the render queue and color
	/// changes stay local. The main text sits 3 queue steps above the prefab material and the
	/// shadow 2 steps, so the shadow draws first and the main text draws over it.
	/// </summary>
	public void createText()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(SimpleGUI.instance.getTextPrefab(this.textStyle)) as GameObject;
		SimpleGUI.instance.notifyGuiObject(gameObject);
		gameObject.transform.parent = this.myTransform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.layer = base.gameObject.layer;
		this.meshRenderer = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		this.textMesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		this.meshRenderer.material.renderQueue += 3;
		SimpleButton simpleButton = null;
		// Only a parent SimpleButton supplies a control input; with no parent, btnMatName keeps
		// whatever value it already had.
		if (this.transform.parent != null)
		{
			simpleButton = this.transform.parent.GetComponent<SimpleButton>();
			this.btnMatName = this.getButtonMat(simpleButton);
		}
		if (this.btnMatName != null)
		{
			// The icon material goes in slot 1 to match the material=1 index in the quad tag that
			// setText builds, and slot 0 keeps the font material. A failed Resources.Load is only
			// logged, and the null slot is still assigned.
			Material[] btnMaterials = new Material[2];
			btnMaterials[0] = this.meshRenderer.materials[0];
			btnMaterials[1] = (Resources.Load(this.btnMatName) as Material);
			Debug.Log("Loading button image: " + this.btnMatName);
			if (btnMaterials[1] == null)
			{
				Debug.Log("Button material is null:");
			}
			this.meshRenderer.materials = btnMaterials;
		}
		if (this.createShadow)
		{
			gameObject = (UnityEngine.Object.Instantiate(SimpleGUI.instance.getTextPrefab(this.textStyle)) as GameObject);
			SimpleGUI.instance.notifyGuiObject(gameObject);
			gameObject.transform.parent = this.myTransform;
			// The shadow is shifted 0.03 units right and down in local space.
			gameObject.transform.localPosition = new Vector3(0.03f, -0.03f, 0f);
			gameObject.layer = base.gameObject.layer;
			this.meshRendererShadow = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
			this.textMeshShadow = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
			this.meshRendererShadow.material.renderQueue += 2;
			this.meshRendererShadow.material.color = Color.black;
			if (this.btnMatName != null)
			{
				Material[] shadowMaterials = new Material[2];
				shadowMaterials[0] = this.meshRendererShadow.materials[0];
				shadowMaterials[1] = (Resources.Load(this.btnMatName) as Material);
				this.meshRendererShadow.materials = shadowMaterials;
			}
		}
		// Maps labelPos to the matching TextAnchor; any other value leaves the prefab's anchor
		// unchanged.
		if (this.labelPos == SimpleGUIElement.LabelPos.CENTER)
		{
			this.setTextAnchor(TextAnchor.MiddleCenter);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.RIGHT)
		{
			this.setTextAnchor(TextAnchor.MiddleRight);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LEFT)
		{
			this.setTextAnchor(TextAnchor.MiddleLeft);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.UPPER_CENTER)
		{
			this.setTextAnchor(TextAnchor.UpperCenter);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.UPPER_RIGHT)
		{
			this.setTextAnchor(TextAnchor.UpperRight);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.UPPER_LEFT)
		{
			this.setTextAnchor(TextAnchor.UpperLeft);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LOWER_CENTER)
		{
			this.setTextAnchor(TextAnchor.LowerCenter);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LOWER_RIGHT)
		{
			this.setTextAnchor(TextAnchor.LowerRight);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LOWER_LEFT)
		{
			this.setTextAnchor(TextAnchor.LowerLeft);
		}
		this.setTextAlignment(this.textAlignment);
		this.updatePosition();
	}

	/// <summary>
	/// Same setup as createText but without the controller icon. On DEVICE_GEN1 it raises the queue
	/// on sharedMaterial, which changes the material shared by every renderer using it rather than
	/// a per-renderer copy.
	/// </summary>
	public void createTextOld()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(SimpleGUI.instance.getTextPrefab(this.textStyle)) as GameObject;
		SimpleGUI.instance.notifyGuiObject(gameObject);
		gameObject.transform.parent = this.myTransform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.layer = base.gameObject.layer;
		this.meshRenderer = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		this.textMesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		if (GameMgr.DEVICE_GEN == GameMgr.DEVICE_GEN1)
		{
			this.meshRenderer.sharedMaterial.renderQueue += 3;
		}
		else
		{
			this.meshRenderer.material.renderQueue += 3;
		}
		if (this.createShadow)
		{
			gameObject = (UnityEngine.Object.Instantiate(SimpleGUI.instance.getTextPrefab(this.textStyle)) as GameObject);
			SimpleGUI.instance.notifyGuiObject(gameObject);
			gameObject.transform.parent = this.myTransform;
			gameObject.transform.localPosition = new Vector3(0.03f, -0.03f, 0f);
			gameObject.layer = base.gameObject.layer;
			this.meshRendererShadow = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
			this.textMeshShadow = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
			this.meshRendererShadow.material.renderQueue += 2;
			this.meshRendererShadow.material.color = Color.black;
		}
		if (this.labelPos == SimpleGUIElement.LabelPos.CENTER)
		{
			this.setTextAnchor(TextAnchor.MiddleCenter);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.RIGHT)
		{
			this.setTextAnchor(TextAnchor.MiddleRight);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LEFT)
		{
			this.setTextAnchor(TextAnchor.MiddleLeft);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.UPPER_CENTER)
		{
			this.setTextAnchor(TextAnchor.UpperCenter);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.UPPER_RIGHT)
		{
			this.setTextAnchor(TextAnchor.UpperRight);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.UPPER_LEFT)
		{
			this.setTextAnchor(TextAnchor.UpperLeft);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LOWER_CENTER)
		{
			this.setTextAnchor(TextAnchor.LowerCenter);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LOWER_RIGHT)
		{
			this.setTextAnchor(TextAnchor.LowerRight);
		}
		else if (this.labelPos == SimpleGUIElement.LabelPos.LOWER_LEFT)
		{
			this.setTextAnchor(TextAnchor.LowerLeft);
		}
		this.setTextAlignment(this.textAlignment);
		this.updatePosition();
	}

	public override bool hasText()
	{
		return true;
	}

	/// <summary>
	/// Returns itself, so generic SimpleGUIElement code can reach the text element.
	/// </summary>
	public override SimpleText getTextElement()
	{
		return this;
	}

	/// <summary>
	/// Stores the unwrapped string in rawText and the wrapped string in text, so after this call
	/// text holds the line-broken form. For example, with autoSplitLineLength 10, "the quick brown
	/// fox" leaves text as "the quick \nbrown fox \n".
	/// </summary>
	public void setText(string s)
	{
		this.init();
		this.rawText = s;
		string text;
		if (this.autoSplitLineLength != 0)
		{
			int lineCount;
			text = SimpleText.splitText(this.autoSplitLineLength, s, out lineCount);
		}
		else
		{
			text = s;
		}
		this.text = text;
		string meshText = text;
		if (this.btnMatName != null)
		{
			// When an icon material is set, a rich-text quad that draws from material slot 1 is
			// put in front of the text. Its size follows screen height: 1080 pixels gives 43.2.
			// Without showControllerLabel the size becomes 1 with a 0.01 UV rect. InvariantCulture
			// keeps a dot as the decimal point in the tag.
			float quadSize = Screen.height * 0.04f;
			if (!this.showControllerLabel)
			{
				quadSize = 1f;
				meshText = "<quad material=1 size=" + quadSize.ToString(CultureInfo.InvariantCulture) + " x=0.0 y=0.0 width=0.01 height=0.01>" + text;
			}
			else
			{
				meshText = "<quad material=1 size=" + quadSize.ToString(CultureInfo.InvariantCulture) + " x=0.0 y=0.0 width=1.0 height=1.0>" + text;
			}
		}
		this.textMesh.text = meshText;
		if (this.createShadow)
		{
			// The shadow gets the same quad size but a UV rect with zero width and height.
			if (this.btnMatName != null)
			{
				float quadSize = Screen.height * 0.04f;
				if (!this.showControllerLabel)
				{
					quadSize = 1f;
					meshText = "<quad material=1 size=" + quadSize.ToString(CultureInfo.InvariantCulture) + " x=0.0 y=0.0 width=0.0 height=0.0>" + text;
				}
				else
				{
					meshText = "<quad material=1 size=" + quadSize.ToString(CultureInfo.InvariantCulture) + " x=0.0 y=0.0 width=0.0 height=0.0>" + text;
				}
			}
			this.textMeshShadow.text = meshText;
		}
		this.updatePosition();
	}

	/// <summary>
	/// Passes the clip rectangle to the _ClipRect shader property on both materials. The null
	/// checks let it be called before createText has made the renderers.
	/// </summary>
	public override void setClipRect(Vector4 clipRect)
	{
		if (this.meshRenderer != null)
		{
			this.meshRenderer.material.SetVector("_ClipRect", clipRect);
		}
		if (this.meshRendererShadow != null)
		{
			this.meshRendererShadow.material.SetVector("_ClipRect", clipRect);
		}
	}

	public void setTextAnchor(TextAnchor txtAnchor)
	{
		this.init();
		this.textMesh.anchor = txtAnchor;
		if (this.createShadow)
		{
			this.textMeshShadow.anchor = txtAnchor;
		}
	}

	public void setTextAlignment(TextAlignment align)
	{
		this.init();
		this.textMesh.alignment = align;
		if (this.createShadow)
		{
			this.textMeshShadow.alignment = align;
		}
	}

	/// <summary>
	/// Keeps the main text's RGB and changes only its alpha. The shadow is set back to pure black
	/// at the same alpha.
	/// </summary>
	public void setTextAlpha(float a)
	{
		Color color = this.meshRenderer.material.color;
		this.meshRenderer.material.color = new Color(color.r, color.g, color.b, a);
		if (this.createShadow)
		{
			this.meshRendererShadow.material.color = new Color(0f, 0f, 0f, a);
		}
	}

	public float getTextAlpha()
	{
		return this.meshRenderer.material.color.a;
	}

	/// <summary>
	/// Changes only the main text; the shadow's color and alpha stay as they were.
	/// </summary>
	public void setTextColor(Color c)
	{
		this.meshRenderer.material.color = c;
	}

	/// <summary>
	/// For text, color animation affects alpha only, through AnimateTextAlpha.
	/// </summary>
	public override void animateColors(SimpleGUIElementAnimator anim)
	{
		base.StartCoroutine(this.AnimateTextAlpha(anim));
	}

	/// <summary>
	/// First waits anim.startDelay seconds, counted with SimpleGUI.timeDeltaReal; a delay of 0 or
	/// less passes without yielding. Then it steps through anim.colors, taking each stage's
	/// duration from anim.animTimes at the same index, so animTimes needs at least as many entries
	/// as colors.
	/// </summary>
	public IEnumerator AnimateTextAlpha(SimpleGUIElementAnimator anim)
	{
		bool done = false;
		float currentTime = anim.startDelay;
		while (!done)
		{
			if (currentTime <= 0f)
			{
				done = true;
			}
			else
			{
				yield return null;
			}
			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}
		done = false;
		float t = 0f;
		currentTime = 0f;
		int index = 0;
		while (!done)
		{
			// t is squared to ease in, then clamped at 1. For example, a 0.5 s stage at 0.25 s
			// gives t = 0.5, then 0.25. The lerp starts from the current color on every frame, so
			// each frame covers the fraction t of what remains rather than following a fixed
			// start.
			t = currentTime / anim.animTimes[index];
			if (t >= 1f)
			{
				t = 1f;
			}
			else
			{
				t *= t;
			}
			Color startColor = this.meshRenderer.material.color;
			Color c = Color.Lerp(startColor, anim.colors[index], t);
			this.setTextAlpha(c.a);
			currentTime += SimpleGUI.instance.timeDeltaReal;
			// A stage ends only when t has been clamped to exactly 1; the next stage restarts its
			// clock at 0.
			if (t == 1f)
			{
				index++;
				if (index < anim.colors.Length)
				{
					t = 0f;
					currentTime = 0f;
				}
				else
				{
					done = true;
				}
			}
			yield return null;
		}
		// When done, a disabled element is hidden and an enabled one is laid out again.
		if (!this.isEnabled)
		{
			this.hide(true);
		}
		else
		{
			this.layout();
		}
		yield break;
	}

	/// <summary>
	/// Re-enables both renderers and copies this object's layer to the text children. It then
	/// notifies refreshHandlers and recomputes the screen rect from the mesh bounds.
	/// </summary>
	public override void onShow()
	{
		this.meshRenderer.enabled = true;
		this.textMesh.gameObject.layer = base.gameObject.layer;
		if (this.meshRendererShadow != null)
		{
			this.meshRendererShadow.enabled = true;
			this.textMeshShadow.gameObject.layer = base.gameObject.layer;
		}
		if (this.refreshHandlers != null)
		{
			foreach (SimpleEventHandler current in this.refreshHandlers)
			{
				current.onShowElement(this);
			}
		}
		this.calcScreenRect();
		if (this.stutterText)
		{
			// rawText holds the full unwrapped text even if an earlier stutter was cut short.
			// stutterId is incremented first so any older doStutterText stops. The new one then
			// starts and the visible text is cleared. rawText is restored last because
			// setText(empty) overwrote it.
			string fullText = this.rawText ?? this.text;
			this.stutterId++;
			base.StartCoroutine(this.doStutterText(fullText));
			this.setText(string.Empty);
			this.rawText = fullText;
		}
	}

	/// <summary>
	/// Reveals txt one character per step by passing the growing prefix to setText, so wrapping
	/// applies to each prefix. For example, "Hi" shows "H", then "Hi", and ends after one more
	/// wait. rawText is set back to the full string after every setText.
	/// </summary>
	protected IEnumerator doStutterText(string txt)
	{
		float delay = 0.05f;
		if (this.clipStutterText == null)
		{
			delay = 0.01f;
		}
		bool done = false;
		int index = 0;
		int id = this.stutterId;
		while (!done)
		{
			if (id != this.stutterId)
			{
				yield break;
			}
			if (index < txt.Length)
			{
				string currentText = txt.Substring(0, index + 1);
				index++;
				this.setText(currentText);
				this.rawText = txt;
				if (this.clipStutterText != null)
				{
					SoundPoolMgr.instance.playClip(base.gameObject, this.clipStutterText);
				}
			}
			else
			{
				done = true;
			}
			yield return new WaitForSeconds(delay);
		}
		yield break;
	}

	/// <summary>
	/// The null checks let onHide run before createText has built the renderers.
	/// </summary>
	public override void onHide()
	{
		if (this.meshRenderer != null)
		{
			this.meshRenderer.enabled = false;
		}
		if (this.meshRendererShadow != null)
		{
			this.meshRendererShadow.enabled = false;
		}
	}

	/// <summary>
	/// Projects the corners of the main renderer's world bounds through myCam. r then holds x, y,
	/// width and height in screen pixels; the shadow is not included.
	/// </summary>
	public override void calcScreenRect()
	{
		this.screenLL = this.myCam.WorldToScreenPoint(this.meshRenderer.bounds.min);
		this.screenUR = this.myCam.WorldToScreenPoint(this.meshRenderer.bounds.max);
		this.r.Set(this.screenLL.x, this.screenLL.y, this.screenUR.x - this.screenLL.x, this.screenUR.y - this.screenLL.y);
	}

	public override Vector2 getWorldSize()
	{
		return new Vector2(this.meshRenderer.bounds.size.x, this.meshRenderer.bounds.size.y);
	}

	public override Bounds getWorldBounds()
	{
		return this.meshRenderer.bounds;
	}

	public override Vector3 getWorldOffsetCenter()
	{
		return Vector3.zero;
	}

	/// <summary>
	/// Word-wraps text to charsPerTextLine characters per line and returns the line count in
	/// numLines. Text shorter than the limit comes back unchanged with numLines 1. Otherwise each
	/// newline-separated line goes through parseLine, which adds a space after every word and a
	/// newline after every line. text must not be null.
	/// </summary>
	public static string splitText(int charsPerTextLine, string text, out int numLines)
	{
		if (text.Length < charsPerTextLine)
		{
			numLines = 1;
			return text;
		}
		StringBuilder sb = new StringBuilder();
		numLines = 0;
		char[] separator = "\n".ToCharArray();
		string[] lines = text.Split(separator);
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i];
			int wrappedLines = SimpleText.parseLine(charsPerTextLine, line, sb);
			numLines += wrappedLines;
		}
		return sb.ToString();
	}

	private static int parseLine(int charsPerTextLine, string line, StringBuilder sb)
	{
		int result = 0;
		string[] words = line.Split(new char[]
		{
			' '
		});
		int lineLength = 0;
		for (int i = 0; i < words.Length; i++)
		{
			string word = words[i];
			// A break is added only when the line already has content, so a word longer than the
			// limit stays whole on its own line. The +1 counts the space added after each word.
			// With limit 10, "the " (4) plus "quick " fits at exactly 10, but "brown" would reach
			// 16 and starts a new line.
			if (lineLength > 0 && lineLength + word.Length + 1 > charsPerTextLine)
			{
				sb.Append("\n");
				lineLength = 0;
				result++;
			}
			sb.Append(word + " ");
			lineLength += word.Length + 1;
		}
		// Every source line ends with a newline, the last one included, and counts as at least one
		// line even when it is empty.
		sb.Append("\n");
		result++;
		return result;
	}

	/// <summary>
	/// Puts spaces between s1 and s2 so the result is len characters long. If the two strings
	/// together already reach len, they are joined with no spaces. For example, "A", "B", 5 gives
	/// "A   B".
	/// </summary>
	public static string getTextWithSpacer(string s1, string s2, int len)
	{
		int textLength = s1.Length + s2.Length;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(s1);
		for (int i = 0; i < len - textLength; i++)
		{
			stringBuilder.Append(" ");
		}
		stringBuilder.Append(s2);
		return stringBuilder.ToString();
	}
}
