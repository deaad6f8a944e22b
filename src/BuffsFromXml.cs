/*
 * Builds buff classes from an XML file: each buff element becomes a class through
 * MultiBuffClass.NewClass, filled from its attributes and then from its modifier and action
 * children in document order. Absent attributes take the given defaults. A present but malformed
 * one throws, which stops the load partway and keeps the classes made so far.
 */
using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// Loads the buff classes from their XML file.
/// </summary>
public class BuffsFromXml
{
	/// <summary>
	/// Each &lt;buff id="" name="" description="" icon="" categories="" duration="" ticks=""
	/// duration_mode="Automatic|Manual" stack="Stack|Extend|Discard" stack_max="" mutex=""
	/// debuff_buff="" debuff_chance="" expiry_buff="" expiry_chance=""&gt; with its &lt;modifier
	/// stat="" type="Value|Max" value="" frequency="" duration="" ticks="" apply_time="" stack_max=""
	/// categories=""/&gt; and its &lt;action&gt;damage(...), kill, addimmunity(...), debuff(...)&lt;/action&gt;.
	/// Categories and mutex ids are comma separated.
	/// </summary>
	public static void LoadBuffs(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		// Runs only after XmlDocument.Load succeeds, so a missing or malformed file throws before
		// the existing classes are touched.
		MultiBuffClass.CleanupClasses();
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("buff"))
		{
			MultiBuffClass buffClass = MultiBuffClass.NewClass(e.GetAttribute("id"));
			buffClass.Name = e.GetAttribute("name");
			buffClass.Description = e.GetAttribute("description");
			buffClass.Icon = e.GetAttribute("icon");
			buffClass.CategoryFlags = BuffsFromXml.categories(e);
			buffClass.FDuration = BuffsFromXml.floatAttribute(e, "duration", 0f);
			// Counts are read as floats and truncated toward zero: ticks="2.9" gives 2 and "-1.5"
			// gives -1.
			buffClass.IDuration = (int)BuffsFromXml.floatAttribute(e, "ticks", 0f);
			buffClass.StackMax = (int)BuffsFromXml.floatAttribute(e, "stack_max", 1f);
			if (e.HasAttribute("duration_mode"))
			{
				// Enum.Parse matches member names case-sensitively and throws on an unknown one;
				// without the attribute the class keeps its own default.
				buffClass.DurationMode = (MultiBuffClass.EnumDurationMode)Enum.Parse(typeof(MultiBuffClass.EnumDurationMode), e.GetAttribute("duration_mode"));
			}
			if (e.HasAttribute("stack"))
			{
				buffClass.StackMode = (EnumBuffStacking)Enum.Parse(typeof(EnumBuffStacking), e.GetAttribute("stack"));
			}
			// Ids are trimmed after splitting, so mutex=" a ,,b" yields "a" and "b".
			foreach (string mutex in e.GetAttribute("mutex").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				buffClass.Mutex.Add(mutex.Trim());
			}
			// Null when the attribute is absent, unlike the name, description and icon text
			// attributes.
			buffClass.DebuffBuff = e.HasAttribute("debuff_buff") ? e.GetAttribute("debuff_buff") : null;
			buffClass.DebuffBuffChance = BuffsFromXml.floatAttribute(e, "debuff_chance", 1f);
			buffClass.ExpiryBuff = e.HasAttribute("expiry_buff") ? e.GetAttribute("expiry_buff") : null;
			buffClass.ExpiryBuffChance = BuffsFromXml.floatAttribute(e, "expiry_chance", 1f);
			foreach (XmlElement m in e.SelectNodes("modifier"))
			{
				MultiBuffClass.Modifier modifier = new MultiBuffClass.Modifier();
				// Stat and type have no default: a value that names no enum member throws.
				modifier.TargetStat = (EnumMultiBuffModifier)Enum.Parse(typeof(EnumMultiBuffModifier), m.GetAttribute("stat"));
				modifier.TypeOfModifier = (EnumMultiBuffModifierType)Enum.Parse(typeof(EnumMultiBuffModifierType), m.GetAttribute("type"));
				modifier.CategoryFlags = BuffsFromXml.categories(m);
				modifier.ModifierValue = BuffsFromXml.floatAttribute(m, "value", 0f);
				modifier.ModifierFrequency = BuffsFromXml.floatAttribute(m, "frequency", 0f);
				modifier.ModifierFDuration = BuffsFromXml.floatAttribute(m, "duration", 0f);
				modifier.ModifierIDuration = (int)BuffsFromXml.floatAttribute(m, "ticks", 0f);
				modifier.ModifierApplyTime = BuffsFromXml.floatAttribute(m, "apply_time", 0f);
				modifier.ModifierStackMax = (int)BuffsFromXml.floatAttribute(m, "stack_max", 1f);
				// Taken before Add, so a buff's modifiers are numbered 0, 1, 2 in document order
				// within their class.
				modifier.ModifierUID = buffClass.Modifiers.Count;
				buffClass.Modifiers.Add(modifier);
			}
			foreach (XmlElement a in e.SelectNodes("action"))
			{
				buffClass.Actions.Add(a.InnerText.Trim());
			}
		}
	}

	private static EnumBuffCategoryFlags categories(XmlElement _e)
	{
		return _e.HasAttribute("categories") ? MultiBuffAction.ParseCategories(_e.GetAttribute("categories")) : EnumBuffCategoryFlags.None;
	}

	private static float floatAttribute(XmlElement _e, string _name, float _default)
	{
		// Parsed with the invariant culture, so "0.5" reads as one half whatever the machine's
		// locale; the default applies only when the attribute is absent, not when it fails to
		// parse.
		return _e.HasAttribute(_name) ? float.Parse(_e.GetAttribute(_name), CultureInfo.InvariantCulture) : _default;
	}
}
