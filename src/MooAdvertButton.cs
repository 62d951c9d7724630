/*
 * A button that shows an IASConnect advert texture and opens a link when clicked. updateAdvert
 * marks a refresh as pending. FixedUpdate then tries every 20 fixed steps once IASConnect reports
 * downloaded adverts. setTexture clears the pending flag only when a texture arrives, so failed
 * attempts simply repeat. Clicks open currentURL if setCurrentURL was called, otherwise the static
 * lastURL that getRandomTexture last set.
 */
using UnityEngine;


public class MooAdvertButton : MooButton {
	
    public static string lastURL = "https://play.google.com/store/apps/developer?id=Example+Studio";
    private string currentURL = "https://play.google.com/store/apps/developer?id=Example+Studio";
    private bool useCurrentURL = false;
    public void setCurrentURL(string inString) {
        currentURL = inString;
        useCurrentURL = true;
    }
    int fixedFrameCount = 0;
    bool adPending = false;
    bool useWideAd = false;

    bool shownIgnoringIASAds = false;

    public void updateAdvert(bool _useWideAd = false) {
        adPending = true;
        useWideAd = _useWideAd;

    }
    public override void performClick() {
        base.performClick();
        GoogleAnalytics.LogEvent("IAS: IAS Ad Clicked: " + currentURL);
        if (useCurrentURL)
        {
            Application.OpenURL(currentURL);
        }
        else
        {
            Application.OpenURL(lastURL);
        }
    }

    void FixedUpdate()
    {
        // Runs once and drops any pending request while IAS is disabled; a later updateAdvert can
        // set it again.
        if (Persistent.disableIAS && shownIgnoringIASAds == false)
        {
            shownIgnoringIASAds = true;
            adPending = false;
            if (Persistent.inEditor)
            {
                Debug.Log("Ignoring IAS ads");
            }
        }

        if (adPending && IASConnect.has_downloaded_adverts && (fixedFrameCount % 20) == 0)
        {
            // currentURL takes lastURL before getRandomTexture overwrites lastURL with the new
            // advert's link.
            currentURL = lastURL;
            Texture returnTexture = IASConnect.getRandomTexture(useWideAd);
            setTexture(returnTexture);
        }
        fixedFrameCount++;
    }

    public void setTexture(Texture adTexture)
    {
        if (adTexture != null)
        {
            adPending = false;
            
            renderer.material.mainTexture = adTexture;
            float texSideRatio = (float)adTexture.width / Screen.width;
            float texVertRatio = (float)adTexture.height / Screen.height;

            // Equals (texture height / width) × (screen width / height). Example: a 512×256
            // texture on 1920×1080 gives 0.237 / 0.267 ≈ 0.89, so an X scale of 2 becomes a Y
            // scale of about 1.78; wide adverts keep their scale.
            float heightMultiplier = texVertRatio / texSideRatio;

            float startButtonX = transform.localScale.x;
            if (!useWideAd)
            {
                transform.localScale = new Vector3(
                            startButtonX,
                            startButtonX * heightMultiplier,
                            1
                            );
            }            
            renderer.enabled = true;
        }
        else
        {
            Debug.LogWarning("MooAdvertButton: Could not get ad texture on updateAdvert()");
        }
    }

    
}
