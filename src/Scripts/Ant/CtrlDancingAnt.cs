/*
 * Drives an Ant between WAITING, SEARCHING and DANCING from a radio and an optional suspicion
 * trigger. Dance music on dancingTrack starts the dance chain; when the music stops, the
 * stop-dance chain runs and its finished event returns the ant to WAITING. Without music, a fired
 * suspicion trigger starts the search chain, which this controller ticks itself until it stops.
 * started and stopped attach and detach the trigger, and started also resets the ant.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Ant))]
public class CtrlDancingAnt : CtrlBase
{
    public Ant antComponent;
    /// <summary>
    /// The ant's position at Start, put back every time the controller is started.
    /// </summary>
    private Vector3 cacheAntPosition = Vector3.zero;
    public CtrlFinite searchActionChain;
    public CtrlFinite startDanceActionChain;
    public CtrlFinite stopDanceActionChain;
    public Radio radio;
    public InteractionObject suspicionTrigger;
    public bool suspicious;
    /// <summary>
    /// Track index the radio must be playing for the ant to dance.
    /// </summary>
    public int dancingTrack = -1;

    public void Start()
    {
        Manager.nscControllers.Add(this);
        this.cacheAntPosition = this.antComponent.transform.position;
    }

    private void setSuspicious()
    {
        this.suspicious = true;
    }

    public override void started()
    {
        if (this.suspicionTrigger != null)
          this.suspicionTrigger.interacted += this.setSuspicious;
        this.antComponent.transform.position = this.cacheAntPosition;
        this.antComponent.currentState = Ant.AntState.WAITING;
        this.suspicious = false;
    }

    public override void stopped()
    {
        if (this.suspicionTrigger != null)
            this.suspicionTrigger.interacted -= this.setSuspicious;
    }

    public override void ticked()
    {
        switch (this.antComponent.currentState)
        {
            case Ant.AntState.WAITING:
                // Music wins over suspicion: a suspicious ant still dances if its track is on.
                if (this.checkForDanceMusic())
                    this.startDance();
                else if (this.suspicious)
                    this.startSearch();
                break;
            case Ant.AntState.SEARCHING:
                if (this.checkForDanceMusic())
                {
                    // Music interrupts a search; the ant waits this tick and the WAITING branch
                    // starts the dance on the next.
                    this.antComponent.currentState = Ant.AntState.WAITING;
                    break;
                }
                // The search chain is ticked here rather than hooked, and the search ends on the
                // first tick it reports isTicking as false.
                this.searchActionChain.tick();
                if (this.searchActionChain.isTicking)
                    break;
                this.stopSearch();
                break;
            case Ant.AntState.DANCING:
                if (this.checkForDanceMusic())
                    break;
                // This branch runs every tick until the stop chain finishes, so removing first
                // keeps exactly one stopDance handler; the chain itself is hooked again on each of
                // those ticks.
                this.stopDanceActionChain.finished -= this.stopDance;
                this.stopDanceActionChain.finished += this.stopDance;
                Manager.hookTriggerController(this.stopDanceActionChain);
                break;
        }
    }

    private bool checkForDanceMusic()
    {
        return this.radio.getTrack() == this.dancingTrack && this.radio.isPlaying();
    }

    private void startDance()
    {
        this.antComponent.currentState = Ant.AntState.DANCING;
        Manager.hookTriggerController(this.startDanceActionChain);
    }

    /// <summary>
    /// Detaches itself from the chain that finished, then lets the ant wait for music again.
    /// </summary>
    private void stopDance(CtrlFinite stopChain)
    {
        stopChain.finished -= this.stopDance;
        this.antComponent.currentState = Ant.AntState.WAITING;
    }

    private void startSearch()
    {
        this.antComponent.currentState = Ant.AntState.SEARCHING;
        // isTicking is cleared before it is set, switching the chain off and back on before ticked
        // next drives it.
        this.searchActionChain.isTicking = false; this.searchActionChain.isTicking = true;
    }

    private void stopSearch()
    {
        this.antComponent.currentState = Ant.AntState.WAITING;
        // Clearing suspicion keeps the ant waiting until the trigger fires again.
        this.suspicious = false;
    }
}
