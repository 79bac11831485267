/*
 * Forwards mouse enter and exit on desk furniture colliders to the desk's classroom.
 */
using UnityEngine;

public class DeskFurniture : MonoBehaviour
{
    Desk desk;
    void Start()
    {
        desk = GetComponentInParent<Desk>();
    }

    void OnMouseEnter()
    {
        desk.classroom.OnMouseEnter();
    }

    void OnMouseExit()
    {
        desk.classroom.OnMouseExit();
    }
}
