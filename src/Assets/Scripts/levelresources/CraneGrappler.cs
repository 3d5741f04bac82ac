/*
 * Drives the rotation of two pincers from a closed percentage and saves that percentage with the
 * transform. Setting percentClosed applies the rotation at once, so loading restores the pincers.
 */
using UnityEngine;

public class CraneGrappler : MonoBehaviour, ISavableObject
{

    public GameObject leftPincer;
    public GameObject rightPincer;

    public float openPincerRotation = 10f;
    public float closedPincerRotation = -20f;

    public float closingSpeed = 1f;

    private float _percentClosed = 0f;

    [SerializeField]
    [HideInInspector]
    private string _guidintern = string.Empty;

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

    public float percentClosed
    {
        get
        {
            return _percentClosed;
        }
        set
        {
            _percentClosed = value;
            // The Z angle falls from openPincerRotation by the full open-to-closed span scaled by
            // the percentage: with the defaults 10 and -20, 50 percent gives 10 - 30 * 0.5 = -5
            // degrees. Both pincers get the same angle.
            leftPincer.transform.localRotation = Quaternion.Euler(leftPincer.transform.eulerAngles.x, leftPincer.transform.eulerAngles.y, openPincerRotation - Mathf.Abs(closedPincerRotation - openPincerRotation) * (_percentClosed / 100f));
            rightPincer.transform.localRotation = Quaternion.Euler(rightPincer.transform.eulerAngles.x, rightPincer.transform.eulerAngles.y, openPincerRotation - Mathf.Abs(closedPincerRotation - openPincerRotation) * (_percentClosed / 100f));
        }
    }

    public SaveData getSaveObject()
    {
        var saveData = new SaveData();
        saveData.addData("percentClosed", percentClosed);
        saveData.addTransformData(gameObject);
        return saveData;
    }

    public void setLoadedData(SaveData loadedData)
    {
        percentClosed = (float)loadedData.getData("percentClosed");
        loadedData.getTransformData(gameObject);
    }
}
