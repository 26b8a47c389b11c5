/*
 * Reports whether a gamepad is in use this frame: true as soon as any joystick button 0 to 18 is
 * held or any listed axis is beyond a 0.1 dead zone.
 */
using UnityEngine;

public static class InputPerso
{
    public static bool isJoystick()
    {
        for (int k = 0; k < 19; k++)
        {
            // Buttons are queried by name, for example "joystick button 3" when k is 3.
            if (Input.GetKey("joystick button " + k.ToString()))
            {
                return true;
            }
        }

        // These axis names must exist in the Input Manager, since Input.GetAxis throws for an
        // unknown name.
        if (Mathf.Abs(Input.GetAxis("Left Stick X Axis")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("Left Stick Y Axis")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("Right Stick X Axis")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("Right Stick Y Axis")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("D-Pad X Axis")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("D-Pad Y Axis")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("Triggers")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("Left Trigger")) > .1f)
        {
            return true;
        }

        if (Mathf.Abs(Input.GetAxis("Right Trigger")) > .1f)
        {
            return true;
        }

        return false;
    }
}
