/*
 * The constructor builds a crane graph in a line, A–B–C, at x = 0, 5 and 10 and height 10, with D
 * at x = 20 and no connections. A box is stacked on C, and the crane starts at A. A CranePanel
 * gets four buttons, toA, toC, toD and lower, and drives the crane through the CtrlPlayerCrane on
 * the crane object. openPanel must run before a button is pressed: it opens the panel, enables the
 * driver and waits for the panel's move to finish. press then clicks a panel child by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The crane driven from its panel: nodes, loads, the path finder, and the panels themselves.
public class CraneTests : BootTest {
	readonly CraneNode a, b, c, lonely;
	readonly Crane crane;
	readonly CtrlPlayerCrane driver;
	readonly CraneLoad box;
	readonly CranePanel panel;

	/// <summary>
	/// Everything is built in the constructor, so each fact gets a new graph, crane and panel.
	/// </summary>
	public CraneTests () {
		behindTheLicenceCheck (Gamestate.LOOP);
		CraneNode node (string name, float x) {
			var n = new GameObject (name).AddComponent<CraneNode> ();
			n.transform.position = new Vector3 (x, 10, 0);
			return n;
		}
		a = node ("A", 0); b = node ("B", 5); c = node ("C", 10); lonely = node ("D", 20);
		a.connections = new PathNode[] { b };
		b.connections = new PathNode[] { a, c };
		c.connections = new PathNode[] { b };
		lonely.connections = new PathNode[0];
		box = new GameObject ("box").AddComponent<CraneLoad> ();
		box.transform.position = new Vector3 (10, 2, 0);
		var grabbed = new GameObject ("grabbed").AddComponent<Wait> ();
		grabbed.duration = 10;
		box.grabActionChain = grabbed;
		// The grappler is parented to the crane so that it moves with it. A load it grabs is
		// reparented to the grappler.
		crane = placed<Crane> (cr => {
			cr.cranePathNodes = new[] { a, b, c, lonely };
			cr.craneLoads = new[] { box };
			cr.startNode = a;
			cr.craneSpeed = 10;
			cr.grapplerSpeed = 20;
			cr.grappler = new GameObject ("grappler").AddComponent<CraneGrappler> ();
			cr.grappler.transform.parent = cr.transform;
			cr.grappler.leftPincer = new GameObject ("left");
			cr.grappler.rightPincer = new GameObject ("right");
			cr.grappler.closingSpeed = 200;
		});
		crane.transform.position = a.transform.position;
		// The box reaches C's stack through a step rather than directly, and the three frames at
		// the end let that step run.
		var add = new GameObject ("stack").AddComponent<CtrlFiniteAddCraneLoad> ();
		add.node = c;
		add.load = box;
		Manager.hookTriggerController (add);
		driver = crane.gameObject.AddComponent<CtrlPlayerCrane> ();
		panel = placed<CranePanel> (p => {
			p.panelTransform = p.transform;
			p.positionOffScreen = new Vector2 (0, -12);
			p.transitionDuration = 0.5f;
			p.craneController = driver;
			// The tuple's node is the target of a SwitchTarget button; the lower button has none.
			foreach (var (name, job, target) in new[] { ("toA", CraneControlButton.CraneJob.SwitchTarget, a), ("toC", CraneControlButton.CraneJob.SwitchTarget, c),
				("toD", CraneControlButton.CraneJob.SwitchTarget, lonely), ("lower", CraneControlButton.CraneJob.Lower, (CraneNode)null) }) {
				var go = new GameObject (name);
				go.AddComponent<BoxCollider> ();
				go.AddComponent<tk2dSprite> ();
				go.transform.parent = p.transform;
				// The x offset grows with the button count: -3, -1, 1 and 3, so the colliders do
				// not overlap.
				go.transform.localPosition = new Vector3 (p.uiElements.Count * 2 - 3, 0, 0);
				var button = go.AddComponent<CraneControlButton> ();
				button.job = job;
				button.crane = cr ();
				button.newTargetNode = target;
				p.uiElements.Add (button);
			}
		});
		Engine.Frames (3);
	}
	Crane cr () { return crane; }

	void openPanel () {
		var toggle = new GameObject ("toggle").AddComponent<TogglePanel> ();
		toggle.panel = panel;
		toggle.openState = true;
		Manager.hookTriggerController (toggle);
		var enable = new GameObject ("enable").AddComponent<EnableController> ();
		enable.controllers = new CtrlBase[] { driver };
		enable.targetEnabled = true;
		Manager.hookTriggerController (enable);
		// The panel becomes Manager.currentPanel quickly. After 60 more frames it must sit 3 units
		// in front of the GUI camera.
		Assert.True (framesUntil (() => Manager.currentPanel == panel, 1));
		Engine.Frames (60);
		Assert.Equal (Manager.guiCamera.transform.position + new Vector3 (0, 0, 3), panel.transform.position);
	}
	void press (string button) { click (panel.transform.FindChild (button)); }
	void settle () { Assert.True (framesUntil (() => crane.state == Cranestate.WAITING && !driverBusy (), 5)); }
	bool driverBusy () { return crane.state != Cranestate.WAITING; }

	[Fact]
	public void ThePanelSendsTheCraneAlongItsNodesToGrabAndPutDownALoadAndEscapeClosesIt () {
		openPanel ();
		Assert.Equal (MediatorState.PANEL, Manager.inputMediatorController.getState ());
		// A to C runs through B, so the crane passes SEEKING before it waits at C.
		press ("toC");
		Assert.True (framesUntil (() => crane.state == Cranestate.SEEKING, 0.5));
		Assert.True (framesUntil (() => crane.currentNode == c && crane.state == Cranestate.WAITING, 3));
		Assert.Equal (c.transform.position, crane.transform.position);
		// Lowering at a node with a load grabs it and starts the load's grabActionChain. Lowering
		// while carrying puts the load onto the node below.
		press ("lower");
		Assert.True (framesUntil (() => crane.state == Cranestate.GRABING, 2));
		Assert.Contains (box.grabActionChain, Manager.triggerControllers);
		Assert.True (framesUntil (() => crane.state == Cranestate.WAITING, 3));
		Assert.Same (box, crane.carryingLoad);
		Assert.Same (crane.grappler.transform, box.transform.parent);
		press ("toA");
		Assert.True (framesUntil (() => crane.currentNode == a && crane.state == Cranestate.WAITING, 3));
		press ("lower");
		Assert.True (framesUntil (() => crane.state == Cranestate.RELEASING, 2));
		Assert.True (framesUntil (() => crane.state == Cranestate.WAITING, 3));
		Assert.Same (box, a.getTopLoad ());
		Assert.False (c.hasLoad ());
		Assert.Null (crane.carryingLoad);
		// Escape closes the panel and stops the driver ticking.
		press (KeyCode.Escape);
		Assert.False (driver.isTicking);
	}

	[Fact]
	public void ANodeWithoutAPathLeavesTheCraneWhereItIs () {
		openPanel ();
		// D has no connections, so the crane stays at A and the failure is logged.
		press ("toD");
		Engine.Frames (60);
		Assert.Same (a, crane.currentNode);
		Assert.Contains ("there is no valid path", log);
	}

	[Fact]
	public void ThePathFinderRoutesOverTheGraphAndLoadsGoOnTopOfAStack () {
		var finder = new RecursivePathFinder ();
		// On the line A–B–C, getNext walks A to B to C.
		finder.calculatePath (a, c, new PathNode[] { a, b, c, lonely });
		Assert.Same (b, finder.getNext (a));
		Assert.Same (c, finder.getNext (b));
		// the first way found to a node stays its way, and a node off the way stays where it is
		PathNode n (string name) { return new GameObject (name).AddComponent<PathNode> (); }
		PathNode s = n ("s"), left = n ("left"), right = n ("right"), detour = n ("detour"), goal = n ("goal");
		s.connections = new[] { left, right };
		left.connections = new[] { s, detour };
		right.connections = new[] { s, goal };
		detour.connections = new[] { left, goal };
		goal.connections = new[] { right, detour };
		// There are two ways from s to goal: through right, and through left and detour.
		finder.calculatePath (s, goal, new[] { s, left, right, detour, goal });
		Assert.Same (right, finder.getNext (s));
		Assert.Same (left, finder.getNext (left));
		var second = new GameObject ("second").AddComponent<CraneLoad> ();
		crane.craneLoads = new[] { box, second };
		// second goes on top of box at C, giving a height of 2; takeLoad returns the top load and
		// leaves box on top.
		c.addLoad (second);
		Assert.Same (second, c.getTopLoad ());
		Assert.Equal (2, c.stackHeight);
		Assert.Same (second, c.takeLoad ());
		Assert.Same (box, c.getTopLoad ());
	}

	[Fact]
	public void CraneStepsAndLeavingTheLoopShutThePanels () {
		openPanel ();
		var stuck = new GameObject ("stuck").AddComponent<CtrlFiniteChangeCraneState> ();
		stuck.crane = crane;
		stuck.state = Cranestate.STUCK;
		Manager.hookTriggerController (stuck);
		Engine.Frames (2);
		Assert.Equal (Cranestate.STUCK, crane.state);
		// The step takes C's only load and leaves C empty.
		var take = new GameObject ("take").AddComponent<CtrlFinteTakeTopLoad> ();
		take.node = c;
		Manager.hookTriggerController (take);
		Engine.Frames (2);
		Assert.False (c.hasLoad ());
		// Leaving LOOP shuts every panel and clears currentPanel; after 60 more frames this panel
		// reports itself shut.
		Manager.state = Gamestate.PAUSE;
		Assert.True (framesUntil (() => Manager.shutterPanels.allShut () && Manager.currentPanel == null, 2));
		Engine.Frames (60);
		Assert.True (panel.isShut ());
		// back in the game a panel shut down from outside the loop shuts too
		Manager.state = Gamestate.LOOP;
		openPanel ();
		panel.shutDown ();
		Assert.True (framesUntil (() => panel.isShut (), 2));
	}
}
