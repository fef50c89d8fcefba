/// <summary>
/// One pickable look for an item: a thumbnail child raises Pressed when touched, and sprite1 and
/// sprite2 are held for Item to place in its layers.
/// </summary>
[System.Serializable]
public class ItemVariant : FContainer, FSingleTouchableInterface {
	public int index;
	
	protected FSprite thumb;
	public FSprite sprite1;
	public FSprite sprite2;
	
	public event System.EventHandler Pressed;

	public ItemVariant(int index, string folder, bool singleLayer) {
		this.index = index;

		// For folder "ingame/items/3" and index 1, this loads "ingame/items/3/2", then
		// "ingame/items/3/2b" and "ingame/items/3/2_t".
		sprite1 = new FSprite(folder + "/" + (index + 1));
		
		if(!singleLayer)
			sprite2 = new FSprite(folder + "/" + (index + 1) + "b");

		thumb = new FSprite(folder + "/" + (index + 1) + "_t");
		AddChild(thumb);

		this.EnableSingleTouch();
	}

	public bool HandleSingleTouchBegan(FTouch touch) {
		if (isVisible && thumb.textureRect.Contains(thumb.GetLocalTouchPosition(touch))) {
			if (Pressed != null)
				Pressed (this, null);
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
