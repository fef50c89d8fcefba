// Stand-in for the Futile 2D framework and its renderer, written from this game's calls: a scene graph
// with update and single-touch dispatch on a 480 x 800 portrait screen (origin at its centre), atlases
// read from the blank placeholder files in Resources/, sounds that print their names, and a renderer
// that lists each sprite it draws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class FNode {
	public float x, y;
	public float sortZ;
	public bool isVisible = true;
	public FContainer container;

	protected bool _isOnStage;
	bool touchable;
	Action updateHandler;

	public void SetPosition(float x, float y) {
		this.x = x;
		this.y = y;
	}

	public void SetPosition(Vector2 position) {
		SetPosition(position.x, position.y);
	}

	public void EnableSingleTouch() {
		touchable = true;
		if (_isOnStage)
			Futile.touchables.Add(this);
	}

	public void ListenForUpdate(Action handler) {
		updateHandler = handler;
		if (_isOnStage)
			Futile.updates.Add(handler);
	}

	virtual public void HandleAddedToStage() {
		_isOnStage = true;
		if (touchable)
			Futile.touchables.Add(this);
		if (updateHandler != null)
			Futile.updates.Add(updateHandler);
	}

	virtual public void HandleRemovedFromStage() {
		_isOnStage = false;
		Futile.touchables.Remove(this);
		Futile.updates.Remove(updateHandler);
	}

	public Vector2 GetLocalTouchPosition(FTouch touch) {
		Vector2 local = touch.position;
		for (FNode node = this; node != null; node = node.container) {
			local.x -= node.x;
			local.y -= node.y;
		}
		return local;
	}
}

public class FContainer : FNode {
	protected List<FNode> _childNodes = new List<FNode>();
	public bool shouldSortByZ;

	public void AddChild(FNode node) {
		if (node.container != null)
			node.container.RemoveChild(node);
		_childNodes.Add(node);
		node.container = this;
		if (_isOnStage)
			node.HandleAddedToStage();
	}

	public void RemoveChild(FNode node) {
		if (!_childNodes.Remove(node))
			return;
		node.container = null;
		if (_isOnStage)
			node.HandleRemovedFromStage();
	}

	public void RemoveAllChildren() {
		foreach (FNode node in _childNodes.ToArray())
			RemoveChild(node);
	}

	override public void HandleAddedToStage() {
		base.HandleAddedToStage();
		foreach (FNode node in _childNodes.ToArray())
			node.HandleAddedToStage();
	}

	override public void HandleRemovedFromStage() {
		base.HandleRemovedFromStage();
		foreach (FNode node in _childNodes.ToArray())
			node.HandleRemovedFromStage();
	}

	/// <summary>
	/// Each node from this one down in draw order, with its position on the stage; a hidden node and
	/// what it holds only when hidden is true.
	/// </summary>
	internal IEnumerable<KeyValuePair<FNode, Vector2>> InDrawOrder(Vector2 at, bool hidden) {
		foreach (FNode node in shouldSortByZ ? _childNodes.OrderBy(n => n.sortZ).ToList() : _childNodes.ToList()) {
			if (!node.isVisible && !hidden)
				continue;
			Vector2 position = new Vector2(at.x + node.x, at.y + node.y);
			yield return new KeyValuePair<FNode, Vector2>(node, position);
			if (node is FContainer)
				foreach (var below in ((FContainer)node).InDrawOrder(position, hidden))
					yield return below;
		}
	}
}

public class FStage : FContainer {
	public int layer;

	public FStage() {
		_isOnStage = true;
	}
}

public class FAtlasElement {
	public string name;
	internal float width, height;
}

public class FSprite : FNode {
	public FAtlasElement element;

	public FSprite(string elementName) {
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	/// <summary>
	/// The element's size, centred on the sprite.
	/// </summary>
	public Rect textureRect {
		get { return new Rect(-element.width / 2, -element.height / 2, element.width, element.height); }
	}
}

public class FTouch {
	public Vector2 position;
}

public interface FSingleTouchableInterface {
	bool HandleSingleTouchBegan(FTouch touch);
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch);
}

