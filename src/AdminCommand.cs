/*
 * Handles the "admin" console command, which grants, revokes or changes a player's admin
 * permission level through gameManager.adminTools. Run resolves the second parameter to one player
 * id before it looks at the action. So the lookup, and any message it prints, happens even when
 * the action is not add, remove or update. Only players in the world's player entity dictionary
 * can be resolved.
 */
using System.Collections.Generic;

public class AdminCommand : ConsoleCommand
{
    private GameManager gameManager;

    public AdminCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "admin",
            string.Empty
        };
    }

    /// <summary>
    /// Needs at least two parameters: the action, then a name or entity id. A third parameter, the
    /// level, is read only by add and update. An action that matches none of the three branches
    /// prints nothing more.
    /// </summary>
    public override void Run(string[] _params)
    {
        if (_params.Length >= 2)
        {
            string action = _params[0];
            string nameOrId = _params[1];
            string playerId = this.GetPlayerIdFromParameters(nameOrId);
            if (playerId.Length == 0)
            {
                this.m_Console.PrintLine("Invalid syntax. " + this.Description());
            }
            else if (action == "add")
            {
                if (_params.Length >= 3)
                {
                    // int.Parse throws on a level that is not an integer, so AddAdmin is never
                    // reached and no success line is printed.
                    this.gameManager.adminTools.AddAdmin(playerId, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("{0} added to admins with permission level of {1}.", nameOrId, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"admin add playername_or_id permission_level\"");
                    this.m_Console.PrintLine("example: \"admin add someplayer 0\"");
                }
            }
            else if (action == "remove")
            {
                this.gameManager.adminTools.RemoveAdmin(playerId);
                this.m_Console.PrintLine(string.Format("{0} removed from admins", nameOrId));
            }
            else if (action == "update")
            {
                if (_params.Length >= 3)
                {
                    this.gameManager.adminTools.UpdateAdmin(playerId, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("{0} updated with permission level of {1}.", nameOrId, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"admin update playername_or_id permission_level\"");
                    this.m_Console.PrintLine("example: \"admin update someplayer 1\"");
                }
            }
        }
        else
        {
            this.m_Console.PrintLine("Invalid syntax. " + this.Description());
        }
    }

    public override string Description() {
        return "admin control, use admin add playername permissionLevel, admin remove playername, admin update playername permissionLevel";
    }

    /// <summary>
    /// Returns an id only when exactly one player matches. With no match, or with several, it
    /// prints the reason and returns an empty string. A player matches if the query, with spaces
    /// removed and lower-cased, is contained in the name treated the same way, or else if the
    /// trimmed query equals the entity id. The else stops one player from being added twice. For
    /// example, "bob" against "Big Bob" and "Bobby" gives two matches and a numbered list. A query
    /// that is empty once its spaces are removed matches every player.
    /// </summary>
    private string GetPlayerIdFromParameters(string nameOrId)
    {
        List<EntityPlayer> list = new List<EntityPlayer>();
        foreach (EntityPlayer entityPlayer in this.gameManager.World.playerEntities.dict.Values)
        {
            if (entityPlayer.EntityName.Replace(" ", string.Empty).ToLower().Contains(nameOrId.Replace(" ", string.Empty).ToLower()))
            {
                list.Add(entityPlayer);
            }
            else if (entityPlayer.entityId.ToString().Equals(nameOrId.Trim()))
            {
                list.Add(entityPlayer);
            }
        }
        if (list.Count == 0)
        {
            this.m_Console.PrintLine("No players found with name containing or player id of '" + nameOrId + "'");
        }
        else if (list.Count == 1)
        {
            // The returned id is looked up from Authenticator by entity name; it is not the
            // entityId used for matching.
            return SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(list[0].EntityName);
        }
        else
        {
            this.m_Console.PrintLine(string.Format("{0} players found with name containing or id of '{1}' please refine search:", list.Count, nameOrId));
            for (int i = 0; i < list.Count; i++)
            {
                this.m_Console.PrintLine(string.Format("{0}. name: {1} id: {2}", i + 1, list[i].EntityName, list[i].entityId));
            }
        }
        return string.Empty;
    }
}
