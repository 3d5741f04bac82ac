using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks a linked chain of waypoints per section. firstWaypoints holds each section's head, and
/// state tells the caller what to do next.
/// </summary>
public class ScriptedCharacter : MonoBehaviour, ISavableObject
{
	public string guid
	{
		get { return _guidintern; }
		set { _guidintern = value; }
	}
	[HideInInspector, SerializeField] private string _guidintern = string.Empty;
	
	public Waypoint[] firstWaypoints;
	public ScriptedCharacterState state;
	/// <summary>
	/// Index into firstWaypoints. initSection() advances it by one.
	/// </summary>
	private int section;

	private List<Waypoint> waypoints;
	private int targetWaypointID;
	/// <summary>
	/// The last result of the waypoint's processWaypoint, reported by processingDone.
	/// </summary>
	private bool processingWaypoint;

	public Speaker speaker;
	private Speaker _currSpeaker;
	private int displayingBubble;

	public int getSection()
	{
		return section;
	}

	/// <summary>
	/// Runs the current waypoint once. When it reports done, the open bubble is muted and the next
	/// waypoint is targeted, or INIT_NEXT_SECTIONS is set after the last one. Otherwise one bubble
	/// is shown if none is displaying, with the gamepad text preferred when the controller is
	/// enabled.
	/// </summary>
	public void processWaypoint()
	{
		// Do this next convenient action
		processingWaypoint = waypoints[targetWaypointID].processWaypoint();

		// setCurrentSpeaker
		setCurrentSpeaker(waypoints[targetWaypointID]);

		// Waypoint is done?
		if (processingWaypoint)
		{
			// Mute speaker
			_currSpeaker.mute(displayingBubble);

			// Add 1 to targetwaypoint
			targetWaypointID++;

			// Last waypoint?
			if(targetWaypointID >= waypoints.Count)
			{
				// End the Scripting
				changeState(ScriptedCharacterState.INIT_NEXT_SECTIONS);
			}
			// There is still something to do
			else
			{
				// Start the Scripting
				changeState(ScriptedCharacterState.LOOKING_FOR_WAYPOINT);
			}
		}
		// Waypoint is not done yet
		else
		{
			// Is there a Speaker and is there a gamepad text for the currentWaypoint?
			if (Manager.settings.controllerEnabled && _currSpeaker != null && !_currSpeaker.isDisplaying() && waypoints[targetWaypointID].bubbleWithGamepad.hasContent())
			{
				displayingBubble = _currSpeaker.say(waypoints[targetWaypointID].bubbleWithGamepad, -1);
			}
			// Is there a Speaker and is there a text for the currentWaypoint?
			else if (_currSpeaker != null && !_currSpeaker.isDisplaying() && waypoints[targetWaypointID].bubble.hasContent())
			{
				displayingBubble = _currSpeaker.say(waypoints[targetWaypointID].bubble, -1);
			}
		}
	}

	public bool processingDone()
	{
		return processingWaypoint;
	}

	private void setCurrentSpeaker(Waypoint inWaypoint)
	{
		// The player override wins only if the player has a speaker. Otherwise overwriteSpeaker is
		// used, then the default speaker.
		if (inWaypoint.overwriteSpeakerWithPlayer && Manager.player.getSpeakerComponent() != null)
		{
			_currSpeaker = Manager.player.getSpeakerComponent();
		}
		else if (inWaypoint.overwriteSpeaker != null)
		{
			_currSpeaker = inWaypoint.overwriteSpeaker;
		}
		// If no overwrite is set, use standard sc speaker
		else
		{
			_currSpeaker = speaker;
		}
	}

	public Waypoint getTargetWaypoint()
	{
		return waypoints[targetWaypointID];
	}

	public void initSection()
	{
		initSection(section+1);
	}

	/// <summary>
	/// A section index past the end switches to END and keeps the current waypoints.
	/// </summary>
	public void initSection(int inNewSection)
	{
		// Is there still a section?
		if(inNewSection < firstWaypoints.Length)
		{
			// Update section
			section = inNewSection;

			// Reset targetWaypointID
			targetWaypointID = 0;

			// Fetch new Waypoints
			waypoints = new List<Waypoint>();
			fetchNewWaypoints(firstWaypoints[inNewSection]);
		}
		// No further section
		else
		{
			changeState(ScriptedCharacterState.END);
		}
	}

	public void changeState(ScriptedCharacterState inNewState)
	{
		state = inNewState;
	}

