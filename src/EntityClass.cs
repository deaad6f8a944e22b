using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// A kind of entity, by its id in entityclasses.xml: its name, the class that it is made of and
/// whether the debug tools may spawn it.
/// </summary>
public class EntityClass
{
	public static Dictionary<int, EntityClass> list = new Dictionary<int, EntityClass>();

	public string entityClassName;

	public Type classname;

	public bool bAllowUserInstantiate;

	/// <summary>Each &lt;entityclass id="" name="" class="" user=""/&gt;.</summary>
	public static void LoadEntityClasses(string _path)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(_path);
		EntityClass.list.Clear();
		foreach (XmlElement e in doc.DocumentElement.SelectNodes("entityclass"))
		{
			EntityClass.list[int.Parse(e.GetAttribute("id"))] = new EntityClass
			{
				entityClassName = e.GetAttribute("name"),
				classname = typeof(EntityClass).Assembly.GetType(e.GetAttribute("class"), true),
				bAllowUserInstantiate = e.GetAttribute("user") == "true"
			};
		}
	}

	/// <summary>The id of the class with that name, or -1.</summary>
	public static int FromString(string _name)
	{
		foreach (KeyValuePair<int, EntityClass> entry in EntityClass.list)
		{
			if (entry.Value.entityClassName == _name)
			{
				return entry.Key;
			}
		}
		return -1;
	}
}

/// <summary>Makes entities of the entity classes.</summary>
public class EntityFactory
{
	/// <summary>A new entity of the class at the position, not yet in the world.</summary>
	public static Entity CreateEntity(int _entityClassId, UnityEngine.Vector3 _position)
	{
		EntityClass entityClass = EntityClass.list[_entityClassId];
		Entity entity = (Entity)new UnityEngine.GameObject(entityClass.entityClassName).AddComponent(entityClass.classname);
		entity.position = _position;
		return entity;
	}
}
