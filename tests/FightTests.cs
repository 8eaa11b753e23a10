/*
 * Runs the fighting code end to end through the World base class. Each test builds heroes or a
 * whole duel scene, advances simulated time with Run, and asserts on positions, velocities,
 * animator bools, stats, UI and PlayerPrefs. Movement, landing and contact come from
 * Physics2D.Step, so a trigger hit starts only when an overlap is new. Many checks bracket a timer
 * with two Run calls, one just short of the moment and one just past it, so changing a duration
 * breaks them. Random.InitState(7) fixes the AI's choices so its tests repeat exactly.
 */
using UnityEngine;
using Xunit;

public class FightTests : World
{
    [Fact]
    public void HeroWalksStopsJumpsOnlyFromTheGroundAndDucksBehindItsShield()
    {
        // The hero starts facing left. After it walks right, its localScale.x is negative, which
        // these tests read as facing right, as the target-scanning test confirms.
        HeroControl hero = Hero(0, faceRight: false);
        Run(0.1f);
        hero.Walk(true);
        Run(0.5f);
        Assert.True(hero.transform.position.x > 0.5f);
        Assert.True(hero.transform.localScale.x < 0);
        hero.Stop();
        Run(2);
        Assert.True(Mathf.Abs(hero.body.velocity.x) < 0.1f);

        // A second Jump straight after the first leaves the upward speed at 10 instead of adding
        // to it, so a jump starts only from the ground. After 1.5 seconds the hero is down again
        // and can jump anew.
        hero.Jump();
        hero.Jump();
        Assert.Equal(10, hero.body.velocity.y, 3);
        Run(1.5f);
        hero.Jump();
        Assert.Equal(10, hero.body.velocity.y, 3);
        Run(1.5f);

        hero.Duck();
        Assert.True(hero.stats.isShielding);
        Assert.True(hero.shieldOn.activeSelf);
        Assert.False(hero.shieldOff.activeSelf);
        // While ducked and shielding, a Walk command moves the hero less than 0.1 in 0.3 seconds.
        float x = hero.transform.position.x;
        hero.Walk(false);
        Run(0.3f);
        Assert.True(Mathf.Abs(x - hero.transform.position.x) < 0.1f);
        hero.UnDuck();
        Assert.False(hero.stats.isShielding);
        Assert.True(hero.shieldOff.activeSelf);
    }

    [Fact]
    public void AttacksAreIgnoredWhileStunnedAndDeathDespawns()
    {
        HeroControl hero = Hero(0);
        Run(0.1f);
        hero.HitUp();
        Assert.True(hero.anim.GetBool("hitUp"));

        // Lock(2) blocks attacks at once and shows the stun stars. The two Runs after it place the
        // release between 1.4 and 1.6 seconds after the call.
        hero.Lock(2);
        hero.HitDown();
        Assert.False(hero.anim.GetBool("hitDown"));
        Assert.True(hero.stunStars.activeSelf);
        Run(1.4f);
        Assert.True(hero.isLocked);
        Run(0.2f);
        Assert.False(hero.isLocked);
        Assert.False(hero.stunStars.activeSelf);

        // The next step picks up zero hp. From then on the hero is dead, attacks are ignored and
        // its collider is off. Within 3.1 seconds the object is destroyed, so the reference
        // compares equal to null.
        hero.stats.curHp = 0;
        Run(0.02f);
        hero.HitLeft();
        Assert.True(hero.isDead);
        Assert.True(hero.anim.GetBool("dead"));
        Assert.False(hero.anim.GetBool("hitLeft"));
        Assert.False(hero.GetComponent<BoxCollider2D>().enabled);
        Run(3.1f);
        Assert.True(hero == null);
    }

    [Fact]
    public void VictoryLocksForGood()
    {
        HeroControl hero = Hero(0);
        Run(0.1f);
        // Unlike Lock(2), the lock from Victory still holds after two seconds and keeps blocking
        // attacks.
        hero.Victory();
        Run(2);
        hero.HitRight();
        Assert.True(hero.isLocked);
        Assert.True(hero.anim.GetBool("victory"));
        Assert.False(hero.anim.GetBool("hitRight"));
    }

