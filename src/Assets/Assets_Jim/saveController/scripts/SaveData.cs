/*
 * Flattens game values into a string-keyed dictionary of boxed objects and restores them from it.
 * Vectors and quaternions are stored as one float entry per component under suffixed keys, and
 * transforms as an active flag plus position, rotation and scale groups. A reader must therefore
 * use the same id and the same local or global choice as the writer. Missing or mistyped entries
 * show up as failed casts, which the vector, quaternion and transform readers catch and log.
 */
using UnityEngine;
using System;

/// <summary>
///Abstracting an object to a serializable form.
/// </summary>
public class SaveData
{
    /// <summary>
    /// SaveObjekt that can be serialized and should packed and unpacked from ISavableObject-Objects.
    /// </summary>
    public SerializableDictionary<string, object> data = new SerializableDictionary<string, object>();

    public void addData ( string inKey, object inValue ) {
        data.Add(inKey,inValue);
    }

    /// <summary>
    /// Returns null when the key is absent, so a caller that unboxes the result with a cast gets an
    /// exception rather than a default value.
    /// </summary>
    public object getData ( string inKey ) {
        object value = null;
        data.TryGetValue(inKey, out value);
        return value;
    }
    public bool hasData ( string inKey ) {
        object value = null;
        if(data.TryGetValue(inKey, out value)) {
            return true;
        }
        return false;
    }
    public bool hasKey ( string inKey ) {
        if(data.ContainsKey(inKey)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Gets the transform data.
    /// </summary>
    /// <param name="inGameObject">In game object.</param>
    public void addTransformData ( GameObject inGameObject ) {
        // The one-argument overloads use "GO" as the key prefix, so they pair with each other but
        // not with entries written under another id.
        this.addTransformData("GO",inGameObject);
    }

    /// <summary>
    /// With id "door" this writes door_active, door_position_x/y/z, door_rotation_x/y/z/w and
    /// door_scale_x/y/z. Scale is local even when globalPosition is true. If a step throws, the
    /// keys added before it stay in the data.
    /// </summary>
    public void addTransformData ( string id, GameObject inGameObject, bool globalPosition = false ) {
        try {
            if(!globalPosition) {
                data.Add(id + "_active",inGameObject.activeSelf);
                this.addVector3(id + "_position", inGameObject.transform.localPosition);
                this.addQuaternion(id + "_rotation", inGameObject.transform.localRotation);
                this.addVector3(id + "_scale", inGameObject.transform.localScale);
            } else {
                data.Add(id + "_active",inGameObject.activeSelf);
                this.addVector3(id + "_position", inGameObject.transform.position);
                this.addQuaternion(id + "_rotation", inGameObject.transform.rotation);
                this.addVector3(id + "_scale", inGameObject.transform.localScale);
            }
        }
        catch {
            Manager.logger.error("Transformdata could not be saved.", this);
        }
    }
    /// <summary>
    /// For example, id "GO_position" with (1, 2, 3) stores GO_position_x = 1, GO_position_y = 2 and
    /// GO_position_z = 3 as boxed floats.
    /// </summary>
    public void addVector3 ( string id, Vector3 inV3 ) {
        data.Add(id + "_x",inV3.x);
        data.Add(id + "_y",inV3.y);
        data.Add(id + "_z",inV3.z);
    }
    public void addQuaternion ( string id, Quaternion inQ ) {
        data.Add(id + "_x",inQ.x);
        data.Add(id + "_y",inQ.y);
        data.Add(id + "_z",inQ.z);
        data.Add(id + "_w",inQ.w);
    }

    /// <summary>
    /// Sets the transform data.
    /// </summary>
    /// <param name="inGameObject">In game object.</param>
    public void getTransformData ( GameObject inGameObject ) {
        this.getTransformData("GO",inGameObject);
    }

    public void getTransformData ( string id, GameObject inGameObject, bool globalPosition = false ) {
        try {
            if(!globalPosition) {
                // A missing _active key gives null, and unboxing it to bool throws into the catch
                // below before any transform value is changed.
                inGameObject.SetActive((bool)this.getData(id + "_active"));
                inGameObject.transform.localPosition = this.getVector3(id + "_position");
                inGameObject.transform.localRotation = this.getQuaternion(id + "_rotation");
                inGameObject.transform.localScale = this.getVector3(id + "_scale");
            } else {
                
                inGameObject.SetActive((bool)this.getData(id + "_active"));
                inGameObject.transform.position = this.getVector3(id + "_position");
                inGameObject.transform.rotation = this.getQuaternion(id + "_rotation");
                inGameObject.transform.localScale = this.getVector3(id + "_scale");	
            }
        }
        catch ( Exception e ) {
            Manager.logger.error("Transformdata could not be loaded. (Exception: " + e + ")", this);
        }
    }
    /// <summary>
    /// Each component must have been stored as a float. A missing or differently typed entry makes
    /// the cast throw, and the result falls back to Vector3.zero. Because this catch is local, a
    /// missing position does not reach the caller's catch.
    /// </summary>
    public Vector3 getVector3 ( string id ) {
        try {
            return new Vector3((float)this.getData(id + "_x"), (float)this.getData(id + "_y"), (float)this.getData(id + "_z"));
        }
        catch {
            Manager.logger.error("Positiondata could not be loaded.", this);
            return Vector3.zero;
        }
    }
    /// <summary>
    /// Falls back to Quaternion.identity, the no-rotation value, when any of the four components is
    /// missing or not a float.
    /// </summary>
    public Quaternion getQuaternion ( string id ) {
        try {
            return new Quaternion((float)this.getData(id + "_x"), (float)this.getData(id + "_y"), (float)this.getData(id + "_z"), (float)this.getData(id + "_w"));
        }
        catch {
            Manager.logger.error("Rotationdata could not be loaded.", this);
            return Quaternion.identity;
        }
    }
}
