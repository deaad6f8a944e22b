/*
 * Handles the "mod" console command, which adds, removes or changes a player's moderator
 * permission level through gameManager.adminTools. Run turns the second parameter into one player
 * id with GetPlayerIdFromParameters before it checks the action. The lookup therefore runs, and
 * may print, for any action, and an unrecognised action then prints nothing more.
 */
using System.Collections.Generic;

public class ModCommand : ConsoleCommand
{
    private GameManager gameManager;

    public ModCommand(ConsoleSdtd _console, GameManager _gm) : base(_console)
    {
        this.gameManager = _gm;
    }

    public override string[] Names()
    {
        return new string[] {
            "mod",
            string.Empty
        };
    }

    /// <summary>
    /// Expects the form "mod action player [level]"; with fewer than two parameters, only the usage
    /// is printed.
    /// </summary>
    public override void Run(string[] _params)
    {
        if (_params.Length >= 2)
        {
            string action = _params[0];
            string nameOrId = _params[1];
            string playerId = this.GetPlayerIdFromParameters(nameOrId);
            // An empty id stands for zero matches or several, which the lookup has already
            // reported.
            if (playerId.Length == 0)
            {
                this.m_Console.PrintLine("Invalid syntax. " + this.Description());
            }
            else if (action == "add")
            {
                if (_params.Length >= 3)
                {
                    // int.Parse runs before AddModerator, so a level such as "high" throws and
                    // AddModerator is never called.
                    this.gameManager.adminTools.AddModerator(playerId, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("{0} added to moderators with permission level of {1}.", nameOrId, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"mod add playername_or_id permission_level\"");
                    this.m_Console.PrintLine("example: \"mod add someplayer 0\"");
                }
            }
            else if (action == "remove")
            {
                this.gameManager.adminTools.RemoveModerator(playerId);
                this.m_Console.PrintLine(string.Format("{0} removed from moderators", nameOrId));
            }
            else if (action == "update")
            {
                if (_params.Length >= 3)
                {
                    // As with add, the level must parse as an int. The console echoes the typed
                    // text rather than the parsed number, so "01" prints as "01".
                    this.gameManager.adminTools.UpdateModerator(playerId, int.Parse(_params[2]));
                    this.m_Console.PrintLine(string.Format("{0} updated with permission level of {1}.", nameOrId, _params[2]));
                }
                else
                {
                    this.m_Console.PrintLine("Missing permission level, use \"mod update playername_or_id permission_level\"");
                    this.m_Console.PrintLine("example: \"mod update someplayer 1\"");
                }
            }
        }
        else
        {
            this.m_Console.PrintLine("Invalid syntax. " + this.Description());
        }
    }

    public override string Description() {
        return "mod control, use mod add playername permissionLevel, mod remove playername, mod update playername permissionLevel";
    }

    /// <summary>
    /// Yields an id only for exactly one match. Otherwise it prints either a not-found line or a
    /// numbered list of candidates with name and entity id, and returns an empty string. A player
    /// matches when their space-free, lower-cased name contains the space-free, lower-cased query,
    /// or when their entity id equals the trimmed query; "j d" thus finds both "JD" and "Jdog".
    /// Only players in the world's player entity dictionary are searched.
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
