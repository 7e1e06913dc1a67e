// Runs the game as the example joins it, one new player per test: the engine started over on a
// new data folder, a scene booted, taps made as the example's tap command makes them, game time
// advanced, and what the player sees read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public const int Seed = 7;

    static Play()
    {
        Scenes.Register();
        Host.Identifier = PlayerPrefKeys.game_bundle_identifier;
    }

    public static void Boot(string scene, Action before = null)
    {
        Host.Reset();
        Host.DataPath = Path.Combine(Path.GetTempPath(), "blackjack-tests", Guid.NewGuid().ToString("N"));
        Start(scene, before);
    }

    /// <summary>
    /// The app goes to the background and is closed, then starts again on the same data folder.
    /// </summary>
    public static void Restart(string scene, Action before = null)
    {
        Host.Pause(true);
        Host.Quit();
        string folder = Host.DataPath;
        Host.Reset();
        Host.DataPath = folder;
        Start(scene, before);
    }

    static void Start(string scene, Action before)
    {
        // A new process starts with the game's statics unset.
        PlayfabDataStore.playStoreServerAuthCode = null;
        PlayfabDataStore.advertisingID = null;
        PlayfabDataStore.achievementID = null;
        if (before != null)
            before();
        Host.LoadFirstScene(scene);
    }

    /// <summary>
    /// Sits at a table of the world, with the limits the lobby's Play saves, waiting out the
    /// world's intro. The seeded draws take the given cards in order: the deal (player, player,
    /// dealer, dealer's hole card), then the hits.
    /// </summary>
    public static GameManager Table(string world, params string[] draws)
    {
        Sit(world, draws);
        Wait(8);
        return GameManager.instance;
    }

    /// <summary>
    /// As Table, without waiting for the intro.
    /// </summary>
    public static void Sit(string world, params string[] draws)
    {
        int i = Array.IndexOf(Scenes.Worlds, world);
        Boot("Game", () =>
        {
            PlayerPrefs.SetInt("firstTime", 1);
            PlayerPrefs.SetString("Earth", world);
            PlayerPrefs.SetInt("maximumBet", Scenes.WorldLimits[i, 1]);
            PlayerPrefs.SetInt("maxChipIndex", Scenes.WorldLimits[i, 2]);
            PlayerPrefs.SetString("skipLastBetFirstTime", "True");
            PlayerPrefs.SetString("deck", Deck(draws));
        });
    }

    /// <summary>
    /// A saved deck of 20 cards where the draws seeded with Seed land on the given cards; a "|"
    /// starts the next round's draws, seeded again.
    /// </summary>
    static string Deck(params string[] draws)
    {
        string[] deck = Enumerable.Repeat("bc-K", 20).ToArray();
        List<int> slots = Enumerable.Range(0, deck.Length).ToList();
        System.Random random = new System.Random(Seed);
        foreach (string card in draws)
        {
            if (card == "|")
            {
                random = new System.Random(Seed);
                continue;
            }
            int pick = random.Next(2, slots.Count);
            deck[slots[pick]] = card;
            slots.RemoveAt(pick);
        }
        return string.Join("|", deck) + "|";
    }

    public static void Bet(string chip)
    {
        Tap("GameManager.ChipBtn", chip);
        Wait(.5f);
    }

    /// <summary>
    /// Deals with the draws seeded as Deck arranged them, by the deal button, a test deal or all
    /// in.
    /// </summary>
    public static void Deal(string method = "DealBtn")
    {
        UnityEngine.Random.InitState(Seed);
        Tap("GameManager." + method);
        Wait(3);
    }

    public static void Tap(string target, string arg = null)
    {
        Commands.Tap(target, arg);
    }

    public static void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    public static string Screen
    {
        get { return Commands.Show(); }
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static void NoErrors()
    {
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
