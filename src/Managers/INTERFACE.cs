using UnityEngine;

/// <summary>
/// nmbInterfaces counts the entries, so new ones go above it and keep values consecutive.
/// </summary>
public enum INTERFACE
{
    INVENTORY = 0,
    QUESTBOOK = 1,
    OPTION = 2,
    SYSTEM = 3,
    DIALOG = 4,
    TRADE = 5,
    //ADD other HUD before
    nmbInterfaces
};
