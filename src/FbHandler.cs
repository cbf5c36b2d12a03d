/*
 * Wraps the Facebook SDK in one object that persists across scene loads. Awake initializes the
 * SDK, and the init callback either resumes an existing session or waits for LogIn. The first
 * successful login fetches the player's first name and friends, and the first successful fetch in
 * the process starts a deep-link check. Deep links and the pending-request list both reduce each
 * request id to its leading number and pass it to RequestCallback. Profile and picture fetches
 * share one retry counter and sign out after a second failure in a row.
 */
using UnityEngine;
using System;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;

public class FbHandler : MonoBehaviour {
    public static string username = string.Empty;
    public static Dictionary<string, string> profile;
    public static List<object> friendIds;
    public static List<object> lbGlobalScores;
    public static List<string> friendNames;

    public static Texture userTexture;
    public static Texture FriendTexture;

    /// <summary>
    /// Shared by InitInfoCallback and MyPictureCallback: each retries while it is 0, signs out when
    /// it is already 1, and resets it to 0 on success. A failure in one fetch therefore uses up the
    /// retry of the other until one of them succeeds.
    /// </summary>
    private static int apiRetryCount = 0;
    private static int localHighScore = -1;
    public static FbScorePostStatus postStatus = FbScorePostStatus.PostDone;

    public static float lastChallengeSentTime = 0f;

    /// <summary>
    /// Set by the first OnLoggedIn so the profile fetch does not repeat; it is cleared only when
    /// SDK init finds no session.
    /// </summary>
    private bool fbLoginInitialized = false;
    public static FbHandler instance = null;
    MessageBox msgLogin = null;
    /// <summary>
    /// Static, so the deep link is read once per process, after the first successful profile fetch,
    /// however many logins follow.
    /// </summary>
    static bool bDeepLinkChecked = false;
    private static bool newUser = true;

    #region Monobehaviour
    private string loginAfterMethod = string.Empty;
    private GameObject loginAfterTarget = null;

    private string imageShareMsg = string.Empty;
    public string ApiQuery = string.Empty;

    public UnityEngine.Object objGA;

    #endregion Monobehaviour

    #region MonoBehaviour
    void Awake() {
        // If more than one FbHandler exists, this one destroys its object and returns before
        // setting instance or initializing the SDK, so a handler carried over by DontDestroyOnLoad
        // stays in charge when a scene with its own copy loads.
        FbHandler[] objs = FindObjectsOfType(typeof(FbHandler)) as FbHandler[];
        if (null != objs && 1 < objs.Length)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        FbInit();
        DontDestroyOnLoad(gameObject);

        // Creates the analytics object from objGA only when none exists yet, so reloading scenes
        // does not stack copies.
        GoogleAnalyticsV3 ga = FindObjectOfType(typeof(GoogleAnalyticsV3)) as GoogleAnalyticsV3;
        if (null == ga)
            Instantiate(objGA);
    }

    void Start() {
    }

    void Update() {

    }
    #endregion MonoBehaviour

    #region Login
    #region Init
    public void FbInit() {
        FB.Init(this.SetInit, OnHideUnity);
    }

    /// <summary>
    /// Init callback: records app activation, then resumes a session the SDK already holds; with
    /// none, it clears the login flag and closes any open login message box.
    /// </summary>
    private void SetInit() {
        Debug.Log("SetInit");
        CallFBPublishInstall();

        if (FB.IsLoggedIn)
            OnLoggedIn();
        else {
            fbLoginInitialized = false;
            if (null != msgLogin) msgLogin.Cancelled();
        }
    }

    /// <summary>
    /// Finds the handler by search rather than through instance, and does nothing when no session
    /// exists.
    /// </summary>
    static public void CheckIfLoggedIn() {
        if (FB.IsLoggedIn) {
            Debug.Log("Already logged in");
            FbHandler fb = FindObjectOfType(typeof(FbHandler)) as FbHandler;
            if (null != fb) fb.OnLoggedIn();
        }
    }

    private static void OnHideUnity(bool isGameShown) {
    }
    #endregion

    /// <summary>
    /// Login to Facebook.  After logging in, methodName is SendMessage()-ed to objTarget.
    /// </summary>
    /// <param name="objTarget">Object that will receive methodName</param>
    /// <param name="methodName">Method sent to objTarget after logging in</param>
    public void LogIn(GameObject objTarget, string methodName) {
        // Stored before the login call so OnLoggedIn can SendMessage the target once the session
        // is ready; when already logged in, that happens before LogIn returns.
        loginAfterTarget = objTarget;
        loginAfterMethod = methodName;
        if (!FB.IsLoggedIn)
            FB.Login("user_friends", this.LoginCallback);
        else
            OnLoggedIn();
    }

