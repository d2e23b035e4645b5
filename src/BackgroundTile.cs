/*
 * Holds a sky renderer and a background renderer and lets callers recolour each one's material
 * separately at runtime.
 */
using UnityEngine;

public class BackgroundTile : MonoBehaviour
{
    [SerializeField] private MeshRenderer _sky;

    [SerializeField] private MeshRenderer _background;

    public void SetSkyColor(Color color)
    {
        _sky.material.color = color;
    }

    public void SetBacgroundColor(Color color)
    {
        _background.material.color = color;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
