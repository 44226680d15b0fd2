/*
 * Sends each gameplay and purchase event to two analytics services, Tapjoy and Facebook app
 * events, through one static method per event. Most methods turn a score into a stage index with
 * DataManager.Instance.GetStage, then read that stage's _name from _stageData and attach it to
 * both calls. The class keeps no state of its own. It reads the DataManager and GameManager
 * singletons, so those must exist before any tracking call. Every method calls Tapjoy first and
 * Facebook second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TrackingManager
{
    /// <summary>
    /// Members are sent as text through ToString(), so renaming one changes the value both services
    /// receive.
    /// </summary>
    public enum GoldGainType
    {
        Ingame = 0,
        Ad_double = 1,
        Ad_devil = 2,
        Ad_offerwall = 3,
        Achievement = 4,
    }

    /// <summary>
    /// Sent by name through ToString() like GoldGainType, so renaming a member changes the reported
    /// value.
    /// </summary>
    public enum GoldUseType
    {
        Upgrade = 0,
        Buy_weapon = 1,
        Skip = 2,
    }

    /// <summary>
    /// Tapjoy stores the level as a user property, while Facebook receives the standard
    /// level-achieved event with the level as a parameter.
    /// </summary>
    public static void SetUserLevel(int level)
    {
        TapjoyUnity.Tapjoy.SetUserLevel(level);
        FB.AppEvents.LogEvent(
            "fb_mobile_level_achieved",
            null,
            new Dictionary<string, object> {
                {"fb_level", level},
            }
        );
    }

    /// <summary>
    /// Tapjoy gets the raw store JSON and signature. The Facebook purchase sits inside a try, so a
    /// failure there is only logged and does not undo the Tapjoy call.
    /// </summary>
    public static void TrackPurchaseAndroid(GoogleProductTemplate productTemplate, GooglePurchaseTemplate purchaseTemplate, string campaignId = null)
    {
        TapjoyUnity.Tapjoy.TrackPurchaseInGooglePlayStore(productTemplate.originalJson, purchaseTemplate.originalJson, purchaseTemplate.signature, campaignId);
        try
        {
            // float.Parse uses the current culture and throws on null or on text it cannot read as
            // a number, such as one with a currency symbol. When it throws, no Facebook purchase
            // is logged.
            var productPrice = float.Parse(productTemplate.price);
            var currencyCode = productTemplate.priceCurrencyCode;
            FB.AppEvents.LogPurchase(productPrice, currencyCode, new Dictionary<string, object> {
                {"fb_description", purchaseTemplate.SKU},
            });
        }
        catch(Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// The price goes to Tapjoy as a double but is narrowed to float for Facebook, which keeps only
    /// about seven significant digits.
    /// </summary>
    public static void TrackPurchaseiOS(string productId, string currencyCode, double productPrice, string transactionId, string campaignId = null)
    {
        TapjoyUnity.Tapjoy.TrackPurchaseInAppleAppStore(productId, currencyCode, productPrice, transactionId, campaignId);
        FB.AppEvents.LogPurchase((float)productPrice, currencyCode, new Dictionary<string, object> {
            {"fb_description", productId},
        });
    }

    public static void TrackTutorialStart()
    {
        // The Tapjoy tutorial events carry a value of 0. Facebook uses a custom name for the start
        // and the standard completion name for the end.
        TapjoyUnity.Tapjoy.TrackEvent("TutorialStart", 0);

        FB.AppEvents.LogEvent(
            "TutorialStart",
            null,
            null
        );
    }

    public static void TrackTutorialComplete()
    {
        TapjoyUnity.Tapjoy.TrackEvent("TutorialComplete", 0);

        FB.AppEvents.LogEvent(
            "fb_mobile_tutorial_completion",
            null,
            null
        );
    }

    public static void TrackSkipTrue(int skipCount, int spendGold)
    {
        // skipCount is passed to GetStage in place of a score, and the stage it maps to is
        // reported as the skipped-to stage.
        var stage = DataManager.Instance.GetStage(skipCount);

        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "GameStart", "Skip", DataManager.Instance._stageData[stage]._name, "SpendGold", spendGold);

        FB.AppEvents.LogEvent(
            "GameStart",
            null,
            new Dictionary<string, object> {
                {"IsSkip", true},
                {"SkipStage", DataManager.Instance._stageData[stage]._name},
            }
        );
    }

    public static void TrackSkipFalse()
    {
        // No stage or gold is attached because nothing was skipped.
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "GameStart", "NoSkip");

        FB.AppEvents.LogEvent(
            "GameStart",
            null,
            new Dictionary<string, object> {
                {"IsSkip", false},
            }
        );
    }

    public static void TrackGoldGain(int value, GoldGainType type)
    {
        // The stage comes from the all-time high score, not from the stage being played. The same
        // value is also passed to Facebook as the event's value to sum.
        var stage = DataManager.Instance.GetStage(DataManager.Instance._highScore);
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "GoldGain", type.ToString(), DataManager.Instance._stageData[stage]._name, value);
        FB.AppEvents.LogEvent(
            "GoldGain",
            value,
            new Dictionary<string, object> {
                {"GoldGainType", type.ToString()},
                {"StageId", DataManager.Instance._stageData[stage]._name},
            }
        );
    }

    public static void TrackGoldUse(int value, GoldUseType type)
    {
        // Uses the same high-score stage lookup as TrackGoldGain.
        var stage = DataManager.Instance.GetStage(DataManager.Instance._highScore);
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "GoldUse", type.ToString(), DataManager.Instance._stageData[stage]._name, value);
        FB.AppEvents.LogEvent(
            "GoldUse",
            value,
            new Dictionary<string, object> {
                {"GoldUseType", type.ToString()},
                {"StageId", DataManager.Instance._stageData[stage]._name},
            }
        );
    }

    public static void TrackStageComplete(int stage, string gunId)
    {
        // stage is already an index into _stageData, so GetStage is not called. Play time is
        // measured from GameManager's stageStartTime, and the long cast drops the fraction, so
        // 42.9 seconds becomes 42.
        var time = (long)(Time.time - GameManager.Instance.stageStartTime);
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "StageComplete", DataManager.Instance._stageData[stage]._name, gunId, time);
        FB.AppEvents.LogEvent(
            "StageComplete",
            null,
            new Dictionary<string, object> {
                {"StageId", DataManager.Instance._stageData[stage]._name},
                {"WeaponId", gunId},
                {"PlayTime", time},
            }
        );
    }

    public static void TrackAdView(int score, bool adView)
    {
        // The run's score is mapped to a stage. The ternary below yields the same bool as adView.
        var stage = DataManager.Instance.GetStage(score);
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "ResultPopup", DataManager.Instance._stageData[stage]._name, adView ? "View" : "NoView");

        FB.AppEvents.LogEvent(
            "ResultPopup",
            null,
            new Dictionary<string, object> {
                {"StageId", DataManager.Instance._stageData[stage]._name},
                {"ViewAd", adView ? true : false },
            }
        );
    }

    public static void TrackBuyWeapon(string name)
    {
        // The weapon is tagged with the high-score stage.
        var stage = DataManager.Instance.GetStage(DataManager.Instance._highScore);
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "BuyWeapon", name, DataManager.Instance._stageData[stage]._name);
        FB.AppEvents.LogEvent(
            "BuyWeapon",
            null,
            new Dictionary<string, object> {
                {"WeaponId", name},
                {"StageId", DataManager.Instance._stageData[stage]._name},
            }
        );
    }

    public static void TrackBuyCostume(string id)
    {
        // Unlike weapon purchases, costume purchases carry no stage.
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "BuyCostume", id);

        FB.AppEvents.LogEvent(
            "BuyCostume",
            null,
            new Dictionary<string, object> {
                {"CostumeId", id},
            }
        );
    }

    public static void TrackAchievement(string id)
    {
        // The achievement is tagged with the high-score stage.
        var stage = DataManager.Instance.GetStage(DataManager.Instance._highScore);
        TapjoyUnity.Tapjoy.TrackEvent("DemoMarketing", "Achievement", id, DataManager.Instance._stageData[stage]._name);

        FB.AppEvents.LogEvent(
            "Achievement",
            null,
            new Dictionary<string, object> {
                {"AchievementId", id},
                {"StageId", DataManager.Instance._stageData[stage]._name},
            }
        );
    }
}
