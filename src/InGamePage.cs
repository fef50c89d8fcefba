/*
 * Runs the dressing screen, which has a horizontal strip of clothing items, a vertical strip of
 * the active item's variants, and a figure made of layered sprites. Start builds the display tree.
 * It places each item from Game.instance.items on the strip and its layer sprites on the figure,
 * then subscribes to button, item and variant presses. Arrow buttons shift a strip container by a
 * fixed step and move a show-index window. The visibility methods then show only the items or
 * variants inside that window. Pressing an item makes it active and rebuilds the variant strip,
 * and pressing a variant applies it to the active item.
 */
using UnityEngine;

[System.Serializable]
public class InGamePage : Page
{
    protected FSprite background;
    /// <summary>
    /// Gap between neighbouring items, and also how far the item strip moves on each left or right
    /// press.
    /// </summary>
    protected int h_step = 130;
    /// <summary>
    /// Gap between stacked variants, and also how far the variant strip moves on each up or down
    /// press.
    /// </summary>
    protected int v_step = 170;

    protected Item active_item;

    /// <summary>
    /// Index of the first visible item; at 0 with items_show_max 3, items 0 to 2 are shown.
    /// </summary>
    protected int items_show_index;
    protected int items_show_max = 3;

    /// <summary>
    /// Index of the first visible variant of the active item; UpdateActiveItem resets it to 0.
    /// </summary>
    protected int variants_show_index;
    protected int variants_show_max = 3;

    protected FButton leftButton;
    protected FButton rightButton;

    protected FButton upButton;
    protected FButton downButton;

    protected FButton flashButton;

    protected FContainer itemsContainer;
    protected FContainer variantsContainer;

    protected FContainer hSlider;
    protected FContainer vSlider;

    protected FContainer layers;

    public InGamePage()
    {        
        background = new FSprite("ingame/bg");

        leftButton = new FButton("ingame/arrow-left", "ingame/arrow-left", "select");
        rightButton = new FButton("ingame/arrow-right", "ingame/arrow-right", "select");

        upButton = new FButton("ingame/arrow-up", "ingame/arrow-up", "select");
        downButton = new FButton("ingame/arrow-down", "ingame/arrow-down", "select");

        flashButton = new FButton("ingame/btn-flash", "ingame/btn-flash", "select");

        itemsContainer = new FContainer();
        variantsContainer = new FContainer();

        hSlider = new FContainer();
        vSlider = new FContainer();

        layers = new FContainer();
    }

    override public void Start()
    {        
        this.ListenForUpdate(HandleUpdate);

        AddChild(background);

        AddChild(hSlider);
        AddChild(vSlider);
        FSoundManager.PlaySound("randomize");

        //слои одежки с кнопками
        AddChild(layers);
        layers.SetPosition(new Vector2(53, 40));

        FSprite spr = new FSprite("ingame/body");
        spr.sortZ = 10; //саму картинку не сортируем по z чтобы не задевать
        layers.shouldSortByZ = true; //а вот на контейнер ставим чтобы хоть как то менять z 
        layers.AddChild(spr);

       //скролл предметов
        hSlider.y = 70 - Futile.screen.halfHeight;

        int i = 0;

        // Items are laid out left to right at x = 0, 130, 260 and so on, and each item's layer
        // sprites join the figure.
        foreach(Item item in Game.instance.items)
        {
            item.x = i* h_step;
            itemsContainer.AddChild(item);
            layers.AddChild(item.layer1);
            if(item.layer2!=null) layers.AddChild(item.layer2);

            // The items outlive this page, so HandleRemovedFromStage takes these handlers off again.
            item.Pressed += HandleItemPress;

            foreach(ItemVariant v in item.variants)
                v.Pressed += HandleVariantPress;

            i++;
        }
       
        hSlider.AddChild(itemsContainer);
        vSlider.AddChild(variantsContainer);

        hSlider.AddChild(leftButton);
        // The arrows sit 22 units in from the left and right screen edges.
        leftButton.x = 22 - Futile.screen.halfWidth;

        hSlider.AddChild(rightButton);
        rightButton.x = -22 + Futile.screen.halfWidth ;

        // Needs at least one item, and the first item starts out active.
        active_item = Game.instance.items[0];

        // Shifting the container one step left centres the window: item 0 lands at -130, item 1 at
        // 0 and item 2 at 130.
        itemsContainer.x = -h_step;
        this.UpdateItemsVisibility();
        this.UpdateActiveItem();
        
        vSlider.SetPosition(new Vector2(-167, 61));
        
        vSlider.AddChild(upButton);
        vSlider.AddChild(downButton);
        upButton.SetPosition(new Vector2(0, 318));
        downButton.SetPosition(new Vector2(0, -304));

        AddChild(flashButton);
        flashButton.SetPosition(new Vector2(191, 352));

        leftButton.SignalPress += HandleLeftButtonPress;
        rightButton.SignalPress += HandleRightButtonPress;

        upButton.SignalPress += HandleUpButtonPress;
        downButton.SignalPress += HandleDownButtonPress;

        flashButton.SignalPress += HandleFlashButtonPress;

        startUpDress();
    }

