/*
 * Fetches the in-app advert list as JSON, creates one IASAdvert per slot under a shared "Advert
 * Holder" object, and serves random ready textures to MooAdvertButton. State is static. Awake's
 * reset clears everything and starts the request. Update polls the request, parses it, and moves
 * finished adverts from pendingAdverts to downloadedAdverts. has_downloaded_adverts tells callers
 * when at least one advert is ready. Slot names are matched by substring, and candidates are built
 * from a prefix plus one of the letters a to z. A stuck request is retried after 30 seconds, and
 * the whole list is refreshed after 1800.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class IASConnect : MonoBehaviour {

    /// <summary>
    /// Lets downloadJSON start only one request per reset; reset clears it first.
    /// </summary>
    private static bool initialised = false;
	/// <summary>
	/// True from the start of a request until Update sees it complete; together with requestTime it
	/// drives the 30-second retry.
	/// </summary>
	private static bool waitingForJSON = false;
	public static WWW jsonWWW;
    /// <summary>
    /// Created by the first downloadAdvert and kept across resets; clearing destroys the advert
    /// objects under it but not the holder itself.
    /// </summary>
    public static GameObject advertHolder = null;
	
	public static bool has_downloaded_adverts = false;
	public static List<IASAdvert> downloadedAdverts;
	public static List<IASAdvert> pendingAdverts;

    /// <summary>
    /// Time.time of the last completed download; advertFromID resets once this is 1800 seconds old,
    /// and starting at 0 makes that apply even if no download ever completed.
    /// </summary>
    private static float lastUpdateTime = 0;
    private static float requestTime = 0;
    public static bool do_display_when_available = false;
    public static bool do_display_when_available_bottom_left = false;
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
        // Destroying each GameObject also removes its IASAdvert; null entries are skipped, then
        // both lists are replaced with new empty ones.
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
            jsonWWW = new WWW("https://ias.adserver.example/ad/" + StaticBits.IASID + ".json");
            initialised = true;
            waitingForJSON = true;
            requestTime = Time.time;
        }
    }

    void Update()
    {
        if (initialised)
        {
            // Done only when progress reaches 1 and some bytes arrived; an empty response leaves
            // waitingForJSON true for the timeout check in isSlotAvailable.
            if (jsonWWW != null && waitingForJSON && jsonWWW.progress == 1 && jsonWWW.bytesDownloaded > 0)
            {
                initialised = true;
                // Cleared before parsing, so it stays false even when parseJSON finds no slots.
                waitingForJSON = false;
                quickDebug("IASConnect - downloaded JSON data");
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
        quickDebug("IASConnect - parsing data " + inString);
        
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
            quickDebug("IASConnect - JSON Parsing failed. Oh noes.");
        }
    }
    private static void downloadAdvert(AdStruct inStruct)
    {
        quickDebug("Downloading adver: " + inStruct.slotid);
        GameObject adGameObject = new GameObject("Adloader" + inStruct.slotid);
        adGameObject.AddComponent<IASAdvert>();
        // The advert's init starts its image download; it stays in pendingAdverts until Update
        // sees finished().
        adGameObject.GetComponent<IASAdvert>().init(inStruct);
        pendingAdverts.Add(adGameObject.GetComponent<IASAdvert>());
        if (advertHolder == null)
        {
            advertHolder = new GameObject("Advert Holder");
        }
        // Parenting only groups the objects in the hierarchy; the lists still hold the components.
        adGameObject.transform.parent = advertHolder.transform;
    }
    public static bool isSlotAvailable(string inString, string ignore1 = "!", string ignore2 = "!")
    {
        foreach (IASAdvert a in downloadedAdverts)
        {
            // Case-insensitive substring match: "1a" matches "slot1a" and also any name containing
            // it, such as "11a". The first match in the list decides the result.
            if (a.getSlotName().ToLower().IndexOf(inString.ToLower()) > -1)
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
        // Tall requests draw from names containing "3a" to "3z", others from "1a" to "1z"; the
        // chosen link is stored in MooAdvertButton.lastURL for the click handler.
        string retString = getRandomSlot(tallAdvert ? "3" : "1", "!", "!");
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
    
    /// <summary>
    /// Tries prefix+"a" through prefix+"z" in order, so each call makes 26 scans of
    /// downloadedAdverts, and any of them may trigger the 30-second reset. Example: prefix "1" with
    /// "1b" and "1d" ready returns one of the two at random.
    /// </summary>
    public static string getRandomSlot(string inString,string ignore1 = "!", string ignore2 = "!")
    {
        List<string> availableSlots = new List<string>();
        if (isSlotAvailable(inString + "a",ignore1,ignore2)) {
            availableSlots.Add(inString + "a");
        }
        if (isSlotAvailable(inString + "b",ignore1,ignore2)) {
            availableSlots.Add(inString + "b");
        }
        if (isSlotAvailable(inString + "c",ignore1,ignore2)) {
            availableSlots.Add(inString + "c");
        }
        if (isSlotAvailable(inString + "d",ignore1,ignore2)) {
            availableSlots.Add(inString + "d");
        }
        if (isSlotAvailable(inString + "e",ignore1,ignore2)) {
            availableSlots.Add(inString + "e");
        }
        if (isSlotAvailable(inString + "f",ignore1,ignore2)) {
            availableSlots.Add(inString + "f");
        }
        if (isSlotAvailable(inString + "g",ignore1,ignore2)) {
            availableSlots.Add(inString + "g");
        }
        if (isSlotAvailable(inString + "h",ignore1,ignore2)) {
            availableSlots.Add(inString + "h");
        }
        if (isSlotAvailable(inString + "i",ignore1,ignore2)) {
            availableSlots.Add(inString + "i");
        }
        if (isSlotAvailable(inString + "j",ignore1,ignore2)) {
            availableSlots.Add(inString + "j");
        }
        if (isSlotAvailable(inString + "k",ignore1,ignore2)) {
            availableSlots.Add(inString + "k");
        }
        if (isSlotAvailable(inString + "l",ignore1,ignore2)) {
            availableSlots.Add(inString + "l");
        }
        if (isSlotAvailable(inString + "m",ignore1,ignore2)) {
            availableSlots.Add(inString + "m");
        }
        if (isSlotAvailable(inString + "n",ignore1,ignore2)) {
            availableSlots.Add(inString + "n");
        }
        if (isSlotAvailable(inString + "o",ignore1,ignore2)) {
            availableSlots.Add(inString + "o");
        }
        if (isSlotAvailable(inString + "p",ignore1,ignore2)) {
            availableSlots.Add(inString + "p");
        }
        if (isSlotAvailable(inString + "q",ignore1,ignore2)) {
            availableSlots.Add(inString + "q");
        }
        if (isSlotAvailable(inString + "r",ignore1,ignore2)) {
            availableSlots.Add(inString + "r");
        }
        if (isSlotAvailable(inString + "s",ignore1,ignore2)) {
            availableSlots.Add(inString + "s");
        }
        if (isSlotAvailable(inString + "t",ignore1,ignore2)) {
            availableSlots.Add(inString + "t");
        }
        if (isSlotAvailable(inString + "u",ignore1,ignore2)) {
            availableSlots.Add(inString + "u");
        }
        if (isSlotAvailable(inString + "v",ignore1,ignore2)) {
            availableSlots.Add(inString + "v");
        }
        if (isSlotAvailable(inString + "w",ignore1,ignore2)) {
            availableSlots.Add(inString + "w");
        }
        if (isSlotAvailable(inString + "x",ignore1,ignore2)) {
            availableSlots.Add(inString + "x");
        }
        if (isSlotAvailable(inString + "y",ignore1,ignore2)) {
            availableSlots.Add(inString + "y");
        }
        if (isSlotAvailable(inString + "z",ignore1,ignore2)) {
            availableSlots.Add(inString + "z");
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
            quickDebug("IASConnect resetting");
            return null;
        }
        IASAdvert returnAdvert = null;

        // No break, so when several names contain inString the last one in the list wins.
        foreach (IASAdvert a in downloadedAdverts)
        {
            if (a.getSlotName().ToLower().IndexOf(inString.ToLower()) > -1)
            {
                returnAdvert = a;
            }
        }

        if (returnAdvert != null)
        {
            return returnAdvert;
        }

        quickDebug("IASConnect - Requested advert does not exist: " + inString);
        return null;
    }
}
