/*
 * Runs one scripted effect of a multi-buff (damage, kill, debuff or immunity) on the buff's
 * entity. The constructor parses a text action such as "damage(5, 2, 10t, 3)" into a command, a
 * repeat count and optional interval and duration timers. Each Execute call ticks the timers and
 * fires the command when the interval allows, and IsComplete tells the owner when to stop. Write
 * and Read persist this state in one fixed field order, writing absent timers and names as
 * placeholders.
 */
using System;
using System.IO;

public class MultiBuffAction
{
    public const int kBinaryVersion = 1;

    private EnumCommand command;
    private BuffTimer durationTimer;
    private BuffTimer intervalTimer;
    private float damageAmount;
    private string debuffName;
    private EnumBuffCategoryFlags immunityCategories;
    /// <summary>
    /// A positive value counts remaining firings, -1 means no limit and 0 means spent.
    /// </summary>
    private int repeatCount;

    private MultiBuffAction()
    {
    }

    public MultiBuffAction(ulong currentWorldTime, string action)
    {
        Parse(currentWorldTime, action);
    }

    /// <summary>
    /// The duration timer is ticked before the completion check, so an expired duration stops the
    /// action on this same call. Without an interval timer, the command fires on every call that is
    /// not complete.
    /// </summary>
    public void Execute(MultiBuff buff, float dt, ulong worldTime)
    {
        if (durationTimer != null)
        {
            durationTimer.Tick(dt, worldTime);
        }
        if (IsComplete)
        {
            return;
        }
        if (intervalTimer != null)
        {
            intervalTimer.Tick(dt, worldTime);
        }
        if (intervalTimer == null || intervalTimer.Expired)
        {
            if (intervalTimer != null)
            {
                // Reset before firing, so the next firing waits a full interval.
                intervalTimer.Reset();
            }
            ExecuteCommand(buff);
        }
    }

    private void ExecuteCommand(MultiBuff buff)
    {
        // A spent count fires nothing, and -1 skips the decrement so it never runs out. With
        // repeatCount 3, firings see 3, 2 and 1 and leave 0.
        if (repeatCount == 0)
        {
            return;
        }
        if (repeatCount > 0)
        {
            repeatCount--;
        }
        switch (command)
        {
            case EnumCommand.Damage:
                ApplyDamage(buff);
                break;
            case EnumCommand.Debuff:
                ApplyDebuff(buff);
                break;
            case EnumCommand.AddImmunity:
                AddImmunity(buff);
                break;
            case EnumCommand.Kill:
                KillEntity(buff);
                break;
        }
    }

    private void ApplyDamage(MultiBuff buff)
    {
        if (DebugInterface.Instance.IsGodMode(buff.Entity))
        {
            return;
        }
        EnumDamageSourceType sourceType = EnumDamageSourceType.Undef;
        // Uses the lowest of the first eight category bits whose category maps to a damage source,
        // or Undef if none does. With bits 1 and 3 set, category 3 is used only when category 1
        // maps to Undef.
        for (int i = 0; i < 8; i++)
        {
            if ((1 << i & (int)buff.CategoryFlags) != 0)
            {
                sourceType = Buff.CategoryToDamageSource((EnumBuffCategory)i);
                if (sourceType != EnumDamageSourceType.Undef)
                {
                    break;
                }
            }
        }
        // The amount is truncated toward zero, so 5.9 deals 5.
        buff.Entity.DamageEntity(new DamageSource(sourceType), (int)damageAmount, false);
    }

    private void AddImmunity(MultiBuff buff)
    {
        buff.Entity.Stats.AddImmunity(immunityCategories);
    }

    private void ApplyDebuff(MultiBuff buff)
    {
        buff.Entity.Stats.Debuff(debuffName);
    }

    private void KillEntity(MultiBuff buff)
    {
        if (!DebugInterface.Instance.IsGodMode(buff.Entity))
        {
            buff.Entity.Kill((DamageSource)null);
        }
    }

