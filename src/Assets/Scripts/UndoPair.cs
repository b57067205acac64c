/*
 * Plain data holder pairing two blocks: for each it keeps name, id, number, local scale,
 * InGameMatrix vector and local position as public fields, with no behaviour.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Пара блоков, над которой совершается обменное действие
/// </summary>
public class UndoPair
{
    public string Block1Name;
    public string Block2Name;

    public int Block1Id;
    public int Block2Id;

    public int Block1Number;
    public int Block2Number;

    public Vector3 Block1LocalScale;
    public Vector3 Block2LocalScale;

    public Vector3 Block1InGameMatrix;
    public Vector3 Block2InGameMatrix;

    public Vector3 Block1LocalPosition;
    public Vector3 Block2LocalPosition;

}
