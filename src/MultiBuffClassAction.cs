/*
 * Applies a registered buff class to a living entity, or forwards the request when the entity is
 * remote. The static Execute does the work. The instance form passes its stored class, chance and
 * debuff flag, and ParseXmlString builds an instance from a class id that must already be
 * registered.
 */
using System;

public class MultiBuffClassAction
{
    public MultiBuffClass Class;
    public bool IsDebuffAction;
    public float Chance = 1f;

    public MultiBuffClassAction()
    {
    }

    public static void Execute(int instigatorId, MultiBuffClass Class, EntityAlive entity, float chance, bool debuff)
    {
        // A remote entity is not changed here: a client sends the request to the server, the
        // server broadcasts it to the entity's trackers except the instigator, and either way
        // nothing is applied locally.
        if (entity.isEntityRemote)
        {
            if (entity.world.IsRemote())
            {
                SingletonMonoBehaviour<ConnectionManager>.Instance.ServerConnection.SendPackage(new MultiBuffClassActionMessage(instigatorId, entity, Class.Id, chance, debuff));
            }
            else
            {
                entity.world.entityTracker.BroadcastToEntityTrackers(entity.entityId, instigatorId, new MultiBuffClassActionMessage(instigatorId, entity, Class.Id, chance, debuff));
            }
            return;
        }
        if (!debuff && !IEnumerableExtensions.IsEmpty(Class.Mutex))
        {
            foreach (string mutexId in Class.Mutex)
            {
                if (MultiBuff.FindExisingBuff(entity.Stats, mutexId) != null)
                {
                    return;
                }
            }
        }
        if (chance < 1f)
        {
            if (chance == 0f)
            {
                return;
            }
            // A chance of 0 is rejected above; otherwise a chance of 0.25 applies when the roll is
            // at most 0.25.
            if (!(UnityEngine.Random.value <= chance))
            {
                return;
            }
        }
        if (debuff)
        {
            entity.Stats.Debuff(Class.Id);
            return;
        }
        MultiBuff existing = MultiBuff.FindExisingBuff(entity.Stats, Class.Id);
        if (existing != null)
        {
            // Modes other than Stack and Extend leave the existing buff unchanged.
            switch (Class.StackMode)
            {
                case EnumBuffStacking.Stack:
                    existing.Stack();
                    break;
                case EnumBuffStacking.Extend:
                    existing.Extend();
                    break;
            }
            return;
        }
        MultiBuff buff = new MultiBuff(Class, entity);
        entity.Stats.AddBuff(buff);
    }

    public void Execute(int instigatorId, EntityAlive entity)
    {
        Execute(instigatorId, Class, entity, Chance, IsDebuffAction);
    }

    public static MultiBuffClassAction ParseXmlString(string buffString)
    {
        MultiBuffClassAction action = new MultiBuffClassAction();
        action.Class = MultiBuffClass.FindClass(buffString);
        if (action.Class == null)
        {
            throw new Exception("Buff named '" + buffString + "' does not exist!");
        }
        return action;
    }
}
