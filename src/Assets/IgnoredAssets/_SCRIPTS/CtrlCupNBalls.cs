using System;
using UnityEngine;

/// <summary>
/// Drives the CupNBalls state machine. It counts as shut only once ticking stopped and the panel,
/// if any, is closed.
/// </summary>
public class CtrlCupNBalls : CtrlBase, IShuttable {
    public CupNBalls cupNBalls;
    public CtrlPanel cupNBallsPanel;
    public CtrlFinite startActionChain;
    public CtrlFinite stopActionChain;

    private float stateTimer = 0f;
    private int cachedPlayer = -1;
    private bool _shuttingDown = false;

    public void Start() {
        Manager.effectControllers.Add(this);

        ninjaStop();

        // remember the currently playing player to avoid change during active game
        cachedPlayer = cupNBalls.playingPlayer;

        Manager.shutterIngame.addShuttable(this);
    }

    public override void started() {
        Manager.hookTriggerController(startActionChain);

        // if player related startActionChain, start it
        if (cupNBalls.playerList[cupNBalls.playingPlayer].startGameActionChain != null) {
            Manager.hookTriggerController(cupNBalls.playerList[cupNBalls.playingPlayer].startGameActionChain);
        }

        resetGame();
    }

    /// <summary>
    /// A change of playingPlayer mid-game resets to WAITFORSTART with a new winning cup.
    /// </summary>
    public override void ticked() {
        // if game and the player changes, reset the game
        if (cachedPlayer != cupNBalls.playingPlayer) {
            resetGame();
        }

        switch ((CupNBalls.CupNBallsState)cupNBalls.state) {
            case CupNBalls.CupNBallsState.WAITFORSTART:

                // if the game is shutting down, ignore player options and set them to quit
                if (_shuttingDown) {
                    cupNBalls.state = CupNBalls.CupNBallsState.QUIT;
                }

                break;
            // Without a mix chain the game goes straight to guessing. With one, mixFinished sets
            // WAITFORGUESS when it ends.
            case CupNBalls.CupNBallsState.MIXING:
                // check mixing, can't directly quit without closing panel
                if (cupNBalls.mixEffectChain == null) {
                    cupNBalls.state = CupNBalls.CupNBallsState.WAITFORGUESS;
                }
                break;
            case CupNBalls.CupNBallsState.WAITFORGUESS:

                // if the game is shutting down, ignore player options and set them to quit
                if (_shuttingDown) {
                    cupNBalls.state = CupNBalls.CupNBallsState.QUIT;
                }

                // get guess
                if (cupNBalls.guessPlayer >= 0) {
                    // check if the player gets distracted -> then a win is possible
                    if(cupNBalls.noWinPossible && !cupNBalls.playerList[cupNBalls.playingPlayer].isDistracted) {
                        cupNBalls.noWinPossible = true;
                    } else {
                        cupNBalls.noWinPossible = false;
                    }

                    // noWinPossible stays true only if the player is not distracted at guess time.
                    // Once false, it stays false until resetGame. For example, true and distracted
                    // gives false, so the guess decides. While true, the player loses even with
                    // the right cup.
                    if (cupNBalls.noWinPossible) {
                        // if no win possible -> player loses
                        cupNBalls.playerLost = true;

                        // set visibility
                        hideBall();
                        showCup();
                    } else if (cupNBalls.guessCorrect != cupNBalls.guessPlayer) {

                        // if guessed wrong -> player loses
                        cupNBalls.playerLost = true;

                        // show the cup, the player finally guessed
                        showCup();
                    } else {

                        // solution - player wins
                        cupNBalls.playerLost = false;

                        // set visibility
                        showBall();
                        showCup();
                    }
                    cupNBalls.state = CupNBalls.CupNBallsState.SHOWINGCUP;
                }
                break;
            // Waits about one second of summed frame time before acting.
            case CupNBalls.CupNBallsState.SHOWINGCUP:

                // display the current state for a short moment
                if (stateTimer < 1f) {
                    stateTimer += Time.deltaTime;
                } else {
                    stateTimer = 0f;

                    // if the game got distracted, just reset the game, because no winning could happen
                    if (cupNBalls.playerList[cupNBalls.playingPlayer].isDistracted) {
                        // Distraction during the display voids the round: cups are covered and the
                        // guess cleared, so the player guesses again without any result chain
                        // running.
                        hideAllCups();
                        hideBall();
                        cupNBalls.guessPlayer = -1;
                        cupNBalls.state = CupNBalls.CupNBallsState.WAITFORGUESS;

                        break; // jump out to avoid changing to result
                    } else {

                        // the game finished so invoke a status and quit the game
                        if (cupNBalls.playerLost) {
                            // playerLost hooks the playing CupNBallsPlayer's winActionChain;
                            // otherwise its lostActionChain runs.
                            Manager.hookTriggerController(cupNBalls.playerList[cupNBalls.playingPlayer].winActionChain);
                        } else {
                            // for the first time - inform the player about the game
                            if (!cupNBalls.wonSomething) {
                                // wonSomething is saved by CupNBalls, so firstWinChain runs once
                                // across loads.
                                Manager.hookTriggerController(cupNBalls.firstWinChain);
                                cupNBalls.wonSomething = true;
                            }
                            Manager.hookTriggerController(cupNBalls.playerList[cupNBalls.playingPlayer].lostActionChain);
                        }

                        cupNBalls.state = CupNBalls.CupNBallsState.QUIT;
                    }
                }
                break;
            case CupNBalls.CupNBallsState.SHOWRESULT:
                // still display the result for a short period
                if (stateTimer < 1f) {
                    stateTimer += Time.deltaTime;
                } else {
                    cupNBalls.state = CupNBalls.CupNBallsState.QUIT;
                }
                break;
            // The timer is cleared here so the next game's SHOWINGCUP waits the full second again.
            case CupNBalls.CupNBallsState.QUIT:
                // reset state timer
                stateTimer = 0f;

                // if player related stopGameActionChain, start it
                if (cupNBalls.playerList[cupNBalls.playingPlayer].stopGameActionChain != null) {
                    Manager.hookTriggerController(cupNBalls.playerList[cupNBalls.playingPlayer].stopGameActionChain);
                }

                // Clearing isTicking ends this run of the controller.
                isTicking = false;
                break;
        }
    }

