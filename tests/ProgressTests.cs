/*
 * Exercises the progression scripts: level unlocking, the character picker with its costume locks,
 * level buttons and their pulsing hint, level preparation and loading, duel buttons and unlock
 * notices. Each test builds its objects inactive, wires their fields, then activates them and runs
 * frames so start-up code sees the wiring. World's constructor resets the engine and PlayerPrefs
 * before every test, so unset keys read as 0 or empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : World
{
    [Fact]
    public void LevelManagerMovesTargetAndUnlocksTheLevelAfterIt()
    {
        var levels = Make<LevelManager>();
        levels.SetTargetLevel(3);
        // With the target at 3, the asserts expect level4 to be stored as 1, while GoNextLevel
        // moves the current level to 4 without also unlocking level5.
        levels.UnlockNextLevel();
        levels.GoNextLevel();
        levels.UnlockLevel(9);

        Assert.Equal(1, PlayerPrefs.GetInt("level4"));
        Assert.Equal(0, PlayerPrefs.GetInt("level5"));
        Assert.Equal(1, PlayerPrefs.GetInt("level9"));
        Assert.Equal(4, levels.GetCurrentLevel());
    }

    [Fact]
    public void PickerWrapsShowsLockedCharactersAndSavesOnlyUnlockedOnes()
    {
        // Built inactive so characters, lockers and texts are wired before the SetActive(true)
        // call below.
        var picker = Make<CharacterPicker>("Picker", active: false);
        picker.display = true;
        picker.charname = "hero";
        picker.charText = Make<Text>("Name");
        // Each character gets an unlocked flag and a null locker slot, so all three lists share
        // indices; only slot 1 gets a real locker below.
        foreach (string name in new[] { "Blaze", "Frost", "Storm" })
        {
            var stats = Make<HeroStats>(name);
            stats.fighterName = name;
            picker.characters.Add(stats.gameObject);
            picker.unlockedCharacters.Add(true);
            picker.costumeLockers.Add(null);
        }
        // Frost needs duelWins of at least 3, and the key reads 0 here because PlayerPrefs start
        // empty.
        var locker = picker.costumeLockers[1] = Make<CostumeLocker>("Locker");
        locker.picker = picker;
        locker.index = 1;
        locker.targetData = "duelWins";
        locker.minimum = 3;
        locker.locker = new GameObject("Lock");
        locker.currentTxt = Make<Text>("Current");
        locker.targetTxt = Make<Text>("Target");
        picker.gameObject.SetActive(true);
        Run(0.02f);
        Assert.Equal("Blaze", picker.charText.text);

        // Moving to Frost shows only it and its lock with "0" of "3". The saved choice stays 0, so
        // a locked character is never stored.
        picker.Next();
        Assert.True(picker.characters[1].activeSelf);
        Assert.False(picker.characters[0].activeSelf);
        Assert.True(locker.locker.activeSelf);
        Assert.Equal("0", locker.currentTxt.text);
        Assert.Equal("3", locker.targetTxt.text);
        Assert.Equal(0, PlayerPrefs.GetInt("heroSelected"));

        // From index 1, two steps back go 1 to 0, then wrap to 2, which is Storm. Storm has no
        // locker, so it is saved as 2 and the lock is hidden.
        picker.Prev();
        picker.Prev();
        Assert.Equal("Storm", picker.charText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("heroSelected"));
        Assert.False(locker.locker.activeSelf);

        // Raising duelWins to the minimum of 3 lets Frost pass its locker, so choosing it saves 1.
        PlayerPrefs.SetInt("duelWins", 3);
        picker.Select(1);
        Assert.Equal(1, PlayerPrefs.GetInt("heroSelected"));
        Assert.False(locker.locker.activeSelf);
    }

    /// <summary>
    /// Builds one level button with white for open and grey for locked, hint hidden, and activates
    /// it only after all fields are set.
    /// </summary>
    static LevelPicker Level(int level)
    {
        var picker = Make<LevelPicker>("Level" + level, active: false);
        picker.level = level;
        picker.levelButton = Make<Button>("Button");
        picker.levelText = Make<Text>("Text");
        picker.unlockedColor = new Color(1, 1, 1);
        picker.lockedColor = new Color(0.5f, 0.5f, 0.5f);
        picker.circleHint = new GameObject("Hint");
        picker.circleHint.SetActive(false);
        picker.gameObject.SetActive(true);
        return picker;
    }

    [Fact]
    public void DefaultLevelsOpenAndTheNewestCarriesThePulsingHint()
    {
        // Activated before the level buttons exist, yet after one frame levels 1 and 2 are open.
        // Only the highest default level shows the hint, and locked level 3 takes the grey 0.5
        // colour.
        var unlocker = Make<InitialUnlocker>("Unlocker", active: false);
        unlocker.defaultLevels.AddRange(new[] { 1, 2 });
        unlocker.gameObject.SetActive(true);
        LevelPicker one = Level(1), two = Level(2), three = Level(3);
        Run(0.02f);
        Assert.True(one.levelButton.interactable && two.levelButton.interactable);
        Assert.False(one.circleHint.activeSelf);
        Assert.True(two.circleHint.activeSelf);
        Assert.Equal(1, two.levelText.color.r);
        Assert.False(three.levelButton.interactable);
        Assert.Equal(0.5f, three.levelText.color.r);

        var hint = Make<CircleHint>("Circle");
        hint.minSize = 1;
        hint.maxSize = 1.5f;
        hint.speed = 0.1f;
        float smallest = 1, largest = 1;
        // Twenty frames of 0.02 s cover 0.4 s of pulsing.
        for (int i = 0; i < 20; i++)
        {
            Run(0.02f);
            // Clamp with the running minimum as its upper bound returns the smaller of the two
            // values, so this tracks the lowest scale seen; the next line tracks the highest the
            // same way.
            smallest = Mathf.Clamp(hint.transform.localScale.x, -1, smallest);
            largest = Mathf.Clamp(hint.transform.localScale.x, largest, 9);
        }
        // The ranges allow the scale to fall slightly below minSize 1 and reach maxSize 1.5 or a
        // little beyond.
        Assert.InRange(smallest, 0.89f, 0.99f);
        Assert.InRange(largest, 1.5f, 1.61f);
    }

    static BackgroundPreparer Backgrounds()
    {
        // Three backgrounds, so a backgroundId of 2 must show only the last one.
        var backgrounds = Make<BackgroundPreparer>("Backgrounds", active: false);
        for (int i = 0; i < 3; i++)
        {
            backgrounds.backgrounds.Add(new GameObject("Background" + i));
        }
        backgrounds.gameObject.SetActive(true);
        return backgrounds;
    }

    [Fact]
    public void PreparedArmyLevelSetsUpTheSpawnerAndBackground()
    {
        var preparer = Make<LevelPreparer>("Preparer", active: false);
        preparer.levelData.Add(new LevelData { sceneName = "Duel", enemySpawned = "1" });
        preparer.levelData.Add(new LevelData { sceneName = "Army", enemySpawned = "0;1;1", maxEnemySpawned = 2, spawnDelay = 1.5f, backgroundId = 2, enemyTitle = "Ninja" });
        // targetLevel 1 selects the second entry counted from 0, so the Army scene is expected to
        // load.
        PlayerPrefs.SetInt("targetLevel", 1);
        preparer.gameObject.SetActive(true);
        Run(0.02f);
        Assert.Equal("Army", SceneManager.GetActiveScene().name);

        // The army loader must pass the chosen entry to the spawner. "0;1;1" becomes the id
        // sequence 0, 1, 1, along with the cap, delay and title, and backgroundId 2 shows only the
        // third background.
        var loader = Make<LevelLoader>("Loader", active: false);
        loader.isArmy = true;
        loader.armySpawner = Make<MobSpawner>("Spawner", active: false);
        loader.backgroundPrep = Backgrounds();
        loader.gameObject.SetActive(true);
        Run(0.02f);
        Assert.Equal(new[] { 0, 1, 1 }, loader.armySpawner.spawnIdSequence);
        Assert.Equal(2, loader.armySpawner.maximumSpawned);
        Assert.Equal(1.5f, loader.armySpawner.spawnDelay);
        Assert.Equal("Ninja", loader.armySpawner.enemyTitle);
        Assert.Equal(new[] { false, false, true }, loader.backgroundPrep.backgrounds.ConvertAll(b => b.activeSelf));
    }

    /// <summary>
    /// Two fighters, both hidden, and inactive collaborators that only receive references; the
    /// caller decides whether this loads the player or the enemy.
    /// </summary>
    static CharacterLoader Characters(bool main)
    {
        var loader = Make<CharacterLoader>("Characters", active: false);
        loader.isMainCharacter = main;
        loader.charname = "hero";
        loader.characters.Add(Hero(0).gameObject);
        loader.characters.Add(Hero(0).gameObject);
        loader.characters.ForEach(c => c.SetActive(false));
        loader.camFollow = Make<CameraFollow>("Camera", active: false);
        loader.gameManager = Make<HeroGameLord>("Lord", active: false);
        loader.joystickController = Make<JoystickController>("Joystick", active: false);
        loader.barManager = Make<HPBarManager>("Bar", active: false);
        return loader;
    }

    [Fact]
    public void SingleEnemyLevelLoadsItsEnemyForTheGameLord()
    {
        // The enemy index is set directly, without a preparer, so the loader reads it from
        // PlayerPrefs. With nothing else saved, background 0 is the one shown.
        PlayerPrefs.SetString("enemySpawned", "1");
        var loader = Make<LevelLoader>("Loader", active: false);
        loader.charLoader = Characters(false);
        loader.backgroundPrep = Backgrounds();
        loader.gameObject.SetActive(true);
        // The character loader is activated after the level loader, so the enemy index is already
        // in place when it starts.
        loader.charLoader.gameObject.SetActive(true);
        Run(0.02f);
        GameObject enemy = loader.charLoader.characters[1];
        Assert.True(enemy.activeSelf);
        Assert.False(loader.charLoader.characters[0].activeSelf);
        Assert.Same(enemy.GetComponent<HeroControl>(), loader.charLoader.gameManager.fighter2);
        Assert.Same(enemy, loader.charLoader.barManager.target);
        Assert.True(loader.backgroundPrep.backgrounds[0].activeSelf);
    }

    [Fact]
    public void MainCharacterLoaderActivatesTheSavedChoiceAndHandsItOn()
    {
        // The saved choice 1 must activate the second fighter and hand it to the camera, the game
        // lord as fighter1, the joystick and the HP bar.
        PlayerPrefs.SetInt("heroSelected", 1);
        CharacterLoader loader = Characters(true);
        loader.gameObject.SetActive(true);
        Run(0.02f);
        GameObject hero = loader.characters[1];
        Assert.True(hero.activeSelf);
        Assert.False(loader.characters[0].activeSelf);
        Assert.Same(hero.transform, loader.camFollow.target);
        Assert.Same(hero.GetComponent<HeroControl>(), loader.gameManager.fighter1);
        Assert.Same(hero.GetComponent<HeroControl>(), loader.joystickController.fighter);
        Assert.Same(hero, loader.barManager.target);
    }

    [Fact]
    public void DuelButtonsOpenAsProgressRisesAndNeverClose()
    {
        var duels = Make<Unlockable>("Duels", active: false);
        for (int i = 0; i < 3; i++)
        {
            duels.enabledButton.Add(new GameObject("Open" + i));
            duels.disabledButton.Add(new GameObject("Closed" + i));
        }
        // Unlocking 2 and then 1 leaves the first two buttons open, so a lower later value does
        // not close what is already open.
        duels.Unlock(2);
        duels.Unlock(1);
        duels.gameObject.SetActive(true);
        Run(0.02f);
        Assert.Equal(new[] { true, true, false }, duels.enabledButton.ConvertAll(b => b.activeSelf));
        Assert.Equal(new[] { false, false, true }, duels.disabledButton.ConvertAll(b => b.activeSelf));
    }

    [Fact]
    public void OnlyItemsUnlockedAfterStartAreAnnouncedOnceAndEquipSelectsThem()
    {
        // Blaze's minimum of 1 is met before start, so it counts as already owned and is never
        // announced. Frost, needing 3, is not yet unlocked.
        PlayerPrefs.SetInt("superheroKills", 1);
        var notice = Make<UnlockNotificationSystem>("Notice", active: false);
        notice.panel = new GameObject("Panel");
        notice.panel.SetActive(false);
        notice.itemName = Make<Text>("Name");
        notice.itemIcon = Make<Image>("Icon");
        notice.unlockers.Add(new Unlocker { itemName = "Blaze", charName = "hero", unlockId = 0, targetData = "superheroKills", minimum = 1 });
        // Kept so the notice icon can be checked by reference.
        var icon = new Sprite();
        notice.unlockers.Add(new Unlocker { itemName = "Frost", icon = icon, charName = "hero", unlockId = 1, targetData = "superheroKills", minimum = 3 });
        notice.gameObject.SetActive(true);
        Run(0.02f);
        notice.CheckUnlocked();
        Assert.False(notice.panel.activeSelf);

        // Reaching 3 unlocks Frost after start, so the panel shows its name and icon. Equip then
        // stores its unlockId 1 under the hero's selection key.
        PlayerPrefs.SetInt("superheroKills", 3);
        notice.CheckUnlocked();
        Assert.True(notice.panel.activeSelf);
        Assert.Equal("Frost", notice.itemName.text);
        Assert.Same(icon, notice.itemIcon.sprite);
        notice.Equip();
        Assert.Equal(1, PlayerPrefs.GetInt("heroSelected"));
        // After the panel is closed, checking again must not reopen it, since each item is
        // announced once.
        notice.panel.SetActive(false);
        notice.CheckUnlocked();
        Assert.False(notice.panel.activeSelf);
    }
}
