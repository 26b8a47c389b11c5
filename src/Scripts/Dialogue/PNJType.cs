/*
 * Kinds of PNJ, with fixed integer values 0 to 3.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


public enum PNJType
{
    Stalker = 0,
    Interactable = 1,
    Useless = 2,
    Random = 3
}
