/*
 * Shows a full-screen "what's new" image fetched from a server as an interstitial that cannot be
 * skipped. CacheAd starts a coroutine that sends a conditional GET with the ETag and date saved
 * after the last shown image. A 304 answer only refreshes those saved values, while a new image
 * sets CacheEnabled and asks the ads manager to show an interstitial at once. ShowAd turns the
 * kept response into a sprite and saves its ETag and date, and a tap calls AdCloseButton, which
 * tears it all down. A failed localized request is retried once with the plain path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class APWhatsNew : APInterstitialBase
{
    private const int CONFIG_REQUEST_TIMEOUT_IN_MS = 10000;

    /// <summary>
    /// Only the starting size: LoadImage replaces it with the size of the decoded image.
    /// </summary>
    private int width = 1024;
    private int height = 768;
    private Texture2D tex = null;
    /// <summary>
    /// Blocks a second download while a request coroutine is running.
    /// </summary>
    private bool downloadInitiated = false;
    private bool showAd = false;
    private GameObject go = null;
    /// <summary>
    /// whatsNewFileMeta holds the values sent in the request headers; downloadedMeta holds those of
    /// a fetched image until that image is shown.
    /// </summary>
    private WhatsNewFileMeta whatsNewFileMeta;
    private WhatsNewFileMeta downloadedMeta;
    private HTTP.Request request;

    public override void Initialize()
    {
        whatsNewFileMeta = LoadMeta();
    }

    public override void Deinitialize()
    {
    }

    public override bool IsAdAvailable()
    {
        return CacheEnabled;
    }

    public override bool CanBeSkipped()
    {
        return false;
    }

    public override bool ShowAd()
    {
        // showAd blocks a second overlay while one is already on screen.
        if (CacheEnabled && !showAd) 
        {            
            tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Uses the bytes of the response kept in request, so a download must have succeeded
            // first. The fetched ETag and date are saved below only when the image is shown, so an
            // image that was never shown is not marked as seen.
            tex.LoadImage(request.response.Bytes);

            go = tk2dHelper.CreateGameObjectWithTexturedSpriteFromTexture2D(tex, tex.width, tex.height);
            ComponentRenderPriority renderPriority = go.AddComponent<ComponentRenderPriority>();
            renderPriority.RegisterObjectInLayer(RenderPriorityManager.Layer.LayerID.Foremost);
            Usefull.Sprite.SetSpriteToFullscreen(go.GetComponent<tk2dSprite>(), 0.009f, true);

            go.layer = LayerMask.NameToLayer("GUI_HUD");
            // The next tap anywhere on screen closes the image through OnTap.
            Singleton.InputHandler.TapGesture.OnTapGesture += OnTap;
            showAd = true;
            
            Usefull.ShortCalls.ShowCurtain(BlockCurtain.ECurtainType.ADS_MANAGER_SHOW_ADS);

            //-- Save downloaded meta
            SaveMeta(downloadedMeta);
            return true;
        }
        return false;
    }

    public override void CacheAd()
    {
        if(CacheEnabled || downloadInitiated)
        {
            return;
        }
        // Set before the coroutine starts. Each end path clears it except the localized retry,
        // which keeps it set.
        downloadInitiated = true;
        Singleton.Instance.StartCoroutine(WaitForRequest(true));
    }

    private IEnumerator WaitForRequest(bool localized = false)
    {
        string path = GetPath(localized);
        request = new HTTP.Request("GET", path);
        request.AddHeader("If-None-Match", whatsNewFileMeta.ETag);
        request.AddHeader("If-Modified-Since", whatsNewFileMeta.Date);
        request.Send(CONFIG_REQUEST_TIMEOUT_IN_MS, CONFIG_REQUEST_TIMEOUT_IN_MS, 0);

        while(!request.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // Statuses below 400 are taken as success here; anything else, an exception or no response
        // goes to the fallback branch.
        if (request.exception == null && request.response != null && request.response.status < 400) 
        {
            // A 304 status means the server copy matches the saved ETag or date, so there is
            // nothing new to show.
            if (request.response.status != 304) {
                downloadedMeta.ETag = request.response.GetHeader("ETag");
                downloadedMeta.Date = request.response.GetHeader("Date");

                CacheEnabled = true;
                this.CallOnCacheEvent(true);

                if (Singleton.AdsManager.AdsDebugLogs)
                {
                    DebugUtils.Log("Try to show ads on: " + (BIManager.ADS_PLACES.SHOW_WHATS_NEW).ToString());
                }
                // The image is offered for display as soon as it arrives. The BI event is logged
                // only when a show actually happened.
                if (Singleton.AdsManager.TryToShowInterstitialAd())
                {
                    Singleton.BIManager.LogEvent(BIManager.ADS_BAEVENT.ADS_INTERSTITIAL , "ADS" , BIManager.ADS_PLACES.SHOW_WHATS_NEW.ToString());
                }
            }
            else{
                WhatsNewFileMeta tempMeta = new WhatsNewFileMeta();
                tempMeta.ETag = request.response.GetHeader("ETag");
                tempMeta.Date = request.response.GetHeader("Date");
                // The fresh header values are saved even though nothing is shown, and the cache
                // event reports failure.
                SaveMeta(tempMeta);
                this.CallOnCacheEvent(false);
            }

            downloadInitiated = false;
        } 
        else 
        {
            // A first failure with the localized path starts one retry with the plain path, and
            // downloadInitiated stays set meanwhile.
            if (localized == true) {
                Singleton.Instance.StartCoroutine(WaitForRequest(false));
            } else {
                downloadInitiated = false;
                this.CallOnCacheEvent(false);
            }
        }
    }

    private string GetPath(bool localized) {
        string path = DataManager.PathData.WhatsNewFileServerPath;
        
        if (localized) {        
            string lang = Singleton.TextManager.LoadedLanguage.ToString();
            if (lang != string.Empty) {
                // Example: a language string such as "fRENCH" becomes "French" before it is added
                // to the file name.
                lang = char.ToUpper(lang[0]) + (lang.Length <= 1 ? string.Empty : lang.Substring(1).ToLower());
                path = InsertPostfix(path, lang);
            }
        }

        // Example: with language French and a device extension "_L", "dir/news.png" becomes
        // "dir/newsFrench_L.png". Devices flagged by IsThisPrehistoricDevice get "X" instead of
        // the extension.
        if( !Singleton.DataViewer.DeviceData.IsThisPrehistoricDevice())
        {
            path = InsertPostfix(path, Singleton.DataManager.DeviceConfigManager.Data.typeNameExtension);
        }
        else
        {
            path = InsertPostfix(path, "X");
        }
        
        return path;
    }

    private string InsertPostfix(string path, string postfix) {
        bool httpBegin = false;
        if (path.StartsWith("http://")) {
            path = path.Substring("http://".Length);
            httpBegin = true;
        }
        // Puts the postfix between the file name and its extension: "a/b.png" with "X" gives
        // "a/bX.png".
        path = System.IO.Path.GetDirectoryName(path) + "/" + System.IO.Path.GetFileNameWithoutExtension(path) + postfix + System.IO.Path.GetExtension(path);
        if (httpBegin) {
            path = "http://" + path;
        }        
        return path;
    }

    struct WhatsNewFileMeta
    {
        public string ETag;
        public string Date;
    }

    /// <summary>
    /// Reads the ETag and the date as the first two lines of the meta file. Without a file, both
    /// stay empty.
    /// </summary>
    private WhatsNewFileMeta LoadMeta()
    {
        WhatsNewFileMeta output;
        output.Date = string.Empty;
        output.ETag = string.Empty;

        if (File.Exists(DataManager.PathData.WhatsNewMetaFileName))
        {
            StreamReader sr = new StreamReader(DataManager.PathData.WhatsNewMetaFileName);

            output.ETag = sr.ReadLine();
            output.Date = sr.ReadLine();

            sr.Close();
        }
        
        return output;
    }

    private void SaveMeta(WhatsNewFileMeta meta)
    {
        // Creates the folder first so that the writer can open the file on a first save.
        if (Directory.Exists(Path.GetDirectoryName(DataManager.PathData.WhatsNewMetaFileName)) == false)
        {
            Usefull.Directory.CreateDirectory(Path.GetDirectoryName(DataManager.PathData.WhatsNewMetaFileName));
        }
        StreamWriter sw = new StreamWriter(DataManager.PathData.WhatsNewMetaFileName);
        sw.WriteLine(meta.ETag);
        sw.WriteLine(meta.Date);
        sw.Close();

        // Updates the in-memory copy so that the next request sends these values too.
        whatsNewFileMeta = meta;
    }   

    public void OnTap(ref Gestures.Tap.TapDescription tapDescription)
    {
        AdCloseButton();
    }
    /// <summary>
    /// Leaves CacheEnabled false and drops the response, so the next CacheAd fetches again. The
    /// texture is destroyed explicitly along with the sprite object.
    /// </summary>
    public void AdCloseButton()
    {
        Usefull.ShortCalls.HideCurtain(BlockCurtain.ECurtainType.ADS_MANAGER_SHOW_ADS);

        CacheEnabled = false;
        showAd = false;
        Singleton.InputHandler.TapGesture.OnTapGesture -= OnTap;
        GameObject.DestroyObject(go);
        go = null;
        Object.Destroy(tex);
        tex = null;
        request = null;
        this.CallOnAdClose();
    }
}
