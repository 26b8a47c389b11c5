/*
 * Empty ScriptableObject base for shield and weapon assets.
 */
using UnityEngine;

public class Equipement : ScriptableObject
{
}
