/*
 * Holds the data of one buff class and keeps a static registry of classes by id, shared by every
 * caller. The data covers display text, category flags, duration, stacking, chained buffs,
 * modifiers, action strings and mutually exclusive class ids. NewClass and FindOrCreateClass
 * create entries, FindClass looks them up, and CleanupClasses empties the registry.
 */
using System.Collections.Generic;

public class MultiBuffClass
{
    public readonly string Id;
    public string Name;
    public string Description;
    public string Icon;
    public string DebuffBuff;
    public string ExpiryBuff;
    public EnumBuffCategoryFlags CategoryFlags;
    public float FDuration;
    public int IDuration;
    public int StackMax;
    public EnumDurationMode DurationMode;
    public EnumBuffStacking StackMode;
    public float DebuffBuffChance = 1f;
    public float ExpiryBuffChance = 1f;
    public List<Modifier> Modifiers = new List<Modifier>();
    public HashSet<string> Actions = new HashSet<string>();
    /// <summary>
    /// Other class ids; MultiBuffClassAction.Execute will not apply a non-debuff action of this
    /// class while any of them exists on the entity.
    /// </summary>
    public HashSet<string> Mutex = new HashSet<string>();

    /// <summary>
    /// A new class defaults to one stack and Discard, under which applying an existing buff again
    /// does nothing.
    /// </summary>
    public MultiBuffClass(string id)
    {
        Id = id;
        StackMax = 1;
        StackMode = EnumBuffStacking.Discard;
    }

    public static Dictionary<string, MultiBuffClass> s_classes = new Dictionary<string, MultiBuffClass>();

    /// <summary>
    /// Returns null instead of replacing an id that is already registered; FindOrCreateClass
    /// returns the existing class instead.
    /// </summary>
    public static MultiBuffClass NewClass(string id)
    {
        if (s_classes.ContainsKey(id))
        {
            return null;
        }
        MultiBuffClass buffClass = new MultiBuffClass(id);
        s_classes[id] = buffClass;
        return buffClass;
    }

    public static void CleanupClasses()
    {
        s_classes.Clear();
    }

    public static MultiBuffClass FindOrCreateClass(string id)
    {
        MultiBuffClass buffClass;
        if (s_classes.TryGetValue(id, out buffClass))
        {
            return buffClass;
        }
        buffClass = new MultiBuffClass(id);
        s_classes[id] = buffClass;
        return buffClass;
    }

    public static MultiBuffClass FindClass(string id)
    {
        MultiBuffClass buffClass;
        if (s_classes.TryGetValue(id, out buffClass))
        {
            return buffClass;
        }
        return null;
    }

    public class Modifier
    {
        public EnumMultiBuffModifier TargetStat;
        public EnumMultiBuffModifierType TypeOfModifier;
        public EnumBuffCategoryFlags CategoryFlags;
        public int ModifierStackMax;
        public int ModifierIDuration;
        public int ModifierUID;
        public float ModifierFDuration;
        public float ModifierValue;
        public float ModifierFrequency;
        public float ModifierApplyTime;

        public Modifier()
        {
        }
    }

    public enum EnumDurationMode
    {
        Automatic = 0,
        Manual = 1,
    }
}