    [Fact]
    public void SkillNeedsAFullMeterAndThrowsTheWeaponTheWayTheHeroFaces()
    {
        HeroControl hero = Hero(0, faceRight: false);
        Run(0.1f);
        // With an empty meter Skill does nothing. With a full meter it zeroes the meter and shows
        // the held weapon model. Within 0.4 seconds the model is hidden and one Projectile sits in
        // the container, more than 1 unit left of the hero because it faces left.
        hero.Skill();
        Assert.False(hero.projectileModel.activeSelf);
        hero.stats.curSkill = hero.stats.skill;
        hero.Skill();
        Assert.Equal(0, hero.stats.curSkill);
        Assert.True(hero.projectileModel.activeSelf);
        Run(0.4f);
        Projectile thrown = Assert.Single(hero.container.GetComponentsInChildren<Projectile>());
        Assert.False(hero.projectileModel.activeSelf);
        Assert.True(thrown.transform.position.x < hero.transform.position.x - 1);
    }

    [Fact]
    public void ScanTargetPicksTheNearestLiveHeroAndTheBodyFacesIt()
    {
        // From x 0, the hero at -4 is nearer than the one at 6, so it becomes the target and the
        // body faces left (positive scale). Once that hero has 0 hp, the target moves to the one
        // at 6 and the scale flips.
        HeroControl hero = Hero(0), right = Hero(6, false), left = Hero(-4);
        Run(0.1f);
        Assert.Same(left.gameObject, hero.target);
        Assert.True(hero.transform.localScale.x > 0);
        left.stats.curHp = 0;
        Run(0.1f);
        Assert.Same(right.gameObject, hero.target);
        Assert.True(hero.transform.localScale.x < 0);
    }

    [Fact]
    public void ActiveHandHitsAnOpponentOnceWithDamageKnockbackComboSoundAndShockWave()
    {
        HeroControl hero = Hero(0), foe = Hero(6, false);
        Run(0.1f);
        // The hand is activated first and the foe then moved into reach at x 2.5, so the hit comes
        // from a new overlap on the next step. Expected hp is 100 - (8 - 1) = 93. The knockback
        // points along +x, away from the hero, and the shock wave's maxSize is 2.5.
        hero.ActivateHand1(1);
        foe.transform.position = new Vector3(2.5f, 1);
        Run(0.02f);
        Assert.Equal(100 - (8 - 1), foe.stats.curHp);
        Assert.Equal(1, hero.stats.curCombo);
        Assert.True(foe.body.velocity.x > 0);
        Assert.Equal("punch", foe.stats.soundManager.hitSource.lastPlayed.name);
        ShockWave wave = Assert.Single(hero.container.GetComponentsInChildren<ShockWave>());
        Assert.Equal(2.5f, wave.maxSize);

        // Moving the foe out and back makes Physics2D report a fresh trigger entry, yet hp stays
        // 93. So one activation hits each opponent only once.
        foe.transform.position = new Vector3(6, 1);
        Run(0.02f);
        foe.transform.position = new Vector3(2.5f, 1);
        Run(0.02f);
        Assert.Equal(93, foe.stats.curHp);
        Run(0.5f);
        Assert.Empty(hero.container.GetComponentsInChildren<ShockWave>());
    }

    [Fact]
    public void ShieldLowersDamageNeverHealsAndHpRegenerates()
    {
        HeroControl hero = Hero(0);
        Run(0.1f);
        // Shielded, a 10-point hit with 1 as second argument removes 10 - (1 + 5) = 4, leaving 96
        // and playing the block sound. A 3-point hit works out to 3 - 6 = -3, yet hp stays 96, so
        // a hit never heals. One second later hp has risen by 0.5.
        hero.Duck();
        hero.stats.TakeDamage(10, 1);
        Assert.Equal(100 - (10 - (1 + 5)), hero.stats.curHp);
        Assert.Equal("block", hero.stats.soundManager.hitSource.lastPlayed.name);
        hero.stats.TakeDamage(3, 1);
        Assert.Equal(96, hero.stats.curHp);
        Run(1);
        Assert.Equal(96.5f, hero.stats.curHp);
    }

    [Fact]
    public void ComboRaisesTheCappedSkillMeterAndEndsTwoSecondsAfterTheLastHit()
    {
        HeroStats stats = Hero(0).stats;
        Run(0.1f);
        // Two combo hits raise the meter to 3 + 4 = 7 and store 2 as topCombo. The combo survives
        // 1.9 seconds and is gone 0.2 seconds later. Eight more hits leave the meter exactly at
        // its cap.
        stats.AddCombo();
        stats.AddCombo();
        Assert.Equal(3 + 4, stats.curSkill);
        Assert.Equal(2, PlayerPrefs.GetInt("topCombo"));
        Run(1.9f);
        Assert.Equal(2, stats.curCombo);
        Run(0.2f);
        Assert.Equal(0, stats.curCombo);
        for (int i = 0; i < 8; i++)
        {
            stats.AddCombo();
        }
        Assert.Equal(stats.skill, stats.curSkill);
    }