    // The "Failed" box's login button sends LogIn with no argument: retry for the stored target.
    public void LogIn() { LogIn(loginAfterTarget, loginAfterMethod); }

    /// <summary>
    /// Closes any earlier login box first, so repeated failures do not stack boxes; on failure the
    /// stored target and method are kept for the retry.
    /// </summary>
    void LoginCallback(FBResult result) {
        Debug.Log("LoginCallback");
        if (null != msgLogin) { msgLogin.Cancelled(); }

        if (FB.IsLoggedIn)
            OnLoggedIn();
        else {
            msgLogin = MessageBox.ShowMessageBox(MessageBoxEvent.None, "Failed", "Could not sign in to Facebook", "OKAY", gameObject, "LogIn");
            msgLogin.SetFbLoginButton();
        }
    }

    void OnLoggedIn() {
        // The profile is fetched once; a later LogIn still calls its target back.
        bool firstLogin = !fbLoginInitialized;
        fbLoginInitialized = true;

        Debug.Log("Logged in. ID: " + FB.UserId);
        if (firstLogin) FbGetInitInfo();
        // The target is called only when both it and a method name are set, and both are cleared
        // afterwards, so each LogIn triggers at most one callback.
        if (null != loginAfterTarget && !string.IsNullOrEmpty(loginAfterMethod)) {
            Debug.Log("Target: " + loginAfterTarget.name + ", method: " + loginAfterMethod);
            loginAfterTarget.SendMessage(loginAfterMethod);
        }
        loginAfterTarget = null;
        loginAfterMethod = string.Empty;
    }

    void NotifCallback(FBResult result) {
        if (null != result.Error)
            Debug.Log("NotifCallback error: " + result.Error);
    }
    #endregion Login

    #region Get
    /// <summary>
    /// One request returns id, first name and the friends' names and ids; InitInfoCallback parses
    /// the profile and the friend list from the same response text.
    /// </summary>
    static void FbGetInitInfo() {
        FB.API("/v2.0/me?fields=id,first_name,friends.fields(name,id)", HttpMethod.GET, InitInfoCallback);
    }

    static void InitInfoCallback(FBResult result) {
        Debug.Log("InitInfoCallback");
        if (null != result.Error) {
            if (1 > apiRetryCount)
            {
                FbGetInitInfo();
                apiRetryCount++;
            }
            else
            {
                FB.Logout();
            }
            return;
        }

        apiRetryCount = 0;
        profile = Util.DeserializeJSONProfile(result.Text);
        // The dictionary indexer throws if the parsed profile has no first_name, which ends the
        // callback before the deep-link step.
        username = profile["first_name"];
        List<object> friends = Util.DeserializeJSONFriends(result.Text);
        Debug.Log("Name: " + username + ", # of friends: " + friends.Count);
        if (!bDeepLinkChecked) {
            bDeepLinkChecked = true;
            // The callback is static, so it reaches the handler through the instance set in Awake.
            instance.HandleDeepLink();
        }
    }
    static void MyPictureCallback(FBResult result) {
        Debug.Log("MyPictureCallback");
        if (null != result.Error) {
            Debug.Log("Error: " + result.Error);
            if (1 > apiRetryCount)
            {
                // The retry requests a 128 by 128 picture of the current user through this same
                // callback.
                FB.API(Util.GetPictureURL(FB.UserId, 128, 128), HttpMethod.GET, MyPictureCallback);
                apiRetryCount++;
            }
            else
            {
                FB.Logout();
            }
            return;
        }

        apiRetryCount = 0;
        userTexture = result.Texture;
    }

    /// <summary>
    /// Each success overwrites FriendTexture, so with several requests in flight the last response
    /// to arrive wins.
    /// </summary>
    public static void FriendPictureCallback(FBResult result) {
        if (null != result.Error) {
            Debug.LogError(result.Error);
            return;
        }
        FriendTexture = result.Texture;
    }
    #endregion Get

    #region Publish
    void CallFBPublishInstall() {
        FB.ActivateApp();
    }

    void PublishComplete(FBResult result)
    {
        Debug.Log("publish response: " + result.Text);
    }

    public void FbScreenshot(string msg) {
        imageShareMsg = msg;
        StartCoroutine(TakeScreenshot());
    }

    void CallFBAPI() {
        FB.API(ApiQuery, HttpMethod.GET, Callback);
    }

    void Callback(FBResult result) {
        Debug.Log(result.Text);
    }

