/*
 * Sets up the Futile stage with one resolution level, loads the atlases and font, builds the ten
 * items and opens the start page. GoToPage then swaps the single page on the stage.
 */
using UnityEngine;

[System.Serializable]
public class Game : MonoBehaviour {
	static public Game instance;

	public PageEnum startPage;

	public Item[] items;

	protected PageEnum pageEnum = PageEnum.None;
	protected Page page;
	protected FStage stage;

	public void Start() {
		instance = this;

		FutileParams futileParams = new FutileParams(false, false, true, false);
		futileParams.AddResolutionLevel(800.0f, 1.0f, 1.0f, "");
		futileParams.origin = new Vector2(0.5f, 0.5f);

		Futile.instance.Init(futileParams);

		Futile.atlasManager.LoadAtlas("Atlases/Alpha1");
		Futile.atlasManager.LoadAtlas("Atlases/Alpha2");
		Futile.atlasManager.LoadAtlas("Atlases/Bg");
		Futile.atlasManager.LoadFont("mainFont", "mainFont", "Atlases/mainFont", 0, 0);

		stage = Futile.stage;
		stage.layer = 11;

		// Replaces any array set in the inspector. The arguments are index, variant count, and the
		// sort order and pivot of the first layer, then of an optional second layer; only item 0
		// has one.
		items = new Item[10];
		items[0] = new Item(0, 5, 13, new Vector2(41, 236), 1, new Vector2(14, 164));
		items[1] = new Item(1, 5, 14, new Vector2(0, 239));
		items[2] = new Item(2, 4, 15, new Vector2(-2, 224));
		items[3] = new Item(3, 5, 16, new Vector2(-1, 213));
		items[4] = new Item(4, 5, 17, new Vector2(0, 95));
		items[5] = new Item(5, 4, 18, new Vector2(1, 14));
		items[6] = new Item(6, 6, 11, new Vector2(1, -98));
		items[7] = new Item(7, 3, 20, new Vector2(-2, 77));
		items[8] = new Item(8, 4, 21, new Vector2(-1, 66));
		items[9] = new Item(9, 5, 22, new Vector2(1, -202));

		GoToPage(startPage);
	}

	public void Exit() {
		Application.Quit ();
	}

	public void GoToPage(PageEnum pt) {
		if (pageEnum == pt)
			return;

		pageEnum = pt;

		if (page != null)
			stage.RemoveChild(page);

		// The page class is found by the enum member's name, so each value passed here must name a
		// Page subclass in this assembly.
		page = (Page)System.Activator.CreateInstance(System.Type.GetType(pageEnum.ToString()));
		stage.AddChild(page);
		page.Start ();
	}
}
