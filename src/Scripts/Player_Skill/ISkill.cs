/*
 * A skill that can be switched on and off and has a sprite.
 */
using UnityEngine;

public interface ISkill
{
    bool IsActive { get; }
    Sprite Sprite { get; }

    void Activate();
    void Deactivate();
}
