/*
 * Turns a UI drag into commands for one fighter. While the pointer is down, each frame takes the
 * pointer position, measures its offset from joystickContainer and snaps it to one of eight
 * directions with SimplifiedGridder. The knob is placed along that direction, horizontal snaps
 * walk, up jumps and down ducks. Releasing the pointer stops and unducks the fighter. The Hit and
 * Skill methods forward button presses, and the skill button shows only while the meter is full.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public partial class JoystickController : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
{
    public HeroControl fighter;
    public GameObject joystick;
    public GameObject joystickContainer;
    public GameObject skillButton;
    private Vector3 distancePos;
    private Vector3 lastPointerPos;

    public bool isDown;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (fighter)
        {
            if (isDown)
            {
                Vector3 currentMousePosition = Input.mousePosition;

                // With several touches, the finger nearest to last frame's position is followed,
                // so a second finger on another button does not take over the stick.
                if(Input.touchCount>1)
                {
                    float minDist = int.MaxValue;
                    int nearest = 0;
                    for (int i = 0; i < Input.touches.Length; i++)
                    {
                        if(Vector3.Distance(Input.touches[i].position,lastPointerPos)<minDist)
                        {
                            minDist = Vector3.Distance(Input.touches[i].position,lastPointerPos);
                            nearest = i;
                        }
                    }
                    currentMousePosition = Input.touches[nearest].position;
                    distancePos = currentMousePosition - joystickContainer.transform.position;
                }
                else
                {
                    distancePos = Input.mousePosition - joystickContainer.transform.position;
                }

                Vector3 direction = Vector3.zero;

                // The dominant axis becomes ±1 and the other axis is its ratio, snapped. For
                // example, offset (40, 25) gives 25/40 = 0.625, which snaps to 1, so the direction
                // is (1, 1). Offset (40, 10) gives 0.25, which snaps to 0, so the direction is (1,
                // 0).
                if (Mathf.Abs(distancePos.x) > Mathf.Abs(distancePos.y))
                {
                    if (distancePos.x > 0)
                    {
                        direction = new Vector2(1, SimplifiedGridder(distancePos.y / Mathf.Abs(distancePos.x)));
                    }
                    else
                    {
                        direction = new Vector2(-1, SimplifiedGridder(distancePos.y / Mathf.Abs(distancePos.x)));
                    }
                }
                else
                {
                    if (distancePos.y > 0)
                    {
                        direction = new Vector2(SimplifiedGridder(distancePos.x / Mathf.Abs(distancePos.y)), 1);
                    }
                    else
                    {
                        direction = new Vector2(SimplifiedGridder(distancePos.x / Mathf.Abs(distancePos.y)), -1);
                    }
                }

                // Distance is measured from this component's own transform, not from
                // joystickContainer. Within 25 units, the knob stays centred and no walk, jump or
                // duck is issued.
                bool isDistant = Vector3.Distance(currentMousePosition, transform.position) > 25f;

                if (isDistant)
                {
                    // A diagonal direction such as (1, 1) places the knob about 70.7 units away,
                    // since √2 × 50 ≈ 70.7.
                    joystick.transform.position = joystickContainer.transform.position + direction * 50f;
                }
                else
                {
                    joystick.transform.position = joystickContainer.transform.position;
                }

                // Down-diagonals do not walk, so the fighter stops and ducks. Up-diagonals both
                // walk and jump.
                if (direction.x == 1 && isDistant && direction.y != -1)
                {
                    fighter.Walk(true);
                }
                else if (direction.x == -1 && isDistant && direction.y != -1)
                {
                    
                    fighter.Walk(false);
                }
                else
                {
                    fighter.Stop();
                }

                if (direction.y == 1 && isDistant)
                {
                    // The shield is released before the jump attempt.
                    fighter.UnDuck();
                    fighter.Jump();
                }
                else if (direction.y == -1 && isDistant)
                {
                    fighter.Duck();
                }
                else
                {
                    fighter.UnDuck();
                }

                // This position is kept so that the next frame's multi-touch search can follow the
                // same finger.
                lastPointerPos = currentMousePosition;
            }
            else
            {
                fighter.UnDuck();
                fighter.Stop();
            }
            if (fighter.stats.curSkill >= fighter.stats.skill)
            {
                skillButton.SetActive(true);
            }
            else
            {
                skillButton.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Snaps a ratio to -1, 0 or 1 with thresholds at ±0.5, which is about 26.6° from the dominant
    /// axis. NaN, as produced by a zero offset, fails both tests and returns -1.
    /// </summary>
    private float SimplifiedGridder(float value)
    {
        if(value >= 0.5)
        {
            value = 1;
        }
        else if(value <0.5 && value >-0.5)
        {
            value = 0;
        }
        else
        {
            value = -1;
        }
        return value;
    }
    

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        // The knob is re-centred on release. Update then stops and unducks the fighter on the next
        // frame.
        joystick.transform.position = joystickContainer.transform.position;
    }

    #region MovePad
    public void HitUp()
    {
        fighter.HitUp();
    }

    public void HitDown()
    {
        fighter.HitDown();
    }

    public void HitRight()
    {
        fighter.HitRight();
    }

    public void HitLeft()
    {
        fighter.HitLeft();
    }

    public void Skill()
    {
        fighter.Skill();
    }
    #endregion
}
