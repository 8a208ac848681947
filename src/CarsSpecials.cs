/*
 * Component holding two inspector-set integers for car health and extra time.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;
using DG.Tweening;

public class CarsSpecials : MonoBehaviour
{
    public int carHealth;
    public int extraTime;


}
