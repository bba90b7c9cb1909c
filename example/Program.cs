// The start: does the engine's part. It builds the game scene, reads one control a line from standard
// input, runs frames of 0.02 s and prints a HUD line after each.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

bool inMenu = false;
SceneManager.sceneBuilders[0] = () => inMenu = true;
GameScene.Load();
string line;
while (!inMenu && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    float seconds = 0.02f;
    KeyCode[] keys = { };
    if (words[0] == "click")
    {
        Input.Press(0);
    }
    else if (words[0] == "again")
    {
        GameScene.scoreManager.PlayAgainButton();
    }
    else if (words[0] == "menu")
    {
        GameScene.scoreManager.MainMenuButton();
    }
    else if (words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
    {
        Input.mousePosition = new Vector3(x, y, 0);
    }
    else if (words.Length != 2 || !float.TryParse(words[1], out seconds)
        || (words[0] != "wait" && !Array.TrueForAll(keys = Array.ConvertAll(words[0].Split('+'), Key), key => key >= 0)))
    {
        Console.WriteLine("can't read: " + line);
        continue;
    }
    Array.ForEach(keys, Input.Hold);
    for (int frame = 0; frame < Math.Round(seconds / 0.02f); frame++)
    {
        Engine.RunFrame(0.02f);
    }
    Array.ForEach(keys, Input.Release);
    if (!inMenu)
    {
        Console.WriteLine(Hud());
    }
}
if (inMenu)
{
    Console.WriteLine("Main menu: scene 0 is not among these files, so the run ends.");
}

static KeyCode Key(string name) => Enum.TryParse(name, out KeyCode key) ? key : (KeyCode)(-1);

static string Hud()
{
    DropController drop = GameScene.dropController;
    ScoreManager score = GameScene.scoreManager;
    string hud = $"t={Time.time:0.00} player={GameScene.player.transform.position} module={drop.moduleName.text} countdown={drop.countdownImage.fillAmount:0.00}"
        + $" projection={drop.currentShip.ProjectionPosition()} score={score.scoreText.text} dogs={score.dogCount} ({score.dogBar.fillAmount:0.00})"
        + $" food={score.foodCount} ({score.foodBar.fillAmount:0.00}) factories={score.factoryCount} ({score.factoryBar.fillAmount:0.00})"
        + $" deaths={score.deaths} damaged={score.damagedShips}";
    return score.GameOverScreen.activeSelf ? hud + " GAME OVER: " + score.gameOverReasonText.text : hud;
}