public class FButton : FContainer, FSingleTouchableInterface {
	protected FSprite sprite;
	protected string soundName;

	public event Action<FButton> SignalPress;

	public FButton(string upElementName, string downElementName, string soundName) {
		sprite = new FSprite(upElementName);
		this.soundName = soundName;
		AddChild(sprite);
		EnableSingleTouch();
	}

	public bool HandleSingleTouchBegan(FTouch touch) {
		if (!sprite.textureRect.Contains(sprite.GetLocalTouchPosition(touch)))
			return false;
		FSoundManager.PlaySound(soundName);
		if (SignalPress != null)
			SignalPress(this);
		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch) {
	}

	public void HandleSingleTouchEnded(FTouch touch) {
	}

	public void HandleSingleTouchCanceled(FTouch touch) {
	}
}

public static class FSoundManager {
	public static void PlaySound(string resourceName) {
		Console.WriteLine("sound: " + resourceName);
	}
}

public class FAtlasManager {
	readonly Dictionary<string, FAtlasElement> elements = new Dictionary<string, FAtlasElement>();
	readonly Dictionary<string, string> fonts = new Dictionary<string, string>();

	/// <summary>
	/// Reads Resources/atlasPath.txt: an element a line, "name width height".
	/// </summary>
	public void LoadAtlas(string atlasPath) {
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", atlasPath + ".txt"))) {
			string[] f = line.Split(' ');
			elements[f[0]] = new FAtlasElement { name = f[0], width = float.Parse(f[1]), height = float.Parse(f[2]) };
		}
	}

	// No text is drawn, so the font is only kept.
	public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY) {
		fonts[name] = configPath;
	}

	public FAtlasElement GetElementWithName(string elementName) {
		FAtlasElement element;
		if (!elements.TryGetValue(elementName, out element))
			throw new Exception("Couldn't find an atlas element named " + elementName);
		return element;
	}
}

public class FutileParams {
	public Vector2 origin;

	// The screen is always the portrait phone's, so the orientations and resolution levels change nothing.
	public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown) {
	}

	public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix) {
	}
}

// A 480 x 800 portrait phone.
public class FScreen {
	public float halfWidth = 240, halfHeight = 400;
}

public class Futile : MonoBehaviour {
	static public Futile instance;
	static public FStage stage;
	static public FAtlasManager atlasManager;
	static public FScreen screen;

	internal static readonly List<Action> updates = new List<Action>();
	internal static readonly List<FNode> touchables = new List<FNode>();
	readonly Queue<FTouch> touches = new Queue<FTouch>();

	public void Awake() {
		instance = this;
	}

	public void Init(FutileParams futileParams) {
		screen = new FScreen();
		atlasManager = new FAtlasManager();
		stage = new FStage();
	}

	/// <summary>
	/// The host touches the screen at a stage point; the touch is handed out in the next Update.
	/// </summary>
	public void Touch(float x, float y) {
		touches.Enqueue(new FTouch { position = new Vector2(x, y) });
	}

	public void Update() {
		while (touches.Count > 0) {
			FTouch touch = touches.Dequeue();
			// Topmost first; what registers during the touch doesn't get it.
			FNode[] order = stage.InDrawOrder(Vector2.zero, true).Select(kv => kv.Key).Where(touchables.Contains).Reverse().ToArray();
			foreach (FNode node in order)
				if (touchables.Contains(node) && ((FSingleTouchableInterface)node).HandleSingleTouchBegan(touch))
					break;
		}
		foreach (Action handler in updates.ToArray())
			if (updates.Contains(handler))
				handler();
	}

	// The renderer: draws the stage's visible sprites in order.
	public void LateUpdate() {
		if (stage != null)
			Engine.lastFrame = stage.InDrawOrder(Vector2.zero, false).Where(kv => kv.Key is FSprite).Select(kv =>
				((FSprite)kv.Key).element.name + " " + kv.Value.x.ToString(CultureInfo.InvariantCulture) + " " + kv.Value.y.ToString(CultureInfo.InvariantCulture)).ToArray();
	}
}
