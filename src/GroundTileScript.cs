/*
 * Tints the ground tile's child mesh with the field's chosen tile colour.
 */
using UnityEngine;

public class GroundTileScript : MonoBehaviour
{
    void Start()
    {
        MeshRenderer renderer = transform.GetChild(0).GetComponent<MeshRenderer>();
        renderer.sharedMaterial.color = FieldManager.currentTileColor;
    }
}
