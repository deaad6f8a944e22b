/*
 * Handles the "whitelist" console command, which adds, removes or re-levels a player's whitelist
 * entry through gameManager.adminTools. Run resolves the second parameter to a single player id
 * before it looks at the action. Lookup messages therefore appear even for an unknown action,
 * which otherwise prints nothing. Unlike the admin and mod commands, update is done with
 * RemoveWhitelist and AddWhitelist rather than a dedicated update call.
 */
using System.Collections.Generic;

public class WhitelistCommand : ConsoleCommand
{
    private GameManager gameManager;

    public WhitelistCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "whitelist",
            string.Empty
        };
    }

    /// <summary>
    /// The parameters are the action, a player name or entity id, and, for add and update, a
    /// permission level, as in "whitelist add someplayer 999".
    /// </summary>
    public override void Run(string[] _params)
    {
        if (_params.Length >= 2)
        {
            string action = _params[0];
            string nameOrId = _params[1];
            string playerId = this.GetPlayerIdFromParameters(nameOrId);
            // An empty id means no player or several players matched, and
            // GetPlayerIdFromParameters has already said which.
            if (playerId.Length == 0)
            {
                this.m_Console.PrintLine("Invalid syntax. " + this.Description());
            }
            else if (action == "add")
            {
                if (_params.Length >= 3)
                {
                    // int.Parse throws on a level that is not an integer, so nothing is added and
                    // no success line is printed.
                    this.gameManager.adminTools.AddWhitelist(playerId, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("{0} added to whitelist with permission level of {1}.", nameOrId, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"whitelist playername_or_id permission_level\"");
                    this.m_Console.PrintLine("example: \"whitelist add someplayer 999\"");
                }
            }
            else if (action == "remove")
            {
                this.gameManager.adminTools.RemoveWhitelist(playerId);
                this.m_Console.PrintLine(string.Format("{0} removed from whitelist", nameOrId));
            }
            else if (action == "update")
            {
                if (_params.Length >= 3)
                {
                    // Update is done as a remove followed by an add. The level is parsed first, so
                    // one that int.Parse refuses leaves the entry as it was.
                    int level = int.Parse(_params[2]);
                    this.gameManager.adminTools.RemoveWhitelist(playerId);
                    this.gameManager.adminTools.AddWhitelist(playerId, level);
                    this.m_Console.PrintLine(string.Format("{0} updated with permission level of {1}.", nameOrId, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"whitelist update playername_or_id permission_level\"");
                    this.m_Console.PrintLine("example: \"whitelist update someplayer 1\"");
                }
            }
        }
        else
        {
            this.m_Console.PrintLine("Invalid syntax. " + this.Description());
        }
    }

    public override string Description() {
        return "whitelist control, use whitelist add playername permissionLevel, whitelist remove playername, whitelist update playername permissionLevel";
    }

    /// <summary>
    /// Returns the Authenticator id of the one matching player, or an empty string otherwise. Each
    /// loaded player is tested once. The name is checked first, as a space-free, lower-cased
    /// substring match, and the entity id is compared to the trimmed query only if that fails. An
    /// id query such as "171" can therefore also pick up players whose names contain "171", giving
    /// a numbered list instead of an id.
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
