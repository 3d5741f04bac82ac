/*
 * Holds a crane's state, path nodes, loads and sounds, and stores the current node, target node
 * and carried load as indexes into its arrays; the node and load properties convert objects to and
 * from those indexes. On Awake it starts at startNode and passes itself to every path node. Save
 * data stores the state, indexes, flags and transforms, plus the carried load's transform, and
 * loading parents that load back under the grappler.
 */
using UnityEngine;

public class Crane : MonoBehaviour, ISavableObject
{
    public Cranestate state;
    public CraneNode[] cranePathNodes;
    public CraneLoad[] craneLoads;
    public CraneNode startNode;

    public SoundElement soundMoveCrane;
    public SoundElement soundVerticalCraneDown;
    public SoundElement soundVerticalCraneUp;
    public SoundElement soundVerticalCraneGrab;

    public string soundHitCrane = "crane_hit";

    [SerializeField]
    [HideInInspector]
    private string _guidintern = string.Empty;

    /// <summary>
    /// -1 means none, and the properties also return null for any index outside the array.
    /// </summary>
    private int _currentNodeID = -1;
    private int _targetNodeID = -1;
    private int _carryingLoadID = -1;

    public float craneSpeed = 1f;
    public float grapplerSpeed = 1f;
    public bool moving = false;
    public CraneGrappler grappler;

    public bool loweringLeverPulled = false;

    public string guid
    {
        get
        {
            return _guidintern;
        }
        set
        {
            _guidintern = value;
        }
    }

    public CraneNode currentNode{
        get
        {
            if (_currentNodeID < 0 || _currentNodeID >= cranePathNodes.Length) 
            { 
                return null; 
            }
            return cranePathNodes[_currentNodeID];
        }
        set
        {
            // A node missing from cranePathNodes gives -1, which reads back as null.
            _currentNodeID = System.Array.IndexOf(cranePathNodes, value);
        }
    }

    public CraneNode targetNode{
        get{
            if (_targetNodeID < 0 || _targetNodeID >= cranePathNodes.Length)
            { 
                return null;
            }
            return cranePathNodes[_targetNodeID];
        }
        set
        {
            _targetNodeID = System.Array.IndexOf(cranePathNodes, value);
        }
    }

    public CraneLoad carryingLoad{
        get
        {
            if (_carryingLoadID < 0 || _carryingLoadID >= craneLoads.Length) 
            {
                return null; 
            }
            return craneLoads[_carryingLoadID];
        }
        set
        {
            _carryingLoadID = System.Array.IndexOf(craneLoads, value);
        }
    }

    public int getLoadID(CraneLoad inLoad)
    {
        return System.Array.IndexOf(craneLoads, inLoad);
    }

    public CraneLoad getLoad(int inLoad)
    {
        // Uses the same bounds check as carryingLoad, so -1 from getLoadID maps back to null.
        return (inLoad >= 0 && inLoad < craneLoads.Length) ? craneLoads[inLoad] : null;
    }

    public void Awake()
    {
        // Set before the nodes receive the crane; a startNode missing from the array leaves no
        // current node.
        currentNode = startNode;
        foreach (CraneNode cn in cranePathNodes)
        {
            cn.setCrane(this);
        }
    }

    public SaveData getSaveObject()
    {
        var saveData = new SaveData();
        saveData.addData("craneState", (int)state);
        saveData.addData("currentNodeID", _currentNodeID);
        saveData.addData("targetNodeID", _targetNodeID);
        saveData.addData("craneMoving", moving);
        saveData.addData("carryingLoadID", _carryingLoadID);
        saveData.addData("loweringLeverPulled", loweringLeverPulled);
        saveData.addTransformData(gameObject);

        // The load's transform is saved under its own key because the load is a separate object.
        if (_carryingLoadID != -1)
        {
            saveData.addTransformData("carryingLoadTransform", carryingLoad.gameObject, false);
        }

        return saveData;
    }

    public void setLoadedData(SaveData loadedData)
    {
        // The enum is stored as an int and cast back here.
        state = (Cranestate)((int)loadedData.getData("craneState"));
        _currentNodeID = (int)loadedData.getData("currentNodeID");
        _targetNodeID = (int)loadedData.getData("targetNodeID");
        moving = (bool)loadedData.getData("craneMoving");
        _carryingLoadID = (int)loadedData.getData("carryingLoadID");
        loweringLeverPulled = (bool)loadedData.getData("loweringLeverPulled");
        loadedData.getTransformData(gameObject);
        if (_carryingLoadID != -1)
        {
            // The load is parented under the grappler before its transform is applied, so it
            // follows the grappler again after loading.
            carryingLoad.transform.parent = grappler.transform;
            loadedData.getTransformData("carryingLoadTransform", carryingLoad.gameObject, false);
        }
    }
}