    public bool IsComplete
    {
        get
        {
            // Immunity actions never complete; they last until the buff is removed and
            // OnBuffRemoved takes the immunity away.
            if (command == EnumCommand.AddImmunity)
            {
                return false;
            }
            // Otherwise the action is complete once a duration timer has expired, or once a
            // limited count (not -1) has reached 0.
            return durationTimer != null && durationTimer.Expired || repeatCount != -1 && repeatCount < 1;
        }
    }

    public void OnBuffRemoved(EntityAlive entity)
    {
        if (command == EnumCommand.AddImmunity)
        {
            entity.Stats.RemoveImmunity(immunityCategories);
        }
    }

    public void Write(BinaryWriter stream)
    {
        stream.Write(kBinaryVersion);
        stream.Write((byte)command);
        stream.Write(damageAmount);
        stream.Write((int)immunityCategories);
        stream.Write(repeatCount);
        stream.Write(debuffName != null ? debuffName : string.Empty);
        if (durationTimer != null)
        {
            durationTimer.Write(stream);
        }
        else
        {
            // Absent timers are written as BuffTimer.Null, and Read turns that marker back into
            // null.
            BuffTimer.Null.Write(stream);
        }
        if (intervalTimer != null)
        {
            intervalTimer.Write(stream);
        }
        else
        {
            BuffTimer.Null.Write(stream);
        }
    }

    public static MultiBuffAction Read(BinaryReader stream)
    {
        int version = stream.ReadInt32();
        MultiBuffAction action = new MultiBuffAction();
        action.command = (EnumCommand)stream.ReadByte();
        action.damageAmount = stream.ReadSingle();
        action.immunityCategories = (EnumBuffCategoryFlags)stream.ReadInt32();
        action.repeatCount = stream.ReadInt32();
        action.debuffName = stream.ReadString();
        // Write stores a missing name as an empty string, so an empty name read back becomes null
        // again.
        if (IEnumerableExtensions.IsEmpty(action.debuffName))
        {
            action.debuffName = null;
        }
        action.durationTimer = BuffTimer.Read(stream);
        action.intervalTimer = BuffTimer.Read(stream);
        if (action.durationTimer == BuffTimer.Null)
        {
            action.durationTimer = null;
        }
        if (action.intervalTimer == BuffTimer.Null)
        {
            action.intervalTimer = null;
        }
        return action;
    }

    private void Parse(ulong currentWorldTime, string action)
    {
        // Matching uses the lowercased text, so "Kill" and "DAMAGE(1)" match too, but arguments
        // are cut from the original so a debuff name keeps its case.
        action = action.Trim();
        string lower = action.ToLower();
        if (lower == "kill")
        {
            command = EnumCommand.Kill;
            repeatCount = 1;
        }
        else if (lower.StartsWith("damage("))
        {
            command = EnumCommand.Damage;
            repeatCount = 1;
            ParseDamage(currentWorldTime, action);
        }
        else if (lower.StartsWith("addimmunity("))
        {
            command = EnumCommand.AddImmunity;
            immunityCategories = ParseImmunity(action);
            repeatCount = 1;
        }
        else if (lower.StartsWith("debuff("))
        {
            command = EnumCommand.Debuff;
            // Takes everything between "debuff(" and the last character, so "debuff(Foo)" yields
            // "Foo".
            debuffName = action.Substring("debuff(".Length, action.Length - "debuff(".Length - 1);
            repeatCount = 1;
        }
        else
        {
            throw new FormatException("Unrecognized buff action '" + action + "'");
        }
    }

    private EnumBuffCategoryFlags ParseImmunity(string action)
    {
        if (!action.EndsWith(")"))
        {
            throw new FormatException("Buff action 'immunity' missing closing ')'");
        }
        action = action.Substring("addimmunity(".Length, action.Length - "addimmunity(".Length - 1);
        return ParseCategories(action);
    }