    [Fact]
    public void ThrownWeaponSparesItsThrowerStunsTheTargetAndFadesOut()
    {
        HeroControl hero = Hero(0), foe = Hero(5, false);
        Run(0.1f);
        // With a full meter the throw reaches the foe 5 units away within 0.6 seconds. The thrower
        // keeps 100 hp and the foe loses 15 - 1 = 14, down to 86. The combo counts 1, the foe is
        // locked and the weapon stops dead. The weapon is destroyed within the next 0.6 seconds,
        // and the foe's lock ends in the 0.6 after that.
        hero.stats.curSkill = hero.stats.skill;
        hero.Skill();
        Run(0.6f);
        Assert.Equal(100, hero.stats.curHp);
        Assert.Equal(100 - (15 - 1), foe.stats.curHp);
        Assert.Equal(1, hero.stats.curCombo);
        Assert.True(foe.isLocked);
        Projectile thrown = Assert.Single(hero.container.GetComponentsInChildren<Projectile>());
        Assert.Equal(0, thrown.GetComponent<Rigidbody2D>().velocity.x);
        Run(0.6f);
        Assert.True(thrown == null);
        Run(0.6f);
        Assert.False(foe.isLocked);
    }

    [Fact]
    public void EverlastingWeaponHitsOnButAddsComboOnlyForANewTarget()
    {
        HeroControl hero = Hero(0), foe = Hero(5, false);
        // The everlasting flag is set on the model before the throw. Hp below 100 - 2 * 14 = 72
        // after one second means more than two 14-point hits. The combo stays 1 because the target
        // never changes.
        hero.projectileModel.GetComponent<Projectile>().everlasting = true;
        Run(0.1f);
        hero.stats.curSkill = hero.stats.skill;
        hero.Skill();
        Run(1);
        Assert.True(foe.stats.curHp < 100 - 2 * (15 - 1));
        Assert.Equal(1, hero.stats.curCombo);
    }

    [Fact]
    public void AiApproachesAttacksAndSpendsAFullMeter()
    {
        // The foe is locked so it stands still. Within 8 seconds the AI starting at -3 must pass x
        // 0 and land a hit. A meter made full is then spent within one step.
        Random.InitState(7);
        HeroControl ai = Hero(-3), foe = Hero(6, false);
        HeroAI brain = ai.GetComponent<HeroAI>();
        brain.enabled = true;
        brain.aggressiveness = 100;
        Run(0.1f);
        foe.isLocked = true;
        Run(8);
        Assert.True(ai.transform.position.x > 0);
        Assert.True(foe.stats.curHp < 100);
        ai.stats.curSkill = ai.stats.skill;
        Run(0.02f);
        Assert.Equal(0, ai.stats.curSkill);
    }

    [Fact]
    public void TimidAiBacksAwayFromItsSpotBesideTheTarget()
    {
        Random.InitState(7);
        HeroControl ai = Hero(-1);
        // The target is set not to despawn. With aggressiveness 0, the AI that starts at -1 ends
        // behind -3 after six seconds.
        Hero(3, false).isDespawn = false;
        HeroAI brain = ai.GetComponent<HeroAI>();
        brain.enabled = true;
        brain.aggressiveness = 0;
        Run(6);
        Assert.True(ai.transform.position.x < -3);
    }

