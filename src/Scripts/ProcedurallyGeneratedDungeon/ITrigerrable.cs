/*
 * Declares one parameterless Triggerable method for implementers to provide.
 */
using UnityEngine;

public interface ITrigerrable
{
    void Triggerable();
}
