// Stand-in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod): there is no Facebook app on this device,
// so nobody is logged in; Login and API call back at once with a result that says so.
public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }
    public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
    public static bool IsLoggedIn { get { return false; } }

    public static void Init(InitDelegate onInitComplete) { onInitComplete?.Invoke(); }

    public static void Login(string scope, FacebookDelegate callback)
    {
        UnityEngine.EngineHost.Print("[facebook] login (" + scope + "): nobody is logged in");
        callback?.Invoke(new FBResult("", "not logged in"));
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
    {
        UnityEngine.EngineHost.Print("[facebook] " + method + " " + query + ": nobody is logged in");
        callback?.Invoke(new FBResult("", "not logged in"));
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}
