/*
 * Holds an ant's behaviour state and the state it had before.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Ant : Character
{
    private AntState _currentState;
    private AntState _previousState;
    public Vector3 defaultPosition = Vector3.zero;

    public AntState currentState
    {
        get { return this._currentState; }
        // Every assignment moves the old value into previous, even when the value is the same, so
        // setting WAITING twice leaves both as WAITING.
        set
        {
        this._previousState = this._currentState;
        this._currentState = value;
        }
    }

    public AntState previousState
    {
        get { return this._previousState; }
    }

    public enum AntState
    {
        WAITING,
        SEARCHING,
        DANCING,
    }
}
