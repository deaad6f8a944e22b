using System;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////
// cl00cd
public class cl00cd : GUIWindow {
  public static string fd0007 = typeof(cl00cd).Name;

  private GameManager gameManager;
  private List<EntityPlayer> players = new List<EntityPlayer>();
  private List<int[]> teamStats = new List<int[]>();
  private GUIStyle labelStyle = new GUIStyle();
  private Font font;

  /// <summary>
  /// Scoreboard listing players and per-team totals; data is gathered once when the screen opens,
  /// not every frame.
  /// </summary>
  public cl00cd(GameManager _gm) : base(cl00cd.fd0007, 505, 300, true) {
    this.gameManager = _gm;
    this.font = (Font) Resources.Load("Fonts/font", typeof (Font));
    this.labelStyle.font = this.font;
  }

  public override void OnGUI(bool _inputActive) {
    base.OnGUI(_inputActive);
    int num1 = 0;
    int num2 = 10;
    int width1 = 100;
    int height1 = 28;
    this.labelStyle.fontSize = 10;
    this.labelStyle.normal.textColor = Color.white;
    this.labelStyle.fontStyle = FontStyle.Bold;
    GUI.Label(new Rect(20f, (float) num2, 300f, (float) height1), "Game type: " + GamePrefs.GetString(EnumGamePrefs.GameMode), this.labelStyle);
    int num3 = num2 + 30;
    this.labelStyle.fontStyle = FontStyle.Bold;
    int num4 = num1 + 40;
    GUI.Label(new Rect((float) num4, (float) num3, (float) width1, (float) height1), "Player", this.labelStyle);
    int num5 = num4 + 220;
    GUI.Label(new Rect((float) (num5 - 18), (float) num3, (float) width1, (float) height1), "Zombies", this.labelStyle);
    int num6 = num5 + 60;
    GUI.Label(new Rect((float) (num6 - 12), (float) num3, (float) width1, (float) height1), "Player", this.labelStyle);
    int num7 = num6 + 60;
    GUI.Label(new Rect((float) (num7 - 10), (float) num3, (float) width1, (float) height1), "Score", this.labelStyle);
    int num8 = num7 + 60;
    GUI.Label(new Rect((float) (num8 - 8), (float) num3, (float) width1, (float) height1), "Died", this.labelStyle);
    int num10 = num3 + (height1 - 5);
    this.labelStyle.fontSize = 16;
    int height2 = 18;
    int index = 0;
    foreach (EntityPlayer entityPlayer in this.players) {
      this.labelStyle.fontSize = 10;
      this.labelStyle.fontStyle = FontStyle.Bold;
      this.labelStyle.normal.textColor = Color.white;
      int num11 = 20;
      GUI.Label(new Rect((float) num11, (float) num10, 15f, 22f), string.Empty + (object) (index + 1) + ".", this.labelStyle);
      this.labelStyle.fontStyle = FontStyle.Normal;
      this.labelStyle.normal.textColor = entityPlayer.GetTeamColor();
      int num12 = num11 + 20;
      GUI.Label(new Rect((float) num12, (float) num10, 220f, 22f), entityPlayer.EntityName, this.labelStyle);
      int x1 = num12 + 220;
      int x2 = x1 - 40;
      // cl0001.md0013 shifts each number's x position by a value computed from the number and a
      // width factor, so the columns line up.
      GUI.Label(new Rect((float) (x2 + cl0001.md0013(entityPlayer.KilledZombies, 10f)), (float) num10, 60f, 22f), string.Empty + (object) entityPlayer.KilledZombies, this.labelStyle);
      int x3 = x2 + 56;
      GUI.Label(new Rect((float) (x3 + cl0001.md0013(entityPlayer.KilledPlayers, 10f)), (float) num10, 60f, 22f), string.Empty + (object) entityPlayer.KilledPlayers, this.labelStyle);
      int x4 = x3 + 85;
      GUI.Label(new Rect((float) (x4 + cl0001.md0013(entityPlayer.Score, 6f)), (float) num10, 60f, 22f), string.Empty + (object) entityPlayer.Score, this.labelStyle);
      int x5 = x4 + 55;
      GUI.Label(new Rect((float) (x5 + cl0001.md0013(entityPlayer.Died, 6f)), (float) num10, 60f, 22f), string.Empty + (object) entityPlayer.Died, this.labelStyle);
      ++index;
      num10 += height2;
    }
    int num13 = num10 + height2;
    int height3 = 28;
    this.labelStyle.fontSize = 10;
    this.labelStyle.normal.textColor = Color.white;
    this.labelStyle.fontStyle = FontStyle.Bold;
    GUI.Label(new Rect(40f, (float) num13, (float) width1, (float) height3), "Teams", this.labelStyle);
    int num14 = num13 + (height3 - 5);
    int index1 = 0;
    foreach (int[] numArray in this.teamStats) {
      this.labelStyle.fontSize = 10;
      this.labelStyle.fontStyle = FontStyle.Bold;
      this.labelStyle.normal.textColor = Color.white;
      int num11 = 20;
      GUI.Label(new Rect((float) num11, (float) (num14 + 6), 15f, 22f), string.Empty + (object) (index1 + 1) + ".", this.labelStyle);
      this.labelStyle.fontSize = 16;
      this.labelStyle.fontStyle = FontStyle.Normal;
      // The team index stored in slot 0 selects both the colour and the name, so it must stay
      // below the length of the Constants tables.
      this.labelStyle.normal.textColor = Constants.cTeamColors[numArray[0]];
      int num12 = num11 + 20;
      GUI.Label(new Rect((float) num12, (float) num14, 220f, 22f), Constants.cTeamNames[numArray[0]], this.labelStyle);
      int x1 = num12 + 220;
      int x2 = x1 - 40;
      GUI.Label(new Rect((float) (x2 + cl0001.md0013(numArray[1], 10f)), (float) num14, 60f, 22f), string.Empty + (object) numArray[1], this.labelStyle);
      int x3 = x2 + 56;
      GUI.Label(new Rect((float) (x3 + cl0001.md0013(numArray[2], 10f)), (float) num14, 60f, 22f), string.Empty + (object) numArray[2], this.labelStyle);
      int x4 = x3 + 65;
      GUI.Label(new Rect((float) (x4 + cl0001.md0013(numArray[3], 10f)), (float) num14, 60f, 22f), string.Empty + (object) numArray[3], this.labelStyle);
      int x5 = x4 + 50;
      GUI.Label(new Rect((float) (x5 + cl0001.md0013(numArray[4], 10f)), (float) num14, 60f, 22f), string.Empty + (object) numArray[4], this.labelStyle);
      ++index1;
      num14 += height3;
    }
  }

