/*
 * Applies optional launch arguments, builds one scene, then reads commands until input ends,
 * printing the missions screen after each recognised one. The run command replaces the scene with
 * a new one, while skip, claim and missions act on the scene in hand.
 */
using System;
using UnityEngine;

// The start: Unity is not on this machine, so this host loads the game scene and delivers the
// player's presses and the run's end, one command a line, printing the missions screen after each.
public static class Program
{
    public static void Main(string[] args)
    {
        // Optional: the system language and the screen as WIDTHxHEIGHT, as a phone reports them.
        foreach (string arg in args)
        {
            // "1080x1920" splits into two parts; a language name has no x, so it stays one part.
            string[] size = arg.Split('x');
            if (size.Length == 2)
            {
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else
            {
                // Names are matched case-sensitively, and one that is not in SystemLanguage
                // throws.
                Application.systemLanguage = Enum.Parse<SystemLanguage>(arg);
            }
        }

        // Built after the arguments, since LocalizationManager.Awake reads the language while the
        // scene is built.
        GameScene scene = new GameScene();
        Print(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 3 && words[0] == "run")
            {
                // Each run loads a fresh scene, so only PlayerPrefs and static fields carry over.
                // A fourth word other than "ad" means no ad is ready, and int.Parse throws on a
                // non-number.
                scene = GameScene.Run(int.Parse(words[1]), int.Parse(words[2]), words.Length > 3 && words[3] == "ad");
                Console.WriteLine(scene.continuePopup.activeSelf ? "continue offered" : scene.gameOverPanel.activeSelf ? "game over" : "the run goes on");
            }
            else if (words.Length == 1 && words[0] == "skip")
            {
                scene.missionManager.SkipMission();
            }
            else if (words.Length == 2 && words[0] == "claim")
            {
                if (!scene.PressClaim(int.Parse(words[1])))
                {
                    Console.WriteLine("claim button of mission " + words[1] + " is not shown");
                }
            }
            else if (words.Length == 1 && words[0] == "missions")
            {
                // The scroll position is reported after moving to the current mission; 1 is the
                // top.
                scene.missionManager.GoToCurrentMissionPos();
                Console.WriteLine("scroll position " + scene.missionManager.missionScrollRect.verticalNormalizedPosition.ToString("0.000"));
            }
            else
            {
                Console.WriteLine("commands: run SCORE GEMS [ad] | skip | claim N | missions");
                // A wrong command prints the help and skips the screen print.
                continue;
            }

            Print(scene);
        }
    }

    private static void Print(GameScene scene)
    {
        MissionManager m = scene.missionManager;
        MissionBarGUI[] bars = MissionManager.misisonBarGUIs;
        Console.WriteLine("gems " + m.gemText.text + " | skip button " + (m.skipBtnHolderRectTransform.gameObject.activeSelf ? m.skipBtnText.text : "hidden") + " | reward waiting: " + (m.HasMissionNotification() ? "yes" : "no"));
        Console.WriteLine("status: " + m.missionStatusText.text.Replace("\n", " - "));
        Console.WriteLine("layout: skip button x " + m.skipBtnRectTransform.anchoredPosition.x + ", bars x " + bars[0].missionBarRectTransform.anchoredPosition.x + ", claim text size " + bars[0].claimBtnText.fontSize);
        for (int i = 0; i < bars.Length; i++)
        {
            MissionBarGUI bar = bars[i];
            Color color = bar.barImg.color;
            // A bar's state is read back from its colour; any colour but finished, current or
            // skipped counts as locked.
            string state = color.Equals(m.finishedMissionBarColor) ? "done" : color.Equals(m.currentMissionBarColor) ? "current" : color.Equals(m.skipColor) ? "skipped" : "locked";
            string shown = (bar.claimBtnRectTransform.gameObject.activeSelf ? " [claim]" : string.Empty) + (bar.checkedIconRectTransform.gameObject.activeSelf ? " [checked]" : string.Empty) + (bar.skippedTextRectTransform.gameObject.activeSelf ? " [skipped]" : string.Empty);
            Console.WriteLine(bar.numberText.text + " " + bar.missionText.text + " | " + bar.progressText.text + " | " + state + shown);
            // Printing stops at the first locked bar. With the current mission at index 1, bars 1
            // and 2 print, then bar 3, followed by "... and 85 more locked".
            if (state == "locked")
            {
                Console.WriteLine("... and " + (bars.Length - i - 1) + " more locked");
                break;
            }
        }

        Console.WriteLine();
    }
}
