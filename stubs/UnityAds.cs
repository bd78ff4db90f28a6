/*
 * Stand-in for the Unity Ads rewarded video helper (UnityAds): a video loads when its placement id
 * is set and is used up when shown; the next one loads on a later frame. Shown videos are printed.
 */
using System;
using StandIn;
using UnityEngine;

public class UnityAds : MonoBehaviour
{
    public static UnityAds instance;
    public string placementId = string.Empty;
    bool loaded;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        loaded = !string.IsNullOrEmpty(placementId);
    }

    public bool IsReady()
    {
        return loaded && !string.IsNullOrEmpty(placementId);
    }

    public void ShowRewardedAd()
    {
        if (!IsReady()) return;
        loaded = false;
        Console.WriteLine("[ads] rewarded video shown");
        Engine.Later(Start);
    }
}
