/*
 * A buff built from a MultiBuffClass definition. The constructor picks an expiry timer from the
 * class or its modifiers, registers one stat modifier per class modifier and creates any scripted
 * actions. Tick runs those actions each frame and drops finished ones, while Stack and Extend add
 * strength or time when the same buff is applied again. OnExpiry and OnDebuffed may trigger
 * follow-up buffs, but only for non-remote entities. Write/Read save the class id and pending
 * actions, and WriteBlob/ParseBlob send the class id so the receiver can look the definition up
 * again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

// MultiBuff
public sealed class MultiBuff : Buff
{
    public sealed class NetBlob : Buff.NetBlob
    {
        public string MultiBuffClassId;

        public NetBlob() { }

        public override void Read(BinaryReader stream, int version)
        {
            base.Read(stream, version);
            MultiBuffClassId = stream.ReadString();
        }
    }		


    /// <summary>
    /// Starts at 1; Stack raises it up to the class StackMax.
    /// </summary>
    private int m_stackCount;
    private MultiBuffClass m_class;

    private List<MultiBuffAction> m_actions;

    public MultiBuff()
    {
    }

    public MultiBuff(MultiBuffClass buffClass, EntityAlive entity)
        : base(entity, null, buffClass.CategoryFlags, EnumBuffClassId.MultiBuff)
    {
        m_stackCount = 1;
        m_class      = buffClass;

        // figure out the timer based on the buff's expiry mode.
        if (buffClass.DurationMode == MultiBuffClass.EnumDurationMode.Automatic)
        {
            // In automatic mode the buff lasts as long as its modifiers combined, and tick
            // durations win over seconds. Example: two modifiers of 5 and 3 seconds with no ticks
            // give an 8-second BuffTimerDuration.
            float timeD     = 0;
            int   timeTicks = 0;

            foreach (MultiBuffClass.Modifier mod in buffClass.Modifiers)
            {
                timeD     += mod.ModifierFDuration;
                timeTicks += mod.ModifierIDuration;
            }

            if (timeTicks > 0)
                ReplaceTimer(new BuffTimerScheduled(entity.world.gameTime, timeTicks));
            else if (timeD > 0)
                ReplaceTimer(new BuffTimerDuration(timeD));

            NetDirty = false;
        }
        else
        {
            // Here the class's own seconds take priority over its tick duration, which is the
            // reverse of the automatic branch. With neither set, no timer is replaced.
            if (buffClass.FDuration > 0)
                ReplaceTimer(new BuffTimerDuration(buffClass.FDuration));
            else if (buffClass.IDuration > 0)
                ReplaceTimer(new BuffTimerScheduled(entity.world.gameTime, buffClass.IDuration));
        }

        // apply modifiers
        foreach (MultiBuffClass.Modifier mod in buffClass.Modifiers)
            this.AddModifier(mod);

        // create actions
        if (!buffClass.Actions.IsEmpty<string>())
        {
            // Each action is stamped with the current game time; the list stays null when the
            // class has no actions.
            m_actions = new List<MultiBuffAction>();
            foreach (string action in buffClass.Actions)
            {
                MultiBuffAction mba = new MultiBuffAction(entity.world.gameTime, action);
                m_actions.Add(mba);
            }
        }
    }

    public override void Tick(float dt, ulong worldTime)
    {
        base.Tick(dt, worldTime);

        if (m_actions != null)
        {
            // The index only advances when the action stays, so removing one does not skip the
            // action that slides into its place.
            for (int i = 0; i < m_actions.Count; )
            {
                MultiBuffAction action = m_actions[i];
                action.Execute(this, dt, worldTime);

                if (action.IsComplete)
                    m_actions.RemoveAt(i);
                else
                    i++;
            }
        }
    }

    public bool Stack()
    {
        // At StackMax nothing changes and false is returned.
        if (m_stackCount < m_class.StackMax)
        {
            m_stackCount++;

            // stack up the currently applied modifiers.
            foreach (MultiBuffClass.Modifier mod in m_class.Modifiers)
            {
                // Modifiers are matched by UID. An existing one gains a stack and restarts its
                // timer, and a missing one is added afresh.
                var existing = FindModifier(mod.ModifierUID);
                if (existing != null)
                {
                    existing.StackCount++;
                    existing.Timer.Reset();
                }
                else
                {
                    AddModifier(mod);
                }
            }

            return true;
        }

        return false;
    }

    public void Extend()
    {
        NetDirty = true;

        // time spans.
        if (m_class.DurationMode == MultiBuffClass.EnumDurationMode.Automatic)
        {
            float timeD     = 0;
            int   timeTicks = 0;
            foreach (MultiBuffClass.Modifier mod in m_class.Modifiers)
            {
                timeD     += mod.ModifierFDuration;
                timeTicks += mod.ModifierIDuration;
            }

            // Uses the same priority rules as the constructor, so each cast expects the timer type
            // the constructor created. A timer of the other type makes the cast null and throws.
            if (timeTicks > 0)
                (Timer as BuffTimerScheduled).Extend(timeTicks);
            else if (timeD > 0)
                (Timer as BuffTimerDuration).Extend(timeD);
        }
        else
        {
            if (m_class.FDuration > 0)
                (Timer as BuffTimerDuration).Extend(m_class.FDuration);
            else if (m_class.IDuration > 0)
                (Timer as BuffTimerScheduled).Extend(m_class.IDuration);
        }

        // time spans.
        foreach (MultiBuffClass.Modifier mod in m_class.Modifiers)
        {
            var existing = FindModifier(mod.ModifierUID);
            if (existing != null)
            {
                // Each existing modifier's timer is lengthened by its own duration, seconds before
                // ticks, matching how AddModifier chose the timer type.
                if (mod.ModifierFDuration > 0)
                    (existing.Timer as BuffTimerDuration).Extend(mod.ModifierFDuration);
                else if (mod.ModifierIDuration > 0)
                    (existing.Timer as BuffTimerScheduled).Extend(mod.ModifierIDuration);
            }
        }
    }

    public bool CanStack
    {
        get { return m_stackCount < m_class.StackMax; }
    }

    public void AddModifier(MultiBuffClass.Modifier modifier)
    {
        // target
        Stat stat = null;

        switch (modifier.TargetStat)
        {
            case EnumMultiBuffModifier.Health: stat   = Entity.Stats.Health;   break;
            case EnumMultiBuffModifier.Stamina: stat  = Entity.Stats.Stamina;  break;
            case EnumMultiBuffModifier.Sickness: stat = Entity.Stats.Sickness; break;
            case EnumMultiBuffModifier.Gassiness: stat       = Entity.Stats.Gassiness;        break;
        }

        // stat modifier
        StatModifier mod = null;

        // expiry timer
        BuffTimer timer = null;

        // Seconds win over ticks. With neither set, timer stays null and the StatModifier
        // constructor substitutes BuffTimer.Null.
        if (modifier.ModifierFDuration > 0)
            timer = new BuffTimerDuration(modifier.ModifierFDuration);
        else if (modifier.ModifierIDuration > 0)
            timer = new BuffTimerScheduled(Entity.world.gameTime, modifier.ModifierIDuration);


        BuffTimer apply = null;

        // The apply timer is only passed to Max modifiers; Value modifiers take ModifierFrequency
        // instead.
        if (modifier.ModifierApplyTime > 0)
            apply = new BuffTimerDuration(modifier.ModifierApplyTime);

        switch (modifier.TypeOfModifier)
        {
            case EnumMultiBuffModifierType.Max:   mod = new StatModifierMax(stat, modifier.ModifierValue, timer, apply, modifier.CategoryFlags, modifier.ModifierUID); break;
            case EnumMultiBuffModifierType.Value: mod = new StatModifierValue(stat, modifier.ModifierValue, modifier.ModifierFrequency, timer, modifier.CategoryFlags, modifier.ModifierUID); break;
        }

        // Registered both on the stat and in the buff's own managed modifier list.
        stat.AddModifier(mod);
        AddManagedModifier(mod);
    }

    public override void OnExpiry()
    {
        // Only non-remote entities roll the follow-up expiry buff, using the class's chance. An
        // unknown class id is ignored.
        if (Entity.isEntityRemote) return;
        if (m_class.ExpiryBuff != null)
        {
            MultiBuffClass c = MultiBuffClass.FindClass(m_class.ExpiryBuff);
            if (c != null)
                MultiBuffClassAction.Execute(Entity.entityId, c, Entity, m_class.ExpiryBuffChance, false);
        }

    }

    public void OnDebuffed()
    {
        if (Entity.isEntityRemote) return;
        if (m_class.DebuffBuff != null)
        {
            MultiBuffClass c = MultiBuffClass.FindClass(m_class.DebuffBuff);
            if (c != null)
                MultiBuffClassAction.Execute(Entity.entityId, c, Entity, m_class.DebuffBuffChance, false);
        }

    }

    public override void Unlink()
    {
        // Actions are notified of removal before base.Unlink runs.
        if (m_actions != null)
            foreach (MultiBuffAction action in m_actions)
                action.OnBuffRemoved(Entity);

        base.Unlink();
    }

    // Methods
    public override void WriteBlob(BinaryWriter stream)
    {
        // Order must match NetBlob.Read: base fields first, then the class id string.
        base.WriteBlob(stream);
        stream.Write(m_class.Id);
    }

    // Methods
    public override void ParseBlob(Buff.NetBlob blob)
    {
        base.ParseBlob(blob);
        NetBlob mblob = blob as NetBlob;

        m_class = MultiBuffClass.FindClass(mblob.MultiBuffClassId);
        // Stack count is not transmitted, so a received buff counts as a single stack.
        m_stackCount = 1;

        if (m_class == null)
            throw new System.NullReferenceException();
    }

    public override void Write(BinaryWriter stream)
    {
        // Layout is base data, class id, action count, then each action; Read expects this order
        // for versions above 1.
        base.Write(stream);
        stream.Write(m_class.Id);

        // write sequencer actions
        stream.Write(m_actions != null ? m_actions.Count : 0);
        if (m_actions != null)
            foreach (MultiBuffAction action in m_actions)
                action.Write(stream);
    }

    public override void Read(BinaryReader stream, int version, Dictionary<ushort, StatModifier> idTable)
    {
        base.Read(stream, version, idTable);

        // Version 1 stored the buff timer as two floats ahead of the class id. A non-positive
        // maximum keeps the existing timer.
        if (version == 1)
        {
            float time = stream.ReadSingle();
            float max  = stream.ReadSingle();
            if (max > 0)
                ReplaceTimer(new BuffTimerDuration(time, max));
        }

        string classId = stream.ReadString();

        m_class = MultiBuffClass.FindClass(classId);

        if (m_class == null)
            throw new System.NullReferenceException();

        if (version > 1)
        {
            // A zero count stores null so Tick skips action processing.
            int actionCount = stream.ReadInt32();
            if (actionCount > 0)
            {
                m_actions = new List<MultiBuffAction>();
                for (int i = 0; i < actionCount; i++)
                {
                    MultiBuffAction action = MultiBuffAction.Read(stream);
                    m_actions.Add(action);
                }
            }
            else
            {
                m_actions = null;
            }
        }
        else
        {
            m_actions = null;
        }
    }

    public override string Description
    {
        get { return m_class != null && m_class.Description != null ? m_class.Description : "<NULL BUFF DESCRIPTION>"; }
    }

    public override string Name
    {
        get { return m_class != null && m_class.Name != null ? m_class.Name : "<NULL BUFF NAME>"; }
    }

    public override string Icon
    {
        get { return m_class != null ? m_class.Icon : null; }
    }

    public MultiBuffClass MultiBuffClass
    {
        get { return m_class; }
    }


    /// <summary>
    /// Linear scan that returns the first MultiBuff whose class id matches, or null.
    /// </summary>
    public static MultiBuff FindExisingBuff(EntityStats stats, string classId)
    {
        foreach (Buff buff in stats.Buffs)
        {
            MultiBuff mbuff = buff as MultiBuff;
            if (mbuff != null && mbuff.m_class != null && mbuff.m_class.Id == classId)
                return mbuff;
        }

        return null;
    }
}