    private IEnumerator TakeScreenshot() {
        // Waits for the end of the frame so ReadPixels copies the finished image from the screen
        // rather than a partly drawn one.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        // Only the PNG bytes are needed after encoding, so the texture is destroyed at once.
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "LudoFriends.png");
        wwwForm.AddField("message", imageShareMsg + ": https://apps.facebook.com/ludo_friends/");

        // Posts a feed link whose caption and description both carry the message given to
        // FbScreenshot.
        FB.Feed(
            link: "https://apps.facebook.com/ludo_friends",
            linkName: "Ludo Friends",
            linkCaption: imageShareMsg,
            linkDescription: imageShareMsg,
            callback: Callback);
    }
    #endregion

    void RequestCallback(FBResult result) {
        if (null != result.Error) {
            return;
        }

        // Handles one app request: deletes it by its id through the Graph API, takes the sender's
        // name and id from its from object, and reads a challenge level from data.
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

        object obj = string.Empty;
        if (dict.TryGetValue("id", out obj))
        {
            FB.API("/" + obj, HttpMethod.DELETE, Callback);
        }
        string senderName = string.Empty;
        string senderId = string.Empty;
        object from = new Dictionary<string, object>();
        if (dict.TryGetValue("from", out from))
        {
            senderName = (string)((Dictionary<string, object>)from)["name"];
            senderId = (string)((Dictionary<string, object>)from)["id"];
        }

        
        string challengerLevel = string.Empty;
        object data = string.Empty;
        // Only the first comma-separated part of data counts, and it must split into exactly two
        // colon parts starting with challenge: data challenge:7,x gives level 7, while
        // challenge:7:2 leaves it empty.
        if (dict.TryGetValue("data", out data))
        {
            string[] dataArray = data.ToString().Split(',');
            if (dataArray.Length > 0)
            {
                string[] arrChal = dataArray[0].Split(':');
                if (2 == arrChal.Length && arrChal[0].Equals("challenge"))
                {
                    challengerLevel = arrChal[1];
                }
            }
        }
    }

    #region DeepLinking
    public void HandleDeepLink() {
        FB.GetDeepLink(this.DeepLinkCallback);
    }

    public void CheckAppRequests() {
        Debug.Log("CheckAppRequests()");
        FB.API(
                "/me/apprequests",
                HttpMethod.GET,
                (FBResult result) =>
                {
                    if (null != result.Error) {
                        return;
                    }

                    List<object> arrRequests = Util.DeserializeRequests(result.Text);
                    if (null == arrRequests || 0 == arrRequests.Count) return;
                    
                    foreach (object req in arrRequests) {
                        string id = (string)((Dictionary<string, object>)req)["id"];

                        Debug.Log("Pending request: " + id);

                        // AppRequest responses can contain %2C insted of commas
                        id = id.Replace("%2C", "_").Replace("%2c", "_");

                        // Keeps the part before the first underscore: an id 123%2C456 becomes
                        // 123_456, and request 123 is fetched.
                        string[] requestIds = id.Split('_');
                        FB.API("/" + requestIds[0], HttpMethod.GET, RequestCallback);
                    }
                }
           );
    }

    /// <summary>
    /// Runs RequestCallback on one fixed request id, the same path a real request takes.
    /// </summary>
    public void SimulateRequest() {
        FB.API("/333987233452208", HttpMethod.GET, RequestCallback);
    }

    private void DeepLinkCallback(FBResult response) {
        if (null == response.Text) return;
        try {
            // A text that is not an absolute URI, a query pair without '=', or a repeated key
            // throws here, and the empty catch below drops the whole link silently.
            Uri responseUri = new Uri(response.Text);
            // The substring check only gates the parse; the ids come from the request_ids key of
            // the split query.
            int index = responseUri.Query.IndexOf("request_ids");
            if (-1 != index) {
                string query = responseUri.Query.Replace("?", string.Empty);
                var dict = query.Split('&').Select(q => q.Split('=')).ToDictionary(k => k[0], v => v[1]);
                string requestIdsString = dict["request_ids"];
                // For a query ?request_ids=11,22&ref=x the dictionary maps request_ids to 11,22,
                // so requests 11 and 22 are fetched.
                string[] requestIds = requestIdsString.Split(',');
                for (int i = 0; i < requestIds.Length; i++) {
                    // AppRequest responses can contain %2C insted of commas
                    requestIds[i] = requestIds[i].Replace("%2C", "_").Replace("%2c", "_");
                    string[] arrReqId = requestIds[i].Split('_');
                    FB.API("/" + arrReqId[0], HttpMethod.GET, RequestCallback);
                }
            }
        }
        catch {
        }
    }
    #endregion DeepLinking

}
