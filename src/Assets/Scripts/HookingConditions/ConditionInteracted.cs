using UnityEngine;

//Zustands-Objekt, das überprüft, ob mit dem angelegten Interaktions-Objekt interagiert wird.
[System.Serializable]
public class ConditionInteracted : ConditionItem, ISavableObject  {

	//Auswahl ob die Observer-Methode vom Interaktions-Objekt bei "Anschauen" oder "Aktivierung" aufgerufen werden soll
	public enum InteractionType{lookedAt, interacted}; 

	public InteractionObject interactionObject; //Referenz auf das Interaktions-Objekt.
	public InteractionType interactionType; //Interaktions-Modus
	/// <summary>
	/// Number of events that are ignored. The condition holds only after ignoreTimes + 1 events;
	/// with ignoreTimes 2 it needs three. With 0 the first event is enough.
	/// </summary>
	public int ignoreTimes;

	//Zählt wie oft die Observer-Methode des Interaktions-Objekts aufgerufen wurde
	private int timesFired = 0;

	[HideInInspector]
	[SerializeField]
	private string _guidintern = string.Empty; ///<private-Feld, für die guid-Eigenschaft.
	
	///<summary>
	///Eigenschaft für die GUID. Kann implizit zugewiesen werden, falls eine implementiert wurde.
	///</summary>
	public string guid{ 
		get{return _guidintern;}
		set{_guidintern = value;}
	}
	
	///<summary>
	///Methode zum Festlegen der Referenzen.
	///</summary>
	public void Start(){
		//Falls der Interaktions-Modus auf "Anschauen" gestellt ist, Observer-Methode zur Event-Methode hinzufügen
		if(interactionType == InteractionType.lookedAt){
			// Removing the handler before adding it keeps a repeated Start from subscribing twice,
			// which would count each event double.
			interactionObject.lookedAt -= eventFired;
			interactionObject.lookedAt += eventFired;
		} else if (interactionType == InteractionType.interacted){
			//Falls der Interaktions-Modus auf "Aktivierung" gestellt ist, Observer-Methode zur Event-Methode hinzufügen
			interactionObject.interacted -= eventFired;
			interactionObject.interacted += eventFired;
		}
	}

	///<summary>
	///Interne Methode um den Zustand festzustellen.
	///</summary>
	internal override bool check(){
		//Falls die Methode öfters als die, zum Ignorieren, festgelegte Variable ignoreTimes aufgerufen wurde, ist sie wahr.
		return (timesFired > ignoreTimes);
	}

	///<summary>
	///Observer-Methode für die Events.
	///</summary>
	public void eventFired(){
		// Counts every event, including the ignored ones, so check compares against the total.
		timesFired++;
	}

	///<summary>
	///Methode zum Speichern des Inhalts.
	///</summary>
	///<returns>Speicher-Objekt.</returns>
	public SaveData getSaveObject(){
		SaveData obj = new SaveData();
		obj.addData("timesFired", timesFired);
		return obj;
	}
	
	///<summary>
	///Methode zum oeffnen des Inhalts.
	///</summary>
	///<param name="loadedData">Speicher-Objekt.</param>
	public void setLoadedData(SaveData loadedData){
		// Restoring the count keeps events fired before saving toward ignoreTimes.
		this.timesFired = (int)loadedData.getData("timesFired");
	}
}
