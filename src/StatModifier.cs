/*
 * Base class for timed changes attached to a Stat, plus a registry mapping each stored class id to
 * a concrete type so saved modifiers can be rebuilt. Write emits a version, the class id byte and
 * the shared fields. The static Read consumes the version and id, creates the registered type
 * through its parameterless constructor and hands the rest to the instance Read. Expiry and
 * progress come from the attached BuffTimer. BuffTimerNull is a timer that never expires and
 * always reports a fraction of 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public abstract class StatModifier
{
    public const int kBinaryVersion = 2;

    private ushort             m_fileId;
    private EnumStatModifierClassId m_classId;
    private EnumBuffCategoryFlags m_categories;
    private BuffTimer m_timer;
    private Stat               m_stat;
    private int m_uid; //Meta information
    private int m_stackCount;//meta information


    static StatModifier()
    {
        // Static field initializers run before this body, so the table already exists when these
        // registrations happen.
        RegisterClass(EnumStatModifierClassId.StatModifierMax,   typeof(StatModifierMax));
        RegisterClass(EnumStatModifierClassId.StatModifierValue, typeof(StatModifierValue));
    }

    private static Dictionary<EnumStatModifierClassId, Type> m_nameToClassTable = new Dictionary<EnumStatModifierClassId, Type>();

    public static void RegisterClass(EnumStatModifierClassId classId, Type type)
    {
        // Registering an id again replaces its earlier type.
        m_nameToClassTable[classId] = type;
    }

    /// <summary>For Read: the stack count is not saved, so a read modifier counts once.</summary>
    public StatModifier()
    {
        m_stackCount = 1;
    }

    public StatModifier(Stat stat, BuffTimer timer, EnumBuffCategoryFlags categories, EnumStatModifierClassId classId, int uid)
    {
        // A null timer becomes BuffTimer.Null, so Expired and TimeFraction can call through
        // without a null check.
        m_timer      = timer != null ? timer : BuffTimer.Null;
        m_categories = categories;
        m_stat       = stat;
        m_classId    = classId;
        m_uid = uid;
        m_stackCount = 1;
    }

    public virtual void Apply(float dt, ulong worldTime, bool immune)
    {
        m_timer.Tick(dt, worldTime);
    }

    public virtual void Remove()
    {
        // Clearing m_stat makes a second call do nothing.
        if (m_stat != null)
        {
            m_stat.RemoveModifier(this);
            m_stat = null;
        }

    }

    public virtual void Write(BinaryWriter stream)
    {
        stream.Write(kBinaryVersion);
        stream.Write((byte)m_classId);
        stream.Write(m_uid);
        stream.Write(m_fileId);
        stream.Write((int)m_categories);
        m_timer.Write(stream);
    }

    /// <summary>
    /// Begins after the version and class byte, which the static Read has already consumed.
    /// </summary>
    public virtual void Read(BinaryReader stream, int version)
    {
        // Version 1 data lacks the uid and stores the timer as elapsed and duration floats instead
        // of a serialized BuffTimer.
        if (version > 1)
            m_uid = stream.ReadInt32();
        m_fileId     = stream.ReadUInt16();
        m_categories = (EnumBuffCategoryFlags)stream.ReadInt32();
        if (version == 1)
        {
            var elapsed = stream.ReadSingle();
            var duration = stream.ReadSingle();
            if (duration > 0)
                m_timer = new BuffTimerDuration(elapsed, duration);
            else
                m_timer = BuffTimer.Null;
        }
        else
        {
            m_timer = BuffTimer.Read(stream);
        }
    }

    public static StatModifier Read(BinaryReader stream)
    {
        int version = stream.ReadInt32();
        int classId = stream.ReadByte();
        Type type;
        if (!m_nameToClassTable.TryGetValue((EnumStatModifierClassId)classId, out type))
            throw new Exception("StatModifier class id '" + classId + "' does not exist.");
        // Each registered type needs a public parameterless constructor. That constructor leaves
        // the class id unset, so it is assigned just below.
        var mod = Activator.CreateInstance(type) as StatModifier;
        if (mod == null)
            throw new Exception("StatModifier could not create instance of class id '" + classId + "'.");
        mod.m_classId = (EnumStatModifierClassId)classId;
        mod.Read(stream, version);
        return mod;
    }


    public EnumBuffCategoryFlags Categories
    {
        get { return m_categories;    }
    }

    public BuffTimer Timer
    {
        get { return m_timer;         }
    }

    public bool Expired
    {
        get { return m_timer.Expired; }
    }

    public float TimeFraction
    {
        get { return m_timer.TimeFraction; }
    }

    public virtual float Weight
    {
        get { return 1; }
    }

    public Stat Stat
    {
        get { return m_stat; }
        set { m_stat = value; }
    }
    public EnumStatModifierClassId ClassId
    {
        get { return m_classId; }
    }

    public int StackCount
    {
        get { return m_stackCount; }
        set { m_stackCount = value; }
    }

    public int UID
    {
        get { return m_uid; }
    }

    public ushort FileId
    {
        get { return m_fileId; }
        set { m_fileId = value; }
    }

}

public class BuffTimerNull : BuffTimer
{
    public BuffTimerNull()
        : base(BuffTimerClassId.Null)
    {
    }

    // Methods
    public override void Reset()
    {
    }


    // Properties
    public override bool Expired
    {
        get { return false; }
    }

    public override float TimeFraction
    {
        get { return 1; }
    }
}