  /// <summary>
  /// Each team row holds {team index, zombie kills, player kills, score, deaths}; rows are built
  /// for indices 0 through Constants.cMaxTeamNumber inclusive.
  /// </summary>
  private void UpdateStats() {
    this.teamStats.Clear();
    for (int index = 0; index < Constants.cMaxTeamNumber + 1; ++index)
      this.teamStats.Add(new int[5] {
        index,
        0,
        0,
        0,
        0
      });
    this.players.Clear();
    foreach (KeyValuePair<int, EntityPlayer> current in this.gameManager.World.playerEntities.dict) {
      this.players.Add(current.Value);
      // A player's TeamNumber indexes the rows directly, so a number above Constants.cMaxTeamNumber would
      // throw.
      this.teamStats[current.Value.TeamNumber][1] += current.Value.KilledZombies;
      this.teamStats[current.Value.TeamNumber][2] += current.Value.KilledPlayers;
      this.teamStats[current.Value.TeamNumber][3] += current.Value.Score;
      this.teamStats[current.Value.TeamNumber][4] += current.Value.Died;
    }
    // Players are ordered by zombie kills descending, then by score descending; the third
    // comparison repeats the first and never changes the result.
    this.players.Sort((Comparison<EntityPlayer>) ((p1, p2) => {
      int num1 = Math.Sign(p2.KilledZombies - p1.KilledZombies);
      if (num1 == 0)
        num1 = Math.Sign(p2.Score - p1.Score);
      if (num1 == 0)
        num1 = Math.Sign(p2.KilledZombies - p1.KilledZombies);
      return num1;
    }));
    // Teams use the same order: zombie kills, then score, both descending.
    this.teamStats.Sort((Comparison<int[]>) ((t1, t2) => {
      int num1 = Math.Sign(t2[1] - t1[1]);
      if (num1 == 0)
        num1 = Math.Sign(t2[3] - t1[3]);
      if (num1 == 0)
        num1 = Math.Sign(t2[1] - t1[1]);
      return num1;
    }));
  }

  public override void OnOpen() {
    this.UpdateStats();
  }
}
