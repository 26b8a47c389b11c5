/*
 * Contract for objects that respond to a single Interact call.
 */
using UnityEngine;

public interface IInteractable
{
    void Interact();
}
