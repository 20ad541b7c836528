using System;
using UnityEngine;

/// <summary>
/// Parent class of FSM sistem, from this class the state resource derives and build upon
/// </summary>
public class BaseAI <T>
{
    //The owner of this FSM, usually the class that calls the FSM states
    private T owner;

    //States of the FSM
    protected AiState<T> currentState; //Current state that needs to be executed
    protected AiState<T> lastState; //To store the last state, either for rollback or to give the state before the transition
    protected AiState<T> globalState; //Like a global state that executes the most while the states run their function

    //
    // Changes this AI's currentState to the specified one. Also handles
    // running End on the prev state and Init on the new state.
    //
    public void ChangeState(AiState<T>  newState) {
        // lastState is recorded before End runs, so it holds the outgoing state even when newState
        // is null.
        lastState = currentState;
        if (currentState != null) {
            // End runs on the old state before Init on the new one; a state may rely on that order
            // to clean up first.
            currentState.End(owner);
        }

        currentState = newState;
        if (currentState != null) {
            currentState.Init(owner);
        }
    }

    //
    // Lets you get the current state's Type name as a string
    //
    public string GetCurrentState() {
        // Throws when no state has been set, since currentState starts null after Awake.
        return currentState.GetType().Name;
    }

    //
    // Initializes this AI's owner and resets its states
    //
    public void Awake(T entity) {
        // Must be called before ChangeState or Update, otherwise states receive a default owner.
        owner = entity;
        currentState = null;
        lastState = null;
        globalState = null;
    }

    //
    // Executes the global state, if applicable, and the current state, if
    // applicable, at Update time
    //
    public void Update() {
        // The global state runs before the current state each frame, so the current state sees its
        // changes.
        if (globalState != null) {
            globalState.Execute(owner);
        }
        if (currentState != null) {
            currentState.Execute(owner);
        }
    }

    //
    // Executes the global state, if applicable, and the current state, if
    // applicable, at FixedUpdate time
    //
    public void FixedUpdate() {
        if (globalState != null) {
            globalState.ExecuteFixed(owner);
        }
        if (currentState != null) {
            currentState.ExecuteFixed(owner);
        }
    }
}
