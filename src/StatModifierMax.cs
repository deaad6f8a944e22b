/*
 * Shifts a stat's maximum: each Apply adds value × the apply timer's TimeFraction × StackCount to
 * MaxModifier unless immune is set. Write and Read put the value and the apply timer after the
 * base fields, in the same order.
 */
using System.IO;

public class StatModifierMax : StatModifier
{
    private float value;
    private BuffTimer applyTimer;

    public StatModifierMax()
    {
    }

    public StatModifierMax(Stat stat, float value, BuffTimer timer, BuffTimer applyTimer, EnumBuffCategoryFlags categories, int uid)
        : base(stat, timer, categories, EnumStatModifierClassId.StatModifierMax, uid)
    {
        this.value = value;
        // BuffTimer.Null stands in for a missing apply timer, so Apply and Write need no null
        // checks.
        this.applyTimer = applyTimer != null ? applyTimer : BuffTimer.Null;
    }

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);
        applyTimer.Tick(dt, worldTime);
        if (!immune)
        {
            this.Stat.MaxModifier += value * applyTimer.TimeFraction * StackCount;
        }
    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(value);
        applyTimer.Write(stream);
    }

    public override void Read(BinaryReader stream, int version)
    {
        base.Read(stream, version);
        value = stream.ReadSingle();
        applyTimer = BuffTimer.Read(stream);
    }

    public float Value
    {
        get
        {
            return value;
        }
    }
}
