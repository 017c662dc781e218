using EscapeSystem;
using DG.Tweening;
using UnityEngine;
using TenkeyBase;

public class St22_Tenkey : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
}
