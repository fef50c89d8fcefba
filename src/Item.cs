/*
 * A touchable item drawn as one sprite that swaps between an up element and a "-on" element. It
 * builds its variants and two layer containers at given pivots. SetVariant fills the layers with
 * the chosen variant's sprites, and a touch on the sprite raises Pressed.
 */
using UnityEngine;

[System.Serializable]
public class Item : FContainer, FSingleTouchableInterface {
	public int index;
	public ItemVariant[] variants;

	public FContainer layer1; 
	public FContainer layer2;
	
	protected FSprite sprite;
	protected FAtlasElement elementUp;
	protected FAtlasElement elementDown;
	
	protected ItemVariant activeVariant;

	public event System.EventHandler Pressed;

	/// <summary>
	/// A second sort order of 0 means the item has no second layer, and its variants load no second
	/// sprite.
	/// </summary>
	public Item(int index, int variantsCount, int sortZ, Vector2 pivot) : this(index, variantsCount, sortZ, pivot, 0, Vector2.zero) {}
	public Item(int index, int variantsCount, int sortZ1, Vector2 pivot1, int sortZ2, Vector2 pivot2) {
		this.index = index;
		
		variants = new ItemVariant[variantsCount];
		
		layer1 = new FContainer();
		layer1.SetPosition(pivot1);
		layer1.sortZ = sortZ1;
		
		if (sortZ2 != 0) {
			layer2 = new FContainer();
			layer2.SetPosition(pivot2);
			layer2.sortZ = sortZ2;
		}

		// Names come from index plus one: item 0 uses "ingame/items/1" and "ingame/items/1-on".
		elementUp = Futile.atlasManager.GetElementWithName("ingame/items/" + (index + 1));
		elementDown = Futile.atlasManager.GetElementWithName("ingame/items/" + (index + 1) + "-on");
	
		// The sprite starts on the "-on" element until SetActive is called.
		sprite = new FSprite(elementDown.name);
		AddChild(sprite);

		this.EnableSingleTouch();

		int pos = 0;
		// The loop only counts the slots; each one is filled with a variant whose index is its
		// slot.
		foreach (ItemVariant v in variants){
			variants[pos] = new ItemVariant(pos, "ingame/items/" + (index + 1), sortZ2 == 0);
			pos++;
		}
	}

	public void SetActive(bool active) {
		if (active)
			sprite.element = elementDown;
		else
			sprite.element = elementUp;
	}

	public void SetVariant(int index) {
		// Negative indices wrap from the end; -1 picks the last variant. It puts the variant on
		// even when it is already on, as the item keeps it from an earlier page.
		activeVariant = null;
		SetVariant(variants[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(variants, index)]);
	}

	public void SetVariant(ItemVariant variant) {
		layer1.RemoveAllChildren();

		if (layer2 != null)
			layer2.RemoveAllChildren();

		// Picking the variant that is already on turns it off and leaves both layers empty.
		if (activeVariant != null && activeVariant.index == variant.index) {
			activeVariant = null;
			return;
		} else {
			activeVariant = variant;
		}

		FutileHelper.instance.HandleNode(layer1);

		layer1.AddChild(variant.sprite1);

		if (layer2 != null)
			layer2.AddChild(variant.sprite2);
	}


	public bool HandleSingleTouchBegan(FTouch touch) {
		if (isVisible && sprite.textureRect.Contains(sprite.GetLocalTouchPosition(touch))) {
			Debug.Log (elementDown.name);

			if (Pressed != null)
				Pressed(this, null);
			return true;
		}

		return false;
	}

	public void HandleSingleTouchMoved(FTouch touch) {

	}

	public void HandleSingleTouchEnded(FTouch touch) {

	}
	public void HandleSingleTouchCanceled(FTouch touch) {

	}
}
