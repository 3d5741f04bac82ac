/*
 * On the first tick, fixes the near and far cursor types of each listed interaction object and
 * ends the step. Saving writes one flag per non-null object, telling whether its cursor equals
 * targetCursorType. Loading reapplies both types wherever the flag is true.
 */
using UnityEngine;
public class SetInteractionCursor : CtrlFinite, ISavableObject {
	
	public InteractionObject[] interactionObjects;
	public CursorType targetCursorType = CursorType.NORMAL;
	public CursorType targetCursorTypeFar = CursorType.NORMAL;


	public override void ticked(){
		foreach (InteractionObject io in interactionObjects) {
			if(io != null){
				io.setFixedMouseCursorType(targetCursorType, targetCursorTypeFar);
			}
		}
		finish();
	}

	
	public override SaveData getSaveObject() {
		SaveData saveData = base.getSaveObject();
		// i counts only non-null entries, so the keys io_0, io_1 and so on match the same skipping
		// in setLoadedData. A change in which entries are null between save and load shifts that
		// mapping.
		int i = 0;
		foreach (InteractionObject io in interactionObjects){
			if(io != null){
				if(io.getFixedMouseCursorType() == targetCursorType){
					saveData.addData ("io_" + i, true);
				}else {
					saveData.addData ("io_" + i, false);
				}

				i += 1;

			}
		}
		
		return saveData;
	}
	
	public override void setLoadedData(SaveData loadedData) {
		base.setLoadedData (loadedData);
		int i = 0;
		foreach (InteractionObject io in interactionObjects){
			if(io != null){
				if((bool)loadedData.getData ("io_" + i) ){
					io.setFixedMouseCursorType(targetCursorType, targetCursorTypeFar);
				}
				i += 1;
				
			}
		}
	}
	
}
