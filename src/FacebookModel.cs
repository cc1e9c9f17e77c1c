/*
 * Sends player progress and ad, coin and purchase counts to a sync server as one encoded query
 * parameter, and can pull the server's copy back during loading. Both requests build the same JSON
 * object, encode it with encrypt and go through HttpGet, which wraps a WWW request and passes a
 * success flag and body text to a callback. SynchronizeData throttles "update" sends with a call
 * counter and also runs on application quit. PullData is awaited as a coroutine and advances
 * Loading.completeflag on each return path of its response handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NewWord;
using System.Text;
using System;

public class FacebookModel : SingleInstance<FacebookModel>
{
    /// <summary>
    /// Result handed to request callbacks; Text is left null when the request failed.
    /// </summary>
    private class MyServerHttpResponse
    {
        public bool Sucess;
        public string Text;
    }

    /** 数据同步次数 */
    private int sync_times = 0;

    /// <summary>
    /// Field names shared by the request JSON and the parsing of pulled replies.
    /// </summary>
    private readonly  string KEY_COINS = "coins";
    private readonly string KEY_IAP = "iap";
    private readonly string KEY_ID = "id";

    private void Awake()
    {
        // Registers this component as the shared instance when it wakes.
        SingleInstance<FacebookModel>.Instance = this;
    }

    /// <summary>
    /// Builds the request JSON with the given operation type and sends it from a coroutine started
    /// on this component, so the caller does not wait for it.
    /// </summary>
    private void GetUserInfo(string userId, string operatorType, System.Action<bool> loginAction = null)
    {
        JSONObject jsnObject = new JSONObject(JSONObject.Type.OBJECT);
        jsnObject.AddField(KEY_ID, userId);
        jsnObject.AddField("level", GameData.TryGetLastPlayingLevelOrder());
        jsnObject.AddField("fullad", GameData.GetFulladCnt());
        jsnObject.AddField("videoad", GameData.GetVideoadCnt());
        jsnObject.AddField(KEY_COINS, GameData.TryGetCoinBalance());

        jsnObject.AddField(KEY_IAP, GameData.TryGetRealIAPCount());
        jsnObject.AddField("country", GameData.TryGetCountryCode());
        jsnObject.AddField("model", SystemInfo.deviceModel);
        jsnObject.AddField("days", GameData.GetUserDays());
        jsnObject.AddField("type", operatorType);
        jsnObject.AddField("version", Application.version);
        jsnObject.AddField("point", GameData.TryGetBrilliancePoint());
        // The language prefix is sent with underscores removed.
        jsnObject.AddField("language", BackgroundControl.GetLanguagePrefix().Replace("_", string.Empty));

        string json = jsnObject.ToString();
        // The JSON is encoded and URL-escaped before it goes into the query string.
        string getParam = encrypt(json);

        StartCoroutine(HttpGet("https://sync.example/cgi-bin/cgi_newword?info=" + getParam, (MyServerHttpResponse result) => {
            if (operatorType == "update")
            {
                return;
            }
            return;
        }));
    }

    /// <summary>
    /// Same payload as GetUserInfo but with type "pull". The request is yielded here, so PullData's
    /// caller waits until the reply is handled.
    /// </summary>
    private IEnumerator PullUserInfo(string userId, bool IsFirstIn)
    {
        JSONObject jsnObject = new JSONObject(JSONObject.Type.OBJECT);
        jsnObject.AddField(KEY_ID, userId);
        jsnObject.AddField("level", GameData.TryGetLastPlayingLevelOrder());
        jsnObject.AddField("fullad", GameData.GetFulladCnt());
        jsnObject.AddField("videoad", GameData.GetVideoadCnt());
        jsnObject.AddField(KEY_COINS, GameData.TryGetCoinBalance());

        jsnObject.AddField(KEY_IAP, GameData.TryGetRealIAPCount());
        jsnObject.AddField("country", GameData.TryGetCountryCode());
        jsnObject.AddField("model", SystemInfo.deviceModel);
        jsnObject.AddField("days", GameData.GetUserDays());
        jsnObject.AddField("type", "pull");
        jsnObject.AddField("version", Application.version);
        jsnObject.AddField("point", GameData.TryGetBrilliancePoint());
        jsnObject.AddField("language", BackgroundControl.GetLanguagePrefix().Replace("_", string.Empty));

        string json = jsnObject.ToString();
        string getParam = encrypt(json);

        yield return HttpGet("https://sync.example/cgi-bin/cgi_newword?info=" + getParam, (MyServerHttpResponse result) =>
        {
            // Every early exit still bumps Loading.completeflag, so loading can go on when the
            // pull fails.
            if (!result.Sucess)
            {
                Loading.completeflag++;
                return;
            }
            if (string.IsNullOrEmpty(result.Text))
            {
                Loading.completeflag++;
                return;
            }
            string resultJson;
            try
            {
                // decrypt throws FormatException when the text is not valid Base64 after
                // unscrambling; that case counts as a failed pull.
                resultJson = decrypt(result.Text);
            }
            catch (FormatException)
            {
                Loading.completeflag++;
                return;
            }
            JSONObject takeJson = new JSONObject(resultJson);
            if (!takeJson.IsObject)
            {
                Loading.completeflag++;
                return;
            }
            int localLevel = GameData.TryGetLastPlayingLevelOrder();
            // Each server value falls back to the local one when the field is missing or not a
            // number, so a partial reply matches local state for that field.
            int serverLevel = !takeJson.HasField("level") || !takeJson.GetField("level").IsNumber ? localLevel : (int)takeJson.GetField("level").i;
            int localCoin = GameData.TryGetCoinBalance();
            int serverCoins = !takeJson.HasField(KEY_COINS) || !takeJson.GetField(KEY_COINS).IsNumber ? localCoin : (int)takeJson.GetField(KEY_COINS).i;
            int localHelpPoint = GameData.TryGetBrilliancePoint();
            int serverPoint = !takeJson.HasField("point") || !takeJson.GetField("point").IsNumber ? localHelpPoint : (int)takeJson.GetField("point").i;
            if (serverLevel >= localLevel && !IsFirstIn && serverCoins >= localCoin)
            {
            }
            if (takeJson.HasField(KEY_IAP))
            {
                JSONObject JSON = takeJson.GetField(KEY_IAP);

                if (JSON.IsNumber && JSON.i > 0 && GameData.TryGetIAPCount() <= 0)
                {
                }
            }
            Loading.completeflag++;
        });
    }

    /** 对参数加密 */
    private string encrypt(string text)
    {
        // Takes the Base64 of the UTF-8 bytes, reverses the part before the first '=' and keeps
        // any padding at the end. For "ab" the Base64 is "YWI=", which becomes "IWY=" before URL
        // escaping.
        string rst = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        // '=' occurs in Base64 only as padding, so this split separates the data from the padding.
        int index = rst.IndexOf("=", StringComparison.Ordinal);
        string output2;
        if (index == -1)
        {
            output2 = Reverse(rst);
        }
        else
        {
            output2 = Reverse(rst.Substring(0, index)) + rst.Substring(index);
        }
        output2 = WWW.EscapeURL(output2);
        return output2;
    }
    /** 解密 */
    private string decrypt(string text)
    {
        // Undoes encrypt step by step: URL-unescape, reverse the part before the padding again,
        // then Base64-decode to UTF-8 text.
        string output2 = WWW.UnEscapeURL(text);
        int index = output2.IndexOf("=", StringComparison.Ordinal);
        string output3;
        if (index == -1)
        {
            output3 = Reverse(output2);
        }
        else
        {
            output3 = Reverse(output2.Substring(0, index)) + output2.Substring(index);
        }
        return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(output3));
    }

    private IEnumerator HttpGet(string url, System.Action<MyServerHttpResponse> handler)
    {
        WWW www = new WWW(url);

        yield return HttpUtil.DoHttpRequest(this, www, (bool requstSuccess) =>
        {
            MyServerHttpResponse requestInfo;
            if (requstSuccess)
            {
                requestInfo = new MyServerHttpResponse
                {
                    Sucess = true,
                    Text = www.text
                };
            }
            else
            {
                requestInfo = new MyServerHttpResponse
                {
                    Sucess = false,
                };
            }
            handler(requestInfo);
        });
    }

    public void SynchronizeData()
    {
        // A non-positive setting is replaced with 3 first, which also keeps the modulo below from
        // dividing by zero.
        if (GameConfig.Instance.SyncEveryX <= 0)
        {
            GameConfig.Instance.SyncEveryX = 3;
        }
        // An update is sent on every SyncEveryX-th call, counting from the first. With SyncEveryX
        // 3, sync_times 0, 3 and 6 send, while 1, 2, 4 and 5 only increment.
        if (sync_times % GameConfig.Instance.SyncEveryX != 0)
        {
            sync_times += 1;
            return;
        }
        sync_times += 1;
        try
        {
            // Exceptions raised while building or starting the request are swallowed, so callers
            // such as OnApplicationQuit never see them.
            GetUserInfo(GameData.GetDeviceId(), "update");
        }
        catch (Exception)
        {
        }
    }

    public IEnumerator PullData(bool isFirstIn)
    {
        yield return PullUserInfo(GameData.GetDeviceId(), isFirstIn);
    }

    private void OnApplicationQuit()
    {
        // Quitting goes through the same throttle, so it sends only when the counter is on a
        // multiple of SyncEveryX.
        SynchronizeData();
    }

    /// <summary>
    /// Reverses the character order. encrypt and decrypt both use it, and applying it twice
    /// restores the input.
    /// </summary>
    public static string Reverse(string s)
    {
        char[] charArray = s.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }
}
