/*
 * An empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;

public class EnnemyTest : MonoBehaviour
{
}