	/// <summary>
	/// Follows getNextWaypoint links from the head and numbers the waypoints 0, 1, 2 in order. The
	/// links must end in null; a cycle would keep this loop running forever.
	/// </summary>
	private void fetchNewWaypoints(Waypoint inFirstWaypoint)
	{
		waypoints = new List<Waypoint>();
		int loopID = 0;
		Waypoint nextWaypointBuffer = inFirstWaypoint;

		// Loop until no further waypoint follows
		while(nextWaypointBuffer != null)
		{
			// Add Waypoint
			waypoints.Add(nextWaypointBuffer);

			// Set waypoint ID
			waypoints[loopID].setID(loopID);

			// Get next Waypoint
			nextWaypointBuffer = waypoints[loopID].getNextWaypoint();
			loopID ++;
		}
	}

	// GUID - Start
	public SaveData getSaveObject()
	{
		// Keys must match setLoadedData.
		SaveData _saveData = new SaveData();

		// Save current State
		_saveData.addData("sc_state", state.ToString());

		// Save section
		_saveData.addData("sc_sec", section);

		// Save current Waypoint
		_saveData.addData("sc_wpid", targetWaypointID);

		// Save processing waypoint
		_saveData.addData("sc_pcwp", processingWaypoint);

		// Save wether this was the last waypoint
		if(state == ScriptedCharacterState.END || state == ScriptedCharacterState.INIT_NEXT_SECTIONS)
		{
			// Finished states may have targetWaypointID past the list, so per-waypoint data is
			// written only in the else branch.
			_saveData.addData("sc_lastwp", true);
		}
		else
		{
			_saveData.addData("sc_lastwp", false);

			// Save wether actions were started
			_saveData.addData("scwp_fa_started", waypoints[targetWaypointID].getFiniteActionStarted());
			_saveData.addData("scwp_faac_started", waypoints[targetWaypointID].getFiniteActionAfterConditionStarted());

			// Save timer
			_saveData.addData("scwp_timer", waypoints[targetWaypointID].getDelayTimer());
		}

		// Save transform
		_saveData.addTransformData(this.gameObject);

		// Is there a character component?
		Character characterComponent = GetComponent<Character>();
		// An empty name means no animation is playing, so no key is written.
		if(characterComponent != null)
		{
			// Is there an animation playing?
			if(characterComponent.getPlayingAnimation() != string.Empty)
			{
				// Save animation name
				_saveData.addData("playingAnim", characterComponent.getPlayingAnimation());
			}
		}

		return _saveData;
	}

	/// <summary>
	/// State is restored by enum name, so renaming a ScriptedCharacterState value breaks saves made
	/// before. With the last-waypoint flag set, any state other than INIT_NEXT_SECTIONS loads as
	/// END.
	/// </summary>
	public void setLoadedData(SaveData loadedData)
	{
		// Load current State
		state = (ScriptedCharacterState)System.Enum.Parse(typeof(ScriptedCharacterState), loadedData.getData("sc_state") as System.String);

		section = (int)loadedData.getData("sc_sec");
		// Waypoints are rebuilt from the section head before the saved index is applied to them.
		fetchNewWaypoints(firstWaypoints[section]);

		// Load current Waypoint
		targetWaypointID = (int)loadedData.getData("sc_wpid");

		// Load processing waypoint
		processingWaypoint = (bool)loadedData.getData("sc_pcwp");

		// Was this the last waypoint?
		if(!(bool)loadedData.getData("sc_lastwp"))
		{
				// Make waypoint believe that the finite actions were already started.
				waypoints[targetWaypointID].setFiniteActionStarted((bool)loadedData.getData("scwp_fa_started"));
				// Waypoint progress is restored only when the last-waypoint flag is not set, since
				// only then were these keys written.
				waypoints[targetWaypointID].setFiniteActionAfterConditionStarted((bool)loadedData.getData("scwp_faac_started"));

				// Load timer
				waypoints[targetWaypointID].setDelayTimer((float)loadedData.getData("scwp_timer"));
		}
		else if(state != ScriptedCharacterState.INIT_NEXT_SECTIONS)
		{
			// Standard - END
			changeState(ScriptedCharacterState.END);
		}

		// Character component?
		Character characterComponent = GetComponent<Character>();
		if(characterComponent != null)
		{
			// Load last animation
			characterComponent.playAnimation((string)loadedData.getData("playingAnim"));
		}

		// Transform (important: at the end)
		loadedData.getTransformData(this.gameObject);
	}
	// GUID - End
}
