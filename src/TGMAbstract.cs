/*
 * WeightedEntry pairs a name with a probability. TGMAbstract is the base for seeded height sources
 * that give a value for each x/z and biome intensity, and read their base height from properties.
 */
using System.Xml.Serialization;
using UnityEngine;

public class WeightedEntry
{
    public string Name;
    public float m_Prob;

    public WeightedEntry(string _name, float _prob)
    {
        Name = _name;
        m_Prob = _prob;
    }
}

public abstract class TGMAbstract
{
    protected float baseHeight;

    public DynamicProperties properties = new DynamicProperties();

    public abstract void SetSeed(int _seed);
    public abstract float GetValue(float _x, float _z, float _biomeIntens);

    public virtual Vector3 GetNormal(float _x, float _z, float _biomeIntens)
    {
        return Vector3.up;
    }

    public virtual void Init()
    {
        // Properties must be filled in before Init runs. A missing BaseHeight key gives -15, and
        // GetBaseHeight returns 0 until Init has run.
        baseHeight = (properties.Values.ContainsKey("BaseHeight")) ? GameUtils.ParseFloat(properties.Values["BaseHeight"]) : -15f;
    }

    public virtual float GetBaseHeight()
    {
        return baseHeight;
    }
}
