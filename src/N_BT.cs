/*
 * Wires the Button on this object so each click finds the GameObject named by Receiver and sends
 * it the Func message, passing param.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class N_BT : MonoBehaviour
{

    public Button BT;
    public string Receiver;
    public string Func;


    public int param;

    void Start()
    {
        BT = GetComponent<Button>();

        BT.onClick.AddListener(() =>
        {
            send(Receiver, Func, param);
        });
    }

    public void send(string receiver, string func, int value)
    {
            GameObject.Find(Receiver).SendMessage(Func, param);

    }

}
