/*
 * A Selectable that only logs "Drag" when Unity sends it OnMouseDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MovablePanel : Selectable
{
    [SerializeField]
    private Transform panel;

    void OnMouseDrag()
    {
        Debug.Log("Drag");
    }
    
}
