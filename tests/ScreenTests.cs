/*
 * Plays the start and dress-up screens through taps, escape and show commands. It compares the
 * sprite lists each show prints, the sounds played and the files written in each test's folder.
 * Taps are stage points with the origin at the screen's centre, the same coordinates show prints,
 * so each tap constant hits the sprite drawn at that point.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Start;

// The start screen and the dress-up screen, played through the start.
public class ScreenTests {
	/// <summary>
	/// Each tap lands on the centre of the arrow printed at that point, for example arrow-down at
	/// -167 -243.
	/// </summary>
	const string Left = "tap -218 -330", Right = "tap 218 -330", Up = "tap -167 379", Down = "tap -167 -243";
	/// <summary>
	/// The flash button's centre on the dress-up screen.
	/// </summary>
	const string Flash = "tap 191 352";

	/// <summary>
	/// Sprites are listed in draw order, background first.
	/// </summary>
	static readonly string[] StartScreen = { "start/bg 0 0", "start/btn-play -105 -328", "start/btn-option 105 -328" };

	[Fact]
	public void LaunchShowsTheStartScreenWithItsSound() {
		string output = Play(Folder(), "show");
		Assert.Equal(StartScreen, Screens(output)[0]);
		Assert.Contains("sound: start\n", output);
	}

	[Fact]
	public void ATapOnNothingDoesNothing() {
		// Both taps miss the buttons, so the screen is unchanged and no select sound plays.
		string output = Play(Folder(), "tap 0 100", "tap -200 -200", "show");
		Assert.Equal(StartScreen, Screens(output)[0]);
		Assert.DoesNotContain("sound: select", output);
	}

	[Fact]
	public void PlayOpensTheDressUpScreen() {
		string output = Play(Folder(), PlayButton, "show");
		// Draw order: the background, the item strip and its arrows, the variant thumbnails and
		// their arrows, the doll's layers, then the flash button.
		Assert.Equal(new[] {
			"ingame/bg 0 0",
			"ingame/items/1-on -130 -330", "ingame/items/2 0 -330", "ingame/items/3 130 -330",
			"ingame/arrow-left -218 -330", "ingame/arrow-right 218 -330",
			"ingame/items/1/1_t -167 231", "ingame/items/1/2_t -167 61", "ingame/items/1/3_t -167 -109",
			"ingame/arrow-up -167 379", "ingame/arrow-down -167 -243",
			"ingame/items/1/1b 67 204", "ingame/body 53 40",
			"ingame/items/1/1 94 276", "ingame/items/2/1 53 279", "ingame/items/3/1 51 264", "ingame/items/4/2 52 253",
			"ingame/btn-flash 191 352" }, Screens(output)[0]);
		Assert.Contains("sound: randomize\n", output);
	}

	[Fact]
	public void EscapeOnTheDressUpScreenGoesBackToTheStartScreen() {
		// The screens in show order: dress-up, start after escape, dress-up again, and dress-up
		// after tapping the second thumbnail.
		string output = Play(Folder(), PlayButton, "show", "escape", "show", PlayButton, "show", "tap -167 61", "show");
		Assert.Equal(StartScreen, Screens(output)[1]);
		Assert.Equal(Screens(output)[0], Screens(output)[2]);
		Assert.Contains("ingame/items/1/2 94 276", Screens(output)[3]);
		// Start plays at launch and again on return. Select plays for both presses of PlayButton
		// and for the thumbnail.
		Assert.Equal(2, Count(output, "sound: start"));
		Assert.Equal(3, Count(output, "sound: select"));
	}

	[Fact]
	public void EscapeOnTheStartScreenQuitsAndTheFirstRunIsOverForGood() {
		string dir = Folder();
		// Escape quits, so the show after it never prints a screen.
		string output = Play(dir, "escape", "show");
		Assert.Empty(Screens(output));
		// Quitting saves the first-run key as 0, and a second launch leaves it as it is.
		Assert.Equal(new[] { "e_first_run=0" }, File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt")));
		Play(dir, "show");
		Assert.Equal(new[] { "e_first_run=0" }, File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt")));
	}

	[Fact]
	public void TheItemsStripScrollsToEachEndAndStops() {
		// The strip moves from items 1–3 to 8–10, seven steps, so the eighth press meets the end.
		// Eight presses left bring it back to 1–3.
		string[] screens = Screens(Play(Folder(), PlayButton, Repeat(Right, 8), "show", Repeat(Left, 8), "show")).Select(s => string.Join(" ", s)).ToArray();
		Assert.Contains("ingame/items/8 -130 -330 ingame/items/9 0 -330 ingame/items/10 130 -330 ingame/arrow-left", screens[0]);
		Assert.Contains("ingame/items/1-on -130 -330 ingame/items/2 0 -330 ingame/items/3 130 -330 ingame/arrow-left", screens[1]);
	}

	[Fact]
	public void TheVariantsColumnScrollsToEachEndAndStops() {
		// The column moves from 1–3 to 3–5 in two steps, so the third press down changes nothing.
		string[] screens = Screens(Play(Folder(), PlayButton, Repeat(Down, 3), "show", Repeat(Up, 3), "show")).Select(s => string.Join(" ", s)).ToArray();
		Assert.Contains("ingame/items/1/3_t -167 231 ingame/items/1/4_t -167 61 ingame/items/1/5_t -167 -109 ingame/arrow-up", screens[0]);
		Assert.Contains("ingame/items/1/1_t -167 231 ingame/items/1/2_t -167 61 ingame/items/1/3_t -167 -109 ingame/arrow-up", screens[1]);
	}

	[Fact]
	public void PickingAShownItemMakesItActiveWithItsVariants() {
		// The tap at 260 lies beyond the right arrow at 218, so the second show matches the first
		// and plays no sound.
		string output = Play(Folder(), PlayButton, "tap 0 -330", "show", "tap 260 -330", "show");
		string screen = string.Join(" ", Screens(output)[0]);
		Assert.Contains("ingame/items/1 -130 -330 ingame/items/2-on 0 -330 ingame/items/3 130 -330", screen);
		Assert.Contains("ingame/items/2/1_t -167 231 ingame/items/2/2_t -167 61 ingame/items/2/3_t -167 -109 ingame/arrow-up", screen);
		Assert.Equal(Screens(output)[0], Screens(output)[1]);
		Assert.Equal(2, Count(output, "sound: select"));
	}

	[Fact]
	public void AThumbnailDressesTheActiveItemAndTakesItOffAgain() {
		string output = Play(Folder(), PlayButton, "tap -167 61", "show", "tap -167 61", "show");
		string[] dressed = Screens(output)[0], undressed = Screens(output)[1];
		// Skip(11) passes over the background, three items, two arrows, three thumbnails and two
		// more arrows.
		Assert.Equal(new[] { "ingame/items/1/2b 67 204", "ingame/body 53 40", "ingame/items/1/2 94 276" }, dressed.Skip(11).Take(3));
		Assert.DoesNotContain(dressed, s => s.StartsWith("ingame/items/1/1 ") || s.StartsWith("ingame/items/1/1b "));
		// Undressed, item 1's layers are gone and the body comes straight before item 2's.
		Assert.Equal(new[] { "ingame/body 53 40", "ingame/items/2/1 53 279" }, undressed.Skip(11).Take(2));
		Assert.Equal(3, Count(output, "sound: select"));
	}

	[Fact]
	public void TheFlashButtonWritesTheScreenToScreenshotPng() {
		string dir = Folder();
		string output = Play(dir, PlayButton, "show", Flash);
		// The screenshot file holds the shown sprite lines, not an image. The second run in the
		// same folder overwrites it.
		Assert.Equal(Screens(output)[0], File.ReadAllLines(Path.Combine(dir, "screenshot.png")));
		Play(dir, PlayButton, "tap 0 -330", Flash);
		Assert.Contains("ingame/items/2-on 0 -330", File.ReadAllLines(Path.Combine(dir, "screenshot.png")));
	}
}
