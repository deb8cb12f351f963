using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// One spawn of a level: the pooled prefab named ShipName appears at StartPosition once the level
/// timeline passes Beats.
/// </summary>
public class ShipEvent
{
    [XmlAttribute]
    public float Beats;
    [XmlAttribute]
    public string ShipName;
    [XmlAttribute]
    public float X;
    [XmlAttribute]
    public float Y;
    /// <summary>
    /// In units of pi, added to the ship's own heading: -0.5 turns it a quarter turn clockwise.
    /// </summary>
    [XmlAttribute]
    public float AngleOffset;

    [XmlIgnore]
    public Vector2 StartPosition
    {
        get { return new Vector2(X, Y); }
        set { X = value.x; Y = value.y; }
    }

    /// <summary>
    /// Resolved by LevelContainer.Init from the pool, not stored in the file.
    /// </summary>
    [XmlIgnore]
    public GameObject ShipPrefab;
}