    /// <summary>
    /// Puts on a starting outfit and needs at least four items, or the indexing throws.
    /// </summary>
    public void startUpDress()
    {
        Game.instance.items[0].SetVariant(0);
        Game.instance.items[1].SetVariant(0);
        Game.instance.items[2].SetVariant(0);
        Game.instance.items[3].SetVariant(1);
    }

    //поворачиваем предметы
    public void moveItems(int dir)
    {
        // Stops at both ends of the list. With 5 items the index stays within 0 to 2, because 2 +
        // 3 equals 5.
        if (items_show_index == 0 && dir < 0) return;
        if (items_show_index + items_show_max == Game.instance.items.Length && dir > 0) return;

        // Moving right (dir 1) shifts the container left by 130, so the next item slides into
        // view.
        itemsContainer.x = itemsContainer.x - dir * h_step;
        items_show_index += dir;

        this.UpdateItemsVisibility();
    }

    //поворчиваем варианты
    public void moveVariants(int dir)
    {
        // Up is dir 1 and lowers the index, while down is dir -1 and raises it until the window
        // reaches the last variant.
        if (variants_show_index == 0 && dir > 0) return;
        if (variants_show_index + variants_show_max >= active_item.variants.Length && dir < 0) return;

        // With dir -1 the container rises by 170, which brings the next variant into the top slot.
        variantsContainer.y = variantsContainer.y - dir * v_step;
        variants_show_index -= dir;

        this.UpdateVariantsVisibility();
    }

    //смена предмета 
    public void UpdateActiveItem()
    {
        foreach (Item item in Game.instance.items)
            item.SetActive(false);

        active_item.SetActive(true);

        // Drops the previous item's variants before this item's variants are added.
        variantsContainer.RemoveAllChildren();

        int i = 0;

        foreach (ItemVariant v in active_item.variants)
        {
            // Variants stack downward at 0, -170, -340 and so on. With the container at +170, the
            // first three appear at 170, 0 and -170.
            v.y = i * -v_step;
            variantsContainer.AddChild(v);
            i++;
        }

        variantsContainer.y = v_step;
        // Resets the window index to match the reset container position.
        variants_show_index = 0;

        this.UpdateVariantsVisibility();
    }

    //показать видимые предметы
    public void UpdateItemsVisibility()
    {
        foreach (Item item in Game.instance.items)
        {
            if (item.index >= items_show_index && item.index < items_show_index + items_show_max)
                item.isVisible = true;
            else
                item.isVisible = false;
        }
    }

    //показать видимые варианты
    public void UpdateVariantsVisibility()
    {
        // Every variant of every item is hidden first, so no variant from a previously active item
        // stays visible.
        foreach (Item item in Game.instance.items)
            foreach (ItemVariant v in item.variants)
                v.isVisible = false;

       foreach (ItemVariant v in active_item.variants)
        {
            if (v.index >= variants_show_index && v.index < variants_show_index + variants_show_max)
                v.isVisible = true;
            else
                v.isVisible = false;
        }
    }

    //нажали кнопку скриншота
    public void HandleFlashButtonPress(FButton button)
    {
        // Every press writes to the same file name, replacing the earlier capture.
        Application.CaptureScreenshot("screenshot.png");
    } 

    //нажали кнопку вверх
    public void HandleUpButtonPress(FButton button)
    {
        this.moveVariants(1);
    } 

    //нажали кнопку вниз
    public void HandleDownButtonPress(FButton button)
    {
        this.moveVariants(-1);
    } 

    //нажали кнопку влево
    public void HandleLeftButtonPress(FButton button)
    {
        this.moveItems(-1);
    } 

    //нажали кнопку вправо
    public void HandleRightButtonPress(FButton button)
    {
        this.moveItems(1);
    } 

    public void HandleItemPress(object sender, System.EventArgs e)
    {
        // The sender must be an Item, otherwise the cast throws.
        HandleItemPress((Item)sender);
    }

    //нажали предмет 
    public void HandleItemPress(Item item)
    {
        active_item = item;
        this.UpdateActiveItem();
        FSoundManager.PlaySound("select");
    } 

    public void HandleVariantPress(object sender, System.EventArgs e)
    {
        // The sender must be an ItemVariant, otherwise the cast throws.
        HandleVariantPress((ItemVariant)sender);
    }

    //выбрали вариант 
    public void HandleVariantPress(ItemVariant variant)
    {
        // Applies the chosen variant to whichever item is active at that moment.
        active_item.SetVariant(variant);
        FSoundManager.PlaySound("select");
    } 

    public void HandleUpdate()
    {
        // Escape returns to the start page instead of quitting.
        if (Input.GetKeyDown(KeyCode.Escape))
            this.GoBack();
    }

    public void GoBack()
    {
        Game.instance.GoToPage(PageEnum.StartPage);  
    }

    override public void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        Events.Trigger(EvType.EnterInGamePage);
    }

    override public void HandleRemovedFromStage()
    {
        base.HandleRemovedFromStage();
        // Undoes the item and variant subscriptions made in Start.
        foreach (Item item in Game.instance.items)
        {
            item.Pressed -= HandleItemPress;
            foreach (ItemVariant v in item.variants)
                v.Pressed -= HandleVariantPress;
        }
        Events.Trigger(EvType.ExitInGamePage);
    }
}
