/*
 * Defines what a map district must expose: its colour, name and flavour text.
 */
using UnityEngine;

/// <summary>
/// The interface an IMapDistrict must adhere to
/// </summary>
public interface IMapDistrict
{
    Color GetColor();
    string GetName();
    string GetFlavorText();
}
