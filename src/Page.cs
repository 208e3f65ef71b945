/*
 * Interactable object that adds only a public integer PageNumber field.
 */
using UnityEngine;

public class Page : InteractableObject
{
    public int PageNumber;
}
