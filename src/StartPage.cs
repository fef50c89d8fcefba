/*
 * Shows the title screen, which has a background and two buttons. One button sends the game to the
 * dressing page and the other raises a more-games event. Entering and leaving the stage trigger
 * matching enter and exit events, and pressing Escape quits the application.
 */
using UnityEngine;

[System.Serializable]
public class StartPage : Page
{
    protected FSprite background;
    protected FButton playButton;
    protected FButton moreGamesButton;

    public StartPage()
    {
        background = new FSprite("start/bg");

        playButton = new FButton("start/btn-play", "start/btn-play", "select");
        moreGamesButton = new FButton("start/btn-option", "start/btn-option", "select");
    }

    override public void Start()
    {
        // Registers HandleUpdate to run every frame so that the Escape key is polled.
        this.ListenForUpdate(HandleUpdate);

        AddChild(background);

        // Both buttons sit 328 units below the centre, 105 units to either side.
        playButton.SetPosition(-105, -328);
        moreGamesButton.SetPosition(105, -328);

        playButton.SignalPress += HandlePlayButtonPress;
        moreGamesButton.SignalPress += HandleMoreGamesButtonPress;

        AddChild(playButton);
        AddChild(moreGamesButton);
    }

    //нажали на кнопку play 
    public void HandlePlayButtonPress(FButton button)
    {
        // Hands the switch to Game, which shows the dressing page.
        Game.instance.GoToPage(PageEnum.InGamePage);
    }

    //нажали на кнопку more more games
    public void HandleMoreGamesButtonPress(FButton button)
    {
        Events.Trigger(EvType.EnterMoreGames);
    }

    override public void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        FSoundManager.PlaySound("start");
        Events.Trigger(EvType.EnterMainPage);
    }

    override public void HandleRemovedFromStage()
    {
        base.HandleRemovedFromStage();
        Events.Trigger(EvType.ExitMainPage);
    }

    public void HandleUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            this.GoBack();
    }

    public void GoBack()
    {
        // Escape quits the application here, whereas on the dressing page it returns to this page.
        Application.Quit(); 
    }
}
