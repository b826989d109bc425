/*
 * Shares one StoreAnalysis, built once when StoreSystem is first used.
 */
using UnityEngine;

public class StoreSystem : MonoBehaviour
{
    //商店系统
    public static StoreAnalysis analysis = new StoreAnalysis();
}
