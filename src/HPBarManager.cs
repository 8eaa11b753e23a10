/*
 * Shows one fighter's HP, skill meter and combo count. Initialization reads HeroStats and
 * HeroControl from target, either immediately or 0.1 s later through Invoke. Until it runs, stats
 * stays null and Update draws nothing. After that, each frame scales the bars in x by current
 * value over maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class HPBarManager : MonoBehaviour
{
    public GameObject target;
    public bool delayedRefresh;
    public Text heroName;
    public Image head;
    public Image greenBar;
    public Image yellowBar;
    public GameObject combo;
    public Text comboNumber;
    private HeroStats stats;
    private HeroControl controller;

    // Start is called before the first frame update
    void Start()
    {
        if(delayedRefresh)
        {
            Invoke("Initialization",0.1f);
        }
        else
        {
            Initialization();
        }
    }

    private void Initialization()
    {
        stats = target.GetComponent<HeroStats>();

        heroName.text = stats.fighterName;
        heroName.color = stats.colorTheme;

        controller = target.GetComponent<HeroControl>();
        
        combo.SetActive(false);

        head.sprite = stats.targetHead.sprite;
        head.color = stats.targetHead.color;

    }
    
    // Update is called once per frame
    void Update()
    {
        if (stats == null)
        {
            return;
        }
        // For example, curHp 30 of maxHp 120 gives an x scale of 0.25. Negative ratios are clamped
        // to 0 so the bar never flips, but a ratio above 1 is not clamped.
        float relative = stats.curHp / stats.maxHp;
        if(relative < 0)
        {
            relative = 0;
        }
        greenBar.transform.localScale = new Vector2(relative, 1);

        relative = stats.curSkill / stats.skill;
        if (relative < 0)
        {
            relative = 0;
        }
        yellowBar.transform.localScale = new Vector2(relative, 1);

        // The combo badge reads "X" plus the count and shows only while the count is above zero.
        if(stats.curCombo>0)
        {
            combo.SetActive(true);
            comboNumber.text = "X" + stats.curCombo.ToString();
        }
        else
        {
            combo.SetActive(false);
        }
    }
}
