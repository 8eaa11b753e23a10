// The start: plays the engine's part for the duel scene. It presses Start as the start button
// would, runs frames at 50 a second until the win or lose panel shows, and prints what the
// scripts computed.
using System;
using UnityEngine;

var scene = new DuelScene();
scene.registar.SetPlayer(0);
scene.registar.SetEnemy(1);
Engine.Frame(0.02f);
scene.lord.StartFight();

string Bar(HPBarManager bar) =>
    $"{bar.heroName.text} hp {bar.greenBar.transform.localScale.x:0.00} skill {bar.yellowBar.transform.localScale.x:0.00}";

int frames = 0, second = 0;
while (!scene.winPanel.activeSelf && !scene.losePanel.activeSelf)
{
    if (++frames > 50 * 300)
    {
        Console.WriteLine("No panel shown after 300 s of frames.");
        return 1;
    }
    Engine.Frame(0.02f);
    if (Time.time >= second + 1)
    {
        second++;
        Console.WriteLine($"{second,3} s  {Bar(scene.bar1)}  |  {Bar(scene.bar2)}");
    }
}

HeroControl winner = scene.lord.fighter1.isDead ? scene.lord.fighter2 : scene.lord.fighter1;
string level = "level" + (scene.lord.levelManager.GetCurrentLevel() + 1);
Console.WriteLine($"Panel shown: {(scene.winPanel.activeSelf ? scene.winPanel : scene.losePanel).name}");
Console.WriteLine($"Winner: {winner.stats.fighterName}");
Console.WriteLine($"superheroKills: {PlayerPrefs.GetInt("superheroKills")}");
Console.WriteLine($"Level unlocked: {(PlayerPrefs.GetInt(level) == 1 ? level : "none")}");
return 0;
