/*
 * Declares a Unity component with no members, so attaching it to a GameObject adds no state or
 * callbacks of its own.
 */
using UnityEngine;

public class MyDictionary : MonoBehaviour
{
}
