/*
 * Listens for string callbacks on an object that survives scene loads. Awake renames the object to
 * its class name, and OnRewardCall logs the received type and then compares it exactly against
 * four known values.
 */
using UnityEngine;

public class AndroidCustomAPI : MonoBehaviour
{
    private void Awake()
    {
        gameObject.name = GetType().ToString();    //리시버임을 알 수 있도록 object
        DontDestroyOnLoad(this);
    }

    public void OnRewardCall(string adtype)
    {
        Debug.Log("pay_ AndroidCustomAPI.OnRewardCallback(), adtype is " + adtype);
        if (adtype.Equals("reward"))
        {
            Debug.Log("");
        }
        if (adtype.Equals("Pay_success"))
        {
            Debug.Log("");
        }

        if (adtype.Equals("raffle"))
        {
            Debug.Log("");
        }
        if (adtype.Equals("skin"))
        {
            Debug.Log("");
        }

    }

    public void OnTestCall(string str)
    {
    }

}
