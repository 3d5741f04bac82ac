using UnityEngine;

//Controller für Scripted Characters.
public class CtrlScriptedCharacter : CtrlBase {
	public ScriptedCharacter scriptedCharacter; //Referenz auf das Scripted Character.
	public Walker walker; //Referenz auf den Walker.
	private float timeSinceUpdate = 0; //Zeit seit dem letzten update.
	/// <summary>
	/// Sets the step interval 1/updatesPerSecond, so 100 gives a step after more than 0.01 seconds.
	/// At zero the interval is infinite and the walker never moves.
	/// </summary>
	public float updatesPerSecond = 100; //Updates pro Sekunde.
	private float interactionDistance = 0.2f; //Abstand, ab dem der Walker den Waypoint als erreicht ansieht.

	///<summary>
	///Bereitet die Scripted Characters vor.
	///</summary>
	public void Awake(){
		//Falls keine Scripted Characters zugewiesen wurden, zuweisung per GetComponent vollziehen.
		if(scriptedCharacter == null){
			scriptedCharacter = GetComponent<ScriptedCharacter>();
		}
		//Falls kein Walker zugewiesen wurde, zuweisung per GetComponent vollziehen.
		if(walker == null){
			walker = GetComponent<Walker>();
		}

		// initSection needs scriptedCharacter, so the GetComponent fallbacks above must run first.
		Manager.playerControllers.Add (this); //Controller zu den Playercontrollern hinzufügen.
		scriptedCharacter.initSection (0); //Sektion des Scripted Characters einstellen.
	}

	///<summary>
	///Prüft einen Waypoint, sowie dessen Verkettungspunkte.
	///</summary>
	///<param name="wp">Zu überprüfender Waypoint.</param>
	public void checkConditionOnWaypoint(Waypoint wp){
		//Wenn der gegebene Waypoint eine Bedingung hat, muss Condition geprüft werden.
		if(wp.processCondition != null){
			wp.processCondition.checkCondition();
		}
		//Falls noch ein verketteter Waypoint vorhanden ist, muss auch prüfen auf diesen angewendet werden.
		if(wp.nextWaypoint != null){
			// Follows nextWaypoint recursively, so a chain has to end in null and must not lead
			// back to an earlier waypoint.
			checkConditionOnWaypoint(wp.nextWaypoint);
		}
	}

	///<summary>
	///Wird jeden Tick ausgeführt.
	///</summary>
	public override void ticked(){
		//Waypoint prüfen.
		checkConditionOnWaypoint(scriptedCharacter.firstWaypoints[scriptedCharacter.getSection()]);

		//Verschiedene Methode je nach Scripted Character Zustand.
		switch (scriptedCharacter.state) {
			// INIT and END do nothing here; only a state change moves the character on.
			case ScriptedCharacterState.INIT:
				break;
			// The walker moves only once per update interval, and gets the accumulated time so the
			// distance matches the time that passed.
			case ScriptedCharacterState.LOOKING_FOR_WAYPOINT:
				//Vergangene Zeit seit dem letzten Update aufaddieren.
				timeSinceUpdate += Time.deltaTime;
				//Falls seit dem letzten Update mehr als ein Update-Intervall vergangen ist, einen neuen Wert zuweisen.
				if(timeSinceUpdate > (1/updatesPerSecond)){
					//Wird "true" zurückgegeben, so wechselt der Zustand in "PROCESS_WAYPOINT".
					if(walker.walkToPoint (this.scriptedCharacter.getTargetWaypoint().transform.position, interactionDistance, timeSinceUpdate)) {
						Manager.logger.trace("[*]Waypoint Reached: [*]" + this.gameObject.name + " [*]reached Waypoint: [*]" + this.scriptedCharacter.getTargetWaypoint().ToString() + "[*]", this);
						scriptedCharacter.changeState(ScriptedCharacterState.PROCESS_WAYPOINT);
					}
					//Zeit des letzten Updates (timeSinceUpdate) auf Null setzen.
					timeSinceUpdate = 0;
				}
				break;
			// Runs every tick while the state stays PROCESS_WAYPOINT, stopping the walker each
			// time.
			case ScriptedCharacterState.PROCESS_WAYPOINT:
				//Waypoint verarbeiten lassen und laufen stoppen.
				scriptedCharacter.processWaypoint ();
				walker.stopWalking();
				break;
			case ScriptedCharacterState.INIT_NEXT_SECTIONS:
				//Sektion initialiseren.
				scriptedCharacter.changeState(ScriptedCharacterState.LOOKING_FOR_WAYPOINT);
				scriptedCharacter.initSection();
				break;
			case ScriptedCharacterState.END:
				break;
		}
	}
}
