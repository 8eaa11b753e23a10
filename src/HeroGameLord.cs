/*
 * Runs the fight lifecycle. Start locks both fighters and hides the controls until StartFight
 * unlocks them. Update watches for a dead fighter or a finished spawner, gives the survivor
 * victory and the camera, and calls EndFight, which acts only once because of gameEnd. EndFight
 * slows time to 0.25 and schedules ShowThings, which shows the result, restores time and shows the
 * ads.
 */
using UnityEngine;

public partial class HeroGameLord : MonoBehaviour
{
    public HeroControl fighter1;
    public HeroControl fighter2;
    public MobSpawner spawner;
    public CameraFollow cam;
    public Transform controls;
    public GameObject winGame;
    public GameObject loseGame;
    public LevelManager levelManager;
    public AdsManager adsManager;
    public UnlockNotificationSystem unlockSystem;
    private bool gameEnd;

    // Start is called before the first frame update
    void Start()
    {
        if (fighter1)
        {
            fighter1.isLocked = true;
        }
        if (fighter2)
        {
            fighter2.isLocked = true;
        }
        controls.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(fighter1)
        {
            if (fighter1.isDead) {
                if (fighter2)
                {
                    fighter2.Victory();
                    cam.target = fighter2.transform;
                }
                        EndFight();
            }
            if (spawner)
            {
                if(spawner.finished)
                {
                    fighter1.Victory();
                    EndFight();
                }
            }
        }
        if(fighter2)
        {
            if(fighter2.isDead)
            {
                if (fighter1)
                {
                    fighter1.Victory();
                    cam.target = fighter1.transform;
                }
                if(!gameEnd)
                {
                    // The kill counter rises only on the frame that fighter2's death ends the
                    // fight. EndFight then sets gameEnd, so later frames do not count again.
                    PlayerPrefs.SetInt("superheroKills", PlayerPrefs.GetInt("superheroKills") + 1);
                }
                EndFight();
            }
        }

    }

    private void EndFight()
    {
        if (!gameEnd)
        {
            gameEnd = true;
            if (fighter1)
            {
                fighter1.isLocked = true;
            }
            if (fighter2)
            {
                fighter2.isLocked = true;
            }
            controls.gameObject.SetActive(false);
            // Invoke runs on scaled time, so at timeScale 0.25 this 1 s delay takes about 4 real
            // seconds.
            Invoke("ShowThings", 1f);
            Time.timeScale = 0.25f;   
        }
    }

    private void ShowThings()
    {
        // The result depends only on fighter1. A finished spawner with fighter1 alive counts as a
        // win and unlocks the next level.
        if (fighter1.isDead)
        {
            loseGame.SetActive(true);
        }
        else
        {
            winGame.SetActive(true);
            levelManager.UnlockNextLevel();
        }
        Time.timeScale = 1f;
        adsManager.ShowBanner();
        adsManager.ShowInterstitial();

        if (unlockSystem)
        {
            unlockSystem.CheckUnlocked();
        }
    }

    public void StartFight()
    {
        if(fighter1)
        {
            fighter1.isLocked = false;
        }
        if(fighter2)
        {
            fighter2.isLocked = false;
        }
        controls.gameObject.SetActive(true);
    }
}
