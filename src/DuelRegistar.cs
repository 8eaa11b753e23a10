/*
 * Builds a two-fighter duel when the scene starts, but only if isDuel is set. It spawns two
 * prefabs from fighters, chosen either at random or by the "player" and "enemy" indices that
 * SetPlayer and SetEnemy store in PlayerPrefs, and turns them to face each other. Each side then
 * gets either an AI or, for side one only, joystick control. Finally the fighters are linked to
 * the HP bars, the game manager, the shared container, the camera and each other as targets.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class DuelRegistar : MonoBehaviour
{
    public bool isDuel;
    public bool randomizeFighter;
    public bool AI1;
    public bool AI2;
    public List<GameObject> fighters = new List<GameObject>();
    public Transform spawn1;
    public Transform spawn2;
    public Transform container;
    public JoystickController joystick;
    public HPBarManager bar1;
    public HPBarManager bar2;
    public HeroGameLord gameManager;
    public CameraFollow camFollow;
    private GameObject fighter1;
    private GameObject fighter2;

    // Start is called before the first frame update
    void Start()
    {
        if(isDuel)
        {
            if(randomizeFighter)
            {
                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to Count-1. Both sides may pick the same prefab.
                fighter1 = Instantiate(fighters[Random.Range(0, fighters.Count)], spawn1.position, spawn1.rotation);
                fighter2 = Instantiate(fighters[Random.Range(0, fighters.Count)], spawn2.position, spawn2.rotation);
            }
            else
            {
                // GetInt returns 0 for a missing key, so the first prefab is used until SetPlayer
                // or SetEnemy has stored a value.
                fighter1 = Instantiate(fighters[PlayerPrefs.GetInt("player")], spawn1.position, spawn1.rotation);
                fighter2 = Instantiate(fighters[PlayerPrefs.GetInt("enemy")], spawn2.position, spawn2.rotation);
            }
            float p = Mathf.Abs(fighter1.transform.localScale.x);
            float e = Mathf.Abs(fighter2.transform.localScale.x);

            // The sign of the prefab's scale is ignored: side one always gets a negative x scale
            // and side two a positive one. For example, a prefab scale of 2 or -2 becomes -2 for
            // fighter1 and 2 for fighter2.
            fighter1.transform.localScale = new Vector3(p*-1f, fighter1.transform.localScale.y, fighter1.transform.localScale.z);
            fighter2.transform.localScale = new Vector3(e, fighter2.transform.localScale.y, fighter2.transform.localScale.z);

            if (AI1)
            {
                if (!fighter1.GetComponent<HeroAI>())
                {
                    fighter1.AddComponent<HeroAI>();
                }
                // An AI added at runtime has no controller yet, so it is wired here in both cases
                // and set to aggressiveness 100.
                fighter1.GetComponent<HeroAI>().controller = fighter1.GetComponent<HeroControl>();
                fighter1.GetComponent<HeroAI>().aggressiveness = 100;
            }
            else
            {
                // On a human-controlled side, any HeroAI already on the prefab is disabled rather
                // than removed. Only side one is handed to the joystick, so a non-AI side two has
                // no input.
                if (fighter1.GetComponent<HeroAI>())
                {
                    fighter1.GetComponent<HeroAI>().enabled = false;
                }
                joystick.fighter = fighter1.GetComponent<HeroControl>();
            }
            
            if (AI2)
            {
                if (!fighter2.GetComponent<HeroAI>())
                {
                    fighter2.AddComponent<HeroAI>();
                }
                fighter2.GetComponent<HeroAI>().controller = fighter2.GetComponent<HeroControl>();
                fighter2.GetComponent<HeroAI>().aggressiveness = 100;
            }
            else
            {
                if (fighter2.GetComponent<HeroAI>())
                {
                    fighter2.GetComponent<HeroAI>().enabled = false;
                }
            }
            bar1.target = fighter1;
            bar2.target = fighter2;

            HeroControl hero1 = fighter1.GetComponent<HeroControl>();
            HeroControl hero2 = fighter2.GetComponent<HeroControl>();

            gameManager.fighter1 = hero1;
            gameManager.fighter2 = hero2;

            // Each hero targets the other, and both share one container for shockwaves and
            // projectiles.
            hero1.target = fighter2;
            hero1.SetContainers(container);

            hero2.target = fighter1;
            hero2.SetContainers(container);

            camFollow.target = fighter1.transform ;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetPlayer(int index)
    {
        PlayerPrefs.SetInt("player",index);
    }

    public void SetEnemy(int index)
    {
        PlayerPrefs.SetInt("enemy", index);
    }
}
