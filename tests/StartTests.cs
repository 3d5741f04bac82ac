/*
 * Unlike the other BootTest fixtures, this one never calls behindTheLicenceCheck, so its tests see
 * the START state and the activation window, read back through GUI.lastFrame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start: the boot scene runs, and the licence check holds the game in START.
public class StartTests : BootTest {

	[Fact]
	public void BootSceneStartsBehindTheActivationDialog () {
		Engine.Frames (3);
		Assert.Contains ("INFO: Enter state START...", log);
		Assert.Contains ("Available languages: ", log);
		Assert.Contains ("Version: 1.0.001", log);
		Assert.Equal (new[] { "Activation", "Username:", "Password:", "Quit", "Activate" },
			GUI.lastFrame.Where (c => c.kind != "group" && c.kind != "textfield").Select (c => c.text));
		Assert.Equal (Gamestate.START, Manager.state);
	}

	[Fact]
	public void RefusedActivationKeepsTheGameInStart () {
		Engine.Frame ();
		GUI.Type (0, "jim");
		GUI.Type (1, "secret");
		Engine.Frame ();
		GUI.Press ("Activate");
		Engine.Frame ();
		Assert.Contains ("Starting activation...", log);
		// The test waits for an OK control to appear, then checks that the refusal was logged with
		// no state change and no stored activation key.
		Assert.True (waitUntil (() => GUI.lastFrame.Any (c => c.text == "OK")), "no answer from the licence server");
		Engine.Frames (10);
		Assert.Contains ("ERROR: Activation refused", log);
		Assert.Equal (Gamestate.START, Manager.state);
		Assert.DoesNotContain ("Enter state PAUSE", log);
		Assert.False (PlayerPrefs.HasKey ("obdalor_activated"));
	}
}
