/*
 * Declares one parameterless Flammable method for implementers to provide.
 */
using UnityEngine;

public interface IFlammable
{
    void Flammable();
}
