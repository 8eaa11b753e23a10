/*
 * Lays out a level strip at start. It places five building copies at x = -20, -10, 0, 10 and 20,
 * each at a random whole y from -5 to -1. It then fills each of the four gaps with a row of coins,
 * running from one building's PointSaver point2 to the next building's point1.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Spawner : MonoBehaviour
{
    public GameObject modelBuilding;
    public GameObject modelCoin;
    private List<GameObject> buildings = new List<GameObject>();
    

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < 5; i++)
        {
            buildings.Add(Instantiate(modelBuilding,new Vector3(-20+i*10,Random.Range(-5,0),0),transform.rotation));
        }
        for (int i = 0; i < buildings.Count; i++)
        {
            if (i<buildings.Count-1)
            {
                PointSaver p1 = buildings[i].GetComponent<PointSaver>();
                PointSaver p2 = buildings[i+1].GetComponent<PointSaver>();
                float xPos = p2.point1.position.x - p1.point2.position.x;
                float yPos = p2.point1.position.y - p1.point2.position.y;
                // Truncation gives one coin per whole unit of gap. For example, a 3.7 gap gives 3
                // coins at alpha 0, 1/3 and 2/3, and a gap of zero or less gives none.
                int quantity = (int)xPos;

                for (int j = 0; j < quantity; j++)
                {
                    float alpha = j / (float)quantity;
                    // Height follows the straight line between the two points, plus a peak term
                    // 0.5 - |0.5 - alpha| × 4, plus 3. This gives +1.5 at the gap's start and +3.5
                    // at its middle.
                    Instantiate(
                        modelCoin,
                        new Vector3(p1.point2.position.x + j,
                        p1.point2.position.y + (alpha * yPos) + (0.5f - Mathf.Abs(0.5f -alpha) * 4f) +3),
                        transform.rotation);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