    private void ParseDamage(ulong currentWorldTime, string action)
    {
        if (!action.EndsWith(")"))
        {
            throw new FormatException("Buff action 'damage' missing closing ')'");
        }
        action = action.Substring(7, action.Length - 8);
        string[] args = action.Split(',');
        if (args.Length < 1)
        {
            throw new FormatException("Buff action 'damage' is missing amount argument!");
        }
        for (int i = 0; i < args.Length; i++)
        {
            args[i] = args[i].Trim();
        }
        damageAmount = float.Parse(args[0]);
        if (args.Length < 2)
        {
            return;
        }
        // A second argument makes the action repeat without limit unless a fourth argument caps
        // it.
        repeatCount = -1;
        // A trailing t means a tick count, multiplied by 10 for BuffTimerScheduled; otherwise the
        // number goes to BuffTimerDuration as it is. So "4t" schedules 40, and "2.5" gives 2.5.
        if (args[1][args[1].Length - 1] == 't')
        {
            string ticks = args[1].Substring(0, args[1].Length - 1);
            intervalTimer = new BuffTimerScheduled(currentWorldTime, int.Parse(ticks) * 10);
        }
        else
        {
            intervalTimer = new BuffTimerDuration(float.Parse(args[1]));
        }
        if (args.Length < 3)
        {
            return;
        }
        if (args[2][args[2].Length - 1] == 't')
        {
            string ticks = args[2].Substring(0, args[2].Length - 1);
            int durationTicks = int.Parse(ticks);
            // A zero or negative duration leaves durationTimer null, so only the repeat count can
            // end the action.
            if (durationTicks > 0)
            {
                durationTimer = new BuffTimerScheduled(currentWorldTime, durationTicks * 10);
            }
        }
        else
        {
            float duration = float.Parse(args[2]);
            if (duration > 0f)
            {
                durationTimer = new BuffTimerDuration(duration);
            }
        }
        if (args.Length < 4)
        {
            return;
        }
        repeatCount = int.Parse(args[3]);
        // A fourth argument below 1 means unlimited: "damage(5,2,0,0)" has no duration and repeats
        // until the buff is removed.
        if (repeatCount < 1)
        {
            repeatCount = -1;
        }
    }

    /// <summary>
    /// Names are comma-separated and case-insensitive, and their flags are ORed together; any
    /// unknown or empty entry throws. "Sickness, healthdown" yields Sickness | HealthDown.
    /// </summary>
    public static EnumBuffCategoryFlags ParseCategories(string types)
    {
        EnumBuffCategoryFlags flags = EnumBuffCategoryFlags.None;
        string[] names = types.Split(',');
        foreach (string entry in names)
        {
            string name = entry.Trim();
            switch (name.ToLower())
            {
                case "sickness":
                    flags |= EnumBuffCategoryFlags.Sickness;
                    continue;
                case "disease":
                    flags |= EnumBuffCategoryFlags.Disease;
                    continue;
                case "armorup":
                    flags |= EnumBuffCategoryFlags.ArmorUp;
                    continue;
                case "armordown":
                    flags |= EnumBuffCategoryFlags.ArmorDown;
                    continue;
                case "staminaup":
                    flags |= EnumBuffCategoryFlags.StaminaUp;
                    continue;
                case "staminadown":
                    flags |= EnumBuffCategoryFlags.StaminaDown;
                    continue;
                case "healthup":
                    flags |= EnumBuffCategoryFlags.HealthUp;
                    continue;
                case "healthdown":
                    flags |= EnumBuffCategoryFlags.HealthDown;
                    continue;
            }
            throw new Exception("Unrecognized modify type '" + name + "'");
        }
        return flags;
    }

    public enum EnumCommand
    {
        Damage = 0,
        Kill = 1,
        Debuff = 2,
        AddImmunity = 3,
    }
}
