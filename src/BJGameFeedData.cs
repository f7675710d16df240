/*
 * Sends one-time social feeds for a first login and a first win, using a PlayerPrefs integer flag
 * under each key; GetInt returns 0 for a missing key, so each feed is seeded once per local store.
 */
using UnityEngine;
using GardeVio.Social;

public class BJGameFeedData {
    public const string firstWinKey = "First Win";
    public const string firstLoginKey = "First Login";

    public static void sendFirstLoginFeed() {
        if (PlayerPrefs.GetInt(firstLoginKey) == 0)
        {
            GardeVio.Social.FeedRequest.seedFeed(FeedNO.FEED_FIRST_LOGIN, null, string.Empty);
            PlayerPrefs.SetInt(firstLoginKey, 1);
            PlayerPrefs.Save();
        }
    }

    public static void sendFirstWinFeed() {
        if (PlayerPrefs.GetInt(firstWinKey) == 0)
        {
            FeedRequest.seedFeed(FeedNO.FEED_WIN_FIRST, null, string.Empty);
            PlayerPrefs.SetInt(firstWinKey, 1);
            PlayerPrefs.Save();
        }
    }
}
