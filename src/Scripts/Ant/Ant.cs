using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Ant : Character
{
    private Ant.AntState _currentState;
    private Ant.AntState _previousState;
    public Vector3 defaultPosition = Vector3.zero;

    public Ant.AntState currentState
    {
        get { return this._currentState; }
        set
        {
        this._previousState = this._currentState;
        this._currentState = value;
        }
    }

    public Ant.AntState previousState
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
