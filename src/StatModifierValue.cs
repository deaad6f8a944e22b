/*
 * Changes a stat's current value in steps. Time accumulates across Apply calls, and each full
 * frequency period adds value × StackCount unless immune is set. The elapsed time is serialized,
 * so partial progress survives a Write and Read.
 */
using System.IO;

public class StatModifierValue : StatModifier
{
    private float value;
    private float frequency;
    private float elapsed;

    public StatModifierValue()
    {
    }

    public StatModifierValue(Stat stat, float value, float frequency, BuffTimer timer, EnumBuffCategoryFlags categories, int uid)
        : base(stat, timer, categories, EnumStatModifierClassId.StatModifierValue, uid)
    {
        this.value = value;
        // With a frequency of 0 or below, the loop in Apply would never end.
        this.frequency = frequency > 0f ? frequency : 1f;
        elapsed = 0f;
    }

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);
        elapsed += dt;
        // With frequency 1, elapsed 0.6 and dt 1.7, elapsed becomes 2.3: the value is applied
        // twice and 0.3 is left over. Immune periods are used up without effect.
        while (elapsed >= frequency)
        {
            if (!immune)
            {
                this.Stat.Value += value * StackCount;
            }
            elapsed -= frequency;
        }
    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(value);
        stream.Write(frequency);
        stream.Write(elapsed);
    }

    public override void Read(BinaryReader stream, int version)
    {
        base.Read(stream, version);
        value = stream.ReadSingle();
        frequency = stream.ReadSingle();
        elapsed = stream.ReadSingle();
    }

    public float Value
    {
        get
        {
            return value;
        }
    }

    public float Frequency
    {
        get
        {
            return frequency;
        }
    }
}
