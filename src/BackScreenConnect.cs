/*
 * Downloads a JSON list of back-screen advert slots, creates one IASAdvert per slot to fetch its
 * image, and serves a random ready slot's texture. All state is static and shared. Awake calls
 * reset, which clears the lists and starts the request. Update polls that request, hands its text
 * to parseJSON, and moves each advert from pendingAdverts to downloadedAdverts once its image is
 * ready. Queries read only downloadedAdverts, and isSlotAvailable or advertFromID can restart the
 * cycle through reset.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class BackScreenConnect : MonoBehaviour {
	
	/// <summary>
	/// True from the moment a request starts until Update sees it complete; isSlotAvailable pairs
	/// it with requestTime to spot a request stuck for over 30 seconds.
	/// </summary>
	private static bool waitingForJSON = false;
	public static WWW jsonWWW;
	
	public static bool has_downloaded_adverts = false;
	public static List<IASAdvert> downloadedAdverts;
	public static List<IASAdvert> pendingAdverts;

    /// <summary>
    /// Time.time of the last completed download; advertFromID resets once this is 1800 seconds old.
    /// Starting at 0 means a session with no completed download also resets after 1800 seconds.
    /// </summary>
    private static float lastUpdateTime = 0;
    private static float requestTime = 0;
    /// <summary>
    /// Lets downloadJSON start only one request per reset; reset clears it first.
    /// </summary>
    private static bool initialised = false;
    // Use this for initialization
    void Start () {
        // Start runs after Awake, so this empties the lists again but leaves the running request
        // and its flags untouched.
        clearDownloadedAdverts();
	}

    private static void quickDebug(string inString) {

    }
    public static void reset() {
        clearDownloadedAdverts();
        // Clearing initialised before downloadJSON is what allows the new request to start.
        initialised = false;
        downloadJSON();
    }
    private static void clearDownloadedAdverts() {
        has_downloaded_adverts = false;
        // Destroying each GameObject also removes its IASAdvert and loader; null entries are
        // skipped, and both lists are then replaced with new empty ones.
        if (downloadedAdverts != null) {
            for (int a = downloadedAdverts.Count - 1; a > -1; a--) {
                if (downloadedAdverts[a] != null) {
                    Destroy(downloadedAdverts[a].gameObject);
                }
            }
        }
        if (pendingAdverts != null) {
            for (int a = pendingAdverts.Count - 1; a > -1; a--) {
                if (pendingAdverts[a] != null) {
                    Destroy(pendingAdverts[a].gameObject);
                }
            }
        }
        downloadedAdverts = new List<IASAdvert>();
        pendingAdverts = new List<IASAdvert>();
    }
    void Awake()
    {
        if (!Persistent.disableIAS)
        {
            reset();
        }
    }
    private static void downloadJSON()
    {
        if (!Persistent.disableIAS && !initialised)
        {
            jsonWWW = new WWW("https://ias.adserver.example/ad/" + StaticBits.backScreenID + ".json");
            initialised = true;
            waitingForJSON = true;
            requestTime = Time.time;
        }
    }

    void Update()
    {
        if (initialised)
        {
            // A request counts as done only when progress reaches 1 and some bytes arrived; an
            // empty response leaves waitingForJSON true, which is what the 30-second retry
            // watches.
            if (jsonWWW != null && waitingForJSON && jsonWWW.progress == 1 && jsonWWW.bytesDownloaded > 0)
            {
                initialised = true;
                // Cleared before parsing, so it stays false even when parseJSON finds no slots.
                waitingForJSON = false;
                quickDebug("BackScreenConnect - downloaded JSON data");
                parseJSON(jsonWWW.text);
                lastUpdateTime = Time.time;
            }

            if (!waitingForJSON && pendingAdverts != null)
            {
                // Walks backwards because matching entries are removed inside the loop.
                for (int a = pendingAdverts.Count - 1; a > -1; a--)
                {
                    if (pendingAdverts[a].finished() && pendingAdverts[a].added == false)
                    {
                        IASAdvert cacheIAS = pendingAdverts[a];
                        cacheIAS.added = true;
                        downloadedAdverts.Add(cacheIAS);
                        pendingAdverts.Remove(cacheIAS);
                        has_downloaded_adverts = true;
                    }
                }
            }
        }
	}
    private static void parseJSON(string inString)
    {
        quickDebug("BackScreenConnect - parsing data " + inString);
        
        // Only the slots list of the mapped AdList is used; a null or empty list starts no
        // downloads.
        AdList adTree = LitJson.JsonMapper.ToObject<AdList>(inString);
        
        if (adTree != null && adTree.slots != null && adTree.slots.Count > 0)
        {
            waitingForJSON = false;
            foreach (AdStruct ads in adTree.slots)
            {
                downloadAdvert(ads);
            }
        }
        else
        {
            quickDebug("BackScreenConnect - JSON Parsing failed. Oh noes.");
        }
    }
    private static void downloadAdvert(AdStruct inStruct)
    {
        quickDebug("Downloading advert: " + inStruct.slotid);
        // The advert's init starts its image download; it waits in pendingAdverts until Update
        // sees finished().
        GameObject adGameObject = new GameObject("AdloaderBack" + inStruct.slotid);
        adGameObject.AddComponent<IASAdvert>();
        adGameObject.GetComponent<IASAdvert>().init(inStruct);
        pendingAdverts.Add(adGameObject.GetComponent<IASAdvert>());
    }
    public static bool isSlotAvailable(string inString, string ignore1 = "!", string ignore2 = "!")
    {
        foreach (IASAdvert a in downloadedAdverts)
        {
            // Case-insensitive exact match: "slot3" matches "Slot3" but not "slot30". The first
            // matching advert decides the result.
            if (a.getSlotName().ToLower() == inString.ToLower())
            {
                if (a.getLinkURL().ToLower().IndexOf(StaticBits.bundleID.ToLower()) > -1)
                {
                    //we don't want to advertise ourselves with this method!
                    return false;
                }
                // Compares the requested name itself, case-sensitively; the default "!" never
                // equals a generated name.
                if (inString == ignore1 || inString == ignore2)
                {
                    return false; //We don't want to advertise the same ads with this method!
                }
                return true;
            }
        }

        //If the request times out, we call reset, and then try again
        if (initialised && waitingForJSON && Time.time > (requestTime + 30f))
        {
            reset();
        }
        return false;
    }
    public static Texture getRandomTexture(bool tallAdvert = false)
    {
        // Tall requests exclude "slot1", others exclude "slot2"; the chosen advert's link is
        // stored in MooAdvertButton.lastURL for the click handler.
        string retString = getRandomSlot(tallAdvert ? "slot1" : "slot2", "!");
        if (retString != null && retString != string.Empty)
        {
            IASAdvert returnIAS = advertFromID(retString);
            if (returnIAS != null)
            {
                MooAdvertButton.lastURL = returnIAS.getLinkURL();
                return returnIAS.getTexture();
            }
        }
        return null;
    }
    
    public static string getRandomSlot(string ignore1 = "!", string ignore2 = "!")
    {
        List<string> availableSlots = new List<string>();
        // Probes slot0 to slot19 only. Example: with slot2, slot5 and slot7 ready, Random.Range(0,
        // 3) picks one of the three with equal chance.
        for (int a = 0; a < 20; a++)
        {
            if (isSlotAvailable("slot" + a, ignore1, ignore2))
            {
                availableSlots.Add("slot" + a);
            }
        }
        if (availableSlots.Count > 0)
        {
            int getRandom = Random.Range(0, availableSlots.Count);
            quickDebug("getRandomSlot - returning index " + getRandom + " of " + availableSlots.Count + " : " + availableSlots[getRandom]);
            return availableSlots[getRandom];
        }
        return string.Empty;
    }
    public static IASAdvert advertFromID(string inString)
    {
        // Once the last download is over 1800 seconds old this returns null and starts a fresh
        // download, so callers get nothing until new adverts finish.
        if (Time.time > (lastUpdateTime + 1800f))
        {
            reset();
            quickDebug("BackScreenConnect resetting");
            return null;
        }
        IASAdvert returnAdvert = null;

        // No break, so with duplicate slot names the last match in the list wins.
        foreach (IASAdvert a in downloadedAdverts)
        {
            if (a.getSlotName().ToLower() == inString.ToLower())
            {
                returnAdvert = a;
            }
        }

        if (returnAdvert != null)
        {
            return returnAdvert;
        }

        quickDebug("BackScreenConnect - Requested advert does not exist: " + inString);
        return null;
    }
}
/// <summary>
/// Target of LitJson's mapping in parseJSON; properties are filled by matching JSON key names.
/// </summary>
public class AdList
{
    public AdList() { }
    public int id_advert {get; set;}
    public List<AdStruct> slots { get; set; }
    public List<int> containers { get; set; }
}
/// <summary>
/// One slot entry; IASAdvert reads slotid, imgurl and adurl, and the shown code reads no other
/// field.
/// </summary>
public class AdStruct
{
    public AdStruct() { }
    public string slotid { get; set; }
    public bool active { get; set; }
    public string adurl { get; set; }
    public string imgurl { get; set; }
    public string hd { get; set; }
    public float x { get; set; }
    public float y { get; set; }
    public int updatetime { get; set; }
}