    public override void stopped() {
        Manager.hookTriggerController(stopActionChain);

        // Cleared so a later start is not forced straight into QUIT.
        _shuttingDown = false;
    }

    public void endTheGame() {
        // Quitting works only while waiting; calls during MIXING or SHOWINGCUP do nothing.
        if (cupNBalls.state == CupNBalls.CupNBallsState.WAITFORSTART || cupNBalls.state == CupNBalls.CupNBallsState.WAITFORGUESS) {
            cupNBalls.state = CupNBalls.CupNBallsState.QUIT;
        }
    }
    public void startTheGame() {
        if (cupNBalls.state == CupNBalls.CupNBallsState.WAITFORSTART) {
            hideAllCups();
            hideBall();

            if (cupNBalls.mixEffectChain != null) {
                // Remove then add keeps exactly one mixFinished subscription over repeated games.
                cupNBalls.mixEffectChain.finished -= mixFinished;
                cupNBalls.mixEffectChain.finished += mixFinished;
                Manager.hookTriggerController(cupNBalls.mixEffectChain);
            }

            cupNBalls.state = CupNBalls.CupNBallsState.MIXING;
        }
    }

    public void mixFinished(CtrlFinite mixChain) {
        cupNBalls.state = CupNBalls.CupNBallsState.WAITFORGUESS;
    }

    /// <summary>
    /// The game always uses cup indices 0 to 2, matching Random.Range(0, 3) and the three click
    /// handlers.
    /// </summary>
    public void hideAllCups() {
        hideCup(0);
        hideCup(1);
        hideCup(2);
    }

    public void showCup() {
        showCup(cupNBalls.guessPlayer);
    }
    public void showCup(int i) {
        // guessPlayer of -1 (no guess) or an index past cups is ignored.
        if (i >= 0 && i < cupNBalls.cups.Length) {
            tk2dSprite sprite = cupNBalls.cups[i];
            if (sprite != null) {
                sprite.spriteId = sprite.GetSpriteIdByName(cupNBalls.cupUpId);
            }
        }
    }

    public void hideCup() {
        hideCup(cupNBalls.guessPlayer);
    }
    public void hideCup(int i) {
        if (i >= 0 && i < cupNBalls.cups.Length) {
            tk2dSprite sprite = cupNBalls.cups[i];
            if (sprite != null) {
                sprite.spriteId = sprite.GetSpriteIdByName(cupNBalls.cupDownId);
            }
        }
    }

    public void showBall() {
        showBall(cupNBalls.guessCorrect);
    }
    public void showBall(int i) {
        // The ball is activated even if the cup slot is null, at its previous position.
        if (cupNBalls.ball != null && i >= 0 && i < cupNBalls.cups.Length) {
            if (cupNBalls.cups[i] != null) {
                cupNBalls.ball.transform.position = cupNBalls.cups[i].transform.position + new Vector3(0, 0, 0.1f);
            }
            cupNBalls.ball.SetActive(true);
        }
    }

    public void hideBall() {
        if (cupNBalls.ball != null) {
            cupNBalls.ball.SetActive(false);
        }
    }

    public void playerClickCup1() {
        setPlayerGuess(0);
    }
    public void playerClickCup2() {
        setPlayerGuess(1);
    }
    public void playerClickCup3() {
        setPlayerGuess(2);
    }
    public void playerClickShuffle() {
        if (cupNBalls.state == CupNBalls.CupNBallsState.WAITFORSTART) {
            startTheGame();
        }
    }

    private void setPlayerGuess(int guess) {
        // Clicks count only during WAITFORGUESS; ticked evaluates the guess on the next tick.
        if (cupNBalls.state == CupNBalls.CupNBallsState.WAITFORGUESS) {
            cupNBalls.guessPlayer = guess;
        }
    }

    /// <summary>
    /// Called on start and on player change. The state is set first, so ticked sees WAITFORSTART
    /// afterwards.
    /// </summary>
    public void resetGame() {
        // safe reset to start
        cupNBalls.state = CupNBalls.CupNBallsState.WAITFORSTART;

        // remove all information about the game
        cupNBalls.noWinPossible = true;
        cupNBalls.guessPlayer = -1;
        // Integer Random.Range excludes the maximum, giving 0, 1 or 2.
        cupNBalls.guessCorrect = UnityEngine.Random.Range(0, 3);

        // reset the ball to random position
        int reset = UnityEngine.Random.Range(0, 3);
        // The shown ball cup is drawn separately from guessCorrect, so it need not be the winning
        // cup.
        hideAllCups();
        showCup(reset);
        showBall(reset);

        cachedPlayer = cupNBalls.playingPlayer;
    }

    #region shutting down mechanics

    public void shutDown() {
        _shuttingDown = true;
    }

    public bool isShut() {
        // A missing panel counts as closed.
        return !isTicking && (cupNBallsPanel == null || !cupNBallsPanel.isOpen());
    }

    #endregion

}
