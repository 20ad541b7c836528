/*
 * Abstract generic base with a static instance slot; its Execute and Exit are empty.
 */
using UnityEngine;

public abstract class AiCombos<T>
{
    //primitives
    protected static object _instance;
    protected AiCombos() { }

    private void Execute(T entity) { }
    private void Exit(T entity) { }
    
}
