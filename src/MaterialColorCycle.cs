using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cycles the colour of shared materials through Colors, so every sprite using one of them (enemy
/// bullets) changes colour together.
/// </summary>
public class MaterialColorCycle : MonoBehaviour
{
    private static MaterialColorCycle _instance = null;
    public static MaterialColorCycle Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MaterialColorCycle>();
            }
            return _instance;
        }
    }

    public List<Material> Materials = new List<Material>();
    public Color[] Colors = new Color[0];
    /// <summary>
    /// Seconds for one pass through all the colours.
    /// </summary>
    public float CycleDuration = 1f;
    public string ColorProperty = "_Color";

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The cycled material matching p_material (a renderer's own copy carries the name of the
    /// material it was made from, plus " (Instance)"), or null when it is not cycled.
    /// </summary>
    public Material GetMaterial(Material p_material)
    {
        if (p_material == null)
        {
            return null;
        }
        string name = p_material.name.Replace(" (Instance)", "");
        for (int i = 0; i < Materials.Count; i++)
        {
            if (Materials[i].name == name)
            {
                return Materials[i];
            }
        }
        return null;
    }

    void Update()
    {
        if (Colors.Length == 0)
        {
            return;
        }

        float position = (Time.time / CycleDuration % 1f) * Colors.Length;
        int from = (int)position % Colors.Length;
        Color color = Color.Lerp(Colors[from], Colors[(from + 1) % Colors.Length], position - (int)position);
        for (int i = 0; i < Materials.Count; i++)
        {
            Materials[i].SetColor(ColorProperty, color);
        }
    }
}