    [Fact]
    public void JoystickWalksJumpsDucksStopsAndForwardsButtons()
    {
        HeroControl hero = Hero(0);
        var stick = Make<JoystickController>("Stick");
        stick.transform.position = new Vector3(100, 100);
        stick.joystickContainer = stick.gameObject;
        stick.joystick = new GameObject("Knob");
        stick.skillButton = new GameObject("Skill");
        stick.fighter = hero;
        // The stick sits at (100, 100). A pointer 100 right and 20 up walks the hero right and
        // leaves the knob at x 150, 50 right of centre.
        Run(0.1f);
        stick.OnPointerDown(null);
        Input.mousePosition = new Vector3(200, 120);
        Run(0.3f);
        Assert.True(hero.transform.position.x > 0.2f);
        Assert.Equal(150, stick.joystick.transform.position.x);

        // Pointing down and right makes the hero duck. After a second to settle, it is shielding
        // and moves less than 0.1 in 0.2 seconds.
        Input.mousePosition = new Vector3(200, 0);
        Run(1);
        float x = hero.transform.position.x;
        Run(0.2f);
        Assert.True(hero.stats.isShielding);
        Assert.True(Mathf.Abs(x - hero.transform.position.x) < 0.1f);

        // Pointing straight up ends the duck and jumps with more than 5 upward speed.
        Input.mousePosition = new Vector3(100, 200);
        Run(0.02f);
        Assert.False(hero.stats.isShielding);
        Assert.True(hero.body.velocity.y > 5);

        // The stick's finger rests in the dead zone while another finger, the default pointer, is on a button.
        Input.touches = new[] { new Touch { position = new Vector2(600, 100) }, new Touch { position = new Vector2(105, 110) } };
        Input.mousePosition = new Vector3(600, 100);
        Run(0.02f);
        Assert.Equal(100, stick.joystick.transform.position.x);
        Input.touches = new Touch[0];

        // Releasing the stick returns the knob to its centre. The skill button is hidden while the
        // meter is short and shows one step after it fills. HitUp on the stick reaches the hero.
        stick.OnPointerUp(null);
        Assert.Equal(stick.transform.position.y, stick.joystick.transform.position.y);
        Assert.False(stick.skillButton.activeSelf);
        hero.stats.curSkill = hero.stats.skill;
        Run(0.02f);
        Assert.True(stick.skillButton.activeSelf);
        stick.HitUp();
        Assert.True(hero.anim.GetBool("hitUp"));
    }

    [Fact]
    public void HpBarShowsTheHeroAfterTheDelayAndScalesClampedBarsAndCombo()
    {
        // The bar still shows no name at 0.06 seconds and shows the hero's name and head by 0.16.
        // Hp 50 and skill 15 both give a scale of 0.5, and combo 3 shows as X3. Hp -10 clamps the
        // green bar to 0, and combo 0 hides the combo display.
        HeroControl hero = Hero(0, name: "Blaze");
        HPBarManager bar = DuelScene.Bar("Bar");
        bar.target = hero.gameObject;
        Run(0.06f);
        Assert.Equal("", bar.heroName.text);
        Run(0.1f);
        Assert.Equal("Blaze", bar.heroName.text);
        Assert.Same(hero.stats.targetHead.sprite, bar.head.sprite);
        hero.stats.curHp = 50;
        hero.stats.curSkill = 15;
        hero.stats.curCombo = 3;
        Run(0.02f);
        Assert.Equal(0.5f, bar.greenBar.transform.localScale.x);
        Assert.Equal(0.5f, bar.yellowBar.transform.localScale.x);
        Assert.True(bar.combo.activeSelf);
        Assert.Equal("X3", bar.comboNumber.text);
        hero.stats.curHp = -10;
        hero.stats.curCombo = 0;
        Run(0.02f);
        Assert.Equal(0, bar.greenBar.transform.localScale.x);
        Assert.False(bar.combo.activeSelf);
    }

    [Fact]
    public void DuelWonByFighterOneShowsTheWinPanelUnlocksAndCountsTheKillOnce()
    {
        // Both fighters stay locked and the controls hidden until StartFight. When fighter 2 dies,
        // the winner is locked, time runs at 0.25 and the camera follows the winner. Within 4.1
        // more seconds the win panel shows and time is back to 1. The kill and level 1 are each
        // recorded as 1, the unlock panel opens, and banner and interstitial ads are logged.
        var scene = new DuelScene();
        scene.registar.SetEnemy(1);
        Run(0.04f);
        HeroGameLord lord = scene.lord;
        Assert.True(lord.fighter1.isLocked && lord.fighter2.isLocked);
        Assert.False(lord.controls.gameObject.activeSelf);
        lord.StartFight();
        Assert.False(lord.fighter1.isLocked || lord.fighter2.isLocked);
        Assert.True(lord.controls.gameObject.activeSelf);

        lord.fighter2.stats.curHp = 0;
        Run(0.1f);
        Assert.True(lord.fighter1.isLocked);
        Assert.Equal(0.25f, Time.timeScale);
        Assert.Same(lord.fighter1.transform, lord.cam.target);
        Run(4.1f);
        Assert.True(scene.winPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("superheroKills"));
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Assert.True(scene.unlocks.panel.activeSelf);
        Assert.Contains("Banner shown", log.ToString());
        Assert.Contains("Interstitial shown", log.ToString());
    }

