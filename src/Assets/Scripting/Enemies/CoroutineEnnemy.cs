/*
 * Holds a coroutine that waits three seconds of scaled game time and then passes true to the given
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class CoroutineEnnemy : MonoBehaviour
{

    IEnumerator Count3Sec(Action<bool> callBack)
    {
        yield return new WaitForSeconds(3f);
        callBack(true);
    }
}
