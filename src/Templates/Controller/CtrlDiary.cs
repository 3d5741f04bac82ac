/*
 * Drives a Diary through CLOSED, OPENING, OPEN and CLOSING, one step each tick, after Start
 * registers it with Manager.effectControllers. The open flag starts each transition and sets its
 * action chain ticking. A transition ends when tick returns false, or at once when no chain is
 * set. Along the way, updateDiary applies newly unlocked content, and updateStickRoach keeps the
 * player symbol in step while open or animating.
 */
using UnityEngine;

[RequireComponent(typeof(Diary))]
public class CtrlDiary : CtrlBase {
	private Diary diary;
	
	#region Constructor and Destructor
	public void Start() {
		diary=GetComponent<Diary>();
		Manager.effectControllers.Add(this);
	}
	#endregion	
	
	#region interface implementations
	public override void ticked () {
		switch(diary.state) {
		case DiaryState.CLOSED:
			if (diary.open) {
				diary.state=DiaryState.OPENING;
				if (diary.openActionChain!=null) diary.openActionChain.isTicking=true;
			} 
			updateDiary();
			break;
		case DiaryState.OPENING:
			if (diary.openActionChain!=null) {
				// A false result from tick means the chain has finished; until then it is ticked
				// once per controller tick.
				if (!diary.openActionChain.tick()) {
					diary.state=DiaryState.OPEN;
				} 
				updateDiary();
				updateStickRoach();
			} else diary.state=DiaryState.OPEN;
			break;
		case DiaryState.OPEN:
			if (!diary.open) {
				diary.state=DiaryState.CLOSING;
				if (diary.closeActionChain!=null) diary.closeActionChain.isTicking=true;
			} 
			updateDiary();
			updateStickRoach();
			break;
		case DiaryState.CLOSING:
			if (diary.closeActionChain!=null) {
				if (!diary.closeActionChain.tick()) {
					diary.state=DiaryState.CLOSED;
				} 
				updateDiary();
				updateStickRoach();
			} else diary.state=DiaryState.CLOSED;
			break;
		}
	}
	#endregion
	
	void updateStickRoach () {
		// Maps the player's world position into diary space but keeps the symbol's own z; a player
		// at (20,10,5) with scaleFactor 10 lands at (2,1,z).
		Vector3 position=Manager.player.transform.position/(float)diary.scaleFactor;
		position.z=diary.playerSymbolTransform.localPosition.z;
		diary.playerSymbolTransform.localPosition=position;
		diary.playerSymbolTransform.localRotation=Quaternion.LookRotation(Vector3.forward,Manager.player.transform.up);
	}
	
	void updateDiary() {
		if (diary.newCutscene) {
			foreach (DiaryCutscene cs in diary.cutscenes) {
				if (cs.unlocked && !cs.symbol.activeSelf)
					cs.symbol.SetActive(true);
			}
			if (diary.unlockedCutsceneChain!=null) Manager.hookTriggerController(diary.unlockedCutsceneChain);
			diary.newCutscene=false;
		}
		if (diary.newMapPart) {
			foreach (DiaryMapPart map in diary.maps) {
				// Unlocked map parts are deactivated, whereas unlocked cutscene symbols above are
				// activated.
				if (map.unlocked && map.part.activeSelf)
					map.part.SetActive(false);
			}
			if (diary.unlockedMapPartChain!=null) Manager.hookTriggerController(diary.unlockedMapPartChain);
			diary.newMapPart=false;
		}
	}
	
	public void toggleDiary() {
		Manager.inputMediatorController.doToggleDiaryCommands();
	}
}