    [Fact]
    public void DuelLostByFighterOneShowsTheLosePanelAndUnlocksNothing()
    {
        // Without SetEnemy, once fighter 1 dies the lose panel shows and the survivor is locked.
        // The kill count, the level and the unlock panel stay unchanged.
        var scene = new DuelScene();
        Run(0.04f);
        scene.lord.StartFight();
        scene.lord.fighter1.stats.curHp = 0;
        Run(4.2f);
        Assert.True(scene.losePanel.activeSelf);
        Assert.False(scene.winPanel.activeSelf);
        Assert.True(scene.lord.fighter2.isLocked);
        Assert.Equal(0, PlayerPrefs.GetInt("superheroKills"));
        Assert.Equal(0, PlayerPrefs.GetInt("level1"));
        Assert.False(scene.unlocks.panel.activeSelf);
    }

    [Fact]
    public void ArmySpawnsUpToItsMaximumCountsKillsAndFinishesAsAWin()
    {
        HeroControl player = Hero(-8);
        // The spawner is configured while inactive so every field is in place before it starts.
        // The ids 1, 0, 1 pick Brute, Ninja, Brute, with at most two alive and 0.5 seconds between
        // spawns. The 3 in the kill text matches the three ids.
        var spawner = Make<MobSpawner>("Spawner", active: false);
        GameObject wave = DuelScene.ShockWavePrefab();
        spawner.model.Add(DuelScene.FighterPrefab("Ninja", Color.white, wave));
        spawner.model.Add(DuelScene.FighterPrefab("Brute", Color.white, wave));
        spawner.spawnIdSequence.AddRange(new[] { 1, 0, 1 });
        spawner.maximumSpawned = 2;
        spawner.spawnDelay = 0.5f;
        spawner.enemyTitle = "Ninja";
        spawner.killCountText = Make<UnityEngine.UI.Text>("Kills");
        spawner.container = new GameObject("Container").transform;
        Transform point = new GameObject("Point").transform;
        point.position = new Vector3(8, 1);
        spawner.spawners.Add(point);
        spawner.gameObject.SetActive(true);
        HeroGameLord lord = DuelScene.GameLord();
        lord.fighter1 = player;
        lord.spawner = spawner;
        Run(0.02f);
        lord.StartFight();

        Run(1.4f);
        // Mobs are spawned as children of the spawn point, and after 1.4 seconds the first two
        // stand there in spawn order.
        HeroControl[] mobs = point.GetComponentsInChildren<HeroControl>();
        Assert.Equal(new[] { "Brute", "Ninja" }, System.Array.ConvertAll(mobs, m => m.stats.fighterName));
        foreach (HeroControl mob in mobs)
        {
            mob.stats.curHp = 0;
        }
        // The two kills update the text. They also update NinjaKills, which is keyed by enemyTitle
        // even though one mob is a Brute. One mob is still to come, so the spawner is not
        // finished.
        Run(0.06f);
        Assert.Equal("Ninja Defeated: 2 of 3", spawner.killCountText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("NinjaKills"));
        Assert.False(spawner.finished);

        // After the spawn delay the third mob appears. Killing it finishes the army, and 4.1
        // seconds later the win panel shows and level 1 is recorded.
        Run(0.5f);
        foreach (HeroControl mob in point.GetComponentsInChildren<HeroControl>())
        {
            mob.stats.curHp = 0;
        }
        Run(0.04f);
        Assert.True(spawner.finished);
        Run(4.1f);
        Assert.True(lord.winGame.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
    }

    [Fact]
    public void DuelRegistarSpawnsTheChosenFightersAndWiresThem()
    {
        // With ai1 false and player choice 1, fighter 1 is Frost, under joystick control and
        // facing right. Fighter 2 is Blaze, an AI at aggressiveness 100, facing left. Bars,
        // targets, the shock-wave container and the camera are each wired to the matching fighter.
        var scene = new DuelScene(ai1: false);
        scene.registar.SetPlayer(1);
        Run(0.02f);
        HeroControl one = scene.lord.fighter1, two = scene.lord.fighter2;
        Assert.Equal("Frost", one.stats.fighterName);
        Assert.Equal("Blaze", two.stats.fighterName);
        Assert.True(one.transform.localScale.x < 0 && two.transform.localScale.x > 0);
        Assert.False(one.GetComponent<HeroAI>().enabled);
        Assert.Same(one, scene.registar.joystick.fighter);
        Assert.Equal(100, two.GetComponent<HeroAI>().aggressiveness);
        Assert.Same(one.gameObject, scene.bar1.target);
        Assert.Same(two.gameObject, scene.bar2.target);
        Assert.Same(two.gameObject, one.target);
        Assert.Same(one.gameObject, two.target);
        Assert.Same(scene.registar.container.gameObject, two.hand1.shockwaveContainer);
        Assert.Same(one.transform, scene.lord.cam.target);
    }
}
