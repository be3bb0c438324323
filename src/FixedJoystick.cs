/*
 * Adds nothing to Joystick, so all behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
    
}
