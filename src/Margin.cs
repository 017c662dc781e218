/*
 * Four edge offsets, all zero by default, serializable so they can be stored in components.
 */
using UnityEngine;

[System.Serializable]
public class Margin
{
    public float left = 0f;
    public float top = 0f;
    public float right = 0f;
    public float bottom = 0f;
}
