/*
 * A MonoBehaviour exposing static entry points that take a text and a URL for Facebook, Twitter or
 * LINE, alongside static feed-text, URL and time-scale fields.
 */
using UnityEngine;

public class SNSLink : MonoBehaviour
{
    private static string feedText = null;
    private static string feedUrl = null;
    private static float timeScale = 1.0f;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public static void PostMessageOnFacebook(string _text, string _url)
    {
    }

    public static void PostMessageOnTwitter(string _text, string _url)
    {
    }

    public static void PostMessageOnLINE(string _text, string _url)
    {
    }
}
